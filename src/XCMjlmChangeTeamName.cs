/*
 * Handles the reply to renaming the team. Recv reads a result code and a length-prefixed name and
 * applies them at once, and Execute only calls Recv. On success it writes the name and its size
 * into the player info, notifies a running tutorial battle, closes the rename panel, deducts the
 * rename cost from the cached diamonds and refreshes the team views. Codes 1 to 7 each show one
 * text key.
 */
using UnityEngine;

public class XCMjlmChangeTeamName : UnityNetwork.MessageStruct
{
    public int m_Result;
    public byte m_TeamNameSize;
    public string m_TeamNameName;
    
    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadInt(bytes, iRecv, ref m_Result, out addLen);
        iRecv += addLen;

        // The name length is a single byte, so at most 255 is passed to ReadString. The name is
        // read even when the result is an error.
        ReadByte(bytes, iRecv, ref m_TeamNameSize, out addLen);
        iRecv += addLen;

        ReadString(bytes, iRecv, ref m_TeamNameName, out addLen, (int)m_TeamNameSize);
        iRecv += addLen;

        if (m_Result == 0)//成功
        {
            ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            
            player.m_charName = m_TeamNameName;
            player.m_charNameSize = m_TeamNameSize;
           
            if (BattleScene.Active != null && BattleScene.Active is BattleSceneTutorial)
            {
                (BattleScene.Active as BattleSceneTutorial).nameSetSuccess();
            }

            // On the first naming the success text is skipped and the flag is cleared, so later
            // renames show it. The rename panel must be open, because it is used directly.
            if (!ChangeName.Active.m_FirstCreateName)
            {
                TextLabel.Active.getTextLabel("27240");
            }
            else
            {
                ChangeName.Active.m_FirstCreateName = false;
            }

            ChangeName.Active.CloseUI();


            // The cost is subtracted locally and clamped at zero; 50 diamonds with a cost of 80
            // gives -30, which is stored as 0.
            player.m_Diamond -= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChangeNameCost;
            if (player.m_Diamond < 0)
            {
                player.m_Diamond = 0;
            }

            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.UpdateTeamData();
            }

            if (TeamInfo.Active != null)
            {
                TeamInfo.Active.RefreshUI();
            }
        }
        else if (m_Result == 1)//角色不存在
        {
            TextLabel.Active.getTextLabel("27241");
        }
        else if (m_Result == 2)//角色名称重复
        {
            TextLabel.Active.getTextLabel("27242");
        }
        else if (m_Result == 3)//角色名称包含非法字符
        {
            TextLabel.Active.getTextLabel("27243");
        }
        else if (m_Result == 4)//没有足够资源改名
        {
            TextLabel.Active.getTextLabel("27244");
        }
        else if (m_Result == 5)//服务器内部错误
        {
            TextLabel.Active.getTextLabel("27245");
        }
        else if (m_Result == 6)// 你漂亮的名字已经被用过了，要不换一个试试？
        {
            TextLabel.Active.getTextLabel("28469");
        }
        else if (m_Result == 7)    // Error_TeamName_Sensitiveness
        {
            TextLabel.Active.getTextLabel("28470");
        }

        Debug.Log("XCMjlmChangeTeamName message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }
    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmChangeTeamName();
    }
}
