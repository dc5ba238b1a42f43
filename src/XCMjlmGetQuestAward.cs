/*
 * Handles the server's reply to a quest-reward claim. Recv reads a result code, a quest id and a
 * status, and acts on them at once, so Execute only forwards to Recv. On result 0 the quest is
 * merged into CurrNewPlayerData.m_sQuestData, or, at status 4, its table rewards are granted
 * through GetItem; the mission and quest dialog screens are then refreshed if open. Results 1 to 9
 * each show their own text label and close the quest dialog, and any other result changes nothing.
 */
using UnityEngine;
using UnityNetwork;

public class XCMjlmGetQuestAward : MessageStruct
{
    public int Result;
    
    public override void Recv(byte[] bytes,uint offset)
    {
        uint offset1 = offset;
        uint outsize = 0;
        
        ReadInt(bytes, offset1, ref Result, out outsize);
        offset1 += outsize;
		
		ClientDefine.S_QuestData questData = new ClientDefine.S_QuestData();
		
		ReadInt(bytes, offset1, ref questData.m_nQuestID, out outsize);
        offset1 += outsize;
        
		ReadInt(bytes, offset1, ref questData.m_nStatus, out outsize);
        offset1 += outsize;
		
		
		
		if(Result == 0) // E_MJLM_GETQUESTAWARD_RESULT_SUCCESS
        {
			if(questData.m_nStatus != 4)   //状态不是完成领取
			{
				// An empty list skips the loop below entirely, so the flag starts true for it and
				// the quest is appended.
				bool isNeedAdd = ClientDataManager.CurrNewPlayerData.m_sQuestData.Count == 0;
				// Walks at most MAX_MJLM_QUEST_NUM entries. A main-line quest (table type 0)
				// replaces the first stored entry whose quest is also type 0, and a branch quest
				// (type 1) only updates the entry with the same id. Reaching the last index
				// without a match marks the quest for appending: for example, with stored [205,
				// 310] and a new branch quest 412, index 1 is the last one, so 412 is added. If
				// Count exceeds the cap, the last index is never reached and nothing is appended.
				for(int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count && i < ClientDefine.MAX_MJLM_QUEST_NUM; ++i)
				{
					QuestData oneData = DataTables.GetQuestData(questData.m_nQuestID);
					
					// A quest id missing from the table skips every index, so for a non-empty list
					// nothing is updated or appended.
					if(oneData == null)
						continue;
					
					QuestData questData1 = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
					
					if(oneData.m_Type == 0 && oneData.m_Type == questData1.m_Type)
					{
						ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID = questData.m_nQuestID;
		            	ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus = questData.m_nStatus;
						break;
					}
					else if(oneData.m_Type == 1 && ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID == questData.m_nQuestID)
					{
						ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID = questData.m_nQuestID;
		            	ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus = questData.m_nStatus;
						break;
					}
					else if(i == ClientDataManager.CurrNewPlayerData.m_sQuestData.Count - 1)
					{
						isNeedAdd = true;
					}
				}
				
				if(isNeedAdd)
				{
					ClientDefine.S_QuestData sQuestData = new ClientDefine.S_QuestData();
		            sQuestData.m_nQuestID = questData.m_nQuestID;
		            sQuestData.m_nStatus = questData.m_nStatus;
					ClientDataManager.CurrNewPlayerData.m_sQuestData.Add(sQuestData);
				}
			}
			else if(questData.m_nStatus == 4)
			{
				// At status 4 the reward is paid from the quest's table row, and an item id of 0
				// or less means that reward slot is empty.
				QuestData sQuestData = DataTables.GetQuestData(questData.m_nQuestID);
				
				if(sQuestData.m_Type == 0)	//主线任务
				{
					// Main-line rewards go to GetItem only while the quest dialog is open, and the
					// stored quest list is left unchanged.
					if(QuestAndTalk.Active != null)
					{
						if(sQuestData.m_Item1_Award > 0)
						{
							GetItem.instance.get(sQuestData.m_Item1_Award, sQuestData.m_Item1_Num);
						}
						if(sQuestData.m_Item2_Award > 0)
						{
							GetItem.instance.get(sQuestData.m_Item2_Award, sQuestData.m_Item2_Num);
						}
					}
				}
				else if(sQuestData.m_Type == 1)  //支线任务
				{
					// A branch quest's stored entry takes the new status first. Its rewards are
					// granted even when no entry matches.
					for(int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count && i < ClientDefine.MAX_MJLM_QUEST_NUM; ++i)
					{
						if(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID == questData.m_nQuestID)
						{
							ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID = questData.m_nQuestID;
		            		ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus = questData.m_nStatus;
							break;
						}
					}
					if(sQuestData.m_Item1_Award > 0)
					{
						GetItem.instance.get(sQuestData.m_Item1_Award, sQuestData.m_Item1_Num);
					}
					if(sQuestData.m_Item2_Award > 0)
					{
						GetItem.instance.get(sQuestData.m_Item2_Award, sQuestData.m_Item2_Num);
					}
				}
			}
			
			// Both screens refresh after either success branch, so they read the list as updated
			// above.
			if(Mission.Active != null)
			{
				Mission.Active.m_IsBranch = false;
				Mission.Active.UpdateMissionClass();
				Mission.Active.InitCurrentData(1);
				Mission.Active.CheckBranchRedPoint();
			}
			
			if(QuestAndTalk.Active != null)
			{
				// m_TweenerList must have at least four entries for this index.
				QuestAndTalk.Active.m_TweenerList[3].PlayReverse();
				QuestAndTalk.Active.ReceiveAndAwards.SetActive(false);
				QuestAndTalk.Active.SetQuestAndTalkInfo();
			}
			
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.m_IsButtonCanBeClick = true;
			}
			Debug.Log("E_MJLM_GETQUESTAWARD_RESULT_SUCCESS");
        }
		else if(Result == 1) // E_MJLM_GETQUESTAWARD_RESULT_FAILED
        {
			Debug.Log("E_MJLM_GETQUESTAWARD_RESULT_FAILED");
			// Result 1 also writes a log line. Results 2 to 9 only show their label and close the
			// dialog.
			TextLabel.Active.getTextLabel("26841");
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.Close();
			}
        }
		else if(Result == 2) // E_MJLM_GETQUESTAWARD_RESULT_QUEST_IS_FINISHED
        {
			TextLabel.Active.getTextLabel("26842");
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.Close();
			}
        }
		else if(Result == 3) // E_MJLM_GETQUESTAWARD_RESULT_LEVEL_NOT_ENOUGH
        {
			TextLabel.Active.getTextLabel("26843");
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.Close();
			}
        }
		else if(Result == 4) // E_MJLM_GETQUESTAWARD_RESULT_STAGE_NOT_FINISHED
        {
			TextLabel.Active.getTextLabel("26844");
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.Close();
			}
        }
		else if(Result == 5) // E_MJLM_GETQUESTAWARD_RESULT_STAGE_NOT_UNANLOCK
        {
			TextLabel.Active.getTextLabel("26845");
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.Close();
			}
        }
		else if(Result == 6) // E_MJLM_GETQUESTAWARD_RESULT_MONSTER_NOT_KILLED
        {
			TextLabel.Active.getTextLabel("26846");
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.Close();
			}
        }
		else if(Result == 7) // E_MJLM_GETQUESTAWARD_RESULT_ITEM_NOT_ENOUGH
        {
			TextLabel.Active.getTextLabel("26847");
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.Close();
			}
        }
		else if(Result == 8) // E_MJLM_GETQUESTAWARD_RESULT_QUEST_LUASCRIPT_FAILED
        {
			TextLabel.Active.getTextLabel("26848");
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.Close();
			}
        }
		else if(Result == 9) // E_MJLM_GETQUESTAWARD_RESULT_QUEST_KEEP_STATUS_FAILED
        {
			TextLabel.Active.getTextLabel("26849");
			if(QuestAndTalk.Active != null)
			{
				QuestAndTalk.Active.Close();
			}
        }
    }
    
    public override void Execute(byte[] bytes,uint offset)
    {
		Recv(bytes,offset);
    }
    
    public static MessageStruct Clone()
    {
        return new XCMjlmGetQuestAward();
    }
}
