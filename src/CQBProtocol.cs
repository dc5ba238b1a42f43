/// <summary>
/// Defines integer message identifiers for three connections, a launch server, a game server and a
/// login server, each as an enum named ID nested in its own static class, followed by several small
/// standalone enums for game features. In the game server enum, every PACKET_CX_ member has a value
/// below 2000 and every PACKET_XC_ member has a value above 2000. Many members have no initializer,
/// so each takes the value of the member written just above it plus one, which makes declaration
/// order part of the numbering. Each of the three ID enums sets NULL to -1 and SYS_CONNECT to 0.
/// </summary>
public static class LAUNCH_SERVER_MSG_ID
{
    //JM:符合Protobuf协议

    public enum ID
    {
        /// <summary>
        /// At -1, NULL lies below every other value in this enum, so it can stand for an unset ID
        /// without clashing with SYS_CONNECT at 0.
        /// </summary>
        NULL						        = -1,
        /// <summary>
        /// The values here run 0 to 3 and are numbered apart from the other two ID enums, so the
        /// value 1 (JM_VERSION) and LOGIN_SERVER_MSG_ID.ID.JM_LOGIN, which is also 1, are equal
        /// only as raw ints, never as members of one type.
        /// </summary>
        SYS_CONNECT		                    = 0X00,

        JM_VERSION                          = 0x01,         //JM:请求客户端版本信息;

        /// <summary>
        /// The uppercase 0X prefix is read by C# exactly like 0x, so JM_LOG is 2 and JM_RECEIPT is
        /// 3.
        /// </summary>
        JM_LOG                              = 0X02,         //JM:检查登入;
        JM_RECEIPT                          = 0X03,         //JM:验证购买；
    };

}

//DC:GameServerMsgID
public static class GAME_SERVER_MSG_ID
{
    /// <summary>
    /// Members without an initializer count on from the line above in source order, not numeric
    /// order. Moving, inserting or deleting such a line therefore shifts every implicit value after
    /// it, up to the next explicit one. Explicit values also do not have to rise, so a number's
    /// place in this list says nothing about its size.
    /// </summary>
    public enum ID
    {
        //首先!不要改变命名和次序
        //最后!添加请加在末尾，并且大些注明含义

        //共用消息号
        NULL								= -1,	    //无效ID
        /// <summary>
        /// This 0 is equal to the SYS_CONNECT members of the other two ID enums only as an int,
        /// since each is a distinct enum type.
        /// </summary>
        SYS_CONNECT							= 0,

        /*****************login => agent begin***************************/
        PACKET_CX_COMMAND					= 1094,		// 通讯命令(1094)
        /// <summary>
        /// Anchors an implicit run: HAND_SHAKE is 1362, so ASK_USER_KEY becomes 1363, REQUEST_CHAR
        /// 1364 and CREATE_CHAR 1365.
        /// </summary>
        PACKET_CX_HAND_SHAKE				= 1362,
        PACKET_CX_ASK_USER_KEY				,	// 请求角色的Key验证 
        PACKET_CX_REQUEST_CHAR				,	// 请求角色数据(1364)
        PACKET_CX_CREATE_CHAR				,	// 创建角色请求(1365)
        /// <summary>
        /// The explicit 1367 ends the run above and skips 1366, which no member here takes. A
        /// member inserted before this line would shift CREATE_CHAR's neighbours but not LOGIN.
        /// </summary>
        PACKET_CX_LOGIN						= 1367,		// 玩家请求进入我的世界(1367)
        /// <summary>
        /// Drops back to 1112 after 1367. Because this member and the next are both explicit, the
        /// drop changes no other value.
        /// </summary>
        PACKET_CX_ENTER_MAP                 = 1112,     // 进入场景(1112)
        PACKET_CX_SEND_CHAT_MSG				= 1497,	    // 聊天频道消息
        PACKET_CX_CHAR_BASE_INFO			= 1536,	    // 角色基本信息
        PACKET_CX_CHANGE_INSTANCE_DATA		= 1537,	    // 队列数据
        PACKET_CX_CAN_INSTANCE              = 1538,     // 可以刷的副本
        PACKET_CX_RECRUIT_ROLE              = 1539,     // 招募英雄
        PACKET_CX_MJLM_COMPOSE              = 1540,     // 合成
        PACKET_CX_ACHIEVEMENT_TABEL         = 1541,     // 客户端请求所有成就
        PACKET_CX_CHANGE_FORMATION			= 1542,		// 切换队伍	
        PACKET_CX_CURR_INDEX_FORMATION		= 1543,	    // 设置当前队伍
        PACKET_CX_SKILL_LEVEL_UP			= 1544,		// 升级技能
        PACKET_CX_GET_MAIL_AWARD			= 1545,	    // 获取邮件物品
        PACKET_CX_DELETE_MAIL				= 1546,	    // 删除邮件
        PACKET_CX_READ_MAIL					= 1547,	    // 读取邮件
        PACKET_CX_MJLM_GET_QUEST			= 1548,	    // 请求任务
        PACKET_CX_MJLM_GET_QUEST_AWARD		= 1549,	    // 请求任务奖励
        PACKET_CX_STRENGTHENE_EQUIP			= 1550,	    // 装备强化请求
        PACKET_CX_WEAR_EQUIP				= 1551,		// 装备请求
        PACKET_CX_GET_TREASURE				= 1552,		// 抽宝物请求
        /// <summary>
        /// Requests jump from 1552 to 1561 here. No member takes 1553, and 1554–1560 are declared
        /// later under the arena heading.
        /// </summary>
        PACKET_CX_MJLM_SHOP_INFO            = 1561,     // 商店信息
        PACKET_CX_MJLM_REFRESH_SHOP_INFO    = 1562,     // 刷新商店
        PACKET_CX_MJLM_SHOP_BUY             = 1563,     // 购买物品
        PACKET_CX_GET_DISCOVERY_INFO        = 1564,     // 探索地图数据
        PACKET_CX_DISCOVERY_MOVE            = 1565,     // 探索移动
        PACKET_CX_DISCOVERY_FIGHT           = 1566,     // 探索战斗
        PACKET_CX_DISCOVERY_SET_CUR         = 1567,     // 设置探索当前点
        /// <summary>
        /// The 1568 skipped between 1567 and 1569 is ARENA_GET_RANK, declared further down in the
        /// arena block.
        /// </summary>
        PACKET_CX_SALE_ITEM                 = 1569,     // 出售物品请求
        PACKET_CX_RESOLVE_ITEM              = 1570,     // 分解物品
        PACKET_CX_USE_ITEM					= 1571,		// 消耗品请求
        PACKET_CX_DISCOVERY_REFRESH         = 1572,     // 刷新探索地图

        // 充值
        PACKET_CX_GET_GOODS_LIST            = 1625,     // 请求商品列表
        PACKET_CX_GET_ORDER_ID              = 1626,     // 请求订单号
        PACKET_CX_CHECK_FIRST_CHARGE        = 1627,      // 请求查询是否首冲
        /// <summary>
        /// VIP_REWARD at 1624 is declared after 1625–1627 but is lower than all of them. All four
        /// are explicit, so their order in the file does not change their values.
        /// </summary>
        PACKET_CX_GET_VIP_REWARD            = 1624,     // 领取vip奖励

