/*
 * Decodes the player's currency and counter snapshot into shared player info and arena data, then
 * refreshes whichever panels are open. Recv keeps the previous diamond and stamina values before
 * overwriting them, so changes can be acted on. Execute logs a diamond-cost event through the SDK
 * only when diamonds went down.
 */
using UnityEngine;
using UnityNetwork;
using static ClientDefine;

public class XCMoney : MessageStruct
{
	int m_lastDiamond;
	
	public XCMoney()
	{
	}

	public override  void  Recv(byte[] bytes, uint offset)
	{
		uint currPos = offset;
		uint len = 0;
		ClientDefine.S_Player l_player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		
		ReadLong(bytes, currPos, ref l_player.m_gold, out len);
		currPos += len; //据描述偏移量
		
		m_lastDiamond = l_player.m_Diamond;
		ReadInt(bytes, currPos, ref l_player.m_Diamond, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref l_player.m_achievementPoint, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref l_player.m_skillPoint, out len);
		currPos += len; //据描述偏移量

		// Only a rise is recorded for TeamLvUp. For example, stamina going from 40 to 55 sets it
		// to 15, and a drop leaves the old value untouched.
		int staminaTemp = l_player.m_stamina;
		ReadInt(bytes, currPos, ref l_player.m_stamina, out len);
		currPos += len; //据描述偏移量
		if (l_player.m_stamina > staminaTemp)
		{
			TeamLvUp.staminaChange = l_player.m_stamina - staminaTemp;
		}

		ReadInt(bytes, currPos, ref l_player.m_discoveryStamina, out len);
		currPos += len; //据描述偏移量
		
		// The remaining arena fights are read through info and copied into the player record at
		// the end.
		ArenaInfo.PVPInfo info = Arena.info;
		ReadShort(bytes, currPos, ref info.fightsRemaining, out len);
		currPos += len; //据描述偏移量
		
		ReadShort(bytes, currPos, ref l_player.m_ClimbTowerCount, out len);
		currPos += len; //据描述偏移量
		
		l_player.m_fightsRemaining = info.fightsRemaining;
	}

	public override  void  Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if(UIDiscovery.Active != null)
		{
			UIDiscovery.Active.RefreshStamina();
		}
		if(UIMainCity.Active != null)
		{
			UIMainCity.Active.UpdateTeamData();
			UIMainCity.Active.CheckPromoteRed();
			UIMainCity.Active.CheckEquipStrengthenRed();
		}
		if(Arena.Instance != null)
		{
			Arena.Instance.playerInfo.updateDisplay(Arena.info.ranking);
		}
		if(ShopPanel.instance != null && ShopPanel.instance.sc != null)
		{
			ShopPanel.instance.sc.showCostsAndCurrency();
		}
		// m_lastDiamond is set per instance in Recv. A drop from 120 to 100 logs a cost of 20, and
		// a gain logs nothing.
		if(m_lastDiamond > ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond)
		{
			FenriVio.SDK.current.LogEvent(FenriVio.SDK.LogEventType.CostDiamond, m_lastDiamond - ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond);
		}
	}

	public static MessageStruct Clone()
	{
		return new XCMoney();
	}
}
