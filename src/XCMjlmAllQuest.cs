/*
 * Rebuilds the player's quest list from a count followed by ID and status pairs. Every daily quest
 * is kept. Of the main quests not yet complete, only the last one received is kept, and it is
 * appended after the dailies. All other quests are dropped.
 */
using static ClientDefine;
using UnityEngine;

using UnityNetwork;

public class XCMjlmAllQuest:MessageStruct
{
	public XCMjlmAllQuest(){}
    public int m_nQuestNum;
    


	public override void Recv(byte[] bytes,uint offset)
	{
		uint uiOffSet=offset;
		uint MoveStep=0;

        this.ReadInt(bytes, uiOffSet, ref m_nQuestNum, out MoveStep);
		uiOffSet+=MoveStep;

        int levelQuest = 0;
        int levelStatus = 0;

        ClientDataManager.CurrNewPlayerData.m_sQuestData.Clear();

        // At most MAX_MJLM_QUEST_NUM pairs are read.
        for (int i = 0; i < m_nQuestNum && i < ClientDefine.MAX_MJLM_QUEST_NUM; i++)
        {
            S_QuestData questData = new S_QuestData();

            this.ReadInt(bytes, uiOffSet, ref questData.m_nQuestID, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref questData.m_nStatus, out MoveStep);
            uiOffSet += MoveStep;

            QuestData data = DataTables.GetQuestData(questData.m_nQuestID);
            // A quest with no table entry is skipped only after both of its ints are read, so the
            // offset stays aligned.
            if (data == null) continue;

            // Each unfinished main quest overwrites the previous one, so the last one seen is
            // kept. For example, main quests 12 and then 15, both unfinished, leave only 15.
            if (data.m_Type == (int)ClientDefine.CONST_QUEST_TYPE.MAIN && questData.m_nStatus != (int)ClientDefine.CONST_QUEST_STATUS.COMPLETE)
            {
                levelQuest = questData.m_nQuestID;
                levelStatus = questData.m_nStatus;
            }
            else if (data.m_Type == (int)ClientDefine.CONST_QUEST_TYPE.DAILY)
            {
                ClientDataManager.CurrNewPlayerData.m_sQuestData.Add(questData);
            }

        }

        // An ID of 0 is used to mean that no unfinished main quest was seen, so a main quest with
        // ID 0 or below is never added.
        if (levelQuest > 0)
        {
            S_QuestData quest = new S_QuestData();
            quest.m_nQuestID = levelQuest;
            quest.m_nStatus = levelStatus;
            ClientDataManager.CurrNewPlayerData.m_sQuestData.Add(quest);
        }

        Debug.Log("XCMjlmAllQuest message");
	}
	public override void Execute (byte[] bytes, uint offset)
	{
           this.Recv(bytes,offset);
	}
	public static MessageStruct Clone () 
	{ 
		return new XCMjlmAllQuest();
	}

}