        //竞技场
        PACKET_CX_ARENA_ROLEINFO            = 1554,     // 竞技场角色信息
        PACKET_CX_ARENA_REFRESH_RANK        = 1555,     // 刷新竞技场排名
        PACKET_CX_ARENA_ADD_RANK_FIGHT_NUM  = 1556,     // 购买竞技场挑战次数
        PACKET_CX_ARENA_GET_RANK_AWARD      = 1557,     // 领取竞技场奖励
        PACKET_CX_ARENA_SET_FORMATION       = 1558,     // 设置竞技场队伍
        PACKET_CX_ARENA_START_RANK_FIGHT    = 1559,     // 开始排名挑战
        PACKET_CX_ARENA_RANK_FIGHT_RESULT   = 1560,     // 排名挑战结果
        /// <summary>
        /// Explicit 1568 fills the slot between DISCOVERY_SET_CUR 1567 and SALE_ITEM 1569 in the
        /// earlier block.
        /// </summary>
        PACKET_CX_ARENA_GET_RANK            = 1568,     // 竞技场排名

        //开矿
        PACKET_CX_MINE_CHALLENGE_INFO       = 1573,     // 获取开矿首页信息
        PACKET_CX_MINE_SET_FORMATION        = 1574,     // 设置开矿队伍
        PACKET_CX_MINE_CHALLENGE_FIGHT      = 1575,     // 请求挑战资源点
        PACKET_CX_MINE_CHALLENGE_RESULT     = 1576,     // 通知挑战资源点结果
        PACKET_CX_MINE_PVP_FIGHT            = 1577,     // 请求攻击玩家
        PACKET_CX_MINE_PVP_RESULT           = 1578,     // 通知玩家攻击结果
        PACKET_CX_MINE_REFRESH_CHALLENGE    = 1579,     // 刷新资源点
        /// <summary>
        /// Jumps from 1579 to 1583 because 1580–1582 belong to the activity block declared below.
        /// </summary>
        PACKET_CX_MINE_FIGHT_BACK           = 1583,     // 请求反击
        PACKET_CX_MINE_FIGHT_BACK_RESULT    = 1584,     // 通知反击结果
        //新开矿
        PACKET_CX_MINE_ALL_REGION_INFO      = 1594,     // 全部资源点
        PACKET_CX_MINE_REGION_INFO          = 1595,     // 某个资源点
        PACKET_CX_MINE_FIGHT                = 1596,     // 挑战
        PACKET_CX_MINE_FIGHT_RESULT         = 1597,     // 挑战结果
        /// <summary>
        /// The new mine block ends at 1598. The next number, 1599, is CODE_GIFT, declared after
        /// 1622.
        /// </summary>
        PACKET_CX_MINE_REFRESH_REGION       = 1598,     // 刷新

        //活动
        PACKET_CX_MJLM_ALL_ACTIVITY            = 1580,     // 全部活动
        PACKET_CX_MJLM_GET_ACTIVITY_REWARD     = 1581,     // 获取活动奖励
        PACKET_CX_MJLM_ACTIVITY                = 1582,     // 某个活动

        //改换头像
        PACKET_CX_MJLM_CHANGE_TEAM_HEADER   = 1585,     // 更改角色头像
        PACKET_CX_MJLM_CHANGE_TEAM_NAME     = 1586,     // 更改角色名字
        PACKET_CX_TRAIN_ROLE                = 1588,     // 培养英雄

        /// <summary>
        /// TUTORIAL_STEP (1587) is declared after TRAIN_ROLE (1588). Both are explicit, so swapping
        /// the lines would change nothing.
        /// </summary>
        PACKET_CX_SET_TUTORIAL_STEP         = 1587,     // 新手引导进度记录
        PACKET_CX_MJLM_BUY                  = 1589,     // 购买硬通货
        PACKET_CX_CLEAN_INSTANCE            = 1590,     // 清除副本标记
        PACKET_CX_MJLM_STRENGTHEN_ROLE_ALL_EQUIP = 1591, // 一键强化某英雄所有装备
        PACKET_CX_MJLM_EQUIP_ENCHANT            = 1592, //装备打磨

        PACKET_CX_MJLM_EQUIP_DECOMPOSE          = 1593,  //装备分解

        /// <summary>
        /// Jumps to 1620. No request member takes a value from 1600 to 1619.
        /// </summary>
        PACKET_CX_MJLM_DYNAMICTIME              = 1620,      //请求动态时间信息
        PACKET_CX_CONNECT_OK                    = 1621,      // 通知客户端联通

        PACKET_CX_MJLM_ALL_SHOP_INFO            = 1622,     // 全部商店信息
        /// <summary>
        /// Explicit 1599 lets CODE_GIFT sit after 1622 in the file while keeping the slot just
        /// after the mine block's 1598.
        /// </summary>
        PACKET_CX_MJLM_CODE_GIFT                = 1599,     // 代码礼包
        PACKET_CX_MJLM_ADVANCE_Role             = 1623,     // 英雄进阶


        /// <summary>
        /// The trial requests 1628–1632 carry on from CHECK_FIRST_CHARGE at 1627.
        /// </summary>
        PACKET_CX_ALL_TRIAL_INFO                 =1628,  // 1628	全部试炼信息	客户端->服务器
        PACKET_CX_TYPE_TRIAL_INFO                =1629,  // 1629	某类试炼信息	客户端->服务器
        PACKET_CX_ONE_TRIAL_INFO                 =1630,  // 1630	某个试炼信息	客户端->服务器
        PACKET_CX_TRIAL_FIGHT                    =1631, // 1631	试炼战斗			客户端->服务器
        PACKET_CX_TRIAL_FIGHT_RESULT             =1632,  // 1632	试炼战斗结果		客户端->服务器

        PACKET_CX_MJLM_GEM_INLAY                 =1633,  // 宝石镶嵌	客户端->服务器
        PACKET_CX_MJLM_GEM_DISMANTLE             =1634,  // 宝石拆卸	客户端->服务器


        PACKET_CX_MJLM_ALL_GEM_COMPOSE           = 1635, // 批量合成	客户端->服务器
        PACKET_CX_MJLM_RANK_PLAYER_INFO          = 1636, // 获取这个区的其他玩家的个人信息,头像页面使用	客户端->服务器
        PACKET_CX_MJLM_ALL_EQUIP_DECOMPOSE       = 1637, // 一键装备分解	客户端->服务器

        /// <summary>
        /// From here to 1736 the request values rise almost without gaps. Any new explicit value
        /// has to be checked against every member, not only its neighbours, because a repeated int
        /// is legal in an enum and would not be flagged.
        /// </summary>
        PACKET_CX_MJLM_GuildShopALLItem          = 1638,     // 公会商店:全部物品
        PACKET_CX_MJLM_BuyGuildShopItem          = 1639,     // 购买公会商店物品
        PACKET_CX_MJLM_GuildDonateAllItem        = 1640,     // 捐献物品库

