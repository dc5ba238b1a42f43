/*
 * Merges a single quest update (ID and status) into the player's quest list. It then refreshes the
 * mission panel and the main-city mission icon when they are open. All of the work happens in
 * Recv, and Execute only forwards to it.
 */
using UnityEngine;
using CombatJson;

using UnityNetwork;
using static ClientDefine;

public class XCMjlmQuest : UnityNetwork.MessageStruct
{
    public XCMjlmQuest() { }
    public override void Recv(byte[] bytes, uint offset)
    {       
        uint pos = offset;
        uint size = 0;

        S_QuestData m_sQuestData = new S_QuestData();
        ReadInt(bytes, pos, ref m_sQuestData.m_nQuestID, out size);
        pos += size;
        ReadInt(bytes, pos, ref m_sQuestData.m_nStatus, out size);
        pos += size;

        bool isadd = ClientDataManager.CurrNewPlayerData.m_sQuestData.Count == 0;
        // At most MAX_MJLM_QUEST_NUM stored entries are scanned; an empty list never enters
        // the loop, so the new quest is added straight away.
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count && i < ClientDefine.MAX_MJLM_QUEST_NUM; ++i)
        {
            QuestData NewQuestData = DataTables.GetQuestData(m_sQuestData.m_nQuestID);
            QuestData ServerQuestData = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
            if (NewQuestData == null)
                continue;
            // A main-line quest (type 0) overwrites the first stored entry whose table type is
            // also 0 instead of being added. For example, stored [100] and incoming 101, both type
            // 0, leaves [101] with the new status.
            if (NewQuestData.m_Type == 0 && NewQuestData.m_Type == ServerQuestData.m_Type)//主线
            {
                ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID = m_sQuestData.m_nQuestID;
                ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus = m_sQuestData.m_nStatus;
                break;
            }
            else if (NewQuestData.m_Type == 1
                && ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID == m_sQuestData.m_nQuestID)//剧情
            {
                // A story quest (type 1) updates only the stored entry with the same quest ID.
                ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID = m_sQuestData.m_nQuestID;
                ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus = m_sQuestData.m_nStatus;
                break;
            }
            else if (i == ClientDataManager.CurrNewPlayerData.m_sQuestData.Count - 1)
            {
                // Reaching the last stored entry without a match marks the quest for appending. A
                // quest missing from the table hits continue and never gets here. If the list
                // holds more than MAX_MJLM_QUEST_NUM entries, the last index is never scanned. In
                // both cases nothing is added unless the list was empty.
                isadd = true;
            }
        }
        if (isadd)
        {
            ClientDataManager.CurrNewPlayerData.m_sQuestData.Add(m_sQuestData);
        }





        if (Mission.Active != null)
        {
            Mission.Active.UpdateMissionClass();
        }
        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.CheckMissionNewIcon();
        }
        Debug.Log("XCMjlmQuest Message");
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmQuest();
    }

}
