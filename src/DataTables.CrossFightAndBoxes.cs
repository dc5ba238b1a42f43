/*
 * Loads tab-separated game tables into static dictionaries and lists, and offers static lookups
 * over them and over the current player's data. Each Read coroutine waits for an ABLoader to fetch
 * its table and splits the text into lines. It then skips IndexOffSet leading lines and the final
 * element, parses each row's columns by position, and stores one record per row. Each read
 * replaces its table rather than merging into it. A getter sees data only after its Read coroutine
 * has finished. Some getters return null for a table that isn't loaded, while others use it
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DataTables
{
	private IEnumerator ReadCrossFightRankingRewardTable()
	{
		ABLoader textLoader = new ABLoader();
		// Waits for the loader coroutine to finish before loadedMyTextAsset is read. The yield
		// sits outside the try because C# forbids yield return inside a try that has a catch.
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(CrossFightRankingRewardPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			// With no asset loaded the coroutine ends here, and whatever table was already
			// assigned stays in place.
			if (!txt)
			{
				yield break;
			}
			// CRLF is folded to CR first, so files with either ending split the same way on CR.
			string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
			if (strLines == null)
			{
				throw new Exception();
			}
			// Rows start at IndexOffSet and the last split element is dropped. With 12 elements
			// and an IndexOffSet of 2, arraySize becomes 9 and elements 2 through 10 are read. A
			// file ending in a line break leaves an empty last element, which this skips.
			int arraySize = strLines.Length - IndexOffSet;
			arraySize--;
			// The table is replaced before parsing. A row that fails keeps the rows parsed before
			// it and loses the rest, because the catch only logs.
			CrossFightRewardTable = new Dictionary<int, CrossFightRewardData>();
			for (int i = 0; i < arraySize; i++)
			{
				int index = 0;
				strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
				CrossFightRewardData newData = new CrossFightRewardData();
				// Columns are read strictly by position: ID, rank min, rank max, stage, then three
				// item ID/count pairs. A short row or a non-numeric cell throws, which ends the
				// whole load in the catch.
				string[] contents = strLines[i + IndexOffSet].Split('\t');
				int id = int.Parse(contents[index++]);
				newData.m_ID = id;
				newData.m_RankingMin = int.Parse(contents[index++]);
				newData.m_RankingMax = int.Parse(contents[index++]);
				newData.m_CurrentStage = int.Parse(contents[index++]);
				newData.m_Item1ID = int.Parse(contents[index++]);
				newData.m_Item1Num = int.Parse(contents[index++]);
				newData.m_Item2ID = int.Parse(contents[index++]);
				newData.m_Item2Num = int.Parse(contents[index++]);
				newData.m_Item3ID = int.Parse(contents[index++]);
				newData.m_Item3Num = int.Parse(contents[index++]);
				// Indexer assignment means a later row with the same ID overwrites the earlier
				// one.
				CrossFightRewardTable[id] = newData;
			}
		}
		catch (Exception e)
		{
			Debug.LogError((object)"The PeakRankingReward.txt file could not be read:");
			Debug.LogError((object)e.Message);
		}
	}

	/// <summary>
	/// Returns null when the table isn't loaded, when id is zero or negative, or when no row has
	/// that id.
	/// </summary>
	public static CrossFightRewardData GetCrossFightRankdingRewardData(int id)
	{
		if (CrossFightRewardTable != null && id > 0)
		{
			CrossFightRewardData data = null;
			if (CrossFightRewardTable.TryGetValue(id, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Picks the reward tier for a rank within one stage. Rows for iStage are ordered by ID, and
	/// the first row whose m_RankingMax is at least iRank is returned.
	/// </summary>
	public static CrossFightRewardData GetCrossFightRankdingRewardDataWithRank(int iStage, int iRank)
	{
		// No load check here, so a null CrossFightRewardTable throws.
		List<CrossFightRewardData> list = new List<CrossFightRewardData>(CrossFightRewardTable.Values).FindAll((CrossFightRewardData _rd) => _rd.m_CurrentStage == iStage);
		// Tiers are walked in ascending ID order and m_RankingMin is never consulted.
		list.Sort((CrossFightRewardData _cfrd, CrossFightRewardData _cfrd2) => _cfrd.m_ID.CompareTo(_cfrd2.m_ID));
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			CrossFightRewardData crossFightRewardData = list[i];
			// Example: tiers ID 1 with max 10 and ID 2 with max 50. Rank 30 fails ID 1 and matches
			// ID 2. Rank 80 matches neither and falls through to the line below.
			if (crossFightRewardData.m_RankingMax >= iRank)
			{
				return crossFightRewardData;
			}
		}
		// A rank beyond every tier gets the highest-ID row. A stage with no rows makes count zero
		// and this index -1, which throws.
		return list[count - 1];
	}

	/// <summary>
	/// Same pipeline as the ranking reward reader, with columns ID, kill count and three item
	/// ID/count pairs, keyed by ID.
	/// </summary>
	private IEnumerator ReadServerRewardTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(ServerRewardPath));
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
			ServerRewardTable = new Dictionary<int, ServerReward>();
			for (int i = 0; i < arraySize; i++)
			{
				int index = 0;
				strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
				ServerReward newData = new ServerReward();
				string[] contents = strLines[i + IndexOffSet].Split('\t');
				int id = int.Parse(contents[index++]);
				newData.m_ID = id;
				newData.m_KillNum = int.Parse(contents[index++]);
				newData.m_Item1ID = int.Parse(contents[index++]);
				newData.m_Item1Num = int.Parse(contents[index++]);
				newData.m_Item2ID = int.Parse(contents[index++]);
				newData.m_Item2Num = int.Parse(contents[index++]);
				newData.m_Item3ID = int.Parse(contents[index++]);
				newData.m_Item3Num = int.Parse(contents[index++]);
				ServerRewardTable[id] = newData;
			}
		}
		catch (Exception e)
		{
			Debug.LogError((object)"The ServerReward.txt file could not be read:");
			Debug.LogError((object)e.Message);
		}
	}

	/// <summary>
	/// BossFightTable isn't filled in this file. The lookup uses the same guard as the other keyed
	/// getters: null for an unloaded table, an id of zero or below, or a missing key.
	/// </summary>
	public static BossFight GetBossFightData(int id)
	{
		if (BossFightTable != null && id > 0)
		{
			BossFight data = null;
			if (BossFightTable.TryGetValue(id, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	public static int GetRankingRewardCount()
	{
		// Reports 0 instead of throwing while the table is unloaded.
		return (RankdingRewardTable != null) ? RankdingRewardTable.Count : 0;
	}

	public static RankingReward GetRankdingRewardTableData(int id)
	{
		if (RankdingRewardTable != null && id > 0)
		{
			RankingReward data = null;
			if (RankdingRewardTable.TryGetValue(id, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	public static List<RankingReward> GetRankingRewardList(int weekday)
	{
		if (RankdingRewardTable == null)
		{
			return null;
		}
		// FindAll returns an empty list, never null, when no row has this weekday. The result is
		// sorted ascending by m_RankingMax, so an empty list is returned rather than null.
		List<RankingReward> list = new List<RankingReward>(RankdingRewardTable.Values).FindAll((RankingReward _rr) => _rr.m_Weekday == weekday);
		if (list != null)
		{
			list.Sort((RankingReward rr1, RankingReward rr2) => rr1.m_RankingMax.CompareTo(rr2.m_RankingMax));
			return list;
		}
		return null;
	}

	public static ServerReward GetServerRewardData(int id)
	{
		if (ServerRewardTable != null && id > 0)
		{
			ServerReward data = null;
			if (ServerRewardTable.TryGetValue(id, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Reads 13 positional columns. Columns 1, 3 and 4 are kept as text and the rest are parsed as
	/// ints. Rows are keyed by their m_ID.
	/// </summary>
	private IEnumerator ReadAnabasisTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(AnabasisPath));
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
			AnabasisTable = new Dictionary<int, AnabasisData>();
			for (int i = 0; i < arraySize; i++)
			{
				strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
				AnabasisData newData = new AnabasisData();
				string[] contents = strLines[i + IndexOffSet].Split('\t');
				newData.m_ID = int.Parse(contents[0]);
				newData.m_Note = contents[1];
				newData.m_Name = int.Parse(contents[2]);
				newData.m_Pic = contents[3];
				newData.m_Scene = contents[4];
				newData.m_Box1Drop = int.Parse(contents[5]);
				newData.m_Box2Drop = int.Parse(contents[6]);
				newData.m_Box3Drop = int.Parse(contents[7]);
				newData.m_HPAdd = int.Parse(contents[8]);
				newData.m_PAttackAdd = int.Parse(contents[9]);
				newData.m_MAttackAdd = int.Parse(contents[10]);
				newData.m_PdefAdd = int.Parse(contents[11]);
				newData.m_MdefAdd = int.Parse(contents[12]);
				AnabasisTable[newData.m_ID] = newData;
			}
		}
		catch (Exception e)
		{
			Debug.LogError((object)"The AttributeLvUp .txt file could not be read:");
			Debug.LogError((object)e.Message);
		}
	}

	/// <summary>
	/// Indexes the dictionary with keys 1 through Count. This works only when the table's IDs run
	/// from 1 without gaps: for keys 1, 2 and 4, the step i = 3 throws KeyNotFoundException. An
	/// unloaded table also throws.
	/// </summary>
	public static AnabasisData GetAnabasisData(int Id)
	{
		for (int i = 1; i <= AnabasisTable.Count; i++)
		{
			AnabasisData data = AnabasisTable[i];
			// The key already equals i, so the m_ID check mainly filters null entries.
			if (data != null && data.m_ID == Id)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads seven positional columns, with column 1 as text and the rest as ints, keyed by m_ID.
	/// </summary>
	private IEnumerator ReadBlessingBuffTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(BlessingBuffPath));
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
			BlessingBuffTable = new Dictionary<int, BlessingBuffData>();
			for (int i = 0; i < arraySize; i++)
			{
				strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
				BlessingBuffData newData = new BlessingBuffData();
				string[] contents = strLines[i + IndexOffSet].Split('\t');
				newData.m_ID = int.Parse(contents[0]);
				newData.m_Note = contents[1];
				newData.m_Name = int.Parse(contents[2]);
				newData.m_Describe = int.Parse(contents[3]);
				newData.m_Icon = int.Parse(contents[4]);
				newData.m_BuffID = int.Parse(contents[5]);
				newData.m_Weight = int.Parse(contents[6]);
				BlessingBuffTable[newData.m_ID] = newData;
			}
		}
		catch (Exception e)
		{
			Debug.LogError((object)"The BlessingBuff .txt file could not be read:");
			Debug.LogError((object)e.Message);
		}
	}

	/// <summary>
	/// Shares the 1..Count key walk of GetAnabasisData and needs the same gap-free IDs starting at
	/// 1.
	/// </summary>
	public static BlessingBuffData GetBlessingBuffData(int Id)
	{
		for (int i = 1; i <= BlessingBuffTable.Count; i++)
		{
			BlessingBuffData data = BlessingBuffTable[i];
			if (data != null && data.m_ID == Id)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Rows go into a list in file order. Duplicate IDs are all kept, and there is no keyed access.
	/// </summary>
	private IEnumerator ReadBoxPreviewTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(BoxPreviewPath));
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
			BoxPreviewTable = new List<BoxPreviewData>();
			for (int i = 0; i < arraySize; i++)
			{
				strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
				BoxPreviewData newData = new BoxPreviewData();
				string[] contents = strLines[i + IndexOffSet].Split('\t');
				newData.m_ID = int.Parse(contents[0]);
				newData.m_Note = contents[1];
				newData.m_BoxType = int.Parse(contents[2]);
				newData.m_ItemID = int.Parse(contents[3]);
				newData.m_Quality = int.Parse(contents[4]);
				newData.m_Type = int.Parse(contents[5]);
				BoxPreviewTable.Add(newData);
			}
		}
		catch (Exception e)
		{
			Debug.LogError((object)"The BoxPreview .txt file could not be read:");
			Debug.LogError((object)e.Message);
		}
	}

	/// <summary>
	/// Linear scan where the first row in file order with a matching ID wins. Throws if the list
	/// was never loaded.
	/// </summary>
	public static BoxPreviewData GetBoxPreviewData(int Id)
	{
		for (int i = 0; i < BoxPreviewTable.Count; i++)
		{
			BoxPreviewData data = BoxPreviewTable[i];
			if (data != null && data.m_ID == Id)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads ID, a text note, then seven int columns in order, keyed by m_ID so a later duplicate
	/// overwrites.
	/// </summary>
	private IEnumerator ReadHeroBoxTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(HeroBoxPath));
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
			HeroBoxTable = new Dictionary<int, HeroBoxData>();
			for (int i = 0; i < arraySize; i++)
			{
				int index = 0;
				strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
				HeroBoxData newData = new HeroBoxData();
				string[] contents = strLines[i + IndexOffSet].Split('\t');
				newData.m_ID = int.Parse(contents[index++]);
				newData.m_Note = contents[index++];
				newData.m_BoxName = int.Parse(contents[index++]);
				newData.m_NeedItemID = int.Parse(contents[index++]);
				newData.m_NeedItemNum = int.Parse(contents[index++]);
				newData.m_DiamondsNum = int.Parse(contents[index++]);
				newData.m_FreeType = int.Parse(contents[index++]);
				newData.m_FreeCycle = int.Parse(contents[index++]);
				newData.m_Parameter = int.Parse(contents[index++]);
				HeroBoxTable[newData.m_ID] = newData;
			}
		}
		catch (Exception e)
		{
			Debug.LogError((object)"The HeroBox .txt file could not be read:");
			Debug.LogError((object)e.Message);
		}
	}

	/// <summary>
	/// Returns null for an unloaded table, an Id of zero or below, or a missing key.
	/// </summary>
	public static HeroBoxData GetHeroBoxData(int Id)
	{
		if (HeroBoxTable != null && Id > 0)
		{
			HeroBoxData data = null;
			if (HeroBoxTable.TryGetValue(Id, out data))
			{
				return data;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Reads ID, name, four item ID/count pairs and a required praise count from column 10.
	/// </summary>
	private IEnumerator ReadPraiseTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(PraisePath));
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
			PraiseTable = new Dictionary<int, PraiseData>();
			for (int i = 0; i < arraySize; i++)
			{
				strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
				PraiseData newData = new PraiseData();
				string[] contents = strLines[i + IndexOffSet].Split('\t');
				newData.m_ID = int.Parse(contents[0]);
				newData.m_Name = int.Parse(contents[1]);
				// Pair j sits at columns 2 + 2j and 3 + 2j. For example, j = 0 reads columns 2 and
				// 3, and j = 3 reads columns 8 and 9. The two lists stay the same length and
				// aligned by position.
				for (int j = 0; j < 4; j++)
				{
					int ID = int.Parse(contents[2 + j * 2]);
					newData.m_ItemIDList.Add(ID);
					int num = int.Parse(contents[3 + j * 2]);
					newData.m_ItemNumList.Add(num);
				}
				newData.m_NeedPraiseNum = int.Parse(contents[10]);
				// Keyed by row position rather than m_ID, so lookups must scan for the ID.
				PraiseTable[i] = newData;
			}
		}
		catch (Exception e)
		{
			Debug.LogError((object)"The Praise .txt file could not be read:");
			Debug.LogError((object)e.Message);
		}
	}

	/// <summary>
	/// Walks the row-position keys 0 through Count - 1 and returns the first row whose m_ID
	/// matches. Throws if the table was never loaded.
	/// </summary>
	public static PraiseData GetPraiseData(int Id)
	{
		for (int i = 0; i < PraiseTable.Count; i++)
		{
			PraiseData data = PraiseTable[i];
			if (data != null && data.m_ID == Id)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads ID and then four item ID/count pairs, keyed by row position like the praise table.
	/// </summary>
	private IEnumerator ReadShareTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(SharePath));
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
			ShareTable = new Dictionary<int, ShareData>();
			for (int i = 0; i < arraySize; i++)
			{
				strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
				ShareData newData = new ShareData();
				string[] contents = strLines[i + IndexOffSet].Split('\t');
				newData.m_ID = int.Parse(contents[0]);
				for (int j = 0; j < 4; j++)
				{
					// Pair j sits at columns 1 + 2j and 2 + 2j, so the pairs fill columns 1
					// through 8.
					int ID = int.Parse(contents[1 + j * 2]);
					newData.m_ItemIDList.Add(ID);
					int num = int.Parse(contents[2 + j * 2]);
					newData.m_ItemNumList.Add(num);
				}
				ShareTable[i] = newData;
			}
		}
		catch (Exception e)
		{
			Debug.LogError((object)"The Share.txt file could not be read:");
			Debug.LogError((object)e.Message);
		}
	}

	/// <summary>
	/// Scans row-position keys for a matching m_ID, so the first duplicate in file order wins.
	/// </summary>
	public static ShareData GetShareData(int Id)
	{
		for (int i = 0; i < ShareTable.Count; i++)
		{
			ShareData data = ShareTable[i];
			if (data != null && data.m_ID == Id)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Searches the current player's address book by player id. An ID of 0, an absent list or no
	/// match all give null.
	/// </summary>
	public static ClientDefine.MjlmAddressBookData GetAddressBookData(ulong ID)
	{
		if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData != null && ID > 0)
		{
			for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Count; i++)
			{
				if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData[i].m_nPlayerid == ID)
				{
					return ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Reads ID, a text note, cost and produced item IDs, then three material ID/count pairs, keyed
	/// by row position.
	/// </summary>
	private IEnumerator ReadArtifactFormulaTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(ArtifactFormulaPath));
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
			ArtifactFormulaTable = new Dictionary<int, ArtifactFormulaData>();
			for (int i = 0; i < arraySize; i++)
			{
				strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
				ArtifactFormulaData newData = new ArtifactFormulaData();
				string[] contents = strLines[i + IndexOffSet].Split('\t');
				newData.m_ID = int.Parse(contents[0]);
				newData.m_Note = contents[1];
				newData.m_CostitemID = int.Parse(contents[2]);
				newData.m_ProduceItemID = int.Parse(contents[3]);
				newData.m_MaterialID1 = int.Parse(contents[4]);
				newData.m_MaterialNum1 = int.Parse(contents[5]);
				newData.m_MaterialID2 = int.Parse(contents[6]);
				newData.m_MaterialNum2 = int.Parse(contents[7]);
				newData.m_MaterialID3 = int.Parse(contents[8]);
				newData.m_MaterialNum3 = int.Parse(contents[9]);
				ArtifactFormulaTable[i] = newData;
			}
		}
		catch (Exception e)
		{
			Debug.LogError((object)"The ArtifactFormula.txt file could not be read:");
			Debug.LogError((object)e.Message);
		}
	}

	/// <summary>
	/// Scans row-position keys 0 through Count - 1 for a matching m_ID. Throws if the table was
	/// never loaded.
	/// </summary>
	public static ArtifactFormulaData GetArtifactFormulaData(int Id)
	{
		for (int i = 0; i < ArtifactFormulaTable.Count; i++)
		{
			ArtifactFormulaData data = ArtifactFormulaTable[i];
			if (data != null && data.m_ID == Id)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Linear scan of the current player's cross shop entries, returning the first with a matching
	/// m_nID. Unlike the address book lookup, there is no check on the ID's value.
	/// </summary>
	public static ClientDefine.S_CrossShopData GetCrossShopData(int ID)
	{
		if (ClientDataManager.CurrNewPlayerData.m_AllCrossShopData != null)
		{
			for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData.Count; i++)
			{
				if (ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData[i].m_nID == ID)
				{
					return ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData[i];
				}
			}
		}
		return null;
	}
}