        PACKET_CX_MJLM_BuyGuildDonateItem        = 1641,     // 捐献物购买
        PACKET_CX_MJLMGUILDSKILLINFO             = 1642,     // 公会技能信息
        PACKET_CX_MJLMGUILDSKILLLEVELUP          = 1643,     // 公会技能等级升级

        PACKET_CX_MJLM_GUILD_PLAYER_INFO         = 1644,     // 公会玩家信息
        PACKET_CX_MJLM_GUILD_FIGHT               = 1645,     // 公会战斗
        PACKET_CX_MJLM_GUILD_FIGHT_RESULT        = 1646,     // 公会战斗结果
        PACKET_CX_MJLM_GUILD_FIGHT_REFRESH       = 1647,     // 公会-刷新挑战对手信息
        PACKET_CX_MJLM_GUILD_FIGHT_STAR_RANK_LIST = 1648,     // 公会-星级排名列表

        PACKET_CX_MJLM_CREATE_GUILD              = 1649,     // 创建公会
        PACKET_CX_MJLM_CHANGE_GUILD_INFO         = 1650,     // 修改公会信息(会长修改公告,其他职位修改经验值列表)
        PACKET_CX_MJLM_GUILD_BASE_INFO           = 1651,     // 公会 - 界面请求主要的公会信息
        /// <summary>
        /// GUILDD_ESC (1652) and DISMISS_GUILD (1658) are distinct numbers, so a switch case on one
        /// value never receives the other.
        /// </summary>
        PACKET_CX_MJLM_GUILDD_ESC                = 1652,     // 公会 - 请求解散
        PACKET_CX_MJLM_FIND_GUILD                = 1653,     // 公会 - 搜索
        PACKET_CX_MJLM_GET_JOIN_GUILDS           = 1654,     // 公会 - 请求获得随机公会列表 
        PACKET_CX_MJLM_APPLY_JOIN_GUILD          = 1655,     // 公会 - 请求加入
        PACKET_CX_MJLM_JOIN_GUILD_HANDLE         = 1656,     // 公会 - 请求处理加入
        PACKET_CX_MJLM_EXIT_GUILD                = 1657,     // 公会 - 请求退出
        PACKET_CX_MJLM_DISMISS_GUILD             = 1658,     // 公会 - 请求解散
        PACKET_CX_MJLM_APPLY_JOIN_LIST           = 1659,     // 公会 - 请求申请加入列表
        PACKET_CX_MJLM_GIVEPRESIDENT             = 1660,     // 公会 - 请求添加副会长
        PACKET_CX_MJLM_GUILD_APPOINTPOS          = 1661,     // 公会 - 请求点名
        PACKET_CX_MJLM_EXPELMEMBER               = 1662,     // 公会 - 驱逐

        PACKET_CX_MJLMGETBOUNTYTASK              = 1663,    // 公会悬赏任务 - 请求悬赏任务星期数据
        PACKET_CX_MJLMFINISHBOUNTYTASK           = 1664,    // 完成悬赏任务

        PACKET_CX_MJLM_ORD_GUILD_FIGHT           = 1665,    // 公会单挑战 开始挑战
        PACKET_CX_MJLM_ORD_GUILD_FIGHT_RESULT    = 1666,    // 公会单挑战 结果

        PACKET_CX_MjlmClimbTowerInfo             = 1667,    // 爬塔可打层数信息
        PACKET_CX_MjlmClimbTowerFight            = 1668,    // 爬塔开始战斗信息
        PACKET_CX_MjlmClimbTowerFightResult      = 1669,    //单人爬塔，战斗结果

        PACKET_CX_MJLM_GUILD_MSG_UPDATA          = 1670,    //公会，立即领取任务时，请求客户端重新更新信息

        /// <summary>
        /// Declared before 1671, and COMPOSESTUFFBUY's 1675 comes before 1673 and 1674. Every
        /// member in this stretch is explicit, so the out-of-order layout has no effect on the
        /// values.
        /// </summary>
        PACKET_CX_MJLMGUILDTASKBEGIN             = 1672,     // 公会任务完成进度开始

        PACKET_CX_MJLM_GUILD_CANCEL_APPLY        = 1671,    // 公会 - 请求撤销申请
        PACKET_CX_MJLM_ComposeStuffBuy           = 1675,    // 合成素材购买      

        PACKET_CX_MJLM_EQUIP_REFINE              = 1673,    // 装备炼化

        PACKET_CX_MJLM_ALL_EQUIP_ENCHANT         = 1674,    // 装备批量镶嵌

        PACKET_CX_MJLM_EQUIP_SHOW                = 1676,     // 展示
        PACKET_CX_MJLMCDPACKAGEINFO              = 1677,     // 账户礼包信息
        PACKET_CX_MJLMCDPACKAGEGET               = 1678,     // 账户礼包领取 
        PACKET_CX_MJLMTASKNEEDDIAMOND            = 1679,     // 需要消耗钻石的任务
        PACKET_CX_MjlmGuildDonateList            = 1680,     // 公会捐献物品列表
        PACKET_CX_MjlmGuildLaunchCollection      = 1681,     // 公会发起募捐
        PACKET_CX_MjlmGuildDonatedGoods          = 1682,     // 玩家向公会捐赠

        PACKET_CX_MJLMGUILDCHARTS                = 1683,     // 公会排行榜数据
        PACKET_CX_MJLMROLECHARTS                 = 1684,     // 英雄排行榜数据
        PACKET_CX_MJLMPOWERCHARTS                = 1685,     //  战力排行榜数据

        PACKET_CX_MjlmTalentAttrLevelUp          = 1686,     // 英雄天赋升星
        PACKET_CX_MJLMGETEXPEDITION              = 1687,     // 请求派遣数据
        PACKET_CX_MJLMEXPEDITIONBUFF             = 1688,     // 派遣晶体操作:合成，重置，刷新
        PACKET_CX_MJLMEXPEDITIONSTART            = 1689,     // 派遣开始
        PACKET_CX_MJLMEXPEDITIONEND              = 1690,     // 派遣领取

        PACKET_CX_MJLMEXPEDITOPENBOX             = 1691,     //开启宝箱

        /// <summary>
        /// LOGIN_SERVER stands alone at 1906, far above the 16xx–17xx values around it, and
        /// LOGIN_ENTER_GAME below reuses the same value.
        /// </summary>
        PACKET_CX_LOGIN_SERVER					 = 1906,		// 玩家请求进入游戏(agent，已经有角色了)(1906)

        PACKET_CX_MJLMGETSERVERBOSSDATA          = 1692,     //全服BOSS数据请求
        PACKET_CX_MJLMBUYSERVERBOSS              = 1693,     //全服BOSS战斗次数
        PACKET_CX_MJLMSTARTSERVERBOSS            = 1694,     //全服BOSS战斗开始

        PACKET_CX_MJLMENDSERVERBOSS              = 1695,     //全服BOSS

