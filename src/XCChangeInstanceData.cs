/*
 * Parses the instance settlement reply and applies it to the current player's data. Recv reads
 * fields in a fixed wire order straight into the player's m_ChangeInstanceData, advancing a byte
 * position by each read's length. Execute must therefore call Recv before it inspects Result. On
 * success, Execute marks tutorial steps and switches the mountain UI to its result view. It then
 * updates the cleared instance's stars and counts, unlocks the next instance (plus a chapter box
 * instance when the chapter changes), and finally shows the win screen.
 */
using UnityEngine;

/// <summary>
/// 副本结算消息
/// </summary>
public class XCChangeInstanceData : UnityNetwork.MessageStruct
{
    /// <summary>
    /// Status code, read first from the payload; Execute treats 0 as success and 1 as failure, and
    /// does nothing for any other value.
    /// </summary>
    public int Result;

    public XCChangeInstanceData()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        // Reads are cursor-based: each Read call reports the bytes it consumed in len, which is
        // added to pos, so the order of reads must match the sender's layout exactly; one skipped
        // or reordered read shifts every later value.
        uint pos = offset;
        uint len = 0u;
        // Everything except Result is written into the shared player object rather than into this
        // message, so Execute and other code read the settlement from ClientDataManager.
        var player = ClientDataManager.CurrNewPlayerData;

        ReadInt(bytes, pos, ref Result, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.InstanceID, out len);
        pos += len;
        ReadShort(bytes, pos, ref player.m_ChangeInstanceData.Star, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.TodayTimes, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.TotalTimes, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.NextInstanceID, out len);
        pos += len;

        // Each list is cleared before refilling so a previous settlement's entries do not
        // accumulate; the loop reads a fixed MAX_MJLM_INSTANCE_DROP_NUM entries, so the list
        // length always equals that constant whatever was dropped.
        player.m_ChangeInstanceData.m_nItemTableID.Clear();
        for (int i = 0; i < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM; i++)
        {
            ClientDefine.S_ItemTableID item = new ClientDefine.S_ItemTableID();
            ReadInt(bytes, pos, ref item.ItemTableID, out len);
            pos += len;
            player.m_ChangeInstanceData.m_nItemTableID.Add(item);
        }

