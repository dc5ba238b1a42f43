/*
 * Loads tab-separated data tables from asset bundles into static dictionaries keyed by each row's
 * first column, and answers lookups and cross-table queries over them. Each Read coroutine waits
 * on an ABLoader for its text, then splits it into lines. It skips IndexOffSet header lines and
 * the final piece, parses fixed column positions into one record per row, and logs and stops at
 * the first row that fails. The single-record Get methods return null for a missing table, a
 * rejected ID or an unknown key. The main-plot queries chain tables: plot rows name a dungeon,
 * dungeons list enemy groups and item IDs, and enemy groups carry talk IDs, so those tables must
 * be loaded before the queries return anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class DataTables
{
	/// <summary>
	/// Returns the dungeon row for ID, or null when the table is not loaded, ID is negative or no
	/// row has that key; 0 is accepted as a key.
	/// </summary>
	public static DungeonsData GetDungeonsData(int ID)
	{
		if (DungeonsTable != null && ID > -1) {
			DungeonsData D;
			if (DungeonsTable.TryGetValue(ID, out D))
			{
				return D;
			}
			else
			{
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Yields until the loader has fetched GemPath, then rebuilds GemDataTable. The new dictionary
	/// is created only after the load finishes, so until then callers still see the previous table,
	/// or null.
	/// </summary>
	private	IEnumerator ReadGemDataTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(GemPath));
		MyTextAsset txt	= (MyTextAsset)textLoader.loadedMyTextAsset;
		try{
			
			// When the loaded asset tests false, nothing is parsed and the previous table is left
			// unchanged.
			if(txt)
			{
				// Turning every CRLF into CR and then splitting on CR handles both CRLF and
				// CR-only line endings; a file using bare LF comes through as one line.
				string[] strLines = txt.text.Replace("\r\n","\r").Split('\r');
				if( strLines == null)
					throw new System.Exception();

				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;		// remove trailing empty line

				// The dictionary is assigned before parsing, so if a row fails part way the table
				// keeps the rows parsed so far and loses the rest.
				GemDataTable = new Dictionary<int, GemData>();

				for(int i = 0; i < arraySize; i++ )
				{
					strLines[i+IndexOffSet] = strLines[i+IndexOffSet].Replace("\r",string.Empty);

					GemData A = new GemData();
					// Columns are read by fixed position and column 1 is never read. A short row
					// throws IndexOutOfRangeException and a non-numeric cell throws
					// FormatException; both land in the catch below.
					string[] contents = strLines[i+IndexOffSet].Split('\t');

					int iKey = int.Parse(contents[0]);
					A.m_ID			= iKey;
					A.m_Weapon 		= int.Parse(contents[2]);
					A.m_Ring 		= int.Parse(contents[3]);
					A.m_NeckLace 	= int.Parse(contents[4]);
					A.m_Hat 		= int.Parse(contents[5]);
					A.m_Clothes 	= int.Parse(contents[6]);
					A.m_Shoes 		= int.Parse(contents[7]);

					A.AttIndex1 	= int.Parse(contents[8]);
					A.AttNum1 		= int.Parse(contents[9]);

					A.AttIndex2 	= int.Parse(contents[10]);
					A.AttNum2 		= int.Parse(contents[11]									);

					// Indexer assignment rather than Add, so a repeated ID overwrites the earlier
					// row instead of throwing; the last row with a key wins.
					GemDataTable[iKey] = A;
				}
			}
		}
		catch (Exception e)
		{
			// Any exception ends parsing of the whole file, and only the message is logged, not
			// which row failed.
			Debug.LogError("The Gem.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}

	public static GemData GetGemData(int Id){
		// Unlike the other lookups this one rejects 0 as well as negative IDs, so a gem row keyed
		// 0 can never be returned.
		if(GemDataTable != null && Id >0)
		{
			GemData D;
			if (GemDataTable.TryGetValue(Id, out D))
			{
				return D;
			}
			else
			{
				return null;
			}
		}
		return null;
	}


	/// <summary>
	/// Same load-then-parse flow as the gem reader, filling EnemyGroupTable from
	/// EnemyGroupTablePath.
	/// </summary>
	private	IEnumerator ReadEnemyGroupTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(EnemyGroupTablePath));
		MyTextAsset txt	= (MyTextAsset)textLoader.loadedMyTextAsset;
		try{
						
			if(txt)
			{
				string[] strLines = txt.text.Replace("\r\n","\r").Split('\r');
				if( strLines == null)
					throw new System.Exception();

				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;		// remove trailing empty line

				EnemyGroupTable = new Dictionary<int, EnemyGroupData>();

				for(int i = 0; i < arraySize; i++ )
				{
					strLines[i+IndexOffSet] = strLines[i+IndexOffSet].Replace("\r",string.Empty);

					EnemyGroupData E = new EnemyGroupData();
					string[] contents = strLines[i+IndexOffSet].Split('\t');
					
					int ikey = int.Parse(contents[0]);
					E.m_GroupID 						= ikey;
					E.m_SceneModuleID 			=	int.Parse(contents[1]);
		
					// Six (enemy ID, level) pairs follow the key and scene columns. Pair j sits in
					// columns 2+2j and 3+2j, so j=0 reads columns 2 and 3 and j=5 reads 12 and 13,
					// leaving column 14 for the boss position. Each row adds exactly six entries
					// to both lists, zeros included.
					for (int j =0;j<6;j++){
						int ID = int.Parse(contents[2+j*2]);
						E.m_IDList.Add(ID);

						int Level = int.Parse(contents[3+j*2]);
						E.m_LevelList.Add(Level);
					}

					E.m_BossPos 				=	int.Parse(contents[14]);
					// InvariantCulture makes '.' the decimal separator whatever the device locale,
					// so "1.5" parses the same on systems that write decimals with a comma.
					E.m_ExtraRateHP			=	float.Parse(contents[15], CultureInfo.InvariantCulture);
					E.m_ExtraRatePA			=	float.Parse(contents[16], CultureInfo.InvariantCulture);
					
					E.m_ExtraRateMA			=	float.Parse(contents[17], CultureInfo.InvariantCulture);
					E.m_ExtraRatePD			=	float.Parse(contents[18], CultureInfo.InvariantCulture);
					E.m_ExtraRateMD			=	float.Parse(contents[19], CultureInfo.InvariantCulture);

					E.m_StartTalkID			=	int.Parse(contents[20]);
					E.m_EndTalkID			=	int.Parse(contents[21]);

					E.m_HPFix						=	float.Parse(contents[22], CultureInfo.InvariantCulture);
					E.m_PAFix						=	float.Parse(contents[23], CultureInfo.InvariantCulture);
					E.m_MAFix						=	float.Parse(contents[24], CultureInfo.InvariantCulture);
					E.m_PDFix						=	float.Parse(contents[25], CultureInfo.InvariantCulture);
					E.m_MDFix						=	float.Parse(contents[26], CultureInfo.InvariantCulture);

					EnemyGroupTable[ikey] = E;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("The EnemyGroup.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	
	/// <summary>
	/// Returns null when the table is not loaded, Id is negative or the key is absent.
	/// </summary>
	public static EnemyGroupData GetEnemyGroupData(int Id){
		if(EnemyGroupTable != null && Id >-1)
		{
			EnemyGroupData D;
			if (EnemyGroupTable.TryGetValue(Id, out D))
			{
				return D;
			}
			else
			{
				return null;
			}
		}
		return null;
	}	

	/// <summary>
	/// Same flow for MainPlotTable. Every column is an integer except column 2, which is stored as
	/// a raw string.
	/// </summary>
	private	IEnumerator ReadMainPlotTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(MainPlotTablePath));
		MyTextAsset txt	= (MyTextAsset)textLoader.loadedMyTextAsset;
		try{
			
			if(txt)
			{
				string[] strLines = txt.text.Replace("\r\n","\r").Split('\r');
				if( strLines == null)
					throw new System.Exception();

				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;		// remove trailing empty line
	
				MainPlotTable = new Dictionary<int, MainPlotData>();
				for(int i = 0; i < arraySize; i++ )
				{
					strLines[i+IndexOffSet] = strLines[i+IndexOffSet].Replace("\r",string.Empty);
					MainPlotData MD = new MainPlotData();
					string[] contents = strLines[i+IndexOffSet].Split('\t');
					int iKey = int.Parse(contents[0]);
					MD.m_ID 								= iKey;
					MD.m_Explain						= int.Parse(contents[1]);
					MD.m_Illustration				= contents[2];
					MD.m_Chapter						= int.Parse(contents[3]);
					MD.m_ChapterName				= int.Parse(contents[4]);
					MD.m_Index							= int.Parse(contents[5]);
					MD.m_SectionName				= int.Parse(contents[6]);
					MD.m_BattleType					= int.Parse(contents[7]);
					MD.m_Value1							= int.Parse(contents[8]);
					MD.m_Value2							= int.Parse(contents[9]);
					MD.m_Value3							= int.Parse(contents[10]);
					MD.m_DungeonID					= int.Parse(contents[11]);
					MD.m_DayLimited					= int.Parse(contents[12]);
					MD.m_DropID							= int.Parse(contents[13]);
					MainPlotTable[iKey] = MD;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("The MainPlot.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// Returns the plot row keyed by ID, or null when the table is absent, ID is negative or the
	/// key is unknown.
	/// </summary>
	public static MainPlotData GetMainPlotData(int ID)
	{
		if (MainPlotTable != null && ID > -1) {
			MainPlotData MD;
			if (MainPlotTable.TryGetValue(ID, out MD))
			{
				return MD;
			}
			else
			{
				return null;
			}
		}
		return null;
	}
	
	/// <summary>
	/// For every main-plot row whose ID is at least LastInstanceId and that names a dungeon,
	/// registers each enemy group's start and end talk IDs with BattleDialogue, keyed by dungeon ID
	/// and slot index. It needs the main plot, dungeon and enemy group tables loaded; a
	/// LastInstanceId of 0 or less does nothing.
	/// </summary>
	public static void SetTalkTriggerInMainPlot(int LastInstanceId)
	{
		if (MainPlotTable != null && LastInstanceId >0) {			
			// Copying Values into a list lets the loop index rows. Every qualifying row is
			// visited, so the dictionary's enumeration order does not change the outcome.
			List<MainPlotData> MainPlotDatalist = new List<MainPlotData>(MainPlotTable.Values);
			
			for(int i = 0; i < MainPlotDatalist.Count; i++){
				if(MainPlotDatalist[i].m_ID < LastInstanceId)
					continue;

				if(MainPlotDatalist[i].m_DungeonID > 0){
					DungeonsData dData = GetDungeonsData(MainPlotDatalist[i].m_DungeonID);
					if (dData != null) {
						for (int j = 0; j < dData.m_EnemyGroupList.Count; j ++) {
							// Group IDs of 0 or less are skipped, but j still advances, so the
							// index passed on is the group's slot in the dungeon list and not a
							// count of valid groups. For example, the list {0, 12} passes slot 1
							// for group 12.
							if (dData.m_EnemyGroupList [j] > 0) {
								EnemyGroupData eData = GetEnemyGroupData (dData.m_EnemyGroupList[j]);
								if (eData != null)
								{
									BattleDialogue battleDialogue = BattleDialogue.Instance;
									battleDialogue.SetEnemyGroupDialogue (MainPlotDatalist[i].m_DungeonID,eData.m_StartTalkID, eData.m_EndTalkID, j);
								}
							}
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// "First" here means index 0 of GetMainPlotDatalist's result, which follows the dictionary's
	/// enumeration order and is not sorted by m_Index or ID; returns null for an empty chapter.
	/// </summary>
	public static MainPlotData GetFirstMainPlotData(int chapterID)
	{
		List<MainPlotData> Datalist = GetMainPlotDatalist(chapterID);
		if (Datalist.Count > 0) {
			return Datalist[0];
		}
		
		return null;
	}
	
	/// <summary>
	/// Takes the final element of the same unsorted chapter list, so it shares its ordering with
	/// GetFirstMainPlotData; returns null when the chapter has no rows.
	/// </summary>
	public static MainPlotData GetLastMainPlotData(int chapterID)
	{
		List<MainPlotData> Datalist = GetMainPlotDatalist(chapterID);
		if (Datalist.Count > 0) {
			return Datalist[Datalist.Count - 1];
		}
		
		return null;
	}
	
	/// <summary>
	/// Scans every plot row and collects those whose m_Chapter equals chapterID. Returns an empty
	/// list, never null, when nothing matches, the table is missing or chapterID is negative.
	/// </summary>
	public static List<MainPlotData> GetMainPlotDatalist(int chapterID)
	{
		List<MainPlotData> Datalist = new List<MainPlotData>();
		
		if (MainPlotTable != null && chapterID > -1) {
			
			List<MainPlotData> MainPlotDatalist = new List<MainPlotData>(MainPlotTable.Values);
			
			for(int i = 0; i < MainPlotDatalist.Count; i++)
			{
				if (MainPlotDatalist[i].m_Chapter == chapterID) {
					Datalist.Add(MainPlotDatalist[i]);
				}
			}
		}
		
		return Datalist;
	}
	
	/// <summary>
	/// Treats ItemIDList as three inclusive ID ranges, [0]..[1], [2]..[3] and [4]..[5]. Returns
	/// each plot row whose battle type is not 4 and whose dungeon lists at least one item ID inside
	/// any range. A list shorter than six gives an empty result, and entries past index 5 are
	/// ignored.
	/// </summary>
	public static List<MainPlotData> GetMainPlotDatalistByEquipID(List<int> ItemIDList)
	{
		List<MainPlotData> mainPlotDataList = new List<MainPlotData>();
		
		if (MainPlotTable != null && ItemIDList.Count>=6) {

			List<MainPlotData> MainPlotDatalist = new List<MainPlotData>(MainPlotTable.Values);
			
			for(int i = 0; i < MainPlotDatalist.Count; i++){
				MainPlotData mainPlotData = MainPlotDatalist[i];
				if (mainPlotData != null)
				{
					if (mainPlotData.m_BattleType != 4)
					{
						DungeonsData dungeonsData = GetDungeonsData(mainPlotData.m_DungeonID);
						if (dungeonsData != null)
						{
							for(int j=0; j<dungeonsData.m_ItemIDList.Count; j++)
							{
								int mainPlotDataID = dungeonsData.m_ItemIDList[j];
								// Example: with the list {100,199, 300,399, 0,0}, a dungeon item
								// 350 matches the second range. A 0..0 pair matches an item ID of
								// 0.
								if ( (mainPlotDataID >= ItemIDList[0] && mainPlotDataID <= ItemIDList[1]) ||
								     (mainPlotDataID >= ItemIDList[2] && mainPlotDataID <= ItemIDList[3]) ||
								     (mainPlotDataID >= ItemIDList[4] && mainPlotDataID <= ItemIDList[5]) 
								     )
								{
									mainPlotDataList.Add(mainPlotData);
									// The break stops at the first matching item, so each plot row
									// is added at most once however many of its items match.
									break;
								}
							}
						}
					}
				}
			}
		}
		
		return mainPlotDataList;
	}		
	
	/// <summary>
	/// Same scan as the range version, but it needs an exact match on one materialID; an ID of 0 or
	/// less returns an empty list.
	/// </summary>
	public static List<MainPlotData> GetMainPlotDatalistByMaterialID(int materialID)
	{
		List<MainPlotData> mainPlotDataList = new List<MainPlotData>();
		
		if (MainPlotTable != null && materialID > 0) {
			
			List<MainPlotData> MainPlotDatalist = new List<MainPlotData>(MainPlotTable.Values);
			
			for(int i = 0; i < MainPlotDatalist.Count; i++){
				MainPlotData mainPlotData = MainPlotDatalist[i];
				if (mainPlotData != null)
				{
					if (mainPlotData.m_BattleType != 4)
					{
						DungeonsData dungeonsData = GetDungeonsData(mainPlotData.m_DungeonID);
						if (dungeonsData != null)
						{
							for(int j=0; j<dungeonsData.m_ItemIDList.Count; j++)
							{
								if (dungeonsData.m_ItemIDList[j] == materialID)
								{
									mainPlotDataList.Add(mainPlotData);
									break;
								}
							}
						}
					}
				}
			}
		}
		
		return mainPlotDataList;
	}		
	
	/// <summary>
	/// Compares each dungeon's m_ID field with Id by linear scan rather than looking up the
	/// dictionary key. Returns an empty list when nothing matches.
	/// </summary>
	public static List<DungeonsData> GetDungeonsDataList(int Id){
		
		List<DungeonsData> Datalist = new List<DungeonsData>();
		
		if (DungeonsTable != null && Id > -1) {
			
			List<DungeonsData> DungeonsDatalist = new List<DungeonsData>(DungeonsTable.Values);
			
			for(int i = 0; i < DungeonsDatalist.Count; i++)
			{
				if (DungeonsDatalist[i].m_ID == Id) {
					Datalist.Add(DungeonsDatalist[i]);
				}
			}
		}
		return Datalist;
	}
	

	/// <summary>
	/// Same flow for WeaponTable. Column 1 is skipped, and the icon and prefab columns are stored
	/// as raw strings.
	/// </summary>
	private	IEnumerator ReadWeaponTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(WeaponTablePath));
		MyTextAsset txt	= (MyTextAsset)textLoader.loadedMyTextAsset;
		try{
			
			if(txt)
			{
				string[] strLines = txt.text.Replace("\r\n","\r").Split('\r');
				if( strLines == null)
					throw new System.Exception();
				
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;		// remove trailing empty line
				
				WeaponTable = new Dictionary<int, WeaponData>();
				for(int i = 0; i < arraySize; i++ )
				{
					strLines[i+IndexOffSet] = strLines[i+IndexOffSet].Replace("\r",string.Empty);
					
					WeaponData W = new WeaponData();
					string[] contents = strLines[i+IndexOffSet].Split('\t');
					int ikey = int.Parse(contents[0]);
					W.m_WeaponID 				= ikey;
					W.m_Name 					= int.Parse(contents[2]);
					W.m_Weapon_Icon 			= contents[3];
					W.m_Weapon_Type 			= int.Parse(contents[4]);
					W.m_Weapon_Prefab	 		= contents[5];
				
					WeaponTable[ikey] = W;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("The Weapon.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}

	/// <summary>
	/// Returns null for a missing table, a negative Id or an unknown key.
	/// </summary>
	public static WeaponData GetWeaponData(int Id){
		if(WeaponTable != null && Id >-1)
		{
			WeaponData D;
			if (WeaponTable.TryGetValue(Id, out D))
			{
				return D;
			}
			else
			{
				return null;
			}
		}
		return null;
	}	

	
	/// <summary>
	/// Same flow for RaceSetTable: the key, then columns 2 to 7, with column 1 skipped.
	/// </summary>
	private	IEnumerator ReadRaceSetTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(RaceSetTablePath));
		MyTextAsset txt	= (MyTextAsset)textLoader.loadedMyTextAsset;
		try{
			
			if(txt)
			{
				string[] strLines = txt.text.Replace("\r\n","\r").Split('\r');
				if( strLines == null)
					throw new System.Exception();
				
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;		// remove trailing empty line
				
				RaceSetTable = new Dictionary<int, RaceSetData>();
				for(int i = 0; i < arraySize; i++ )
				{
					strLines[i+IndexOffSet] = strLines[i+IndexOffSet].Replace("\r",string.Empty);
					
					RaceSetData RD = new RaceSetData();
					string[] contents = strLines[i+IndexOffSet].Split('\t');
					
					int iKey = int.Parse(contents[0]);
					RD.m_RaceSetID 					= iKey;
					RD.m_WratherTheForce			= int.Parse(contents[2]);
					RD.m_Race1 						= int.Parse(contents[3]);
					RD.m_Race2 						= int.Parse(contents[4]);
					RD.m_Race3 						= int.Parse(contents[5]);
					RD.m_Race4 						= int.Parse(contents[6]);
					RD.m_Race5 						= int.Parse(contents[7]);
					
					RaceSetTable[iKey] = RD;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("The RaceSet.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// Returns null for a missing table, a negative Id or an unknown key.
	/// </summary>
	public static RaceSetData GetRaceSetData(int Id){
		if(RaceSetTable != null && Id >-1)
		{
			RaceSetData D;
			if (RaceSetTable.TryGetValue(Id, out D))
			{
				return D;
			}
			else
			{
				return null;
			}
		}
		return null;
	}	
	

	
	/// <summary>
	/// Same flow for ItemTable: the key, then columns 2 to 21 in order, with only column 4, the
	/// icon, kept as a string.
	/// </summary>
	private	IEnumerator ReadItemTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(ItemTablePath));
		MyTextAsset txt	= (MyTextAsset)textLoader.loadedMyTextAsset;
		try{
			
			if(txt)
			{
				string[] strLines = txt.text.Replace("\r\n","\r").Split('\r');
				if( strLines == null)
					throw new System.Exception();
				
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;		// remove trailing empty line
				
				ItemTable = new Dictionary<int, ItemData>();
				for(int i = 0; i < arraySize; i++ )
				{
					strLines[i+IndexOffSet] = strLines[i+IndexOffSet].Replace("\r",string.Empty);
					
					ItemData A = new ItemData();
					string[] contents = strLines[i+IndexOffSet].Split('\t');

					int iKey = int.Parse(contents[0]);
					A.m_ID 				= 	iKey;
					A.m_Name 			= 	int.Parse(contents[2]);
					A.m_Explain 		= 	int.Parse(contents[3]);
					A.m_Icon	 		= 	contents[4];
					A.m_Quality 		= 	int.Parse(contents[5]);
					A.m_Superposition 	= 	int.Parse(contents[6]);
					A.m_Price 			= 	int.Parse(contents[7]);
					A.m_Type 			= 	int.Parse(contents[8]);
					A.m_ClassID 		= 	int.Parse(contents[9]);
					A.m_ClassValue1		= 	int.Parse(contents[10]);
					A.m_ClassValue2		= 	int.Parse(contents[11]);
					A.m_GetType1 		= 	int.Parse(contents[12]);
					A.m_GetMethod1 		= 	int.Parse(contents[13]);
					A.m_GetType2 		= 	int.Parse(contents[14]);
					A.m_GetMethod2 		= 	int.Parse(contents[15]);
					A.m_GetType3 		= 	int.Parse(contents[16]);
					A.m_GetMethod3 		= 	int.Parse(contents[17]);
					A.m_GetType4 		= 	int.Parse(contents[18]);
					A.m_GetMethod4 		= 	int.Parse(contents[19]);
					A.m_Diamond 		= 	int.Parse(contents[20]);
					A.m_EnchantExp 		= 	int.Parse(contents[21]);

					ItemTable[iKey] = A;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("The Item.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// Returns null for a missing table, a negative ID or an unknown key.
	/// </summary>
	public static ItemData GetItemData(int ID){
		if(ItemTable != null && ID >-1)
		{
			ItemData D;
			if (ItemTable.TryGetValue(ID, out D))
			{
				return D;
			}
			else
			{
				
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null when the table is missing or empty. Copying Values builds a new list on every
	/// call.
	/// </summary>
	public static ItemData GetItemDataRandom(){
		if(ItemTable != null){
			List<ItemData> items = new List<ItemData>(ItemTable.Values);
			if (items.Count > 0)
			{
				// With int arguments Random.Range excludes the upper bound, so key falls in
				// 0..Count-1 and every item is equally likely.
				int key= UnityEngine.Random.Range(0,items.Count);
				return items[key];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Same flow for EquipTable, reading the key and columns 2 to 29. Columns 3 and 5 stay strings.
	/// </summary>
	private	IEnumerator ReadEquipTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(EquipTablePath));
		MyTextAsset txt	= (MyTextAsset)textLoader.loadedMyTextAsset;
		
		try{
			
			if(txt)
			{
				string[] strLines = txt.text.Replace("\r\n","\r").Split('\r');
				if( strLines == null)
					throw new System.Exception();
				
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;		// remove trailing empty line
				
				EquipTable = new Dictionary<int, EquipData>();
				for(int i = 0; i < arraySize; i++ )
				{
					strLines[i+IndexOffSet] = strLines[i+IndexOffSet].Replace("\r",string.Empty);
					
					EquipData E = new EquipData();
					string[] contents = strLines[i+IndexOffSet].Split('\t');
					
					int iKey = int.Parse(contents[0]);
					E.m_ID 							= iKey;
					E.m_Name 						= int.Parse(contents[2]);
					E.m_Icon 						= contents[3];
					E.m_Type	 					= int.Parse(contents[4]);
					E.m_Prefab	 					= contents[5];
					E.m_Part	 					= int.Parse(contents[6]);
					E.m_LevelLimited				= int.Parse(contents[7]);
					E.m_BaseAttrType				= int.Parse(contents[8]);
					E.m_BaseAttrValue				= int.Parse(contents[9]);
					E.m_BaseAttrGrowup				= int.Parse(contents[10]);
					E.m_ExAttrType1					= int.Parse(contents[11]);
					E.m_ExAttrValue1				= int.Parse(contents[12]);
					E.m_ExAttrGrowth1				= int.Parse(contents[13]);
					E.m_ExAttrType2					= int.Parse(contents[14]);
					E.m_ExAttrValue2				= int.Parse(contents[15]);
					E.m_ExAttrGrowth2				= int.Parse(contents[16]);
					E.m_ExAttrType3					= int.Parse(contents[17]);
					E.m_ExAttrValue3				= int.Parse(contents[18]);
					E.m_ExAttrGrowth3				= int.Parse(contents[19]);
					E.m_EnchantAttrType1			= int.Parse(contents[20]);
					E.m_EnchantAttrValue1			= int.Parse(contents[21]);
					E.m_EnchantAttrType2			= int.Parse(contents[22]);
					E.m_EnchantAttrValue2			= int.Parse(contents[23]);
					E.m_EnchantAttrType3			= int.Parse(contents[24]);
					E.m_EnchantAttrValue3			= int.Parse(contents[25]);
					E.m_SpecialAttrId				= int.Parse(contents[26]);
					E.m_FormulaID = int.Parse(contents[27]);
					E.m_ItemID = int.Parse(contents[28]);
					E.m_SuitID = int.Parse(contents[29]);
					
					EquipTable[iKey] = E;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("The Equip.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// Returns null for a missing table, a negative ID or an unknown key.
	/// </summary>
	public static EquipData GetEquipData(int ID){
		if(EquipTable != null && ID >-1)
		{
			EquipData D;
			if (EquipTable.TryGetValue(ID, out D))
			{
				return D;
			}
			else
			{
				
				return null;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Same flow for FormulaTable, reading the key and columns 2 to 18.
	/// </summary>
	private	IEnumerator ReadFormulaTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(FormulaTablePath));
		MyTextAsset txt	= (MyTextAsset)textLoader.loadedMyTextAsset;
		
		try{
			
			if(txt)
			{
				string[] strLines = txt.text.Replace("\r\n","\r").Split('\r');
				if( strLines == null)
					throw new System.Exception();
				
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;		// remove trailing empty line
				
				FormulaTable = new Dictionary<int, FormulaData>();
				for(int i = 0; i < arraySize; i++ )
				{
					strLines[i+IndexOffSet] = strLines[i+IndexOffSet].Replace("\r",string.Empty);
					
					FormulaData A = new FormulaData();
					string[] contents = strLines[i+IndexOffSet].Split('\t');
					

					int iKey = int.Parse(contents[0]);
					A.m_ID = iKey;
					A.m_Default = int.Parse(contents[2]);
					A.m_Type = int.Parse(contents[3]);
					// The stored produce ID is the column value minus 2000000, so 2000015 becomes
					// 15 and no longer equals the raw column value.
					A.m_ProduceItemID = int.Parse(contents[4])-2000000;
					A.m_GoldCost = int.Parse(contents[5]);
					A.m_MaterialID1 = int.Parse(contents[6]);
					A.m_MaterialNum1 = int.Parse(contents[7]);
					A.m_MaterialID2 = int.Parse(contents[8]);
					A.m_MaterialNum2 = int.Parse(contents[9]);
					A.m_MaterialID3 = int.Parse(contents[10]);
					A.m_MaterialNum3 = int.Parse(contents[11]);
					A.m_MaterialID4 = int.Parse(contents[12]);
					A.m_MaterialNum4 = int.Parse(contents[13]);
					A.m_MaterialID5 = int.Parse(contents[14]);
					A.m_MaterialNum5 = int.Parse(contents[15]);
					A.m_MaterialID6 = int.Parse(contents[16]);
					A.m_MaterialNum6 = int.Parse(contents[17]);
					A.m_ItemID = int.Parse(contents[18]);

					FormulaTable[iKey] = A;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("The Formula.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// Returns null for a missing table, a negative ID or an unknown key.
	/// </summary>
	public static FormulaData GetFormulaData(int ID){
		if(FormulaTable != null && ID >-1)
		{
			FormulaData D;
			if (FormulaTable.TryGetValue(ID, out D))
			{
				return D;
			}
			else
			{
				
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Rebuilds the current player's combine list: it clears the list, then adds each item whose ID
	/// equals a formula's own m_ID, not m_ProduceItemID or m_ItemID, when that item's m_ClassValue1
	/// is 1. Formulas with no matching item are skipped. FormulaTable must be loaded before this is
	/// called.
	/// </summary>
	public static void GetFormulaItem(){

		// Clearing first means repeated calls replace the list instead of adding duplicates.
		ClientDataManager.CurrNewPlayerData.m_CombineFormulaData.Clear();
		List<FormulaData> FormulaDataList = new List<FormulaData>(DataTables.FormulaTable.Values);
		for (int i=0; i<FormulaDataList.Count; i++)
		{
			ItemData itemData = DataTables.GetItemData(FormulaDataList[i].m_ID);
			if (itemData==null)
				continue;
			if (itemData.m_ClassValue1 == 1)
			{
				ClientDataManager.CurrNewPlayerData.m_CombineFormulaData.Add(itemData);
			}
		}
		
	}

	
	/// <summary>
	/// Same flow for RuneTable: the key and columns 2 to 7, all integers, with column 1 skipped.
	/// </summary>
	private	IEnumerator ReadRuneTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(RuneTablePath));
		MyTextAsset txt	= (MyTextAsset)textLoader.loadedMyTextAsset;
		
		try{
			
			if(txt)
			{
				string[] strLines = txt.text.Replace("\r\n","\r").Split('\r');
				if( strLines == null)
					throw new System.Exception();
				
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;		// remove trailing empty line
				
				RuneTable = new Dictionary<int, RuneData>();
				for(int i = 0; i < arraySize; i++ )
				{
					strLines[i+IndexOffSet] = strLines[i+IndexOffSet].Replace("\r",string.Empty);
					
					RuneData A = new RuneData();
					string[] contents = strLines[i+IndexOffSet].Split('\t');
					
					int iKey = int.Parse(contents[0]);
					A.m_ID 							= iKey;
					A.m_Part 						= int.Parse(contents[2]);
					A.m_LevelLimited 				= int.Parse(contents[3]);
					A.m_Unique			 					    = int.Parse(contents[4]);
					A.m_SpecialAttrID               = int.Parse(contents[5]);
					A.m_FormularID                  = int.Parse(contents[6]);
					A.m_ItemID                      = int.Parse(contents[7]);
					
					// A later row with the same key replaces the earlier one.
					RuneTable[iKey] = A;
				}
			}
		}
		catch (Exception e)
		{
			// A failure leaves RuneTable holding only the rows parsed before it.
			Debug.LogError("The Rune.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}
}
