/*
 * Handles one activity update. It reads a result code, and only when that code is 0 does it decode
 * a full activity record: schedule fields, open conditions, tasks with rewards and prices, and
 * triggers. It then derives the record's finished status and merges it into the player's stored
 * activities by tab ID. Whatever the result, it next refreshes the activity window, recomputes the
 * main-city activity icon from all stored activities, and finally reacts to the result code. All
 * of this runs in Recv; Execute only forwards to it.
 */
using UnityEngine;
using System;
using static ClientDefine;

public class XCMjlmActivity : UnityNetwork.MessageStruct
{
    /// <summary>
    /// Only a Result of 0 is followed by an activity record; 1 and 2 just select the error text
    /// shown at the end.
    /// </summary>
    public int Result;
    public int Index;
    private int titlecount;
    private int ContexCount;
    private int TaskCount;

    public XCMjlmActivity()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint byteOffset = offset;
        uint count = 0;

        ReadInt(bytes, byteOffset, ref Result, out count);
        byteOffset += count;
        // For a nonzero result nothing else is read, so the stored activities stay as they are,
        // but the UI refresh below still runs.
        if (Result == 0)
        {
            S_ActivityData SingelActivityData = new S_ActivityData();
            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nTabID, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nStatus, out count);
            byteOffset += count;

            ReadUint(bytes, byteOffset, ref SingelActivityData.m_nOpenTime, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nLoopTimes, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nIndex, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nIsOpen, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nIcon, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nOpenStatus, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nOpenType, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nOpenParam1, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nOpenParam2, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nOpenConditionType, out count);
            byteOffset += count;
            // Both open-condition arrays are always read as MAX_MJLM_ACTIVITY_OPENPARAM entries
            // each. Every value is wrapped in its own small record before it is added.
            for (int i = 0; i < ClientDefine.MAX_MJLM_ACTIVITY_OPENPARAM; i++)
            {
                S_OpenConditionParam1 tmp = new S_OpenConditionParam1();
                ReadInt(bytes, byteOffset, ref tmp.m_nOpenConditionParam1, out count);
                byteOffset += count;
                SingelActivityData.m_OpenConditionParam1.Add(tmp);
            }
            for (int i = 0; i < ClientDefine.MAX_MJLM_ACTIVITY_OPENPARAM; i++)
            {
                S_OpenConditionParam2 tmp = new S_OpenConditionParam2();
                ReadInt(bytes, byteOffset, ref tmp.m_nOpenConditionParam2, out count);
                byteOffset += count;
                SingelActivityData.m_OpenConditionParam2.Add(tmp);
            }

