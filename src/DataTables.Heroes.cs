/*
 * Loads tab-separated hero, shop, skill, attribute, growth, grade, skill-cast and dungeon tables
 * in coroutines and offers static lookups over the dictionaries they fill. Each reader waits for
 * an ABLoader coroutine, splits the text into lines, skips the first IndexOffSet lines and the
 * last split element, and parses fixed column positions into a data object keyed by column 0. The
 * static getters read those shared dictionaries and return null until the matching reader has run.
 * The hero helpers join HeroTable with the player's roles and bag items from
 * ClientDataManager.CurrNewPlayerData: BagHeroData fills m_BagHasRoleItem, and
 * getCanRecruitNewHeroData uses that list to skip activation items already recorded there.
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
	/// Fills HeroBaseAttributeTable with one BaseAttributeData per data row, reading columns 0 and
	/// 2 through 44 in order. The yield comes first, so the table is only built after the loader
	/// coroutine has finished and loadedMyTextAsset is set.
	/// </summary>
	IEnumerator ReadHeroBaseAttributeTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(HeroBaseAttributeTablePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if (txt)
			{
				// Collapsing "\r\n" to "\r" first makes both Windows and lone-"\r" line ends a
				// single split point. A file that uses only "\n" line ends is not split and stays
				// one element.
				string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (null == strLines)
				{
					throw new Exception();
				}
				// With 10 split elements and IndexOffSet of 2, arraySize becomes 8 and then 7, so
				// elements 2 through 8 are parsed and element 9 is skipped. That skipped element
				// is the empty string that follows a trailing line break.
				int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
				// The table is replaced before any row is parsed. If a row throws, the rows parsed
				// before it stay in the new dictionary and the rows after it are dropped. If the
				// asset tests false, the previous table is kept unchanged.
				HeroBaseAttributeTable = new Dictionary<int, BaseAttributeData>();
				for (int i = 0; i < arraySize; ++i)
				{
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					BaseAttributeData S = new BaseAttributeData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');
                    // Column 0 is the key. Column 1 is not read.
                    int iKEY = int.Parse(contents[0]);
					S.m_ID = iKEY;
					S.m_Prefab = contents[2];
					S.m_Name = int.Parse(contents[3]);
					S.m_Desc = int.Parse(contents[4]);
					S.m_HeadIcon = contents[5];
					// Floats use the invariant culture so "1.5" parses the same on every device
					// locale. The int.Parse calls use the current culture.
					S.m_AttackRange = float.Parse(contents[6], CultureInfo.InvariantCulture);
					S.m_PublicCD = float.Parse(contents[7], CultureInfo.InvariantCulture);
					S.m_HurtThreshold = int.Parse(contents[8]);
					S.m_WeaponType = int.Parse(contents[9]);
					S.m_RaceMark = int.Parse(contents[10]);
					S.m_BossMark = int.Parse(contents[11]);
					S.m_DefaultWeapon = int.Parse(contents[12]);
					S.m_DefaultHelmet = int.Parse(contents[13]);
					S.m_DefaultArmor = int.Parse(contents[14]);
					S.m_DefaultCaliga = int.Parse(contents[15]);
					S.m_DefaultRing = int.Parse(contents[16]);
					S.m_DefaultNecklace = int.Parse(contents[17]);
					S.m_SkillGroup = int.Parse(contents[18]);
					S.m_SkillSequence = int.Parse(contents[19]);
					S.m_Health = int.Parse(contents[20]);
					S.m_Armor = int.Parse(contents[21]);
					S.m_PhysicalAttack = int.Parse(contents[22]);
					S.m_MagicAttack = int.Parse(contents[23]);
					S.m_PhysicalDefense = int.Parse(contents[24]);
					S.m_MagicDefense=int.Parse(contents[25]);
					S.m_Crit = int.Parse(contents[26]);
					S.m_Tenacity = int.Parse(contents[27]);
					S.m_HealthGrowth = float.Parse(contents[28], CultureInfo.InvariantCulture);
					S.m_ArmorGrowth = float.Parse(contents[29], CultureInfo.InvariantCulture);
					S.m_PhysicalAttackGrowth=float.Parse(contents[30], CultureInfo.InvariantCulture);
					S.m_MagicAttackGrowth=float.Parse(contents[31], CultureInfo.InvariantCulture);
					S.m_PhysicalDefenseGrowth=float.Parse(contents[32], CultureInfo.InvariantCulture);
					S.m_MagicDefenseGrowth=float.Parse(contents[33], CultureInfo.InvariantCulture);
					S.m_PhysicalAttackDeepen = int.Parse(contents[34]);
					S.m_PhysicalDefenseDeepen = int.Parse(contents[35]);
					S.m_MagicAttackDeepen = int.Parse(contents[36]);
					S.m_MagicDefenseDeepen=int.Parse(contents[37]);
					S.m_CritDamage = int.Parse(contents[38]);
					S.m_EnergySpeed=int.Parse(contents[39]);
					S.m_SkillDamage=int.Parse(contents[40]);
					S.m_Scale = float.Parse(contents[41], CultureInfo.InvariantCulture);
					S.m_AutoSkill = int.Parse(contents[42]);
					S.m_HideWeaponWhenDie = int.Parse(contents[43]);
					S.m_Quality=int.Parse(contents[44]);
					// A repeated key in a later row replaces the earlier row's data rather than
					// throwing.
					if(!HeroBaseAttributeTable.ContainsKey(iKEY))
						HeroBaseAttributeTable.Add(iKEY, S);
					else
						HeroBaseAttributeTable[iKEY]=S;
                }
            }
        }
        catch (Exception e)
		{
			// A failure is only logged. The coroutine still ends normally, so whatever loads next
			// still runs and sees a partly filled or empty table.
			Debug.LogError("The " + "HeroBaseAttribute.txt" + " file could not be read:");
			Debug.LogError(e.Message);
		}
	}

	/// <summary>
	/// Returns null when the table has not been loaded, when Id is zero or negative, or when no row
	/// has that ID.
	/// </summary>
	public static BaseAttributeData GetBaseAttributeData(int Id)
	{
		if (HeroBaseAttributeTable != null && Id > 0)
		{
			BaseAttributeData retData;
			if (HeroBaseAttributeTable.TryGetValue(Id, out retData))
			{
				return retData;
			}
			
			return null;
		}
		return null;
	}

    void RecdAchievementDate()
    {
    }


	/// <summary>
	/// Uses the same null rules as the other getters: an unloaded table, an Id of 0 or less, or an
	/// unknown Id all give null.
	/// </summary>
	public static MissionData GetMissionData(int Id)
	{	
		if (MissionTable != null && Id > 0)
		{
			MissionData retData;
			if(MissionTable.TryGetValue(Id,out retData))
			{
				return retData;
			}
			return null;
		}

		return null;
	}


    /// <summary>
    /// Picks a random mission of the given type by assuming its IDs are contiguous from a fixed
    /// start. For example, type 4 with 5 missions draws 0 to 4 (the int Range excludes the upper
    /// bound) and looks up IDs 30001 to 30005. Types other than 4 and 5 start at 0.
    /// </summary>
    public static MissionData GetMissionDataRandom(int type)
    {
        int num=GetMissionNum(type);

       

        int randomNum =UnityEngine.Random.Range(0,num);
        int startRandom=0;
        if(type==4){
             startRandom=30001;
        }
         if(type==5){
             startRandom=40001;
        }
        

        int ID=randomNum+startRandom;
        return GetMissionData(ID);     
    }

     /// <summary>
     /// Counts missions whose m_MissionType equals type by scanning every value. It gives 0 when
     /// the table is unloaded or type is 0 or less.
     /// </summary>
     public static int GetMissionNum(int type)
    {
        int missionNum=0;
        if (MissionTable != null && type > 0)
        {
            foreach(MissionData missionData in MissionTable.Values)
            {
               
                if(missionData.m_MissionType==type){
                    missionNum++;
                }
            }
        }

          
        return missionNum;
    }

	//从文本件读取活动商店表中数据
	IEnumerator ReadHeroShopTable()
	{
		// Builds HeroShopTable keyed by page ID. Each row holds a page name, a hero count, and
		// that many four-column hero entries.
		ABLoader textLoader = new ABLoader();
		
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(HeroShopTablePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if (txt)
			{
				string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (null == strLines)
				{
					throw new Exception();
				}
				int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
				HeroShopTable = new Dictionary<int, HeroShopData>();
				for (int i = 0; i < arraySize; ++i)
				{
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					HeroShopData H = new HeroShopData();
					
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					
					int ikey = int.Parse(contents[0]);
					H.m_pageId = ikey;
					H.m_name = int.Parse(contents[2]);
					H.m_heroNumInPage = int.Parse(contents[3]);

					// m_heroNumInPage decides how many entry groups are read, so the row must have
					// at least 4 + 4 × count columns or parsing throws.
					for (int index = 0; index < (int)H.m_heroNumInPage; index++)
					{
						// Entry index 2 reads hero ID, level, gold price and diamond price from
						// columns 12, 13, 14 and 15.
						int actorIndex = 4 + 4 * index;
						
                        HeroInfo heroInfo = new HeroInfo();
						heroInfo.heroId = int.Parse(contents[actorIndex]);
						heroInfo.level = int.Parse(contents[actorIndex + 1]);
						heroInfo.goldPrice = int.Parse(contents[actorIndex + 2]);
						heroInfo.diamondPrice = int.Parse(contents[actorIndex + 3]);

						// An entry with hero ID 0 or less still uses up its four columns but is
						// not added, so m_heroInfoList can be shorter than m_heroNumInPage.
						if ((int)heroInfo.heroId > 0)
						{
							H.m_heroInfoList.Add(heroInfo);
						}
					}
	
					if(!HeroShopTable.ContainsKey(ikey))
						HeroShopTable.Add(ikey, H);
					else
						HeroShopTable[ikey]=H;
                }
            }
        }
        catch (Exception e)
		{
			Debug.LogError("The " + "HeroShop.txt" + " file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// Returns null for an unloaded table, an Id of 0 or less, or an unknown page.
	/// </summary>
	public static HeroShopData GetHeroShopData(int Id)
	{
		if (HeroShopTable != null && Id > 0)
		{
			HeroShopData retData;
			if (HeroShopTable.TryGetValue(Id, out retData))
			{
				return retData;
			}
			
			return null;
		}
		
		return null;
	}
	

	//从文本件读取活动技能组数据
	IEnumerator ReadHeroSkillGroupTable()
	{
		// Builds HeroSkillGroupTable keyed by skill group ID from column 0. Columns 1 through 3
		// hold the main skill, its level limit and its point cost.
		ABLoader textLoader = new ABLoader();
		
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(HeroSkillGroupTablePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if (txt)
			{
				string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (null == strLines)
				{
					throw new Exception();
				}
				int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
				HeroSkillGroupTable = new Dictionary<int, HeroSkillGroupData>();
				for (int i = 0; i < arraySize; ++i)
				{
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					HeroSkillGroupData H = new HeroSkillGroupData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					int ikey = int.Parse(contents[0]);
					H.m_SKillGroupID = int.Parse(contents[0]);
					H.m_MainSkillID = int.Parse(contents[1]);
					H.m_MainLeveLimited = int.Parse(contents[2]);
					H.m_MainCostPoint = int.Parse(contents[3]);
					H.m_AttackSkillID1 = int.Parse(contents[4]);
					// The two attack skills go first into m_SkillIDList, ahead of the six
					// upgradable skills added below. So the list holds 8 IDs while the level and
					// cost lists hold 6.
					H.m_SkillIDList.Add(H.m_AttackSkillID1);
					H.m_AttackSkillID2 = int.Parse(contents[5]);
					H.m_SkillIDList.Add(H.m_AttackSkillID2);

                    // Columns 6 to 23 are six triples of skill ID, level limit and cost. For
                    // example, triple 2 reads columns 12, 13 and 14. Entry k of m_LevelLimitedList
                    // and m_CostPointList belongs to entry k + 2 of m_SkillIDList.
                    for (int index = 0; index < 6; ++index)
					{
						H.m_SkillIDList.Add(int.Parse(contents[index*3+6]));
					}
					for (int index = 0; index < 6; ++index)
					{
						H.m_LevelLimitedList.Add(int.Parse(contents[index*3+7]));
					}
					for (int index = 0; index < 6; ++index)
					{
						H.m_CostPointList.Add(int.Parse(contents[index*3+8]));
					}
					if(!HeroSkillGroupTable.ContainsKey(ikey))
						HeroSkillGroupTable.Add(ikey, H);
					else
						HeroSkillGroupTable[ikey]=H;
                }
            }
        }
        catch (Exception e)
		{
			Debug.LogError("The " + "HeroSkillGroup.txt" + " file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// Returns null for an unloaded table, a groupId of 0 or less, or an unknown group.
	/// </summary>
	public static HeroSkillGroupData GetHeroSkillGroupData(int groupId)
	{
		if (HeroSkillGroupTable != null && groupId > 0)
		{
			HeroSkillGroupData retData;
			if (HeroSkillGroupTable.TryGetValue(groupId, out retData))
			{
				return retData;
			}
			
			return null;
		}
		
		return null;
	}
	
	//从文本件读取属性枚举表中数据
	IEnumerator ReadAttrEnumTable()
	{
		// Builds AttrEnumTable keyed by the enum value in column 0. Column 2 holds the explanation
		// ID and column 3 the fight-value parameter.
		ABLoader textLoader = new ABLoader();
		
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(AttrEnumTablePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if (txt)
			{
				string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (null == strLines)
				{
					throw new Exception();
				}
				int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
				AttrEnumTable = new Dictionary<int, AttrEnumData>();
				for (int i = 0; i < arraySize; ++i)
				{
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					AttrEnumData A = new AttrEnumData();
					
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					int k = int.Parse(contents[0]);
					A.m_Enum = int.Parse(contents[0]);
					A.m_EnumExplain = int.Parse(contents[2]);
					A.m_FightValueParam = int.Parse(contents[3]);

					if(!AttrEnumTable.ContainsKey(k))
						AttrEnumTable.Add(k, A);
					else
						AttrEnumTable[k]=A;
                }
            }
        }
        catch (Exception e)
		{
			Debug.LogError("The " + "AttrEnum.txt" + " file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// Unlike the other getters, this one accepts 0 as a valid key and rejects only negative
	/// values.
	/// </summary>
	public static AttrEnumData GetAttrEnumData(int enumId)
	{        
		if (AttrEnumTable != null && enumId >= 0)
		{
			AttrEnumData retData;
			if (AttrEnumTable.TryGetValue(enumId, out retData))
			{
				return retData;
			}
			
			return null;
		}
		
		return null;
	}
	
	//从文本件读取策划角色表中数据
	IEnumerator ReadHeroTable()
	{
		// Builds HeroTable keyed by hero ID. Each row holds an activation item and count, unlock
		// limits for team level, instance and VIP level, three show-enemy IDs and four float
		// attack and defence values.
		ABLoader textLoader = new ABLoader();
		
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(HeroTablePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if (txt)
			{
				string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (null == strLines)
				{
					throw new Exception();
				}
				int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
				HeroTable = new Dictionary<int, HeroData>();
				for (int i = 0; i < arraySize; ++i)
				{
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					HeroData HD = new HeroData();
					
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					
					int iD = int.Parse(contents[0]);
					HD.m_ID = iD;
					HD.m_Default = int.Parse(contents[1]);
					HD.m_Explain = int.Parse(contents[2]);
					HD.m_ActiveItem = int.Parse(contents[3]);
					HD.m_ActiveItemNum = int.Parse(contents[4]);
					HD.m_TeamLvLimited = int.Parse(contents[5]);
					HD.m_InstanceIDLimited = int.Parse(contents[6]);
					HD.m_VipLevelLimited = int.Parse(contents[7]);
					// Columns 8, 9 and 10 are always added, including zero values, so
					// m_ShowEnemyList has exactly three entries.
					for (int j = 0; j < 3; ++j)
					{
						HD.m_ShowEnemyList.Add(int.Parse(contents[8+j]));
					}
					HD.m_ShowType = int.Parse(contents[11]);
					HD.m_PhyAttack = float.Parse(contents[12], CultureInfo.InvariantCulture);
					HD.m_MagicAttack = float.Parse(contents[13], CultureInfo.InvariantCulture);
					HD.m_PhyDefence = float.Parse(contents[14], CultureInfo.InvariantCulture);
					HD.m_MagicDefence = float.Parse(contents[15], CultureInfo.InvariantCulture);

					if(!HeroTable.ContainsKey(iD))
						HeroTable.Add(iD, HD);
					else
						HeroTable[iD]=HD;		
                }
            }
        }
        catch (Exception e)
		{
			Debug.LogError("The " + "Hero.txt" + " file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// Returns null for an unloaded table, an ID of 0 or less, or an unknown hero.
	/// </summary>
	public static HeroData GetHeroData(int ID)
	{
		if (HeroTable != null && ID > 0)
		{
			HeroData retData;
			if (HeroTable.TryGetValue(ID, out retData))
			{
				return retData;
			}
			
			return null;
		}
		return null;
	}
	
	/// <summary>
	/// Returns the key of the first hero, in dictionary enumeration order, whose activation item
	/// matches. It returns 0 when none matches or the table is unloaded.
	/// </summary>
	public static int GetHeroID(int ActiveItemID)
	{
		if (HeroTable != null)
		{
			foreach(var v in HeroTable)
			{
				HeroData Hero = v.Value;
				if(Hero.m_ActiveItem == ActiveItemID)
				{
					return v.Key;
				}
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Requires HeroTable to be loaded and dataList to be non-null. The list is emptied and then
	/// refilled with every hero.
	/// </summary>
	public static void GetAllHeroDataList( ref List<HeroData> dataList )
	{
		dataList.Clear();
		dataList.AddRange(HeroTable.Values);
	}

	/// <summary>
	/// Orders heroes so the unlocked ones come first and the rest are appended after them. Nothing
	/// is removed, except that an unloaded table or a teamLevel of 0 or less leaves the list empty.
	/// </summary>
	public static void GetAvailableHeroDataList( int teamLevel, ref List<HeroData> dataList )
	{
		List<HeroData> list = new List<HeroData>();

		dataList.Clear();
		if( HeroTable != null && teamLevel > 0 )
		{
			List<HeroData> tempDataList = (new List<HeroData>(HeroTable.Values));
			for( int i = 0; i < tempDataList.Count; ++i )
			{
				// A hero is unlocked if its team-level limit is positive and reached, or its
				// instance limit is positive and that instance is passed. A hero with both limits
				// at 0 counts as locked. For example, a limit of 10 at team level 12 is unlocked.
				if( (tempDataList[i].m_TeamLvLimited > 0 && (teamLevel >= tempDataList[i].m_TeamLvLimited)) ||
			   	(tempDataList[i].m_InstanceIDLimited > 0 && ClientDataManager.CurrNewPlayerData.IsInstancePass( tempDataList[i].m_InstanceIDLimited )) )
				{
					dataList.Add( tempDataList[i] );
				}
				else
				{
                    list.Add(tempDataList[i]);
				}
			}
		}
		dataList.AddRange(list);
	}

	//背包中打开角色
	public static void BagHeroData()
	{
		// Rebuilds m_BagHasRoleItem with every unowned hero whose activation item is in bag
		// category 1 in at least the needed amount. It records the main city position first when a
		// main city scene is active.
		if (MainCityScene.Active)
		{				
			MainCityScene.Active.MarkLastPosition();				
		}
		List<HeroData> hasNeedItemHero = new List<HeroData>();
		List<ClientDefine.S_Role> playerRoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        if (playerRoleList == null)
            return;
		if (HeroTable == null)
			return;
		var SortHero = new List<HeroData> (HeroTable.Values);			
		for(int i = 0; i < SortHero.Count;i++)
		{
			//玩家是否已经有了该角色
			bool isHaveHero = false;
			for(int j = 0; j < playerRoleList.Count;j++)
			{
				// A hero is owned when any role's m_tableID, cast to int, equals the hero's m_ID.
				if(SortHero[i].m_ID == (int)playerRoleList[j].m_tableID)
				{
					isHaveHero = true;
					break;
				}
			}
			if(isHaveHero)
				continue;
            // A null item map skips every remaining unowned hero, so the result is empty.
            if (ClientDataManager.CurrNewPlayerData.m_sItemMap == null)
                continue;
			//-- 还未拥有角色，查询是否有激活角色的道具
			if(ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(1))
			{
				// A hero is added once for each matching item entry in category 1 with a count of
				// at least m_ActiveItemNum.
				foreach(var item in ClientDataManager.CurrNewPlayerData.m_sItemMap[1].m_itemMapType)
				{
					var tempItemData = item.Value;
					if(tempItemData == null)
						continue;
					if(SortHero[i].m_ActiveItem == tempItemData.m_data.m_ID&& SortHero[i].m_ActiveItemNum <= tempItemData.m_num)
					{
						//背包中已经有对应物品了
						hasNeedItemHero.Add(SortHero[i]);
					}
				}			
			}
			else
			{
				// Leaving the loop when category 1 is missing gives the same result as checking
				// every hero, because no later hero could find an item either.
				break;
			}		
		}
        // Clearing the old list before replacing it also empties it for any other code still
        // holding that same reference.
        if (ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem != null)
            ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem.Clear();
        ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem = hasNeedItemHero;
    }

	//跟新是否有可招募英雄
	public static HeroData getCanRecruitNewHeroData()
	{
		// Returns the first unowned hero whose activation item is in category 1 in sufficient
		// amount, skipping items already matched by a hero in m_BagHasRoleItem. It expects
		// HeroTable, the role list and the item map to be non-null.
		List<ClientDefine.S_Role> playerRoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
		var SortHero = new List<HeroData> (HeroTable.Values);	
		for (int i = 0; i < SortHero.Count; i++) 
		{
			//玩家是否已经有了该角色
			bool isHaveHero = false;
			for(int j = 0; j < playerRoleList.Count;j++)
			{
				if(SortHero[i].m_ID == (int)playerRoleList[j].m_tableID)
				{
					isHaveHero = true;
					break;
				}
			}
			if(isHaveHero)
				continue;
			//-- 还未拥有角色，查询是否有激活角色的道具
			if(ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(1))
			{
				foreach(var item in ClientDataManager.CurrNewPlayerData.m_sItemMap[1].m_itemMapType)
				{
					var tempItemData = item.Value;
					if(tempItemData == null)
						continue;

					bool isNeedRecruitHero = false;
					// A missing list is replaced with an empty one, so every item counts as not
					// yet recorded.
					if( ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem == null )
					{
						ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem = new List<HeroData>();
					}
					// An item counts as already recorded when any hero in m_BagHasRoleItem uses it
					// as its activation item, whichever hero that is.
					for (int index = 0; index < ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem.Count; ++index) 
					{
						if (ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem [index].m_ActiveItem == tempItemData.m_data.m_ID) 
						{
							isNeedRecruitHero = true;
							break;
						}
					}

					// The loop order decides which hero is returned. When none qualifies, the
					// search falls through and returns null.
					if(SortHero[i].m_ActiveItem == tempItemData.m_data.m_ID && !isNeedRecruitHero && SortHero[i].m_ActiveItemNum <= tempItemData.m_num)
					{
						//背包中已经有对应物品了,找到第一个招募
						return SortHero[i];
					}
				}			
			}
		}
        return null;
	}

	/// <summary>
	/// Builds HeroGrowthTable keyed by m_ID from column 0. Columns 2 through 9 hold the activation
	/// item and count, four float stat values, and the item and amount the hero converts into.
	/// </summary>
	IEnumerator ReadHeroGrowthTable()
	{
		ABLoader textLoader = new ABLoader();
		
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(HeroGrowthPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if (txt)
			{
				string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (null == strLines)
				{
					throw new Exception();
				}
				int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
				HeroGrowthTable = new Dictionary<int, HeroGrowthData>();
				for (int i = 0; i < arraySize; ++i)
				{
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);

					HeroGrowthData growthData = new HeroGrowthData();


					string[] contents = strLines[i + IndexOffSet].Split('\t');

					// The key is read from the parsed object. Column 1 is not read.
					growthData.m_ID = int.Parse(contents[0]);
					//激活角色物品ID
                    growthData.m_ActiveItemID = int.Parse(contents[2]);
					//激活角色物品对应的数量
					growthData.m_ActiveItemNum = int.Parse(contents[3]);
					//物攻
					growthData.m_PhyAttack = float.Parse(contents[4], CultureInfo.InvariantCulture);
					//魔攻
					growthData.m_MagicAttack = float.Parse(contents[5], CultureInfo.InvariantCulture);
					//物防
					growthData.m_PhyDefence = float.Parse(contents[6], CultureInfo.InvariantCulture);
					//魔防
					growthData.m_MagicDefence = float.Parse(contents[7], CultureInfo.InvariantCulture);
					//转化成的物品ID
					growthData.m_DecomposeItem = int.Parse(contents[8]);
					//转化成的物品数量
					growthData.m_ItemNum = int.Parse(contents[9]);

					if(!HeroGrowthTable.ContainsKey(growthData.m_ID))
						HeroGrowthTable.Add(growthData.m_ID, growthData);
					else
						HeroGrowthTable[growthData.m_ID]=growthData;
                }
            }
        }
        catch (Exception e)
		{
			Debug.LogError("The " + "HeroGrowth.txt" + " file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	public static HeroGrowthData GetHeroGrowthData(int Id)
	{
        if (HeroGrowthTable != null && Id > 0)
		{
			HeroGrowthData retData;
          
			if (HeroGrowthTable.TryGetValue(Id, out retData))
			{
				return retData;
			}
            
			return null;
		}
		return null;
	}

	/// <summary>
	/// Builds HeroGradeTable from rows that each describe one grade, with a level limit, unlocked
	/// skill, stat additions, gold cost and item costs.
	/// </summary>
	IEnumerator ReadHeroGradeTable()
	{
		ABLoader textLoader = new ABLoader();
		
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(HeroGradePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if (txt)
			{
				string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (null == strLines)
				{
					throw new Exception();
				}
				int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
				HeroGradeTable = new Dictionary<int, HeroGradeData>();
				for (int i = 0; i < arraySize; ++i)
				{
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					
					HeroGradeData gradeData = new HeroGradeData();
					
					string[] contents = strLines[i + IndexOffSet].Split('\t');

					// Rows are keyed by m_HeroID alone, so when a hero has several grade rows only
					// the last one stays in the table.
					gradeData.m_HeroID = int.Parse(contents[0]);
					//阶位
					gradeData.m_Grade = int.Parse(contents[2]);
					//等级限制
					gradeData.m_Levellimit = int.Parse(contents[3]);
					//开启技能ID
					gradeData.m_OpenSkillID = int.Parse(contents[4]);
					//生命
					gradeData.m_LifeAdd = int.Parse(contents[5]);
					//攻击
					gradeData.m_AttackAdd = int.Parse(contents[6]);
					//物防
					gradeData.m_PDefense = int.Parse(contents[7]);
					//魔防
					gradeData.m_MDefense = int.Parse(contents[8]);
					//金币
					gradeData.m_NeedGold = int.Parse(contents[9]);
					gradeData.m_ItemID.Clear();
					gradeData.m_ItemNum.Clear();
					// Columns 10 to 21 form six item ID and count pairs: even columns are IDs and
					// odd columns are counts, for example columns 10 and 11 and then 12 and 13.
					// This keeps both lists at six entries with matching indexes.
					for(int j = 10;j <=21;j++)
					{
						if(j%2 == 0)
							gradeData.m_ItemID.Add(int.Parse(contents[j]));
						else
							gradeData.m_ItemNum.Add(int.Parse(contents[j]));
					}	

					// A later row with the same hero ID replaces the earlier grade.
					if(!HeroGradeTable.ContainsKey(gradeData.m_HeroID))
						HeroGradeTable.Add(gradeData.m_HeroID, gradeData);
					else
						HeroGradeTable[gradeData.m_HeroID]=gradeData;
                }
            }
        }
        catch (Exception e)
		{
			Debug.LogError("The " + "HeroGrade.txt" + " file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	public static HeroGradeData GetHeroGradeData(int Id)
	{
        if (HeroGradeTable != null && Id > 0)
		{
			HeroGradeData retData;
			if (HeroGradeTable.TryGetValue(Id, out retData))
			{
				return retData;
			}
			
			return null;
		}
		return null;
	}

	//从文本件读取策划表HeroSkillCast中角色技能数据
	IEnumerator ReadHeroSkillCastTable()
	{
		// Builds HeroSkillCastTable keyed by hero ID. Columns 1 to 3 are pre-battle skills and
		// columns 4 to 18 are battle skills, stored as ObscuredInt values.
		ABLoader textLoader = new ABLoader();
		
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(HeroSkillCastTablePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if (txt)
			{
				string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (null == strLines)
				{
					throw new Exception();
				}
				int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
				HeroSkillCastTable = new Dictionary<int, HeroSkillCastData>();
				for (int i = 0; i < arraySize; ++i)
				{
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					
					HeroSkillCastData H = new HeroSkillCastData();
					
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					
					int kid = int.Parse(contents[0]);
                    H.m_HeroId = kid;
					for (int j = 0; j < 3; ++j)
					{
						// IDs of 0 or less are empty slots and are left out, so the list keeps
						// only the filled slots in column order.
						ObscuredInt preSkillID = int.Parse(contents[1 + j]);
						if ((int)preSkillID > 0)
						{
							H.m_PreSkillList.Add(preSkillID);
						}
					}
					// Up to fifteen battle skills are read, with the same rule that non-positive
					// IDs are skipped.
					for (int j = 0; j < 15; ++j)
					{
                        ObscuredInt battleSkillID = int.Parse(contents[4 + j]);
						if ((int)battleSkillID > 0)
						{
							H.m_BattleSkillList.Add(battleSkillID);
						}
					}					
					if(!HeroSkillCastTable.ContainsKey(kid))
						HeroSkillCastTable.Add(kid, H);
					else
						HeroSkillCastTable[kid]=H;
                }
            }
        }
        catch (Exception e)
		{
			Debug.LogError("The " + "HeroSkillCast.txt" + " file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// The parameter is a hero ID key. The method returns null for an unloaded table, a value of 0
	/// or less, or an unknown hero.
	/// </summary>
	public static HeroSkillCastData GetHeroSkillCastData(int pageId)
	{
		if (HeroSkillCastTable != null && pageId > 0)
		{
			HeroSkillCastData retData;
			if (HeroSkillCastTable.TryGetValue(pageId, out retData))
			{
				return retData;
			}
			
			return null;
		}
		
		return null;
	}


    //从文本件读取副本数据
    IEnumerator ReadDungeonsTable()
    {
        // Builds DungeonsTable keyed by dungeon ID. Each row holds type, name, scene, camera and
        // entry type, a variable block of enemy groups, and fixed columns for items, rewards,
        // stamina cost, battle type and values.
        ABLoader textLoader = new ABLoader();

        yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(DungeonsTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;

        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (null == strLines)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                DungeonsTable = new Dictionary<int, DungeonsData>();
                for (int i = 0; i < arraySize; ++i)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    DungeonsData A = new DungeonsData();

                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    int ikey = int.Parse(contents[0]);
                    A.m_ID = ikey;
                    A.m_Type = int.Parse(contents[2]);
                    A.m_Name = int.Parse(contents[3]);
                    A.m_Scene = contents[4];
                    A.m_CameraType = int.Parse(contents[5]);
                    A.m_EnterType = int.Parse(contents[6]);
                    A.m_GroupCount= int.Parse(contents[7]);

                    // Group i reads an enemy group ID from column 8 + 2i and its appear type from
                    // the next column. For example, a count of 3 reads columns 8 through 13.
                    for (int index = 0; index < (int)A.m_GroupCount; index++)
                    {
                        int indexGroup = 8 + index*2;
                        A.m_EnemyGroupList.Add(int.Parse(contents[indexGroup]));
                        A.m_AppearTypeList.Add(int.Parse(contents[indexGroup+1]));
                    }

                    // Item IDs always come from columns 28 to 31 whatever the group count, so
                    // groups that fit before them occupy at most columns 8 to 27, which is ten
                    // groups.
                    for (int index = 28; index < 32; index++)
                    {
                        A.m_ItemIDList.Add(int.Parse(contents[index])); 
                    }
                      
                    // Columns 32 to 37 are fixed single values and are read after the item
                    // columns.
                    A.m_TeamExp= int.Parse(contents[32]);
                    A.m_RoleExp= int.Parse(contents[33]);
                    A.m_AchievePoint= int.Parse(contents[34]);
                    A.m_SkillPoint= int.Parse(contents[35]);
                    A.m_ConsumeStrength= int.Parse(contents[36]);
                    A.m_BattleType = int.Parse(contents[37]);

                    // Columns 38 to 42 give exactly five entries in m_ValueList.
                    for (int index = 38; index < 43; index++)
                    {
                        A.m_ValueList.Add(int.Parse(contents[index]));
                    }

                    if (!DungeonsTable.ContainsKey(ikey))
                        DungeonsTable.Add(ikey, A);
                    else
                        DungeonsTable[ikey] = A;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The " + "Dungeon.txt" + " file could not be read:");
            Debug.LogError(e.Message);
        }
    }

   
}
