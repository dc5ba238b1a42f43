/*
 * Loads tab-separated text tables into static lists and dictionaries of the partial DataTables
 * class, and offers static lookups over them: VIP levels, merchandise, trials, goblin waves, guild
 * upgrades, icons, challenges, skills and bounty tasks, suits and tower floors. Each Read
 * coroutine waits for an ABLoader to fetch its asset, splits the text into rows, skips the
 * IndexOffSet header rows and the trailing empty row, reads fixed columns by position and stores
 * one record per row. The lookups return null, or 0 for role levels, when the table has not been
 * built, the ID is outside the accepted range or the key is absent, so callers must handle that
 * before loading finishes. The two guild donate and shop lookups scan the current player's data in
 * ClientDataManager instead of a loaded table. Parse errors are caught and logged, and the rows
 * stored before the bad one are kept.
 */
using static Utility;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

public partial class DataTables 
{
    /// <summary>
    /// Returns the value stored for a role level. It returns 0 both when RoleLevelTable is not
    /// built yet, with no log, and when the level is absent, with an error log, so a caller cannot
    /// tell a missing level from a stored 0.
    /// </summary>
    public static int GetRoleLevelData(int level)
    {
        if (RoleLevelTable == null)
            return 0;
        if (!RoleLevelTable.ContainsKey(level))
        {
            Debug.LogError("RoleLevel.txt error level = " + level);
            return 0;
        }
        return RoleLevelTable[level];
    }
    
    #region VIP
    /// <summary>
    /// Rebuilds VipInfo.VipLevels as a list in file order. A list index matches a level only if the
    /// file lists levels in order from its first row, because the level field is read but never
    /// used for placement.
    /// </summary>
    IEnumerator ReadVIPLevelTable()
    {
        ABLoader textLoader = new ABLoader();
        // Yielding on the loader's coroutine makes the code wait until loadTable has finished, so
        // loadedMyTextAsset is set before it is read below.
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(VIPLevelPath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            // When the asset tests false, nothing is replaced and the VIP list from an earlier
            // load, if any, stays in use.
            if (txt)
            {
                // Folding "\r\n" into "\r" before splitting lets files with either Windows or old
                // Mac line endings split the same way. For example, "h\r\nh\r\n5\t...\r\n" becomes
                // three pieces: "h", "h" and the data row, followed by a trailing empty string.
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                // With IndexOffSet of 2 and five split pieces (two headers, two data rows, one
                // trailing empty), arraySize is 5 - 2 = 3 here and then 2 after the decrement, so
                // rows 2 and 3 are parsed.
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                // A fresh list is assigned before any row is parsed. If a later row throws,
                // VipLevels holds only the rows read before it, not the previous full table.
                VipInfo.VipLevels = new List<VipInfo.VIPLevel>(arraySize + 1);

                // Data row i is at strLines[i + IndexOffSet], so the loop never reads the header
                // rows.
                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    // An empty cell produces an empty string here, and int.Parse then throws a
                    // FormatException. The catch below turns that into a log entry and stops the
                    // loop.
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    VipInfo.VIPLevel level = new VipInfo.VIPLevel();
                    // Columns 0 to 14 are read by fixed position, so inserting or reordering a
                    // column in the file shifts every value after it.
                    level.level = int.Parse(contents[0]);
                    level.diamondNeeded = int.Parse(contents[1]);
                    level.buyStaminaLimit = int.Parse(contents[2]);
                    level.shopRefreshLimit = int.Parse(contents[3]);
                    level.buyGoldLimit = int.Parse(contents[4]);
                    level.buyPVPLimit = int.Parse(contents[5]);
                    level.mineChallengeLimit = int.Parse(contents[6]);
                    level.mineRefreshLimit = int.Parse(contents[7]);
                    level.discoveryRefreshLimit = int.Parse(contents[8]);
                    level.discoveryStaminaLimit = int.Parse(contents[9]);
                    level.buyDiscoveryStaminaLimit = int.Parse(contents[10]);
                    level.resetDungeonLimit = int.Parse(contents[11]);

                    level.buyTrialLimit = int.Parse(contents[12]);
                    level.buyBossFight = int.Parse(contents[13]);
                    level.buyCrossFight = int.Parse(contents[14]);

                    // There are five gift pairs, one ID and one count each: j = 0 reads columns 15
                    // and 16, and j = 4 reads 23 and 24. Each pair is added to both lists
                    // together, so giftIDList[k] and giftCountList[k] always describe the same
                    // gift.
                    for (int j = 0; j < 5; j++)
                    {
                        level.giftIDList.Add(int.Parse(contents[15 + j * 2]));
                        level.giftCountList.Add(int.Parse(contents[16 + j * 2]));
                    }

                    // Eight description text IDs come from columns 25 to 32, so every row needs at
                    // least 33 columns. A shorter row raises IndexOutOfRangeException, which ends
                    // parsing at that row.
                    for (int j = 0; j < 8; j++)
                    {
                        level.descriptionTextIDs.Add(int.Parse(contents[25 + j]));
                    }

                    // Rows are appended in file order, and a duplicate level simply adds a second
                    // entry.
                    VipInfo.VipLevels.Add(level);
                }
            }
        }
        catch (Exception e)
        {
            // Any exception from any row lands here, so the rows after a bad one are never read.
            // The log includes the stack trace.
            Debug.LogError("The VIPLevelPath.txt file could not be read:");
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }
    #endregion

