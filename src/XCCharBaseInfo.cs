/*
 * Applies the character base info message to the current player. Recv reads a fixed sequence of
 * fields into the shared S_Player record and into static holders such as VipInfo, MineRegion,
 * TeamLvUp and the UIMountain speed. It also records in newLvl whether the team level rose.
 * Execute calls Recv first and uses newLvl to show or defer the level-up animation. It then
 * refreshes whichever UI panels are open, recalculates one top icon and logs three SDK events from
 * the new values.
 */
using UnityEngine;

/// <summary>
/// 角色基础信息消息
/// </summary>
public class XCCharBaseInfo : UnityNetwork.MessageStruct
{
    private int last_msgid;
    private int last_msgindex;
    /// <summary>
    /// -1 means there is no level-up to show; otherwise it holds the new team level. Each Recv sets
    /// it again.
    /// </summary>
    private int newLvl = -1;

    public XCCharBaseInfo()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint len = 0u;
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;

        ReadUint(bytes, pos, ref player.m_objID, out len);
        pos += len;
        ReadUlong(bytes, pos, ref player.m_guid, out len);
        pos += len;
        ReadByte(bytes, pos, ref player.m_charNameSize, out len);
        pos += len;
        // The name length byte read just before is passed to ReadString to bound the name.
        ReadString(bytes, pos, ref player.m_charName, out len, player.m_charNameSize);
        pos += len;
        ReadInt(bytes, pos, ref player.m_checkInDays, out len);
        pos += len;

        int oldTeamLevel = player.m_teamLevel;
        ReadInt(bytes, pos, ref player.m_teamLevel, out len);
        pos += len;
        // Only a rise from a non-zero old level counts as a level-up: 5 to 6 sets newLvl 6 and
        // previousTeamLvl 5. An old level of 0 never counts, so the first load shows no animation.
        if (player.m_teamLevel > oldTeamLevel && oldTeamLevel != 0)
        {
            newLvl = player.m_teamLevel;
            TeamLvUp.previousTeamLvl = oldTeamLevel;
        }
        else
        {
            newLvl = -1;
        }

        ReadUlong(bytes, pos, ref player.m_teamExp, out len);
        pos += len;
        ReadLong(bytes, pos, ref player.m_gold, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_Diamond, out len);
        pos += len;
        ReadShort(bytes, pos, ref player.m_vip, out len);
        pos += len;
        VipInfo.MyLevel = player.m_vip;
        ReadInt(bytes, pos, ref player.m_achievementPoint, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_skillPoint, out len);
        pos += len;

        int tutorialStep = 0;
        ReadInt(bytes, pos, ref tutorialStep, out len);
        pos += len;
        // The tutorial step is overwritten from the server on every base info update.
        TutorialManager.setStep(tutorialStep, false);

        ReadShort(bytes, pos, ref player.m_isGuestUser, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_stamina, out len);
        pos += len;

        int oldStamina = 0;
        ReadInt(bytes, pos, ref oldStamina, out len);
        pos += len;
        // Only an increase is recorded: stamina 50 after 40 gives staminaChange 10; if stamina did
        // not rise, staminaChange keeps its earlier value.
        if (player.m_stamina > oldStamina)
        {
            TeamLvUp.staminaChange = player.m_stamina - oldStamina;
        }

        ReadShort(bytes, pos, ref player.m_currFormation, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_HeaderTabID, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_TiliMax, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_CurrentTiLiHuifuTime, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_CurrentTiLiBuyNum, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_DiscoveryTiliBuyNum, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_PassBuyNum, out len);
        pos += len;

        int discoveryStaminaSecond = 0;
        ReadInt(bytes, pos, ref discoveryStaminaSecond, out len);
        pos += len;
        player.m_discoveryStaminaSecond = discoveryStaminaSecond;

        ReadInt(bytes, pos, ref MineRegion.mineRefreshCount, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_discoveryRefreshNum, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_GoldBuyNum, out len);
        pos += len;
        ReadInt(bytes, pos, ref VipInfo.CurrentExp, out len);
        pos += len;

        // Fifteen reward flags fill VipLevels[1] through VipLevels[15], and index 0 is not
        // touched; 1 means taken, any other value means not taken.
        for (int i = 0; i < 15; i++)
        {
            int taken = 0;
            ReadInt(bytes, pos, ref taken, out len);
            pos += len;
            VipInfo.VipLevels[i + 1].rewardTaken = taken == 1;
        }