            // Title and body lengths here are four-byte ints, unlike the one-byte prefix on each
            // task title below.
            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nTitleSize, out count);
            byteOffset += count;
            ReadString(bytes, byteOffset, ref SingelActivityData.m_szTitle, out count, SingelActivityData.m_nTitleSize);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nContexSize, out count);
            byteOffset += count;
            ReadString(bytes, byteOffset, ref SingelActivityData.m_szContex, out count, SingelActivityData.m_nContexSize);
            byteOffset += count;


            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nLoopType, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nLoopNum, out count);
            byteOffset += count;

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nLevelMin, out count);
            byteOffset += count;
            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nLevelMax, out count);
            byteOffset += count;
            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nTodayRecharge, out count);
            byteOffset += count;
            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nTotalRechange, out count);
            byteOffset += count;
            ReadInt(bytes, byteOffset, ref SingelActivityData.m_IsSale, out count);
            byteOffset += count;
            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nTaskNum, out count);
            byteOffset += count;
            // Tasks are read up to the sent count, but never more than
            // MAX_MJLM_ACTIVITY_OVERCONDITION. With a count of 0 the loop is skipped and the
            // trigger count is read next.
            for (int i = 0; i < SingelActivityData.m_nTaskNum && i < ClientDefine.MAX_MJLM_ACTIVITY_OVERCONDITION; i++)
            {
                S_ActivityTask tmp = new S_ActivityTask();
                ReadInt(bytes, byteOffset, ref tmp.m_nTaskID, out count);
                byteOffset += count;

                ReadInt(bytes, byteOffset, ref tmp.m_nTaskStatus, out count);
                byteOffset += count;

                ReadByte(bytes, byteOffset, ref tmp.m_nTaskTitleSize, out count);
                byteOffset += count;

                ReadString(bytes, byteOffset, ref tmp.m_szTaskTitle, out count, tmp.m_nTaskTitleSize);
                byteOffset += count;

                ReadInt(bytes, byteOffset, ref tmp.m_nTaskOverType, out count);
                byteOffset += count;

                ReadInt(bytes, byteOffset, ref tmp.m_nTaskOverParam1, out count);
                byteOffset += count;

                ReadInt(bytes, byteOffset, ref tmp.m_nTaskOverParam2, out count);
                byteOffset += count;

                ReadInt(bytes, byteOffset, ref tmp.m_nTaskOverReality1, out count);
                byteOffset += count;

                ReadInt(bytes, byteOffset, ref tmp.m_nRawardType, out count);
                byteOffset += count;

                // Each task carries a fixed MAX_MJLM_ACTIVITY_REWARDCOUNT reward IDs followed by
                // the same number of amounts, so index j of the two lists describes one reward.
                for (int j = 0; j < ClientDefine.MAX_MJLM_ACTIVITY_REWARDCOUNT; j++)
                {
                    S_RawardDataID SRawardDataID = new S_RawardDataID();
                    ReadInt(bytes, byteOffset, ref SRawardDataID.m_nRawardDataID, out count);
                    byteOffset += count;
                    tmp.m_RawardDataID.Add(SRawardDataID);
                }
                for (int j = 0; j < ClientDefine.MAX_MJLM_ACTIVITY_REWARDCOUNT; j++)
                {
                    S_RawardDataNum RawardDataNum = new S_RawardDataNum();
                    ReadInt(bytes, byteOffset, ref RawardDataNum.m_nRawardDataNum, out count);
                    byteOffset += count;
                    tmp.m_RawardDataNum.Add(RawardDataNum);
                }
                // The task index is the task's position in this message. It is set between the
                // reward arrays and the two price fields, which do not affect the read order.
                tmp.m_nTaskIndex = i;
                ReadInt(bytes, byteOffset, ref tmp.m_nOldPrice, out count);
                byteOffset += count;
                ReadInt(bytes, byteOffset, ref tmp.m_nCurrentPrice, out count);
                byteOffset += count;
                SingelActivityData.m_aTaskData.Add(tmp);

            }

            ReadInt(bytes, byteOffset, ref SingelActivityData.m_nTriggerNum, out count);
            byteOffset += count;
            // Triggers follow the same count-then-records pattern, capped at
            // MAX_MJLM_ACTIVITY_TRIGGERCOUNT.
            for (int i = 0; i < SingelActivityData.m_nTriggerNum && i < ClientDefine.MAX_MJLM_ACTIVITY_TRIGGERCOUNT; i++)
            {
                S_ActivityTriggerData tmp = new S_ActivityTriggerData();

                ReadInt(bytes, byteOffset, ref tmp.m_nTriggerID, out count);
                byteOffset += count;

                ReadInt(bytes, byteOffset, ref tmp.m_nTriggerStatus, out count);
                byteOffset += count;

                ReadInt(bytes, byteOffset, ref tmp.m_nTriggerType, out count);
                byteOffset += count;

                int tmpValue1 = 0;
                ReadInt(bytes, byteOffset, ref tmpValue1, out count);
                byteOffset += count;

                // Trigger values arrive as integers scaled by 100 and are divided back into
                // floats. For example, a sent 150 becomes 1.5f and a sent 5 becomes 0.05f.
                tmp.m_fTriggerValue1 = tmpValue1 / 100.0f;

                int tmpValue2 = 0;
                ReadInt(bytes, byteOffset, ref tmpValue2, out count);
                byteOffset += count;

                tmp.m_fTriggerValue2 = tmpValue2 / 100.0f;

                SingelActivityData.m_aTriggerData.Add(tmp);
            }

            // The status is derived before the record is stored, so the stored copy already
            // reflects any task with status 1.
            RefreshSingleActivity(SingelActivityData);

            bool IsNewActivity = true;
            // Only the first m_nActivityNum entries are compared, also capped at
            // MJLM_PLAYER_ACTIVITY_MAXNUM. Every entry with the same tab ID is replaced, and the
            // loop has no early exit.
            for (int i=0;i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum && i < ClientDefine.MJLM_PLAYER_ACTIVITY_MAXNUM;i++)
            {
                if (SingelActivityData.m_nTabID == ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nTabID)
                {
                    ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i] = SingelActivityData;

                    IsNewActivity = false;
                }
            }

            if (IsNewActivity)
            {
                // An unknown tab ID is added only when Launcher.openActivity accepts it, and the
                // stored count is then reset to the list's real size. A rejected activity is not
                // stored.
                if (Launcher.openActivity(SingelActivityData.m_nTabID))
                {
                   ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Add(SingelActivityData);
                   ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Count;
                }
            }
        }

        // This refresh and the icon check below run for every result code, not just for success.
        if (Activities.Active != null)
        {
            Activities.Active.refreshLeftStatus();
        }
        

        if (UIMainCity.Active != null)
        {
            // The flag is cleared, then set as soon as any task of any stored activity has status
            // 1, and the break checks stop all three loops at the first hit. The status test sits
            // inside the loop over reward IDs, so a task with an empty reward ID list never sets
            // the flag.
            UIMainCity.Active.IsActivitiesIcon = false;
            for (int k = 0; k < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum; k++)
            {
                if (UIMainCity.Active.IsActivitiesIcon)
                    break;
                
                for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[k].m_aTaskData.Count; j++)
                {
                    if (UIMainCity.Active.IsActivitiesIcon)
                        break;

                    for (int i = 0;i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[k].m_aTaskData[j].m_RawardDataID.Count; i++)
                    {
                        if (UIMainCity.Active.IsActivitiesIcon)
                        {
                            break;
                        }
                        if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[k].m_aTaskData[j].m_nTaskStatus == 1)
                        {
                            UIMainCity.Active.IsActivitiesIcon = true;
                        }
                    }
                }
            }

            // CheckActivitiesNewIcon runs only when such a task was found; otherwise the flag
            // stays false and nothing more is called.
            if (UIMainCity.Active.IsActivitiesIcon)
            {
                UIMainCity.Active.CheckActivitiesNewIcon();
            }
        }

        // On success any open purchase dialog is closed. Results 1 and 2 show their own text, and
        // any other code shows nothing.
        if (Result == 0)
        {
            if (Activities.Active != null)
            {
                Activities.Active.BuyItemClose(null);
            }
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("28461");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("28498");
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmActivity();
    }

    /// <summary>
    /// Marks the activity finished based on its first task with status 1. Open type 0 is finished
    /// outright; open type 1 is finished only when its open status is also 1. Any other open type,
    /// or no task with status 1, leaves m_nStatus as decoded. For example, with task statuses 0, 1,
    /// 1 and open type 1 with open status 0, the loop stops at the second task and changes nothing.
    /// </summary>
    private void RefreshSingleActivity(S_ActivityData m_SingleActivityData)
    {
        for (int i = 0; i < m_SingleActivityData.m_nTaskNum && i < ClientDefine.MAX_MJLM_ACTIVITY_OVERCONDITION; i++)
        {
            if (m_SingleActivityData.m_aTaskData[i].m_nTaskStatus == 1)
            {
                if (m_SingleActivityData.m_nOpenType == 1 && m_SingleActivityData.m_nOpenStatus == 1)
                {
                    m_SingleActivityData.m_nStatus = (int)CSmcActivityStatus.Status_Finish;
                }
                else if (m_SingleActivityData.m_nOpenType == 0)
                {
                    m_SingleActivityData.m_nStatus = (int)CSmcActivityStatus.Status_Finish;
                }

                // Because of this break, later tasks are never examined, even when this task left
                // the status unchanged.
                break;
            }
        }
    }
}