        // The counts are read as a second block after all IDs, with the same length, so index i
        // here lines up with m_nItemTableID[i].
        player.m_ChangeInstanceData.m_itemCount.Clear();
        for (int i = 0; i < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM; i++)
        {
            int count = 0;
            ReadInt(bytes, pos, ref count, out len);
            pos += len;
            player.m_ChangeInstanceData.m_itemCount.Add(count);
        }

        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.TeamAddExp, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.AchievePoint, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.SkillPoint, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.AddMoney, out len);
        pos += len;

        // One entry per formation slot, MAX_MJLM_ONE_ZHENXING_NUM of them; the old and new role
        // level lists below use the same count, keeping all three lists index-aligned.
        player.m_ChangeInstanceData.m_RoleAddExp.Clear();
        for (int i = 0; i < ClientDefine.MAX_MJLM_ONE_ZHENXING_NUM; i++)
        {
            ClientDefine.S_RoleAddExp roleExp = new ClientDefine.S_RoleAddExp();
            ReadInt(bytes, pos, ref roleExp.RoleAddExp, out len);
            pos += len;
            player.m_ChangeInstanceData.m_RoleAddExp.Add(roleExp);
        }

        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.oldTeamLvl, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_ChangeInstanceData.newTeamLvl, out len);
        pos += len;

        player.m_ChangeInstanceData.roleOldLvls.Clear();
        for (int i = 0; i < ClientDefine.MAX_MJLM_ONE_ZHENXING_NUM; i++)
        {
            int level = 0;
            ReadInt(bytes, pos, ref level, out len);
            pos += len;
            player.m_ChangeInstanceData.roleOldLvls.Add(level);
        }

        player.m_ChangeInstanceData.roleNewLvls.Clear();
        for (int i = 0; i < ClientDefine.MAX_MJLM_ONE_ZHENXING_NUM; i++)
        {
            int level = 0;
            ReadInt(bytes, pos, ref level, out len);
            pos += len;
            player.m_ChangeInstanceData.roleNewLvls.Add(level);
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        // Result and all settlement fields are only valid after this call.
        Recv(bytes, offset);

        if (Result == 0)
        {
            var player = ClientDataManager.CurrNewPlayerData;
            var changeData = player.m_ChangeInstanceData;

            // A fixed table ties specific cleared instance IDs to tutorial steps to finish; any
            // other ID skips this.
            switch (changeData.InstanceID)
            {
                case 101:
                    TutorialManager.finishStep(306, false);
                    break;
                case 102:
                    TutorialManager.finishStep(312, false);
                    break;
                case 103:
                    TutorialManager.finishStep(313, false);
                    break;
                case 104:
                    TutorialManager.finishStep(314, false);
                    break;
            }

            // Only when the mountain UI is open: its main root is hidden and its result root
            // shown.
            if (UIMountain.Active != null)
            {
                UIMountain.Active.UIRootMountain.SetActive(false);
                UIMountain.Active.UIRootResult.SetActive(true);
            }
            Debug.Log("E_CHANGEINSTANCE_RESULT_SUCCESS");

            // chapter stays 0 when no table row exists; it is used below only inside a branch that
            // already requires plotData.
            MainPlotData plotData = DataTables.GetMainPlotData(changeData.InstanceID);
            int chapter = 0;
            if (plotData != null)
            {
                chapter = (int)plotData.m_Chapter;
            }

            ClientDefine.S_Instance instance = player.GetInstance(changeData.InstanceID);
            if (instance != null)
            {
                // Stars never decrease: with 3 stored and 2 earned, the stored 3 remains; the
                // daily and total counts are simply overwritten with the server's values.
                if (changeData.Star > instance.m_stars)
                {
                    instance.m_stars = changeData.Star;
                }
                instance.m_todayTimes = changeData.TodayTimes;
                instance.m_totalTimes = changeData.TotalTimes;
            }

            // Unlocking is skipped for battle type 4, when the cleared instance has no table row,
            // and when NextInstanceID is 0 or negative.
            if (plotData != null && (int)plotData.m_BattleType != 4 && changeData.NextInstanceID > 0)
            {
                MainPlotData nextPlotData = DataTables.GetMainPlotData(changeData.NextInstanceID);
                if (nextPlotData == null)
                {
                    Debug.LogError("InstanceID: " + changeData.InstanceID.ToString() + " NextInstanceID: " + changeData.NextInstanceID.ToString() + " MainPlotData is null");
                }
                else
                {
                    int nextChapter = (int)nextPlotData.m_Chapter;
                    ClientDefine.S_Instance nextInstance = player.GetInstance(changeData.NextInstanceID);
                    // Only a next instance not yet in the player data is created, so replaying an
                    // already unlocked stage does not repeat the unlock, the current-ID change or
                    // the tutorial steps below.
                    if (nextInstance == null)
                    {
                        ClientDefine.S_Instance newInstance = new ClientDefine.S_Instance();
                        newInstance.m_instanceID = changeData.NextInstanceID;
                        newInstance.m_stars = 0;
                        newInstance.m_todayTimes = 0;
                        newInstance.m_totalTimes = 0;
                        newInstance.m_plotData = DataTables.GetMainPlotData(newInstance.m_instanceID);

                        player.InstanceUnlockActor(player.InstanceID);

                        // Which current ID advances depends on the static fight type; for any
                        // other fight type neither is changed.
                        if (PageBase.m_FightType == PageBase.FightType.Normal)
                        {
                            player.SetCurrInstanceID(changeData.NextInstanceID);
                        }
                        else if (PageBase.m_FightType == PageBase.FightType.Elite)
                        {
                            player.SetCurrEliteInstanceID(changeData.NextInstanceID);
                        }

                        // Same chapter: the new instance joins the existing chapter map. Otherwise
                        // a new chapter holding only the new instance is created, and a box
                        // instance is added to the old chapter.
                        if (nextChapter == chapter)
                        {
                            ClientDefine.S_Chapter currChapter = player.GetChapter(chapter);
                            if (currChapter != null)
                            {
                                currChapter.m_instanceMap[changeData.NextInstanceID] = newInstance;
                            }
                        }
                        else
                        {
                            ClientDefine.S_Chapter newChapter = new ClientDefine.S_Chapter();
                            newChapter.m_instanceMap[changeData.NextInstanceID] = newInstance;
                            player.m_sChapterMap[nextChapter] = newChapter;

                            // 章节宝箱关卡
                            ClientDefine.S_Instance boxInstance = new ClientDefine.S_Instance();
                            // The box instance ID is the cleared ID plus one; for example,
                            // clearing 108 adds 109 to the old chapter and stores 109 in
                            // Book_Dungeon.BoxInstanceID.
                            boxInstance.m_instanceID = changeData.InstanceID + 1;
                            Book_Dungeon.BoxInstanceID = boxInstance.m_instanceID;
                            boxInstance.m_stars = 0;
                            boxInstance.m_todayTimes = 0;
                            boxInstance.m_totalTimes = 0;
                            boxInstance.m_plotData = DataTables.GetMainPlotData(boxInstance.m_instanceID);

                            ClientDefine.S_Chapter currChapter = player.GetChapter(chapter);
                            if (currChapter != null)
                            {
                                currChapter.m_instanceMap[boxInstance.m_instanceID] = boxInstance;
                            }
                        }

                        // A second fixed table, keyed by the newly unlocked ID, sets tutorial
                        // steps.
                        switch (changeData.NextInstanceID)
                        {
                            case 103:
                                TutorialManager.setStep(311, true);
                                break;
                            case 201:
                                TutorialManager.setStep(699, true);
                                break;
                            case 204:
                                TutorialManager.setStep(807, true);
                                break;
                            case 206:
                                TutorialManager.setStep(908, true);
                                break;
                            case 301:
                                TutorialManager.setStep(1052, true);
                                break;
                            case 307:
                                TutorialManager.setStep(1171, true);
                                break;
                            case 401:
                                TutorialManager.setStep(1198, true);
                                break;
                            case 501:
                                TutorialManager.setStep(1102, true);
                                break;
                            case 701:
                                TutorialManager.setStep(1300, true);
                                break;
                        }
                    }
                }
            }

            // Runs on every success, whether or not anything was unlocked, and only after all the
            // player data above has been updated.
            if (UIFightResult.Active != null)
            {
                UIFightResult.Active.WinUI(Result);
            }
        }
        else if (Result == 1)
        {
            Debug.Log("E_CHANGEINSTANCE_RESULT_FAILED");
        }
    }

    /// <summary>
    /// Returns a fresh handler with default field values rather than a copy of an existing one.
    /// </summary>
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCChangeInstanceData();
    }
}