        int firstCharge = 0;
        ReadInt(bytes, pos, ref firstCharge, out len);
        // The int is cast directly to the enum.
        player.firstCharge = (ClientDefine.FirstChargeStatus)firstCharge;
        pos += len;

        ReadInt(bytes, pos, ref last_msgid, out len);
        pos += len;
        ReadInt(bytes, pos, ref last_msgindex, out len);
        pos += len;
        ReadShort(bytes, pos, ref player.m_fightsRemaining, out len);
        pos += len;

        player.m_FirtCharge.Clear();
        // Exactly ten short states, read after clearing the list.
        for (int i = 0; i < 10; i++)
        {
            short chargeState = 0;
            ReadShort(bytes, pos, ref chargeState, out len);
            pos += len;
            player.m_FirtCharge.Add(chargeState);
        }

        int climbTowerCount = 0;
        ReadInt(bytes, pos, ref climbTowerCount, out len);
        // Sent as an int but stored as a short, so a value outside the short range wraps.
        player.m_ClimbTowerCount = (short)climbTowerCount;
        pos += len;

        ReadByte(bytes, pos, ref player.m_OneYuanBuyPoint, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_addDiamond, out len);
        pos += len;
        ReadInt(bytes, pos, ref player.m_GMLevel, out len);
        // GM level 2 or higher sets the base game speed to 2; anything lower sets it back to 1, so
        // every update re-derives it.
        if (player.m_GMLevel >= 2)
        {
            UIMountain.m_GameBaseSpeed = 2f;
        }
        else
        {
            UIMountain.m_GameBaseSpeed = 1f;
        }
        pos += len;

        Debug.Log("XCCharBaseInfo message ");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        // The animation never starts while a battle scene is active. During a running sweep it is
        // deferred by setting m_IsShowLvAnimate; with no sweep panel, or an idle one, it plays at
        // once.
        if (newLvl != -1 && BattleScene.Active == null)
        {
            if (Sweep.Active == null)
            {
                TeamLvUp.showAnimation(newLvl);
            }
            else if (!Sweep.Active.m_IsSweep)
            {
                TeamLvUp.showAnimation(newLvl);
            }
            else
            {
                Sweep.Active.m_IsShowLvAnimate = true;
            }
        }

        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.UpdateTeamData();
            UIMainCity.Active.checkFirstChargeAvailableIcon();
            UIMainCity.Active.UpdateVipState();
        }
        if (TeamInfo.Active != null)
        {
            TeamInfo.Active.RefreshUI();
        }
        if (Book_Dungeon.Active != null)
        {
            Book_Dungeon.Active.OnlyRefreshInstanceData();
        }
        if (UIInstanceItemDrop.Active != null)
        {
            UIInstanceItemDrop.Active.RefreshCellData();
        }
        // The VIP panel is refreshed only when its object is active, whereas the panels above need
        // only exist.
        if (VIPPanel.Instance != null && VIPPanel.Instance.gameObject.activeSelf)
        {
            VIPPanel.Instance.ShowUserVipLevel(VipInfo.MyLevel, VipInfo.CurrentExp);
            VIPPanel.Instance.ShowMerchandises();
        }

        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (Book_TrialMine.Active != null)
        {
            Book_TrialMine.Active.ResidueCount(player.m_ClimbTowerCount, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ClimbTowerCountLimit);
        }

        // Stops at the first effect whose TopIconScaleNew is a Trial icon; null entries and other
        // icons are skipped.
        var effects = ClientDataManager.CurrNewPlayerData.myEffectslist;
        if (effects != null && effects.Count > 0)
        {
            for (int i = 0; i < effects.Count; i++)
            {
                if (effects[i] == null)
                {
                    continue;
                }
                TopIconScaleNew topIcon = effects[i].GetComponent<TopIconScaleNew>();
                if (topIcon != null && topIcon.m_FuntionType == TopIconScaleNew.ActorFuntion.Trial)
                {
                    topIcon.NewrecalculateTopIcon();
                    break;
                }
            }
        }

        // Logged after the UI updates, using the values Recv just stored.
        FenriVio.SDK.current.LogEvent(FenriVio.SDK.LogEventType.RoleLevel, player.m_teamLevel);
        FenriVio.SDK.current.LogEvent(FenriVio.SDK.LogEventType.RechargeVip, player.m_vip);
        FenriVio.SDK.current.LogEvent(FenriVio.SDK.LogEventType.RechargeDiamond, player.m_addDiamond);
    }

    /// <summary>
    /// Returns a fresh handler with newLvl at -1 rather than a copy of this one.
    /// </summary>
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCCharBaseInfo();
    }
}
