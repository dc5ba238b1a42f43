/*
 * Handles the sweep result message. Unlike the other handlers, Recv does all the work. It reads
 * the result code and sweep data into the player's m_CleanInstanceData, then branches on the
 * result code. Success updates the sweep panel, the swept instance's daily count and any open UI;
 * other codes show an error text or a purchase prompt. Execute only calls Recv, and parsing must
 * finish first because the branches read the freshly filled data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 扫荡副本消息
/// </summary>
public class XCCleanInstance : UnityNetwork.MessageStruct
{
    public int Result;

    public XCCleanInstance()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint len = 0u;
        var playerData = ClientDataManager.CurrNewPlayerData;

        ReadInt(bytes, pos, ref Result, out len);
        pos += len;
        ReadInt(bytes, pos, ref playerData.m_CleanInstanceData.m_nInstanceID, out len);
        pos += len;
        ReadInt(bytes, pos, ref playerData.m_CleanInstanceData.m_nNum, out len);
        pos += len;
        ReadInt(bytes, pos, ref playerData.m_CleanInstanceData.m_Today, out len);
        pos += len;

        playerData.m_CleanInstanceData.m_CleanSingleInstanceData.Clear();
        // Unlike the fixed-size blocks, the number of per-sweep records comes from the payload
        // itself (m_nNum); each record is six ints followed by three drop arrays.
        for (int i = 0; i < playerData.m_CleanInstanceData.m_nNum; i++)
        {
            ClientDefine.S_CleanSingleInstanceData single = new ClientDefine.S_CleanSingleInstanceData();
            ReadInt(bytes, pos, ref single.TeamAddExp, out len);
            pos += len;
            ReadInt(bytes, pos, ref single.AchievePoint, out len);
            pos += len;
            ReadInt(bytes, pos, ref single.SkillPoint, out len);
            pos += len;
            ReadInt(bytes, pos, ref single.AddMoney, out len);
            pos += len;
            ReadInt(bytes, pos, ref single.TeamOldLevel, out len);
            pos += len;
            ReadInt(bytes, pos, ref single.TeamLevel, out len);
            pos += len;

            // A record's ID, count and fragment arrays are read as three consecutive blocks of
            // MAX_MJLM_INSTANCE_DROP_NUM ints, so index j lines up across the three lists.
            for (int j = 0; j < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM; j++)
            {
                int itemTableId = 0;
                ReadInt(bytes, pos, ref itemTableId, out len);
                pos += len;
                single.m_ItemTableID.Add(itemTableId);
            }
            for (int j = 0; j < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM; j++)
            {
                int itemNum = 0;
                ReadInt(bytes, pos, ref itemNum, out len);
                pos += len;
                single.m_ItemNum.Add(itemNum);
            }
            for (int j = 0; j < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM; j++)
            {
                int fragmentNum = 0;
                ReadInt(bytes, pos, ref fragmentNum, out len);
                pos += len;
                single.m_FragmentNum.Add(fragmentNum);
            }

            playerData.m_CleanInstanceData.m_CleanSingleInstanceData.Add(single);
        }

        // Read after all sweep records, with a fixed count of MAX_MJLM_CLEAN_INSTANCE_ITEM_NUM;
        // the IDs block comes first, then the matching counts block.
        playerData.m_CleanInstanceData.m_ExpItemID.Clear();
        for (int i = 0; i < ClientDefine.MAX_MJLM_CLEAN_INSTANCE_ITEM_NUM; i++)
        {
            int expItemId = 0;
            ReadInt(bytes, pos, ref expItemId, out len);
            pos += len;
            playerData.m_CleanInstanceData.m_ExpItemID.Add(expItemId);
        }

        playerData.m_CleanInstanceData.m_ExpItemNum.Clear();
        for (int i = 0; i < ClientDefine.MAX_MJLM_CLEAN_INSTANCE_ITEM_NUM; i++)
        {
            int expItemNum = 0;
            ReadInt(bytes, pos, ref expItemNum, out len);
            pos += len;
            playerData.m_CleanInstanceData.m_ExpItemNum.Add(expItemNum);
        }

        if (Result == 0)
        {
            int num = playerData.m_CleanInstanceData.m_nNum;
            // One sweep shows the single result view and 2 to 10 show the multi result view; any
            // other count shows neither but still updates the data below.
            if (num == 1)
            {
                Sweep.Active.SweepOnceResult();
            }
            else if (num > 1 && num <= 10)
            {
                Sweep.Active.SweepTenResult();
            }

            // Starts from the current instance and replaces it with the swept one if any chapter
            // map contains that ID; if several chapters match, the last one iterated wins.
            ClientDefine.S_Instance instance = playerData.GetCurrInstance();
            foreach (KeyValuePair<int, ClientDefine.S_Chapter> chapter in playerData.m_sChapterMap)
            {
                if (chapter.Value.m_instanceMap.ContainsKey(playerData.m_CleanInstanceData.m_nInstanceID))
                {
                    instance = chapter.Value.m_instanceMap[playerData.m_CleanInstanceData.m_nInstanceID];
                }
            }
            // Today's count is overwritten with the server's value.
            instance.m_todayTimes = playerData.m_CleanInstanceData.m_Today;

            if (Book_Dungeon.Active != null && Book_Dungeon.Active.gameObject.activeInHierarchy)
            {
                Book_Dungeon.Active.Refresh();
            }
            if (UIInstanceItemDrop.Active != null && UIInstanceItemDrop.Active.gameObject.activeInHierarchy)
            {
                UIInstanceItemDrop.Active.RefreshCellData();
                UIInstanceItemDrop.Active.RefreshCurrentItem();
            }
            if (Mission.Active != null)
            {
                Mission.Active.refreshItemNum();
            }
            // The recruit panel is refreshed only when the battle was entered from recruiting.
            if (playerData.m_fromRecruitToBattle && UIRecruit.Active != null)
            {
                UIRecruit.Active.UpdateRoleData(false);
            }
            if (Bag.Active)
            {
                Bag.Active.UpdateFilter(Bag.Active.m_currFilter);
            }
        }
        else if (Result == 1)
        {
            Sweep.Active.m_MengBan.SetActive(false);
            TextLabel.Active.getTextLabel("27271");
        }
        else if (Result == 2)
        {
            Sweep.Active.m_MengBan.SetActive(false);
            TextLabel.Active.getTextLabel("27272");
        }
        else if (Result == 3)
        {
            Sweep.Active.m_MengBan.SetActive(false);
            TextLabel.Active.getTextLabel("27273");
        }
        else if (Result == 4)
        {
            // 体力不足，提示购买体力
            Sweep.Active.m_MengBan.SetActive(false);
            ClientDefine.S_Player player = playerData.PlayerInfo;
            VipInfo.VIPLevel vipLevel = VipInfo.VipLevels[player.m_vip];
            var gameInfo = playerData.m_sGameInfo;
            // The price index is clamped to the last price: with 5 purchases made and 3 prices
            // listed, index 2 is used.
            int costIndex = player.m_CurrentTiLiBuyNum < gameInfo.m_BuyTiliCost.Count
                ? player.m_CurrentTiLiBuyNum
                : gameInfo.m_BuyTiliCost.Count - 1;
            string cost = gameInfo.m_BuyTiliCost[costIndex].ToString();
            string buyNum = gameInfo.m_BuyTiliNum.ToString();
            MsgBox.Active.SetMsgBoxNew(
                string.Format(Global.GetErrorString("1000003"), new object[] { cost, buyNum, player.m_CurrentTiLiBuyNum.ToString(), vipLevel.buyStaminaLimit.ToString() }),
                MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond, cost, buyNum);
        }
        else if (Result == 5)
        {
            Sweep.Active.m_MengBan.SetActive(false);
            TextLabel.Active.getTextLabel("27275");
        }
        else if (Result == 6)
        {
            // 次数用尽，提示重置关卡
            Sweep.Active.m_MengBan.SetActive(false);
            ClientDefine.S_Player player = playerData.m_sPlayer;
            VipInfo.VIPLevel vipLevel = VipInfo.VipLevels[player.m_vip];
            ClientDefine.S_Instance instance = playerData.GetInstance(Sweep.Active.m_currentInstanceId);
            int cost = 0;
            List<int> costList = playerData.m_sGameInfo.m_CostZuanShiList;
            // Same clamping by the instance's reset purchases today: past the end of the list, the
            // last price applies.
            if (costList.Count > instance.m_todayBuyTimes)
            {
                cost = costList[instance.m_todayBuyTimes];
            }
            else
            {
                cost = costList[costList.Count - 1];
            }
            MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("1000005"), cost.ToString(), instance.m_todayBuyTimes.ToString(), vipLevel.resetDungeonLimit.ToString()), MsgBox.MsgBoxType.ChongZhiGuanKa);
        }
        else if (Result == 7)
        {
            // Only this branch checks that the sweep panel exists before hiding its mask.
            if (Sweep.Active)
            {
                Sweep.Active.m_MengBan.SetActive(false);
            }
            GoRecharge.Active.RefreshUI();
        }

        Debug.Log("XCCleanInstance Message!");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    /// <summary>
    /// Returns a fresh handler with default field values rather than a copy of an existing one.
    /// </summary>
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCCleanInstance();
    }
}
