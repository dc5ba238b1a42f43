/*
 * Decodes a server boss status message straight into the shared m_ServerBossData: a result code,
 * an open flag and, only when open, a set of counters followed by a ranking list. Execute acts
 * only if the war panel's m_QuestWowHitInfo flag is set. It continues that panel's display when
 * the event is open and clears the flag in either case. Listed nonzero codes show a label keyed by
 * the code.
 */
using UnityEngine;
using UnityNetwork;
using static ClientDefine;
public class XCMjlmGetServerBoss : MessageStruct
{
    public short Result;
    public XCMjlmGetServerBoss()
    { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint tmp = offset;
        uint size = 0;
        ReadShort(bytes, tmp, ref Result, out size); tmp += size;
        ReadShort(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen, out size); tmp += size;
        // A flag of 0 ends parsing here, so the counters and ranking list keep the values from the
        // last message that had the flag open.
        if (ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen == 0)
        {
            return;
        }
        ReadShort(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nDungeonIndex, out size); tmp += size;
        ReadShort(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBossCount, out size); tmp += size;
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nTaskID, out size); tmp += size;
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nMyRanking, out size); tmp += size;
        // All fields share the tmp cursor, so their order and the Read method used for each must
        // match the message exactly.
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nTotalDamage, out size); tmp += size; 
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuyTimes, out size); tmp += size;
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nAttackTimes, out size); tmp += size;
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffID, out size); tmp += size;
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffTime, out size); tmp += size;
        // m_nRankCount drives the loop below. With a count of 0 the chart list is cleared and
        // stays empty.
        ReadInt(bytes, tmp, ref ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nRankCount, out size); tmp += size;
        ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_sServerBossCharts.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nRankCount; i++)
        {
            ServerBossCharts data = new ServerBossCharts();
            ReadInt(bytes, tmp, ref data.m_nRanking, out size); tmp += size;
            ReadInt(bytes, tmp, ref data.m_nDamage, out size); tmp += size;
            // The name length is a fresh local for every row, so one row's size cannot carry into
            // the next.
            byte nameSize = 0;
            ReadByte(bytes, tmp, ref nameSize, out size); tmp += size;
            ReadString(bytes, tmp, ref data.m_name, out size, nameSize); tmp += size;
            ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_sServerBossCharts.Add(data);
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            
            if (WarPanel.Active != null)
            { 
                // When m_QuestWowHitInfo is false, the parsed data is still stored but nothing is
                // shown.
                if (WarPanel.Active.m_QuestWowHitInfo)
                {
                    if (ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen == 1)
                    {
                        WarPanel.Active.ContinueShowWin();
                        if (WowHitInfo.Active != null)
                        {
                            WowHitInfo.Active.InitView();
                        }
                    }
                    // The flag is reset whether or not the event was open, so another message of
                    // this type that arrives before the flag is set again does nothing in this
                    // block.
                    WarPanel.Active.m_QuestWowHitInfo = false;
                }
            }
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("28461");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("270042");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("28473");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("28474");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("28472");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("28476");
        }
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmGetServerBoss();
    }
}