        PACKET_CX_MJLMOPENACTIVITY               = 1696,     // 开启活动


        PACKET_CX_MJLMOPENHEROBOX                = 1697,     //开启英雄宝箱

        PACKET_CX_MJLMITEMDECOMPOSE              = 1698,     //物品分解
        PACKET_CX_MJLMROLEDECOMPOSE              = 1699,     //英雄分解

        PACKET_CX_MjlmTrialAutoResult            = 1700,    // 试炼:开始自动战斗副本和获取战斗结果

        PACKET_CX_MJLMGETALLCHARTS               = 1701,    // 所有排行榜

        PACKET_CX_MJLMWEBINTERACTION             = 1702,    // web交互
        PACKET_CX_MJLMWEBINTERACTIONREWARD       = 1703,    // web交互奖励

        /// <summary>
        /// The request values do not differ from their replies by one fixed amount. For example,
        /// CHATTOPLAYER is 1704 against reply 2832, while ADDADDRESSBOOK is 1705 against reply
        /// 2829. A reply number therefore cannot be found by adding a constant to a request number.
        /// </summary>
        PACKET_CX_MJLMCHATTOPLAYER               = 1704,

        PACKET_CX_MJLMADDADDRESSBOOK             = 1705,
        PACKET_CX_MJLMREMOVEADDRESSBOOK          = 1706,
        PACKET_CX_MJLMFINDCHATPLAYER             = 1707,
        PACKET_CX_MJLMPRIVATECHATRECORD          = 1708,
        PACKET_CX_MJLMGETADDRESSBOOK             = 1709,      //请求通讯录

        /// <summary>
        /// In this guild-battle block each reply is its request plus 1126 (1710 to 2836 through
        /// 1719 to 2845). The next two requests, 1720 and 1721, map to 2847 and 2848, a difference
        /// of 1127, because 2846 is taken by COMPETSTATUSCHANGE.
        /// </summary>
        PACKET_CX_MJLMGUILDCOMPETDATA            = 1710,     //公会战数据请求
        PACKET_CX_MJLMGUILDCOMPETENROL           = 1711,     //报名参战
        PACKET_CX_MJLMGUILDCOMPETINSPIRE         = 1712,     //冷却鼓舞
        PACKET_CX_MJLMCOMPETCHANGEOPPO           = 1713,     //换人
        PACKET_CX_MJLMCOMPETFIGHTSTART           = 1714,     //战斗开始
        PACKET_CX_MJLMCOMPETFIGHTEND             = 1715,     //战斗结束
        PACKET_CX_MJLMCOMPETGUILDRANKING         = 1716,     //公会排行
        PACKET_CX_MJLMCOMPETPLAYERRANKING        = 1717,     //个人排行
        PACKET_CX_MJLMGUILDSCORERANKING          = 1718,     //公会积分榜
        PACKET_CX_MJLMCOMPETFIGHTLOG             = 1719,     //公会战报

        PACKET_CX_MJLMUSEITEMCHOOSE              = 1720,     //使用道具，可以选择的请求
        PACKET_CX_MJLMARTIFACTCASTING            = 1721,     // 神器铸造


        /// <summary>
        /// Here each reply is the request plus 1127, from 1722 to 2849 through 1730 to 2857. The
        /// turntable and red-packet members below keep that same difference up to 1735 and 2862.
        /// </summary>
        PACKET_CX_MJLMTOPCOMPETDATA              = 1722,     // 跨服决斗：数据请求
        PACKET_CX_MJLMTOPCOMPETMATCH             = 1723,     // 跨服决斗：匹配
        PACKET_CX_MJLMTOPCOMPETBUYFIGHT          = 1724,     // 跨服决斗：购买挑战次数
        PACKET_CX_MJLMTOPCOMPETFIGHTSTART        = 1725,     // 跨服决斗：战斗开始
        PACKET_CX_MJLMTOPCOMPETFIGHTEND          = 1726,     // 跨服决斗：战斗结束
        PACKET_CX_MJLMTOPCOMPETSHOPDATA          = 1727,     // 跨服决斗：商店列表
        PACKET_CX_MJLMTOPCOMPETSHOPBUY           = 1728,     // 跨服决斗：购买
        PACKET_CX_MJLMTOPCOMPETFIGHTLOG          = 1729,     // 跨服决斗：战报
        PACKET_CX_MJLMTOPCOMPETRANKING           = 1730,     // 跨服决斗：本服排行

        //转盘
        PACKET_CX_MJLMTURNTABLE = 1731,   // 转盘抽奖
        PACKET_CX_MJLMTURNTABLERECORD = 1732,   // 转盘幸运记录
        PACKET_CX_MJLMTURNTABLELUCK = 1733,   // 转盘幸运榜

        PACKET_CX_MJLMREDPACKET = 1734,   // 打开我的红包界面
        PACKET_CX_MJLMREDPACKETRECEIVE = 1735,   // 领取红包

        /// <summary>
        /// At 1736, this is the highest request value apart from the 1906 login value.
        /// </summary>
        PACKET_CX_GET_TRIAL_SKILL = 1736,   // 试炼技能
        /// <summary>
        /// C# lets two members share a value, so LOGIN_ENTER_GAME equals LOGIN_SERVER (1906) and
        /// compares equal to it. Enum.ToString or a name lookup on 1906 may return either name.
        /// </summary>
        PACKET_CX_LOGIN_ENTER_GAME = PACKET_CX_LOGIN_SERVER,   // 登录时进入游戏(1906)

        /*****************login => agent end*****************************/
        //Login

        PACKET_XC_RET_USER_KEY = 2439, // 请求角色的Key应答 
        /// <summary>
        /// Implicitly 2440, one past RET_USER_KEY 2439. RET_CHAR, RET_CREATE_CHAR_RESULT and
        /// RET_CHAR_LOGIN_RESULT follow as 2441, 2442 and 2443, so these five login replies rely on
        /// staying in this exact order.
        /// </summary>
        PACKET_XC_HAND_SHAKE,
        PACKET_XC_RET_CHAR,			// 角色数据应答
        PACKET_XC_RET_CREATE_CHAR_RESULT, // 创建角色应答
        PACKET_XC_RET_CHAR_LOGIN_RESULT, // 返回登录结果