    #region Merchandise table
    /// <summary>
    /// Fills ChargeInfo.merchandiseInfoList from the merchandise file. Unlike the other loaders, it
    /// clears and refills the existing list instead of assigning a new one, so any code holding a
    /// reference to that list sees the new contents.
    /// </summary>
    IEnumerator ReadMerchandiseTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(merchandiseTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                // The list is emptied only after the asset has loaded. A parse error part way
                // through leaves just the items read so far.
                ChargeInfo.merchandiseInfoList.Clear();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    ChargeInfo.Merchandise merchandise = new ChargeInfo.Merchandise();
                    // The ID stays a string, and column 1 is skipped.
                    merchandise.ID = contents[0];
                    merchandise.descriptionStringID = int.Parse(contents[2]);
                    merchandise.iconName = contents[3];
                    // Any nonzero value in column 4 maps to enum value 1, and only 0 maps to value
                    // 0. For example, 0 becomes 0, while 2 and -1 both become 1.
                    merchandise.type = (ChargeInfo.Merchandise.Type)(int.Parse(contents[4]) == 0 ? 0 : 1);
                    merchandise.Price = int.Parse(contents[5]);
                    merchandise.diamonds = int.Parse(contents[6]);
                    // Columns 7 and 8 have two meanings. For the Diamonds type they are the first
                    // and normal bonus percentages. For any other type they are the expiration
                    // length and the diamonds per day.
                    if(merchandise.type == ChargeInfo.Merchandise.Type.Diamonds)
                    {
                        merchandise.firstBonusPercentage = int.Parse(contents[7]);
                        merchandise.normalBonusPercentage = int.Parse(contents[8]);
                    }
                    else
                    {
                        merchandise.expirationLength = int.Parse(contents[7]);
                        merchandise.diamondsPerDay = int.Parse(contents[8]);
                    }
                    // Columns 9 to 11 are skipped, and vipExp is read from column 12, so each row
                    // needs at least 13 columns.
                    merchandise.vipExp = int.Parse(contents[12]);
                    ChargeInfo.merchandiseInfoList.Add(merchandise);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The merchandiseTablePath.txt file could not be read:");
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }
    #endregion
    #region DelayFight
    /// <summary>
    /// Builds TrialTable keyed by the trial row's own ID. A new dictionary replaces the old one
    /// before parsing, so a failed row leaves a partly filled table.
    /// </summary>
    IEnumerator ReadTrialTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(TrialTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                TrialTable = new Dictionary<int, TrialData>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    TrialData trialData = new TrialData();
                    // Column 1 is skipped, and m_TrialID is read from column 2 as a value separate
                    // from the dictionary key m_ID.
                    trialData.m_ID = int.Parse(contents[0]);
                    trialData.m_TrialID = int.Parse(contents[2]);
                    trialData.m_TiliCost = int.Parse(contents[3]);
                    trialData.m_Name = int.Parse(contents[4]);
                    trialData.m_SuggestedFormation = int.Parse(contents[5]);
                    trialData.m_Pic = contents[6];
                    trialData.m_TimesLimit = int.Parse(contents[7]);
                    trialData.m_Difficulty = int.Parse(contents[8]);
                    trialData.m_LevelLimit = int.Parse(contents[9]);
                    trialData.m_Type = int.Parse(contents[10]);
                    trialData.m_StartDesc = int.Parse(contents[11]);
                    trialData.m_StartMonth = int.Parse(contents[12]);
                    trialData.m_StartDay = int.Parse(contents[13]);
                    trialData.m_EndMonth = int.Parse(contents[14]);
                    trialData.m_EndDay = int.Parse(contents[15]);
                    // The available-weekday column is stored as raw text and is not parsed here.
                    trialData.m_AvailableWeekday = contents[16];
                    trialData.m_ShowBeforeStart = int.Parse(contents[17]);
                    trialData.m_DungeonID = int.Parse(contents[18]);
                    trialData.m_DropID = int.Parse(contents[19]);

                    // Five drop items to show come from columns 20 to 24, so each trial row needs
                    // at least 25 columns.
                    for (int j = 0; j < 5; j++)
                        trialData.m_ShowDropItemList.Add(int.Parse(contents[20 + j]));
                    // The indexer assignment means that a repeated ID keeps only its last row.
                    TrialTable[trialData.m_ID] = trialData;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The Trial.txt file could not be read:");
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }

