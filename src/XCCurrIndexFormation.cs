/*
 * Applies the server's answer to a request to switch the active formation. Recv reads both the
 * result int and the formation index before branching, so the index is parsed even on failure. On
 * result 0 the new index is stored. Only when it differs from the old one are formation assets
 * preloaded and the open formation, role and main-city views refreshed; the confirmation text is
 * shown either way. Result 2 shows an empty-formation notice, and any other result does nothing.
 */
using static ClientDefine;
using UnityEngine;
using UnityNetwork;

public class XCCurrIndexFormation : MessageStruct
{
    public XCCurrIndexFormation()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint uiOffset = offset;
        uint size = 0;
        int result = 0;
        ReadInt(bytes, uiOffset, ref result, out size);
        uiOffset += size;
        short currentFormation = 0;
        ReadShort(bytes, uiOffset, ref currentFormation, out size);
        uiOffset += size;

        if (result == 0)
        {
            // The old value is kept before overwriting so the change test below can compare
            // against it.
            short formation = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_currFormation;
            ClientDataManager.CurrNewPlayerData.PlayerInfo.m_currFormation = currentFormation;
            if(formation != currentFormation)
            {
                Preloader.preloadCurrentFormation(false);
                //只有上阵才需要刷新
                if (Formation.Active)
                {
                    Formation.Active.RefreshCurrFormation();
                    Formation.Active.UpdateHeadIcon();
                }
                //可能会显示战力，所以要刷新战力
                if (RoleInfo.Active)
                {
                    RoleInfo.Active.UpdateRoleList();
                }

                //主界面显示的队伍信息需要刷新
                if (UIMainCity.Active)
                {
                    UIMainCity.Active.UpdateTeamData();
                }
            }
            else
            {
                Debug.Log("current formation is the same one : " + currentFormation);
            }

            if (TextLabel.Active)
            {
                string str = Global.GetErrorString("SetCurrIndexFormation");
                // The stored index is zero-based but shown one-based: index 0 is formatted as 1.
                string formatStr = string.Format(str, currentFormation + 1);
                TextLabel.Active.SetTextLabel(formatStr);
            }
        }
        else if(result == 2)
        {
            if(TextLabel.Active)
                TextLabel.Active.getTextLabel("EmptyFormationError");
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    public static MessageStruct Clone()
    {
        return new XCCurrIndexFormation();
    }
}