        /// <summary>
        /// Drops to 2098 after the 2443 run. Because it is explicit, it leaves that run untouched.
        /// </summary>
        PACKET_XC_ENTER_SCENE = 2098,//进入场景应答
        PACKET_XC_ENTER_STAGE = 2357,		// 进入副本应答(2357)
        PACKET_XC_GAME_INFO = 2514,	// 游戏信息(2514)
        PACKET_XC_SEND_CHAT_MSG = 2613,		// 发送聊天信息(2613)
        /// <summary>
        /// Starts an implicit run from 2655 to 2660 (EQUIP_INFO). CHANGE_INSTANCE_DATA then jumps
        /// explicitly to 2662, and no member takes 2661.
        /// </summary>
        PACKET_XC_CHAR_BASE_INFO = 2655,	// 角色的附带信息(2655)
        PACKET_XC_MONEY,					// 金钱信息(2656)
        PACKET_XC_DUNGEON_INFO,				// 副本数据(2657)
        PACKET_XC_ROLE_LIST,		// 小伙伴列表(2658)
        PACKET_XC_ITEM_INFO,		// 物品信息(2659)
        PACKET_XC_EQUIP_INFO,		// 装备信息(2660)
        PACKET_XC_CHANGE_INSTANCE_DATA = 2662, //队列信息(2662)
        PACKET_XC_CAN_INSTANCE,		// 根据map_ID不同返回不同数据(2663)
        PACKET_XC_ROLE,		// 英雄信息(2664)
        PACKET_XC_RECRUIT_ROLE,		// 招募英雄(2665)
        PACKET_XC_MJLM_COMPOSE,		// 合成(2666)
        PACKET_XC_MJLM_ITEM,		// 物品信息(2667)
        PACKET_XC_MJLM_EQUIP,		// 装备信息(2668)
        /// <summary>
        /// These three achievement members have no number written beside them. Counting from
        /// CHANGE_INSTANCE_DATA at 2662, they are 2669, 2670 and 2671.
        /// </summary>
        PACKET_XC_ACHIEVEMENT_VAR,		// 成就变化
        PACKET_XC_AllACHIEVEMENT_ALL,	// 所有成就
        PACKET_XC_ACHIEVEMENT_DATA, // 成就数值变化

        /// <summary>
        /// Implicitly 2672. The explicit 2673 on the next line equals the next implicit value, so
        /// one more implicit member added above this line would make two members share 2673.
        /// </summary>
        PACKET_XC_MJLM_DELETE_ITEM,		// 删除物品(2672)

        /// <summary>
        /// Starts the 2673–2676 run for the formation and skill replies, which ends just below
        /// GET_MAIL_AWARD at 2677.
        /// </summary>
        PACKET_XC_CHANGE_FORMATION= 2673,	//切从队伍
        PACKET_XC_ALL_FORMATION,			// 队伍数据
        PACKET_XC_CURR_INDEX_FORMATION,		// 设置当前队伍
        PACKET_XC_SKILL_LEVEL_UP,		// 升级技能

        // 邮件
        PACKET_XC_GET_MAIL_AWARD = 2677,// 得到邮件奖励
        /// <summary>
        /// DELETE_MAIL is explicit at 2680 even though it is declared before ALL_MAIL.
        /// </summary>
        PACKET_XC_DELETE_MAIL = 2680,		// 删除邮件共用一个接口(2680)
        /// <summary>
        /// Restarting at 2678 gives MAIL the implicit value 2679, exactly filling the slot between
        /// GET_MAIL_AWARD 2677 and DELETE_MAIL 2680.
        /// </summary>
        PACKET_XC_ALL_MAIL = 2678,         // 所有邮件 
        PACKET_XC_MAIL,             // 一个新邮件
        PACKET_XC_READ_MAIL = 2681,		// 读取邮件

        // 任务
        PACKET_XC_MJLM_ALL_QUEST = 2682,   // 所有的任务
        PACKET_XC_MJLM_GET_QUEST,   // 请求任务
        PACKET_XC_MJLM_GET_QUEST_AWARD, // 请求任务奖励

        PACKET_XC_STRENGTHEN_EQUIP,// 返回强化值变化(2685)
        PACKET_XC_WEAR_EQUIP,// 返回换上装备的信息(2686)
        PACKET_XC_GET_TREASURE,// 返回获得宝物信息(2687)
        /// <summary>
        /// Implicitly 2688, the last value of the run that began at ALL_QUEST 2682.
        /// </summary>
        PACKET_XC_MJLM_QUEST,               //返回单个任务信息

        /// <summary>
        /// The shop and discovery replies take 2698 to 2704 implicitly from here.
        /// </summary>
        PACKET_XC_MJLM_SHOP_INFO = 2698, // 商店信息
        PACKET_XC_MJLM_REFRESH_SHOP_INFO, // 返回刷新后的商店信息
        PACKET_XC_MJLM_SHOP_BUY,          // 返回购买情况
        PACKET_XC_GET_DISCOVERY_INFO,       // 探索地图数据
        PACKET_XC_DISCOVERY_MOVE,       // 探索移动
        PACKET_XC_DISCOVERY_FIGHT,       // 探索战斗
        PACKET_XC_DISCOVERY_SET_CUR,      //设置探索当前点

        /// <summary>
        /// Explicit 2706 leaves room for ARENA_GET_RANK (2705), declared below. RESOLVE_ITEM and
        /// USE_ITEM become 2707 and 2708, and DISCOVERY_REFRESH is set to 2710, so no member takes
        /// 2709.
        /// </summary>
        PACKET_XC_SALE_ITEM = 2706,         //出售物品
        PACKET_XC_RESOLVE_ITEM,             // 分解物品
        PACKET_XC_USE_ITEM,                 // 消耗物品
        PACKET_XC_DISCOVERY_REFRESH = 2710, //探索地图刷新

        // 副本
        PACKET_XC_MJLM_INSTANCE = 2690,      // 根据副本类型，单独发送请求使用的结构

        // 竞技场
        PACKET_XC_ARENA_RANKINFO,           // 竞技场角色信息
        /// <summary>
        /// The arena replies take 2691 to 2697 implicitly from MJLM_INSTANCE at 2690. They sit
        /// between MJLM_QUEST 2688 and SHOP_INFO 2698, and no member takes 2689.
        /// </summary>
        PACKET_XC_ARENA_REFRESH_RANK,       // 刷新竞技场排名
        PACKET_XC_ARENA_ADD_RANK_FIGHT_NUM, // 购买竞技场挑战次数
        PACKET_XC_ARENA_GET_RANK_AWARD,     // 领取竞技场奖励
        PACKET_XC_ARENA_SET_FORMATION,      // 设置竞技场队伍
        PACKET_XC_ARENA_START_RANK_FIGHT,   // 开始排名挑战
        PACKET_XC_ARENA_RANK_FIGHT_RESULT,  // 排名挑战结果
        /// <summary>
        /// Explicit 2705 places the arena rank reply between DISCOVERY_SET_CUR 2704 and SALE_ITEM
        /// 2706.
        /// </summary>
        PACKET_XC_ARENA_GET_RANK= 2705,     // 竞技场排名

