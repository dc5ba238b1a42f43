/*
 * Defines numeric codes and plain data records that hold game state. The codes cover equipment
 * part ids, attribute and display indices, worn-slot positions, item, weapon and battle types, and
 * size limits. The nested classes are records for the player, roles, items, mail, shops, guilds,
 * rankings, activities and cross-server events. The only method is the S_Role copy constructor;
 * everything else is constants, fields and field initializers. Several number families must stay
 * in step, such as ITEM_TYPE_EQUIP with the enums built on it, and the 301 to 306 slot keys with
 * SLOT_INDEX and MAX_POS_IN_ROLE. Mutable shared state exists only in the static fields, which
 * every caller sees alike.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Marked serializable, yet it declares no instance fields of its own: everything at this level is
/// a const, a static field or a nested type, and serializers skip static members, so a serialized
/// ClientDefine instance carries no data.
/// </summary>
[Serializable]
public class ClientDefine
{
    /// <summary>
    /// Equipment part ids. Values 1 to 4 equal WEAPON_TYPE_SWORD_SHIELD to WEAPON_TYPE_BIG_SWORD
    /// value for value, 5 to 9 are worn gear, and PartID_Ring equals E_EquipPart.E_EP_RING. They do
    /// not line up with the 301 to 306 slot positions, so no fixed offset turns a part id into a
    /// slot: PartID_Helmet 5 pairs by name with HELMET_POS 302, but PartID_Necklace 9 pairs with
    /// NECKLACE_POS 303.
    /// </summary>
    public const int PartID_SwordAndShield = 1;
    public const int PartID_Bow = 2;
    public const int PartID_Staff = 3;
    public const int PartID_BigSword = 4;

    public const int PartID_Helmet = 5;
    public const int PartID_Armor = 6;
    public const int PartID_Boost = 7;
    public const int PartID_Ring = 8;
    public const int PartID_Necklace = 9;

    /// <summary>
    /// Dense attribute indices 0 to 14. AttrIndex_Max is derived from the last index, so with
    /// SkillForce at 14 it comes out as 15, the same as MAX_ROLE_ATTR_NUM. An attribute appended
    /// after SkillForce needs AttrIndex_Max rebased on it. MAX_ROLE_ATTR_NUM is a separate static
    /// field and does not follow that change.
    /// </summary>
    public const int AttrIndex_MaxHP = 0;
    public const int AttrIndex_Armor = 1;
    public const int AttrIndex_PhyAttack = 2;
    public const int AttrIndex_MagicAttack = 3;
    public const int AttrIndex_PhyDefence = 4;
    public const int AttrIndex_MagicDefence = 5;
    public const int AttrIndex_CriticalRate = 6;
    public const int AttrIndex_CriticalDefence = 7;
    public const int AttrIndex_CriticalDamage = 8;
    public const int AttrIndex_PhyDeepen = 9;
    public const int AttrIndex_PhyAbsorb = 10;
    public const int AttrIndex_MagicDeepen = 11;
    public const int AttrIndex_MagicAbsorb = 12;
    public const int AttrIndex_EnergySpeed = 13;
    public const int AttrIndex_SkillForce = 14;
    public const int AttrIndex_Max = AttrIndex_SkillForce + 1;

    /// <summary>
    /// Display slots 0 to 11, a shorter list than the attribute indices. There is a single Attack
    /// slot and a single Deepen slot where the attribute indices have physical and magic variants,
    /// and there is no Armor slot. AttrShowNum is a literal 12, so a new display slot means raising
    /// it by hand, unlike the derived AttrIndex_Max.
    /// </summary>
    public const int AttrShow_MaxHp = 0;
    public const int AttrShow_Attack = 1;
    public const int AttrShow_PhyDefence = 2;
    public const int AttrShow_MagicDefence = 3;
    public const int AttrShow_CriticalRate = 4;
    public const int AttrShow_CriticalDefence = 5;
    public const int AttrShow_CriticalDamage = 6;
    public const int AttrShow_Deepen = 7;
    public const int AttrShow_phyAbsorb = 8;
    public const int AttrShow_MagicAbsorb = 9;
    public const int AttrShow_EnergySpeed = 10;
    public const int AttrShow_SkillForce = 11;
    public const int AttrShowNum = 12;
    
    /// <summary>
    /// Flat record of account-wide player state. Only m_FirtCharge and m_lastPosition have explicit
    /// starting values. firstCharge starts as NotCharged because that member is 0, and every other
    /// field starts at zero, or at null for m_charName.
    /// </summary>
    public class S_Player
    {
        public uint m_objID;
        public ulong m_guid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string m_charName;
        /// <summary>
        /// A byte, so any length kept here tops out at 255.
        /// </summary>
        public byte m_charNameSize;
        public int m_checkInDays;
        public int m_teamLevel;
        public ulong m_teamExp;
        public long m_gold;
        public int m_Diamond;
        public short m_vip;
        public int m_achievementPoint;
        public int m_skillPoint;
        public int m_guideID;
        public short m_isGuestUser;
        public int m_stamina;
        public short m_currFormation;
        public int m_discoveryStamina;
        public short m_ClimbTowerCount;
        public int m_HeaderTabID;
        public int m_TiliMax;
        public int m_CurrentTiLiHuifuTime;
        public int m_CurrentTiLiBuyNum;
        public int m_DiscoveryTiliBuyNum;
        public int m_PassBuyNum;
        public float m_discoveryStaminaSecond;
        public float m_discoveryTimer;
        public int m_discoveryRefreshNum;
        public int m_GoldBuyNum;
        public ClientDefine.FirstChargeStatus firstCharge;
        /// <summary>
        /// Starts as an empty list, so a fresh S_Player can be counted or added to without a null
        /// check.
        /// </summary>
        public List<short> m_FirtCharge = new List<short>();
        public Vector3 m_lastPosition = Vector3.zero;
        public short m_fightsRemaining;
        public float m_CurrentTowerHuifuTime;
        public byte m_OneYuanBuyPoint;
        public int m_addDiamond;
        public byte m_ExpeditionLoginRedPointState; //远征登录的时候弹窗
        public byte m_GuildCompeteRedPoint;//工会争霸活动红点
        public byte m_CrossWarRedPoint; //跨服竞技活动红点
        public byte m_SignUpMyName; //报名过跨服争霸
        public float m_GameRefreshTime;//距离游戏刷新时间
        public int m_GMLevel; //GM权限等级，服务器端传递
    }
    /// <summary>
    /// Level of one skill together with its table data and value data; nothing here links the level
    /// to either record.
    /// </summary>
    [Serializable]
    public class S_Skill
    {
        public SkillData m_data;
        public SkillValueData m_valueData;
        public short m_level;
    }
    /// <summary>
    /// One hero's state. The numeric fields use the anti-cheat library's obscured types, which keep
    /// the value masked in memory and convert implicitly to and from the matching plain type, so
    /// ordinary arithmetic still compiles. A new role's collections start empty, except
    /// m_ActivatedTalentID, which stays null until assigned or copied. Unity's serializer does not
    /// handle Dictionary fields, so m_ItemMap is left out when Unity serializes a role.
    /// </summary>
    [Serializable]
    public class S_Role
    {
        public ObscuredUInt m_objID;

        public ObscuredInt m_tableID;
        public ObscuredShort m_status;
        public ObscuredShort m_evolutionStage;
        public ObscuredShort m_level;
        public ObscuredULong m_exp;

        /// <summary>
        /// Stored as ObscuredShort here but as ObscuredInt in S_RoleRunTime.m_battlePos, so moving
        /// a position from the run-time record back into this field is a narrowing conversion that
        /// needs a cast.
        /// </summary>
        public ObscuredShort m_battlePos;

        /// <summary>
        /// Six per-slot equipment ids, the same count as MAX_ROLE_EQUIP and as the six positions
        /// WEAPON_POS to BOOTS_POS.
        /// </summary>
        public ObscuredInt m_weaponID;
        public ObscuredInt m_helmetID;
        public ObscuredInt m_armorID;
        public ObscuredInt m_bootsID;
        public ObscuredInt m_ringID;
        public ObscuredInt m_necklaceID;

        public List<S_Skill> m_skillDataList = new List<S_Skill>();
        public S_Skill m_mainSkillData;
        public List<ObscuredInt> m_attrList = new List<ObscuredInt>();
        public ObscuredInt m_fightValue;
        public ObscuredShort m_trainLevel;
        public ObscuredInt m_nAdvanceLevel;

        public BaseAttributeData m_data;
        public S_RoleRunTime m_rData;
        public Dictionary<int, ClientDefine.S_Item> m_ItemMap = new Dictionary<int, ClientDefine.S_Item>();

		/// <summary>
		/// Four Level fields and four Num fields, which the copy constructor copies one to one;
		/// m_ActivatedTalentID sits between them but is copied into a new list instead.
		/// </summary>
		public ObscuredShort m_nTalentHPLevel; 
        public ObscuredShort m_nTalentGJLevel;
        public ObscuredShort m_nTalentWLFYLevel;
        public ObscuredShort m_nTalentMFFYLevel;
        public List<ObscuredInt> m_ActivatedTalentID;
        public ObscuredShort m_nTalentHPNum;
        public ObscuredShort m_nTalentGJNum;
        public ObscuredShort m_nTalentWLFYNum;
        public ObscuredShort m_nTalentMFFYNum;

        /// <summary>
        /// Builds an empty role when original is null and a partial copy otherwise. Scalar fields
        /// and m_data are assigned across. m_attrList and m_ActivatedTalentID get new lists holding
        /// the same entries. m_skillDataList, m_mainSkillData and m_ItemMap are the same objects as
        /// in original, so adding a skill or item through the copy changes the source too. m_rData
        /// comes across only when Copy_rData is true. Example: after copy = new S_Role(r),
        /// copy.m_attrList.Add(x) leaves r.m_attrList unchanged, but copy.m_ItemMap[k] = item also
        /// appears in r.m_ItemMap.
        /// </summary>
        public S_Role (S_Role original = null, bool Copy_rData = false)
		{
			if (original != null) {
				m_objID = original.m_objID;
				m_tableID = original.m_tableID;
				m_status = original.m_status;
				m_evolutionStage = original.m_evolutionStage;
				m_level = original.m_level;
				m_exp = original.m_exp;
				m_battlePos = original.m_battlePos;
				m_weaponID = original.m_weaponID;
				m_helmetID = original.m_helmetID;
				m_armorID = original.m_armorID;
				m_bootsID = original.m_bootsID;
				m_ringID = original.m_ringID;
				m_necklaceID = original.m_necklaceID;
				// Replaces the empty list from the field initializer with the source's own list
				// instance, so both roles share it.
				m_skillDataList = original.m_skillDataList;
                m_mainSkillData = original.m_mainSkillData;
                // ToArray followed by a new List gives the copy its own list, so later adds and
                // removes stay on one side. original.m_attrList must not be null here, because
                // calling ToArray on a null reference throws NullReferenceException.
                m_attrList = new List<ObscuredInt>(original.m_attrList.ToArray());
                m_fightValue = original.m_fightValue;
				m_trainLevel = original.m_trainLevel;
				m_nAdvanceLevel = original.m_nAdvanceLevel;
				m_data = original.m_data;

                // Without Copy_rData the copy's m_rData stays null even when the source has
                // run-time values, so reading its fields on such a copy throws until m_rData is
                // set.
                if (Copy_rData)
                {
                    m_rData = original.m_rData;
                }
                // Shared with the source like m_skillDataList: both roles read and write one
                // dictionary.
                m_ItemMap = original.m_ItemMap;

				m_nTalentHPLevel = original.m_nTalentHPLevel;
				m_nTalentGJLevel = original.m_nTalentGJLevel;
				m_nTalentWLFYLevel = original.m_nTalentWLFYLevel;
				m_nTalentMFFYLevel = original.m_nTalentMFFYLevel;

				m_nTalentHPNum = original.m_nTalentHPNum;
				m_nTalentGJNum = original.m_nTalentGJNum;
				m_nTalentWLFYNum = original.m_nTalentWLFYNum;
				m_nTalentMFFYNum = original.m_nTalentMFFYNum;

				// A null source list stays null rather than becoming an empty list, so readers of
				// m_ActivatedTalentID still need a null check on copies.
				if (original.m_ActivatedTalentID != null)
					m_ActivatedTalentID = new List<ObscuredInt>(original.m_ActivatedTalentID.ToArray ());
			}
		}
    }

    /// <summary>
    /// Float run-time values of a role in battle, kept apart from S_Role's stored integer fields;
    /// S_Role holds one of these in m_rData.
    /// </summary>
    [Serializable]
    public class S_RoleRunTime
    {
        public ObscuredFloat m_maxHp;
        public ObscuredFloat m_currHp;
        public ObscuredFloat m_attack;
        public ObscuredFloat m_armor;
        public ObscuredInt m_battlePos;
    }

    /// <summary>
    /// Row limit for chart lists; MAX_SERVERBOSSCHARTS_COUNT below is the separate, smaller limit
    /// of 20.
    /// </summary>
    public const int MAX_CHARTS_COUNT = 100;

    public const int MAX_SERVERBOSSCHARTS_COUNT = 20;

    #region server list
    /// <summary>
    /// One server list entry. The address is split into ip and port, so any endpoint has to be
    /// built from both fields.
    /// </summary>
    public class S_SERVER_LIST
    {
        public int id;//为0时为官网信息
        public string name;//服务器姓名
		public string ip;
		public int port;
        public int status;//服务器状态
        public long rand;//排序种子
        public int position;
    }

    public class S_Notice_LIST
    {
        public int id;
        public string noticeText;
    }

    #endregion

    /// <summary>
    /// Worn-equipment positions 301 to 306, in the order weapon, helmet, necklace, armor, ring,
    /// boots. They begin just past MAX_POS_IN_BAG (300), so a single Int16 position such as
    /// S_Item.m_pos never overlaps between bag and worn slots. BOOTS_POS equals MAX_POS_IN_ROLE,
    /// and SLOT_INDEX repeats the two ends of the range.
    /// </summary>
    public const int WEAPON_POS = 301;
    public const int HELMET_POS = 302;
    public const int NECKLACE_POS = 303;
    public const int ARMOR_POS = 304;
    public const int RING_POS = 305;
    public const int BOOTS_POS = 306;

    /// <summary>
    /// Formation units keyed by int. The dictionary holds one role per key; assigning through the
    /// indexer to an existing key replaces that role, while Add with a duplicate key throws
    /// ArgumentException.
    /// </summary>
    public class S_Formation
    {
        public Dictionary<int, ClientDefine.S_Role> unitMap = new Dictionary<int, ClientDefine.S_Role>();
    }

    /// <summary>
    /// One item stack: table id, count and position, with table data and equipment detail attached.
    /// m_pos is Int16, which is wide enough for every position constant in this class, the largest
    /// being 306.
    /// </summary>
    [Serializable]
    public class S_Item
    {
        public UInt64 m_itemGuid;
        public int m_tableID;
        public int m_num;
        public Int16 m_pos;
        public ItemData m_data;
        public S_Equip m_equip;

        /// <summary>
        /// Keys of NewPlayerData.m_sItemMap, the item types (ITEM_TYPE_EQUIP).
        /// </summary>
        public enum ToolType
        {
            /// <summary>
            /// The only member, 5, equal to ITEM_TYPE_EQUIP and E_ItemType.E_IT_EQUIP. It is a
            /// literal, so it does not follow a change to ITEM_TYPE_EQUIP the way E_IT_EQUIP does.
            /// </summary>
            TOOL_EQUIP = 5,
        }
    }

    /// <summary>
    /// Items of one kind keyed by int, with MaxPosNum as a separate capacity number that the
    /// dictionary does not enforce.
    /// </summary>
    public class S_ItemsType
    {
        public int MaxPosNum;

        public Dictionary<int, S_Item> m_itemMapType = new Dictionary<int, S_Item>();
    }

    /// <summary>
    /// Battle codes 0 to 6. The nested static class BattleType reuses 0 to 7 with other names; for
    /// example, BattleType_Boss is 1 but BattleType.Boss is 5. A number must therefore be read
    /// against the family it came from.
    /// </summary>
    public const int BattleType_Normal = 0;
    public const int BattleType_Boss = 1;
    public const int BattleType_Defence = 2;
    public const int BattleType_Protect = 3;
    public const int BattleType_Discovery = 4;
    public const int BattleType_Attack = 5;
    public const int BattleType_Treasure = 6;

    /// <summary>
    /// Detail of one equipment piece. Enchant data is held twice, as the m_EnchantExp and
    /// m_EnchantLevel lists and as the three m_nEnchantLevel fields; these are independent fields
    /// with no code tying them together. m_nGemTableID starts empty and has no cap of its own;
    /// MAX_GEM_NUM is 5.
    /// </summary>
    [Serializable]
    public class S_Equip
    {
        public ulong m_GUID;
        public int m_objID;
        public ulong m_itemGuid;
        public int m_tableID;
        public int m_level;
        public int m_runeID;
        public List<int> m_EnchantExp = new List<int>();
        public List<int> m_EnchantLevel = new List<int>();
        public int m_nEnchantLevel1;
        public int m_nEnchantLevel2;
        public int m_nEnchantLevel3;
        public List<int> m_nGemTableID = new List<int>();
        public EquipData m_data;
    }

    /// <summary>
    /// Progress on one stage: stars, today and total runs, today's purchases, and the stage's plot
    /// table data.
    /// </summary>
    public class S_Instance
    {
        public int m_instanceID;
        public Int16 m_stars;
        public int m_todayTimes;
        public int m_totalTimes;
        public int m_todayBuyTimes;

        public MainPlotData m_plotData;
    }

    /// <summary>
    /// Stages keyed by int. Add with a key already present throws, while the indexer overwrites the
    /// earlier entry.
    /// </summary>
    public class S_Chapter
    {
        public System.Collections.Generic.Dictionary<int, S_Instance> m_instanceMap =
            new System.Collections.Generic.Dictionary<int, S_Instance>();
    }

    public  class S_AchievementData
    {
        public int m_nTableID;
        public Int16 m_nStatus;
        public int m_nData;
    }
    /// <summary>
    /// Weapon kind codes. Values 1 to 4 equal PartID_SwordAndShield to PartID_BigSword. 0 means
    /// none, a value the part ids never use.
    /// </summary>
    public const int WEAPON_TYPE_NONE = 0;
    public const int WEAPON_TYPE_SWORD_SHIELD = 1;
    public const int WEAPON_TYPE_BOW_ARROW = 2;
    public const int WEAPON_TYPE_STAFF = 3;
    public const int WEAPON_TYPE_BIG_SWORD = 4;

    /// <summary>
    /// Item type codes 1 to 5. ITEM_TYPE_EQUIP feeds E_ItemType.E_IT_EQUIP directly, while
    /// S_Item.ToolType.TOOL_EQUIP repeats its value 5 as a literal.
    /// </summary>
    public const int ITEM_TYPE_MATERIAL = 1;
    public const int ITEM_TYPE_CUSTOM = 2;
    public const int ITEM_TYPE_FORMULA = 3;
    public const int ITEM_TYPE_RUNE = 4;
    public const int ITEM_TYPE_EQUIP = 5;

    /// <summary>
    /// One chat line. m_Item starts as a fresh empty S_Item, so item fields can be read or set
    /// without a null check. The name and message text each sit beside a byte size field that caps
    /// at 255.
    /// </summary>
    public class S_ChatMsg
    {
        public Int16  m_nVip;
        /// <summary>
        /// Unsigned, like several other timestamps here, so subtracting a larger value in the
        /// default unchecked context wraps instead of going negative: 5u - 10u is 4294967291. Cast
        /// to a signed type before taking a difference.
        /// </summary>
        public uint m_nTime;  
        public S_Item m_Item = new S_Item();
        public string m_Name;
        public byte m_NameSize;
        public string m_ChatMsg;
        public byte  m_ChatMsgSize;
        public int m_RoleTableID;
        public int m_nAdvanceLevel;
        public int m_nMsgType;  //   0,普通消息
        public long m_attrType;
        public UInt64 m_Playerid;
        public int m_nEquipShow; //  0,不显示你的装备  1.显示装备
    };

    /// <summary>
    /// One mail. The size fields are typed to their limits: m_nTitleSize is a byte for
    /// MAX_NEW_MAIL_TITLE 32, and m_nContexSize is UInt16 because MAX_NEW_MAIL_CONT_SIZE 256 is one
    /// past a byte's maximum of 255. m_nAwardData and m_nAwardDataNum have no initializer, so they
    /// are null until assigned.
    /// </summary>
    public class S_MailData
    {
        public const int MAX_MJLM_MAIL_NUM = 30;
        public const int MAX_NEW_MAIL_TITLE = 32;
        public const int MAX_NEW_MAIL_CONT_SIZE = 256;
        public const int MAX_MJLM_MAIL_ITEM = 4;

        public UInt64 m_nMailID;
        public Int16 m_nStatus;
        public byte m_nTitleSize;
        public string m_szTitle; 
        public UInt16 m_nContexSize;
        public string m_szContext;
        public int senderSize;
        public string senderContent;
        public System.Collections.Generic.List<int> m_nAwardData;
        public System.Collections.Generic.List<int> m_nAwardDataNum;
        public uint m_nTime;
    }

    public class S_QuestData
    {
        public int m_nQuestID;
        public int m_nStatus;
    }

    #region MjlmShop
    public class S_MjlmShopItem
    {
        public int m_nItemTableID;
        public int m_nBuyType;
        public int m_nItemID;
        public int m_nNum;
        public int m_nShopType;
        public int m_nMoneyType;
        public int m_nPriceCut;
        public int m_nPrice;
        public int m_nVipLimit;
    }
  
    /// <summary>
    /// One shop with refresh counters and an item list that starts empty. The list has no cap;
    /// MAX_MJLM_SHOP_ITEM_NUM, 8, is only a separate number.
    /// </summary>
    public class S_ShopInfo
    {
        public int m_RefreshNum;
        public int m_ShopType;
        public int m_RefreshFree;
        public List<S_MjlmShopItem> m_ShopItem = new List<S_MjlmShopItem>();
    }
    
    /// <summary>
    /// All shops keyed by int. m_ShopNum is a plain int beside the dictionary, not derived from
    /// m_allShopInfo.Count, so the two can disagree if only one is updated. The same pattern of
    /// count field beside list recurs throughout this file.
    /// </summary>
    public class S_AllShopInfo
    {
        public int m_ShopNum;

        public System.Collections.Generic.Dictionary<int, S_ShopInfo> m_allShopInfo = new System.Collections.Generic.Dictionary<int, S_ShopInfo>();
    }
    
    #endregion

    //Discovery
    #region   // 探索发现规则库
    public class S_Box
    {
        /// <summary>
        /// The three Int16 fields are set to 0 explicitly, the same value they would get by
        /// default.
        /// </summary>
        public Int16 m_type = 0;
        public Int16 m_status = 0;
        public Int16 m_pos = 0;
    }

    /// <summary>
    /// One discovery board with separate box and cell lists, both starting empty. The box and cell
    /// limits, MAX_DISCOVERY_BOX_NUM 5 and MAX_DISCOVERY_CELL_NUM 25, are separate static fields
    /// that the lists do not check.
    /// </summary>
    public class S_Discovery
    {
        public int m_ID;
        public short m_surPos;                  //倒数阵营位置
        public List<S_Box> m_boxList = new List<S_Box>();
        public List<DiscoveryCellData> m_cellList = new List<DiscoveryCellData>();
    }

    /// <summary>
    /// Wraps a single price so that it can be an element of S_GameInfo.m_ZuanShiList; as a class,
    /// an element can also be null.
    /// </summary>
    public class S_ZuanShi
    {
        public int m_NeedMoney;
    }
    #endregion

    #region
    /// <summary>
    /// The two awards are numbered field pairs rather than a list, so a third award would need new
    /// fields and new code to read them.
    /// </summary>
    public class S_GuildRank
    {
        public int    m_rank;
        public string m_guildName;
        public int    m_point;
        public int    m_awardNum1;
        public int    m_awardIconId1;
		public int    m_awardNum2;
		public int    m_awardIconId2;
        public ulong  m_guildUId;
		public int    m_serverId; 
    }

    public class S_GuildPointRank
    {
        public int    m_rank;
        public int    m_roleLv;
        public string m_roleName;
        public int    m_battle;
        public int    m_point;
        public int    m_personPointRank;
        public int    m_roleId;
		public int    m_promoteLv;
    }

    /// <summary>
    /// m_playerId is long here, but player ids are ulong in records such as
    /// S_MemberData.m_nPlayerID, so moving an id between them needs an explicit cast.
    /// </summary>
    public class S_PersonalRank
    {
		public long   m_playerId;
        public int    m_rank;
        public int    m_roleLv;
        public string m_name;
        public int    m_battle;
        public int    m_point;
		public int    m_winPoint;
		public int    m_losePoint;
        public int    m_needDiamond;
		public int    m_roleId;
		public int    m_rolePromoteLv;
		public int    m_serverId;
    }

    public class S_CombatRecordRank
    {
        public System.Int16 m_result;
        public int    m_resTime;
        public int    m_UpDownVal;
        public int    m_roleLv;
        public int    m_roleId;
        public int    m_rolePromoteLv;
        public int    m_home;
        public int    m_enemyLv;
        public int    m_enemyId;
        public string m_enemyName;
        public int    m_enemyBattle;
        public int    m_enemyPromoteLv;
		public int    m_serverId;
    }

    /// <summary>
    /// m_guildId is long, while S_SingleDuildData.m_GuildID and S_SelfGuildAllInfo.m_GuildID are
    /// ulong; conversions between them need casts.
    /// </summary>
    public class GuildBaseInfo
    {
        public long   m_guildId;
        public int    m_guildRank;
        public int    m_awardIconNum;
        public int    m_awardDiamondNum;
        public int    m_point;
        public int    m_battle;
    }

	public enum FightType
	{
		/// <summary>
		/// Values are not in declaration order. GuildBattle is 0, and Guild and GuildWar are
		/// aliases of it, so all three compare equal. A switch may use only one of them as a case
		/// label, and Enum.ToString on 0 may print any of the three names. None is -1, so
		/// default(FightType) is GuildBattle, not None.
		/// </summary>
		None   = -1,
		Main   = 1,
		Arena  = 2,
		Delegation = 3,
		SocialMember = 4,
		Mine        = 5,
		WarExpedition = 6,
        WarComeing = 7,
        GuildBattle = 0,
        CrossCompet = 8,
        Guild = GuildBattle,
        GuildWar = GuildBattle,
	}

    //工会战鼓舞
    public class Inspire
    {
        /// <summary>
        /// Guild war inspire state: HP and reward bonuses as floats, two inspire prices, an open
        /// time, and a log list that starts empty.
        /// </summary>
        public float m_hpAddVal;
        public float m_awardAddVal;
        public int   m_smallInspireMoney;
        public int   m_bigInspireMoney;
        public int   m_battle;
        public float m_inspireOpenTime;
        public List<GuildInspireLogData> m_historyInfo = new List<GuildInspireLogData>();
    }

    //工会战战斗记录
    public class GuildCombatInfo
    {
		public long   m_playerId;
        public int    m_enemyLv;
        public int    m_enemyId;
        public int    m_promoteLv;
        public string m_enemyName;
        public int    m_ememyBattle;
        public int    m_winPoint;
        public int    m_lostPoint;
        public short  m_res;
        public int    m_money;
        public int    m_infoIndex;
		public int    m_serverId;
	}

    public class GuildCombat
    {
        /// <summary>
        /// Run counts beside a history list that starts empty; the counts are plain ints, not
        /// derived from the list.
        /// </summary>
        public int m_finishTimes;
        public int m_maxTimes;
        public List<GuildCombatInfo> m_historyArray = new List<GuildCombatInfo>();
    }

    public class GuildEnter
    {
        public int m_openTime;
        public int m_endTime;
        public int m_enteredNum;
        public int m_maxPeopleNum;
		public float m_times;
    }
    #endregion

    #region   // Game Rule
	public enum FirstChargeStatus
	{
		/// <summary>
		/// NotCharged is 0, so any new S_Player starts in this state until firstCharge is assigned.
		/// </summary>
		NotCharged = 0,
		Charged    = 1,
		Taken      = 2,
	}

    /// <summary>
    /// These limits are static int fields, not consts. Any code can reassign them at run time, and
    /// they cannot appear where a compile-time constant is required, such as case labels, attribute
    /// arguments or const initializers.
    /// </summary>
    public static int MAX_ROLE_NUM = 100;
    public static int MAX_ROLE_SKILL_NUM = 10;
    public static int MAX_ROLE_ATTR_NUM = 15;
    /// <summary>
    /// Six, the number of worn positions from WEAPON_POS through BOOTS_POS.
    /// </summary>
    public static int MAX_ROLE_EQUIP = 6;

	/// <summary>
	/// Bag positions stop at 300 and role positions end at 306; the worn positions 301 to 306 fill
	/// exactly the space between the two.
	/// </summary>
	public static int MAX_POS_IN_BAG = 300;
	public static int MAX_POS_IN_ROLE = 306;

	public static int MAX_GEM_NUM = 5;

    public static int MAX_MJLM_QUEST_NUM = 200;
    public static int MAX_MJLM_SHOP_ITEM_NUM = 8;

	public static int MAX_DISCOVERY_NUM  = 50;
    public static int MAX_DISCOVERY_BOX_NUM = 5;
    public static int MAX_DISCOVERY_CELL_NUM  = 25;
	public static int MAX_DISCOVERY_ITEM_NUM  = 5;
	public static int FIRST_RECHARGE_REWARD = 5;
    public static int MAX_BUY_GOLD_TIME = 17;

    public static int MAX_RESET_TRIAL_NUM = 10;
    public static int MAX_MJLM_INSTANCE_DROP_NUM = 5;
    public static int MAX_MJLM_ONE_ZHENXING_NUM = 6;

    public static int MJLM_PLAYER_ACTIVITY_MAXNUM = 30;
    public static int MAX_MJLM_ACTIVITY_OPENPARAM = 4;
    public static int MAX_MJLM_ACTIVITY_OVERCONDITION = 10;
    public static int MAX_MJLM_ACTIVITY_TITLE = 32;
    public static int MAX_MJLM_ACTIVITY_CONT_SIZE = 800;
    public static int MAX_MJLM_ACTIVITY_TASK_TITLE = 64;
    public static int MAX_MJLM_ACTIVITY_REWARDCOUNT = 5;
    public static int MAX_MJLM_ACTIVITY_TRIGGERCOUNT = 3;
    public static int MAX_MJLM_DROP_NUM = 10;
    public static int MAX_MJLM_CLEAN_INSTANCE = 10;
    public static int MAX_MJLM_CLEAN_INSTANCE_ITEM_NUM = 4;

    public static int MJLM_NOTICE_TEXT_MAX = 150;
    public static int MJLM_NOTICE_PARAMNUM_MAX = 5;
    public static int MJLM_CODE_GIFT_ITEMMAX = 5;
    public static int MAX_TRIAL_TYPE_NUM = 20;
    public static int MAX_TRIAL_LEVEL_NUM = 20;

    /// <summary>
    /// An int field despite the enum-style name; it is not part of any enum here.
    /// </summary>
    public static int E_MJLM_ACTIVITY_TRIGGER = 5;
    public static int MAX_MJLM_GUILD_FIGHTSTARRANK_MAXNUM = 100;
    public static int MAX_MJLM_CLIMBTOWER_MAXNUM = 100;
    public static int MAX_MJLM_TOWERMONSTER_MAXNUM = 10;
    public static int MAX_MJLM_CLIMBTOWER_REFRESH_DAYS = 14;
    public static int MAX_MJLM_MONSTERTID_MAXNUM = 6;
    public static int MAX_MJLM_MONCONSUMEDPH_MAXNUM = 6;
    public static int MAX_MJLM_GUILD_DONATION_SHOW_MAX = 110;

    /// <summary>
    /// Game rule values in one flat record: unlock levels, unlock stages, currency costs, VIP and
    /// team gates, and price tables. Every scalar field starts at 0 and every list starts empty, so
    /// a fresh instance reads as zero thresholds and empty price tables until it is filled.
    /// </summary>
    public class S_GameInfo
    {
        public int m_SecretShopZuanShiNum;
        

//        Open Level
//        以下System
        public int m_MjlmPVPLevelLimited;
        public int m_MjlmDiscoveryRefreshTiliTime;
        public int m_MjlmJingJiChangDaiBi;
        public int m_MjlmEnchantDebris;
        public int m_MjlmTiLiTime;
        public int m_MjlmTiliNum;

        /// <summary>
        /// Unlock thresholds by level. Most have a twin among the pass fields below, such as
        /// m_shopOpenLevel and m_shopOpenPass. m_ActivityPointLevel, m_AllDecomposeLevel,
        /// m_BossFightOpenLevel and m_ExpeditionOpenLevel have no pass twin.
        /// </summary>
        public int m_shopOpenLevel;
        public int m_skillupLevel;
        public int m_equipStrengthLevel;
        public int m_passTreasureLevel;

        public int m_passArenaLevel;
        public int m_arenaOpenLevel;
        public int m_mineOpenLevel;
        public int m_exploreOpenLevel;
        public int m_treasureBoxLevel;
        public int m_trialLevel;
        public int m_AdvanceLevel;
        public int m_ChallengeLevel;
        public int m_ActivityPointLevel;
        public int m_AllDecomposeLevel;
        public int m_GuildLevel;
        public int m_EliteLevel;
        public int m_RefineLevel;
        public int m_EnchantLevel;
        public int m_GemInlayLevel;
        public int m_TalentLevel;
        public int m_BossFightOpenLevel;
        public int m_ExpeditionOpenLevel;
        public int m_ArtifactLevel; 
        
//        Open Pass
        public int m_shopOpenPass;
        public int m_skillUpPass;
        public int m_equipStrengthPass;
        public int m_passTreasurePass;

        public int m_passArenaPass;
        public int m_arenaOpenPass;
        public int m_mineOpenPass;
        public int m_exploreOpenPass;
        public int m_treasureBoxPass;
        public int m_trialPass;
        public int m_AdvancePass;
        public int m_ChallengePass;
        public int m_GuildPass;
        public int m_ElitePass;
        public int m_RefinePass;
        public int m_EnchantPass;
        public int m_GemInlayPass;
        public int m_TalentPass;
        public int m_ArtifactPass;

        public int m_BuyTiliNum;
        public int m_BuyTanSuoXingDongLiNum;
        public int m_RedeemCodeFunOpen;
        public int m_ChangeNameCost;
        public int m_DevelopNeedTeamLevel;


//        Gold and Diamond
        public int m_BaseGoldNum;
        public int m_GoldAddPerLevel;

        public int m_MjlmSuperShopVipLevel;
        public int m_MjlmSuperShopTeamLevel;
        public int m_MjlmFightAutoVipLevel;
        public int m_MjlmFightAutoTeamLevel;
        public int m_GuildCreateCost;
        public int m_GuildChangeNameCost;
        public int m_GuildChangeRankNameCost;
        public int m_EquipRefineSilver;
        public int m_EquipRefineGold;
        /// <summary>
        /// Four numbered fields rather than a list, so code choosing one by index has to map the
        /// index to a field itself.
        /// </summary>
        public float m_EquipRefinePercent1;
        public float m_EquipRefinePercent2;
        public float m_EquipRefinePercent3;
        public float m_EquipRefinePercent4;
        /// <summary>
        /// A float, unlike the int diamond prices around it, so using it as an int price needs a
        /// conversion, and a C# cast to int truncates toward zero.
        /// </summary>
        public float m_AllEnchantDiamond;
        public int m_AllEnchantVipLevel;
        public int m_MjlmComposeStuffBuyVip;
        public int m_MjlmComposeStuffBuylevel;
        public int m_MjlmComposeStuffBuyPer;
        public int m_ClimbTowerCountLimit;
        public float m_ActivityHeroPriceRate;
        public int m_AdvanceMaxLevel;
        public int m_MjlmTalentLevelUpRate;
        public int m_BuyBossFightPrice; // 购买守护神BOSS战斗钻石
        public int m_ExpeditionMaxCount;// 远征最大开启次数
		public int m_ExpeditionFinishCount; // 远征完成通关次数
        public int m_ExpeditionBuyedTimes;  // 远征已购次数
        public int m_RefreshShopItemID;
        public float m_ItemShopRate;
        public int m_SoulShardItemID;
        public int m_DecomposRoleLevel;
        public int m_DecHeroPercent;
        public int m_DecHeroAllVip;
        public int m_HeroDebrisLevel;
        public int m_ClearDiamond;
        public int m_PowerCoinItemID;
        public int m_AbsorbedCoinItemID;

        public int m_TrialAutoVipLevel;
        public int m_TrialAutoTeamLevel;

        /// <summary>
        /// Five numbered limits in the same field-per-index style as the refine percents.
        /// </summary>
        public int m_GuildDonateMedalLimit1;
        public int m_GuildDonateMedalLimit2;
        public int m_GuildDonateMedalLimit3;
        public int m_GuildDonateMedalLimit4;
        public int m_GuildDonateMedalLimit5;
        public int m_TalentLvRate;

        public int m_ExpeditionBuyCost1;
        public int m_ExpeditionBuyCost2;
        public int m_NumOnceBuyExpediton; // 每次购买次数

        public int m_GuildWarOpenTime; //工会战开启时间
        public int m_GuildWarEndTime;  //工会战结束时间
        public int m_GuildWarInspireDiamond; //工会战战斗鼓舞价格
        public int m_GuildWarBigInspireDiamond;//工会战一键鼓舞价格

        /// <summary>
        /// Price tables as lists, each empty at first. Indexing one before it is filled throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public List<S_ZuanShi> m_ZuanShiList = new List<S_ZuanShi>();
        public List<int> refreshCost = new List<int>();
        public List<int> m_BuyTiliCost = new List<int>();
        public List<int> m_BuyTanSuoCost = new List<int>();
        public List<int> m_CostZuanShiList = new List<int>();       // 每次探索刷新所需钻石
        public List<int> m_RefreshDiscoveryCost = new List<int>();
        public List<int> m_BuyGold = new List<int>();

        /// <summary>
        /// Two separate lists; nothing in the type keeps them the same length, so that is up to
        /// whoever fills them.
        /// </summary>
        public List<int> m_FirstRechargeReward = new List<int>();
        public List<int> m_FirstRechargeRewardCount = new List<int>();
        public List<int> m_ResetTrialCost = new List<int>();
        public List<int> m_GuildRefreshTaskCost = new List<int>();
        public List<int> m_GuildRefreshFightCost = new List<int>();

        public int m_TurntableItemID; // 包
        public int m_TurntableItemNum;
        public int m_TurntableDiamond;
        public int m_FestivalItem;		// 礼炮

        public int m_BuyCrossFightPrice; // 购买跨服竞技战报

        public int m_CrossOpenLv;            // 跨服竞技推送等级
        public int m_GuildFightLevel;        // 跨服工会战推送等级
        public int m_GuildSkillLevel;        // 跨服工会战技能等级

        public int m_DiamondSurrenal;        // 技能沉默钻石
    }
    #endregion
    
    #region TimeNow
    public class S_Time
    {
        /// <summary>
        /// Mirrors the fields of the C standard struct tm with its offsets: the calendar year is
        /// tm_year + 1900 and the month number is tm_mon + 1, while tm_mday is already 1-based.
        /// tm_yday spans 0 to 365 to cover leap years, and tm_isdst follows the C convention of
        /// positive for daylight saving in effect, zero for not, and negative for unknown.
        /// </summary>
        public int tm_sec;     /* seconds,  range 0 to 59          */
        public int tm_min;     /* minutes, range 0 to 59           */
        public int tm_hour;     /* hours, range 0 to 23             */
        public int tm_mday;     /* day of the month, range 1 to 31 */
        public int tm_mon;     /* month, range 0 to 11             */
        public int tm_year;     /* The number of years since 1900   */
        public int tm_wday;     /* day of the week, range 0 to 6    */
        public int tm_yday;     /* day in the year, range 0 to 365  */
        public int tm_isdst;
    };
    #endregion


    #region  FIGHT SCENESEND DATA
    /// <summary>
    /// Single-int wrapper used as the element type of item id lists; as a class, a list entry can
    /// be null, and each read goes through ItemTableID.
    /// </summary>
    public class S_ItemTableID
    {
        public int ItemTableID;
    }
    public class S_RoleAddExp
    {
        public int RoleAddExp;
    }
    /// <summary>
    /// Result of finishing a stage: the stage's new progress, drops as a wrapper list of item ids
    /// beside a list of counts, per-role exp, old and new role levels, and team totals. Each before
    /// and after pair can be compared; for example, oldTeamLvl 9 against newTeamLvl 10 differs,
    /// while equal values mean no change.
    /// </summary>
    public class S_ChangeInstanceData
    {
        public int              InstanceID;
        public Int16            Star;
        public int              TodayTimes;
        public int              TotalTimes;
        public int              NextInstanceID;
        public List<S_ItemTableID> m_nItemTableID = new List<S_ItemTableID>();
        public List<int>        m_itemCount = new List<int>();
        public List<S_RoleAddExp>        m_RoleAddExp = new List<S_RoleAddExp>();
        public List<int>        roleOldLvls = new List<int>();
        public List<int>        roleNewLvls = new List<int>();
        public int TeamAddExp;
        public int AchievePoint;
        public int SkillPoint;
        public int AddMoney;
        public int oldTeamLvl;
        public int newTeamLvl;
    }
    #endregion

    #region actitivity
    /// <summary>
    /// m_nActivityNum and m_CanGetAwardNum are plain counts beside m_Activity, not computed from
    /// it.
    /// </summary>
    public class S_AllActivityData
    {
        public int m_nActivityNum;
        public int m_CanGetAwardNum;
        public List<S_ActivityData> m_Activity = new List<S_ActivityData>();
    }

    public class S_OpenConditionParam1
    {
        public int m_nOpenConditionParam1;
    }

    public class S_OpenConditionParam2
    {
        public int m_nOpenConditionParam2;
    }

    /// <summary>
    /// One activity: open rules, title and text, loop settings, level range, recharge totals, and
    /// trigger and task lists. m_nTaskNum and m_nTriggerNum are plain ints beside m_aTaskData and
    /// m_aTriggerData, not derived from them. The condition parameter lists hold wrapper objects,
    /// so each value is read through the element's own field.
    /// </summary>
    public class S_ActivityData
    {
        public int m_nTabID;
        public int m_nStatus;
        public uint m_nOpenTime;
        public int m_nLoopTimes;
        public int m_nIndex;
        public int m_nIsOpen;
        public int m_nIcon;
        public int m_nOpenStatus;
        public int m_nOpenType;
        public int m_nOpenParam1;
        public int m_nOpenParam2;
        public int m_nOpenConditionType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string m_szTitle; 
        public int m_nTitleSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]
		public int m_nContexSize;
		public string m_szContex;
        public int m_nLoopType;
        public int m_nLoopNum;
        public int m_nLevelMin;
        public int m_nLevelMax;  
        public int m_nTodayRecharge; 
        public int m_nTotalRechange; 
        public int m_IsSale;
        public int m_nTaskNum;
        public int m_nTriggerNum;
        
        public List<S_OpenConditionParam1> m_OpenConditionParam1 = new List<S_OpenConditionParam1>();    
        public List<S_OpenConditionParam2> m_OpenConditionParam2 = new List<S_OpenConditionParam2>();
        public List<S_ActivityTriggerData> m_aTriggerData = new List<S_ActivityTriggerData>();        
        public List<S_ActivityTask> m_aTaskData = new List<S_ActivityTask>();
    }

    /// <summary>
    /// Trigger values are floats, unlike the int parameters on the activity itself.
    /// </summary>
    public class S_ActivityTriggerData
    {
        public int m_nTriggerID;
        public int m_nTriggerStatus;        
        public int m_nTriggerType;
        public float m_fTriggerValue1;
        public float m_fTriggerValue2;
    }

    /// <summary>
    /// One activity task: completion type with its parameters and progress, an old and a current
    /// price, and reward ids and counts in two wrapper lists that start empty.
    /// </summary>
    public class S_ActivityTask
    {
        public int m_nTaskID;
        public int m_nTaskStatus;        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public byte m_nTaskTitleSize;
        public string m_szTaskTitle;
        public int m_nTaskOverType;
        public int m_nTaskOverParam1;
        public int m_nTaskOverParam2;
        public int m_nTaskOverReality1;
        public int m_nRawardType;
        public int m_nTaskIndex;
        public int m_nOldPrice;
        public int m_nCurrentPrice;
        public List<S_RawardDataID> m_RawardDataID = new List<S_RawardDataID>();
        public List<S_RawardDataNum> m_RawardDataNum = new List<S_RawardDataNum>();
    }

    public class S_RawardDataID
    {
        public int m_nRawardDataID;        
    }

    public class S_RawardDataNum
    {
        public int m_nRawardDataNum;        
    }

    #endregion

    #region Abandon It
    /// <summary>
    /// Id widths are mixed here: ItemID is UInt64 and HeroId is UInt32, while the table ids in the
    /// lists are int.
    /// </summary>
    public class S_RoleLevelUp
    {
        public UInt64 ItemID;
        public UInt32 HeroId;
        public int RoleLevel;
        public int RoleExp;
        public int m_itemTable;
        public List<int> m_ItemTabID = new List<int>();
        public List<int> m_ItemNum = new List<int>();
    }

    /// <summary>
    /// Holds a list of S_CleanSingleInstanceData results and separate exp item id and count lists,
    /// all starting empty.
    /// </summary>
    public class S_CleanInstanceData
    {
        public int m_nInstanceID;
        public int m_nNum;
        public int m_Today;
        public List<S_CleanSingleInstanceData> m_CleanSingleInstanceData = new List<S_CleanSingleInstanceData>();
        public List<int> m_ExpItemID = new List<int>();
        public List<int> m_ExpItemNum = new List<int>();
    }

    /// <summary>
    /// Team exp, points, money and team levels before and after, with item, count and fragment
    /// lists that start empty.
    /// </summary>
    public class S_CleanSingleInstanceData
    {
        public int TeamAddExp;
        public int AchievePoint;
        public int SkillPoint;
        public int AddMoney;
        public int TeamOldLevel;
        public int TeamLevel;
        public List<int> m_ItemTableID = new List<int>();
        public List<int> m_ItemNum = new List<int>();
        public List<int> m_FragmentNum = new List<int>();
    }

    public class S_AllNotice
    {
        public List<S_SingleNotice> m_SingleNotice = new List<S_SingleNotice>();
    }

    public class S_SingleNotice
    {
        /// <summary>
        /// The marshal size on m_sNotice, 150, equals MJLM_NOTICE_TEXT_MAX; the two are set
        /// separately, so a change to one does not reach the other.
        /// </summary>
        public int PlaysTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 150)]
        public string m_sNotice;
        public UInt16     m_nNoticeSize;  
        public int        m_NoticeParam;   
        public List<int> m_ItemTabID = new List<int>();
    }

    /// <summary>
    /// Equipment ids with levels before and current in three lists that start empty; ObjID is a
    /// uint like S_Player.m_objID.
    /// </summary>
    public class S_StrengthAllEquip
    {
        public uint ObjID;
        public List<UInt64> m_EquipID = new List<UInt64>();
        public List<int> m_EquipLevelBef = new List<int>();
        public List<int> m_EquipLevelCurrent = new List<int>();
    }
    
    /// <summary>
    /// One trial's counters and open state with its table data; TrialStar is Int16, the same width
    /// as S_Instance.m_stars.
    /// </summary>
    public class S_Trial
    {
        public int trialID;
        public int typeID;
        public int todayTime;
        public int allTime;
        public int todayBuyTime;
        public int openStatus;
        public TrialData  tableData;
        public Int16 TrialStar;
    }

    /// <summary>
    /// Trials grouped under one typeID; the list starts empty.
    /// </summary>
    public class S_TrialType
    {
        public int       typeID;
        public List<S_Trial> trialDataList = new List<S_Trial>();
    }
    
    public class S_ActivityTrigger
    {
        public List<int> m_ActivityTrigger = new List<int>();
    }
    
    public class S_NewActivity
    {
        /// <summary>
        /// Name and description come both as int fields (m_Name, m_DesCribe) and as strings
        /// (m_NameStr, m_DesCribeStr), and nothing here derives one from the other.
        /// </summary>
        public int m_ID;
        public int m_Name;
        public string m_NameStr;
        public int m_IsNotice;
        public int m_DesCribe;
        public string m_DesCribeStr;
        public string m_Icon;
        public int m_LvLimit;
    }

    public class S_AllNewActivity
    {
        public int m_Num;
        public List<S_NewActivity> m_SingleNewActivity = new List<S_NewActivity>();
    }

   

    /// <summary>
    /// Same fields and types as S_CrossShopData, except for m_nLevelLimit in place of
    /// m_nStageLimit, so converting between them is a field-by-field copy.
    /// </summary>
    public class S_GuildShopData
    {
        public int m_nID;
        public int m_nItemID;
        public int m_nNumber;
        public int m_nType;
        public int m_nCostItemID;
        public int m_nCostItemNum;
        public int m_nLevelLimit;
        public int m_nTimesLimit;
        public int m_nCurTimes;
    }

    public class S_GuildShopDataList
    {
        public int m_nGuildShopItemNum;
        public List<S_GuildShopData> m_GuildShopData = new List<S_GuildShopData>();
    }

    public class S_GuildDonateData
    {
        public int m_nID;
        public int m_nItemID;
        public int m_nNumber;
        public int m_nRewardItem1Num;
        public int m_nRewardItem2ID;
        public int m_nRewardItem2Num;
        public int m_nType;
        public int m_nLevelLimit;
        public int m_nTimesLimit;
        public int m_nCurTimes;
    }

    public class S_GuildDonateDataList
    {
        public int m_nGuildDonateItemNum;
        public List<S_GuildDonateData> m_GuildDonateData = new List<S_GuildDonateData>();
    }

    /// <summary>
    /// m_GuildNum is a uint count beside the list, not computed from m_Single.Count.
    /// </summary>
    public class S_AllGuild
    {
        public uint m_GuildNum;
        public List<S_SingleDuildData> m_Single = new List<S_SingleDuildData>();
    }

    /// <summary>
    /// One guild in a list view. Each string travels with a byte size field, so any recorded size
    /// tops out at 255.
    /// </summary>
    public class S_SingleDuildData
    {
        public ulong m_GuildID;
        public UInt16 m_GuildLevel;
        public Int16 m_nPicID;
        public Int16 m_nShadeID;
        public int m_CurrentPepoleNum;
        public int m_TotalPepoleNum;
        public Int16 m_JoinType;
        public Int16 m_JoinLimitLevel;
        public Int16 m_ApplyType;
        public string m_GuildName;
        public byte m_GuildNameSize;
        public string m_GuildDes;
        public byte m_GuildDesSize;
    }

    /// <summary>
    /// The player's own guild in full: counts, name and rank-title strings each with a byte size
    /// field, plus member and log lists. m_nLogCount is a separate int beside m_Log.
    /// </summary>
    public class S_SelfGuildAllInfo
    {
        public ulong m_GuildID;
        public UInt16 m_GuildLevel;
        public int m_nGuildEnliven;
        public int m_nSelfEnliven;
        public Int16 m_PicID ;
        public Int16 m_ShadeID;
        public int m_CurrentPeopleNum;
        public int m_TotalPeopleNum;
        public Int16 m_JoinType;
        public Int16 m_LimitLevel;
        public uint m_nCurTime;
        public int m_nLogCount;
        public string m_GuildName;
        public byte m_GuildNameSize;
        public string m_GuildHuiZhang;
        public byte m_GuildHuiZhangSize;
        public string m_GuildJingYing;
        public byte m_GuildJingYingSize;
        public string m_GuildHuiYuan;
        public byte m_GuildHuiYuanSize;
        public string m_Notice;
        public byte m_NoticeSize;
        public List<S_MemberData> m_SingleMember = new List<S_MemberData>();
        public List<S_Log> m_Log = new List<S_Log>();
    }

    /// <summary>
    /// One guild log line with a uint time and a byte size for its text.
    /// </summary>
    public class S_Log
    {
        public uint m_Time;
        public string m_Text;
        public byte m_TextSize;
    }

    /// <summary>
    /// One guild member. Login time is a uint, and position and team name each carry a byte size
    /// field.
    /// </summary>
    public class S_MemberData
    {
        public ulong m_nPlayerID;
        public int m_HeroLevel;
        public int m_HeroTableID;
        public int m_nAdvanceLevel;
        public uint m_nLoginTime;
        public int m_nTodayEnliven;
        public int m_nPower;
        public Int16 m_RankType;
        public string m_Position;
        public byte m_PositionSize;
        public string m_TeamName;
        public byte m_TeamNameSize;
    }
    #endregion

    #region Guild Fight
    /// <summary>
    /// Guild standing of one player. m_nCollegeSkill is a non-generic ArrayList with no
    /// initializer, so it is null until assigned; its elements come back as object and need a cast
    /// on each read, and value types stored in it are boxed.
    /// </summary>
    public class S_GuildPlayerInfo
    {
        public ulong m_nPlayerGUID;
        public ulong m_nGuildID;
        public uint m_nJoinTime;
        public uint m_nOutTime;
        public int m_nGuildGrade;
        public int m_nEnliven;
        public int m_nAllEnliven;
        public int m_nTaskTimes;
        public int m_nFightTimes;
        public int m_nFightStar;
        public int m_nFightStarRankNum;
        public int m_nFightAttrHP;
        public int m_nFightAttrAttack;
        public int m_nFightAttrDefence;
        public int m_nFightInstance1;
        public int m_nFightInstance2;
        public int m_nFightInstance3;
        public int m_nFightRefreshTimes;
        public int m_nTaskID;
        public int m_nTaskRefreshTimes;
        public int m_nLaunchCollectionNum;
        public ArrayList m_nCollegeSkill;
        public int m_nDonateMedalNum;
    }

    /// <summary>
    /// The player's own rank and reward beside a list of rows that starts empty; m_PlayerNum is a
    /// separate count.
    /// </summary>
    public class S_GuildAllFightStarRankInfo
    {
        public int m_SelfRank;
        public int m_SelfGet;
        public int m_PlayerNum;
        public List<S_GuildSingleFightStarRankInfo> m_SingleRank = new List<S_GuildSingleFightStarRankInfo>();
    }

    public class S_GuildSingleFightStarRankInfo
    {
        public ulong m_nPlayerGUIID;
        public int m_nPlayerLevel;
        public int m_nPlayerPower; 
        public int m_nPlayerStarNum;
        public int m_nPlayerRewardNum;
        public string m_nPlayerName;
        public string m_nGuildName;
    }

    public class S_AllJoinMessage
    {
        public int m_Num;
        public List<S_SingleJoinMessage> m_SingleJoinMessage = new List<S_SingleJoinMessage>();
    }

    public class S_SingleJoinMessage
    {
        public ulong m_PlayerGuid;
        public int m_HeroTableID;
        public int m_EnchantLevel;
        public string m_PlayerName;
        public int m_PlayerLevel;
        public int m_FightValue;
        public int m_JoinType;
        public int m_JoinTime;
        public int m_LoginType;
        public int m_LoginTime;
    }

    public class S_AllMemberMessage
    {
        public int m_nNum;
        public List<S_SingleMemberMessage> m_SingleMemberMessage = new List<S_SingleMemberMessage>();
    }

    public class S_SingleMemberMessage
    {
        public ulong m_PlayerGuid;
        public int m_HeroTableID;
        public int m_PlayerLevel;
        public string m_PlayerName;
        public int m_PlayerPosition;
        public int m_ActivityNum;
        public int m_LoginType;
        public int m_LoginTime;
    }

    public class S_GuildApplyList
    {
        public uint m_nCount;
        public List<S_ApplyBase> m_ApplySingle = new List<S_ApplyBase>();
    }

    public class S_ApplyBase
    {
        public ulong m_nApplyID;
        public ulong m_nPlayerID;
        public int m_nLevel;
        public int m_nHeadId;
        public int m_nAdvanceLevel;
        public uint m_nLoginTime;
        public uint m_nApplyTime;
        public int m_nPower;
        public string m_PlayerName;
        public byte m_PlayerNameSize;
    }
    #endregion

    #region Climb Tower
    /// <summary>
    /// One tower floor. m_nMonsterTID and m_nMonConsumedHP are separate lists whose limits,
    /// MAX_MJLM_MONSTERTID_MAXNUM and MAX_MJLM_MONCONSUMEDPH_MAXNUM, are both 6. m_nRefreshTime is
    /// a uint like the other timestamps.
    /// </summary>
    public class S_MjlmClimbTowerInfo
    {
        public int m_nFloorNum;
        public int m_nMonsterID;
        public string Name;
        public int m_nTeamLevel;
        public int m_nFightPower;
        public uint m_nRefreshTime;
        public int m_nClear;
        public List<int> m_nMonsterTID = new List<int>();
        public List<int> m_nMonConsumedHP = new List<int>();
    }

    /// <summary>
    /// Three Int16 fields for result, win flag and floor number.
    /// </summary>
    public class S_MjlmClimbTowerFightResult
    {
        public Int16     m_Result; 
        public Int16     m_IsWin; 
        public Int16     m_FloorNum; 
    }

    public class S_MjlmCDPackageInfo  
    {
        /// <summary>
        /// Remaining time is a float, unlike the int and uint times in most other records.
        /// </summary>
        public int     m_Packageid;   
        public float   m_Surplustime; 
    }
    #endregion
    
    #region 工会捐献
    public class S_MjlmGuildDonateListData
    {
        public ulong  m_nDonateID;
        public int    m_nTabID;
        public int    m_nDonateNumber;
        public int    m_nBuyTimes;
        public ulong  m_PlayerGuid;
        public uint m_DonateTime;
        public string m_PlayerName;
        public int    m_Type;
    }

    //捐献记录
    public class S_GuildDonateList
    {
        public int m_nShowNum;
        public List<S_MjlmGuildDonateListData> GuildDonateData = new List<S_MjlmGuildDonateListData>();
    }
    #endregion

   
    #region Guild Charts  
    /// <summary>
    /// Each row carries both its own m_nRanking and m_myRanking, so a list of rows repeats the
    /// second value on every entry.
    /// </summary>
    public class SMjlmGuildChartsInfoData
    {
        public int    m_nRanking;
        public ulong  m_nGuildID;
        public Int16  m_nGuildLevel;
        public ulong  m_nGuildChiefID;
        public Int16  m_nPicID;
        public Int16  m_nShadeID;
        public int    m_nGuildPower;
        public int    m_nHeaderTabID;
        public int    m_nCurMember;
        public int    m_nMaxMember;
        public int    m_nAdvanceLevel;
        public int    m_myRanking;
        public string m_GuildName;
        public string m_PlayerName;
    }

    public class SMjlmGuildChartsList
    {
        public int m_nCount;
        public List<SMjlmGuildChartsInfoData> m_sMjlmGuildChartsInfo = new List<SMjlmGuildChartsInfoData>();
    }
    #endregion

    #region Role Charts
    public class SMjlmRoleChartsInfoData
    {
        public int    m_nRanking;
        public int    m_nHeaderTabID;
        public int    m_nHeaderAdvanceLevel;
        public int    m_nTeamLevel;
        public ulong  m_nPlayerID;
        public int    m_nPower;
        public int    m_VipLvl;
        public int    m_nTabid;
        public int    m_nLevel;
        public int    m_nAdvanceLevel;
        public int    m_myRanking;
        public string m_PlayerName;
    }

    public class SMjlmRoleChartsList
    {
        public int m_nCount;
        public List<SMjlmRoleChartsInfoData>  m_sMjlmRoleChartsInfo = new List<SMjlmRoleChartsInfoData>();
    }
    #endregion

    #region Power Charts
    /// <summary>
    /// m_nRoleNum is a plain int beside the m_nRankPlayerData list that starts empty.
    /// </summary>
    public class SMjlmPowerChartsPlayerData
    {
        public int    m_nRanking;
        public ulong  m_nGuid;
        public int    m_nTeamLevel;
        public int    m_nFightPower;
        public int    m_VipLvl;
        public string m_Name;
        public int    m_nRoleNum;
        public List<RankRoleData> m_nRankPlayerData = new List<RankRoleData>();
    }

    /// <summary>
    /// Same three fields and types as S_RankingRoleItem under different names (m_nTableID against
    /// m_nTabId), so converting between them is field by field.
    /// </summary>
    public class RankRoleData
    {
        public int   m_nTableID;
        public Int16 m_nLevel;
        public Int16 m_nAdvanceLevel;
    }

    public class SMjlmPowerChartsList
    {
        public int m_nCount;
        public List<SMjlmPowerChartsPlayerData>   m_MjlmPowerChartsPlayer = new List<SMjlmPowerChartsPlayerData>();
    }
    #endregion

    #region ServerBoss

    /// <summary>
    /// Boss fight state: open flag, dungeon and boss counts as Int16, the player's ranking, damage,
    /// purchases, attacks and buff, and a chart list with a separate m_nRankCount.
    /// </summary>
    public class ServerBossData
    {
        public Int16 m_isOpen;
        public Int16 m_nDungeonIndex;
        public Int16 m_nBossCount;
        public int m_nTaskID;
        public int m_nMyRanking;
        public int m_nTotalDamage;
        public int m_nBuyTimes;
        public int m_nAttackTimes;
        public int m_nBuffID;
        public int m_nBuffTime;
        public int m_nRankCount;
        public List<ServerBossCharts> m_sServerBossCharts = new List<ServerBossCharts>();
    }

    /// <summary>
    /// Private, so only code inside ClientDefine can name it. Values run from 0 in declaration
    /// order, matching the numbers in the member notes, and E_SERVERBOSS_MAX comes out as 7, the
    /// count of the codes before it. Inserting a member would shift every later value.
    /// </summary>
    private enum E_SERVERBOSS_CODE  
    {   
        E_SERVERBOSS_SUCCESS,               // 0 成功
        E_SERVERBOSS_FAILED, //系统错误.
        E_SERVERBOSS_DIAMONDLACK, //没有足够的货币.
        E_SERVERBOSS_NOT_MATCH,				   // 3 挑战场景不匹配
        E_SERVERBOSS_NOT_BUYTIMES,		   // 4 没有购买次数
        E_SERVERBOSS_NOT_OPEN,		   // 5 服务端未开启
        E_SERVERBOSS_NOT_FIGHTTIMES,		   // 6 战斗次数用完
        E_SERVERBOSS_MAX,
    } 

    public class ServerBossCharts
    {
        public int   m_nRanking;
        public int   m_nDamage;
        public string m_name;
    }

    //上次挑战副本信息      C2S_MjlmServerBoss_LastFight  S2C_MjlmLastFightData
    public class LastFightData
    {
        /// <summary>
        /// Buff, dungeon index and remaining count of the last boss attempt; DungeonIndex is Int16
        /// like ServerBossData.m_nDungeonIndex.
        /// </summary>
        public int Buffid;
        public Int16 DungeonIndex;
        public int AbleTimes;
    }

    public class BossFightKeepData
    {
        /// <summary>
        /// A type code and a single int parameter.
        /// </summary>
        public Int16 Type;
        public int Params;
    }

    //远征相关

    public class TempleOpenBoxInfo
    {
        /// <summary>
        /// Drops use the same pairing as S_ChangeInstanceData, a wrapper list of item ids beside a
        /// list of counts.
        /// </summary>
        public int  BoxIndex;
        public int  TodayTimes;
        public int NextDiffTime;
        public List<S_ItemTableID> m_nItemTableID = new List<S_ItemTableID>();
        public List<int>        m_itemCount = new List<int>();
    }


    public class TempleBoxData
    {
        public int  usedTimes;
        public int  DownTimes;
    }
    #endregion
    
    #region Guild Competition
    /// <summary>
    /// One opponent in guild competition; m_nPlayerid is long, and m_nFightRet is Int16.
    /// </summary>
    public class GuildCompetitionPlayerData
    {
        public long   m_nPlayerid;
        public int    m_nTabid;
        public int    m_nAdvancelvl;
        public int    m_nPower;
        public int    m_nSuccess;
        public int    m_nFailed;
        public int    m_nPlayerLvl;
        public Int16  m_nFightRet;
        public int    m_nNeedDiamond;
        public int    m_nServerId;
        public string m_playerName;
    }

    public class GuildInspireLogData
    {
        public int m_nLogTime;
        public string m_nLogText;
    }

    /// <summary>
    /// Inspire reply: result, current diamonds, inspire type, life and reward scaling, power, and a
    /// log list with a separate m_nLogCount.
    /// </summary>
    public class GuildCompetInspire
    {
        public Int16  m_nResult;                       
        public int    m_nCurDiamond;
        public Int16  m_nInspireType;
        public float  m_fLifeScaling;
        public float  m_fRewardScaling;
        public int    m_nPower;
        public int    m_nLogCount;
        public List<GuildInspireLogData> m_InspireLogs = new List<GuildInspireLogData>();
    }
    /// <summary>
    /// Competition state: status, scores, scaling factors, fight counts, and inspire log and player
    /// lists with separate m_nLogCount and m_nPlayerCount.
    /// </summary>
    public class GuildCompetitionData
    {
        public Int16  m_nStatus;
        public int    m_nMyScore;
        public int    m_nPower;
        public int    m_nGuildRanking;
        public int    m_nEnrolCount;
        public int    m_nGuildMemberCount;
        public float  m_LifeScaling;
        public float  m_EnemyLifeScaling;
        public float  m_RewardScaling;
        public int    m_nCountdown;
        public int    m_nFightTimes;
        public int    m_nMaxFightTimes;
        public int    m_nChallengeEnemyPoint;
        public int    m_nLogCount;
        public int    m_nPlayerCount;
        public List<GuildInspireLogData> m_InspireLogs = new List<GuildInspireLogData>();
        public List<GuildCompetitionPlayerData> m_MjlmGuildCompetPlayers = new List<GuildCompetitionPlayerData>();
    }

    public class GuildCompetChangeOppoMsg
    {
        /// <summary>
        /// m_guildCompetPlayer has no initializer and stays null until assigned, unlike the list
        /// fields elsewhere that start empty.
        /// </summary>
        public Int16  m_nResult;
        public Int16  m_nFightIndex;
        public int    m_nServerId;
        public GuildCompetitionPlayerData m_guildCompetPlayer;
    }

    //昨天前十、今天前十Data
    public class GuildCompetRankingData
    {
        /// <summary>
        /// m_nGuildID is ulong here, while guild-war player ids such as
        /// GuildCompetitionPlayerData.m_nPlayerid are long.
        /// </summary>
        public int   m_nRanking;
        public int   m_nScore;
        public ulong m_nGuildID;
        public int   m_ServerId;
        public string m_guildName;
    }

    //昨天前十、今天前十List
    public class GuildRankingList
    {
        /// <summary>
        /// The player's own guild rank, score and name, plus a ranking list with a separate
        /// m_nCount.
        /// </summary>
        public Int16        m_nResult;
        public int          m_nSelfRanking;
        public int          m_nSelfScore;
        public string       m_nGuildName;
        public int          m_nCount;
        public List<GuildCompetRankingData> m_RankingDatas = new List<GuildCompetRankingData>();
    }

    //个人战的排名data
    public class GuildCompetPlayerRankingData
    {
        public int    m_nRanking;
        public long   m_nPlayerid;
        public int    m_nTabid;
        public int    m_nAdvancelvl;
        public int    m_nPower;
        public int    m_nSuccess;
        public int    m_nFailed;
        public int    m_nPlayerLvl;
        public int    m_nScore;
        public int    m_nServerId;
        public string m_PlayerName;
    }

    //个人战排名
    public class CompetPlayerRankingList
    {
        /// <summary>
        /// Reply with result, price and status as Int16 and int fields, plus a ranking list with a
        /// separate m_nCount.
        /// </summary>
        public Int16        m_nResult;
        public int          m_nNeedDiamond;
        public Int16        m_nStatus;
        public int          m_nCount;
        public List<GuildCompetPlayerRankingData> m_CompetPlayerRanking = new List<GuildCompetPlayerRankingData>();
    }

    //工会战积分排名Data
    public class GuildScoreRankingData
    {
        /// <summary>
        /// Two rankings per row, m_nRanking and m_nScoreRanking, kept as independent fields.
        /// </summary>
        public int    m_nRanking; 
        public long   m_nPlayerId;
        public int    m_nTabId;
        public int    m_nAdvancedLv;
        public int    m_nPower;
        public int    m_nPlayerLv;
        public int    m_nScore;
        public int    m_nScoreRanking;
        public string m_PlayerName;
    }

    //工会战积分排名List
    public class GuildScoreRankingList
    {
        public Int16        m_nResult;
        public int          m_nCount;
        public List<GuildScoreRankingData> m_GuildScoreRanks = new List<GuildScoreRankingData>();
    }

    public class GuildFightLogData
    {
        public long   m_nPlayerId;
        public int    m_nTabId;
        public int    m_nAdvancedLv;
        public int    m_nPower;
        public int    m_nPlayerLv;
        /// <summary>
        /// m_isAttacker and m_nFightResult are Int16 flags and codes rather than bool or enum
        /// types.
        /// </summary>
        public Int16  m_isAttacker;
        public Int16  m_nFightResult;
        public int    m_nScore;
        public int    m_nDiffTime;
        public int    m_nServerId;
        public string m_PlayerName;
    }

    public class GuildFightLogList
    {
        public Int16        m_nResult;
        public int          m_nCount;
        public List<GuildFightLogData> m_GuildFightLogs = new List<GuildFightLogData>();
    }

    #endregion

    #region Cross Competition
    //匹配到的玩家数据
    public class S_CrossMatchRoleData
    {
        /// <summary>
        /// m_isAI is an int rather than a bool; m_nGroup uses the 1 and 0 codes from its note.
        /// </summary>
        public long   m_nPlayerId;
        public int    m_isAI;
        public int    m_nTabId;
        public int    m_nAdvancedLv;
        public int    m_nPower;
        public int    m_nPlayerLv;
        public int    m_nGroup; //1国王组 0平民组
        public int    m_nRanking;
        public string m_PlayerName;     
    }

    //匹配数据List
    public class S_CrossBaseData
    {
        /// <summary>
        /// Match reply: result code, the player's own group, rank and counters, and matched roles
        /// with a separate m_nCount.
        /// </summary>
        public Int16  m_nResult;
        public long   m_nPlayerId;
        public int    m_nGroup; 
        public int    m_nRanking;
        public int    m_nFightTimes;
        public int    m_nMaxFightTimes;
        public int    m_nBuyTimes;  
        public int    m_nCompetMoney;
        public int    m_nCoolingTime;
        public int    m_nPower;
        public Int16  m_nPromotion;
        public int    m_nCount;
        public List<S_CrossMatchRoleData> m_matchRoles = new List<S_CrossMatchRoleData>();
    }

   

    //商店
    public class S_CrossShopData
    {
        public int   m_nID;
        public int   m_nItemID;
        public int   m_nNumber;
        public int   m_nType;
        public int   m_nCostItemID;
        public int   m_nCostItemNum;
        public int   m_nStageLimit;
        public int   m_nTimesLimit;
        public int   m_nCurTimes;

    }
    public class S_CrossShopDataList
    {
        public Int16 m_nResult;
        public int   m_nShopItemNum;
        public List<S_CrossShopData> m_CrossShopData = new List<S_CrossShopData>();
    }

    //战报
    public class S_CrossBattleRecordItem
    {

        /// <summary>
        /// m_nRankingInc is Int16 while m_nRanging is int, so copying a rank into the change field
        /// narrows it.
        /// </summary>
        public long   m_nPlayerId;
        public int    m_nTabId;
        public int    m_nAdvancedLv;
        public int    m_nPlayerLv;
        public int    m_nPower;
        public Int16  m_isAttacker;
        public Int16  m_nFightResult;
        public Int16  m_nRankingInc;
        public int    m_nRanging;
        public int    m_nDiffTime; //时间差
        public string m_PlayerName;
    }

    public class S_CrossBattleRecordData
    {
        public Int16  m_nResult;
        public int    m_nCount;
        public List<S_CrossBattleRecordItem> m_records = new List<S_CrossBattleRecordItem>();
    }

    //排行榜
    public class S_RankingRoleItem
    {
        public int m_nTabId;
        public Int16 m_nLevel;
        public Int16 m_nAdvanceLevel;
    };
    //排行榜
    public class S_CrossRankingData
    {
        /// <summary>
        /// m_nPlayerId is ulong here, but long in S_CrossMatchRoleData and S_CrossBattleRecordItem,
        /// so ids moved between these records need casts.
        /// </summary>
        public int    m_nRanking;
        public ulong   m_nPlayerId;
        public Int16   m_isRobot;
        public int    m_nTeamLv;
        public int    m_nBattle;
        public int    m_nVipLv;
        public string m_TeamName;
        public int    m_nRoleNum;
        public int    m_ServerId;
        public List<S_RankingRoleItem> m_nTeamInfos = new List<S_RankingRoleItem>();
    }

    public class S_CrossLeaderData
    {
        /// <summary>
        /// Two ranking lists, m_KingInfos and m_NormalInfos, each starting empty; m_nKingCount and
        /// m_nCount are plain ints beside them, not taken from the lists.
        /// </summary>
        public int          m_nResult;    
        public int          m_nGroupType;  
        public int          m_nSelfRanking; 
		public int   m_nKingCount;      
        public int   m_nCount;           
		public List<S_CrossRankingData> m_KingInfos = new List<S_CrossRankingData>();
		public List<S_CrossRankingData> m_NormalInfos = new List<S_CrossRankingData>();
    };


    #endregion

    #region Web interaction
    public class S_MjlmWebInteractionData
    {
        /// <summary>
        /// Reward ids and statuses in two lists that start empty, with m_RewardNum as a separate
        /// Int16 count.
        /// </summary>
        public int m_PraiseCount;
        public Int16 m_ShareType;
        public Int16 m_RewardNum;
        public List<int> m_RewardIDList = new List<int>();
        public List<Int16> m_RewardStatusList = new List<Int16>();
    }
    #endregion
