/*
 * Loads tab-separated text tables through ABLoader and parses them into static lookup tables on
 * DataTables, then offers static getters over those tables. Each Read coroutine waits for its
 * asset, drops the header lines and the last split piece, parses every row by column position and
 * fills a fresh dictionary. Any parse error is caught and logged, so a table can end up holding
 * only the rows parsed before the error. The DefineValue reader is different: it writes fixed rows
 * into ClientDataManager.CurrNewPlayerData instead of a dictionary. A getter can only see a table
 * after the matching coroutine has run, and most getters return null for an unloaded table or a
 * missing key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using static Utility;
public partial class DataTables
{
	/// <summary>
	/// Runs as a coroutine and every other Read method follows the same steps: wait for the loader,
	/// split the text into lines, skip the header, parse each row by column and store it by the ID
	/// in column 0.
	/// </summary>
	private IEnumerator ReadTowerEnemyGroupTable()
	{
		ABLoader textLoader = new ABLoader();
		// Yielding the nested coroutine suspends this one until loadTable has finished, so
		// loadedMyTextAsset is only read once the load is done.
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(TowerEnemyGroupPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			// With no asset, yield break ends the coroutine before the table is assigned, so the
			// table keeps its earlier value (possibly null) and GetTowerEnemyGroupData then
			// returns null.
			if (!txt)
			{
				yield break;
			}
			// Turning CRLF into CR and splitting on CR handles both CR and CRLF line endings; a
			// file that uses only LF is not split and comes out as a single line.
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			// Skips IndexOffSet header lines, and the decrement drops the last split piece, which
			// is empty when the file ends with a line break. For example, if IndexOffSet were 2
			// and the text split into 7 pieces, arraySize is 4 and the loop reads pieces 2 through
			// 5.
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			// The new dictionary replaces the old one before any row is parsed, so a failure
			// partway through leaves a table with only the earlier rows.
			TowerEnemyGroupTable = new Dictionary<int, TowerEnemyGroupData>();
			for (int index = 0; index < arraySize; index++)
			{
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				TowerEnemyGroupData tempData = new TowerEnemyGroupData();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[0]);
				tempData.m_ID = tempid;
				tempData.m_Type = int.Parse(contents[1]);
				// Column 2 is kept as raw text, while every other column is parsed as an int with
				// the current culture.
				tempData.m_MonsterPoolId = contents[2];
				tempData.m_MonsterPoolGroupId1 = int.Parse(contents[3]);
				tempData.m_MonsterPoolGroupId2 = int.Parse(contents[4]);
				tempData.m_MonsterPoolGroupId3 = int.Parse(contents[5]);
				tempData.m_MonsterPoolGroupId4 = int.Parse(contents[6]);
				tempData.m_MonsterPoolGroupId5 = int.Parse(contents[7]);
				tempData.m_MonsterPoolGroupId6 = int.Parse(contents[8]);
				tempData.m_MonsterPoolGroupId7 = int.Parse(contents[9]);
				tempData.m_MonsterPoolGroupId8 = int.Parse(contents[10]);
				tempData.m_MonsterPoolGroupId9 = int.Parse(contents[11]);
				tempData.m_MonsterPoolGroupId10 = int.Parse(contents[12]);
				// The indexer overwrites instead of adding, so if two rows share an ID the later
				// row wins and no exception is thrown.
				TowerEnemyGroupTable[tempid] = tempData;
			}
		}
		catch (Exception error)
		{
			// A bad number or a row with too few columns throws, which ends the loop here, so
			// every row after the faulty one is missing.
			Debug.LogError("The TowerEnemyGroup .txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	/// <summary>
	/// Negative IDs return null without a lookup, while 0 is an allowed key. A table that was never
	/// loaded also yields null.
	/// </summary>
	public static TowerEnemyGroupData GetTowerEnemyGroupData(int ID)
	{
		if ((object)TowerEnemyGroupTable != null && ID > -1)
		{
			TowerEnemyGroupData data;
			if (TowerEnemyGroupTable.TryGetValue(ID, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Same load-and-parse steps as the other readers, with four int columns per row keyed by
	/// column 0.
	/// </summary>
	private IEnumerator ReadCountdownpackageTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(CountdownpackagePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			CountdownpackageTable = new Dictionary<int, CountdownpackageData>();
			for (int index = 0; index < arraySize; index++)
			{
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				CountdownpackageData tempData = new CountdownpackageData();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[0]);
				tempData.m_ID = tempid;
				tempData.m_Time = int.Parse(contents[1]);
				tempData.m_ItemId = int.Parse(contents[2]);
				tempData.m_Number = int.Parse(contents[3]);
				CountdownpackageTable[tempid] = tempData;
			}
		}
		catch (Exception error)
		{
			Debug.LogError("The Countdownpackage .txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	public static CountdownpackageData GetCountdownpackageData(int ID)
	{
		if ((object)CountdownpackageTable != null && ID > -1)
		{
			CountdownpackageData data;
			if (CountdownpackageTable.TryGetValue(ID, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Columns 1 and 5 are stored as text, so those cells cannot contain tabs without shifting
	/// every later column.
	/// </summary>
	private IEnumerator ReadAnnouncementTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(AnnouncementPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			AnnouncementTable = new Dictionary<int, AnnouncementData>();
			for (int index = 0; index < arraySize; index++)
			{
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				AnnouncementData tempData = new AnnouncementData();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[0]);
				tempData.m_ID = tempid;
				tempData.m_Remarks = contents[1];
				tempData.m_Type = int.Parse(contents[2]);
				tempData.m_Priority = int.Parse(contents[3]);
				tempData.m_Limit = int.Parse(contents[4]);
				tempData.m_Describe = contents[5];
				AnnouncementTable[tempid] = tempData;
			}
		}
		catch (Exception error)
		{
			Debug.LogError("The Announcement .txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	public static AnnouncementData GetAnnouncementData(int ID)
	{
		if ((object)AnnouncementTable != null && ID > -1)
		{
			AnnouncementData data;
			if (AnnouncementTable.TryGetValue(ID, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Unlike the other readers this fills no dictionary: each data row after the header supplies
	/// one named coefficient, read from column 2.
	/// </summary>
	private IEnumerator ReadDefineValueTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(DefineValuePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			// The flag is set before any row is parsed, so it reads true even if a later row fails
			// to parse.
			DefineValueTable = true;
			// This loop only rewrites the lines. The values are read below by fixed row position,
			// not by ID.
			for (int index = 0; index < arraySize; index++)
			{
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
			}
			// Row 0 after the header maps to HealCoefficient1, row 1 to HealCoefficient2 and so on
			// down to row 18. Reordering or inserting rows in the file silently reassigns the
			// properties.
			string[] contents = strLines[0 + IndexOffSet].Split('\t');
			// InvariantCulture makes '.' the decimal separator whatever the device locale is, so a
			// value written as 1.5 parses the same way everywhere.
			ClientDataManager.CurrNewPlayerData.HealCoefficient1 = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[1 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.HealCoefficient2 = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[2 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.DamageCoefficient = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[3 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.DamageCoefficient2 = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[4 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.DamageCoefficient3 = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[5 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.DamageCoefficient4 = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[6 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.BaseCriticalRate = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[7 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient1 = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[8 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.BaseCriticalCoefficient2 = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[9 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.BaseCriticalDamageRatio = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[10 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.MageDamageAdd = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[11 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.WorriorDamageReduce = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[12 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.ArcherCriticalDamage = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[13 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.TwoHandSwordWorriorCritical = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[14 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.LifePecentByDamage = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[15 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.ReduceSkillCDTime = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[16 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.CriticalDamageMax = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[17 + IndexOffSet].Split('\t');
			ClientDataManager.CurrNewPlayerData.GameSpeed = float.Parse(contents[2], CultureInfo.InvariantCulture);
			contents = strLines[18 + IndexOffSet].Split('\t');
			// The last read is row 18, so the file needs at least IndexOffSet + 19 lines. With
			// fewer, the index error is caught below and the properties already set keep their new
			// values.
			ClientDataManager.CurrNewPlayerData.MainCityUIDelay = float.Parse(contents[2], CultureInfo.InvariantCulture);
		}
		catch (Exception error)
		{
			Debug.LogError("The DefineValue.txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	/// <summary>
	/// Parses ten int columns per row; column 1 (m_Name) is read as an int, not as text.
	/// </summary>
	private IEnumerator ReadDonateChangeTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(DonateChangePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			DonateChangeTable = new Dictionary<int, DonateChangeData>();
			for (int index = 0; index < arraySize; index++)
			{
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				DonateChangeData tempData = new DonateChangeData();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[0]);
				tempData.m_ID = tempid;
				tempData.m_Name = int.Parse(contents[1]);
				tempData.m_ItemID = int.Parse(contents[2]);
				tempData.m_Number = int.Parse(contents[3]);
				tempData.m_RewardItem1Num = int.Parse(contents[4]);
				tempData.m_RewardItem2ID = int.Parse(contents[5]);
				tempData.m_RewardItem2Num = int.Parse(contents[6]);
				tempData.m_LevelLimit = int.Parse(contents[7]);
				tempData.m_NumberLimit = int.Parse(contents[8]);
				tempData.m_TimeLimit = int.Parse(contents[9]);
				DonateChangeTable[tempid] = tempData;
			}
		}
		catch (Exception error)
		{
			Debug.LogError("The Donate_Change .txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	/// <summary>
	/// Negative IDs and unloaded tables give null, the same as the other getters.
	/// </summary>
	public static DonateChangeData GetDonateChangeData(int ID)
	{
		if ((object)DonateChangeTable != null && ID > -1)
		{
			DonateChangeData data;
			if (DonateChangeTable.TryGetValue(ID, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Searches the donate list held in CurrNewPlayerData rather than a loaded table, checking
	/// entries in list order and returning the first whose m_nDonateID matches. An ID of 0 or a
	/// null list returns null.
	/// </summary>
	public static ClientDefine.S_MjlmGuildDonateListData GetDonateDataListData(ulong ID)
	{
		if (ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData != null && ID > 0)
		{
			for (int index = 0; index < ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData.Count; index++)
			{
				if (ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[index].m_nDonateID == ID)
				{
					return ClientDataManager.CurrNewPlayerData.m_AllGuildDonateListData.GuildDonateData[index];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Keys the rows by server ID from column 0.
	/// </summary>
	private IEnumerator ReadServerConfigTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(ServerConfigPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			ServerConfigTable = new Dictionary<int, ServerConfig>();
			for (int index = 0; index < arraySize; index++)
			{
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				ServerConfig tempData = new ServerConfig();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[0]);
				tempData.m_ServerID = tempid;
				// Column 1 is skipped, and reading resumes at column 2.
				tempData.m_EnemyGroupFix = int.Parse(contents[2]);
				tempData.m_HideRankingButton = int.Parse(contents[3]);
				tempData.m_Set2 = int.Parse(contents[4]);
				tempData.m_Set3 = int.Parse(contents[5]);
				tempData.m_Set4 = int.Parse(contents[6]);
				tempData.m_Set5 = int.Parse(contents[7]);
				tempData.m_Set6 = int.Parse(contents[8]);
				tempData.m_Set7 = int.Parse(contents[9]);
				tempData.m_Set8 = int.Parse(contents[10]);
				tempData.m_Set9 = int.Parse(contents[11]);
				tempData.m_Set10 = int.Parse(contents[12]);
				ServerConfigTable[tempid] = tempData;
			}
		}
		catch (Exception error)
		{
			Debug.LogError("The ServerConfig .txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	public static ServerConfig GetServerConfigData(int ID)
	{
		if ((object)ServerConfigTable != null && ID > -1)
		{
			ServerConfig data;
			if (ServerConfigTable.TryGetValue(ID, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Each row ties one hero ID to six talent group IDs.
	/// </summary>
	private IEnumerator ReadTalentTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(TalentPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			TalentTable = new Dictionary<int, TalentData>();
			for (int index = 0; index < arraySize; index++)
			{
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				TalentData tempData = new TalentData();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[0]);
				tempData.m_ID = tempid;
				tempData.m_HeroID = int.Parse(contents[1]);
				tempData.m_Note = contents[2];
				// Appends columns 3 to 8 in order, so m_TalentGroup[0] comes from column 3 and
				// m_TalentGroup[5] from column 8.
				for (int i = 0; i < 6; i++)
				{
					tempData.m_TalentGroup.Add(int.Parse(contents[i + 3]));
				}
				// Column 9 follows the six group columns, so adding a group column would shift
				// this read.
				tempData.m_AttributeType = int.Parse(contents[9]);
				TalentTable[tempid] = tempData;
			}
		}
		catch (Exception error)
		{
			Debug.LogError("The Talent .txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	/// <summary>
	/// Looks up keys 1 through Count in turn, so the table's IDs must be exactly 1..Count. A gap
	/// makes the indexer throw KeyNotFoundException, which is not caught here. TalentTable must
	/// already be loaded, and the first row whose m_HeroID matches is returned.
	/// </summary>
	public static TalentData GetTalentData(int heroID)
	{
		for (int i = 1; i <= TalentTable.Count; i++)
		{
			TalentData data = TalentTable[i];
			if (data != null && data.m_HeroID == heroID)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Columns 5 to 14 come in pairs for the five stats: a required value as an int, followed by
	/// its icon name as text.
	/// </summary>
	private IEnumerator ReadTalentGroupTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(TalentGroupPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			TalentGroupTable = new Dictionary<int, TalentGroupData>();
			for (int index = 0; index < arraySize; index++)
			{
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				TalentGroupData tempData = new TalentGroupData();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[0]);
				tempData.m_TalentID = tempid;
				tempData.m_Note = contents[1];
				tempData.m_Name = int.Parse(contents[2]);
				tempData.m_Desc = int.Parse(contents[3]);
				tempData.m_BuffID = int.Parse(contents[4]);
				tempData.m_LifeRequired = int.Parse(contents[5]);
				tempData.m_LifeIcon = contents[6];
				tempData.m_PAttackRequired = int.Parse(contents[7]);
				tempData.m_PAttackIcon = contents[8];
				tempData.m_MAttackRequired = int.Parse(contents[9]);
				tempData.m_MAttackIcon = contents[10];
				tempData.m_PDefenseRequired = int.Parse(contents[11]);
				tempData.m_PDefenseIcon = contents[12];
				tempData.m_MDefenseRequired = int.Parse(contents[13]);
				tempData.m_MDefenseIcon = contents[14];
				TalentGroupTable[tempid] = tempData;
			}
		}
		catch (Exception error)
		{
			Debug.LogError("The TalentGroup .txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	/// <summary>
	/// Requires TalentID &gt; 0, so 0 is rejected here, unlike the getters that accept any
	/// non-negative ID.
	/// </summary>
	public static TalentGroupData GetTalentGroupData(int TalentID)
	{
		if ((object)TalentGroupTable != null && TalentID > 0)
		{
			TalentGroupData data;
			if (TalentGroupTable.TryGetValue(TalentID, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Columns 1 and 3 stay text; all other columns are ints.
	/// </summary>
	private IEnumerator ReadAttributeLvUpTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(AttributeLvUpPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			AttributeLvUpTable = new Dictionary<int, AttributeLvUpData>();
			for (int index = 0; index < arraySize; index++)
			{
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				AttributeLvUpData tempData = new AttributeLvUpData();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[0]);
				tempData.m_ID = tempid;
				tempData.m_Note = contents[1];
				tempData.m_AttributeEnum = int.Parse(contents[2]);
				tempData.m_Icon = contents[3];
				tempData.m_Level = int.Parse(contents[4]);
				tempData.m_Value = int.Parse(contents[5]);
				tempData.m_BasicPro = int.Parse(contents[6]);
				tempData.m_IntervalMin = int.Parse(contents[7]);
				tempData.m_IntervalMax = int.Parse(contents[8]);
				tempData.m_NeedItemID1 = int.Parse(contents[9]);
				tempData.m_NeedItemNum1 = int.Parse(contents[10]);
				tempData.m_NeedItemID2 = int.Parse(contents[11]);
				tempData.m_NeedItemNum2 = int.Parse(contents[12]);
				tempData.m_NeedItemID3 = int.Parse(contents[13]);
				tempData.m_NeedItemNum3 = int.Parse(contents[14]);
				// Rows are keyed by their position (0, 1, 2...), not by the ID in column 0, so
				// rows with duplicate IDs are all kept and GetAttributeLvUpData can walk the keys
				// 0..Count-1.
				AttributeLvUpTable[index] = tempData;
			}
		}
		catch (Exception error)
		{
			Debug.LogError("The AttributeLvUp .txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	/// <summary>
	/// Walks the position keys from 0 and returns the first row whose m_Level equals Level, or
	/// null. The table must already be loaded, because a null table throws here.
	/// </summary>
	public static AttributeLvUpData GetAttributeLvUpData(int Level)
	{
		for (int i = 0; i < AttributeLvUpTable.Count; i++)
		{
			AttributeLvUpData data = AttributeLvUpTable[i];
			if (data != null && data.m_Level == Level)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads ten columns in order, keyed by the ID in column 0.
	/// </summary>
	private IEnumerator ReadBossFightTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(BossFightPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			BossFightTable = new Dictionary<int, BossFight>();
			for (int index = 0; index < arraySize; index++)
			{
				// The running column counter reads the fields in file order, so inserting a column
				// in the file shifts every field after it.
				int column = 0;
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				BossFight bossFight = new BossFight();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[column++]);
				bossFight.m_ID = tempid;
				bossFight.m_Note = contents[column++];
				bossFight.m_Weekday = int.Parse(contents[column++]);
				bossFight.m_Pic = contents[column++];
				bossFight.m_Model = contents[column++];
				bossFight.m_ScaleParam = int.Parse(contents[column++]);
				bossFight.m_CamY = int.Parse(contents[column++]);
				bossFight.m_CamView = int.Parse(contents[column++]);
				bossFight.m_DungeonID = int.Parse(contents[column++]);
				bossFight.m_Index = int.Parse(contents[column++]);
				BossFightTable[tempid] = bossFight;
			}
		}
		catch (Exception error)
		{
			Debug.LogError("The BossFight.txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	/// <summary>
	/// Each row holds a rank range, a weekday and three item ID and count pairs, read in order
	/// through the column counter.
	/// </summary>
	private IEnumerator ReadRankingRewardTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(RankingRewardPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			// The table name RankdingRewardTable is used here as declared.
			RankdingRewardTable = new Dictionary<int, RankingReward>();
			for (int index = 0; index < arraySize; index++)
			{
				int column = 0;
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				RankingReward rankingData = new RankingReward();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[column++]);
				rankingData.m_ID = tempid;
				rankingData.m_RankingMin = int.Parse(contents[column++]);
				rankingData.m_RankingMax = int.Parse(contents[column++]);
				rankingData.m_Weekday = int.Parse(contents[column++]);
				rankingData.m_Item1ID = int.Parse(contents[column++]);
				rankingData.m_Item1Num = int.Parse(contents[column++]);
				rankingData.m_Item2ID = int.Parse(contents[column++]);
				rankingData.m_Item2Num = int.Parse(contents[column++]);
				rankingData.m_Item3ID = int.Parse(contents[column++]);
				rankingData.m_Item3Num = int.Parse(contents[column++]);
				RankdingRewardTable[tempid] = rankingData;
			}
		}
		catch (Exception error)
		{
			Debug.LogError("The RankingReward.txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	/// <summary>
	/// Same column-counter parsing as the reader above, but with no weekday column and only two
	/// reward items.
	/// </summary>
	private IEnumerator ReadGuildWarRankingRewardTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(GuildWarRankingRewardPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (!txt)
			{
				yield break;
			}
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			GuildWarRewardTable = new Dictionary<int, GuildWarRewardData>();
			for (int index = 0; index < arraySize; index++)
			{
				int column = 0;
				strLines[index + IndexOffSet] = strLines[index + IndexOffSet].Replace("\r", string.Empty);
				GuildWarRewardData rankingData = new GuildWarRewardData();
				string[] contents = strLines[index + IndexOffSet].Split('\t');
				int tempid = int.Parse(contents[column++]);
				rankingData.m_ID = tempid;
				rankingData.m_RankingMin = int.Parse(contents[column++]);
				rankingData.m_RankingMax = int.Parse(contents[column++]);
				rankingData.m_Item1ID = int.Parse(contents[column++]);
				rankingData.m_Item1Num = int.Parse(contents[column++]);
				rankingData.m_Item2ID = int.Parse(contents[column++]);
				rankingData.m_Item2Num = int.Parse(contents[column++]);
				GuildWarRewardTable[tempid] = rankingData;
			}
		}
		catch (Exception error)
		{
			// The logged name GVGReward.txt refers to the file loaded from
			// GuildWarRankingRewardPath.
			Debug.LogError("The GVGReward.txt file could not be read:");
			Debug.LogError(error.Message);
		}
	}

	/// <summary>
	/// IDs of 0 or below return null.
	/// </summary>
	public static GuildWarRewardData GetGuildWarRankdingRewardData(int id)
	{
		if ((object)GuildWarRewardTable != null && id > 0)
		{
			GuildWarRewardData data;
			if (GuildWarRewardTable.TryGetValue(id, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Checks IDs 1..Count in order and returns the first row whose m_RankingMax is at least iRank,
	/// without checking m_RankingMin, so rows must be ordered by rising maximum. For example, with
	/// maximums 1, 3 and 10, a rank of 2 gives row 2 and a rank of 5 gives row 3.
	/// </summary>
	public static GuildWarRewardData GetGuildWarRankdingRewardDataWithRank(int iRank)
	{
		int count = GuildWarRewardTable.Count;
		for (int index = 1; index <= count; index++)
		{
			GuildWarRewardData data = GuildWarRewardTable[index];
			if (data.m_RankingMax >= iRank)
			{
				return data;
			}
		}
		// When no row's maximum reaches iRank, the row keyed by Count is returned. With the
		// example maximums 1, 3 and 10, a rank of 50 gives row 3. An empty table makes this lookup
		// of key 0 throw.
		return GuildWarRewardTable[count];
	}
}
