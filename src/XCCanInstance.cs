/*
 * Handles the server's reply to a request to enter a dungeon stage. Recv reads five ints: a result
 * code, the stage ID, today's and total run counts, and today's buy count. Execute branches on the
 * result code. On success it updates the cached stage counts, records the fight type and the
 * battle-entry flags, and loads the stage's scene. Codes 1, 6 and 7 show a text label, and codes 2
 * and 3 open purchase dialogs for stamina or for extra runs.
 */
using UnityEngine;
using UnityNetwork;
using System;
using System.Collections.Generic;

public class XCCanInstance : MessageStruct
{
    public int Result;
    public int InstanceID;
    public int TodayTimes;
    public int AllTimes;
    public int TodayBuyTimes;


    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 curIndex = (UInt32)offset;
        UInt32 uProcSize = 0;

        ReadInt(bytes, curIndex, ref Result, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref InstanceID, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref TodayTimes, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref AllTimes, out uProcSize);
        curIndex += uProcSize;

        ReadInt(bytes, curIndex, ref TodayBuyTimes, out uProcSize);
        curIndex += uProcSize;
    }
    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);

        // Result codes 4 and 5, and any value not listed, fall through with no action.
        if (Result == 0)
        {
            if (Book_Dungeon.Active != null)//超时掉线 进入关卡战斗 清除以前的宝箱缓存
            {
                // This compares against the stage ID stored before this reply, because the new ID
                // is stored further down; a box stage ID from a different stage is reset to 0.
                if (Book_Dungeon.BoxInstanceID > 0 && Book_Dungeon.BoxInstanceID != ClientDataManager.CurrNewPlayerData.InstanceID)
                {
                    Book_Dungeon.BoxInstanceID = 0;
                }
            }

            ClientDefine.S_Instance currInstance = ClientDataManager.CurrNewPlayerData.GetInstance(InstanceID);

            // m_CurrentFightType is captured only while IsStartFightGetItem is false, and before
            // m_FightType is overwritten below, so it keeps the fight type that was in force
            // before this stage.
            if (!(ClientDataManager.CurrNewPlayerData.IsStartFightGetItem))
            {
                ClientDataManager.CurrNewPlayerData.IsStartFightGetItem = true;
                ClientDataManager.CurrNewPlayerData.m_CurrentFightType = PageBase.m_FightType;//多层宝箱统计 材料宝箱
            }

            // Stage IDs above 5000 count as Elite; all others, including 5000 itself, count as
            // Normal.
            if (InstanceID > 5000)
            {
                PageBase.m_FightType = PageBase.FightType.Elite;
            }
            else
            {
                PageBase.m_FightType = PageBase.FightType.Normal;
            }

            if (currInstance != null)
            {
                currInstance.m_todayTimes = TodayTimes;
                currInstance.m_totalTimes = AllTimes;
                currInstance.m_todayBuyTimes = TodayBuyTimes;

                // The current stage ID is stored only when the stage exists locally, but the plot
                // and dungeon lookups below run either way.
                ClientDataManager.CurrNewPlayerData.InstanceID = InstanceID;
            }
            else
            {
                Debug.LogError("instance " + InstanceID + " is not exist!");
            }

            MainPlotData currMainPlotData = DataTables.GetMainPlotData(InstanceID);
            // The plot row for the stage supplies both the dungeon ID and the battle type.
            int currDungeonID = (int)currMainPlotData.m_DungeonID;
            if ((int)currMainPlotData.m_BattleType == 4)
            {
                ClientDataManager.CurrNewPlayerData.m_discoveryDungeonID = currDungeonID;
                ClientDataManager.CurrNewPlayerData.m_isFromDiscoveryScene = false;
                ClientDataManager.CurrNewPlayerData.m_boxType = 1;
            }
            DungeonsData currDungeonData = DataTables.GetDungeonsData(currDungeonID);
            // The scene change happens only when the dungeon row exists; otherwise success only
            // logs.
            if (currDungeonData != null)
            {
                if (TutorialManager.Instance.bgMask.tutorialCam != null)
                {
                    TutorialManager.Instance.bgMask.tutorialCam.gameObject.SetActive(false);
                }
                else
                {
                    TutorialManager.Instance.gameObject.SetActive(false);
                }
                //如果是从装备界面，或者强化升阶天赋等界面跳转到战斗关卡的话 不需要标记副本内背包， 因为进入副本后会自动全部转到临时背包
                if (UIInstanceItemDrop.Active && (ClientDataManager.CurrNewPlayerData.m_fromCombineToBattle || ClientDataManager.CurrNewPlayerData.m_fromEquipToBattle ||
                    ClientDataManager.CurrNewPlayerData.m_fromPromoteToBattle || ClientDataManager.CurrNewPlayerData.m_fromMissionToBattle || ClientDataManager.CurrNewPlayerData.m_fromRecruitToBattle ||
                    ClientDataManager.CurrNewPlayerData.m_fromBagToBattle))
                { }
                else if(UIInstanceItemDrop.Active != null)
                {
                    // GetInBattle is set only when the item drop panel is open and none of the
                    // from-X-to-battle flags is set; if any flag is set, the empty branch leaves
                    // it unchanged.
                    BookMenu.GetInBattle = true;
                }
                if (MainCityScene.Active != null)
                {
                    // Called before GotoScene, while the main city scene is still the active one.
                    MainCityScene.Active.MarkLastPosition();
                }

                LoadScene.GotoScene(currDungeonData.m_Scene, false);
            }
            Debug.Log("E_CANINSTANCE_RESULT_SUCCESS");
        }
        else if (Result == 1)
        {
            if (TextLabel.Active)
            {
                TextLabel.Active.getTextLabel("EnterInstanceFailed");
            }
            Debug.Log("E_CANINSTANCE_RESULT_FAILED");
        }
        else if (Result == 2)//体力不足， 弹出购买窗口 继续刚才进入关卡的操作
        {
            ClientDefine.S_Player currPlayer = ClientDataManager.CurrNewPlayerData.PlayerInfo;

            VipInfo.VIPLevel vipLevel = VipInfo.VipLevels[currPlayer.m_vip];
            // The buy count indexes the stamina price list, and once it reaches the list length
            // the last price is reused; with three prices and 3 buys made, for example, index 2
            // (the third price) is shown.
            if (currPlayer.m_CurrentTiLiBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count)
            {
                MsgBox.Active.SetMsgBoxNew(string.Format(Global.GetErrorString("1000003"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[currPlayer.m_CurrentTiLiBuyNum].ToString(), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(), currPlayer.m_CurrentTiLiBuyNum.ToString(), vipLevel.buyStaminaLimit.ToString()), MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[currPlayer.m_CurrentTiLiBuyNum].ToString(), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
            }
            else
            {
                MsgBox.Active.SetMsgBoxNew(string.Format(Global.GetErrorString("1000003"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1].ToString(), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(), currPlayer.m_CurrentTiLiBuyNum.ToString(), vipLevel.buyStaminaLimit.ToString()), MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count - 1].ToString(), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
            }
            Debug.Log("E_CANINSTANCE_RESULT_TILI");
        }
        else if (Result == 3)//当天次数用完， 弹出购买窗口， 继续刚才进入关卡的操作
        {
            ClientDefine.S_Player currPlayer = ClientDataManager.CurrNewPlayerData.m_sPlayer;
            VipInfo.VIPLevel vipLevel = VipInfo.VipLevels[currPlayer.m_vip];
            ClientDefine.S_Instance currInstance = ClientDataManager.CurrNewPlayerData.GetInstance(InstanceID);
            ClientDataManager.CurrNewPlayerData.m_markRestInstanceID = InstanceID;
            List<int> CostZuanShilist = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_CostZuanShiList;
            int currCost = 0;
            // Same clamping as the stamina price: today's buy count picks the diamond cost,
            // falling back to the last entry; with costs 10 and 20 and 5 buys today, for example,
            // the cost is 20.
            if (CostZuanShilist.Count > currInstance.m_todayBuyTimes)
            {
                currCost = CostZuanShilist[currInstance.m_todayBuyTimes];
            }
            else
            {
                currCost = CostZuanShilist[CostZuanShilist.Count - 1];
            }
            MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("1000005"), currCost.ToString(), currInstance.m_todayBuyTimes.ToString(), vipLevel.resetDungeonLimit.ToString()), MsgBox.MsgBoxType.ChongZhiGuanKa);
            Debug.Log("E_CANINSTANCE_RESULT_TODAY");
        }
        else if (Result == 6)//需要先完成上一关卡
        {
            if (TextLabel.Active != null)
                TextLabel.Active.getTextLabel("NotAllInstanceComplete");
        }
        else if (Result == 7)//宝箱许愿已生效
        {
            TextLabel.Active.getTextLabel("2000030");
        }
    }

    /// <summary>
    /// Factory that returns a fresh instance for each incoming message.
    /// </summary>
    public static MessageStruct Clone()
    {
        return new XCCanInstance();
    }
}
