/*
 * Builds outgoing trial requests and applies the server's trial replies to the shared player data
 * held by ClientDataManager.CurrNewPlayerData. Each CX class serialises its fields in order with
 * WriteInt, and FillRoleObjID can append the current formation's role IDs. Each XC class reads its
 * payload in Recv, and Execute then merges it into m_sAllTrail or m_ChangeInstanceData and
 * notifies any open Trial, Challenge or result UI. The XC classes read fixed field orders with no
 * length checks, so a layout change on either side shifts every later field. Result codes decide
 * whether counters are updated, items granted, a scene loaded or a text label shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityNetwork;
using CodeStage.AntiCheat.ObscuredTypes;

#region CXTrialAutoResult
/// <summary>
/// Outgoing message carrying type ID, trial ID and star value, followed by the role object IDs of
/// the formation.
/// </summary>
public class CXTrialAutoResult : MessageStruct
{
	/// <summary>
	/// Held as ObscuredInt and converted implicitly to int when passed to WriteInt, so the bytes on
	/// the wire are the plain values.
	/// </summary>
	public ObscuredInt m_TypeID;
	public ObscuredInt m_TrialID;
	public ObscuredInt m_Star;
	/// <summary>
	/// Starts empty and is only filled by FillRoleObjID, so with no call Send writes just the three
	/// leading ints.
	/// </summary>
	public List<uint> m_RoleObjIDList = new List<uint>();

	public CXTrialAutoResult()	
	{		
		
	}
	
	public override void SetHeaderData()
	{
		m_Msgid = 1700;
	}
	
	/// <summary>
	/// Writes fields back to back from offset and returns the position just past the last byte, not
	/// the length written. If WriteInt reports 4 bytes each, offset 8 with 5 role IDs returns 8 +
	/// (3 + 5) * 4 = 40.
	/// </summary>
	public override uint Send( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;
		
		WriteInt( bytes, pos, m_TypeID, out size );
		pos += size;
		
		WriteInt( bytes, pos, m_TrialID, out size );
		pos += size;

		WriteInt( bytes, pos, m_Star, out size );
		pos += size;

		// No count goes ahead of the role IDs, so the receiver has to infer how many there are
		// from the message length.
		for ( int i = 0; i < m_RoleObjIDList.Count; ++i )
		{
			// The unchecked cast keeps the 32-bit pattern, so an ID of 0xFFFFFFFF goes out as -1.
			WriteInt( bytes, pos, (int)m_RoleObjIDList[i], out size );
			pos += size;
		}

		return pos;
	}

	/// <summary>
	/// Appends the current formation's role IDs in the enumeration order of unitMap.Values; it
	/// never clears the list, so calling it twice on one instance sends every ID twice. With no
	/// current formation the list stays unchanged.
	/// </summary>
	public void FillRoleObjID()
	{
		ClientDefine.S_Formation currFormatin = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
		if ( currFormatin == null )
		{
			return;
		}
		
		int i = 0;
		foreach ( ClientDefine.S_Role role in currFormatin.unitMap.Values )
		{
			// Caps the entries at Global.MAX_ROLE_POS_FORMATION even when unitMap holds more.
			if ( i >= Global.MAX_ROLE_POS_FORMATION)
			{
				break;
			}
			
			if ( role != null )
			{
				m_RoleObjIDList.Add( (uint)role.m_objID);
			}
			else
			{
				// An empty slot is still written as 0, so each later role keeps its place in the
				// sequence.
				m_RoleObjIDList.Add(0);
			}
			
			i++;
		}		
		
	}
}
#endregion

#region CXTrialFight
/// <summary>
/// Same layout as CXTrialAutoResult but without a star field, so the role IDs follow straight after
/// the trial ID; the fields are plain ints here.
/// </summary>
public class CXTrialFight : MessageStruct
{	
	public int m_TypeID;
	public int m_TrialID;
	public List<uint> m_RoleObjIDList = new List<uint>();

	public CXTrialFight()	
	{		
		
	}
	
	public override void SetHeaderData()
	{
		m_Msgid = 1631;
	}
	
	public override uint Send( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;
		
		WriteInt( bytes, pos, m_TypeID, out size );
		pos += size;
		
		WriteInt( bytes, pos, m_TrialID, out size );
		pos += size;

		for ( int i = 0; i < m_RoleObjIDList.Count; ++i )
		{
			WriteInt( bytes, pos, (int)m_RoleObjIDList[i], out size );
			pos += size;
		}
		
		return pos;
	}
	
	public void FillRoleObjID()
	{
		ClientDefine.S_Formation currFormatin = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
		if ( currFormatin == null )
		{
			return;
		}
		
		int i = 0;
		foreach ( ClientDefine.S_Role role in currFormatin.unitMap.Values )
		{
			if ( i >= Global.MAX_ROLE_POS_FORMATION)
			{
				break;
			}
			
			if ( role != null )
			{
				m_RoleObjIDList.Add( (uint)role.m_objID);
			}
			else
			{
				m_RoleObjIDList.Add(0);
			}
			
			i++;
		}		
		
	}
}
#endregion

#region CXTrialFightResult
/// <summary>
/// Field for field the same wire layout as CXTrialAutoResult: type ID, trial ID, star, then role
/// IDs with no count; only the message ID differs.
/// </summary>
public class CXTrialFightResult : MessageStruct
{
	public ObscuredInt m_TypeID;
	public ObscuredInt m_TrialID;
	public ObscuredInt m_Star;
	public List<uint> m_RoleObjIDList = new List<uint>();
	
	public CXTrialFightResult()	
	{		
		
	}
	
	public override void SetHeaderData()
	{
		m_Msgid = 1632;
	}
	
	public override uint Send( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;
		
		WriteInt( bytes, pos, m_TypeID, out size );
		pos += size;
		
		WriteInt( bytes, pos, m_TrialID, out size );
		pos += size;

		WriteInt( bytes, pos, m_Star, out size );
		pos += size;
		
		for ( int i = 0; i < m_RoleObjIDList.Count; ++i )
		{
			WriteInt( bytes, pos, (int)m_RoleObjIDList[i], out size );
			pos += size;
		}

		return pos;
	}
	
	public void FillRoleObjID()
	{
		ClientDefine.S_Formation currFormatin = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
		if ( currFormatin == null )
		{
			return;
		}
		
		int i = 0;
		foreach ( ClientDefine.S_Role role in currFormatin.unitMap.Values )
		{
			if ( i >= Global.MAX_ROLE_POS_FORMATION)
			{
				break;
			}
			
			if ( role != null )
			{
				m_RoleObjIDList.Add( (uint)role.m_objID);
			}
			else
			{
				m_RoleObjIDList.Add(0);
			}
			
			i++;
		}		
		
	}
}
#endregion




/// <summary>
/// Asks for a single trial type by sending its type ID alone; XCTypeTrialInfo below handles the
/// matching reply layout.
/// </summary>
public class CXTypeTrialInfo : MessageStruct
{	
	public int m_typeID;
	
	public CXTypeTrialInfo()	
	{		
		
	}
	
	public override void SetHeaderData()
	{
		m_Msgid = 1629;
	}
	
	public override uint Send( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;
		
		WriteInt( bytes, pos, m_typeID, out size );
		pos += size;
		
		return pos;
	}
}

public class XCAllTrialInfo : MessageStruct
{	
	/// <summary>
	/// Initialised from CurrNewPlayerData when the message object is constructed, so Recv edits
	/// that shared list in place; if CurrNewPlayerData is replaced later, an existing instance
	/// still points at the old list.
	/// </summary>
	private List<ClientDefine.S_TrialType> allTrialDataList = ClientDataManager.CurrNewPlayerData.m_sAllTrail;

	public XCAllTrialInfo()	
	{		
		
	}	

	/// <summary>
	/// Replaces the whole trial cache. The layout is a type count; then for each type a trial
	/// count, the type ID and that many trial records, each one six ints followed by a short star
	/// value.
	/// </summary>
	public override void Recv( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;
		
		// Cleared before parsing, so a type missing from this reply disappears from the cache.
		allTrialDataList.Clear();
		int nSize = 0;
		ReadInt(bytes, pos, ref nSize, out size);
		pos += size;

		for (int j = 0; j < nSize; j++)
		{
			int trialSize = 0;
			// The trial count comes before the type ID, so the two reads cannot swap places.
			ReadInt(bytes, pos, ref trialSize, out size);
			pos += size;
			ClientDefine.S_TrialType typeTrialData = new ClientDefine.S_TrialType();
			ReadInt(bytes, pos, ref typeTrialData.typeID, out size);
			pos += size;
			for (int k = 0; k < trialSize; k++)
			{
				ClientDefine.S_Trial trialData = new ClientDefine.S_Trial();
				
				ReadInt(bytes, pos, ref trialData.trialID, out size);
				pos += size;

				ReadInt(bytes, pos, ref trialData.typeID, out size);
				pos += size;
				
				ReadInt(bytes, pos, ref trialData.todayTime, out size);
				pos += size;
				
				ReadInt(bytes, pos, ref trialData.allTime, out size);
				pos += size;
				
				ReadInt(bytes, pos, ref trialData.todayBuyTime, out size);
				pos += size;

				ReadInt( bytes, pos, ref trialData.openStatus, out size );
				pos += size;
				
				// A table lookup that consumes no bytes; it sits between the int fields and the
				// star short without moving pos.
				trialData.tableData = DataTables.GetTrialData( trialData.trialID );

				// The star is a short, so the next record starts at whatever size ReadShort
				// reports rather than an int width.
				ReadShort(bytes, pos, ref trialData.TrialStar, out size);
				pos += size;

				typeTrialData.trialDataList.Add(trialData);
			}
			
			// A type with zero trials is read but never stored. XCTypeTrialInfo, by contrast, does
			// store an empty type.
			if (trialSize > 0)
			{
				allTrialDataList.Add( typeTrialData );
			}			
		}
		
		Debug.Log("XCTypeTrialInfo message");
	}

	/// <summary>
	/// Only parses the payload; no UI is refreshed after a full reload.
	/// </summary>
	public override void Execute( byte[] bytes, uint offset )
	{
		Recv(bytes, offset);
	}	
	
	public static MessageStruct Clone()
	{
		return new XCAllTrialInfo();
	}	
}

public class XCOneTrialInfo : MessageStruct
{	
	/// <summary>
	/// Filled by Recv and then put into the shared cache by reference, so a later Recv on this same
	/// instance would change the stored entry too.
	/// </summary>
	private ClientDefine.S_Trial m_trialData = new ClientDefine.S_Trial();

	private List<ClientDefine.S_TrialType> allTrialDataList = ClientDataManager.CurrNewPlayerData.m_sAllTrail;

	public XCOneTrialInfo()	
	{		
		
	}
	
	public override void Recv( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;
		
		ReadInt(bytes, pos, ref m_trialData.trialID, out size);
		pos += size;
		
		ReadInt(bytes, pos, ref m_trialData.typeID, out size);
		pos += size;
		
		ReadInt(bytes, pos, ref m_trialData.todayTime, out size);
		pos += size;
		
		ReadInt(bytes, pos, ref m_trialData.allTime, out size);
		pos += size;
		
		ReadInt(bytes, pos, ref m_trialData.todayBuyTime, out size);
		pos += size;
		
		ReadInt( bytes, pos, ref m_trialData.openStatus, out size );
		pos += size;
		
		m_trialData.tableData = DataTables.GetTrialData( m_trialData.trialID );

		ReadShort(bytes, pos, ref m_trialData.TrialStar, out size);
		pos += size;
		
		Debug.Log("XCOneTrialInfo message");
	}

	/// <summary>
	/// Upserts one trial: it finds the type with the same typeID, replaces the trial with the same
	/// trialID or appends it, and creates a new type entry when none matches. For example, type 3
	/// holding trials 31 and 32 plus an update for 33 gives 31, 32, 33; an update for 32 replaces
	/// 32 in place.
	/// </summary>
	public override void Execute( byte[] bytes, uint offset )
	{
		Recv(bytes, offset);

		bool tag = false;
		bool typeTag = false;
		foreach (ClientDefine.S_TrialType typeTrialData in allTrialDataList)
		{
			if (typeTrialData.typeID == m_trialData.typeID)
			{
				foreach (ClientDefine.S_Trial trialData in typeTrialData.trialDataList)
				{
					int j = typeTrialData.trialDataList.IndexOf(trialData);
					if (trialData.trialID == m_trialData.trialID)
					{
						// The assignment is followed at once by break, so the enumeration is not
						// advanced after the list is written to.
						typeTrialData.trialDataList[j] = m_trialData;
						tag = true;
						break;
					}
				}

				// tag is set only inside the matching type, so a false value here means the trial
				// is new to that type.
				if (!tag)
				{
					typeTrialData.trialDataList.Add(m_trialData);
				}

				typeTag = true;
				break;
			}
		}

		// A type seen for the first time gets its own list holding just this trial.
		if (!typeTag)
		{
			ClientDefine.S_TrialType typeTrialData = new ClientDefine.S_TrialType();
			typeTrialData.typeID = m_trialData.typeID;
			typeTrialData.trialDataList = new List<ClientDefine.S_Trial>();
			typeTrialData.trialDataList.Add(m_trialData);
			allTrialDataList.Add(typeTrialData);
		}

		
		// Both panels are checked because either one, both or neither may be open, and each gets
		// the same updated trial.
		if (Trial.Active)
		{
			Trial.Active.RefreshTrial(m_trialData);
		}
		
		if (Challenge.Active)
		{
			Challenge.Active.RefreshTrial(m_trialData);
		}
	}	
	
	public static MessageStruct Clone()
	{
		return new XCOneTrialInfo();
	}	
}

/// <summary>
/// Reply to CXTrialAutoResult. Recv writes most of the rewards straight into the shared
/// m_ChangeInstanceData, which Execute and other code then read.
/// </summary>
public class XCTrialAutoResult : MessageStruct
{
	public int m_result;
	public int m_typeID;
	public int m_trialID;


	public int m_todayTime;
	public int m_totalTime;

	public int m_teamAddExp;
	public int m_achievePoint;
	public int m_skillPoint;
	public int m_addMoney;

	public int m_teamOldLevel;
	public int m_teamLevel;

	public List<int> m_itemTabIDList = new List<int>();
	public List<int> m_itemNumList = new List<int>();//物品数量

	public List<int> m_roleAddExp =new List<int>();
	public List<int> m_roleOldLevel = new List<int>();
	public List<int> m_roleLevel = new List<int>();

	public XCTrialAutoResult()
	{
		
	}
	
	/// <summary>
	/// The layout is result, type ID and trial ID, then today and total counts and fixed-size
	/// blocks: drop item IDs, drop counts, four team rewards, role exp, old and new team level, old
	/// role levels and new role levels.
	/// </summary>
	public override void Recv( byte[] bytes, uint offset )
	{
		uint pos = offset;
		uint size = 0;
		
		ReadInt( bytes, pos, ref m_result, out size );
		pos += size;

		ReadInt( bytes, pos, ref m_typeID, out size );
		pos += size;

		ReadInt( bytes, pos, ref m_trialID, out size );
		pos += size;




		// Read by ref into m_ChangeInstanceData and not into m_todayTime or m_totalTime, which
		// stay unset.
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TodayTimes, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TotalTimes, out size );
		pos += size;

		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_nItemTableID.Clear();
		// No count is on the wire; exactly MAX_MJLM_INSTANCE_DROP_NUM slots are read, so this
		// constant has to match the sender or every later field is misread.
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM ; ++i )  //奖励物品
		{
			ClientDefine.S_ItemTableID item = new ClientDefine.S_ItemTableID();
			
			ReadInt( bytes, pos, ref item.ItemTableID, out size );
			pos += size;
			
			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_nItemTableID.Add( item );
		}

		// The counts list is rebuilt to the same length as the item list, which lets Execute pair
		// them by index.
		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_itemCount.Clear ();
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM ; ++i )  //奖励物品
		{
			int count = 0;
			ReadInt( bytes, pos, ref count, out size );
			pos += size;
			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_itemCount.Add(count);
		}


		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TeamAddExp, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.AchievePoint, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.SkillPoint, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.AddMoney, out size );
		pos += size;
		
		// The role blocks use MAX_MJLM_ONE_ZHENXING_NUM, a different constant from the drop
		// blocks.
		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_RoleAddExp.Clear ();
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_ONE_ZHENXING_NUM ; ++i )  //得到的role exp
		{
			ClientDefine.S_RoleAddExp addExp = new ClientDefine.S_RoleAddExp();
			
			ReadInt( bytes, pos, ref addExp.RoleAddExp, out size );
			pos += size;
			
			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_RoleAddExp.Add( addExp );
		}
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.oldTeamLvl, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.newTeamLvl, out size );
		pos += size;
		
		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.roleOldLvls.Clear ();
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_ONE_ZHENXING_NUM ; ++i ) //role 之前级别
		{
			int level = 0;
			ReadInt( bytes, pos, ref level, out size );
			pos += size;
			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.roleOldLvls.Add( level );
		}
		
		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.roleNewLvls.Clear ();
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_ONE_ZHENXING_NUM ; ++i ) //role 之后级别
		{
			int level = 0;
			ReadInt( bytes, pos, ref level, out size );
			pos += size;

			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.roleNewLvls.Add( level );
		}
	}	

	/// <summary>
	/// Result 0 grants the drops and copies the new counters into the cached trial. Codes 1 to 4
	/// and 6 to 8 each show a text label, and 5 calls AddTimes on the open panels. Any other value
	/// does nothing beyond Recv.
	/// </summary>
	public override void Execute( byte[] bytes, uint offset )
	{
		Recv( bytes, offset );

		if (m_result == 0)
		{
			// Item i pairs with count i; both lists were refilled with the same number of entries
			// in Recv.
			for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_nItemTableID.Count;i++ )
			{
				GetItem.instance.get(ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_nItemTableID[i].ItemTableID,
				                     ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_itemCount[i]);				
			}

			// The cached trial's counters are set from the values Recv put into
			// m_ChangeInstanceData; if the trial is not cached, only an error is logged.
			ClientDefine.S_Trial expeditionData = ClientDataManager.CurrNewPlayerData.GetTrialData(m_trialID);
			if (expeditionData != null)
			{
				expeditionData.todayTime = ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TodayTimes;
				expeditionData.allTime = ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TotalTimes;
								
			}
			else
			{
				Debug.LogError ("trial " + m_trialID.ToString() + " is not exist!");
			}
		}
		else if ( m_result == 1)
		{
			TextLabel.Active.getTextLabel("27771"); 
		}
		else if ( m_result == 2)
		{
			TextLabel.Active.getTextLabel("28544"); 
		}
		else if ( m_result == 3 )
		{
			TextLabel.Active.getTextLabel("26842"); 
		}
		else if ( m_result == 4)
		{
			TextLabel.Active.getTextLabel("28545"); 
		}
		else if ( m_result == 5 )
		{
			// Code 5 is the only non-zero code that calls into the trial and challenge panels
			// rather than showing a label.
			if (Trial.Active)
			{
				Trial.Active.AddTimes();
			}
			
			if (Challenge.Active)
			{
				Challenge.Active.AddTimes();
			}
		}
		else if ( m_result == 6 )
		{
			TextLabel.Active.getTextLabel("28547"); 
		}
		else if ( m_result == 7 )
		{
			TextLabel.Active.getTextLabel("28548"); 
			
		}
		else if ( m_result == 8 )
		{
			TextLabel.Active.getTextLabel("28549"); 
		}


	}
	
	public static MessageStruct Clone()
	{
		return new XCTrialAutoResult();
	}	
}

/// <summary>
/// Reply to CXTrialFight. On success it records where the fight came from and loads the dungeon
/// scene.
/// </summary>
public class XCTrialFight : MessageStruct
{	
	public int m_result;
	public int m_typeID;
	public int m_trialID;
	public int m_todayTime;
	public int m_totalTime;
	public int m_todayBuyTime;	

	public XCTrialFight()	
	{		
		
	}
	
	public override void Recv( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;
		
		ReadInt( bytes, pos, ref m_result, out size );
		pos += size;

		ReadInt(bytes, pos, ref m_typeID, out size);
		pos += size;

		ReadInt( bytes, pos, ref m_trialID, out size );
		pos += size;

		ReadInt( bytes, pos, ref m_todayTime, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref m_totalTime, out size );
		pos += size;

		ReadInt( bytes, pos, ref m_todayBuyTime, out size );
		pos += size;
	}

	/// <summary>
	/// Result 0 starts the battle, 4 shows a label when TextLabel is active, and 5 calls AddTimes
	/// on the open panels; other codes are ignored.
	/// </summary>
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);

		if (m_result == 0)
		{
			ClientDefine.S_Trial expeditionData = ClientDataManager.CurrNewPlayerData.GetTrialData(m_trialID);
			// The scene comes from the trial's table data through its dungeon ID, so the trial
			// must already be in the cache from an earlier info message.
			DungeonsData data = DataTables.GetDungeonsData((int)expeditionData.tableData.m_DungeonID);
			
			if ( data != null )
			{
				// The type ID decides which flag is set: type 42 marks a trial battle and 10003 a
				// challenge battle. Flags set by earlier fights are not cleared here.
				if (m_typeID < 10000)
				{
					ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle = true;
				}
				else if (m_typeID >= 10000)
				{
					ClientDataManager.CurrNewPlayerData.m_fromChallengeToBattle = true;
				}
				
				// The type, trial and dungeon marks and the city position are all stored before
				// GotoScene is called.
				ClientDataManager.CurrNewPlayerData.m_markTrialTypeID = m_typeID;
				ClientDataManager.CurrNewPlayerData.m_markTrialID = m_trialID;
				if (MainCityScene.Active != null)
					MainCityScene.Active.MarkLastPosition();
				
				ClientDataManager.CurrNewPlayerData.m_markTrialDungeonID = (int)expeditionData.tableData.m_DungeonID;
				LoadScene.GotoScene(data.m_Scene, false);
			}
		}
		else if (m_result == 4)
		{
			if (TextLabel.Active)
			{
				TextLabel.Active.getTextLabel("27274");
			}			
		}		
		else if (m_result == 5)
		{
			if (Trial.Active)
			{
				Trial.Active.AddTimes();
			}
			
			if (Challenge.Active)
			{
				Challenge.Active.AddTimes();
			}
		}		
	}
	
	public static MessageStruct Clone()
	{
		return new XCTrialFight();
	}	
}

/// <summary>
/// Reply after a trial battle, using the same payload layout and shared m_ChangeInstanceData writes
/// as XCTrialAutoResult.
/// </summary>
public class XCTrialFightResult : MessageStruct
{
	public int m_result;
	public int m_typeID;
	public int m_trialID;
	
	
	public int m_todayTime;
	public int m_totalTime;
	
	public int m_teamAddExp;
	public int m_achievePoint;
	public int m_skillPoint;
	public int m_addMoney;
	
	public int m_teamOldLevel;
	public int m_teamLevel;
	
	public List<int> m_itemTabIDList = new List<int>();
	public List<int> m_itemNumList = new List<int>();
	
	public List<int> m_roleAddExp =new List<int>();
	public List<int> m_roleOldLevel = new List<int>();
	public List<int> m_roleLevel = new List<int>();

	public XCTrialFightResult()
	{
		
	}	
	
	public override void Recv( byte[] bytes, uint offset )
	{
		uint pos = offset;
		uint size = 0;
		
		ReadInt( bytes, pos, ref m_result, out size );
		pos += size;

		ReadInt( bytes, pos, ref m_typeID, out size );
		pos += size;

		ReadInt( bytes, pos, ref m_trialID, out size );
		pos += size;
		
		
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TodayTimes, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TotalTimes, out size );
		pos += size;
		
		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_nItemTableID.Clear();
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM ; ++i )
		{
			ClientDefine.S_ItemTableID item = new ClientDefine.S_ItemTableID();
			
			ReadInt( bytes, pos, ref item.ItemTableID, out size );
			pos += size;
			
			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_nItemTableID.Add( item );
		}
		
		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_itemCount.Clear ();
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_INSTANCE_DROP_NUM ; ++i )
		{
			int count = 0;
			ReadInt( bytes, pos, ref count, out size );
			pos += size;
			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_itemCount.Add(count);
		}
		
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TeamAddExp, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.AchievePoint, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.SkillPoint, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.AddMoney, out size );
		pos += size;
		
		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_RoleAddExp.Clear ();
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_ONE_ZHENXING_NUM ; ++i )
		{
			ClientDefine.S_RoleAddExp addExp = new ClientDefine.S_RoleAddExp();
			
			ReadInt( bytes, pos, ref addExp.RoleAddExp, out size );
			pos += size;
			
			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.m_RoleAddExp.Add( addExp );
		}
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.oldTeamLvl, out size );
		pos += size;
		
		ReadInt( bytes, pos, ref ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.newTeamLvl, out size );
		pos += size;
		
		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.roleOldLvls.Clear ();
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_ONE_ZHENXING_NUM ; ++i )
		{
			int level = 0;
			ReadInt( bytes, pos, ref level, out size );
			pos += size;
			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.roleOldLvls.Add( level );
		}
		
		ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.roleNewLvls.Clear ();
		for( int i = 0 ; i < ClientDefine.MAX_MJLM_ONE_ZHENXING_NUM ; ++i )
		{
			int level = 0;
			ReadInt( bytes, pos, ref level, out size );
			pos += size;
			
			ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.roleNewLvls.Add( level );
		}


	}
	
	/// <summary>
	/// Only result 0 is handled. It updates the cached trial's counters and then switches
	/// UIMountain from its main root to its result root before calling WinUI, which receives
	/// m_result and therefore 0.
	/// </summary>
	public override void Execute( byte[] bytes, uint offset )
	{
		Recv(bytes, offset);

		if ( m_result == 0)
		{
			ClientDefine.S_Trial expeditionData = ClientDataManager.CurrNewPlayerData.GetTrialData(m_trialID);
			
			if (expeditionData != null)
			{
				expeditionData.todayTime = ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TodayTimes;
				expeditionData.allTime = ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.TotalTimes;
				
			}
			else
			{
				Debug.LogError ("trial " + m_trialID.ToString() + " is not exist!");
			}
			
			UIMountain.Active.UIRootMountain.SetActive(false);
			UIMountain.Active.UIRootResult.SetActive(true);
			UIFightResult.Active.WinUI(m_result);
		}
	}
	
	public static MessageStruct Clone()
	{
		return new XCTrialFightResult();
	}		
}
/// <summary>
/// Reply to CXTypeTrialInfo. It rebuilds the trials of one type and swaps that type into the shared
/// cache.
/// </summary>
public class XCTypeTrialInfo : MessageStruct
{	
	/// <summary>
	/// One S_TrialType per message object; Execute stores this same object in the shared list
	/// instead of a copy.
	/// </summary>
	private ClientDefine.S_TrialType m_typeTrialData = new ClientDefine.S_TrialType();

	private List<ClientDefine.S_TrialType> allTrialDataList = ClientDataManager.CurrNewPlayerData.m_sAllTrail;

	public XCTypeTrialInfo()	
	{		
		
	}	

	public override void Recv( byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint size = 0;
		
		int nSize = 0;
		ReadInt(bytes, pos, ref nSize, out size);
		pos += size;
		
		ReadInt(bytes, pos, ref m_typeTrialData.typeID, out size);
		pos += size;

		// Cleared before filling, so the type's new trial list holds exactly nSize records.
		m_typeTrialData.trialDataList.Clear();
		for (int i = 0; i < nSize; i++)
		{
			ClientDefine.S_Trial trialData = new ClientDefine.S_Trial();
			
			ReadInt(bytes, pos, ref trialData.trialID, out size);
			pos += size;
			
			ReadInt(bytes, pos, ref trialData.typeID, out size);
			pos += size;
			
			ReadInt(bytes, pos, ref trialData.todayTime, out size);
			pos += size;
			
			ReadInt(bytes, pos, ref trialData.allTime, out size);
			pos += size;
			
			ReadInt(bytes, pos, ref trialData.todayBuyTime, out size);
			pos += size;
			
			ReadInt( bytes, pos, ref trialData.openStatus, out size );
			pos += size;

			trialData.tableData = DataTables.GetTrialData( trialData.trialID );

			ReadShort(bytes, pos, ref trialData.TrialStar, out size);
			pos += size;
			
			m_typeTrialData.trialDataList.Add(trialData);
		}
		
		Debug.Log("XCTypeTrialInfo message");
	}

	/// <summary>
	/// Replaces the matching type entry as a whole, so trials missing from this reply are dropped
	/// for that type. An unknown type is appended, even one with zero trials.
	/// </summary>
	public override void Execute( byte[] bytes, uint offset )
	{
		Recv(bytes, offset);

		bool tag = false;
		foreach (ClientDefine.S_TrialType typeTrialData in allTrialDataList)
		{
			int i = allTrialDataList.IndexOf(typeTrialData);
			if (typeTrialData.typeID == m_typeTrialData.typeID)
			{
				allTrialDataList[i] = m_typeTrialData;
				tag = true;
				break;
			}
		}

		if (!tag)
		{
			allTrialDataList.Add(m_typeTrialData);
		}

		// Both panels get the whole refreshed type; either, both or neither may be open.
		if (Trial.Active)
		{
			Trial.Active.RefreshType(m_typeTrialData);
		}
		
		if (Challenge.Active)
		{
			Challenge.Active.RefreshType(m_typeTrialData);
		}
	}	
	
	public static MessageStruct Clone()
	{
		return new XCTypeTrialInfo();
	}	
}