        // 开矿
        PACKET_XC_MINE_CHALLENGE_INFO = 2711,//获取开矿首页信息
        /// <summary>
        /// Implicit values 2712–2717 follow from CHALLENGE_INFO 2711. FIGHT_BACK then jumps to
        /// 2721, past the activity replies 2718–2720.
        /// </summary>
        PACKET_XC_MINE_SET_FORMATION,       // 设置开矿队伍
        PACKET_XC_MINE_CHALLENGE_FIGHT,     // 请求挑战资源点
        PACKET_XC_MINE_CHALLENGE_RESULT,    // 通知挑战资源点结果
        PACKET_XC_MINE_PVP_FIGHT,           // 请求攻击玩家
        PACKET_XC_MINE_PVP_RESULT,          // 通知玩家攻击结果
        PACKET_XC_MINE_REFRESH_CHALLENGE,   // 刷新资源点
        PACKET_XC_MINE_FIGHT_BACK = 2721,   // 请求反击
        PACKET_XC_MINE_FIGHT_BACK_RESULT,   // 通知反击结果
        //新开矿
        PACKET_XC_MINE_ALL_REGION_INFO= 2732,// 全部资源点
        /// <summary>
        /// Implicit values 2733–2736 follow from ALL_REGION_INFO 2732 and end just below CODE_GIFT
        /// at 2737.
        /// </summary>
        PACKET_XC_MINE_REGION_INFO,         // 某个资源点
        PACKET_XC_MINE_FIGHT,               // 挑战
        PACKET_XC_MINE_FIGHT_RESULT,        // 挑战结果
        PACKET_XC_MINE_REFRESH_REGION,      // 刷新
        
        // 活动
        PACKET_XC_MJLM_ALL_ACTIVITY = 2718, //所有活动
        /// <summary>
        /// ALL_ACTIVITY 2718 is followed by 2719 and 2720, which fit exactly into the gap before
        /// FIGHT_BACK 2721.
        /// </summary>
        PACKET_XC_MJLM_GET_ACTIVITY_REWARD, // 领取活动奖励
        PACKET_XC_MJLM_ACTIVITY,            // 活动数据

        // 更改角色头像
        PACKET_XC_MJLM_CHANGE_TEAM_HEADER = 2723,    // 更改角色头像
        /// <summary>
        /// Implicit from 2724 through EQUI_DECOMPOSE at 2731. FIGHT_BACK_RESULT already took 2722,
        /// and the explicit 2723 on CHANGE_TEAM_HEADER keeps the two groups from overlapping.
        /// </summary>
        PACKET_XC_MJLM_CHANGE_TEAM_NAME,    // 更改角色名字
        PACKET_XC_TRAIN_ROLE,               // 英雄培养(2725)
        PACKET_XC_MJLM_BUY,                 // 返回购买情况(2726)
        PACKET_XC_CLEAN_INSTANCE,           // 清除副本(2727)
        PACKET_XC_NOTICE,                   // 滚动消息(2728)
        PACKET_XC_MJLM_STRENGTHEN_ROLE_ALL_EQUIP, // 一键强化返回(2729)
        PACKET_XC_MJLM_EQUIP_ENCHANT,             // 装备打磨(2730)
        PACKET_XC_MJLM_EQUI_DECOMPOSE,             // 装备分解(2731)

        /// <summary>
        /// Starts a two-member implicit run. An initializer-free member added after ALL_SHOP_INFO
        /// and before ADVANCE_ROLE would be 2741, the value ADVANCE_ROLE already holds.
        /// </summary>
        PACKET_XC_MJLM_DYNAMICTIME = 2738,      //服务器通知客户端更新所有动态数据
        PACKET_XC_CONNECT_OK,                   //2739, 通知客户端连接成功
        PACKET_XC_MJLM_ALL_SHOP_INFO,          // 2740, 所有商店信息
        /// <summary>
        /// The explicit value lets this member follow the 2738–2740 run in the file while taking
        /// the lower 2737.
        /// </summary>
        PACKET_XC_MJLM_CODE_GIFT = 2737,               // 2737, 代码礼包
        PACKET_XC_MJLM_ADVANCE_ROLE = 2741,            // 2741, 英雄进阶




        PACKET_XC_GET_GOODS_LIST               =2744,  // 服->客	2744	获取商品列表
        PACKET_XC_GET_ORDER_ID                 =2745,  // 服->客	2745	获取订单号
        PACKET_XC_CHECK_FIRST_CHARGE           =2746,  // 服->客	2746	查询是否首冲
        /// <summary>
        /// The VIP reply (2742) and charge result (2743) are lower than the three recharge replies
        /// declared above them. Both are explicit, so the order has no effect.
        /// </summary>
        PACKET_XC_GET_VIP_REWARD               = 2742,                // 返回领取vip奖励
        /// <summary>
        /// No PACKET_CX_ member in this enum has a name matching CHARGE_RESULT.
        /// </summary>
        PACKET_XC_CHARGE_RESULT                = 2743,                //充值结果



        PACKET_XC_ALL_TRIAL_INFO               =2747,                  // 2747	所有试炼信息	服务器->客户端
        PACKET_XC_TYPE_TRIAL_INFO              =2748,                  // 2748	某类试炼信息	服务器->客户端
        PACKET_XC_ONE_TRIAL_INFO               =2749,                  // 2749	某个试炼信息	服务器->客户端
        PACKET_XC_TRIAL_FIGHT                  =2750,                  // 2750	战斗数据		服务器->客户端
        PACKET_XC_TRIAL_FIGHT_RESULT           =2751,          // 2751	战斗结果		服务器->客户端
        /// <summary>
        /// No PACKET_CX_ member in this enum has a name matching ACTIVITY_TRIGGER, and the same
        /// holds for ACTIVITY_NOTICE at 2757.
        /// </summary>
        PACKET_XC_MJLM_ACTIVITY_TRIGGER        =2752,             // 需要提示玩家的活动提示

        // 2752	活动数据触发	服务器->客户端

        PACKET_XC_MJLM_GEM_INLAY               =2753   ,              // 2753 宝石镶嵌	服务器->客户端
        PACKET_XC_MJLM_GEM_DISMANTLE           =2754   ,              // 2754	宝石拆卸	服务器->客户端

        PACKET_XC_MJLM_ALL_GEM_COMPOSE         =2755   ,              // 2755	批量合成	服务器->客户端
        PACKET_XC_MJLM_RANK_PLAYER_INFO        =2756   ,              // 2756	这个区的其他玩家的个人信息	服务器->客户端

        PACKET_XC_MJLM_ACTIVITY_NOTICE         =2757 ,               // 2757	活动提醒	服务器->客户端
        PACKET_XC_MJLM_ALL_EQUIP_DECOMPOSE     =2758 ,               // 2758	一键装备分解			服务器->客户端

        /// <summary>
        /// From here to 2862 the reply values rise by one per line, except for the 2904 and 2905
        /// pair placed in the middle.
        /// </summary>
        PACKET_XC_MJLM_GuildShopALLItem             = 2759, // 公会商店全部物品数据
        PACKET_XC_MJLM_BuyGuildShopItem             = 2760, // 购买公会商店物品
        PACKET_XC_MJLM_GuildDonateAllItem           = 2761, // 捐献物品库刷新
        PACKET_XC_MJLM_BuyGuildDonateItem           = 2762, // 捐献物购买提示

        PACKET_XC_MJLMGUILDSKILLINFO                = 2763, // 公会技能信息
        PACKET_XC_MJLMGUILDSKILLLEVELUP             = 2764, // 公会技能等级升级

