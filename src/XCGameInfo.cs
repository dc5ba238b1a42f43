/*
 * Decodes a server message of game-wide settings into the current player's m_sGameInfo and into a
 * few static holders: Arena.info, BoxData and MineRegion. Recv walks the byte array in one fixed
 * sequence. Each ReadInt or ReadFloat reports how many bytes it consumed, and pos advances by that
 * amount to reach the next field. Reads must follow exactly the order the sender wrote the fields,
 * because adding, removing or reordering one read shifts every value after it. Every list is
 * cleared before it is refilled and the fixed arrays are overwritten by index, so a new message
 * replaces the previous settings rather than adding to them.
 */
using UnityEngine;

/// <summary>
/// The class has no fields of its own because every decoded value goes straight into shared player
/// data or static members, so an instance holds nothing after Recv returns.
/// </summary>
public class XCGameInfo : UnityNetwork.MessageStruct {

	public XCGameInfo()
	{
	}

	/// <summary>
	/// offset marks where this payload begins in bytes. Recv only adds up the lengths that the
	/// readers report, so any bounds handling lies inside ReadInt and ReadFloat.
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
		// pos starts at offset and grows by readLength after each read, so the position of every
		// value depends on all the reads before it.
		uint pos = offset;
		uint readLength;

		// This count is read first because it drives the loop below, so it must come before the
		// list entries in the payload.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_SecretShopZuanShiNum, out readLength);
		pos += readLength;

		// Clearing first makes the list hold exactly the entries from this message, with no
		// leftovers from an earlier one.
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ZuanShiList.Clear();

