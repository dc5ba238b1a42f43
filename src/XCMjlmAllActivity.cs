/*
 * Replaces the player's activity list with the one the server sends and then sets the main city's
 * activity icon flag. Each activity record holds two fixed-size condition arrays, a
 * length-prefixed title and content, a counted task list, and a counted trigger list. Each task
 * carries two fixed-size reward arrays. Activities accepted by Launcher.openActivity are kept,
 * with status 2 placed ahead of the rest, and m_nActivityNum is then set to the kept count. The
 * static SortActivities later regroups that stored list and reports whether the Activities panel
 * had to be reset.
 */
using UnityEngine;
using System.Collections.Generic;
using static ClientDefine;


public class XCMjlmAllActivity : UnityNetwork.MessageStruct
{
    /// <summary>
    /// Scratch lists for one Recv call: m_IsOver holds kept activities with status 2, and m_NotOver
    /// holds all other kept ones. Both are cleared at the start of Recv so that a reused instance
    /// carries nothing over.
    /// </summary>
    private List<S_ActivityData> m_IsOver = new List<S_ActivityData>();
    private List<S_ActivityData> m_NotOver = new List<S_ActivityData>();
    public int Result;
    private int titlecount;
    private int ContexCount;
    private int TaskCount;
    public XCMjlmAllActivity() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint uiOffSet = offset;
        uint MoveStep = 0;
        m_IsOver.Clear();
        m_NotOver.Clear();
        this.ReadInt(bytes, uiOffSet, ref Result, out MoveStep);
        uiOffSet += MoveStep;

        // A new S_AllActivityData replaces the old one, so earlier activities are dropped. The
        // wire count is read straight into m_nActivityNum and later overwritten with the kept
        // count.
        ClientDataManager.CurrNewPlayerData.m_AllActivityData = new S_AllActivityData();
        this.ReadInt(bytes, uiOffSet, ref ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum, out MoveStep);
        uiOffSet += MoveStep;