//PVP联系人
    #region Mjlm_AddressBook
    public class MjlmAddressBookData
    {
        /// <summary>
        /// m_nPlayerid is UInt64 and m_nLoginTime is a signed int here, unlike the uint login times
        /// in guild records.
        /// </summary>
        public UInt64 m_nPlayerid;
        public int m_nTabid;
        public int m_Advancelvl;
        public int m_Viplvl;
        public int m_nPlayerLvl;
        public int m_nLoginTime;
        public string m_PlayerName;
    }

    public class MjlmAddressBookChatData
    {
        /// <summary>
        /// One chat line with an int send time; m_nBelong is an int code.
        /// </summary>
        public int m_nBelong;
        public int m_nSendTime;
        public string m_CharMsg;
    }

    public class SMjlmAddressBookList
    {
        /// <summary>
        /// Contact and chat lists, each with a separate count field.
        /// </summary>
        public int m_nPlayerCount;
        public int m_nChatCount;
        public List<MjlmAddressBookData> S_MjlmAddressBookData = new List<MjlmAddressBookData>();
        public List<MjlmAddressBookChatData> S_MjlmAddrBookChatData = new List<MjlmAddressBookChatData>();
    }

    public class SMjlmPrivateChatRecord
    {
        public UInt64 m_nPlayerid;
        public int m_nChatCount;
        public List<MjlmAddressBookChatData> S_MjlmAddrBookChatData = new List<MjlmAddressBookChatData>();
    }

	/// <summary>
	/// Static, so it is created once when ClientDefine's static fields initialize, lives for the
	/// whole process, and every caller shares it; entries stay until removed. Dictionary does not
	/// support concurrent writers, so all access belongs on a single thread.
	/// </summary>
	public static Dictionary<UInt64, XCMjlmChatToPlayer.ChatToPlayerData> m_chattoplayerDic = new Dictionary<ulong, XCMjlmChatToPlayer.ChatToPlayerData>();

    #endregion

    /// <summary>
    /// Turntable limits as static ints, open to reassignment like the other static limits.
    /// </summary>
    public static int MAX_MJLM_TURNTABLE_ITEMMAXNUM = 10;
    public static int MAX_MJLM_TURNTABLE_RECORDMAXNUM = 50;
    public static int MAX_MJLM_TURNTABLE_RECORD_LENGTH = 300;
    /// <summary>
    /// Static and shared, and it starts at -1 rather than the default 0.
    /// </summary>
    public static int m_IsOpen = -1;
    //转盘系统
    public class SMjlmTurnTableRecrodList
    {
        /// <summary>
        /// Record list with m_nRecordCount kept apart from m_m_sRecordList.Count.
        /// </summary>
        public int m_nRecordCount;
        public List<SMjlmTurnTableRecrod>    m_m_sRecordList = new List<SMjlmTurnTableRecrod>();
    }

    public class SMjlmTurnTableRecrod
    {
        public int m_nLuckTime;
        public int m_nItemID;
        public int m_nItemNum;
        public int m_nNameSize;
        public string m_cPlayerName;
    }

    public class SMjlmTurnGetItem
    {
        /// <summary>
        /// Free count plus item ids and counts in two lists that start empty.
        /// </summary>
        public int                 m_FreeNum;
        public List<int> m_ItemIDList = new List<int>();
        public List<int> m_ItemNumList = new List<int>();
    }

    #region redPacket
    public class SMjlmRedPacketList
    {
        /// <summary>
        /// m_nCount is a uint beside the packet list, not derived from it.
        /// </summary>
        public uint m_nCount;
        public List<SMjlmRedPacket> m_sMjlmRedPacketInfo = new List<SMjlmRedPacket>();
    }

    public class SMjlmRedPacket
    {
        /// <summary>
        /// One red packet: receive counts against maximums, a float time, and a claimer list with
        /// its own m_nCount.
        /// </summary>
        public UInt64 m_nPacketID;
        public int    m_nRecTimes;
        public int    m_nMaxTimes;
        public int    m_nRecDiamond;
        public int    m_nMaxDiamond;
        public float    m_nTime;
        public int    m_nSelfReceive;
        public int m_itemID;
        public string m_PlayerName;
        public int m_nCount;
        public List<SMjlmRedPacketPlayer> m_sMjlmPlayerInfo = new List<SMjlmRedPacketPlayer>();

    }

    public class SMjlmRedPacketPlayer
    {
        public int m_nTabID;   
        public int m_nAdvanceLevel;
        public int m_nTeamLevel;   
        public int m_nRank;    
        public int m_nDiamondNum;
        /// <summary>
        /// Int64, the same type as long.
        /// </summary>
        public Int64 m_PlayerID;
        public string m_PlayerName;
    }

    #endregion

    public enum CAN_TRIAL
    {
        /// <summary>
        /// Only the first member has an explicit value; the rest follow as 1 to 6 in declaration
        /// order, so CAN_TRIAL_ROLE is 6, and inserting or reordering members changes these
        /// numbers.
        /// </summary>
        CAN_TRIAL_SUCCESS = 0,
        CAN_TRIAL_FAILED,
        CAN_TRIAL_TIME,
        CAN_TRIAL_LEVEL,
        CAN_TRIAL_TILI,
        CAN_TRIAL_TIMES,
        CAN_TRIAL_ROLE,
    }

    public enum TRIAL_STATUS
    {
        /// <summary>
        /// Values 0 to 3 in declaration order, with TRIAL_CLOSE as the default of a fresh field.
        /// </summary>
        TRIAL_CLOSE = 0,
        TRIAL_SHOW,
        TRIAL_OPEN,
        NOT_EXIST,
    }

    #region MAIN_UI SEND INAFO
    public enum FromToMainCity
    {
        /// <summary>
        /// No member is 0, so default(FromToMainCity) and an unset field hold 0, a value with no
        /// name; None must be assigned explicitly to mean no source.
        /// </summary>
        None   = -1,
        Explore = 1, // 探索
        Mine    = 2, // 跨服竞技状态
    }

    public enum FromToFormation
    {
        /// <summary>
        /// Same shape as FromToMainCity: None is -1, and 0 has no name.
        /// </summary>
        None      = -1,
        WarExpedition = 1,
        BossFight  = 2,
    }
	#endregion

    /// <summary>
    /// DungeonsData.m_BattleType.
    /// </summary>
    public static class BattleType
    {
        /// <summary>
        /// Const ints in a static class rather than an enum, so they compare with int fields
        /// without casts and can be used as case labels. The numbering differs from the top-level
        /// BattleType_* constants.
        /// </summary>
        public const int Normal = 0;
        public const int PVE = 1;
        public const int Tower = 2;
        public const int Assist = 3;
        public const int GoldPoint = 4;
        public const int Boss = 5;
        public const int WorldBoss = 6;
        public const int Grave = 7;
    }

    /// <summary>
    /// MainPlotData.m_BattleType of the stages that end with a box.
    /// </summary>
    public static class MainPlotData_BattleType
    {
        /// <summary>
        /// Its only value is 5, which is also BattleType.Boss; the two serve different fields, so
        /// they are not interchangeable.
        /// </summary>
        public const int FourOrFive = 5;
    }

    /// <summary>
    /// QuestData.m_Type: 0 main, 1 daily.
    /// </summary>
    public enum CONST_QUEST_TYPE
    {
        /// <summary>
        /// MAIN is 0, so a fresh field of this type reads as MAIN.
        /// </summary>
        MAIN = 0,
        DAILY = 1,
    }

    /// <summary>
    /// Quest status from the server (Mission.E_MJLM_QUEST_STATUS): 4, reward taken.
    /// </summary>
    public enum CONST_QUEST_STATUS
    {
        /// <summary>
        /// C# lets any int be cast to this enum even when no member has that value, so a status
        /// other than 4 still converts silently; Enum.IsDefined tells named values from the rest.
        /// </summary>
        COMPLETE = 4,
    }

    /// <summary>
    /// CXWearEquip.m_Opt: 0 wears, 1 takes down.
    /// </summary>
    public enum E_EquipOPType
    {
        /// <summary>
        /// Wear, 0 per the summary, has no member, but default(E_EquipOPType) and (E_EquipOPType)0
        /// still produce that value.
        /// </summary>
        E_EOT_TAKEDOWN = 1,
    }

    /// <summary>
    /// EquipData.m_Part: 1 to 4 weapons, 5 hat, 6 coat, 7 trousers, 8 ring, 9 wings.
    /// </summary>
    public enum E_EquipPart
    {
        /// <summary>
        /// Same value as PartID_Ring, 8.
        /// </summary>
        E_EP_RING = 8,
    }

    /// <summary>
    /// Keys of NewPlayerData.m_sItemMap, the item types.
    /// </summary>
    public enum E_ItemType
    {
        /// <summary>
        /// Built from the constant, so changing ITEM_TYPE_EQUIP changes this member too, while
        /// S_Item.ToolType.TOOL_EQUIP stays at its literal 5.
        /// </summary>
        E_IT_EQUIP = ITEM_TYPE_EQUIP,
    }

    /// <summary>
    /// Bounty task state: 1 while the task runs.
    /// </summary>
    public enum E_JOB_TYPE
    {
        /// <summary>
        /// Only the working state has a name; other values reach this type only by cast.
        /// </summary>
        E_JOB_WORKING = 1,
    }

    /// <summary>
    /// Result codes of the guild task start reply, in the order the handler tests them.
    /// </summary>
    public enum E_MJLM_GUILD_TASKERROR
    {
        /// <summary>
        /// Implicit values 0 to 7 in declaration order: NOERROR is 0, PLAYER_BUSY 1, and so on up
        /// to YESTERDAY_UNFINISHED at 7. An int result maps to a member only through these
        /// positions, so inserting or moving a member changes what a received number means.
        /// </summary>
        E_MJLM_GUILD_TASKERROR_NOERROR,
        E_GUILD_TASK_PLAYER_BUSY,
        E_GUILD_TASK_EXPIRED,
        E_GUILD_TASK_FORBIDDEN,
        E_GUILD_TASK_INVALIDITY,
        E_GUILD_TASK_LACK_CONTRIBUTION,
        E_GUILD_TASK_LACK_TASK,
        E_GUILD_TASK_YESTERDAY_UNFINISHED,
    }

    /// <summary>
    /// First and last worn-equipment slot keys of S_Role.m_ItemMap.
    /// </summary>
    public enum SLOT_INDEX
    {
        /// <summary>
        /// TYPE_HAND equals WEAPON_POS, and TYPE_TREASURE equals BOOTS_POS and MAX_POS_IN_ROLE. A
        /// loop from (int)TYPE_HAND to (int)TYPE_TREASURE inclusive therefore covers all six worn
        /// positions: 306 - 301 + 1 = 6. The casts are needed because enum members do not take part
        /// in int arithmetic directly.
        /// </summary>
        TYPE_HAND = 301,
        TYPE_TREASURE = 306,
    }
}