        PACKET_XC_MJLM_GUILD_PLAYER_INFO            = 2765, // 公会玩家信息
        PACKET_XC_MJLM_GUILD_FIGHT                  = 2766, // 公会战斗
        PACKET_XC_MJLM_GUILD_FIGHT_RESULT           = 2767, // 公会战斗结果
        PACKET_XC_MJLM_GUILD_FIGHT_REFRESH          = 2768, // 公会刷新新的挑战
        PACKET_XC_MJLM_GUILD_FIGHT_STAR_RANK_LIST   = 2769, // 公会-星级排名列表

        PACKET_XC_MJLM_CREATE_GUILD                 = 2770, // 创建一个公会
        PACKET_XC_MJLM_CHANGE_GUILD_INFO            = 2771, // 修改公会信息(会长修改公告,其他职位修改经验值列表)
        PACKET_XC_MJLM_GUILD_BASE_INFO              = 2772, // 返回公会基本数据
        PACKET_XC_MJLM_GUILD_DESC                   = 2773, // 通知公会被删除
        PACKET_XC_MJLM_FIND_GUILD                   = 2774, // 返回搜索到的公会
        PACKET_XC_MJLM_GET_JOIN_GUILDS              = 2775, // 返回公会列表
        PACKET_XC_MJLM_APPLY_JOIN_GUILD             = 2776, // 提示请求加入公会成功
        PACKET_XC_MJLM_JOIN_GUILD_HANDLE            = 2777, // 提示处理请求加入公会操作
        PACKET_XC_MJLM_EXIT_GUILD                   = 2778, // 提示角色退出公会
        PACKET_XC_MJLM_DISMISS_GUILD                = 2779, // 提示角色解散公会
        PACKET_XC_MJLM_APPLY_JOIN_LIST              = 2780, // 返回加入申请列表
        PACKET_XC_MJLM_GIVEPRESIDENT                = 2781, // 添加副会长
        PACKET_XC_MJLM_GUILD_APPOINTPOS             = 2782, // 请求点名
        PACKET_XC_MJLM_EXPELMEMBER                  = 2783, // 请求驱逐


        PACKET_XC_MJLMGETBOUNTYTASK                 = 2784, //返回公会悬赏任务数据
        PACKET_XC_MJLMFINISHBOUNTYTASK              = 2785, ///返回公会悬赏任务完成结果


        PACKET_XC_MJLM_ORD_GUILD_FIGHT              = 2786, //公会单 挑，挑战回复
        PACKET_XC_MJLM_ORD_GUILD_FIGHT_RESULT       = 2787, //公会单挑，挑战结果回复

        PACKET_XC_MjlmClimbTowerInfo                =  2788,//回复 — 爬塔最高纪录

        PACKET_XC_MjlmClimbTowerFight               = 2789, //回复 — 爬塔战斗信息
        PACKET_XCMjlmClimbTowerFightResult          = 2790, //回复 爬塔战斗结果

        PACKET_XC_MJLM_GUILD_MSG_UPDATA             =2791, //公会悬赏任务执行完成信息



        PACKET_XC_MJLM_GUILD_CANCEL_APPLY           = 2792,   // 加入公会 - 请求撤销申请
        PACKET_XC_MJLMGUILDTASKBEGIN                = 2793,   // 公会任务完成进度开始

        PACKET_XC_MJLM_EQUIP_REFINE                 = 2794,     // 装备炼化装备变化
        PACKET_XC_MJLM_ALL_EQUIP_ENCHANT            = 2795,     //  2795	装备批量镶嵌物品已生成
        PACKET_XC_MJLMComposeStuffBuy               = 2796,     // 购买合成原料优化 

        PACKET_XC_MJLM_EQUIP_SHOW                   = 2797,     //  2797	装备展示

        PACKET_XC_MJLMCDPACKAGEINFO                 = 2798,     // CD礼包数据
        PACKET_XC_MJLMCDPACKAGEGET                  = 2799,     // CD礼包领取

        PACKET_XC_MJLMTASKNEEDDIAMOND               = 2800,     // 需要消耗钻石的任务

        PACKET_XC_MjlmGuildDonateList               = 2801,     // 公会捐助列表
        PACKET_XC_MjlmGuildLaunchCollection         = 2802,     // 公会发起募捐物品列表
        PACKET_XC_MjlmGuildDonatedGoods             = 2803,     // 返回捐献的结果
        /// <summary>
        /// No PACKET_CX_ member in this enum has a name matching GuildDonateInfo.
        /// </summary>
        PACKET_XC_MjlmGuildDonateInfo               = 2804,     // 请求公会捐献详情

        PACKET_XC_MJLMGUILDCHARTS                   = 2805,     // 公会榜单——数据
        PACKET_XC_MJLMROLECHARTS                    = 2806,     // 英雄榜单——数据
        PACKET_XC_MJLMPOWERCHARTS                   = 2807,     // 战力榜单——数据

        PACKET_XC_MjlmTalentAttrLevelUp             = 2808,     // 英雄天赋升星
        PACKET_XC_MJLMGETEXPEDITION                 = 2809,     // 派遣数据返回
        PACKET_XC_MJLMEXPEDITIONBUFF                = 2810,     // 派遣buff操作返回
        PACKET_XC_MJLMEXPEDITIONSTART               = 2811,     // 派遣开始返回
        PACKET_XC_MJLMEXPEDITIONEND                 = 2812,     // 派遣领取返回

        PACKET_XC_MJLMEXPEDITOPENBOX                = 2813,     // 派遣开启宝箱返回

        /// <summary>
        /// 2904 and 2905 sit apart from the 28xx replies around them, much as the login request
        /// sits at 1906.
        /// </summary>
        PACKET_XC_LOGIN_SERVER					    = 2904,	    // 玩家进入游戏返回(agent返回)(2904)
        PACKET_XC_MJLMENTERGAMEOK                   = 2905,     // 进入游戏返回成功

        /// <summary>
        /// The server boss replies continue from EXPEDITOPENBOX at 2813. No PACKET_CX_ member has a
        /// name matching SERVERBOSSNOTICE (2818).
        /// </summary>
        PACKET_XC_MJLMGETSERVERBOSSDATA             = 2814,    //全服BOSS数据返回
        PACKET_XC_MJLMBUYSERVERBOSS                 = 2815,    //全服BOSS战斗次数
        PACKET_XC_MJLMSTARTSERVERBOSS               = 2816,    //全服BOSS战斗开始
        PACKET_XC_MJLMENDSERVERBOSS                 = 2817,    //全服BOSS战斗结束
        PACKET_XC_MJLMSERVERBOSSNOTICE              = 2818,    //全服BOSS公告

        PACKET_XC_MJLMOPENACTIVITY                  = 2819,    // 活动开启回复

   
        PACKET_XC_MJLMOPENHEROBOX                   = 2820,     // 开启英雄宝箱
        PACKET_XC_MJLMITEMDECOMPOSE                 = 2821,     // 物品分解
        PACKET_XC_MJLMROLEDECOMPOSE                 = 2822,     // 英雄分解             
        /// <summary>
        /// No PACKET_CX_ member has a name matching HEROBOXDATA.
        /// </summary>
        PACKET_XC_MJLMHEROBOXDATA                   = 2823,     // 开启宝箱数据变化

