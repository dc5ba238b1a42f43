/*
 * Reads tab-separated text tables into static dictionaries and answers lookups on them; the tables
 * cover strengthening, special attributes, dialogue, quests, skill upgrade factors, equipment
 * level-up, discovery, enchanting, decomposition, role stats and levels. Each Read coroutine first
 * waits for ABLoader to fetch its asset, then rebuilds its dictionary and keys each row by its
 * first column. Lookups therefore see data only after that coroutine has finished. All parsers
 * share one layout: lines split on carriage returns, the first IndexOffSet lines and the final
 * line skipped, and fields split on tabs. Most lookups return null or a fixed default while their
 * table is unloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using static Utility;

public partial class DataTables
{
	/// <summary>
	/// Returns the rune row for ID, or null when the rune table is unset, ID is negative or no row
	/// has that key; ID 0 is a valid key here, unlike the lookups that require a positive ID.
	/// </summary>
	public static RuneData GetRunData( int ID )
	{
		if( RuneTable != null && ID > -1)
		{
			RuneData rd;
			if( RuneTable.TryGetValue(ID, out rd))
			{
				return rd;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}


	/// <summary>
	/// Rebuilds StrengthenTable keyed by the level in column 0; column 1 is not read, and columns 2
	/// through 14 fill the gold cost and the paired item ID and count fields. The coroutine must
	/// run to completion before GetStrengthData can find any row.
	/// </summary>
	IEnumerator ReadStrengthenTable()
	{
		ABLoader textLoader = new ABLoader();
		// Waiting on the loader coroutine ensures loadedMyTextAsset is set before it is read
		// below; if no asset arrives it is null, and the table keeps whatever it held before.
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable( StrengthenTablePath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;

		try
		{
			if (txt != null)
			{
				// Turning CRLF into CR first and then splitting on CR handles both line-ending
				// styles with one split, without leaving an empty entry between the two
				// characters.
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new System.Exception ();

				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;

				// The dictionary is replaced before any row is parsed, so a malformed row leaves a
				// table that holds only the rows before it.
				StrengthenTable = new Dictionary<int, StrengthenData>();

				i = 0;
				while (i < maxIndex)
				{
					// Removes any carriage return still in the line before the tab split and
					// writes the cleaned line back into the array.
					strLines[i + IndexOffSet] = strLines [i + IndexOffSet].Replace("\r", string.Empty);
					StrengthenData SD = new StrengthenData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');				
					// A non-numeric field or a row with fewer than 15 fields throws here or below
					// and ends the whole load; a repeated ID simply overwrites the earlier row.
					int ID = int.Parse (contents [0]);
					SD.m_Level = ID;
					SD.m_GoldCost = int.Parse (contents [2]);
					SD.m_BaseID1 = int.Parse (contents [3]);
					SD.m_BaseNum1 = int.Parse (contents [4]);
					SD.m_BaseID2 = int.Parse (contents [5]);
					SD.m_BaseNum2 = int.Parse (contents [6]);
					SD.m_BigSwordID = int.Parse (contents [7]);
					SD.m_BigSwordNum = int.Parse (contents [8]);
					SD.m_SwordShieldID = int.Parse (contents [9]);
					SD.m_SwordShieldNum = int.Parse (contents [10]);
					SD.m_BowID = int.Parse (contents [11]);
					SD.m_BowNum = int.Parse (contents [12]);
					SD.m_StaffID = int.Parse (contents [13]);
					SD.m_StaffNum = int.Parse (contents [14]);
					StrengthenTable[ID] = SD;

					i++;
				}
				
			}
		}
		catch (System.Exception e)
		{
			// Any parse or index error from a row lands here; it is logged and the coroutine ends
			// normally, so code waiting on it cannot tell that the table is incomplete.
			UnityEngine.Debug.LogError ("The Strengthen.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Strengthen levels start at 1: a Level of 0 or below returns null without touching the table,
	/// as do an unloaded table and an unknown level.
	/// </summary>
	public static StrengthenData GetStrengthData( int Level )
	{
		if(StrengthenTable != null && Level > 0)
		{
			StrengthenData sd;
			if( StrengthenTable.TryGetValue(Level, out sd))
			{
				return sd;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Same layout as the strengthen reader, but a row needs only four fields: the ID in column 0,
	/// the fight value in column 2 and the skill ID in column 3.
	/// </summary>
	IEnumerator ReadSpecialAttrTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable( SpecialAttrTablePath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;

		try
		{
			if (txt != null)
			{
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new System.Exception ();

				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;

				SpecialAttrTable = new Dictionary<int, SpecialAttrData>();

				i = 0;
				while (i < maxIndex)
				{
					strLines[i + IndexOffSet] = strLines [i + IndexOffSet].Replace("\r", string.Empty);
					SpecialAttrData SD = new SpecialAttrData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');				
					int ID = int.Parse (contents [0]);
					SD.m_ID = ID;
					SD.m_FightValue =  int.Parse (contents [2]);
					SD.m_SkillID =  int.Parse (contents [3]);
					SpecialAttrTable[ID] = SD;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError ("The SpecialAttr.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Null for an unloaded table, a negative ID or an unknown ID; ID 0 is accepted.
	/// </summary>
	public static SpecialAttrData GetSpecialAttrData( int ID )
	{
		if(SpecialAttrTable != null && ID > -1)
		{
			SpecialAttrData sd;
			if( SpecialAttrTable.TryGetValue(ID, out sd))
			{
				return sd;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Parses dialogue rows, which need at least 12 fields. Name, dialogue and the three button
	/// names must parse as integers. The picture columns 4, 6, 8 and 10 are kept as raw strings and
	/// may hold any text.
	/// </summary>
	IEnumerator ReadTalkDataTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable( TalkDataPath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;

		try
		{
			if (txt != null)
			{
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new System.Exception ();
				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;
				
				TalkDataTable = new Dictionary<int, TalkDataData>();
				
				i = 0;
				while (i < maxIndex)
				{
					strLines[i + IndexOffSet] = strLines [i + IndexOffSet].Replace("\r", string.Empty);
					TalkDataData td = new TalkDataData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');				
					int ID = int.Parse (contents [0]);
					td.m_ID = ID;
					td.m_Name = int.Parse (contents [2]);
					td.m_Dialogue =  int.Parse (contents [3]);
					td.m_Pic =  contents [4];
					td.m_IsRight =  int.Parse (contents [5]);
					td.m_ButtonPic1 = contents [6];
					td.m_ButtonName1 = int.Parse (contents [7]);
					td.m_ButtonPic2 = contents [8];
					td.m_ButtonName2 = int.Parse (contents [9]);
					td.m_ButtonPic3 = contents [10];
					td.m_ButtonName3 = int.Parse (contents [11]);
					
					TalkDataTable[ID] = td;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError ("The TalkData.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Null when the table is unloaded, the ID is negative or the ID is absent.
	/// </summary>
	public static TalkDataData GetTalkDataData( int ID )
	{
		if(TalkDataTable != null && ID > -1)
		{
			TalkDataData td;
			if( TalkDataTable.TryGetValue(ID, out td))
			{
				return td;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Parses talk groups: column 2 is the type, and columns 3 through 21 hold up to 19 dialogue
	/// IDs that are appended to m_TalkDataIDList in column order.
	/// </summary>
	IEnumerator ReadTalkGroupTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable( TalkGroupPath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;

		try
		{
			if (txt != null)
			{
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new System.Exception ();
				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;
				
				TalkGroupTable = new Dictionary<int, TalkGroupData>();
				
				i = 0;
				while (i < maxIndex)
				{
					strLines[i + IndexOffSet] = strLines [i + IndexOffSet].Replace("\r", string.Empty);
					TalkGroupData T = new TalkGroupData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');				
					int ID = int.Parse (contents [0]);
					T.m_ID = ID;
					T.m_Type = int.Parse (contents [2]);

					// The scan stops at the first ID that is zero or negative and ignores the
					// columns after it; for example, columns 3, 4 and 5 holding 12, 15 and 0 give
					// the list 12, 15. Each column read before the stop must parse, and a row
					// whose positive IDs reach column 21 needs 22 fields.
					int j = 3;
					while(j < 22)
					{
						int tdID = int.Parse (contents [j]);
						if( tdID > 0)
						{
							T.m_TalkDataIDList.Add(tdID);
						}
						else
						{
							break;
						}
						j++;
					}
					TalkGroupTable[ID] = T;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError ("The TalkGroup.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Null for an unloaded table, a negative ID or an unknown ID.
	/// </summary>
	public static TalkGroupData GetTalkGroupData( int ID )
	{
		if(TalkGroupTable != null && ID > -1)
		{
			TalkGroupData td;
			if( TalkGroupTable.TryGetValue(ID, out td))
			{
				return td;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Parses quests from column 0 and columns 2 through 27, so each row needs 28 fields. The
	/// picture columns 19, 22 and 25 stay strings, and every other field must be an integer.
	/// </summary>
	IEnumerator ReadQuestTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable( QuestPath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;

		try
		{
			if (txt != null)
			{
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new System.Exception ();
				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;
				
				QuestTable = new Dictionary<int, QuestData>();
				
				i = 0;
				while (i < maxIndex)
				{
					strLines[i + IndexOffSet] = strLines [i + IndexOffSet].Replace("\r", string.Empty);
					QuestData A = new QuestData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');				
					// Prerequisite quest, talk group and NPC index fields are stored exactly as
					// read; nothing here checks that they refer to existing rows in other tables.
					int ID = int.Parse (contents [0]);
					A.m_ID = ID;
					A.m_QuestName = int.Parse (contents [2]);
					A.m_QuestExplain =  int.Parse (contents [3]);
					A.m_QusetTargetExplain =  int.Parse (contents [4]);
					A.m_Type =  int.Parse (contents [5]);
					A.m_OpenLv =  int.Parse (contents [6]);
					A.m_PreQuestID =  int.Parse (contents [7]);
					A.m_AcceptTalkGroup =  int.Parse (contents [8]);
					A.m_TrackingTalkGroup =  int.Parse (contents [9]);
					A.m_CompleteTalkGroup =  int.Parse (contents [10]);
					A.m_TargetType =  int.Parse (contents [11]);
					A.m_TargetValue1 =  int.Parse (contents [12]);
					A.m_TargetValue2 =  int.Parse (contents [13]);
					A.m_Exp_Award =  int.Parse (contents [14]);
					A.m_Item1_Award =  int.Parse (contents [15]);
					A.m_Item1_Num =  int.Parse (contents [16]);
					A.m_Item2_Award =  int.Parse (contents [17]);
					A.m_Item2_Num =  int.Parse (contents [18]);
					A.m_AcceptNpcPic = contents [19];
					A.m_AcceptNpcName =  int.Parse (contents [20]);
					A.m_AcceptNpcIndex =  int.Parse (contents [21]);
					A.m_TargetPic = contents [22];
					A.m_TargetName =  int.Parse (contents [23]);
					A.m_TargetIndex =  int.Parse (contents [24]);
					A.m_CompletNpcPic = contents [25];
					A.m_CompletNpcName =  int.Parse (contents [26]);
					A.m_CompletNpcIndex =  int.Parse (contents [27]);
					
					QuestTable[ID] = A;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError ("The Quest.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Null when the quest table is unloaded, the ID is negative or no quest has that ID.
	/// </summary>
	public static QuestData GetQuestData( int ID )
	{
		if(QuestTable != null && ID > -1)
		{
			QuestData actD;
			if( QuestTable.TryGetValue(ID, out actD))
			{
				return actD;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Loads the per-level cost factors from column 2.
	/// </summary>
	IEnumerator ReadSkillUpgradeCoefficient() {
		// Fills SkillUpgradeCoefficient, mapping the level in column 0 to the factor in column 2.
		ABLoader textLoader = new ABLoader ();
		yield return CoroutineContainer.StartCoroutine (textLoader.loadTable (SkillUpgradeCoefficientPath));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;
		
		try {
			if (txt != null) {
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new Exception ();
				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;
				
				SkillUpgradeCoefficient = new Dictionary<int, float>();
				
				i = 0;
				while (i < maxIndex) {
					strLines [i + IndexOffSet] = strLines [i + IndexOffSet].Replace ("\r", string.Empty);
					string[] contents = strLines [i + IndexOffSet].Split ('\t');				
					int skillLevel = int.Parse (contents [0]);
					// Invariant culture makes the dot the decimal separator whatever the device
					// locale, so 1.5 reads as one and a half everywhere.
					float skillCost = float.Parse (contents [2], CultureInfo.InvariantCulture);
					SkillUpgradeCoefficient[skillLevel] = skillCost;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e) {
			UnityEngine.Debug.LogError ("The SkillUpgradeCoefficient file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// returns cost coefficient that has to be multiplied with the skills standard level up cost to get the actual cost
	public static float upgradeCostForSkillLevel( int lvl )
	{
		// Before the table loads, every level yields 1, which leaves a multiplied cost unchanged.
		// Once it is loaded, a level with no row yields -1 instead of a factor.
		if( SkillUpgradeCoefficient == null )
			return 1;

		if( ! SkillUpgradeCoefficient.ContainsKey( lvl ) )
			return -1;

		return SkillUpgradeCoefficient[ lvl ];
	}

	//装备升级加成表
	IEnumerator ReadEquipLevelUpTable() {
		// Fills EquipLevelUpTable keyed by the ID in column 0; each row carries six promotion
		// factors and six costs.
		ABLoader textLoader = new ABLoader ();
		yield return CoroutineContainer.StartCoroutine (textLoader.loadTable (EquipLevelUpPath));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;
		
		try {
			if (txt != null) {
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new Exception ();
				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;
				
				EquipLevelUpTable = new Dictionary<int, EquipLevelUpData>();
				
				i = 0;
				while (i < maxIndex) {
					strLines [i + IndexOffSet] = strLines [i + IndexOffSet].Replace ("\r", string.Empty);
					string[] contents = strLines [i + IndexOffSet].Split ('\t');				
					
					int equipID = int.Parse (contents [0]);

					EquipLevelUpData data = new EquipLevelUpData();
					data.m_ID = equipID;
					
					// As j runs from 2 to 7, the loop takes the factors from columns 2 through 7
					// and the costs from columns 8 through 13, so list index q minus 1 belongs to
					// quality q. A row needs 14 fields.
					for (int j=2; j<8; j++ ) {
						data.m_PromotionList.Add( float.Parse(contents [j], CultureInfo.InvariantCulture));
						data.m_MoneyList.Add( int.Parse(contents [j+6]));
					}

					EquipLevelUpTable[equipID] = data;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e) {
			UnityEngine.Debug.LogError ("The EquipLevelUpRatio.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Null for an unloaded table, an ID of 0 or below, or an unknown ID.
	/// </summary>
	public static EquipLevelUpData GetEquipLevelUpData( int ID )
	{
		if(EquipLevelUpTable != null && ID > 0)
		{
			EquipLevelUpData td;
			if( EquipLevelUpTable.TryGetValue(ID, out td))
			{
				return td;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Reads quality as a 1-based index into the cost list; for example, quality 3 takes index 2,
	/// which came from column 10. Without a row the cost is 0, and a quality outside 1 to 6 makes
	/// the list indexer throw.
	/// </summary>
	public static int GetCostEquipLevelUp( int level, int quality )
	{
		EquipLevelUpData td = GetEquipLevelUpData (level);
		if (td!=null) {
			return td.m_MoneyList[quality-1];
		}
		return 0;

	}

	/// <summary>
	/// Uses the same indexing as the cost lookup, so quality 3 reads the factor from column 4. A
	/// missing row gives 1, which leaves a multiplied value unchanged.
	/// </summary>
	public static float GetPromotionEquipLevelUp( int level, int quality )
	{
		EquipLevelUpData td = GetEquipLevelUpData (level);
		if (td!=null) {
			return td.m_PromotionList[quality-1];
		}
		return 1f;

	}

	//装备探宝表
	IEnumerator ReadDiscoveryTable() {
		// Fills DiscoveryTable keyed by area ID. Column 2 is the chapter limit, columns 3 and 4
		// the chest count range, and columns 5 through 14 the three chest tiers. Columns 15
		// through 22 are eight drop item IDs, so each row needs 23 fields.
		ABLoader textLoader = new ABLoader ();
		yield return CoroutineContainer.StartCoroutine (textLoader.loadTable (DiscoveryPath));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;
		
		try {
			if (txt != null) {
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new Exception ();
				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;
				
				DiscoveryTable = new Dictionary<int, DiscoveryData>();
				
				i = 0;
				while (i < maxIndex) {
					strLines [i + IndexOffSet] = strLines [i + IndexOffSet].Replace ("\r", string.Empty);
					string[] contents = strLines [i + IndexOffSet].Split ('\t');				
					
					int areaID = int.Parse (contents [0]);
					
					DiscoveryData data = new DiscoveryData();
					data.m_ID = areaID;
					data.m_ChapterIDLimited = int.Parse(contents[2]);
					data.m_ChestMin = int.Parse(contents[3]);
					data.m_ChestMax = int.Parse(contents[4]);

					//王冠宝箱
					data.m_GoldBoxNumMin = int.Parse(contents[5]);
					data.m_GoldChance = int.Parse(contents[6]);
					data.m_GoldenBoxDropID = int.Parse(contents[7]);
					data.m_GoldenBoxDungeonID = int.Parse(contents[8]);

					//金币宝箱
					data.m_SilverChance = int.Parse(contents[9]);
					data.m_SilverBoxDropID = int.Parse(contents[10]);
					data.m_SilverBoxDungeonID = int.Parse(contents[11]);

					//铜宝箱
					data.m_CopperChance = int.Parse(contents[12]);
					data.m_CopperBoxDropID = int.Parse(contents[13]);
					data.m_CopperBoxDungeonID = int.Parse(contents[14]);

					// Eight IDs are appended per row in column order, zeros included.
					for (int j= 0; j<8; j++ ) {
						int ItemID = int.Parse(contents [j+15]);
						data.m_DropItemIDList.Add(ItemID);
					}

					DiscoveryTable[areaID] = data;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e) {
			UnityEngine.Debug.LogError ("The Discovery.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Returns the dictionary object itself, so a caller's changes are seen by GetDiscoveryData; it
	/// is null before the table loads.
	/// </summary>
	public static Dictionary<int, DiscoveryData> GetDiscoveryTable()
	{
		return DiscoveryTable;
	}

	//装备附魔表
	IEnumerator ReadEquipEnchantTable()
	{
		// Fills EquipEnchantTable; each row needs 11 fields. Columns 2 to 4 are property factors,
		// and columns 5, 7 and 9 are the thresholds compared against experience in
		// GetEnchantLevelFromEnchantExp. Columns 6, 8 and 10 are parsed as floats.
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable( EquipEnchantPath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if (txt != null)
			{
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new System.Exception ();
				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;
				
				EquipEnchantTable = new Dictionary<int, EquipEnchantData>();
				
				i = 0;
				while (i < maxIndex)
				{
					strLines[i + IndexOffSet] = strLines [i + IndexOffSet].Replace("\r", string.Empty);
					EquipEnchantData E = new EquipEnchantData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');				
					int ID = int.Parse (contents [0]);
					E.m_ID = ID;

					E.m_PropertyPromotion3 = float.Parse(contents[2], CultureInfo.InvariantCulture);
					E.m_PropertyPromotion4 = float.Parse(contents[3], CultureInfo.InvariantCulture);
					E.m_PropertyPromotion5 = float.Parse(contents[4], CultureInfo.InvariantCulture);
					E.m_ItemID3 = int.Parse(contents[5]);
					E.m_ItemNum3 = float.Parse(contents[6], CultureInfo.InvariantCulture);
					E.m_ItemID4 = int.Parse(contents[7]);
					E.m_ItemNum4 = float.Parse(contents[8], CultureInfo.InvariantCulture);
					E.m_ItemID5 = int.Parse(contents[9]);
					E.m_ItemNum5 = float.Parse(contents[10], CultureInfo.InvariantCulture);

					// Clearing before the adds keeps each list at exactly three entries, with
					// index 0, 1 and 2 matching the fields suffixed 3, 4 and 5. m_Exp receives the
					// ItemID values and m_Gold the ItemNum values.
					E.m_PropertyPromotion.Clear();
					E.m_Exp.Clear();
					E.m_Gold.Clear();

					E.m_PropertyPromotion.Add(E.m_PropertyPromotion3);
					E.m_PropertyPromotion.Add(E.m_PropertyPromotion4);
					E.m_PropertyPromotion.Add(E.m_PropertyPromotion5);
					E.m_Exp.Add(E.m_ItemID3);
					E.m_Exp.Add(E.m_ItemID4);
					E.m_Exp.Add(E.m_ItemID5);
					E.m_Gold.Add(E.m_ItemNum3);
					E.m_Gold.Add(E.m_ItemNum4);
					E.m_Gold.Add(E.m_ItemNum5);

					EquipEnchantTable[ID] = E;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError ("The EquipEnchant.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	//根据附魔经验获取附魔等级
	public static int GetEnchantLevelFromEnchantExp( int Exp, int QualityType, int Quality )
	{
		// Treats each row's position in the dictionary's enumeration as a level, so rows must come
		// in ascending threshold order. QualityType 0, 1 or 2 picks the threshold field suffixed
		// 3, 4 or 5. The table must be loaded, since the List constructor throws on a null
		// collection.
		int level = 0;
		List<EquipEnchantData> cfgList= new List<EquipEnchantData>(EquipEnchantTable.Values);
		
		switch (QualityType) {
		case 0:
			for (int i = 0; i < cfgList.Count; i++)
			{
				// The result is the index of the first row whose threshold exceeds Exp; with
				// thresholds 100, 300 and 600, Exp 350 passes rows 0 and 1 and stops at row 2,
				// giving level 2, while Exp 50 gives level 0.
				if (cfgList[i].m_ItemID3 > Exp)
				{
					level = i;
					break;
				}
				else if(i==cfgList.Count-1 && cfgList[i].m_ItemID3 <= Exp)
				{
					// Reached only when Exp meets or passes the last threshold. Quality 5 gets the
					// last index and quality 6 gets the row count, so with three rows and Exp 700
					// they return 2 and 3. Any other quality leaves level at 0.
					if(Quality == 5){
						level = cfgList.Count-1;
					}else if(Quality == 6){
						level = cfgList.Count;
					}
				}
			}
			break;
		case 1:
			for (int i = 0; i < cfgList.Count; i++)
			{
				if (cfgList[i].m_ItemID4 > Exp)
				{
					level = i;
					break;
				}
				else if(i>=cfgList.Count-1 && cfgList[i].m_ItemID4 <= Exp)
				{
					if(Quality == 5){
						level = cfgList.Count-1;
					}else if(Quality == 6){
						level = cfgList.Count;
					}
				}
			}
			break;
		case 2:
			for (int i = 0; i < cfgList.Count; i++)
			{
				if (cfgList[i].m_ItemID5 > Exp)
				{
					level = i;
					break;
				}
				else if(i>=cfgList.Count-1 && cfgList[i].m_ItemID5 <= Exp)
				{
					if(Quality == 5){
						level = cfgList.Count-1;
					}else if(Quality == 6){
						level = cfgList.Count;
					}
				}
			}
			break;
		default:
			break;
		}

		// An empty table or a QualityType other than 0, 1 or 2 arrives here with level still 0.
		return level;
	}

	//装备分解表
	IEnumerator ReadEquipDecomposeTable()
	{
		// Fills EquipDecomposeTable from column 0 and columns 2 through 6: two item IDs with their
		// counts, then a gold amount, so a row needs 7 fields.
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable( EquipDecomposePath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if (txt != null)
			{
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				
				if (strLines == null)
					throw new System.Exception ();
				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;
				
				EquipDecomposeTable = new Dictionary<int, EquipDecomposeData>();
				
				i = 0;
				while (i < maxIndex)
				{
					strLines[i + IndexOffSet] = strLines [i + IndexOffSet].Replace("\r", string.Empty);
					EquipDecomposeData E = new EquipDecomposeData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');				
					int ID = int.Parse (contents [0]);
					E.m_ID = ID;
					
					E.m_ItemID1 = int.Parse(contents[2]);
					E.m_ItemNum1 = int.Parse(contents[3]);
					E.m_ItemID2 = int.Parse(contents[4]);
					E.m_ItemNum2 = int.Parse(contents[5]);
					E.m_Gold = int.Parse(contents[6]);
					
					EquipDecomposeTable[ID] = E;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError ("The EquipDecompose.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Null for an unloaded table, an ID of 0 or below, or an unknown ID.
	/// </summary>
	public static EquipDecomposeData GetEquipDecomposeData( int ID )
	{
		if(EquipDecomposeTable != null && ID > 0)
		{
			EquipDecomposeData ED;
			if( EquipDecomposeTable.TryGetValue(ID, out ED))
			{
				return ED;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Unlike the other readers, this one reads column 1. It takes five float stat factors from
	/// columns 1 through 5, keyed by the level in column 0, so a row needs 6 fields.
	/// </summary>
	IEnumerator ReadRoleLevelUpRatioTable() {
		ABLoader textLoader = new ABLoader ();
		yield return CoroutineContainer.StartCoroutine (textLoader.loadTable( RoleLeverUpRatioCoefficientPath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;

		try {
			if (txt != null) {
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');

				if (strLines == null)
					throw new Exception ();

				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;

				RoleLeverUpRatioTable = new Dictionary<int, RoleLeverUpRatio>();

				i = 0;
				while (i < maxIndex) {
					strLines [i + IndexOffSet] = strLines [i + IndexOffSet].Replace ("\r", string.Empty);
					RoleLeverUpRatio A = new RoleLeverUpRatio ();
					string[] contents = strLines [i + IndexOffSet].Split ('\t');				
					int Lv = int.Parse (contents [0]);
					A.m_Level = Lv;
					A.m_Life = float.Parse (contents [1], CultureInfo.InvariantCulture);
					A.m_PhyAttack = float.Parse (contents [2], CultureInfo.InvariantCulture);
					A.m_MagicAttack = float.Parse (contents [3], CultureInfo.InvariantCulture);
					A.m_PhyDefence = float.Parse (contents [4], CultureInfo.InvariantCulture);
					A.m_MagicDefence = float.Parse (contents [5], CultureInfo.InvariantCulture);
					
					RoleLeverUpRatioTable [Lv] = A;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e) {
			UnityEngine.Debug.LogError ("The RoleLeverUpRatio.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Null for an unloaded table, a negative level or a level with no row; level 0 is accepted.
	/// </summary>
	public static RoleLeverUpRatio GetRoleLeverUpRatioData( int ID )
	{
		if(RoleLeverUpRatioTable != null && ID > -1)
		{
			RoleLeverUpRatio rd;
			if( RoleLeverUpRatioTable.TryGetValue(ID, out rd))
			{
				return rd;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Requires a positive ID, so a row keyed 0 in the enchant table is never returned here, even
	/// though GetEnchantLevelFromEnchantExp still scans it.
	/// </summary>
	public static EquipEnchantData GetEquipEnchantData(int ID)
	{
		if(EquipEnchantTable != null && ID > 0)
		{
			EquipEnchantData ED;
			if( EquipEnchantTable.TryGetValue(ID, out ED))
			{
				return ED;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Applies no lower bound, so any ID present in the table, including 0 or a negative one, is
	/// returned.
	/// </summary>
	public static DiscoveryData GetDiscoveryData(int ID)
	{
		if (DiscoveryTable != null && DiscoveryTable.ContainsKey (ID)) {
			return DiscoveryTable [ID];
		} else {
			return null;
		}
	}

	/// <summary>
	/// Fills DiscoveryCellTable keyed by cell ID. The texture ID, m_ChestExist, base drop ID and
	/// cell item ID come from columns 2 through 5, so each row needs 6 fields.
	/// </summary>
	IEnumerator ReadDiscoveryCellTable() {
		ABLoader textLoader = new ABLoader ();
		yield return CoroutineContainer.StartCoroutine (textLoader.loadTable (DiscoveryAreaPath));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;
		
		try {
			if (txt != null) {
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');
				if (strLines == null)
					throw new Exception ();

				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;
				
				DiscoveryCellTable = new Dictionary<int, DiscoveryCellData>();
				i = 0;
				while (i < maxIndex) {
					strLines [i + IndexOffSet] = strLines [i + IndexOffSet].Replace ("\r", string.Empty);
					string[] contents = strLines [i + IndexOffSet].Split ('\t');
					int cellID = int.Parse (contents [0]);

					DiscoveryCellData data = new DiscoveryCellData();
					data.m_ID = cellID;

					data.m_TextureID = int.Parse (contents [2]);
					data.m_ChestExist = int.Parse (contents [3]);
					data.m_BaseDropID = int.Parse (contents [4]);
					data.m_CellItemID = int.Parse (contents [5]);

					DiscoveryCellTable [cellID] = data;					
					i++;
				}				
			}
		}
		catch (System.Exception e) {
			UnityEngine.Debug.LogError ("The DiscoveryAreaData.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Null for an unloaded table, an ID of 0 or below, or an unknown ID.
	/// </summary>
	public static DiscoveryCellData GetDiscoveryCellData( int ID )
	{
		if(DiscoveryCellTable != null && ID > 0)
		{
			DiscoveryCellData D;
			if( DiscoveryCellTable.TryGetValue(ID, out D))
			{
				return D;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	//teamLevel
	IEnumerator ReadTeamLevelTable()
	{
		// Builds two dictionaries in one pass, both keyed by team level: the exp needed from
		// column 2 and the max energy from column 4. Both assignments come after every parse in a
		// row, so a failing row leaves the two tables holding the same levels. A row needs 5
		// fields.
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable( TeamLevelPath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;		
		try
		{
			if (txt != null)
			{
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');				
				if (strLines == null)
					throw new System.Exception ();				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;

				TeamLevelTable = new Dictionary<int, int>();
				TeamMaxEnertyTable = new Dictionary<int, int>();

				i = 0;
				while (i < maxIndex)
				{
					strLines[i + IndexOffSet] = strLines [i + IndexOffSet].Replace("\r", string.Empty);
					string[] contents = strLines[i + IndexOffSet].Split('\t');				
					int teamLevel = int.Parse (contents [0]);
					int needExp= int.Parse (contents [2]);
					int HuifuTili= int.Parse (contents [3]);
					int MaxEnergy= int.Parse (contents [4]);
					
					TeamLevelTable[teamLevel] = needExp;
					TeamMaxEnertyTable[teamLevel] = MaxEnergy;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError ("The TeamLevel.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

	/// <summary>
	/// Returns 0 before the table loads. Once it is loaded, a level without a row throws
	/// KeyNotFoundException from the indexer instead of returning a default.
	/// </summary>
	public static int GetMaxEnerty(int level)
	{
		if (TeamMaxEnertyTable == null)
			return 0;
		
		return TeamMaxEnertyTable [level];
	}

	/// <summary>
	/// Follows the same rule as GetMaxEnerty: 0 before load, and a KeyNotFoundException for an
	/// unknown level once the table exists.
	/// </summary>
	public static int GetTeamLevelData(int level)
	{
		if (TeamLevelTable == null)
			return 0;

		return TeamLevelTable [level];
	}

	//RoleLevel
	IEnumerator ReadRoleLevelTable()
	{
		// Fills RoleLevelTable, mapping each role level in column 0 to the experience value in
		// column 2, so a row needs 3 fields.
		ABLoader textLoader = new ABLoader();
		yield return CoroutineContainer.StartCoroutine(textLoader.loadTable( RoleLevelPath ));
		MyTextAsset txt;
		txt = textLoader.loadedMyTextAsset;		
		try
		{
			if (txt != null)
			{
				string[] strLines = txt.text.Replace ("\r\n", "\r").Split ('\r');				
				if (strLines == null)
					throw new System.Exception ();				
				int maxIndex, i;
				maxIndex = strLines.Length - IndexOffSet;		
				maxIndex--;

				RoleLevelTable = new Dictionary<int, int>();

				i = 0;
				while (i < maxIndex)
				{
					strLines[i + IndexOffSet] = strLines [i + IndexOffSet].Replace("\r", string.Empty);
					string[] contents = strLines[i + IndexOffSet].Split('\t');				
					int roleLevel= int.Parse (contents [0]);
					int needExp= int.Parse (contents [2]);
					
					RoleLevelTable[roleLevel] = needExp;
					
					i++;
				}
				
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError ("The RoleLevel.txt file could not be read:");
			UnityEngine.Debug.LogError (e.Message);
		}
	}

}
