/*
 * Handles a quest update reply and merges it into the player's quest list. Recv reads an int
 * result and one quest id/status pair. On success it first advances tutorial steps for certain
 * rewarded quests, then scans the stored quests to overwrite a matching entry. If the list was
 * empty, or the scan reached the last stored entry without a match, a second id/status pair is
 * read from the payload and appended. Afterwards the mission list, the main-city quest icon and
 * the quest dialogue are refreshed if they are open, and Execute only calls Recv.
 */
using UnityEngine;

using static ClientDefine;
using UnityNetwork;

public class XCMjlmGetQuest : MessageStruct
{
    public int Result;
    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint bytesRead = 0;

        ReadInt(bytes, pos, ref Result, out bytesRead);
        pos += bytesRead;

        S_QuestData _S_QuestData = new S_QuestData();
        ReadInt(bytes, pos, ref _S_QuestData.m_nQuestID, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref _S_QuestData.m_nStatus, out bytesRead);
        pos += bytesRead;

        if (Result == (int)GET_QUEST_RESULT.E_MJLM_GETQUEST_RESULT_SUCCESS)
        {
            // The tutorial overrides run before the list is touched and depend only on the id and
            // status from the reply.
            checkTutorialSteps(_S_QuestData.m_nQuestID, _S_QuestData.m_nStatus);

            bool isAddQuest = ClientDataManager.CurrNewPlayerData.m_sQuestData.Count == 0;
            // The scan is capped both by list length and by the maximum quest count; an empty list
            // never enters the loop, so the quest is appended straight away.
            for (int index = 0; index < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count && index < ClientDefine.MAX_MJLM_QUEST_NUM; index++)
            {
                QuestData _QuestTempData = DataTables.GetQuestData(_S_QuestData.m_nQuestID);
                QuestData _QuestData = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[index].m_nQuestID);

                // A missing table row for the incoming quest makes every pass continue. Nothing is
                // then replaced, and a quest is appended only if the list was empty.
                if (_QuestTempData == null)
                {
                    continue;
                }
                else if (_QuestTempData.m_Type == _QuestData.m_Type && _QuestTempData.m_Type == (int)QuestKind.QK_Main)
                {
                    ClientDataManager.CurrNewPlayerData.m_sQuestData[index].m_nQuestID = _S_QuestData.m_nQuestID;
                    ClientDataManager.CurrNewPlayerData.m_sQuestData[index].m_nStatus = _S_QuestData.m_nStatus;
                    break;
                }
                else if (_QuestTempData.m_Type == (int)QuestKind.QK_Daily
                    && ClientDataManager.CurrNewPlayerData.m_sQuestData[index].m_nQuestID == _S_QuestData.m_nQuestID)
                {
                    ClientDataManager.CurrNewPlayerData.m_sQuestData[index].m_nQuestID = _S_QuestData.m_nQuestID;
                    ClientDataManager.CurrNewPlayerData.m_sQuestData[index].m_nStatus = _S_QuestData.m_nStatus;
                    break;
                }
                else if (index == ClientDataManager.CurrNewPlayerData.m_sQuestData.Count - 1)
                {
                    isAddQuest = true;
                }

            }

            if (isAddQuest)  //为添加的情况
            {
                S_QuestData _S_QuestDataValue = new S_QuestData();

                // The appended quest comes from a second id/status pair that follows the first
                // one, not from the pair decoded above.
                ReadInt(bytes, pos, ref _S_QuestDataValue.m_nQuestID, out bytesRead);
                pos += bytesRead;

                ReadInt(bytes, pos, ref _S_QuestDataValue.m_nStatus, out bytesRead);
                pos += bytesRead;

                ClientDataManager.CurrNewPlayerData.m_sQuestData.Add(_S_QuestDataValue);
            }

            // 更新任务列表的任务分类
            if (Mission.Active != null)
            {
                Mission.Active.UpdateMissionClass();
            }
            // 更新主界面任务图标
            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.CheckMissionNewIcon();
            }

            if(QuestAndTalk.Active != null)
            {
                QuestAndTalk.Active.waitNetwork();
            }

            Debug.Log("E_MJLM_GETQUEST_RESULT_SUCCESS");
        }
        else
        {
            Debug.Log("E_MJLM_GETQUEST_RESULT_FAILED");
        }
    }

    private void checkTutorialSteps(int QuestID, int status)
    {
        // Only quests whose status is rewarded affect tutorial progress, and any other status
        // leaves it unchanged.
        if(status != (int)QuestStatus.QS_Rewarded)
        {
            return;
        }

        // 等级教学，完成主线任务后将当前等级教学设置为已完成
        if(QuestID == 1)
        {
            TutorialManager.overrideTutorialStep((int)TutorialStep.REFINE_END);
        }
        if(QuestID == 2)
        {
            TutorialManager.overrideTutorialStep((int)TutorialStep.CHANGE_JOB_END);
        }
        if(QuestID == 3)
        {
            TutorialManager.overrideTutorialStep((int)TutorialStep.MAGIC_UP_END);
        }
        // 完成日常任务
        if(QuestID == 901)
        {
            TutorialManager.overrideTutorialStep((int)TutorialStep.COMPLETE_QUEST_END);
        }
        if(QuestID == 4)
        {
            TutorialManager.overrideTutorialStep((int)TutorialStep.ROLE_STRENGTHEN_END);
        }
        if(QuestID == 5)
        {
            TutorialManager.overrideTutorialStep((int)TutorialStep.EQUIP_STRENGTHEN_END);
        }
        if(QuestID == 6)
        {
            TutorialManager.overrideTutorialStep((int)TutorialStep.EQUIP_ENCHANT_END);
        }
        if(QuestID == 7)
        {
            TutorialManager.overrideTutorialStep((int)TutorialStep.EQUIP_REFINE_END);
        }
        // 完成日常任务2
        if(QuestID == 902)
        {
            TutorialManager.overrideTutorialStep((int)TutorialStep.COMPLETE_EQUIP_UP_QUEST_END);
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }


    public static MessageStruct Clone()
    {
        return new XCMjlmGetQuest();
    }
}
