/*
 * Loads the game's tab-separated client data tables into static lookups and answers queries
 * against them. Init runs as a coroutine on an instance. It starts each reader through
 * Utility.CoroutineContainer and waits for it to finish before starting the next, so the tables
 * fill one at a time in the listed order. Each reader shown fetches text through a new ABLoader,
 * splits it into lines and tab-separated columns, skips header rows and the final line, and fills
 * a static dictionary or, for random names, the RandomName lists. Parse errors are caught and
 * logged rather than rethrown, so Init keeps going after a bad table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public partial class DataTables
{
    /// <summary>
    /// Each path string is what a reader hands to ABLoader.loadTable to fetch that table's text.
    /// </summary>
    private const string TrialTablePath = "Table/Client/Dungeon/Trial";
    private const string RandomNameTablePath = "Table/Client/RandomName";
    private const string VIPLevelPath = "Table/Client/VIP";
    private const string merchandiseTablePath = "Table/Client/Pay";

    /// <summary>
    /// The tables are static, so every DataTables instance and every static getter share one copy,
    /// while the path strings are instance fields and need an instance to be read.
    /// </summary>
    static Dictionary<int, LanguageData> LanguagesTable;
    static Dictionary<int, SkillValueData> SkillValueTable;
    static Dictionary<int, TrialData> TrialTable;
    /// <summary>
    /// Unlike the other tables, each key here maps to a list of rows rather than a single row.
    /// </summary>
    static Dictionary<int, List<KillGoblinData>> KillGoblinTable;
    static Dictionary<int, HeroGrowthData> HeroGrowthTable;
    static Dictionary<int, HeroGradeData> HeroGradeTable;

    static Dictionary<int, int> TeamLevelTable;
    static Dictionary<int, int> TeamMaxEnertyTable;
    static Dictionary<int, int> RoleLevelTable;

    static Dictionary<int, float> SkillUpgradeCoefficient;

    static Dictionary<int, EquipLevelUpData> EquipLevelUpTable;

    static Dictionary<int, DiscoveryData> DiscoveryTable;
    static Dictionary<int, DiscoveryCellData> DiscoveryCellTable;
    /// <summary>
    /// Keyed by the raw text of column 0 rather than a parsed number, so a lookup must match that
    /// text exactly, including case and any spaces.
    /// </summary>
    static Dictionary<string, ErrorMessageData> ErrorMessageTable;

    static Dictionary<int, SkillData> SkillTable;          
	string SkillTablePath = "Table/Client/Skill/Skill";

    static Dictionary<int, SkillCommandData> SkillCommondTable;
    string SkillCommondTablePath = "Table/Client/Skill/SkillCommond";

    static Dictionary<int, SkillActionData> SkillActionTable;
    string SkillActionTablePath = "Table/Client/Skill/SkillAction";

    static Dictionary<int, SkillEventData> SkillEventTable;
    string SkillEventTablePath = "Table/Client/Skill/SkillEvent";

    static Dictionary<int, SkillBehaviorData> SkillBehaviorTable;
    string SkillBehaviorTablePath = "Table/Client/Skill/SkillBehavior";

    static Dictionary<int, SkillBehaviorParaData> SkillBehaviorParaTable;
    string SkillBehaviorParaTablePath = "Table/Client/Skill/SkillBehaviorPara";

    static Dictionary<int, SkillShapeData> SkillShapeTable;
    string SkillShapeTablePath = "Table/Client/Skill/SkillShape";

    static Dictionary<int, SkillAiData> SkillAiDataTable;
    string SkillAiDataPath = "Table/Client/Skill/AIData";

    static Dictionary<int, BufferData> BufferTable;          
    string BufferTablePath = "Table/Client/Skill/Buffer";

    static Dictionary<int, MissileData> MissileTable;
    string AnimationEffectTablePath = "Table/Client/Skill/AnimationEffect";

    static Dictionary<int, AnimationEffectData> AnimationEffectTable;
    string MissileTablePath = "Table/Client/Skill/Missile";

    string LanguagesTablePath = "Table/Client/Languages";

    static Dictionary<int, BaseAttributeData> HeroBaseAttributeTable;
    string HeroBaseAttributeTablePath = "Table/Client/HeroBaseAttribute";

    static Dictionary<int, HeroSkillGroupData> HeroSkillGroupTable;
    string HeroSkillGroupTablePath = "Table/Client/HeroSkillGroup";

    static Dictionary<int, AttrEnumData> AttrEnumTable;
    string AttrEnumTablePath = "Table/Client/AttrEnum";

	static Dictionary<int, AchievementData> AchievementTable;
	string AchievementTablePath = "Table/Client/Achievement";

    static Dictionary<int, MissionData> MissionTable;
    string MissionTablePath = "Table/Client/Mission";

    static Dictionary<int, HeroShopData> HeroShopTable;
    string HeroShopTablePath = "Table/Client/HeroShop";

    static Dictionary<int, HeroSkillCastData> HeroSkillCastTable;
    string HeroSkillCastTablePath = "Table/Client/HeroSkillCast";

	static Dictionary<int, DungeonsData> DungeonsTable;
	string DungeonsTablePath = "Table/Client/Dungeon/Dungeon";

    string KillGoblinTablePath = "Table/Client/Dungeon/KillGoblin";

    static Dictionary<int, EnemyGroupData> EnemyGroupTable;
    string EnemyGroupTablePath = "Table/Client/Dungeon/EnemyGroup";

    static Dictionary<int, WeaponData> WeaponTable;
    string WeaponTablePath = "Table/Client/Weapon";

    static Dictionary<int, RaceSetData> RaceSetTable;
    string RaceSetTablePath = "Table/Client/Raceset";

    static Dictionary<int, ItemData> ItemTable;
    string ItemTablePath = "Table/Client/Item";

    static Dictionary<int, EquipData> EquipTable;
    string EquipTablePath = "Table/Client/Equip";

    static Dictionary<int, FormulaData> FormulaTable;
    string FormulaTablePath = "Table/Client/Formula";

    static Dictionary<int, RuneData> RuneTable;
    string RuneTablePath = "Table/Client/Rune";

    static Dictionary<int, StrengthenData> StrengthenTable;
    string StrengthenTablePath = "Table/Client/Strengthen";

    static Dictionary<int, SpecialAttrData> SpecialAttrTable;
    string SpecialAttrTablePath = "Table/Client/SpecialAttr";

	static Dictionary<int, MainPlotData> MainPlotTable;
	string MainPlotTablePath = "Table/Client/Dungeon/MainPlot";

    static Dictionary<int, HeroData> HeroTable;
    string HeroTablePath = "Table/Client/Hero";

    string HeroGrowthPath = "Table/Client/HeroGrowth";
    string HeroGradePath = "Table/Client/HeroGrade";

    static Dictionary<int, TalkDataData> TalkDataTable;
    string TalkDataPath = "Table/Client/Quest/TalkData";

    static Dictionary<int, TalkGroupData> TalkGroupTable;
    string TalkGroupPath = "Table/Client/Quest/TalkGroup";

	static Dictionary<int, QuestData> QuestTable;
	string QuestPath = "Table/Client/Quest/Quest";

    string TeamLevelPath = "Table/Client/Coefficient/TeamLevel";
    string RoleLevelPath = "Table/Client/Coefficient/RoleLevel";
    string SkillUpgradeCoefficientPath = "Table/Client/Coefficient/SkLevelUpRatio";
    string RoleLeverUpRatioCoefficientPath = "Table/Client/Coefficient/RoleLeverUpRatio";
    string EquipLevelUpPath = "Table/Client/Coefficient/EquipLevelUpRatio";

    string DiscoveryPath = "Table/Client/Discovery/Discovery";
    string DiscoveryAreaPath = "Table/Client/Discovery/DiscoveryAreaData";
    string SkillValuePath = "Table/Client/Skill/SkillLevelup";
    string ErrorMessagePath = "Table/Client/ErrorMessage";

    static Dictionary<int, EquipEnchantData> EquipEnchantTable;
    static Dictionary<int, EquipDecomposeData> EquipDecomposeTable;
    string EquipEnchantPath = "Table/Client/Coefficient/EquipEnchant";
    string EquipDecomposePath = "Table/Client/Coefficient/EquipDecompose";
    string DefineValuePath = "Table/Client/Coefficient/DefineValue";
    string ServerConfigPath = "Table/Client/Coefficient/ServerConfig";

    static Dictionary<int, RoleLeverUpRatio> RoleLeverUpRatioTable;

    static Dictionary<int, GemData> GemDataTable;
    string GemPath = "Table/Client/Gem";

    public static GlobalConst GameConst = null;


    static Dictionary<int, GuildStoreData> GuildStoreTable;
    string GuildStorePath = "Table/Client/Guild/GuildStore";

    static Dictionary<int, GuildUpgradeData> GuildUpgradeTable;
    string GuildUpgradePath = "Table/Client/Guild/GuildUpgrade";

    static Dictionary<int, GuildIconData> GuildIconTable;
    string GuildIconPath = "Table/Client/Guild/GuildIcon";

    static Dictionary<int, ChallengePercentData> ChallengePercentTable;
    string ChallengePercentPath = "Table/Client/Guild/ChallengePercent";

    static Dictionary<int, GuildChallengeData> GuildChallengeTable;
    string GuildChallengePath = "Table/Client/Guild/GuildChallenge";
    static Dictionary<int, GuildSkillData> GuildSkillTable;
    string GuildSkillPath = "Table/Client/Guild/GuildSkill";
    static Dictionary<int, GuildBountyTaskData> GuildBountyTaskTable;
    string GuildBountyTaskPath = "Table/Client/Guild/BountyTask";

    static Dictionary<int, SuitData> SuitTable;
    string SuitPath = "Table/Client/Suit";

    public static Dictionary<int, TowerData> TowerTable;
    string TowerPath = "Table/Client/Tower/Tower";
    public static Dictionary<int, TowerEnemyGroupData> TowerEnemyGroupTable;
    string TowerEnemyGroupPath = "Table/Client/Tower/TowerEnemyGroup";

    public static Dictionary<int, CountdownpackageData> CountdownpackageTable;
    string CountdownpackagePath = "Table/Client/Countdownpackage";

    public static Dictionary<int, AnnouncementData> AnnouncementTable;
    string AnnouncementPath = "Table/Client/Announcement";

    public static Dictionary<int, DonateChangeData> DonateChangeTable;
    string DonateChangePath = "Table/Client/Guild/Donate_Change";

    public static Dictionary<int, ServerConfig> ServerConfigTable;
 
    // Talent
    public static Dictionary<int, TalentData> TalentTable;
    string TalentPath = "Table/Client/Skill/Talent";

    public static Dictionary<int, TalentGroupData> TalentGroupTable;
    string TalentGroupPath = "Table/Client/Skill/TalentGroup";

    public static Dictionary<int, AttributeLvUpData> AttributeLvUpTable;
    string AttributeLvUpPath = "Table/Client/Skill/AttributeLvUp";

    public static Dictionary<int, BossFight> BossFightTable;
    string BossFightPath = "Table/Client/Dungeon/BossFight";

    public static Dictionary<int, RankingReward> RankdingRewardTable;
    string RankingRewardPath = "Table/Client/Dungeon/RankingReward";

    public static Dictionary<int, ServerReward> ServerRewardTable;
    string ServerRewardPath = "Table/Client/Dungeon/ServerReward";

    public static Dictionary<int, AnabasisData> AnabasisTable;
    string AnabasisPath = "Table/Client/Dungeon/Anabasis";

    public static Dictionary<int, BlessingBuffData> BlessingBuffTable;
    string BlessingBuffPath = "Table/Client/Dungeon/BlessingBuff";

    public static List<BoxPreviewData> BoxPreviewTable;
    string BoxPreviewPath = "Table/Client/BoxPreview";

    static Dictionary<int, HeroBoxData> HeroBoxTable;
    string HeroBoxPath = "Table/Client/HeroBox";

    public static Dictionary<int, PraiseData> PraiseTable;
    string PraisePath = "Table/Client/Praise";

    public static Dictionary<int, ShareData> ShareTable;
    string SharePath = "Table/Client/Share";

    public static Dictionary<int, GuildWarRewardData> GuildWarRewardTable;
    string GuildWarRankingRewardPath = "Table/Client/Guild/GvGReward";

    public static Dictionary<int, ArtifactFormulaData> ArtifactFormulaTable;
    string ArtifactFormulaPath = "Table/Client/ArtifactFormula";

    public static Dictionary<int, CrossFightRewardData> CrossFightRewardTable;
    string CrossFightRankingRewardPath = "Table/Client/PeakRankingReward";

    string GlobalConstPath = "Assert/GlobalConst";

    public static bool DefineValueTable = false;

    static List<int> _allHeroesList;

    public DataTables()
    {
    }

    /// <summary>
    /// Number of leading lines the Skill and random-name readers skip before the first data row;
    /// the Languages and ErrorMessage readers skip IndexOffSet - 2, which is one line.
    /// </summary>
    static int IndexOffSet = 3;

    /// <summary>
    /// Each yield return on a started coroutine suspends Init until that reader completes, so reads
    /// never overlap and a reader further down can count on every one above it having run. A reader
    /// that hits an error still completes normally, so Init moves on and leaves that table unset or
    /// partly filled. Callers should wait for Init itself to finish, for example by yielding on its
    /// coroutine, before using any getter.
    /// </summary>
    public IEnumerator Init()
    {
        yield return Utility.CoroutineContainer.StartCoroutine(ReadErrorMessageTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadSkillTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadSkillCommondTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadSkillActionTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadSkillEventTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadSkillBehaviorTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadSkillBehaviorParaTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadSkillShapeTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadBufferTypeTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadAnimationEffectTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadAchievementTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadMissileTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadLanguagesTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadHeroBaseAttributeTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadHeroSkillGroupTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadAttrEnumTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadHeroTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadSkillValueTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadHeroSkillCastTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadDungeonsTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadKillGoblinTable());
        
        yield return Utility.CoroutineContainer.StartCoroutine(ReadEnemyGroupTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadMainPlotTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadRaceSetTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadItemTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadEquipTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadFormulaTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadRuneTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadStrengthenTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadSpecialAttrTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadTalkDataTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadTalkGroupTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadQuestTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadSkillUpgradeCoefficient());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadEquipLevelUpTable());        
        yield return Utility.CoroutineContainer.StartCoroutine(ReadDiscoveryTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadDiscoveryCellTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadTeamLevelTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadRoleLevelTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadEquipEnchantTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadEquipDecomposeTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadRoleLevelUpRatioTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadHeroGrowthTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadHeroGradeTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadGemDataTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadRandomNameTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadGuildUpgradeTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadGuildIconTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadChallengePercentTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadGuildChallengeTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadGuildSkillTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadGuildBountyTaskTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadSuitTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadTowerTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadTowerEnemyGroupTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadCountdownpackageTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadAnnouncementTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadDonateChangeTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadTalentTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadTalentGroupTable());
        yield return Utility.CoroutineContainer.StartCoroutine(ReadAttributeLvUpTable());

        // These four calls hand off to loaders on other classes, and they run in the same
        // one-at-a-time sequence as the readers around them.
        yield return Utility.CoroutineContainer.StartCoroutine(ArenaProgressTable.loadAll());
        yield return Utility.CoroutineContainer.StartCoroutine(TeamLevelData.readTable());
        yield return Utility.CoroutineContainer.StartCoroutine(TutorialManager.readTable());
        yield return Utility.CoroutineContainer.StartCoroutine(FxPool.loadDependencyTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadVIPLevelTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadTrialTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadServerConfigTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadDefineValueTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadBossFightTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadRankingRewardTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadServerRewardTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadAnabasisTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadBlessingBuffTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadBoxPreviewTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadHeroBoxTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadPraiseTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadShareTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadGuildWarRankingRewardTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadArtifactFormulaTable());

        yield return Utility.CoroutineContainer.StartCoroutine(ReadCrossFightRankingRewardTable());
    }

    /// <summary>
    /// Static, unlike the other readers shown, so it can run without a DataTables instance. It
    /// takes its file name from Global.GetRandomNameFile and fills the five RandomName component
    /// lists instead of a dictionary.
    /// </summary>
    public static IEnumerator ReadRandomNameTable()
    {
		ABLoader textLoader = new ABLoader();
		// A fresh ABLoader is used per table; once its loading coroutine has completed, the code
		// reads the result from loadedMyTextAsset.
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(Global.GetRandomNameFile()));
        
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        
        try
        {
            if (txt)
            {
                // Windows line ends collapse to a single '\r' and the text is split on it, so each
                // element is one line without its terminator.
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');

                if (strLines == null)
                {
                    throw new Exception();
                }

                // Data rows start after IndexOffSet header lines, and the decrement drops the last
                // element, which is empty when the file ends with a line break. Example: 10
                // elements give 10 - 3 - 1 = 6 rows, at indexes 3 through 8. With fewer than 4
                // elements, arraySize is zero or negative and no row is read.
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;

                // The lists are cleared only once a file has loaded, so a reload replaces the
                // earlier names instead of appending, while a missing file leaves the old lists in
                // place.
                RandomName.longNameFirstComponents.Clear();
                RandomName.longNameSecondComponents.Clear();
                RandomName.longNameThirdComponents.Clear();
                RandomName.shortNameFirstComponents.Clear();
                RandomName.shortNameSecondComponents.Clear();



                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    string[] contents = strLines[i + IndexOffSet].Split('\t');

                    // Column 2 picks the kind of row, and columns 0 and 1 are not read. Type 1
                    // adds columns 3 to 5 to the three long-name lists and type 2 adds columns 3
                    // and 4 to the two short-name lists. Any other value skips the row, so in a
                    // well-formed file index k of each list of one kind comes from the same row.
                    int type = int.Parse(contents[2]);
                    if (type == 1)
                    {
                        RandomName.longNameFirstComponents.Add(contents[3]);
                        RandomName.longNameSecondComponents.Add(contents[4]);
                        
                        RandomName.longNameThirdComponents.Add(contents[5]);
                    }
                    else if (type == 2)
                    {
                        RandomName.shortNameFirstComponents.Add(contents[3]);

                        RandomName.shortNameSecondComponents.Add(contents[4]);
                    }


                }

            }
        }
        catch (Exception e)
        {
            // Any error ends the loop early; names added before it stay in the lists, and only the
            // message is logged.
            Debug.LogError("The RandomName.txt file could not be read:");
            Debug.LogError(e.Message);
        }

        // Set even after an error or when no file was loaded, so it marks that a read was
        // attempted, not that any names exist.
        RandomName.tableRead = true;
    }

    /// <summary>
    /// Reads the Languages table, which has one header line. Column 0 is the integer id, column 1 a
    /// note, and columns 2 to 9 fill the eight per-language text fields.
    /// </summary>
    IEnumerator ReadLanguagesTable()
    {
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(LanguagesTablePath));

        MyTextAsset txt = textLoader.loadedMyTextAsset;

        try
        {
            // When txt tests false, for instance because nothing was loaded, parsing is skipped
            // and the else branch logs the path.
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');

                if (strLines == null)
                {
                    throw new Exception();
                }

                // Only one header line is skipped here, against three in the Skill table. With 5
                // elements the loop reads 5 - 1 - 1 = 3 rows, at indexes 1 to 3.
                int offset = IndexOffSet - 2;

                int arraySize = strLines.Length - offset;
                arraySize--;

                // The dictionary is replaced before parsing, so after a mid-file error it holds
                // only the rows read so far; a missing file instead leaves the previous table,
                // which is null on the first run.
                LanguagesTable = new Dictionary<int, LanguageData>();
                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + offset] = strLines[i + offset].Replace("\r", string.Empty);
                    LanguageData data = new LanguageData();

                    string[] contents = strLines[i + offset].Split('\t');

                    // A non-numeric id throws FormatException, which the catch below turns into a
                    // log entry and which ends the read.
                    data.m_id = int.Parse(contents[0]);
                    data.m_note = contents[1];
                    data.m_en = contents[2];
                    data.m_zhHans = contents[3];
                    data.m_zhHant = contents[4];
                    data.m_th = contents[5];
                    data.m_ko = contents[6];
                    data.m_vi = contents[7];
                    data.m_ru = contents[8];
                    data.m_pt = contents[9];

                    // Assigning through the indexer means a repeated id keeps the later row
                    // instead of throwing.
                    LanguagesTable[data.m_id] = data;
                }

            }
            else
            {
                Debug.LogError(string.Format("ERROR : file {0} can't be found", LanguagesTablePath));
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The Languages.txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Returns null both when the table has not been loaded and when the id is absent, so a caller
    /// cannot tell the two cases apart.
    /// </summary>
    public static LanguageData _GetLanguageData(int Id)
    {
        if (LanguagesTable != null && LanguagesTable.ContainsKey(Id))
        {
            return LanguagesTable[Id];
        }

        return null;
    }

    public static int GetEquipEnchantLevelNum()
    {
        // Counts the keys of EquipEnchantTable, so that table must already be assigned; if it is
        // null, reading Keys throws NullReferenceException.
        return EquipEnchantTable.Keys.Count;
    }

	/// <summary>
	/// Uses the same one-header layout as the Languages reader, but keeps the column 0 key as text
	/// and does not read column 1.
	/// </summary>
	IEnumerator ReadErrorMessageTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(ErrorMessagePath));
        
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

                int offset = IndexOffSet - 2;

                int arraySize = strLines.Length - offset;
                arraySize--;

                // Replaced before parsing, so a failure partway through leaves only the earlier
                // rows; if no file loads, the previous table, or null, remains.
                ErrorMessageTable = new Dictionary<string, ErrorMessageData>();
                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + offset] = strLines[i + offset].Replace("\r", string.Empty);
                    ErrorMessageData data = new ErrorMessageData();

                    string[] contents = strLines[i + offset].Split('\t');

                    data.m_id = contents[0];
                    data.m_en = contents[2];
                    data.m_zhHans = contents[3];
                    data.m_zhHant = contents[4];
                    data.m_th = contents[5];
                    data.m_ko = contents[6];
                    data.m_vi = contents[7];
                    data.m_ru = contents[8];
                    data.m_pt = contents[9];

                    // A repeated key text overwrites the row read earlier.
                    ErrorMessageTable[data.m_id] = data;
                }

            }
            else
            {
                Debug.LogError(string.Format("ERROR : file {0} can't be found", ErrorMessagePath));
            }
        }
        catch (Exception e)
        {
            Debug.LogError("The ErrorMessage.txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// TryGetValue does one lookup instead of a ContainsKey check followed by an index. Once the
    /// table is loaded, a null Id makes TryGetValue throw ArgumentNullException; before loading,
    /// the outer check returns null first.
    /// </summary>
    public static ErrorMessageData _GetErrorMessageData(string Id)
    {
        if (ErrorMessageTable != null)
        {
            ErrorMessageData data;

            if (ErrorMessageTable.TryGetValue(Id, out data))
            {
                return data;
            }

            return null;
        }
        else
        {
            return null;
        }
    }

	/// <summary>
	/// Reads Skill rows after three header lines. Column 0 is both the id and the key, column 1 is
	/// not read, and columns 2 to 17 fill the SkillData fields in order. Unlike the Languages
	/// reader it logs nothing when no asset is loaded, and SkillTable then stays as it was.
	/// </summary>
	IEnumerator ReadSkillTable()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(SkillTablePath));
        
        MyTextAsset txt = textLoader.loadedMyTextAsset;
		try
		{
			if(txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
            
                if(strLines == null)
                {
                    throw new Exception();
                }

                // Example: a file of 20 elements yields 20 - 3 - 1 = 16 skill rows at indexes 3 to
                // 18; fewer than 4 elements give no rows and an empty table.
                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;
                // Created before the loop, so an exception on row n leaves rows before n in the
                // table and the rest unread.
                SkillTable = new Dictionary<int, SkillData> ();
                for(int i=0; i<arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    SkillData sd = new SkillData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					int IndexID = int.Parse(contents[0]);
					sd.m_ID					= IndexID;
					// These columns go through int.Parse, so an empty or decimal cell throws and
					// the catch ends the whole read.
					sd.m_NameId				= int.Parse(contents[2]);
					sd.m_Desc				= int.Parse(contents[3]);
					sd.m_LevelUpDesc		= int.Parse(contents[4]);
					sd.m_IconName			= contents[5];
					sd.m_IsPassive			= int.Parse(contents[6]);
					sd.m_CommandID			= int.Parse(contents[7]);
					sd.m_PassiveType		= int.Parse(contents[8]);
					sd.m_AIDataID			= int.Parse(contents[9]);
					// float.Parse uses the invariant culture, so a value like "1.5" reads the same
					// on every device whatever its decimal separator.
					sd.m_CDTime				= float.Parse(contents[10], CultureInfo.InvariantCulture);
					sd.m_CanBeBreak 		= int.Parse(contents[11]);
					sd.m_MPCost				= int.Parse(contents[12]);
					sd.m_ConditionType		= int.Parse(contents[13]);
					sd.m_Operation			= contents[14];
					sd.m_OperationData		= int.Parse(contents[15]);
					sd.m_MinDistance		= float.Parse(contents[16], CultureInfo.InvariantCulture);
					sd.m_MaxDistance		= float.Parse(contents[17], CultureInfo.InvariantCulture);
                    // A repeated skill id overwrites the earlier row without an error.
                    SkillTable[IndexID] = sd;
                }
            }
		}
		catch (Exception e)
		{
            Debug.LogError ("The Skill.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}

	public static SkillData GetSkillData(int Id)
	{
        // Ids of zero or below return null before any lookup, even if a row with such an id was
        // read. An unknown id, or a table not yet loaded, also returns null.
        if (SkillTable != null && Id > 0)
        {
            SkillData data;
            
            if (SkillTable.TryGetValue(Id, out data))
            {
                return data;
            }
            
            return null;
        }
        else
        {
            return null;
        }
	}
}