        // At most MJLM_PLAYER_ACTIVITY_MAXNUM records are read. Any records past the cap are left
        // unread because the loop stops.
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum && i < ClientDefine.MJLM_PLAYER_ACTIVITY_MAXNUM; i++)
        {
            S_ActivityData Data = new S_ActivityData();

            this.ReadInt(bytes, uiOffSet, ref Data.m_nTabID, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nStatus, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadUint(bytes, uiOffSet, ref Data.m_nOpenTime, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nLoopTimes, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nIndex, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nIsOpen, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nIcon, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nOpenStatus, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nOpenType, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nOpenParam1, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nOpenParam2, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nOpenConditionType, out MoveStep);
            uiOffSet += MoveStep;

            // Exactly MAX_MJLM_ACTIVITY_OPENPARAM ints are read for each of the two condition
            // arrays, whatever the condition type, because their size on the wire is fixed.
            for (int j = 0; j < ClientDefine.MAX_MJLM_ACTIVITY_OPENPARAM; j++)
            {
                S_OpenConditionParam1 Param1 = new S_OpenConditionParam1();
                this.ReadInt(bytes, uiOffSet, ref Param1.m_nOpenConditionParam1, out MoveStep);
                uiOffSet += MoveStep;
                Data.m_OpenConditionParam1.Add(Param1);
            }

            for (int j = 0; j < ClientDefine.MAX_MJLM_ACTIVITY_OPENPARAM; j++)
            {

                S_OpenConditionParam2 Param2 = new S_OpenConditionParam2();
                this.ReadInt(bytes, uiOffSet, ref Param2.m_nOpenConditionParam2, out MoveStep);
                uiOffSet += MoveStep;
                Data.m_OpenConditionParam2.Add(Param2);
            }

            // The title length comes first and is passed to ReadString as the number of bytes to
            // take. The content field below follows the same pattern.
            this.ReadInt(bytes, uiOffSet, ref Data.m_nTitleSize, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadString(bytes, uiOffSet, ref Data.m_szTitle, out MoveStep, Data.m_nTitleSize);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nContexSize, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadString(bytes, uiOffSet, ref Data.m_szContex, out MoveStep, Data.m_nContexSize);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nLoopType, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nLoopNum, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nLevelMin, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nLevelMax, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nTodayRecharge, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nTotalRechange, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_IsSale, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref Data.m_nTaskNum, out MoveStep);
            uiOffSet += MoveStep;

            // Tasks are limited both by the sent m_nTaskNum and by
            // MAX_MJLM_ACTIVITY_OVERCONDITION, so m_aTaskData can hold fewer entries than
            // m_nTaskNum says.
            for (int j = 0; j < Data.m_nTaskNum && j < ClientDefine.MAX_MJLM_ACTIVITY_OVERCONDITION; j++)
            {
                S_ActivityTask Task = new S_ActivityTask();
                this.ReadInt(bytes, uiOffSet, ref Task.m_nTaskID, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadInt(bytes, uiOffSet, ref Task.m_nTaskStatus, out MoveStep);
                uiOffSet += MoveStep;

                // The task title length is a single byte here, while the activity title and
                // content lengths are ints.
                this.ReadByte(bytes, uiOffSet, ref Task.m_nTaskTitleSize, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadString(bytes, uiOffSet, ref Task.m_szTaskTitle, out MoveStep, Task.m_nTaskTitleSize);
                uiOffSet += MoveStep;

                this.ReadInt(bytes, uiOffSet, ref Task.m_nTaskOverType, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadInt(bytes, uiOffSet, ref Task.m_nTaskOverParam1, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadInt(bytes, uiOffSet, ref Task.m_nTaskOverParam2, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadInt(bytes, uiOffSet, ref Task.m_nTaskOverReality1, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadInt(bytes, uiOffSet, ref Task.m_nRawardType, out MoveStep);
                uiOffSet += MoveStep;

                // Both reward arrays always hold MAX_MJLM_ACTIVITY_REWARDCOUNT entries. The ID at
                // index k pairs with the count at the same index.
                for (int k = 0; k < ClientDefine.MAX_MJLM_ACTIVITY_REWARDCOUNT; k++)
                {
                    S_RawardDataID id = new S_RawardDataID();

                    this.ReadInt(bytes, uiOffSet, ref id.m_nRawardDataID, out MoveStep);
                    uiOffSet += MoveStep;
                    Task.m_RawardDataID.Add(id);
                }

                for (int k = 0; k < ClientDefine.MAX_MJLM_ACTIVITY_REWARDCOUNT; k++)
                {
                    S_RawardDataNum num = new S_RawardDataNum();
                    this.ReadInt(bytes, uiOffSet, ref num.m_nRawardDataNum, out MoveStep);
                    uiOffSet += MoveStep;
                    Task.m_RawardDataNum.Add(num);
                }

                // The task's position in received order is recorded locally and is not read from
                // the wire.
                Task.m_nTaskIndex = j;
                this.ReadInt(bytes, uiOffSet, ref Task.m_nOldPrice, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadInt(bytes, uiOffSet, ref Task.m_nCurrentPrice, out MoveStep);
                uiOffSet += MoveStep;

                Data.m_aTaskData.Add(Task);
            }

            this.ReadInt(bytes, uiOffSet, ref Data.m_nTriggerNum, out MoveStep);
            uiOffSet += MoveStep;

            // Each trigger is three ints (ID, status and type) followed by two floats.
            for (int j = 0; j < Data.m_nTriggerNum && j < ClientDefine.MAX_MJLM_ACTIVITY_TRIGGERCOUNT; j++)
            {
                S_ActivityTriggerData pTriggerData = new S_ActivityTriggerData();
                this.ReadInt(bytes, uiOffSet, ref pTriggerData.m_nTriggerID, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadInt(bytes, uiOffSet, ref pTriggerData.m_nTriggerStatus, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadInt(bytes, uiOffSet, ref pTriggerData.m_nTriggerType, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadFloat(bytes, uiOffSet, ref pTriggerData.m_fTriggerValue1, out MoveStep);
                uiOffSet += MoveStep;

                this.ReadFloat(bytes, uiOffSet, ref pTriggerData.m_fTriggerValue2, out MoveStep);
                uiOffSet += MoveStep;

                Data.m_aTriggerData.Add(pTriggerData);
            }

            // A rejected activity has still been read in full, so the offset stays aligned for the
            // next record, but the activity itself is discarded.
            if (Launcher.openActivity(Data.m_nTabID))
            {
                if (Data.m_nStatus == 2)
                {
                    m_IsOver.Add(Data);
                }
                else 
                {
                    m_NotOver.Add(Data);
                }
            }

        }

        // Status-2 activities go first, then all others, and each group keeps its received order.
        // For example, statuses 1, 2, 0, 2 are stored as the second, fourth, first and third
        // records.
        for (int i = 0; i < m_IsOver.Count;i++)
            ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Add(m_IsOver[i]);

        for (int i = 0; i < m_NotOver.Count; i++)
            ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Add(m_NotOver[i]);

        // From here on m_nActivityNum matches m_Activity.Count. SortActivities and the icon scan
        // both index m_Activity up to this number.
        ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Count;
        if (UIMainCity.Active != null)
        {
            // The flag is reset and then set when any kept task has status ReachBody. The break at
            // each loop level stops the scan after the first hit.
            UIMainCity.Active.IsActivitiesIcon = false;
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum; i++)
            {
                if (UIMainCity.Active.IsActivitiesIcon) break;
                // This loops over the kept tasks, which can be fewer than m_nTaskNum when the task cap
                // was hit.
                for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData.Count; j++)
                {
                    if (UIMainCity.Active.IsActivitiesIcon) break;
                    // The status test does not use n, so it simply repeats once for each reward
                    // entry of the task.
                    for (int n = 0; n < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData[j].m_RawardDataID.Count;n++ )
                    {
                        if (UIMainCity.Active.IsActivitiesIcon) break;
                        if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData[j].m_nTaskStatus == (int)CONST_ACTIVITY_TASK_STATUS.ReachBody)
                        {
                            UIMainCity.Active.IsActivitiesIcon = true;
                        }
                    }
                }

            }
            if (UIMainCity.Active.IsActivitiesIcon)
            {
                UIMainCity.Active.CheckActivitiesNewIcon();
            }
        }

        if(Activities.Active!=null)
        {
            // An open Activities panel is told to reconnect now that the activity data has been
            // replaced.
            Activities.Active.doReconnect();
        }
        Debug.Log("XCMjlmAllActivity message");
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        this.Recv(bytes, offset);
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmAllActivity();
    }
    /// <summary>
    /// Returns false and changes nothing when no activities are stored. Otherwise it regroups
    /// m_Activity in place: first reached non-sale activities, then free ones, then finished ones.
    /// The return value is true only when the Activities panel was refreshed.
    /// </summary>
    public static bool SortActivities()
    {
        {
            if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum <= 0)
                return false;
            // Only three of these groups are filled here: status 3 goes to pOverActivity, reached
            // non-sale activities go to pEndActivity, and everything else goes to pFreeActivity.
            S_AllActivityData pEndActivity = new S_AllActivityData();
            S_AllActivityData pOverActivity = new S_AllActivityData();
            S_AllActivityData pOn_Activity = new S_AllActivityData();
            S_AllActivityData pFreeActivity = new S_AllActivityData();
            S_AllActivityData pSaleActivity = new S_AllActivityData();

            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum; i++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nStatus == 3)
                {
                    pOverActivity.m_Activity.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i]);
                }
                else
                {
                    bool isAdd = true;
                    // Only level-opened activities in the Start state, or time-opened activities,
                    // are checked for a reachable task. All others fall straight into the free
                    // group.
                    if ((ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nOpenType == (int)CONST_ACTIVITY_OPENTYPE.Level
                        && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nOpenStatus == (int)CONST_ACTIVITY_STATUS.Start)
                        || ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nOpenType == (int)CONST_ACTIVITY_OPENTYPE.Time)
                    {
                        for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nTaskNum; j++)
                        {
                            // The j < Count guard is needed because m_aTaskData can be shorter
                            // than m_nTaskNum when the task cap was hit during parsing.
                            if (j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData.Count && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData[j].m_nTaskStatus
                                == (int)CONST_ACTIVITY_TASK_STATUS.ReachBody)
                            {
                                isAdd = false;
                                // The status change is made on the stored object, so it persists
                                // after sorting.
                                ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_nStatus = 2;
                                if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_IsSale == 0)
                                    pEndActivity.m_Activity.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i]);
                                else
                                    pFreeActivity.m_Activity.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i]);
                                // The loop stops at the first reachable task so that an activity
                                // is added only once.
                                break;
                            }
                        }
                    }

                    if (isAdd)
                        pFreeActivity.m_Activity.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i]);
                }
            }

            if (pEndActivity.m_Activity != null && pEndActivity.m_Activity.Count > 1)
            {
                // Comparing sa2 with sa1 sorts in descending order by m_nIndex, with ties broken
                // by descending m_nTabID. For example, (index 5, tab 10), (1, 30) and (5, 20) end
                // up as (5,20), (5,10), (1,30).
                pEndActivity.m_Activity.Sort(delegate(S_ActivityData sa1, S_ActivityData sa2)
                {
                    int status = sa2.m_nIndex.CompareTo(sa1.m_nIndex);
                    if (status == 0)
                        status = sa2.m_nTabID.CompareTo(sa1.m_nTabID);
                    return status;
                });
            }

            if (pFreeActivity.m_Activity != null && pFreeActivity.m_Activity.Count > 1)
            {
                pFreeActivity.m_Activity.Sort(delegate(S_ActivityData sa1, S_ActivityData sa2)
                {
                    int status = sa2.m_nIndex.CompareTo(sa1.m_nIndex);
                    if (status == 0)
                        status = sa2.m_nTabID.CompareTo(sa1.m_nTabID);
                    return status;
                });
            }
            bool isNeedRenewActivities = false;

            // The groups hold the same objects as the stored list, so clearing it and re-adding
            // rebuilds it in the new order without copying.
            ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Clear();
            for (int i = 0; i < pEndActivity.m_Activity.Count; i++)
                ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Add(pEndActivity.m_Activity[i]);
            for (int i = 0; i < pFreeActivity.m_Activity.Count; i++)
                ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Add(pFreeActivity.m_Activity[i]);
            for (int i = 0; i < pOverActivity.m_Activity.Count; i++)
                ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Add(pOverActivity.m_Activity[i]);

            // pOn_Activity gets no entries in this method, so its count is 0. The panel is reset
            // when the stored m_CanGetAwardNum is non-zero (for example 3 != 0). After the
            // assignment below stores 0, a repeat call returns false.
            if (Activities.Active != null && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_CanGetAwardNum != pOn_Activity.m_Activity.Count)
            {
                Activities.Active.RefreshLeftUI();
                Activities.Active.m_CurrentActivityIndex = 0;
                isNeedRenewActivities = true;
            }
            ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_CanGetAwardNum = pOn_Activity.m_Activity.Count;

            return isNeedRenewActivities;

        }

    }
}