        PACKET_XC_MjlmTrialAutoResult               = 2824,    // 试炼自动副本战斗结果

        PACKET_XC_MJLMGETALLCHARTS                  = 2825,     // 所有排行榜

        PACKET_XC_MJLMWEBINTERACTION                = 2826,     // web交互
        PACKET_XC_MJLMWEBINTERACTIONREWARD          = 2827,     // web交互奖励

        PACKET_XC_MJLMFINDCHATPLAYER                = 2828,
        PACKET_XC_MJLMADDADDRESSBOOK                = 2829,     // 添加通讯录返回
        PACKET_XC_MJLMGETADDRESSBOOK                = 2830,     // 获取通讯录返回
        PACKET_XC_MJLMREMOVEADDRESSBOOK             = 2831,     // 删除通讯录返回
        PACKET_XC_MJLMCHATTOPLAYER                  = 2832,     // 对私聊的回复
        PACKET_XC_MJLMPRIVATECHATRECORD             = 2833,     // 私聊离线信息
        /// <summary>
        /// No PACKET_CX_ member has a name matching BROADCASTPRIVATECHAT or REDPOINTHINT.
        /// </summary>
        PACKET_XC_BROADCASTPRIVATECHAT              = 2834,     // 服务器推送私聊信息
        PACKET_XC_MJLMREDPOINTHINT                  = 2835,     // 私聊消息红点通知客户端

        PACKET_XC_MJLMGUILDCOMPETDATA               = 2836,     //公会战数据请求
        PACKET_XC_MJLMGUILDCOMPETENROL              = 2837,     //报名参战
        PACKET_XC_MJLMGUILDCOMPETINSPIRE            = 2838,     //冷却鼓舞
        PACKET_XC_MJLMCOMPETCHANGEOPPO              = 2839,     //换人
        PACKET_XC_MJLMCOMPETFIGHTSTART              = 2840,     //战斗开始
        PACKET_XC_MJLMCOMPETFIGHTEND                = 2841,     //战斗结束
        PACKET_XC_MJLMCOMPETGUILDRANKING            = 2842,     //公会排行
        PACKET_XC_MJLMCOMPETPLAYERRANKING           = 2843,     //个人排行
        PACKET_XC_MJLMGUILDSCORERANKING             = 2844,     //公会积分榜
        PACKET_XC_MJLMCOMPETFIGHTLOG                = 2845,     //公会战报
        /// <summary>
        /// No PACKET_CX_ member has a name matching COMPETSTATUSCHANGE. Its 2846 is what pushes the
        /// next two replies one past the 1126 difference of the block above.
        /// </summary>
        PACKET_XC_MJLMCOMPETSTATUSCHANGE            = 2846,     //公会战状态变更
        PACKET_XC_MJLMUSEITEMCHOOSE                 = 2847,     //使用道具，可以选择的请求
        PACKET_XC_MJLMARTIFACTCASTING               = 2848,     // 神器铸造

        PACKET_XC_MJLMTOPCOMPETDATA                 = 2849,     //  2849	跨服决斗状态数据
        PACKET_XC_MJLMTOPCOMPETMATCH                = 2850,     //  2850	跨服决斗匹配
        PACKET_XC_MJLMTOPCOMPETBUYFIGHT             = 2851,     //  2851	跨服决斗购买挑战次数
        PACKET_XC_MJLMTOPCOMPETFIGHTSTART           = 2852,     //  2852	跨服决斗战斗开始
        PACKET_XC_MJLMTOPCOMPETFIGHTEND             = 2853,     //  2853	跨服决斗战斗结束
        PACKET_XC_MJLMTOPCOMPETSHOPDATA             = 2854,     //  2854	跨服决斗商店列表
        PACKET_XC_MJLMTOPCOMPETSHOPBUY              = 2855,     //  2855	跨服决斗购买
        PACKET_XC_MJLMTOPCOMPETFIGHTLOG             = 2856,     //  2856	跨服决斗战报
        PACKET_XC_MJLMTOPCOMPETRANKING              = 2857,     //  2857	跨服决斗本服排行

        //转盘
        PACKET_XC_MJLMTURNTABLE = 2858,   // 转盘抽奖
        PACKET_XC_MJLMTURNTABLERECORD = 2859,   // 转盘幸运记录
        PACKET_XC_MJLMTURNTABLELUCK = 2860,   // 转盘幸运榜

        PACKET_XC_MJLMREDPACKET = 2861,   // 打开我的红包界面
        PACKET_XC_MJLMREDPACKETRECEICE = 2862,   // 领取红包
        /// <summary>
        /// No PACKET_CX_ member has a name matching XORKEY. It is declared last, but its value
        /// follows the 2904 and 2905 replies.
        /// </summary>
        PACKET_XC_MJLMXORKEY = 2906,   // 加解密混淆，CS相同

    };
}

// 对应 GAMeConstStruct.h 中 
public enum GPVPRANK
{
    /// <summary>
    /// None holds 0, which is also the default of an uninitialised GPVPRANK field, leaving 1–4 for
    /// the other four kinds. All values are explicit, so reordering these lines keeps them.
    /// </summary>
    None = 0,
	GUILD= 1,
    POINT= 2,
    PERSONAL= 3,
    COMBAT= 4,
};

public enum INspireType
{
    /// <summary>
    /// None is 0, so QuestScuess and QuestFail take 1 and 2 implicitly. A new member keeps those
    /// values only if it is added at the end.
    /// </summary>
    None = 0,
    QuestScuess,
    QuestFail,
};

public static class LOGIN_SERVER_MSG_ID
{
    /// <summary>
    /// Besides the NULL and SYS_CONNECT pair, the only member defined here is JM_LOGIN.
    /// </summary>
    public enum ID
    {
        NULL						        = -1,
        SYS_CONNECT		                    = 0X00,

        JM_LOGIN                            = 0x01,         //JM:cdkey 登入；

    };
};
/// <summary>
/// None of these members has an initializer, so none is 0, the value an unset LoginKind field
/// holds, and the rest count up to tourist at 4.
/// </summary>
public enum LoginKind
{
    none,
    facebook,
    google,
    gamecenter,
    tourist
}
/// <summary>
/// Free is 0, so an OpenBoxState that was never assigned reads as Free. Item and Diamond are 1 and
/// 2.
/// </summary>
public enum OpenBoxState {
    Free,
    Item,
    Diamond
}

/// <summary>
/// The flags take 0 to 6 implicitly, so MaxRed is 7, the number of flags before it. Each new flag
/// inserted before MaxRed raises MaxRed by one.
/// </summary>
public enum RedEnum{
    EquipStrengthenRed,
    EquipRed,
    GemRed,
    GemRed2,
    PromoteRed,
    SkillRed,
    TalentRed,
    MaxRed
}

/// <summary>
/// Move is 0 and therefore the default for an unset TeamCommand. The rest follow in order up to
/// Show at 5.
/// </summary>
public enum TeamCommand
{
    Move,
    Protect,
    Attack,
    Avoid,
    UseManualSkill,
    Show
}
