/*
 * Applies a server notice about the server boss event. Recv writes a short type and an int
 * parameter straight into the player's shared boss-fight data, and Execute reads them back from
 * there to update the server boss state. Type 1 sets the open flag for parameter 1 and clears it
 * for parameter 2. Type 2 records the attack times, and type 3 records a buff id and starts its
 * timer. Afterwards the hit info and quest panels are asked to refresh whenever they exist.
 */
using UnityEngine;

public class XCMjlmServerBossNotice : UnityNetwork.MessageStruct {
    public XCMjlmServerBossNotice()
    {

    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint currentOffset = offset;
        uint size = 0;

        // Because the values are read by ref into the shared data, the last notice stays stored
        // after this message even when its type matches no branch.
        ReadShort(bytes, currentOffset, ref ClientDataManager.CurrNewPlayerData.m_BossFightKeepData.Type, out size);
        currentOffset += size;

        ReadInt(bytes, currentOffset, ref ClientDataManager.CurrNewPlayerData.m_BossFightKeepData.Params, out size);
        currentOffset += size;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        short type = ClientDataManager.CurrNewPlayerData.m_BossFightKeepData.Type;
        int param = ClientDataManager.CurrNewPlayerData.m_BossFightKeepData.Params;

        if (type == 1)
        {
            if (param == 1)
            {
                ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen = 1;

                if (WarPanel.Active != null)
                {
                    WarPanel.Active.UpdateFightUIState(true, true);
                }
            }
            else if (param == 2)
            {
                ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen = 0;

                if (WarPanel.Active != null)
                {
                    // While the panel is showing view type 2, its trial detail is hidden before
                    // the UI switches to the closed state.
                    if (WarPanel.Active.m_currentType == 2)
                    {
                        WarPanel.Active.HideTrialDetail();
                    }

                    WarPanel.Active.UpdateFightUIState(false, true);
                }
            }
        }
        else if (type == 2)
        {
            ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen = 1;
            ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nAttackTimes = param;

            if (WarPanel.Active != null)
            {
                WarPanel.Active.UpdateFightUIState(true, true);
            }
        }
        else if (type == 3)
        {
            ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen = 1;
            ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffID = param;
            // The buff countdown restarts from the global preset each time a type 3 notice
            // arrives.
            ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffTime = Global.BossFightBuffDownTimer;

            if (WarPanel.Active != null)
            {
                WarPanel.Active.UpdateFightUIState(true, true);
            }
        }

        if (WowHitInfo.Active != null)
        {
            WowHitInfo.Active.CheckBuff();
        }

        if (QuestAndTalk.Active != null)
        {
            QuestAndTalk.Active.setWarRedPoint();
        }
    }

    #region MessageStruct
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmServerBossNotice();
    }
    #endregion
}
