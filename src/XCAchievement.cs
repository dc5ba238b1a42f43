/*
 * Applies achievement messages from the server to the player's achievement dictionaries and
 * refreshes whichever achievement panels are open. Each record is a table ID (int), a status
 * (short) and a data value (int), keyed by table ID so a repeated ID overwrites the earlier one.
 * Both classes log an SDK recharge event for two table IDs whose status is 2 or 3. XCAchievement
 * updates m_sAchievement one record at a time, while XCAllAchievement clears and refills
 * AllAchievemen; these are two separate dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityNetwork;
using FenriVio;

public class XCAchievement : MessageStruct
{	
	/// <summary>
	/// Bound to the player data's dictionary when the object is constructed, so writes go straight
	/// into shared state.
	/// </summary>
	private Dictionary<int, ClientDefine.S_AchievementData> sAchievement = ClientDataManager.CurrNewPlayerData.m_sAchievement;

	public XCAchievement()	
	{		
		
	}
	
	public override void Recv( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;

		ClientDefine.S_AchievementData achievement = new ClientDefine.S_AchievementData();
		
		ReadInt(bytes, pos, ref achievement.m_nTableID, out size);//成就的mTableId
		pos += size;		
		
		ReadShort(bytes, pos, ref achievement.m_nStatus, out size);//成就的状态
		pos += size;	
		
		ReadInt(bytes, pos, ref achievement.m_nData, out size);//成就相关的data
		pos += size;
		
		// The indexer inserts or replaces, so a record for a table ID already present updates it
		// in place.
		sAchievement[achievement.m_nTableID] = achievement;

		// The Accumulative and Everyday cells are updated only when the Achievement panel is
		// active, even if those instances exist on their own.
		if (Achievement.Active != null) {
			Achievement.Active.updateLoginAchievementCell(achievement.m_nTableID);
			if (Accumulative.Instance != null)
				Accumulative.Instance.updateAlltimeAchievementCell(achievement.m_nTableID);
			if (Everyday.Instance != null)
				Everyday.Instance.updateDailyAchievementCell(achievement.m_nTableID);
		}

		// Called after the dictionary write, so the main-city icon check sees the new status.
		checkAchievements();

		// 续费的 ---月卡
		if (achievement.m_nTableID == 200015) 
		{
			if(achievement.m_nStatus == 2 || achievement.m_nStatus == 3) // 未领 或 领取
			{
				SDK.current.LogEvent (SDK.LogEventType.RechargeMonthCard, 1);
			}
		}
		//超值月卡
		else if (achievement.m_nTableID == 200021)
		{
			if(achievement.m_nStatus == 2 || achievement.m_nStatus == 3) // 未领 或 领取
			{
				SDK.current.LogEvent (SDK.LogEventType.RechargeSuperCard, 1);
			}
		}

	}	

	/// <summary>
	/// Shared with XCAllAchievement and does nothing when no main city UI is active.
	/// </summary>
	public static void checkAchievements() {
		if (UIMainCity.Active != null)
			UIMainCity.Active.checkNewAchievementIcon();

	}

	public override void Execute( byte[] bytes, uint offset )
	{
		Recv(bytes, offset);
		BasePanel.msgReceived = true;
	}
	
	public static MessageStruct Clone()
	{
		return new XCAchievement();
	}	
}


public class XCAllAchievement : MessageStruct
{	
	/// <summary>
	/// A different dictionary from XCAchievement's m_sAchievement; a full list does not touch the
	/// single-update cache.
	/// </summary>
	private Dictionary<int, ClientDefine.S_AchievementData> ReceivedAchievement = ClientDataManager.CurrNewPlayerData.AllAchievemen;
	
	public XCAllAchievement()	
	{		
		
	}
	
	public override void Recv( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;

		int achievementCount = 0;
		ReadInt(bytes, pos, ref achievementCount, out size);//成就的数量
		pos += size;

		// Cleared before parsing, so achievements absent from the reply are removed; a count of 0
		// leaves the dictionary empty.
		ReceivedAchievement.Clear();
		for (int i = 0; i < achievementCount; i++)
		{
			ClientDefine.S_AchievementData achievementData = new ClientDefine.S_AchievementData();
			
			ReadInt(bytes, pos, ref achievementData.m_nTableID, out size);//成就的mTableId
			pos += size;		
			
			ReadShort(bytes, pos, ref achievementData.m_nStatus, out size);//成就的状态
			pos += size;	
			
			ReadInt(bytes, pos, ref achievementData.m_nData, out size);//成就相关的data
			pos += size;
			
			// If a table ID appears twice, the later record wins, but each occurrence can still
			// log an SDK event.
			ReceivedAchievement[achievementData.m_nTableID] = achievementData;

			// 续费的 ---月卡
			if (achievementData.m_nTableID == 200015) 
			{
				if(achievementData.m_nStatus == 2 || achievementData.m_nStatus == 3) // 未领 或 领取
				{
					SDK.current.LogEvent (SDK.LogEventType.RechargeMonthCard, 1);
				}
			}
			//超值月卡
			else if (achievementData.m_nTableID == 200021)
			{
				if(achievementData.m_nStatus == 2 || achievementData.m_nStatus == 3) // 未领 或 领取
				{
					SDK.current.LogEvent (SDK.LogEventType.RechargeSuperCard, 1);
				}
			}
		}

		// Runs once after every record is stored, not once per record.
		XCAchievement.checkAchievements();

		Debug.Log("XCAllAchievement message");
	}
	
	public override void Execute( byte[] bytes, uint offset )
	{
		Recv(bytes, offset);

		// The flag is set after parsing, then each open panel redraws its full list from the
		// refilled data.
		BasePanel.msgReceived = true;
		if (Everyday.Instance != null)
			Everyday.Instance.showDailyAchievements();
		if (Accumulative.Instance != null)
			Accumulative.Instance.showAlltimeAchievements();
		if (Achievement.Active != null)
			Achievement.Active.showLoginAchievements();
	}
	
	public static MessageStruct Clone()
	{
		return new XCAllAchievement();
	}	
}