    /// <summary>
    /// Only positive IDs are looked up. An ID of 0 or below, an unbuilt table or an unknown ID all
    /// give null.
    /// </summary>
    public static TrialData GetTrialData(int id)
    {
        if (TrialTable != null && id > 0)
        {
            TrialData trialData;
            if (TrialTable.TryGetValue(id, out trialData))
                return trialData;
            else
                return null;
        }
        return null;
    }
    #endregion

    #region KillGoblin
    /// <summary>
    /// Groups goblin rows by m_ID / 1000 into lists, so one key holds every row of a thousand-block
    /// of IDs, in file order.
    /// </summary>
    IEnumerator ReadKillGoblinTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(KillGoblinTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                KillGoblinTable = new Dictionary<int, List<KillGoblinData>>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    KillGoblinData killGoblinData = new KillGoblinData();
                    killGoblinData.m_ID = int.Parse(contents[0]);
                    // Integer division drops the last three digits: ID 3005 and ID 3999 both go to
                    // key 3, and ID 4000 goes to key 4. The list for a key is created on its first
                    // row.
                    if (!KillGoblinTable.ContainsKey(killGoblinData.m_ID / 1000))
                    {
                        KillGoblinTable[killGoblinData.m_ID / 1000] = new List<KillGoblinData>();
                    }
                    killGoblinData.m_MonsterID = int.Parse(contents[2]);
                    killGoblinData.m_Level = int.Parse(contents[3]);
                    killGoblinData.m_GoldPoint = int.Parse(contents[4]);
                    killGoblinData.m_LineIndex = int.Parse(contents[5]);
                    killGoblinData.m_Time = int.Parse(contents[6]);
                    // A row is added even if its ID repeats, so a list can hold duplicate entries.
                    KillGoblinTable[killGoblinData.m_ID / 1000].Add(killGoblinData);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The KillGoblin.txt file could not be read:");
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }

    /// <summary>
    /// The argument is the group key, that is an ID divided by 1000, not a row ID. Because the key
    /// must be positive, the group for IDs 0 to 999 is never returned from here.
    /// </summary>
    public static List<KillGoblinData> GetKillGoblinData(int id)
    {
        if (KillGoblinTable != null && id > 0)
        {
            List<KillGoblinData> killGoblinData;
            if (KillGoblinTable.TryGetValue(id, out killGoblinData))
                return killGoblinData;
            else
                return null;
        }
        return null;
    }
    #endregion

