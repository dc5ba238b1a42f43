/*
 * Holds one player's client-side game state (login details, the player record, chapters and
 * instances, bag items, roles, formations, guild and event records) together with the logic that
 * reads and changes it. Init has to run first: it allocates the collections and sub-records that
 * many other members use without a null check, and it restores the last normal and elite instance
 * from PlayerPrefs. Update subtracts Time.unscaledDeltaTime from a set of countdown timers on each
 * call. The selected chapter, dungeon and instance are kept twice, once for normal and once for
 * elite, and properties choose between them by the static PageBase.m_FightType; elite chapters use
 * keys above 50 in the chapter map. Role creation fills an attribute list whose fixed indices the
 * bonus methods then scale, and new-hero marks are mirrored between m_newMarkMap and PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.Common;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

//游戏存档数据，存储玩家的各种信息
[System.Serializable]
public class NewPlayerData  {
    public const float MaxPausedTime = 10.0f;
    //debug
    public string m_serverIP    = "127.0.0.1";
    public int    m_serverPort  = 17711;
    /// <summary>
    /// Defaults to -1. The enemy bonus code passes it to DataTables.GetServerConfigData to decide
    /// whether a group's fix values are added to its rates.
    /// </summary>
    public int    m_serverID    = -1;
    public string m_LoginAccount = string.Empty;
    public string m_LoginPrefixAccount = string.Empty;
    //token
    public string m_LoginCookie = string.Empty;
    //Interface
    public float m_pausedTime;       //暂停游戏的时间
    public float m_pausedLastTime;  //暂停游戏的时间
    public long  m_serverRand;
    /// <summary>
    /// Init replaces this with a fresh record, and the PlayerInfo property exposes it. Update skips
    /// every countdown while it is null.
    /// </summary>
    public ClientDefine.S_Player m_sPlayer;     //玩家数据
    /// <summary>
    /// Holds SocialCollege.SocialSkillInfo entries for the opponent.
    /// getGuildSkillInfoByProfessionID reads it when argType is 2 and casts each element, so an
    /// element of another type would throw InvalidCastException.
    /// </summary>
    public ArrayList m_oppAddAttributeList; // 是应用属性值的
    //Achievement
    public Dictionary<int, ClientDefine.S_AchievementData> m_sAchievement;
    //chapter    
    public Dictionary<int, ClientDefine.S_Chapter> m_sChapterMap;
    /// <summary>
    /// Unlike most collections here, Init does not allocate this field or m_s_GuildDonateData.
    /// AllGuildShop and AllGuildDonate therefore return whatever other code assigns, which may be
    /// null.
    /// </summary>
    public Dictionary<int, ClientDefine.S_GuildShopData> m_s_GuildShopData;
    public Dictionary<int, ClientDefine.S_GuildDonateData> m_s_GuildDonateData;
    //current mark level
    public int m_chapterID;                 //当前关卡
    /// <summary>
    /// Normal-mode selection. m_chapterID and m_dungeonID are derived from it through its
    /// MainPlotData row whenever it is set through InstanceID or SetCurrInstanceID.
    /// </summary>
    public int m_instanceID;                //当前副本
    public int m_dungeonID;                //当前地牢

    /// <summary>
    /// This field is separate from the static PageBase.m_FightType. The selection properties in
    /// this class check PageBase.m_FightType, not this field.
    /// </summary>
    public PageBase.FightType m_CurrentFightType;  //是否是精英本
    //record fightresult resources.third  2014年6月4日
    public bool IsStartFightGetItem;
    //mark elite level
    public int m_EliteChapterID;                 //当前精英关卡
    /// <summary>
    /// These are the elite-mode counterparts of the normal chapter, instance and dungeon fields.
    /// They are used when PageBase.m_FightType is Elite, and SetCurrEliteInstanceID persists the
    /// instance.
    /// </summary>
    public int m_EliteInstanceID;                //当前精英副本
    public int m_EliteDungeonID;                //当前精英地牢

    //other mark
    public int m_markInstanceID;                //经常使用，玩家武器强化开始时暂时掌控，武器合成和关卡选择
    public bool m_fromCombineToBattle;          //是否从合成按扭进来场景
    public bool m_fromEquipToBattle;            //是否从武器强化按扭进来场景
    public bool m_fromPromoteToBattle;          //是否从英雄进阶进来场景
    public bool m_fromTrialToBattle;            //试炼
    public bool m_fromChallengeToBattle;        //挑战
    public bool m_fromMissionToBattle;          //是否从任务界面跳转到主线关卡
    public bool m_fromRecruitToBattle;          //是否从招募界面跳转到主线关卡
    public bool m_fromSocialDelegateToBattle;          //是否从军团委托界面跳转到主线关卡
    public bool m_fromBagToBattle;              //是否从（背包，购买/合成）界面跳转到主线关卡

    public int m_markCurrPageNum;          // 记录combineicon的pagenum
    public int m_markButtonIndex;          //记录合成按扭所在索引
    public int m_markMaterialID;            //记录合成时，需要的某个低级碎片
    public int m_markPromoteItemID;         //记录进阶时，需要的某个低级碎片
    public int m_markPromoteRoleIndex;      //记录进阶的roleIndex
    public int m_markRoleIndex;             //记录武器强化，或者角色系统所要的角色索引
    public int m_markEquipIndex;            //傻逼服务器顺便给了个武器guid，记录武器强化时临时传递物品信息

    public int m_markTrialDungeonID;        //记录从试炼界面进来列表界面，选择试炼本
    public int m_markSocialDelegateDungeonID;        //记录从军团界面进来列表界面，选择试炼本  
    public int m_markBagItemID;


    public int m_markMissionMaterialID; //记录从任务界面到主线关卡，临时准备掉落的碎片
    public int m_markMissionIndex;      //记录从任务界面跳转到主线关卡

    public int m_markRecruitID;         //记录从招募界面到主线关卡，临时准备掉落的碎片

    //物品合成时待定，由于服务器给了个guid
    public ClientDefine.S_Item m_markCombineItem;

    public int m_markRestInstanceID;        //记录从副本领宝箱跳转到副本中的下一个点

    public int m_WarExpeditionPointId;     //战役出征节点Id
    public ulong m_WarExpeditionPlayerId;  //战役出征出发玩家id

    //公会战出征时使用
    public short m_GuildFightType;         //1.战斗2.援助
    public short m_GuildFightIndex;        //0:
    public long m_GuildFightId;            //援助玩家数据库id
    // 竞技场出征时使用   存储对应阶位
    public int m_Arenarank;
    public int m_Rolerank;      // 角色排行榜所用  存储对应排名
    public int m_Playerrank;    // 战力排行榜所用  存储对应排名
    
    //琅琊幻境数据S_Trial
    public ClientDefine.S_Trial m_mycurrTrialdata;      //当前试炼数据 
    public ClientDefine.S_Trial m_mycurrChallengdata;   //当前挑战数据
    public int m_mycurrTrialIndex = -1;                 //当前副本ID             
    public int m_mycurrChallengIndex = -1;              //当前挑战ID
    //item
    public Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap;  //玩家物品map
    public int m_markQualiyIndex = 2; //当前选择品质类型
    /// <summary>
    /// ObscuredInt is the anti-cheat library's obscured in-memory int. It converts implicitly to
    /// and from int, so these fields are read and assigned like plain ints.
    /// </summary>
    public ObscuredInt m_markTrialTypeID = 0; //当前试炼类型
    public ObscuredInt m_markTrialID = 0;     //当前试炼ID
    //equipment
    public Dictionary<ulong, ClientDefine.S_Equip> m_sEquipMap; //玩家武器map
    /// <summary>
    /// Equipped items with guid as their identity. AddItemToEquipedList and
    /// DeleteItemFromEquipedList maintain it, and Init allocates it.
    /// </summary>
    public List<ClientDefine.S_Item> m_sItemListEquiped;

    //玩家当前已装备物品列表，若干物品即为当前玩家的装备，便于战斗中使用,通过此list查找需要装备的item
    public List<ulong> m_itemGuidList = new List<ulong>();
    //玩家物品表格ID列表
    public List<int> m_tableIDList =new List<int>();
    //玩家物品数量数量列表
    public List<int> m_itemNumList = new List<int>();

    //地图情报数据
    public List<ClientDefine.S_MailData> allMails = new List<ClientDefine.S_MailData>();

    public List<int> m_AvoidInstanceIDList = new List<int>();   //已经掉落过点数的地图副本ID

    public ClientDefine.FromToFormation m_fromToFormation = ClientDefine.FromToFormation.None;
    public ClientDefine.FightType m_FightType = ClientDefine.FightType.None;
    public ClientDefine.FromToMainCity m_fromToMainCity = ClientDefine.FromToMainCity.None;

    //role
    public List<ClientDefine.S_Role> m_sRoleList;   //玩家英雄列表

    //formation
    public List<ClientDefine.S_Formation> m_sFormationList; //玩家阵型列表

    //chat message
    public List<ClientDefine.S_ChatMsg> m_sChatMsgList;     //聊天讯系列表

    //quest data
    public List<ClientDefine.S_QuestData> m_sQuestData;     //任务列表

    //Shop
    public ClientDefine.S_AllShopInfo m_AllShopInfo;


    #region 神秘人所需用数据
    public List<ClientDefine.S_Discovery> m_sDiscoveryList; //神秘人列表
    public int m_currDiscoveryID; //神秘人任务ID
    #endregion

    public short m_currFightPos = 0;//翻牌子的位置
    public int m_boxType = 0;//宝箱类型
    public int m_discoveryDungeonID = 0;//神秘人地牢表格ID

    //game info
    public ClientDefine.S_GameInfo m_sGameInfo; //游戏信息

    //Server time
    public ClientDefine.S_Time m_sTime;

    public ClientDefine.S_ChangeInstanceData m_ChangeInstanceData;

    public ClientDefine.S_AllActivityData m_AllActivityData;
    public ClientDefine.S_RoleLevelUp m_RoleLevelUp;
    public ClientDefine.S_CleanInstanceData m_CleanInstanceData;

    public bool m_HasRecruitNewRole = false;

    public List<HeroData> m_BagHasRoleItem;
    /// <summary>
    /// Set once ReadNewMarkRecruit has filled m_newMarkMap. Every new-mark accessor checks it and
    /// loads lazily, and nothing here sets it back to false.
    /// </summary>
    public bool m_hasReadNewMark = false;
    /// <summary>
    /// Maps a hero table ID to its new-mark flag. It mirrors the PlayerPrefs keys
    /// RecruitNewMark_{id}, where a nonzero value means marked.
    /// </summary>
    public Dictionary<int, bool> m_newMarkMap = new Dictionary<int, bool>();
    /// <summary>
    /// Starts true and is set to true again whenever a mark is added or cleared. Nothing in this
    /// class reads it or sets it to false.
    /// </summary>
    public bool m_markChange = true;

    public bool m_isFromDiscoveryScene;             //记录神秘人是否从副本进入的

    //记录战斗结果
    public bool m_haveFightRes;//记录战斗结果
    public bool m_win;

    /// <summary>
    /// Scratch state for the parameterless HasNewMark. IsRecruited and myTemp are overwritten per
    /// hero, and myResult keeps the last answer.
    /// </summary>
    bool IsRecruited = false;
    bool myTemp = false;
    bool myResult = false;

    public bool m_IsFirstLogin = true;//当天是否第一次登陆游戏
    public List<GameObject> myEffectslist;
    public ClientDefine.S_AllNotice m_AllNotice;
    public ClientDefine.S_StrengthAllEquip m_StrAllEquip;
    public ClientDefine.S_SingleNotice m_SingleNotice;

    //琅琊幻境
    public List<ClientDefine.S_TrialType> m_sAllTrail = new List<ClientDefine.S_TrialType>();
    //玩家选择查看的他人信息索引
    public int m_OtherPeopleIndex = -1;

    public bool m_ChatRedPoint = false;

    public List<ItemData> m_CombineFormulaData;  //锻造系统

    public bool m_IsFirstNewActivity = true;    //是否是第一次打开新活动列表（主城）
    public bool m_ShowMainCityUIToturial = true;//主城是第一次出现UI的时候不执行UIToturial组件 

    //ue4 websocket
    public ClientDefine.S_ActivityTrigger m_activityTrigger;
    public ClientDefine.S_AllNewActivity m_AllNewActivity;
    public ClientDefine.S_GuildShopDataList m_AllGuildShopData;
    public ClientDefine.S_GuildDonateDataList m_AllGuildDonateData;
    public ClientDefine.S_GuildDonateList m_AllGuildDonateListData;
    public ClientDefine.SMjlmGuildChartsList m_GuildChartsListData;
    public ClientDefine.SMjlmRoleChartsList m_RoleChartsListData;
    public ClientDefine.SMjlmPowerChartsList m_PowerChartsListData;
    public ClientDefine.SMjlmPowerChartsPlayerData m_PowerChartsPlayerData;
    public ClientDefine.ServerBossData m_ServerBossData;
    public ClientDefine.LastFightData m_LastFightData;
    public ClientDefine.BossFightKeepData m_BossFightKeepData;
    //公会数据
    public ClientDefine.GuildBaseInfo m_GuildBaseInfo;
    public ClientDefine.GuildEnter m_GuildEnter;
    public ClientDefine.GuildCombat m_GuildCombat;
    public ClientDefine.Inspire m_GuildInspire;
    public List<ClientDefine.S_GuildRank> m_GuildRanks;
    public List<ClientDefine.S_GuildPointRank> m_GuildPointRanks;
    public List<ClientDefine.S_PersonalRank> m_PersonRanks;           //个人战绩排行
    public List<ClientDefine.S_CombatRecordRank> m_CombatRanks;           //战斗界面战绩排行
    public ClientDefine.S_AllGuild m_AllGuild;
    public ClientDefine.S_SelfGuildAllInfo m_SelfSocialAllInfo;  //公会本身信息
    public ClientDefine.S_GuildPlayerInfo m_GuildplayerInfo;    //  公会玩家信息  
    public int m_GuildProfessionalInstanceID=0;
    public bool m_IsProfessionalChallage=false;             // 是否是专精挑战
    public ClientDefine.S_GuildAllFightStarRankInfo  m_GuildAllFightStarRankInfo;
    public bool m_guildMemberChallage = false;           //公会成员挑战
    public ulong m_GuildMemberChallagePlayerID=0;          //公会成员PlayerID
    //战役数据
    public int m_WarExpeditionBuffId;                   //战役buff表格Id
    public int m_WarExpeditionLevelId;                  //战役关卡表格Id
    public int m_WarExpeditionPage;                     //战役界面Page
    //MJLM爬塔
    public ClientDefine.S_MjlmClimbTowerInfo m_MjlmClimbTowerInfo;
    //MJLM世界BOSS
    public ClientDefine.S_MjlmClimbTowerInfo m_MjlmBossFightInfo;
    //MJLM爬塔挑战关卡返回的信息
    public ClientDefine.S_MjlmClimbTowerFightResult S_MjlmClimbTowerFightResult;
    //MJLM立马补充体力
    public ClientDefine.S_MjlmCDPackageInfo S_MjlmCDPackageInfo;
    //MJLM公会战界面
    public ClientDefine.GuildScoreRankingList m_GuildScoreRankingArr;
    public ClientDefine.CompetPlayerRankingList m_CopetPlayerRankingArr;
    public ClientDefine.GuildRankingList m_GuildRankingArr;
    public ClientDefine.GuildCompetChangeOppoMsg m_ChangeOppo;
    public ClientDefine.GuildFightLogList m_FightLogArr;
    //现场公会战出征时使用
    public short m_CrossFightIndex;        //0:
    public long m_CrossFightPlayerId;            //援助玩家数据库id
    public ClientDefine.TempleOpenBoxInfo m_TempleOpenBoxInfo;
    public List<ClientDefine.TempleBoxData> m_TempleBoxInfo;
    //公会战
    public ClientDefine.GuildCompetitionData  m_GuildCompetitionData;
    public ClientDefine.GuildCompetInspire  m_GuildInspireData;
    //我自己添加的数据
    //web
    public ClientDefine.S_MjlmWebInteractionData m_MjlmWebInteractionData;
    public ClientDefine.SMjlmAddressBookList m_AddressBookListData;
    public ClientDefine.SMjlmPrivateChatRecord m_PrivateChatRecord;
    public ClientDefine.SMjlmTurnTableRecrodList m_TurnTableRecrodData;
	public ClientDefine.SMjlmTurnGetItem m_TurnGetItemData;
    public ClientDefine.SMjlmRedPacketList m_RedPacketListData;
    public ClientDefine.SMjlmRedPacket m_RedPacket;
    //跨服商店
    public ClientDefine.S_CrossShopDataList m_AllCrossShopData;
    //跨服竞技场
    public ClientDefine.S_CrossBaseData m_CrossBaseWinData;
    public ClientDefine.S_CrossBattleRecordData m_CrossBattleRecordData;
    public ClientDefine.S_CrossLeaderData m_CrossLeaderboardData;

    //战斗系数
    public float HealCoefficient1 = 0.01f;
    public float HealCoefficient2 = 8f;
    public float DamageCoefficient = 1f;
    public float DamageCoefficient2 = 0.1f;
    public float DamageCoefficient3 = 0.01f;
    public float DamageCoefficient4 = 8f;
    public float BaseCriticalRate = 30f;
    public float BaseCriticalCoefficient1 = 0.01f;
    public float BaseCriticalCoefficient2 = 10f;
    public float BaseCriticalDamageRatio = 900f;
    public float CriticalDamageMax = 600f;
    public float GameSpeed = 1f;
    public float MainCityUIDelay = 0.3f;
    public float MageDamageAdd = 0.05f;
    public float WorriorDamageReduce = 0.2f;
    public float ArcherCriticalDamage = 0.5f;
    public float TwoHandSwordWorriorCritical = 0.2f;
    public float LifePecentByDamage = 5f;
    public float ReduceSkillCDTime = 0.2f;

    /// <summary>
    /// Seconds remaining. Update lowers these two timers and sets them to zero once they are no
    /// longer positive.
    /// </summary>
    public float m_RollTimer;
    public float m_ColdTimer;
    float m_refreshtime;
    /// <summary>
    /// Accumulator for the one-second stamina tick in Update. It starts at 1 and is set back to 1
    /// after each tick.
    /// </summary>
    float m_ReduceTime = 1f;

    public int m_LastBossFightIndex = 1;           //最后伤害列表选择武将页码
    public int m_CurrentIndex = -1;

    #region public
    /// <summary>
    /// Must run before most other members, because it replaces the player record and allocates the
    /// dictionaries, lists and sub-records they dereference. It then restores the saved normal and
    /// elite instance selections from PlayerPrefs.
    /// </summary>
    public void Init()
    {
        m_sPlayer = new ClientDefine.S_Player();
        m_sChapterMap = new Dictionary<int, ClientDefine.S_Chapter>();
        m_sItemMap = new Dictionary<int, ClientDefine.S_ItemsType>();
        m_sEquipMap = new Dictionary<ulong, ClientDefine.S_Equip>();
        m_sAchievement = new Dictionary<int, ClientDefine.S_AchievementData>();
        m_sRoleList = new List<ClientDefine.S_Role>();
        m_sFormationList = new List<ClientDefine.S_Formation>();
        m_sChatMsgList = new List<ClientDefine.S_ChatMsg>();
        m_sQuestData = new List<ClientDefine.S_QuestData>();
        m_sItemListEquiped = new List<ClientDefine.S_Item>();
        m_AllShopInfo = new ClientDefine.S_AllShopInfo();
        m_sDiscoveryList = new List<ClientDefine.S_Discovery>();
        m_sGameInfo = new ClientDefine.S_GameInfo();
        m_sTime = new ClientDefine.S_Time();
        m_ChangeInstanceData = new ClientDefine.S_ChangeInstanceData();
        m_AllActivityData = new ClientDefine.S_AllActivityData();
        m_RoleLevelUp = new ClientDefine.S_RoleLevelUp();
        m_CleanInstanceData = new ClientDefine.S_CleanInstanceData();
        m_AllNotice = new ClientDefine.S_AllNotice();
        m_StrAllEquip = new ClientDefine.S_StrengthAllEquip();
        m_SingleNotice = new ClientDefine.S_SingleNotice();
        m_sAllTrail = new List<ClientDefine.S_TrialType>();
        m_CombineFormulaData = new List<ItemData>();
        m_IsFirstLogin = true;
        m_IsFirstNewActivity = true;
        //add by ue4 websocket
        m_activityTrigger = new ClientDefine.S_ActivityTrigger();
        m_AllNewActivity = new ClientDefine.S_AllNewActivity();
        m_AllGuildShopData = new ClientDefine.S_GuildShopDataList();
        m_AllGuildDonateData = new ClientDefine.S_GuildDonateDataList();
        m_AllGuildDonateListData = new ClientDefine.S_GuildDonateList();
        m_GuildChartsListData = new ClientDefine.SMjlmGuildChartsList();
        m_RoleChartsListData = new ClientDefine.SMjlmRoleChartsList();
        m_PowerChartsListData = new ClientDefine.SMjlmPowerChartsList();
        m_PowerChartsPlayerData = new ClientDefine.SMjlmPowerChartsPlayerData();
        //公会
        m_AllGuild = new ClientDefine.S_AllGuild();
        m_SelfSocialAllInfo = new ClientDefine.S_SelfGuildAllInfo();
        m_GuildplayerInfo = new ClientDefine.S_GuildPlayerInfo();

        m_GuildAllFightStarRankInfo = new ClientDefine.S_GuildAllFightStarRankInfo();

        //get current instance
        string keyChapter = PlayerInfo.m_charName + "CurrInstance";
        // The InstanceID setter routes by PageBase.m_FightType, so this first load fills whichever
        // selection the current fight type picks. Switching to Elite makes the second load fill
        // the elite fields, and the type is left at Normal afterwards. Both writes go through
        // ClientDataManager.CurrNewPlayerData, not necessarily this instance, and a missing key
        // reads as 0.
        ClientDataManager.CurrNewPlayerData.InstanceID = PlayerPrefs.GetInt(keyChapter);
        PageBase.m_FightType = PageBase.FightType.Elite;
        string keyEliteChapter = PlayerInfo.m_charName + "CurrEliteInstance";
        ClientDataManager.CurrNewPlayerData.InstanceID = PlayerPrefs.GetInt(keyEliteChapter);
        PageBase.m_FightType = PageBase.FightType.Normal;

        //爬塔
        m_MjlmClimbTowerInfo = new ClientDefine.S_MjlmClimbTowerInfo();
        m_MjlmBossFightInfo = new ClientDefine.S_MjlmClimbTowerInfo();
        S_MjlmClimbTowerFightResult = new ClientDefine.S_MjlmClimbTowerFightResult();
        S_MjlmCDPackageInfo = new ClientDefine.S_MjlmCDPackageInfo();
        m_ServerBossData = new ClientDefine.ServerBossData();
        m_LastFightData = new ClientDefine.LastFightData();
        m_BossFightKeepData = new ClientDefine.BossFightKeepData();
        //经验神殿
        m_TempleOpenBoxInfo = new ClientDefine.TempleOpenBoxInfo();
        m_TempleBoxInfo = new List<ClientDefine.TempleBoxData>();
        //WEB聊天室
        m_MjlmWebInteractionData = new ClientDefine.S_MjlmWebInteractionData();
        m_AddressBookListData = new ClientDefine.SMjlmAddressBookList();
        m_PrivateChatRecord = new ClientDefine.SMjlmPrivateChatRecord();
        //公会战
        m_GuildCompetitionData = new ClientDefine.GuildCompetitionData();
        m_GuildBaseInfo = new ClientDefine.GuildBaseInfo();
        m_GuildEnter = new ClientDefine.GuildEnter();
        m_GuildCombat = new ClientDefine.GuildCombat();
        m_GuildInspire = new ClientDefine.Inspire();
        m_GuildRanks = new List<ClientDefine.S_GuildRank>();
        m_GuildPointRanks = new List<ClientDefine.S_GuildPointRank>();
        m_PersonRanks = new List<ClientDefine.S_PersonalRank>();
        m_CombatRanks = new List<ClientDefine.S_CombatRecordRank>();
        m_GuildScoreRankingArr = new ClientDefine.GuildScoreRankingList();
        m_CopetPlayerRankingArr = new ClientDefine.CompetPlayerRankingList();
        m_GuildRankingArr = new ClientDefine.GuildRankingList();
        m_ChangeOppo = new ClientDefine.GuildCompetChangeOppoMsg();
        m_FightLogArr = new ClientDefine.GuildFightLogList();
        m_GuildInspireData = new ClientDefine.GuildCompetInspire();
        //王座翻牌
        m_TurnTableRecrodData = new ClientDefine.SMjlmTurnTableRecrodList();
        m_TurnGetItemData = new ClientDefine.SMjlmTurnGetItem();
        //跨服商店
        m_AllCrossShopData = new ClientDefine.S_CrossShopDataList();
        m_CrossBaseWinData = new ClientDefine.S_CrossBaseData();
        m_CrossBattleRecordData = new ClientDefine.S_CrossBattleRecordData();
        m_CrossLeaderboardData = new ClientDefine.S_CrossLeaderData();
        m_RedPacketListData = new ClientDefine.SMjlmRedPacketList();
        m_RedPacket = new ClientDefine.SMjlmRedPacket();
    }

    /// <summary>
    /// 自动更新PlayerData的体力等数据
    /// </summary>
    public void Update()
    {
        // Every countdown is skipped while the player record is null. Each timer is lowered by
        // Time.unscaledDeltaTime, so Time.timeScale does not slow it. A timer that goes negative
        // is set to zero on the following call, not on the call that crossed zero. The sub-records
        // reached through ClientDataManager.CurrNewPlayerData must already exist, which Init
        // provides.
        if (PlayerInfo != null)
        {
            //神秘人任务倒计时
            if (PlayerInfo.m_discoveryStaminaSecond > 0)
            {
                PlayerInfo.m_discoveryStaminaSecond -= Time.unscaledDeltaTime;
            }
            else if (PlayerInfo.m_discoveryStaminaSecond < 0)
            {
                PlayerInfo.m_discoveryStaminaSecond = 0;
            }

            if (PlayerInfo.m_CurrentTiLiHuifuTime > 0)
            {

                //MJLM剩余时间
                m_ReduceTime -= Time.unscaledDeltaTime;
                // Stamina recovery ticks in whole seconds: the counter drops by 1 only after a
                // full second of frame time has built up. With 0.4 s frames, m_ReduceTime goes 1,
                // 0.6, 0.2, -0.2. The counter then drops and the accumulator is set back to 1, so
                // the 0.2 s overshoot is discarded.
                if (m_ReduceTime <= 0)
                {
                    PlayerInfo.m_CurrentTiLiHuifuTime--;
                    m_ReduceTime = 1;
                }
            }
            else if (PlayerInfo.m_CurrentTiLiHuifuTime <= 0)
            {
                PlayerInfo.m_CurrentTiLiHuifuTime = 0;
            }
            if (PlayerInfo.m_CurrentTowerHuifuTime > 0)
            {
                PlayerInfo.m_CurrentTowerHuifuTime -= Time.unscaledDeltaTime;
            }
            else if (PlayerInfo.m_CurrentTowerHuifuTime < 0)
            {
                PlayerInfo.m_CurrentTowerHuifuTime = 0;
            }

            if (PlayerInfo.m_GameRefreshTime > 0)
            {
                PlayerInfo.m_GameRefreshTime -= Time.unscaledDeltaTime;
            }
            else if (PlayerInfo.m_GameRefreshTime < 0)
            {
                PlayerInfo.m_GameRefreshTime = 0;
            }


            if (ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Surplustime > 0)
            {
                ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Surplustime -= Time.unscaledDeltaTime;
            }
            else if (ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Surplustime < 0)
            {
                ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Surplustime = 0;
            }
            if (ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_inspireOpenTime > 0)
            {
                ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_inspireOpenTime -= Time.unscaledDeltaTime;
            }
            else if (ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_inspireOpenTime < 0)
            {
                ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_inspireOpenTime = 0;
            }

            // Unlike the timers above, these two are set to zero in any call where they are not
            // positive, including exactly zero.
            if (m_RollTimer > 0)
            {
                m_RollTimer -= Time.unscaledDeltaTime;
            }
            else
            {
                m_RollTimer = 0;
            }
            if (m_ColdTimer > 0)
            {
                m_ColdTimer -= Time.unscaledDeltaTime;
            }
            else
            {
                m_ColdTimer = 0;
            }

            if (ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_times > 0)
            {
                ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_times -= UnityEngine.Time.unscaledDeltaTime;
            }
            else if (ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_times < 0)
            {
                ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_times = 0;
            }


            if (SocialDelegation.m_resultData != null)
            {
                // The delegation countdown runs only while m_Working is 1 and is never clamped. It
                // can therefore stop slightly below zero.
                if (SocialDelegation.m_resultData.m_FinishTime > 0 && SocialDelegation.m_resultData.m_Working == 1)
                {
                    SocialDelegation.m_resultData.m_FinishTime -= UnityEngine.Time.unscaledDeltaTime;
                }
            }

        }
    }

    //玩家数据
    public ClientDefine.S_Player PlayerInfo
    {
        get
        {
            return m_sPlayer;
        }
    }

    /// <summary>
    /// Records in PlayerPrefs, under a key made from the character name, that the first login has
    /// happened. IsFirstLogin reads the same key, and the m_IsFirstLogin field is not involved.
    /// </summary>
    public void FirstLogin()
    {
        string key = PlayerInfo.m_charName + "IsFirstLogin";
        PlayerPrefs.SetInt(key, 1);
    }

    public bool IsFirstLogin()
    {
        string key = PlayerInfo.m_charName + "IsFirstLogin";
        // A missing key reads as 0, so a character that has never been passed to FirstLogin counts
        // as a first login.
        int firstLogin = PlayerPrefs.GetInt(key, 0);
        if (firstLogin == 0)
        {
            return true;
        }
        return false;
    }
    //成就数据
    public Dictionary<int, ClientDefine.S_AchievementData> AllAchievemen
    {
        get
        {
            return m_sAchievement;
        }
    }

    //章节数据
    public Dictionary<int, ClientDefine.S_Chapter> DungeonInfo
    {
        get { return m_sChapterMap; }

    }
    public int GetChapterNum
    {
        get
        {
            // Counts the player's chapters for the current mode: keys up to 50 in Normal, keys
            // above 50 in Elite, and none for any other fight type. With keys 1, 2 and 51 it
            // returns 2 in Normal and 1 in Elite.
            int chapterNum = 0;
            foreach (KeyValuePair<int, ClientDefine.S_Chapter> chapter in m_sChapterMap)
            {
                if (PageBase.m_FightType == PageBase.FightType.Normal)
                {
                    if (chapter.Key <= 50) chapterNum++;
                }
                else if (PageBase.m_FightType == PageBase.FightType.Elite)
                {
                    if (chapter.Key > 50) chapterNum++;
                }
            }
            return chapterNum;
        }
    }

    //公会商店
    public Dictionary<int, ClientDefine.S_GuildShopData> AllGuildShop
    {
        get
        {
            return m_s_GuildShopData;
        }
    }

    //公会贡献
    public Dictionary<int, ClientDefine.S_GuildDonateData> AllGuildDonate
    {
        get
        {
            return m_s_GuildDonateData;
        }
    }

    //当前选中的关卡
    public int ChapterID
    {
        get
        {
            // Picks the normal or elite field by PageBase.m_FightType and returns 0 for any other
            // type. DungeonID and InstanceID below follow the same rule.
            int chapterID = 0;
            if (PageBase.m_FightType == PageBase.FightType.Normal)
            {
                chapterID = m_chapterID;
            }
            else if (PageBase.m_FightType == PageBase.FightType.Elite)
            {
                chapterID = m_EliteChapterID;
            }
            return chapterID;
        }
    }
    //当前选中的地牢，地牢可能包含主没，也可能包含幽灵副本
    public int DungeonID
    {
        get
        {
            int dungeonID = 0;
            if (PageBase.m_FightType == PageBase.FightType.Normal)
            {
                dungeonID = m_dungeonID;
            }
            else if (PageBase.m_FightType == PageBase.FightType.Elite)
            {
                dungeonID = m_EliteDungeonID;
            }
            return dungeonID;
        }
    }
    //当前选中的副本，副本可能包含幽灵副本
    public int InstanceID
    {
        get
        {
            int instanceID = 0;
            if (PageBase.m_FightType == PageBase.FightType.Normal)
            {
                instanceID = m_instanceID;
            }
            else if (PageBase.m_FightType == PageBase.FightType.Elite)
            {
                instanceID = m_EliteInstanceID;
            }
            return instanceID;
        }
        set
        {
            // Writes only the field for the current mode, then derives chapter and dungeon from
            // the MainPlotData row for the ID. If no row exists, chapter and dungeon keep their
            // previous values. Any other fight type ignores the assignment, and nothing is written
            // to PlayerPrefs.
            if (PageBase.m_FightType == PageBase.FightType.Normal)
            {
                m_instanceID = value;
                MainPlotData mainPlotData = DataTables.GetMainPlotData(m_instanceID);
                if (mainPlotData != null)
                {
                    m_chapterID = mainPlotData.m_Chapter;
                    m_dungeonID = mainPlotData.m_DungeonID;
                }
            }
            else if (PageBase.m_FightType == PageBase.FightType.Elite)
            {
                m_EliteInstanceID = value;
                MainPlotData m_EliteDungeonData = DataTables.GetMainPlotData(m_EliteInstanceID);
                if (m_EliteDungeonData != null)
                {
                    m_EliteChapterID = m_EliteDungeonData.m_Chapter;
                   m_EliteDungeonID = m_EliteDungeonData.m_DungeonID;                   
                }
            }
        }
    }

    public void SetCurrEliteInstanceID(int instanceID)
    {
        // Uses the same derivation as the InstanceID setter but always targets the elite fields,
        // whatever PageBase.m_FightType is. It also saves the ID under the per-character key that
        // Init reads back.
        m_EliteInstanceID = instanceID;
        MainPlotData EliteMainPlotData = DataTables.GetMainPlotData(m_EliteInstanceID);
        if (EliteMainPlotData != null)
        {
            m_EliteChapterID = EliteMainPlotData.m_Chapter;
            m_EliteDungeonID = EliteMainPlotData.m_DungeonID;          
        }
        string key = PlayerInfo.m_charName + "CurrEliteInstance";
        PlayerPrefs.SetInt(key, m_EliteInstanceID);
    }
    public void SetCurrInstanceID(int instanceID)
    {
        // Always targets the normal fields regardless of fight type. The ID is saved under the
        // CurrInstance key that Init restores from.
        m_instanceID = instanceID;
        MainPlotData mainPlotData = DataTables.GetMainPlotData(m_instanceID);
        if (mainPlotData != null)
        {
            m_chapterID = mainPlotData.m_Chapter;
            m_dungeonID = mainPlotData.m_DungeonID;
        }
        string key = PlayerInfo.m_charName + "CurrInstance";
        PlayerPrefs.SetInt(key, m_instanceID);
    }
    //返回已通关的最后地牢副本，小于5000的副本序号
    public int GetLastInstanceID()
    {
        // Walks every chapter's instance map and keeps the last key below 5000 it meets. The
        // answer therefore follows the maps' enumeration order rather than being a computed
        // maximum, and it is 0 when no key qualifies.
        int lastInstanceID = 0;
        foreach (KeyValuePair<int, ClientDefine.S_Chapter> chapter in m_sChapterMap)
        {
            foreach (KeyValuePair<int, ClientDefine.S_Instance> instance in chapter.Value.m_instanceMap)
            {
                if (instance.Key < 5000)
                {
                    lastInstanceID = instance.Key;
                }
            }
        }
        return lastInstanceID;
    }

    //跳至上一个关卡
    public bool PreChapter()
    {
        // When Book_Dungeon.BoxInstanceID is positive, the step is taken from that instance's
        // chapter instead of ChapterID, so its MainPlotData row must exist. The result is whatever
        // ChooseChapter returns, which is false when the target chapter is not in the player's
        // map.
        if (Book_Dungeon.BoxInstanceID > 0)
        {
            return ChooseChapter(DataTables.GetMainPlotData(Book_Dungeon.BoxInstanceID).m_Chapter - 1);
        }
        else
            return ChooseChapter(ChapterID - 1);

    }
    //跳至下一个关卡
    public bool NextChapter()
    {
        // Mirror of PreChapter that steps one chapter forward from the box instance's chapter or
        // from ChapterID.
        if (Book_Dungeon.BoxInstanceID > 0)
            return ChooseChapter(DataTables.GetMainPlotData(Book_Dungeon.BoxInstanceID).m_Chapter + 1);
        else
        return ChooseChapter(ChapterID + 1);

    }
    //使用关卡ID，访问关卡
    public bool ChooseChapter(int chapterID)
    {
        // Returns false without any change unless the target chapter is in the player's map. If
        // the relevant instance (the box instance when set, otherwise InstanceID) is known to the
        // player, the new instance comes from SetInstanceIDWhenChangeChapter. Otherwise it is the
        // chapter's first MainPlotData row. Assigning InstanceID updates chapter and dungeon for
        // the current mode without persisting anything.
        if (IsChapterActive(chapterID))
        {
            ClientDefine.S_Instance instance;
            if (Book_Dungeon.BoxInstanceID > 0)
                instance = GetInstance(Book_Dungeon.BoxInstanceID);
            else
                instance = GetInstance(InstanceID);

            if (instance != null)
            {
                InstanceID = SetInstanceIDWhenChangeChapter(chapterID);
            }
            else
            {
                InstanceID = DataTables.GetFirstMainPlotData(chapterID).m_ID;
            }
            return true;
        }
        return false;
    }
    public int SetInstanceIDWhenChangeChapter(int chapterID)
    {
        // Expects the chapter to be in the player's map, which ChooseChapter guarantees;
        // chapterData is dereferenced without a check. It starts from the chapter's first plot
        // row. Then, for each instance with plot data in enumeration order, it sets the result to
        // the largest key seen so far. It steps the result back by one when that instance is
        // conditional and the chapter is active, fully starred and its conditional instance
        // cleared.
        int setInstanceID = DataTables.GetFirstMainPlotData(chapterID).m_ID;

        ClientDefine.S_Chapter chapterData = ClientDataManager.CurrNewPlayerData.GetChapter(chapterID);
        bool chapterIsCompleted = ClientDataManager.CurrNewPlayerData.IsChapterComplete(chapterID);
        bool discoveryIsCompleted = ClientDataManager.CurrNewPlayerData.IsDiscoveryComplete(chapterID);
        bool chapterIsActived = ClientDataManager.CurrNewPlayerData.IsChapterActive(chapterID);

        int maxInstanceIndex = 0;

        foreach (var item in chapterData.m_instanceMap)
        {
            if (item.Value.m_plotData == null) continue;
            if (item.Key > maxInstanceIndex)
                maxInstanceIndex = item.Key;
            setInstanceID = maxInstanceIndex;


            // Later entries reassign the result, so the step back survives only if no larger key
            // follows. Keys 101, 102 and 103, with 103 conditional and all three checks true, give
            // 101, then 102, then 103 reduced to 102.
            if (item.Value.m_plotData.m_BattleType == DBDungeonInstance.BATTLE_TYPE.BTY_CONDITIONAL && chapterIsActived && chapterIsCompleted && discoveryIsCompleted)
            {   //当前章节不是神秘人esc
                setInstanceID--;
            }
        }

        return setInstanceID;
    }

    //返回当前选中的副本数据
    public ClientDefine.S_Instance GetCurrInstance()
    {
        // Uses the mode-dependent InstanceID, so for fight types other than Normal and Elite it
        // looks up instance 0.
        return GetInstance(InstanceID);
    }
    //返回当前选中的关卡数据
    public ClientDefine.S_Chapter GetCurrChapter()
    {
        return GetChapter(ChapterID);
    }
    //根据当前关卡返回下一个关卡
    public ClientDefine.S_Chapter GetNextChapter()
    {
        // Returns null when the chapter after ChapterID is not in the player's map.
        if (!ClientDataManager.CurrNewPlayerData.IsChapterActive(ChapterID + 1)) return null;
            return GetChapter(ChapterID + 1);
    }
    //关卡ID是否小于等于当前最大关卡ID
    public bool IsChapterActive(int chapterID)
    {
        // A chapter is active exactly when m_sChapterMap has an entry for it, whatever that
        // entry's stars are.
        if (GetChapter(chapterID) != null)
            return true;
        else
            return false;
    }

    //章节是否完成
    public bool IsChapterComplete(int chapterID)
    {
        // A chapter is complete when every non-conditional instance has 3 stars. Conditional
        // instances are ignored, so a chapter with no other instances counts as complete. Each
        // instance's m_plotData is read without a null check.
        if (!m_sChapterMap.ContainsKey(chapterID))
            return false;
        foreach (var instance in m_sChapterMap[chapterID].m_instanceMap)
        {
            if (instance.Value.m_plotData.m_BattleType == DBDungeonInstance.BATTLE_TYPE.BTY_CONDITIONAL) continue;
            if (instance.Value.m_stars < 3) return false;
        }
        return true;
    }
    //神秘人是否通关
    public bool IsDiscoveryComplete(int chapterID)
    {
        // Returns true as soon as one conditional instance in the chapter has at least 1 star.
        // Returns false for an unknown chapter or one with no starred conditional instance.
        if (!m_sChapterMap.ContainsKey(chapterID))
            return false;
        foreach (var instance in m_sChapterMap[chapterID].m_instanceMap)
        {
            if (instance.Value.m_plotData.m_BattleType != DBDungeonInstance.BATTLE_TYPE.BTY_CONDITIONAL) continue;
            if (instance.Value.m_stars >= 1) return true;
        }
        return false;
    }
    //根据关卡ID获取关卡
    public ClientDefine.S_Chapter GetChapter(int chapterID)
    {
        if (m_sChapterMap.ContainsKey(chapterID))
            return m_sChapterMap[chapterID];
        else
            return null;
    }
    //根据副本ID获取副本
    public ClientDefine.S_Instance GetInstance(int instanceID)
    {
        // Searches all chapters, and the first chapter whose map holds the instance ID wins.
        // Returns null when no chapter has it.
        foreach (var chapter in m_sChapterMap)
        {
            if (chapter.Value.m_instanceMap.ContainsKey(instanceID))
            {
                return chapter.Value.m_instanceMap[instanceID];
            }
        }
        return null;
    }

    //根据副本ID，获取副本是否通关
    public bool IsInstancePass(int instanceID)
    {
        // An instance counts as passed with at least one star. An instance found in no chapter
        // counts as not passed.
        foreach (var chapter in m_sChapterMap)
        {
            if (chapter.Value.m_instanceMap.ContainsKey(instanceID))
            {
                if (chapter.Value.m_instanceMap[instanceID].m_stars > 0)
                    return true;
            }
        }
        return false;
    }

    //根据关卡ID，获取关卡星级
    public int GetChapterStarCount(int chapterID)
    {
        // The caller passes a mode-relative chapter number, and Elite adds 50 to reach the elite
        // chapter key. The result is the lowest star count over non-conditional instances, capped
        // at 3. Stars 3, 2 and 3 give 2, a chapter with only conditional instances gives 3, and an
        // unknown chapter gives 0.
        if (PageBase.m_FightType == PageBase.FightType.Elite)
        {
            chapterID = chapterID + 50;
        }
        int starNum = 3;
        if ((m_sChapterMap == null) || !m_sChapterMap.ContainsKey(chapterID))
            return 0;
        ClientDefine.S_Chapter chapter = m_sChapterMap[chapterID];
        if (chapter == null)
            return 0;
        foreach (var instance in chapter.m_instanceMap)
        {
            if (instance.Value.m_plotData.m_BattleType == DBDungeonInstance.BATTLE_TYPE.BTY_CONDITIONAL) continue;	//排除神秘boss
            if (starNum > instance.Value.m_stars) starNum = instance.Value.m_stars;
        }
        return starNum;
    }

    #region trigger
    //设置默认显示武将的索引
    public void MarkDefaultActor()
    {
        // The roles are sorted first, so the stored index refers to the new order. m_markRoleIndex
        // is set only when a role with table ID 1000002 exists and GetLastInstanceID is below 302.
        // Otherwise the field keeps its previous value.
        SortRoleList();
        for (int i = 0; i < m_sRoleList.Count; i++)
        {
            var role = m_sRoleList[i];
            if (role.m_tableID == 1000002 && ClientDataManager.CurrNewPlayerData.GetLastInstanceID() < 302)
            {
                m_markRoleIndex = m_sRoleList.IndexOf(role);
                break;
            }
        }
    }
    #endregion

    //从穿上装备列表删除物品
    public void DeleteItemFromEquipedList(ulong itemGuid)
    {
        // Finds the last equipped item with this guid and removes that object. An unknown guid
        // does nothing.
        ClientDefine.S_Item item = null;
        for (int i = 0; i < m_sItemListEquiped.Count; i++)
        {
            ClientDefine.S_Item curItem = m_sItemListEquiped[i];
            if (curItem.m_itemGuid == itemGuid)
                item = curItem;
        }
        if (item != null)
            m_sItemListEquiped.Remove(item);
    }
    //添加物品到穿上装备列表
    public void AddItemToEquipedList(ClientDefine.S_Item newItem)
    {
        //有则不添加
        for (int i = 0; i < m_sItemListEquiped.Count; i++)
        {
            // Guid is the identity: an item whose guid is already listed is not added again, and
            // the existing entry stays unchanged. A new item gets its table data filled in before
            // it is stored.
            ClientDefine.S_Item item = m_sItemListEquiped[i];
            if (newItem.m_itemGuid == item.m_itemGuid)
            {
                return;
            }
        }
        newItem.m_data = DataTables.GetItemData(newItem.m_tableID);
        m_sItemListEquiped.Add(newItem);
    }
    //添加物品到背包，结构待定
    public void AddItemToBag(ClientDefine.S_Item newItem)
    {
        // Each item type owns a slot map numbered from 1 to MaxPosNum. An item whose table row is
        // missing is not stored at all. An item whose guid is already present replaces that slot
        // in place; otherwise it is appended at MaxPosNum + 1. For a type with slots 1 to 3, a new
        // guid lands in slot 4 and MaxPosNum becomes 4.
        newItem.m_data = DataTables.GetItemData(newItem.m_tableID);
        if (newItem.m_data != null)
        {
            if (m_sItemMap.ContainsKey(newItem.m_data.m_Type))
            {
                ClientDefine.S_ItemsType itemsType = m_sItemMap[newItem.m_data.m_Type];

                bool isNew = true;
                //将物品放入相应类型的背包中 
                for (int i = 1; i <= itemsType.MaxPosNum; i++)
                {
                    // The scan does not stop at the first match, so every slot holding this guid
                    // is replaced with the new item.
                    if (itemsType.m_itemMapType.ContainsKey(i))
                    {
                        ClientDefine.S_Item item = itemsType.m_itemMapType[i];
                        if (item.m_itemGuid == newItem.m_itemGuid)
                        {
                            isNew = false;
                            itemsType.m_itemMapType[i] = newItem;
                            Debug.Log(string.Format("ISNewfalse pos{0},itemtableID{1}", i, newItem.m_tableID));
                        }
                    }
                }

                //如果是新物品则创建
                if (isNew)
                {
                    itemsType.MaxPosNum++;
                    itemsType.m_itemMapType[itemsType.MaxPosNum] = newItem;
                    Debug.Log(string.Format("ISNewtrue pos{0},itemtableID{1}", itemsType.MaxPosNum, newItem.m_tableID));
                }
            }
            else //如果该类型一个都没有
            {
                // First item of its type: a new type record is created with the item in slot 1 and
                // MaxPosNum set to 1.
                ClientDefine.S_ItemsType itemsType = new ClientDefine.S_ItemsType();
                itemsType.m_itemMapType[1] = newItem;
                m_sItemMap[newItem.m_data.m_Type] = itemsType;
                m_sItemMap[newItem.m_data.m_Type].MaxPosNum = 1;
                Debug.Log(string.Format("NoItem pos{0},itemtableID{1}", 1, newItem.m_tableID));
            }
        }
    }
    //从背包中删除物品
    public void DeleteItemFromBag(ulong itemGuid)
    {
        // Only item types 1 to 5 are searched, slot by slot, for the guid.
        int itemType = 0;
        int itemPos = 0;
        for (int i = 1; i <= 5; i++)
        {
            if (m_sItemMap.ContainsKey(i))
            {
                for (int j = 1; j <= m_sItemMap[i].MaxPosNum; j++)
                {
                    if (m_sItemMap[i].m_itemMapType.ContainsKey(j) && m_sItemMap[i].m_itemMapType[j].m_itemGuid == itemGuid)
                    {
                        itemType = i;
                        itemPos = j;
                        break;
                    }
                }
            }
        }
        if (m_sItemMap.ContainsKey(itemType))
        {
            // A type with a single slot is simply emptied and its MaxPosNum set to 0. The type
            // record itself stays in the map.
            if (m_sItemMap[itemType].MaxPosNum == 1)
            {
                m_sItemMap[itemType].m_itemMapType.Remove(itemPos);
                m_sItemMap[itemType].MaxPosNum = 0;
            }
            else
            {
                if (itemPos == m_sItemMap[itemType].MaxPosNum)
                {
                    m_sItemMap[itemType].m_itemMapType.Remove(itemPos);
                    m_sItemMap[itemType].MaxPosNum -= 1;
                }
                else
                {
                    // Removal keeps the slots contiguous: later slots shift down by one and the
                    // last slot is dropped. With slots 1 to 4 and the item in slot 2, slot 2 takes
                    // slot 3's item and slot 3 takes slot 4's. Slot 4 is then removed and
                    // MaxPosNum becomes 3.
                    for (int newIndex = 1; newIndex < m_sItemMap[itemType].MaxPosNum; newIndex++)
                    {
                        if (newIndex >= itemPos)
                            if (m_sItemMap[itemType].m_itemMapType.ContainsKey(newIndex + 1))
                            {
                                m_sItemMap[itemType].m_itemMapType[newIndex] = m_sItemMap[itemType].m_itemMapType[newIndex + 1];
                            }
                    }
                    m_sItemMap[itemType].m_itemMapType.Remove(m_sItemMap[itemType].MaxPosNum);
                    m_sItemMap[itemType].MaxPosNum -= 1;
                }
            }
        }
    }
    //删除武器
    public void DeleteEquipFromBag(ulong itemGuid)
    {
        // Uses the same compaction as DeleteItemFromBag, but only within item type 5. itemPos
        // stays 0 when the guid is absent, and the range check below then skips removal. If the
        // guid occurs in two slots, the last one found is removed.
        int itemPos = 0;
        if (!m_sItemMap.ContainsKey(5)) return;

        ClientDefine.S_ItemsType itemsType = m_sItemMap[5];
        for (int j = 1; j <= itemsType.MaxPosNum; j++)
        {
            if (itemsType.m_itemMapType.ContainsKey(j) && itemsType.m_itemMapType[j].m_itemGuid == itemGuid)
            {
                itemPos = j;
            }
        }
        if (itemPos > 0 && itemPos <= itemsType.MaxPosNum)
        {
            if (itemsType.MaxPosNum == 1)
            {
                itemsType.m_itemMapType.Remove(itemPos);
                itemsType.MaxPosNum = 0;
            }
            else
            {
                if (itemPos == itemsType.MaxPosNum)
                {
                    itemsType.m_itemMapType.Remove(itemPos);
                    itemsType.MaxPosNum--;
                }
                else
                {
                    for (int newIndex = 1; newIndex < itemsType.MaxPosNum; newIndex++)
                    {
                        if (newIndex >= itemPos)
                            if (itemsType.m_itemMapType.ContainsKey(newIndex + 1))
                            {
                                itemsType.m_itemMapType[newIndex] = itemsType.m_itemMapType[newIndex + 1];
                            }
                    }
                    itemsType.m_itemMapType.Remove(itemsType.MaxPosNum);
                    itemsType.MaxPosNum--;
                }
            }
        }
    }
    //根据物品guid获取物品数据 
    public ClientDefine.S_Item itemDataFromGuid(ulong guid)
    {
        // Linear scan over every type and slot. Returns the first match in enumeration order, or
        // null.
        foreach (KeyValuePair<int, ClientDefine.S_ItemsType> itemMap in m_sItemMap)
        {
            foreach (KeyValuePair<int, ClientDefine.S_Item> item in itemMap.Value.m_itemMapType)
            {
                if (item.Value.m_itemGuid == guid)
                {
                    return item.Value;
                }
            }
        }
        return null;
    }

    //根据物品table ID获取物品数据 
    public ClientDefine.S_Item itemDataFromTableID(uint TableID)
    {
        // The uint argument is widened to long for the comparison. Returns the first matching item
        // in enumeration order, or null.
        foreach (KeyValuePair<int, ClientDefine.S_ItemsType> itemMap in m_sItemMap)
        {
            foreach (KeyValuePair<int, ClientDefine.S_Item> item in itemMap.Value.m_itemMapType)
            {
                if (item.Value.m_tableID == (long)TableID)
                {
                    return item.Value;
                }
            }
        }
        return null;
    }
    //根据物品table ID 获取该ID物品的总数量
    public int GetItemNum(int tableID)
    {
        // Adds m_num over every slot of every type holding this table ID, so stacks split across
        // slots are summed. Returns 0 when the player has none.
        int num = 0;
        foreach (KeyValuePair<int, ClientDefine.S_ItemsType> itemMap in m_sItemMap)
        {
            foreach (KeyValuePair<int, ClientDefine.S_Item> item in itemMap.Value.m_itemMapType)
            {
                if (item.Value.m_tableID == tableID)
                    num += (int)item.Value.m_num;
            }
        }
        return num;
    }

    //英雄
    public ClientDefine.S_Role GetRole(int index)
    {
        // Returns null for an index past the end of the list. The index must not be negative.
        if (index < m_sRoleList.Count)
            return m_sRoleList[index];
        return null;
    }

    public ClientDefine.S_Role GetRoleByTableID(int tablID)
    {
        // Null entries are skipped here. GetRoleByObjID, below, reads every entry without that
        // check.
        for (int i = 0; i < m_sRoleList.Count; i++)
        {
            ClientDefine.S_Role curRole = m_sRoleList[i];
            if (curRole != null)
            {
                if (curRole.m_tableID == tablID)
                    return curRole;
            }
        }
        return null;
    }

    public ClientDefine.S_Role GetRoleByObjID(int objid)
    {
        for (int i = 0; i < m_sRoleList.Count; i++)
        {
            ClientDefine.S_Role curRole = m_sRoleList[i];
            if (curRole.m_objID == objid)
                return curRole;
        }
        return null;
    }

    public ClientDefine.S_Equip GetWeapon(ClientDefine.S_Role role)
    {
        // The weapon is the item stored under key 301 in the role's item map. Returns null when
        // the role, the map, that entry or its equip record is missing.
        if (role == null || role.m_ItemMap == null)
            return null;
        if (role.m_ItemMap.ContainsKey(301))
        {
            ClientDefine.S_Item item = role.m_ItemMap[301];
            if(item != null && item.m_equip !=null)
                return item.m_equip;
        }
        return null;
    }


    #region 排序
    /// <summary>
    /// Rebuilds m_sAllTrail in two stages. First each trial type is bucketed by the table type of
    /// its first trial: buckets 3, 1 and 2 are added back in that order, each sorted by ascending
    /// typeID. A type whose first trial has any other table type is dropped. The whole list is then
    /// sorted again by status and level limit, and every type needs at least one trial.
    /// </summary>
    public void SortTypeTrial()
    {
        List<ClientDefine.S_TrialType> resourceStoneList = new List<ClientDefine.S_TrialType>();
        List<ClientDefine.S_TrialType> clothesList = new List<ClientDefine.S_TrialType>();
        List<ClientDefine.S_TrialType> great_challengeList = new List<ClientDefine.S_TrialType>();
        //数据分类
        foreach (ClientDefine.S_TrialType m_sTrialTypeData in this.m_sAllTrail)
        {
            if (m_sTrialTypeData.trialDataList[0].tableData.m_Type == 3)
            {
                resourceStoneList.Add(m_sTrialTypeData);
            }
            else if (m_sTrialTypeData.trialDataList[0].tableData.m_Type == 2)
            {
                great_challengeList.Add(m_sTrialTypeData);
            }
            else if (m_sTrialTypeData.trialDataList[0].tableData.m_Type == 1)
            {
                clothesList.Add(m_sTrialTypeData);
            }
        }
        resourceStoneList.Sort(delegate (ClientDefine.S_TrialType typeTrialData1, ClientDefine.S_TrialType typeTrialData2)
        {
            return (typeTrialData1.typeID < typeTrialData2.typeID) ? -1 : 1;
        });
        clothesList.Sort(delegate (ClientDefine.S_TrialType typeTrialData1, ClientDefine.S_TrialType typeTrialData2)
        {
            return (typeTrialData1.typeID < typeTrialData2.typeID) ? -1 : 1;
        });
        great_challengeList.Sort(delegate (ClientDefine.S_TrialType typeTrialData1, ClientDefine.S_TrialType typeTrialData2)
        {
            return (typeTrialData1.typeID < typeTrialData2.typeID) ? -1 : 1;
        });
        this.m_sAllTrail.Clear();
        //按优先级显示
        this.m_sAllTrail.AddRange(resourceStoneList);
        this.m_sAllTrail.AddRange(clothesList);
        this.m_sAllTrail.AddRange(great_challengeList);
        //再排序
        m_sAllTrail.Sort(delegate (ClientDefine.S_TrialType typeTrialData1, ClientDefine.S_TrialType typeTrialData2)
        {
            // GetTypeStatus is reached through ClientDataManager.CurrNewPlayerData, and a type's
            // status is its first trial's openStatus.
            ClientDefine.TRIAL_STATUS statuserSelf = ClientDataManager.CurrNewPlayerData.GetTypeStatus(typeTrialData1);
            ClientDefine.TRIAL_STATUS statuserOther = ClientDataManager.CurrNewPlayerData.GetTypeStatus(typeTrialData2);
            int dungeonIdSelf = typeTrialData1.trialDataList[0].tableData.m_LevelLimit;
            int dungeonIdOther = typeTrialData2.trialDataList[0].tableData.m_LevelLimit;
            // Status compares by the enum's underlying value, higher first: statuses 2 and 1 put
            // the status-2 type ahead. With equal statuses, the first trials' m_LevelLimit
            // decides, so 10 comes before 20.
            if (statuserSelf > statuserOther)
            {
                return -1;
            }
            else if (statuserSelf == statuserOther)
            {
                return dungeonIdSelf < dungeonIdOther ? -1 : 1;
            }
            return 1;
        });
    }


    /// <summary>
    /// Puts the roles of the current formation first and all other roles after, with each group
    /// ordered by fight value, highest first. m_sRoleList is replaced by a new list object, so a
    /// reference to the old list held elsewhere keeps the old order. A formation unit missing from
    /// m_sRoleList is still added to the front group.
    /// </summary>
    public void SortRoleList()
    {
        List<ClientDefine.S_Role> allActorList = new List<ClientDefine.S_Role>(m_sRoleList);   //所有的角色列表
        List<ClientDefine.S_Role> FormationList = new List<ClientDefine.S_Role>();
        List<ClientDefine.S_Role> newSortList = new List<ClientDefine.S_Role>();

        ClientDefine.S_Formation currFormation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
        if (currFormation != null)
        {
            foreach (var rd in currFormation.unitMap.Values)
            {
                if (rd != null)
                {
                    allActorList.Remove(rd);
                    FormationList.Add(rd);
                }
            }
            SortByRoleFightValue(FormationList);
            SortByRoleFightValue(allActorList);
            newSortList.AddRange(FormationList);        //先添加已上阵的角色
            newSortList.AddRange(allActorList);         //再添加剩余角色               
        }
        else
        {
            SortByRoleFightValue(allActorList);
            newSortList.AddRange(allActorList);
        }
        m_sRoleList = newSortList;
    }

    public void SortByRoleFightValue(List<ClientDefine.S_Role> role)
    {
        // In-place bubble sort, descending by m_fightValue. Each of Count passes walks from the
        // end and swaps a neighbouring pair when the later value is strictly larger, so roles with
        // equal values keep their relative order. Values 5, 9, 7 become 9, 5, 7 after one pass and
        // 9, 7, 5 after the next.
        if (role.Count >= 2)
        {
            for (int j = 0; j < role.Count; j++)
            {
                ClientDefine.S_Role tempRole;
                for (int i = role.Count - 1; i > 0; i--)
                {
                    if (role[i].m_fightValue > role[i - 1].m_fightValue)
                    {
                        tempRole = role[i];
                        role[i] = role[i - 1];
                        role[i - 1] = tempRole;
                    }
                }
            }
        }
    }

    //技能等级
    public int GetSkillLevel(Actor actor, int skillID)
    {
        // The main skill is checked first, then the skill list. Returns 0 when the role has no
        // skill with this ID. The actor's main skill and its data are read without a check, so
        // they must be set.
        if (skillID == actor.m_roleData.m_mainSkillData.m_data.m_ID)
        {
            return actor.m_roleData.m_mainSkillData.m_level;
        }
        for (int i = 0; i < actor.m_roleData.m_skillDataList.Count; i++)
        {
            ClientDefine.S_Skill skill = actor.m_roleData.m_skillDataList[i];
            if (skill != null && skill.m_data != null && skill.m_data.m_ID == skillID)
                return skill.m_level;
        }
        return 0;
    }

    //读取技能，
    public void ReadSkillLevel(ClientDefine.S_Role role, short mainSkillLevel, List<short> skillLevelList)
    {
        // Rebuilds a role's skills from its skill group row. The main skill is replaced only when
        // the group has a positive main skill ID; otherwise the old main skill stays. List skills
        // take their level from skillLevelList at the same index as the group's skill ID, so
        // skipped IDs still use an index. IDs 11, 0, 13 with levels 4, 5, 6 give skill 11 at level
        // 4 and skill 13 at level 6.
        HeroSkillGroupData groupData = DataTables.GetHeroSkillGroupData(role.m_data.m_SkillGroup);
        if (groupData.m_MainSkillID > 0)
        {
            ClientDefine.S_Skill skill = new ClientDefine.S_Skill();
            skill.m_data = DataTables.GetSkillData(groupData.m_MainSkillID);
            skill.m_valueData = DataTables.GetSkillValueData(groupData.m_MainSkillID);
            skill.m_level = mainSkillLevel;
            role.m_mainSkillData = skill;
        }
        //使用此方式不会开辟新空间，之前数据保留，所谓的清空只是将其Count变为0而已
        role.m_skillDataList.Clear();
        // At most MAX_ROLE_SKILL_NUM group entries are read. skillLevelList needs an entry at
        // every index whose skill ID is positive.
        for (int i = 0; i < ClientDefine.MAX_ROLE_SKILL_NUM; i++)
        {
            if (i >= groupData.m_SkillIDList.Count)
            {
                continue;
            }
            ClientDefine.S_Skill newSkill = new ClientDefine.S_Skill();
            int curSkillID = groupData.m_SkillIDList[i];
            if (curSkillID <= 0)
            {
                continue;
            }
            newSkill.m_data = DataTables.GetSkillData(curSkillID);
            newSkill.m_valueData = DataTables.GetSkillValueData(curSkillID);
            newSkill.m_level = skillLevelList[i];
            role.m_skillDataList.Add(newSkill);
        }
    }


    //战斗力
    public int GetFightValue()
    {
        // Sums the fight values of the non-null units in the current formation. Returns 0 when
        // there is no current formation.
        int fv = 0;
        ClientDefine.S_Formation uf = GetCurrFormation();
        if (uf == null)
            return 0;
        foreach (ClientDefine.S_Role role in uf.unitMap.Values)
        {
            if (role == null) continue;
            fv += role.m_fightValue;
        }
        return fv;
    }


    //当前阵型
    public ClientDefine.S_Formation GetCurrFormation()
    {
        // m_sPlayer.m_currFormation is an index into m_sFormationList. An index past the end
        // yields null, and callers treat that as no formation.
        return GetFormation(m_sPlayer.m_currFormation);
    }

    //阵型
    public ClientDefine.S_Formation GetFormation(int index)
    {
        if (index < m_sFormationList.Count)
            return m_sFormationList[index];
        return null;
    }


    #endregion

    /// <summary>
    /// Scales health (index 0), physical and magic attack (2, 3) and physical and magic defense (4,
    /// 5) by 1 plus the group's extra rates; index 1 is left alone. When the server config for
    /// m_serverID has m_EnemyGroupFix equal to 1, the group's fix values are added to each factor
    /// first. Health 1000 with ExtraRateHP 0.2 and HPFix 0.05 becomes 1000 × 1.25 = 1250. Runtime
    /// HP is not recalculated here.
    /// </summary>
    public static void SetEnemyGroupAttRate(ClientDefine.S_Role roleData, EnemyGroupData m_enmyGroup)
    {
        if (m_enmyGroup != null)
        {
            float extraRateHP = 1 + m_enmyGroup.m_ExtraRateHP;
            float extraRatePA = 1 + m_enmyGroup.m_ExtraRatePA;
            float extraRateMA = 1 + m_enmyGroup.m_ExtraRateMA;
            float extraRatePD = 1 + m_enmyGroup.m_ExtraRatePD;
            float extraRateMD = 1 + m_enmyGroup.m_ExtraRateMD;
            ServerConfig sConfig = DataTables.GetServerConfigData(ClientDataManager.CurrNewPlayerData.m_serverID);          
            if (sConfig != null && sConfig.m_EnemyGroupFix == 1)
            {
                extraRateHP = extraRateHP + m_enmyGroup.m_HPFix;
                extraRatePA = extraRatePA + m_enmyGroup.m_PAFix;
                extraRateMA = extraRateMA + m_enmyGroup.m_MAFix;
                extraRatePD = extraRatePD + m_enmyGroup.m_PDFix;
                extraRateMD = extraRateMD + m_enmyGroup.m_MDFix;
            }
            // Each value is cast to int, multiplied as a float and truncated, so 333 × 1.1 = 366.3
            // is stored as 366.
            roleData.m_attrList[0] = (int)((int)roleData.m_attrList[0] * extraRateHP);
            roleData.m_attrList[2] = (int)((int)roleData.m_attrList[2] * extraRatePA);
            roleData.m_attrList[3] = (int)((int)roleData.m_attrList[3] * extraRateMA);
            roleData.m_attrList[4] = (int)((int)roleData.m_attrList[4] * extraRatePD);
            roleData.m_attrList[5] = (int)((int)roleData.m_attrList[5] * extraRateMD);
        }
    }

    /// <summary>
    /// Builds a role from table data alone. Levels of 0 or below become 1, and levels of 999 or
    /// above become the team level. Returns null when no base attribute row exists. Whenever that
    /// row does exist, the level ratio row must exist too, because it is dereferenced next.
    /// </summary>
    public ClientDefine.S_Role CreateNewRole(int heroID, short level, bool isEnemy = false)
    {
        ClientDefine.S_Role role = new ClientDefine.S_Role();
        role.m_tableID = heroID;
        if (level <= 0)
        {
            level = 1;
        }
        if (level >= 999)
        {
            level = (short)ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;
        }
        role.m_level = level;
        role.m_data = DataTables.GetBaseAttributeData(heroID);
        RoleLeverUpRatio roleRatioData = DataTables.GetRoleLeverUpRatioData(level);
        if (role.m_data == null)
            return null;
        // Growth scales with level − 1, and the sum is multiplied by the level's ratio. Health
        // 500, HealthGrowth 20, level 10 and m_Life 1.5 give (500 + 180) × 1.5 = 1020.
        int temp = (int)((role.m_data.m_Health + (role.m_data.m_HealthGrowth * (level - 1))) * roleRatioData.m_Life);
        if (heroID == 8000005) //hack 小贝的生命值在界面中要帅一点
        {
            // For this hero the ratio is divided back out after truncation, leaving about base
            // plus growth.
            temp =(int)(temp/roleRatioData.m_Life);
        }
        // The Add order fixes the indices that other methods use. These are 0 health, 1 armor (no
        // level ratio), 2 physical attack, 3 magic attack, 4 physical defense and 5 magic defense.
        // After them come crit, tenacity, crit damage, the four deepen values, energy speed and
        // skill damage, all taken unscaled from the table.
        role.m_attrList.Add(temp);
        int temp1 = (int)(role.m_data.m_Armor + (role.m_data.m_ArmorGrowth * (level - 1)));
        role.m_attrList.Add(temp1);
        int temp2 = (int)((role.m_data.m_PhysicalAttack + (role.m_data.m_PhysicalAttackGrowth * (level - 1))) * roleRatioData.m_PhyAttack);
        role.m_attrList.Add(temp2);
        int temp3 = (int)((role.m_data.m_MagicAttack + (role.m_data.m_MagicAttackGrowth * (level - 1))) * roleRatioData.m_MagicAttack);
        role.m_attrList.Add(temp3);
        int temp4 = (int)((role.m_data.m_PhysicalDefense + (role.m_data.m_PhysicalDefenseGrowth * (level - 1))) * roleRatioData.m_PhyDefence);
        role.m_attrList.Add(temp4);
        int temp5 = (int)((role.m_data.m_MagicDefense + (role.m_data.m_MagicDefenseGrowth * (level - 1))) * roleRatioData.m_MagicDefence);
        role.m_attrList.Add(temp5);
        role.m_attrList.Add(role.m_data.m_Crit);
        role.m_attrList.Add(role.m_data.m_Tenacity);
        role.m_attrList.Add(role.m_data.m_CritDamage);
        role.m_attrList.Add(role.m_data.m_PhysicalAttackDeepen);
        role.m_attrList.Add(role.m_data.m_PhysicalDefenseDeepen);
        role.m_attrList.Add(role.m_data.m_MagicAttackDeepen);
        role.m_attrList.Add(role.m_data.m_MagicDefenseDeepen);
        role.m_attrList.Add(role.m_data.m_EnergySpeed);
        role.m_attrList.Add(role.m_data.m_SkillDamage);
        //敌人组加成
        if (isEnemy && BattleScene.Active != null)
        {
            // Enemies get the same group bonus as in SetEnemyGroupAttRate, taken from the active
            // battle scene's current enemy group. With no active scene, or for a non-enemy role,
            // the table values stay.
            EnemyGroupData m_enmyGroup = BattleScene.Active.GetCurrEnemyGroupInfo();
            if (m_enmyGroup != null)
            {
                float extraRateHP = 1 + m_enmyGroup.m_ExtraRateHP;
                float extraRatePA = 1 + m_enmyGroup.m_ExtraRatePA;
                float extraRateMA = 1 + m_enmyGroup.m_ExtraRateMA;
                float extraRatePD = 1 + m_enmyGroup.m_ExtraRatePD;
                float extraRateMD = 1 + m_enmyGroup.m_ExtraRateMD;
                ServerConfig sConfig = DataTables.GetServerConfigData(ClientDataManager.CurrNewPlayerData.m_serverID);
                if (sConfig != null && sConfig.m_EnemyGroupFix == 1)
                {
                    extraRateHP = extraRateHP + m_enmyGroup.m_HPFix;
                    extraRatePA = extraRatePA + m_enmyGroup.m_PAFix;
                    extraRateMA = extraRateMA + m_enmyGroup.m_MAFix;
                    extraRatePD = extraRatePD + m_enmyGroup.m_PDFix;
                    extraRateMD = extraRateMD + m_enmyGroup.m_MDFix;
                }
                role.m_attrList[0] = (int)((int)role.m_attrList[0] * extraRateHP);
                role.m_attrList[2] = (int)((int)role.m_attrList[2] * extraRatePA);
                role.m_attrList[3] = (int)((int)role.m_attrList[3] * extraRateMA);
                role.m_attrList[4] = (int)((int)role.m_attrList[4] * extraRatePD);
                role.m_attrList[5] = (int)((int)role.m_attrList[5] * extraRateMD);
            } 
        }
        // Runtime max and current HP are set after the bonuses, so they reflect the boosted
        // health.
        CalRoleRunTime(role);
        //新增技能等级
        HeroSkillGroupData skillGroupData = DataTables.GetHeroSkillGroupData(role.m_data.m_SkillGroup);
        // Every positive skill ID of the group becomes a skill at the role's level. A missing
        // skill row is logged, but that skill is still added with null data. The main skill is set
        // only when its row exists and is null otherwise. With no skill group row, the skills are
        // not touched.
        if (skillGroupData != null)
        {
            role.m_skillDataList.Clear();
            for (int i = 0; i < skillGroupData.m_SkillIDList.Count; i++)
            {
                int currskillid = skillGroupData.m_SkillIDList[i];
                if (currskillid <= 0) continue;
                ClientDefine.S_Skill newSkill = new ClientDefine.S_Skill();
                newSkill.m_data = DataTables.GetSkillData(currskillid);
                newSkill.m_valueData = DataTables.GetSkillValueData(currskillid);
                newSkill.m_level = role.m_level;
                if (newSkill.m_data == null) Debug.LogError("Error SkillID " + currskillid);
                role.m_skillDataList.Add(newSkill);
            }
            role.m_mainSkillData = null;
            SkillData skillData = DataTables.GetSkillData(skillGroupData.m_MainSkillID);
            if (skillData != null)
            {
                role.m_mainSkillData = new ClientDefine.S_Skill();
                role.m_mainSkillData.m_data = DataTables.GetSkillData(skillGroupData.m_MainSkillID);
                role.m_mainSkillData.m_valueData = DataTables.GetSkillValueData(skillGroupData.m_MainSkillID);
                role.m_mainSkillData.m_level = role.m_level;
            }
        }
        return role;
    }
    /// <summary>
    /// Builds the role the same way as CreateNewRole. The enemy bonus comes from the EnemyGroup
    /// argument instead of the active battle scene, and no battle scene is consulted.
    /// </summary>
    public ClientDefine.S_Role CreateNewRoleWithoutBattleScene(int heroID, short level, bool isEnemy, EnemyGroupData EnemyGroup)
    {
        ClientDefine.S_Role role = new ClientDefine.S_Role();
        role.m_tableID = heroID;
        if (level <= 0)
        {
            level = 1;
        }
        if (level >= 999)
        {
            level = (short)ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;
        }
        role.m_level = level;
        role.m_data = DataTables.GetBaseAttributeData(heroID);
        RoleLeverUpRatio roleRatioData = DataTables.GetRoleLeverUpRatioData(level);
        if (role.m_data == null)
            return null;
        int temp = (int)((role.m_data.m_Health + (role.m_data.m_HealthGrowth * (level - 1))) * roleRatioData.m_Life);
        if (heroID == 8000005) //hack 小贝的生命值在界面中要帅一点
        {
            temp = (int)(temp / roleRatioData.m_Life);
        }
        role.m_attrList.Add(temp);
        int temp1 = (int)(role.m_data.m_Armor + (role.m_data.m_ArmorGrowth * (level - 1)));
        role.m_attrList.Add(temp1);
        int temp2 = (int)((role.m_data.m_PhysicalAttack + (role.m_data.m_PhysicalAttackGrowth * (level - 1))) * roleRatioData.m_PhyAttack);
        role.m_attrList.Add(temp2);
        int temp3 = (int)((role.m_data.m_MagicAttack + (role.m_data.m_MagicAttackGrowth * (level - 1))) * roleRatioData.m_MagicAttack);
        role.m_attrList.Add(temp3);
        int temp4 = (int)((role.m_data.m_PhysicalDefense + (role.m_data.m_PhysicalDefenseGrowth * (level - 1))) * roleRatioData.m_PhyDefence);
        role.m_attrList.Add(temp4);
        int temp5 = (int)((role.m_data.m_MagicDefense + (role.m_data.m_MagicDefenseGrowth * (level - 1))) * roleRatioData.m_MagicDefence);
        role.m_attrList.Add(temp5);
        role.m_attrList.Add(role.m_data.m_Crit);
        role.m_attrList.Add(role.m_data.m_Tenacity);
        role.m_attrList.Add(role.m_data.m_CritDamage);
        role.m_attrList.Add(role.m_data.m_PhysicalAttackDeepen);
        role.m_attrList.Add(role.m_data.m_PhysicalDefenseDeepen);
        role.m_attrList.Add(role.m_data.m_MagicAttackDeepen);
        role.m_attrList.Add(role.m_data.m_MagicDefenseDeepen);
        role.m_attrList.Add(role.m_data.m_EnergySpeed);
        role.m_attrList.Add(role.m_data.m_SkillDamage);
        //敌人组加成
        if (isEnemy && EnemyGroup != null)
        {
            float extraRateHP = 1 + EnemyGroup.m_ExtraRateHP;
            float extraRatePA = 1 + EnemyGroup.m_ExtraRatePA;
            float extraRateMA = 1 + EnemyGroup.m_ExtraRateMA;
            float extraRatePD = 1 + EnemyGroup.m_ExtraRatePD;
            float extraRateMD = 1 + EnemyGroup.m_ExtraRateMD;
            ServerConfig sConfig = DataTables.GetServerConfigData(ClientDataManager.CurrNewPlayerData.m_serverID);
            if (sConfig != null && sConfig.m_EnemyGroupFix == 1)
            {
                extraRateHP = extraRateHP + EnemyGroup.m_HPFix;
                extraRatePA = extraRatePA + EnemyGroup.m_PAFix;
                extraRateMA = extraRateMA + EnemyGroup.m_MAFix;
                extraRatePD = extraRatePD + EnemyGroup.m_PDFix;
                extraRateMD = extraRateMD + EnemyGroup.m_MDFix;
            }
            role.m_attrList[0] = (int)((int)role.m_attrList[0] * extraRateHP);
            role.m_attrList[2] = (int)((int)role.m_attrList[2] * extraRatePA);
            role.m_attrList[3] = (int)((int)role.m_attrList[3] * extraRateMA);
            role.m_attrList[4] = (int)((int)role.m_attrList[4] * extraRatePD);
            role.m_attrList[5] = (int)((int)role.m_attrList[5] * extraRateMD);
        }
        CalRoleRunTime(role);
        HeroSkillGroupData skillGroupData = DataTables.GetHeroSkillGroupData(role.m_data.m_SkillGroup);
        if (skillGroupData != null)
        {
            role.m_skillDataList.Clear();
            for (int i = 0; i < skillGroupData.m_SkillIDList.Count; i++)
            {
                int currskillid = skillGroupData.m_SkillIDList[i];
                if (currskillid <= 0) continue;
                ClientDefine.S_Skill newSkill = new ClientDefine.S_Skill();
                newSkill.m_data = DataTables.GetSkillData(currskillid);
                newSkill.m_valueData = DataTables.GetSkillValueData(currskillid);
                newSkill.m_level = role.m_level;
                if (newSkill.m_data == null) Debug.LogError("Error SkillID " + currskillid);
                role.m_skillDataList.Add(newSkill);
            }
            role.m_mainSkillData = null;
            SkillData skillData = DataTables.GetSkillData(skillGroupData.m_MainSkillID);
            if (skillData != null)
            {
                role.m_mainSkillData = new ClientDefine.S_Skill();
                role.m_mainSkillData.m_data = DataTables.GetSkillData(skillGroupData.m_MainSkillID);
                role.m_mainSkillData.m_valueData = DataTables.GetSkillValueData(skillGroupData.m_MainSkillID);
                role.m_mainSkillData.m_level = role.m_level;
            }
        }
        return role;
    }

    public void AddUserAttribute(ClientDefine.S_Role roleData , int  argType)
	{
        // Applies several independent bonus passes to a role's attributes, chosen by m_FightType
        // and argType (1 for the player's own side, 2 for the opponent). The passes run in order
        // and compound, since each percentage applies to the value left by earlier passes. +80
        // health from guild skills on 2000 gives 2080, and a later 15 percent pass then gives
        // 2392.
        if(ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.None || 
            ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.WarExpedition ||
            ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Arena ||
            ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.CrossCompet ||
            ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.SocialMember)
        {
            //公会战斗中增加的属性    自己的，对手的都要增加
            System.Collections.ArrayList collegeArray = getGuildSkillInfoByProfessionID(roleData.m_data.m_WeaponType , argType);
            // Guild college skills for the role's weapon type come from the player's own list or
            // the opponent list, chosen by argType. Each skill with a nonzero level and an
            // attribute index inside the list adds m_AttributeBase + m_AttributeAddition × level
            // to that attribute. Base 50, addition 10 and level 3 add 80.
            if(collegeArray != null)
            {
                for (int i = 0; i < collegeArray.Count; i++)
                {
                    SocialCollege.SocialSkillInfo GuildSkillInfo = (SocialCollege.SocialSkillInfo)collegeArray[i];    //服务器的公会技能属性数据
                    GuildSkillData data = null;
                    data = DataTables.GetGuildSkillData(GuildSkillInfo.m_nSkillID);
                    if (data != null)
                    {
                        int type = data.m_AttributeType;                 //角色要修改的属性枚举
                        if (GuildSkillInfo.m_nSkillLevel == 0)
                        {
                            continue;
                        }
                        else if (type >= roleData.m_attrList.Count)
                        {
                            continue;
                        }
                        else
                        {
                            int attri = data.m_AttributeBase + data.m_AttributeAddition * GuildSkillInfo.m_nSkillLevel;     //修改属性的值
                            roleData.m_attrList[type] = (int)roleData.m_attrList[type] + attri;
                            // Runtime HP is recalculated after each addition, which also resets
                            // current HP to the new maximum.
                            CalRoleRunTime(roleData);
                        }
                    }
                }
            }
        }
        // Applies only to a professional challenge inside an active battle. Health grows by
        // m_nFightAttrHP percent, both attacks by m_nFightAttrAttack percent and both defenses by
        // m_nFightAttrDefence percent. Health 2000 with 15 becomes 2000 + 300 = 2300. Runtime HP
        // is refreshed only after the health change.
        if (BattleScene.Active != null && ClientDataManager.CurrNewPlayerData.m_IsProfessionalChallage == true)
        {
            if (0 <= roleData.m_attrList.Count)
            {
                int Hp = (int)roleData.m_attrList[0];
                float gvHp = ((float)ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightAttrHP / 100);
                roleData.m_attrList[0] = (int)(Hp + (Hp * gvHp));
                CalRoleRunTime(roleData);
            }


            float gvAttack = ((float)ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightAttrAttack / 100);
            if (2 <= roleData.m_attrList.Count)
            {
                int Hp = (int)roleData.m_attrList[2];
                roleData.m_attrList[2] = (int)(Hp + (Hp * gvAttack));
            }

            if (3 <= roleData.m_attrList.Count)
            {
                int Hp = (int)roleData.m_attrList[3];
                roleData.m_attrList[3] = (int)(Hp + (Hp * gvAttack));
            }

            float gvDefence = ((float)ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightAttrDefence / 100);
            if (4 <= roleData.m_attrList.Count)
            {
                int Hp = (int)roleData.m_attrList[4];
                roleData.m_attrList[4] = (int)(Hp + (Hp * gvDefence));
            }

            if (5 <= roleData.m_attrList.Count)
            {
                int Hp = (int)roleData.m_attrList[5];
                roleData.m_attrList[5] = (int)(Hp + (Hp * gvDefence));
            }
        }
        // With no special fight type, guild competition life scaling applies to health as a
        // percentage. m_LifeScaling is used for the player's side here, and m_EnemyLifeScaling for
        // the opponent in the next block.
        if(ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.None && argType == 1)
        {

            if (0 <= roleData.m_attrList.Count)
            {
                int Hp = (int)roleData.m_attrList[0];
                float life = ((float)ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_LifeScaling / 100);
                roleData.m_attrList[0] = (int)(Hp + (Hp * life));
                CalRoleRunTime(roleData);
            }
        }
        if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.None && argType == 2)
        {

            if (0 <= roleData.m_attrList.Count)
            {
                int Hp = (int)roleData.m_attrList[0];
                float enemyLife = ((float)ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_EnemyLifeScaling / 100);
                roleData.m_attrList[0] = (int)(Hp + (Hp * enemyLife));
                CalRoleRunTime(roleData);
            }
        }

        // Expedition enemies get the percentage additions from the Anabasis row for
        // m_WarExpeditionLevelId. If no row is found, nothing changes.
        if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.WarExpedition && argType == 2)
        {
            AnabasisData anabasisData = DataTables.GetAnabasisData(ClientDataManager.CurrNewPlayerData.m_WarExpeditionLevelId);
            if (anabasisData != null)
            {
                if (0 <= roleData.m_attrList.Count)
                {
                    int Hp = (int)roleData.m_attrList[0];
                    float anabasisHp = ((float)anabasisData.m_HPAdd / 100);
                    roleData.m_attrList[0] = (int)(Hp + (Hp * anabasisHp));
                    CalRoleRunTime(roleData);
                }

                if (2 <= roleData.m_attrList.Count)
                {
                    int Hp = (int)roleData.m_attrList[2];
                    float anabasisAttack = ((float)anabasisData.m_PAttackAdd / 100);
                    roleData.m_attrList[2] = (int)(Hp + (Hp * anabasisAttack));                
                }

                if (3 <= roleData.m_attrList.Count)
                {
                    int Hp = (int)roleData.m_attrList[3];
                    float anabasisAttack = ((float)anabasisData.m_MAttackAdd / 100);
                    roleData.m_attrList[3] = (int)(Hp + (Hp * anabasisAttack));
                }

                if (4 <= roleData.m_attrList.Count)
                {
                    int Hp = (int)roleData.m_attrList[4];
                    float anabasisDefence = ((float)anabasisData.m_PdefAdd / 100);
                    roleData.m_attrList[4] = (int)(Hp + (Hp * anabasisDefence));
                }

                if (5 <= roleData.m_attrList.Count)
                {
                    int Hp = (int)roleData.m_attrList[5];
                    float anabasisDefence = ((float)anabasisData.m_MdefAdd / 100);
                    roleData.m_attrList[5] = (int)(Hp + (Hp * anabasisDefence));
                }
            }
        }
    }

    public void CalAllRoleRunTime()
    {
        // Resets every unit of the current formation to full health through the one-argument
        // CalRoleRunTime, whose null check skips empty slots.
        ClientDefine.S_Formation uf = GetCurrFormation();
        if (uf == null)
            return;

        foreach (ClientDefine.S_Role role in uf.unitMap.Values)
        {
            CalRoleRunTime(role);
        }
    }
    public void CalRoleRunTime(ClientDefine.S_Role roleData)
    {
        // Creates the runtime record on demand and takes max HP from attribute 0, truncated to
        // int. Current HP is set to that maximum, so any damage recorded earlier is discarded.
        if (roleData == null)
            return;
        if (roleData.m_rData == null)
            roleData.m_rData = new ClientDefine.S_RoleRunTime();
        int maxHp = (int)roleData.m_attrList[0];
        roleData.m_rData.m_maxHp = maxHp;
        roleData.m_rData.m_currHp = roleData.m_rData.m_maxHp;
    }


    public void CalRoleRunTime(ClientDefine.S_Role roleData , float currentHp)
    {
        // Works like the overload above but keeps the given current HP instead of resetting it.
        // The value is not clamped to the new maximum.
        if (roleData == null)
            return;
        if (roleData.m_rData == null)
            roleData.m_rData = new ClientDefine.S_RoleRunTime();
        int maxHp = (int)roleData.m_attrList[0];
        roleData.m_rData.m_maxHp = maxHp;
        roleData.m_rData.m_currHp = currentHp;
    }

    public void UpdateDiscoveryPos(int id, short pos)
    {
        // Updates the first discovery entry with this ID. An unknown ID changes nothing.
        for (int i = 0; i < m_sDiscoveryList.Count; i++)
        {
            ClientDefine.S_Discovery data = m_sDiscoveryList[i];
            if (data.m_ID == id)
            {
                data.m_surPos = pos;
                break;
            }
        }
    }

    public bool IsDiscoveryOpen(int id)
    {
        // A discovery counts as open whenever its ID is present in the list.
        for (int i = 0; i < m_sDiscoveryList.Count; i++)
        {
            ClientDefine.S_Discovery data = m_sDiscoveryList[i];
            if (data.m_ID == id)
            {
                return true;
            }
        }
        return false;
    }

    //将时间戳转为当前时间
    public void ConvertTime(uint Data, ClientDefine.S_Time m_Time)
    {
        // Unpacks a packed 32-bit date into m_Time in place. Bits 24 to 31 hold the year, 20 to 23
        // the month, 15 to 19 the day, 10 to 14 the hour, 4 to 9 the minute and 0 to 3 the second.
        // The year field then gets 1900 added and the month 1, so a month field of 5 becomes 6.
        // The four-bit second field ranges from 0 to 15.
        m_Time.tm_year = (int)((Data >> 24) & 0xFF);
        m_Time.tm_mon = (int)((Data >> 20) & 0x0F);
        m_Time.tm_mday = (int)((Data >> 15) & 0x1F);
        m_Time.tm_hour = (int)((Data >> 10) & 0x1F);
        m_Time.tm_min = (int)((Data >> 4) & 0x3F);
        m_Time.tm_sec = (int)(Data & 0x0F);
        m_Time.tm_year += 1900;
        m_Time.tm_mon += 1;            
    }
    //获取第一个新标记武将的武器类型及其在该类型中的索引
    public bool GetFirstNewMark(ref int weaponType, ref int actorIndex)    
    {
        // Finds the first marked hero in m_newMarkMap, in enumeration order, that has a base
        // attribute row, and reports its weapon type. actorIndex becomes that hero's position
        // among the heroes of the same weapon type available at the team level. If A and B precede
        // the marked C, actorIndex is 2. actorIndex is reset to 0 even when nothing is marked,
        // while weaponType is then left unchanged.
        if (!m_hasReadNewMark) ReadNewMarkRecruit();
        actorIndex = 0;
        bool ret = false;
        foreach (var item in m_newMarkMap)
        {
            var base1 = DataTables.GetBaseAttributeData(item.Key);
            if (base1 != null && item.Value)
            {
                weaponType = base1.m_WeaponType;
                ret = true;
                break;
            }
        }

        if (ret)
        {
            List<HeroData> allActorList = new List<HeroData>();
            DataTables.GetAvailableHeroDataList(PlayerInfo.m_teamLevel, ref allActorList);
            foreach (var item in allActorList)
            {
                var role = DataTables.GetBaseAttributeData(item.m_ID);
                if (role != null && weaponType == role.m_WeaponType)
                {
                    if (m_newMarkMap.ContainsKey(item.m_ID) && m_newMarkMap[item.m_ID])
                        break;
                    actorIndex++;
                }
            }
        }
        return ret;
    }


    #region 新角色红点机制
    //读取武将红点
    public void ReadNewMarkRecruit()
    {
        // Loads flags only on the first call, for the heroes available at the current team level.
        // Later calls return at once, so a hero that becomes available afterwards has no entry
        // until MarkNewActorRecruit adds one. Until then IsNewMark reports it as not new.
        if (m_hasReadNewMark) return;
        //红点机制，武将界面
        List<HeroData> allActorList = new List<HeroData>();
        DataTables.GetAvailableHeroDataList(PlayerInfo.m_teamLevel, ref allActorList);

        m_newMarkMap.Clear();
        for (int i = 0; i < allActorList.Count; i++)
        {
            var role = allActorList[i];
            // 红点机制，武将界面  
            string roleStr = string.Format("RecruitNewMark_{0}", role.m_ID);
            // Any nonzero saved value counts as marked. A missing key reads as 0, meaning
            // unmarked.
            bool isMark = PlayerPrefs.GetInt(roleStr, 0) == 0 ? false : true;
            m_newMarkMap[role.m_ID] = isMark;
        }
        m_hasReadNewMark = true;
    }
    //武将是否新增
    public bool IsNewMark(int actorID)
    {
        if (!m_hasReadNewMark) ReadNewMarkRecruit();
        if (!m_newMarkMap.ContainsKey(actorID)) return false;
        return m_newMarkMap[actorID];
    }
    //点击过后的武将
    public void ClickNewMarkRecruit(int actorID)
    {
        // Clears the mark both in memory and in PlayerPrefs, then sets m_markChange.
        if (!m_hasReadNewMark) ReadNewMarkRecruit();
        m_newMarkMap[actorID] = false;
        string key = string.Format("RecruitNewMark_{0}", actorID);
        PlayerPrefs.SetInt(key, 0);
        m_markChange = true;
    }
    //新增才招募的武将
    public void MarkNewActorRecruit(int actorID)
    {
        // Sets the mark in memory and in PlayerPrefs, then sets m_markChange. The map entry is
        // created even for a hero that ReadNewMarkRecruit did not load.
        if (!m_hasReadNewMark) ReadNewMarkRecruit();
        m_newMarkMap[actorID] = true;
        string key = string.Format("RecruitNewMark_{0}", actorID);
        PlayerPrefs.SetInt(key, 1);
        m_markChange = true;
    }

    //清空所有标记
    public void ClearAllNewMark()
    {
        // Resets the saved flag of every hero in the table, not only the available ones, but only
        // in PlayerPrefs. m_newMarkMap and m_markChange keep their current values.
        List<HeroData> allActorList = new List<HeroData>();
        DataTables.GetAllHeroDataList(ref allActorList);
        for (int i = 0; i < allActorList.Count; i++)
        {
            var role = allActorList[i];
            string key = string.Format("RecruitNewMark_{0}", role.m_ID);
            PlayerPrefs.SetInt(key, 0);
        }
    }

    //副本解锁的武将
    public void InstanceUnlockActor(int instanceID)
    {
        // Marks as new every hero available at the team level whose unlock instance equals the
        // given one.
        List<HeroData> allActorList = new List<HeroData>();
        DataTables.GetAvailableHeroDataList(PlayerInfo.m_teamLevel, ref allActorList);
        for (int i = 0; i < allActorList.Count; i++)
        {
            HeroData role = allActorList[i];
            if (role.m_InstanceIDLimited == instanceID)
            {
                MarkNewActorRecruit(role.m_ID);
            }
        }
    }

    //相关标记
    public bool HasNewMark(int weaponType)
    {
        // Returns true if any hero available at the team level with this weapon type is marked
        // new.
        if (!m_hasReadNewMark) ReadNewMarkRecruit();

        List<HeroData> allActorList = new List<HeroData>();
        DataTables.GetAvailableHeroDataList(PlayerInfo.m_teamLevel, ref allActorList);
        for (int i = 0; i < allActorList.Count; i++)
        {
            HeroData role = allActorList[i];
            var base1 = DataTables.GetBaseAttributeData(role.m_ID);
            if (base1 != null && m_newMarkMap.ContainsKey(role.m_ID) && base1.m_WeaponType == weaponType && m_newMarkMap[role.m_ID])
                return true;
        }
        return false;
    }
    //主城招募标记红点机制
    public bool HasNewMark( )
    {
        // Decides the main-city recruit red point: it is true when at least one available hero can
        // act now. A recruited hero qualifies when the player holds enough items for its next
        // growth step. An unrecruited hero qualifies when its positive team level limit is met and
        // its activation items are held. The result is also stored in myResult.
        List<HeroData> allActorList = new List<HeroData>();
        if (!m_hasReadNewMark) ReadNewMarkRecruit();
        List<HeroData> mainCityRecruitList = new List<HeroData>();
        int heroLevel = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;
        DataTables.GetAvailableHeroDataList(heroLevel, ref mainCityRecruitList);
        for (int i = 0; i < mainCityRecruitList.Count; i++)
        {
            var hero = mainCityRecruitList[i];
            var attribute = DataTables.GetBaseAttributeData(hero.m_ID);
            ClientDefine.S_Role role = null;
            role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(hero.m_ID);
            if (role == null)
            {
                IsRecruited = false;
            }
            else
            {
                IsRecruited = true;
            }
            ClientDefine.S_Role roleData = null;
            if (IsRecruited)
            {
                roleData = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(attribute.m_ID);
 
                // The next growth row's ID is table ID × 100 + train level + 1, so table ID 2001
                // at train level 3 looks up 200104.
                int growthId = roleData.m_tableID * 100 + (short)roleData.m_trainLevel + 1;

                HeroGrowthData heroGrowthData = DataTables.GetHeroGrowthData(growthId);
                if (heroGrowthData != null)
                {
                    int itemCount = ClientDataManager.CurrNewPlayerData.GetItemNum(heroGrowthData.m_ActiveItemID);
                    if (itemCount >= heroGrowthData.m_ActiveItemNum)
                    {
                        myTemp = true;
                    }
                    else
                    {
                        myTemp = false;
                    }
                }
            }
            else
            {
                if (hero.m_TeamLvLimited > 0)
                {
                    int itemCount = ClientDataManager.CurrNewPlayerData.GetItemNum(hero.m_ActiveItem);
                    if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= hero.m_TeamLvLimited &&
                        itemCount >= hero.m_ActiveItemNum)
                    {
                        myTemp = true;
                    }
                    else
                    {
                        myTemp = false;
                    }
                }
            }
            if (myTemp)
            {
                allActorList.Add(hero);                
            }
        }

        if (allActorList.Count > 0)
        {
            myResult = true;
        }
        else
        {
            myResult = false;
        }
        return myResult;
    }
    #endregion

    #region 试炼部分

    //根据副本获取副本对应的数据存储结构
    public ClientDefine.S_Trial GetFirstTrialData(ClientDefine.S_TrialType typeTrialData)
    {
        // The first trial stands for its type. Returns null for a null or empty type.
        if (typeTrialData == null || typeTrialData.trialDataList.Count <= 0)
        {
            return null;
        }
        return typeTrialData.trialDataList[0];
    }

    public ClientDefine.S_Trial GetTrialData(int trialID)
    {
        // Linear search over all trial types and their trials. Returns the first trial with the
        // ID, or null.
        for (int indexTrialType = 0; indexTrialType < m_sAllTrail.Count; indexTrialType++)
        {
            for (int indexTrial = 0; indexTrial < m_sAllTrail[indexTrialType].trialDataList.Count; indexTrial++)
            {
                ClientDefine.S_Trial trial = m_sAllTrail[indexTrialType].trialDataList[indexTrial];
                if (trial.trialID == trialID)
                {
                    return trial;
                }
            }
        }
        return null;
    }

    //试炼当前类型的状态
    public ClientDefine.TRIAL_STATUS GetTypeStatus(ClientDefine.S_TrialType typeTrialData)
    {
        // A type's status is its first trial's openStatus cast to TRIAL_STATUS. A null or empty
        // type counts as TRIAL_CLOSE, which SortTypeTrial relies on when ordering.
        if (typeTrialData == null || typeTrialData.trialDataList.Count <= 0)
        {
            return ClientDefine.TRIAL_STATUS.TRIAL_CLOSE;
        }
        return (ClientDefine.TRIAL_STATUS)typeTrialData.trialDataList[0].openStatus;
    }

   
    //自己拥有的公会技能中 根据职业ID获取技能信息
    public System.Collections.ArrayList getGuildSkillInfoByProfessionID(int ProfessionID , int argType)  // argType：判断是拿自己的属性值 还是对手的属性值   1.自己  2.对手
    {
        // argType 1 reads the player's own college skills, and 2 reads m_oppAddAttributeList. Any
        // other value, or a missing source list, yields an empty list rather than null. Each
        // element is cast to SocialSkillInfo and kept when its profession ID matches.
        System.Collections.ArrayList GuildSkillInfoByProfessionID = new System.Collections.ArrayList();
        System.Collections.ArrayList dataArray = null;

        if(argType == 1)
        {
            dataArray = m_GuildplayerInfo.m_nCollegeSkill;
        }
        else if(argType == 2)
        {
            dataArray = m_oppAddAttributeList;
        }
        if(dataArray == null)
        {
            return GuildSkillInfoByProfessionID;
        }
        for (int i = 0; i < dataArray.Count; i++)
        {
            SocialCollege.SocialSkillInfo socialSkillInfo = (SocialCollege.SocialSkillInfo)dataArray[i];
            if (socialSkillInfo.m_nProfessionID == ProfessionID)
            {
                GuildSkillInfoByProfessionID.Add(socialSkillInfo);
            }
        }
        return GuildSkillInfoByProfessionID;
    }
    #endregion
    #endregion

}