		// Loops m_SecretShopZuanShiNum times. A count of 3 consumes three m_NeedMoney values,
		// while a count of 0 or a negative count reads nothing and leaves the list empty.
		for(int index = 0; index < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_SecretShopZuanShiNum; index++)
		{
			ClientDefine.S_ZuanShi data = new ClientDefine.S_ZuanShi();
			
			ReadInt(bytes, pos, ref data.m_NeedMoney, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ZuanShiList.Add(data);
		}

		// This is a scratch target for four values that the client reads but does not keep. The
		// reads still have to happen so that pos moves past them.
		int dataTmpInt = 0;
		// The two values after the list go straight into m_sGameInfo, and the four reads that
		// follow them are discarded.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmPVPLevelLimited, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmDiscoveryRefreshTiliTime, out readLength);
		pos += readLength;

		// This is the first of the four discarded values, and each one overwrites dataTmpInt.
		ReadInt(bytes, pos, ref dataTmpInt, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref dataTmpInt, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref dataTmpInt, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref dataTmpInt, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmJingJiChangDaiBi, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmEnchantDebris, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmTiLiTime, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmTiliNum, out readLength);
		pos += readLength;

		// A run of Level thresholds starts here, one per feature, from m_shopOpenLevel through
		// m_ArtifactLevel. It has 23 values, and their order must match the sender exactly.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillupLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_equipStrengthLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_passTreasureLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_passArenaLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_mineOpenLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_exploreOpenLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_treasureBoxLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialLevel, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvanceLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChallengeLevel, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ActivityPointLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AllDecomposeLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EliteLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefineLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EnchantLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GemInlayLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BossFightOpenLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionOpenLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ArtifactLevel, out readLength);
		pos += readLength;
		
		// The Pass run that starts here has 19 values. It has no entries for ActivityPoint,
		// AllDecompose, BossFightOpen or ExpeditionOpen, so it cannot be read by mirroring the
		// Level run one-to-one.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_skillUpPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_equipStrengthPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_passTreasurePass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_passArenaPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_mineOpenPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_exploreOpenPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_treasureBoxPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvancePass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChallengePass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ElitePass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefinePass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EnchantPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GemInlayPass, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentPass, out readLength);
		pos += readLength;
		
		// m_ArtifactPass closes the Pass run, and the fixed-length cost tables start right after
		// it.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ArtifactPass, out readLength);
		pos += readLength;
		
		// Exactly 11 values are written into Arena.info.refreshCost by index, so that array needs
		// at least 11 slots. The count is fixed in code rather than sent in the message.
		for(int index = 0; index < 11; index++)
		{
			ReadInt(bytes, pos, ref Arena.info.refreshCost[index], out readLength);
			pos += readLength;
		}
		
		// Copies the 11 values just stored in Arena.info into the player's refreshCost list. This
		// must run after the read loop above, or the list would receive the previous message's
		// values.
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.refreshCost.Clear();
		for(int index = 0; index < 11; index++)
		{
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.refreshCost.Add(Arena.info.refreshCost[index]);
		}
		
		// m_BuyTiliNum is stored but does not size the next loop, which reads 15 costs every time.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum, out readLength);
		pos += readLength;
		
		// As with every list in Recv, it is cleared before refilling so each message replaces the
		// whole table.
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Clear();
		for(int index = 0; index < 15; index++)
		{
			int nCost = 0;
			
			ReadInt(bytes, pos, ref nCost, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Add(nCost);
		}
		
		// m_BuyTanSuoXingDongLiNum is stored but does not size the loop that follows, which reads
		// 10 costs every time.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoXingDongLiNum, out readLength);
		pos += readLength;

		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost.Clear();
		for(int index = 0; index < 10; index++)
		{
			int nCost = 0;
			ReadInt(bytes, pos, ref nCost, out readLength);
			pos += readLength;

			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost.Add(nCost);
		}
		
		// The loop below counts from 1 to 10 inclusive, which is still 10 reads. The index only
		// counts and is not used as a key.
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_CostZuanShiList.Clear();
		for(int index = 1; index <= 10; index++)
		{
			int nCost = 0;
			ReadInt(bytes, pos, ref nCost, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_CostZuanShiList.Add(nCost);
		}
		
		// 宝箱花费
		for(int index = 0; index < 4; index++)
		{
			int nCost = 0;
			ReadInt(bytes, pos, ref nCost, out readLength);
			pos += readLength;
			
			// Writes into the static BoxData.costs array by position, so the array needs at least
			// four slots. These values are not kept in m_sGameInfo.
			BoxData.costs[index] = nCost;
		}
		
		// 矿脉花费
		ReadInt(bytes, pos, ref MineRegion.initialRefreshCost, out readLength);		// 初始
		// The two mine values go to static MineRegion fields rather than to m_sGameInfo, so every
		// reader of MineRegion sees the latest message.
		pos += readLength;
		ReadInt(bytes, pos, ref MineRegion.refreshCostStep, out readLength);			// 递增步长
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RedeemCodeFunOpen, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChangeNameCost, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DevelopNeedTeamLevel, out readLength);
		pos += readLength;
		
		// Ten discovery refresh costs follow three single settings. This table is also fixed at 10
		// entries regardless of any value read earlier.
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost.Clear();
		for(int index = 0; index < 10; index++)
		{
			int nCost = 0;
			ReadInt(bytes, pos, ref nCost, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost.Add(nCost);
		}
		
		// Two single gold values come between the discovery table and the buy gold table.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BaseGoldNum, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GoldAddPerLevel, out readLength);
		pos += readLength;

		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold.Clear();
		// The next four loops take their lengths from ClientDefine constants. Changing
		// MAX_BUY_GOLD_TIME, FIRST_RECHARGE_REWARD or MAX_RESET_TRIAL_NUM changes how many bytes
		// Recv consumes, so each constant must match what the sender writes.
		for(int index = 0; index < ClientDefine.MAX_BUY_GOLD_TIME; index++)
		{
			int nCost = 0;
			ReadInt(bytes, pos, ref nCost, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold.Add(nCost);
		}

		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeReward.Clear();
		// FIRST_RECHARGE_REWARD sizes both this list and the count list below. All reward values
		// come first and all counts second, rather than interleaved.
		for(int index = 0; index < ClientDefine.FIRST_RECHARGE_REWARD; index++)
		{
			int reward = 0;
			ReadInt(bytes, pos, ref reward, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeReward.Add(reward);
		}
		
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeRewardCount.Clear();
		// Item i of this list is read from the second block, a whole FIRST_RECHARGE_REWARD values
		// after item i of m_FirstRechargeReward.
		for(int index = 0; index < ClientDefine.FIRST_RECHARGE_REWARD; index++)
		{
			int counts = 0;
			ReadInt(bytes, pos, ref counts, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeRewardCount.Add(counts);
		}

		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ResetTrialCost.Clear();
		for(int index = 0; index < ClientDefine.MAX_RESET_TRIAL_NUM; index++)
		{
			int counts = 0;
			ReadInt(bytes, pos, ref counts, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ResetTrialCost.Add(counts);
		}

		// Four single VIP and team level thresholds come between the reset trial table and the
		// guild tables.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmSuperShopVipLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmSuperShopTeamLevel, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmFightAutoVipLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmFightAutoTeamLevel, out readLength);
		pos += readLength;

		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildRefreshTaskCost.Clear();
		// The guild refresh costs arrive as two blocks of 10. The task costs are read first and
		// the fight costs second.
		for(int index = 0; index < 10; index++)
		{
			int counts = 0;
			ReadInt(bytes, pos, ref counts, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildRefreshTaskCost.Add(counts);
		}
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildRefreshFightCost.Clear();
		for(int index = 0; index < 10; index++)
		{
			int counts = 0;
			ReadInt(bytes, pos, ref counts, out readLength);
			pos += readLength;
			
			ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildRefreshFightCost.Add(counts);
		}

		// Three single guild cost values follow the two 10-entry guild tables.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildCreateCost, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildChangeNameCost, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildChangeRankNameCost, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EquipRefineSilver, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EquipRefineGold, out readLength);
		pos += readLength;
		
		// The five values that follow arrive as integers and are stored as floats divided by 100.
		// For example, 150 becomes 1.5f and 5 becomes 0.05f.
		int Tmp = 0;
		ReadInt(bytes, pos, ref Tmp, out readLength);
		pos += readLength;
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EquipRefinePercent1 = (float)Tmp/100.0f;
		
		int Tmp2 = 0;
		ReadInt(bytes, pos, ref Tmp2, out readLength);
		pos += readLength;
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EquipRefinePercent2 = (float)Tmp2/100.0f;
		
		int Tmp3 = 0;
		ReadInt(bytes, pos, ref Tmp3, out readLength);
		pos += readLength;
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EquipRefinePercent3 = (float)Tmp3/100.0f;
		
		int Tmp4 = 0;
		ReadInt(bytes, pos, ref Tmp4, out readLength);
		pos += readLength;
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EquipRefinePercent4 = (float)Tmp4/100.0f;
		
		int Tmp5 = 0;
		ReadInt(bytes, pos, ref Tmp5, out readLength);
		pos += readLength;
		// The same scaling applies to m_AllEnchantDiamond, so a sent 250 is stored as 2.5f.
		ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AllEnchantDiamond = (float)Tmp5/100.0f;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AllEnchantVipLevel, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmComposeStuffBuyVip, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmComposeStuffBuylevel, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmComposeStuffBuyPer, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ClimbTowerCountLimit, out readLength);
		pos += readLength;
		
		// This value is read with ReadFloat rather than ReadInt, so both the field and the
		// sender's encoding must be float for the value and the cursor to stay correct.
		ReadFloat(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ActivityHeroPriceRate, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AdvanceMaxLevel, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmTalentLevelUpRate, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyBossFightPrice, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionMaxCount, out readLength);
		pos += readLength;
		
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshShopItemID, out readLength);
		pos += readLength;
		
		// m_ItemShopRate is the second value decoded with ReadFloat; its neighbours are integers.
		ReadFloat(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ItemShopRate, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_SoulShardItemID, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DecomposRoleLevel, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DecHeroPercent, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DecHeroAllVip, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_HeroDebrisLevel, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ClearDiamond, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_PowerCoinItemID, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AbsorbedCoinItemID, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TrialAutoVipLevel, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TrialAutoTeamLevel, out readLength);
		pos += readLength;

		// The five medal limits are separate numbered fields rather than a list, and they are read
		// in order from 1 to 5.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit1, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit2, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit3, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit4, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildDonateMedalLimit5, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentLvRate, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyCost1, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyCost2, out readLength);
		pos += readLength;

		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_NumOnceBuyExpediton, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarBigInspireDiamond, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarInspireDiamond, out readLength);
		pos += readLength;
		// The guild war open and end times are stored as the raw integers received, with no
		// conversion.
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarOpenTime, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarEndTime, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TurntableItemID, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TurntableItemNum, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TurntableDiamond, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FestivalItem, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_CrossOpenLv, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyCrossFightPrice, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildFightLevel, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildSkillLevel, out readLength);
		pos += readLength;
		ReadInt(bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DiamondSurrenal, out readLength);
		pos += readLength;
		// Logged only after the last field has been consumed.
		Debug.Log ("XCGameInfo message");
	}

	/// <summary>
	/// Execute only decodes, and no UI refresh or reply follows here.
	/// </summary>
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv (bytes, offset);
	}

	/// <summary>
	/// Returns a new instance. Since the class keeps no fields, nothing from an earlier message
	/// carries over.
	/// </summary>
	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCGameInfo();
	}
}