    #region GuildData
    /// <summary>
    /// Scans the current player's guild donate entries and returns the first whose m_nID equals ID.
    /// It returns null when the list is missing, ID is 0 or below, or nothing matches. Each call is
    /// a linear search.
    /// </summary>
    public static ClientDefine.S_GuildDonateData GetGuildDonateData(int ID)
    {
        if (ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData != null && ID > 0)
        {
            for (int i = 0;i< ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData.Count; i++)
            {
                if(ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData[i].m_nID == ID)
                {
                    return ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Works the same way over the player's guild shop entries, returning the first entry with a
    /// matching m_nID. Here the test is on the shop container, not on its inner list.
    /// </summary>
    public static ClientDefine.S_GuildShopData GetShopDonateData(int ID)
    {
        if (ClientDataManager.CurrNewPlayerData.m_AllGuildShopData != null && ID > 0)
        {
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_GuildShopData.Count; i++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_GuildShopData[i].m_nID == ID)
                {
                    return ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_GuildShopData[i];
                }
            }
        }
        return null;
    }
    #endregion

    #region GuildUpgrade
    /// <summary>
    /// Builds GuildUpgradeTable, keyed by guild level, from five numeric columns per row.
    /// </summary>
    IEnumerator ReadGuildUpgradeTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(GuildUpgradePath));

        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                // 由换行字符分割源头数据(源头数据葛式:\t字符隔开每个列,\r字符隔开每行)
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                // 行数-更新IndexOffSet => 更新IndexOffSet表示的是"详细数据的起始行数,个位对应strLines[]的对应index"
                int arraySize = strLines.Length - IndexOffSet;
                // 行数-1;-1是因为最后一位是详细数据结束后加上\r(strLines的最后一个对应于\r)
                arraySize--;
                // The dictionary is replaced before the loop starts, so lookups made during a
                // failed load see only the levels read so far.
                GuildUpgradeTable = new Dictionary<int, GuildUpgradeData>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    GuildUpgradeData guildUpgradeData = new GuildUpgradeData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    // Column 0 is both the key and m_GuildLevel, so a repeated level overwrites
                    // the earlier row.
                    int levelKey = int.Parse(contents[0]);
                    guildUpgradeData.m_GuildLevel = levelKey;
                    guildUpgradeData.m_ActivityLimit = int.Parse(contents[1]);
                    guildUpgradeData.m_MemberLimit = int.Parse(contents[2]);
                    guildUpgradeData.m_RewardTimes = int.Parse(contents[3]);
                    guildUpgradeData.m_ChallengeTimes = int.Parse(contents[4]);
                   
                    GuildUpgradeTable[levelKey] = guildUpgradeData;
                }
            }
        }
        catch (Exception e)
        {
            // This loader and the ones after it log only the exception message, without the stack
            // trace.
            Debug.LogError("The GuildUpgrade.txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Level 0 is accepted here, unlike in the positive-only lookups. A negative level, an unbuilt
    /// table or an unknown level gives null.
    /// </summary>
    public static GuildUpgradeData GetGuildUpgradeData(int ID)
    {
        if (GuildUpgradeTable != null && ID > -1)
        {
            GuildUpgradeData guildUpgradeData;
            if (GuildUpgradeTable.TryGetValue(ID, out guildUpgradeData))
                return guildUpgradeData;
            else
                return null;
        }
        return null;
    }
    #endregion

    #region GuildIcon
    /// <summary>
    /// Builds GuildIconTable from three columns: ID, numeric type and icon name, which stays a
    /// string.
    /// </summary>
    IEnumerator ReadGuildIconTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(GuildIconPath));

        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                GuildIconTable = new Dictionary<int, GuildIconData>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    GuildIconData guildIconData = new GuildIconData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    // The ID in column 0 is the key, so with duplicate IDs the last row wins.
                    int iD = int.Parse(contents[0]);
                    guildIconData.m_ID = iD;
                    guildIconData.m_Type = int.Parse(contents[1]);
                    guildIconData.m_Icon = contents[2];

                    GuildIconTable[iD] = guildIconData;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The GuildIcon.txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Accepts ID 0 and above, and returns null for a missing table or an unknown ID.
    /// </summary>
    public static GuildIconData GetGuildIconData(int ID)
    {
        if (GuildIconTable != null && ID > -1)
        {
            GuildIconData guildIconData;
            if (GuildIconTable.TryGetValue(ID, out guildIconData))
                return guildIconData;
            else
                return null;
        }
        return null;
    }

    /// <summary>
    /// Counts distinct icon IDs, not file rows, since duplicates collapse to one key. It has no
    /// null check, so the icon table must be built before this is called.
    /// </summary>
    public static int GetGuildIconNum()
    {
        return GuildIconTable.Keys.Count;
    }
    #endregion

    #region ChallengePercent
    /// <summary>
    /// Builds ChallengePercentTable, where each row gives a minimum and maximum star value for
    /// three positions.
    /// </summary>
    IEnumerator ReadChallengePercentTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(ChallengePercentPath));

        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                ChallengePercentTable = new Dictionary<int, ChallengePercentData>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    ChallengePercentData challengePercentData = new ChallengePercentData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    int iD = int.Parse(contents[0]);
                    challengePercentData.m_ID = iD;
                    // Columns 1 to 6 are read as min, max pairs for positions 1, 2 and 3 in that
                    // order. Nothing checks that a minimum does not exceed its maximum.
                    challengePercentData.m_Pos1MinStar = int.Parse(contents[1]);
                    challengePercentData.m_Pos1MaxStar = int.Parse(contents[2]);
                    challengePercentData.m_Pos2MinStar = int.Parse(contents[3]);
                    challengePercentData.m_Pos2MaxStar = int.Parse(contents[4]);
                    challengePercentData.m_Pos3MinStar = int.Parse(contents[5]);
                    challengePercentData.m_Pos3MaxStar = int.Parse(contents[6]);
                    ChallengePercentTable[iD] = challengePercentData;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The ChallengePercent .txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Accepts ID 0 and above, and returns null when the table is missing or has no such ID.
    /// </summary>
    public static ChallengePercentData GetChallengePercentData(int ID)
    {
        if (ChallengePercentTable != null && ID > -1)
        {
            ChallengePercentData challengePercentData;
            if (ChallengePercentTable.TryGetValue(ID, out challengePercentData))
                return challengePercentData;
            else
                return null;
        }
        return null;
    }
    #endregion

    #region GuildChallenge
    /// <summary>
    /// Builds GuildChallengeTable with ten numeric columns per row, keyed by column 0.
    /// </summary>
    IEnumerator ReadGuildChallengeTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(GuildChallengePath));

        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                GuildChallengeTable = new Dictionary<int, GuildChallengeData>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    GuildChallengeData guildChallengeData = new GuildChallengeData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    int iD = int.Parse(contents[0]);
                    guildChallengeData.m_ID = iD;
                    guildChallengeData.m_Type = int.Parse(contents[1]);
                    guildChallengeData.m_Percent = int.Parse(contents[2]);
                    guildChallengeData.m_Level = int.Parse(contents[3]);
                    // The reward columns run as count 1, ID 2, count 2 in columns 4 to 6, and no
                    // ID for the first reward is read from this file.
                    guildChallengeData.m_RewardItemNum1 = int.Parse(contents[4]);
                    guildChallengeData.m_RewardItemID2 = int.Parse(contents[5]);
                    guildChallengeData.m_RewardItemNum2 = int.Parse(contents[6]);
                    guildChallengeData.m_DungeonID = int.Parse(contents[7]);
                    guildChallengeData.m_BuffType = int.Parse(contents[8]);
                    guildChallengeData.m_BuffCalue = int.Parse(contents[9]);

                    GuildChallengeTable[iD] = guildChallengeData;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The  GuildChallenge .txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Accepts ID 0 and above, and returns null for a missing table or an unknown ID.
    /// </summary>
    public static GuildChallengeData GetGuildChallengeData(int ID)
    {
        if (GuildChallengeTable != null && ID > -1)
        {
            GuildChallengeData guildChallengeData;
            if (GuildChallengeTable.TryGetValue(ID, out guildChallengeData))
                return guildChallengeData;
            else
                return null;
        }
        return null;
    }
    #endregion
    #region GuildSkill
    /// <summary>
    /// Builds GuildSkillTable keyed by the guild skill ID. Column 5 holds the icon name as text,
    /// and every other column from 1 to 12 is parsed as a number.
    /// </summary>
    IEnumerator ReadGuildSkillTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(GuildSkillPath));

        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                GuildSkillTable = new Dictionary<int, GuildSkillData>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    GuildSkillData guildSkillData = new GuildSkillData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    int iD = int.Parse(contents[0]);
                    guildSkillData.m_GuildSkillID = iD;
                    guildSkillData.m_WeaponType = int.Parse(contents[1]);
                    guildSkillData.m_Name = int.Parse(contents[2]);
                    guildSkillData.m_Describe = int.Parse(contents[3]);
                    guildSkillData.m_LevelUpDescribe = int.Parse(contents[4]);
                    // Column 5 is the only text column, so a non-numeric value in any other column
                    // stops parsing at that row.
                    guildSkillData.m_Icon = contents[5];
                    guildSkillData.m_NeedItemID = int.Parse(contents[6]);
                    guildSkillData.m_NeedItemNum = int.Parse(contents[7]);
                    guildSkillData.m_ItemAddition = int.Parse(contents[8]);
                    guildSkillData.m_AttributeType = int.Parse(contents[9]);
                    guildSkillData.m_AttributeBase = int.Parse(contents[10]);
                    guildSkillData.m_AttributeAddition = int.Parse(contents[11]);
                    guildSkillData.m_LevelMax = int.Parse(contents[12]);
                    GuildSkillTable[iD] = guildSkillData;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The GuildSkill.txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Accepts ID 0 and above, and returns null for a missing table or an unknown ID.
    /// </summary>
    public static GuildSkillData GetGuildSkillData(int ID)
    {
        if (GuildSkillTable != null && ID > -1)
        {
            GuildSkillData guildSkillData;
            if (GuildSkillTable.TryGetValue(ID, out guildSkillData))
                return guildSkillData;
            else
                return null;
        }
        return null;
    }
    #endregion
    #region GuildBountyTask
    /// <summary>
    /// Builds GuildBountyTaskTable from thirteen columns, with the icon name in column 5 kept as
    /// text.
    /// </summary>
    IEnumerator ReadGuildBountyTaskTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(GuildBountyTaskPath));

        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                GuildBountyTaskTable = new Dictionary<int, GuildBountyTaskData>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    GuildBountyTaskData guildBountyTaskData = new GuildBountyTaskData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    int iD = int.Parse(contents[0]);
                    guildBountyTaskData.m_ID = iD;
                    guildBountyTaskData.m_Name = int.Parse(contents[1]);
                    guildBountyTaskData.m_Describe = int.Parse(contents[2]);
                    guildBountyTaskData.m_Percent = int.Parse(contents[3]);
                    guildBountyTaskData.m_Level = int.Parse(contents[4]);
                    guildBountyTaskData.m_Icon = contents[5];
                    // The reward columns hold a count for item 1, followed by ID and count pairs
                    // for items 2 and 3. No ID for item 1 is read here.
                    guildBountyTaskData.m_ItemNum1 = int.Parse(contents[6]);
                    guildBountyTaskData.m_ItemID2 = int.Parse(contents[7]);
                    guildBountyTaskData.m_ItemNum2 = int.Parse(contents[8]);
                    guildBountyTaskData.m_ItemID3 = int.Parse(contents[9]);
                    guildBountyTaskData.m_ItemNum3 = int.Parse(contents[10]);
                    guildBountyTaskData.m_Type = int.Parse(contents[11]);
                    guildBountyTaskData.m_DungeonID = int.Parse(contents[12]);
                    GuildBountyTaskTable[iD] = guildBountyTaskData;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The BountyTask.txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Accepts ID 0 and above, and returns null for a missing table or an unknown ID.
    /// </summary>
    public static GuildBountyTaskData GetGuildBountyTaskData(int ID)
    {
        if (GuildBountyTaskTable != null && ID > -1)
        {
            GuildBountyTaskData guildBountyTaskData;
            if (GuildBountyTaskTable.TryGetValue(ID, out guildBountyTaskData))
                return guildBountyTaskData;
            else
                return null;
        }
        return null;
    }
    #endregion
    #region Suit
    /// <summary>
    /// Builds SuitTable. Each row lists five equipment IDs and three attribute type and value
    /// pairs.
    /// </summary>
    IEnumerator ReadSuitTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(SuitPath));

        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                SuitTable = new Dictionary<int, SuitData>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    SuitData suitData = new SuitData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    int iD = int.Parse(contents[0]);
                    suitData.m_ID = iD;
                    suitData.m_SuitName = int.Parse(contents[1]);
                    suitData.m_ComSetNumber = int.Parse(contents[2]);
                    // Columns 3 to 7 are stored as strings in m_EquipID without parsing, so empty
                    // or non-numeric cells are kept as they are.
                    for(int j = 0 ; j < 5;j++)
                    {
                        suitData.m_EquipID.Add(contents[j + 3]);
                    }
                    // The three set bonuses come from columns 8 to 13 as type and value pairs, so
                    // each row needs at least 14 columns.
                    suitData.m_SetAttrType1 = int.Parse(contents[8]);
                    suitData.m_Value1 = int.Parse(contents[9]);
                    suitData.m_SetAttrType2 = int.Parse(contents[10]);
                    suitData.m_Value2 = int.Parse(contents[11]);
                    suitData.m_SetAttrType3 = int.Parse(contents[12]);
                    suitData.m_Value3 = int.Parse(contents[13]);
                    SuitTable[iD] = suitData;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The Suit.txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Unlike the guild lookups, suit ID 0 is rejected. Only positive IDs found in the table return
    /// data.
    /// </summary>
    public static SuitData GetSuitData(int ID)
    {
        if (SuitTable != null && ID > 0)
        {
            SuitData guildBountyTaskData;
            if (SuitTable.TryGetValue(ID, out guildBountyTaskData))
                return guildBountyTaskData;
            else
                return null;
        }
        return null;
    }
    #endregion
    #region Tower
    /// <summary>
    /// Builds TowerTable with seventeen numeric columns per floor row, keyed by column 0.
    /// </summary>
    IEnumerator ReadTowerTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(TowerPath));

        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new Exception();
                }
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                TowerTable = new Dictionary<int, TowerData>();

                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    TowerData towerData = new TowerData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    // The ID in column 0 is the key, so a repeated ID keeps only the last row.
                    // Columns 1 to 16 must all parse as integers, or the rest of the file is
                    // skipped.
                    int iD = int.Parse(contents[0]);
                    towerData.m_ID = iD;
                    towerData.m_IsBoss = int.Parse(contents[1]);
                    towerData.m_MonsterPoolType = int.Parse(contents[2]);
                    towerData.m_WaveLevel = int.Parse(contents[3]);
                    towerData.m_PlayExp = int.Parse(contents[4]);
                    towerData.m_HeroExp = int.Parse(contents[5]);
                    towerData.m_Gold = int.Parse(contents[6]);
                    towerData.m_Rmb = int.Parse(contents[7]);
                    towerData.m_ConsumeStrength = int.Parse(contents[8]);
                    towerData.m_DropId = int.Parse(contents[9]);
                    towerData.m_Reward = int.Parse(contents[10]);
                    towerData.m_RewardNumber = int.Parse(contents[11]);
                    towerData.m_Value1 = int.Parse(contents[12]);
                    towerData.m_Value2 = int.Parse(contents[13]);
                    towerData.m_Value3 = int.Parse(contents[14]);
                    towerData.m_Value4 = int.Parse(contents[15]);
                    towerData.m_Value5 = int.Parse(contents[16]);
                    TowerTable[iD] = towerData;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The Tower .txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Accepts ID 0 and above, and returns null when the tower table is not built or has no such
    /// ID.
    /// </summary>
    public static TowerData GetTowerdata(int ID)
    {
        if (TowerTable != null && ID > -1)
        {
            TowerData towerData;
            if (TowerTable.TryGetValue(ID, out towerData))
                return towerData;
            else
                return null;
        }
        return null;
    }
    #endregion
}
