/*
 * Static helpers for the NGUI screens. Most members turn a numeric code (quality, race, weapon
 * type, rank, star level) into a sprite name or a Color, and fall back to an empty string or a
 * default name for codes they do not list. Others show, hide or recolor the children of a widget,
 * or fill labels from the current player data in ClientDataManager. The fight-value methods read
 * the DataTables rows; both role versions add the default weapon's score through
 * CountEquipFightValue, and the full version also adds CalcTalentLv. The only shared state is the
 * two color arrays, which nothing here writes after they are set up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//UI需要的全局方法
public class UIGlobal
{
	/// <summary>
	/// The expedition's chests: nine in all, status 1 when one is ready to open.
	/// </summary>
	public enum WarExpeditionConsatns
	{
		/// <summary>
		/// Status value a chest has when it can be opened.
		/// </summary>
		RESPECTIVELYBOX_NOTRECEIVE = 1,
		/// <summary>
		/// Number of chests.
		/// </summary>
		RESPECTIVELYBOX_COUNT = 9,
	}

	/// <summary>
	/// Item colors read through colorOfQuality as quality minus one, so the six entries serve
	/// qualities 1 through 6.
	/// </summary>
	private  static Color[] colorArray = new Color[]
        {
            new Color(0.8627451f, 0.8627451f, 0.8627451f),
            new Color(0.5647059f, 0.92156863f, 0.27450982f),
            new Color(0.34901962f, 0.5803922f, 1),
            new Color(0.78431374f, 0.3137255f, 0.972549f),
            new Color(1, 0.5568628f, 0.24705882f),
            new Color(1f, 0f,0f)
        };
	
	/// <summary>
	/// Two state colors read by Statecolor with index 0 or 1.
	/// </summary>
	private static Color[] color = new Color[]
	{
		new Color(0.20392157f, 0.8666667f, 0.50980395f),
		new Color(1f, 0.06666667f, 0.06666667f)
	};
	
	
	#region 获取英雄属性百分比
	/// <summary>
	/// For each child i, its first child is shown when i &lt; value and hidden otherwise, so value
	/// 2.5 on five children shows slots 0, 1 and 2. Every child must have at least one child of its
	/// own, or GetChild(0) throws.
	/// </summary>
	public static void SetValueList(GameObject spriteList, float value)
    {
        for (int i = 0; i < spriteList.transform.childCount; i ++)
        {
            if (i < (value))
            {
                NGUITools.SetActive(spriteList.transform.GetChild(i).GetChild(0).gameObject, true);
            }
            else
            {
                NGUITools.SetActive(spriteList.transform.GetChild(i).GetChild(0).gameObject, false);
            }
        }
    }
	#endregion
	
	#region 绘制属性
	/// <summary>
	/// Fills bar slots in two tones: slots below Basevalue get the yellow sprite, slots from
	/// Basevalue up to value get the orange sprite, and the rest are hidden. With Basevalue 2,
	/// value 4 and five slots, slots 0-1 are yellow, 2-3 orange and 4 hidden. If value is not above
	/// Basevalue, no slot is orange.
	/// </summary>
	public static void SetValueListColor(GameObject spriteList, float value, float Basevalue)
	{
		for (int i = 0; i < spriteList.transform.childCount; i ++)
		{
			if (i < (Basevalue))
			{
				NGUITools.SetActive(spriteList.transform.GetChild(i).GetChild(0).gameObject, true);
				spriteList.transform.GetChild(i).GetChild(0).gameObject.GetComponent<UISprite>().spriteName = "ValueYellow";
			}
			else if (i < (value))
			{
				NGUITools.SetActive(spriteList.transform.GetChild(i).GetChild(0).gameObject, true);
				spriteList.transform.GetChild(i).GetChild(0).gameObject.GetComponent<UISprite>().spriteName = "ValueOrange";
			}
			
			else
			{
				NGUITools.SetActive(spriteList.transform.GetChild(i).GetChild(0).gameObject, false);
			}
		}
	}
	#endregion
	
	#region 获取质点Icon
	/// <summary>
	/// Weapon type to profession icon name; the names do not follow the type order, and any type
	/// outside 1-4 gives an empty string.
	/// </summary>
	public static string GetProfessionIcon(int weaponType)
	{
		string strName = string.Empty;
		if (weaponType == 1)
		{
			strName = "c4";
		}
		else if (weaponType == 2)
		{
			strName = "c2";
		}
		else if (weaponType == 3)
		{
			strName = "c3";
		}
		else if (weaponType == 4)
		{
			strName = "c1";
		}
		return strName;
	}
	#endregion
	
	#region 神器附魔Icon
	/// <summary>
	/// Only qualities 3, 4 and 5 have a frame; any other quality returns an empty string.
	/// </summary>
	public static string GetEnchantFrame(int EnchantQuality)
	{
		string str = string.Empty;
		if (EnchantQuality == 3)
		{
			str = "BlueFrame";
			
		}
		else if (EnchantQuality == 4)
		{
			str = "PurpleFrame";
			
		}
		else if (EnchantQuality == 5)
		{
			str = "OrangeFrame";
		}
		
		
		return str;
	}
	#endregion
	
	#region 英雄种族Iocn
	/// <summary>
	/// Race marks 4-7 map to icons; any other mark gives an empty string.
	/// </summary>
	public static string GetRaceIcon(int raceMark)
	{
		string strName = string.Empty;
		if (raceMark == 4)
		{
			strName = "Dwarf";
		}
		else if (raceMark == 5)
		{
			strName = "Elves";
		}
		else if (raceMark == 6)
		{
			strName = "Human";
		}
		else if (raceMark == 7)
		{
			strName = "Rare";
		}
		return strName;
	}
	#endregion
	
	#region 道具框品质
	/// <summary>
	/// Unknown qualities fall back to the green frame. A count suffix is added only when Type is 5
	/// and m_Classvalue1 is positive, so r 4, m_Classvalue1 2 and Type 5 give "ItemFramePurple+2".
	/// </summary>
	public static string FrameNameFromQuality(int r,int m_Classvalue1 = 0,int Type = 0)
	{
		string str = string.Empty;
		
		switch (r)
		{
		case 1:
			str = "ItemFrameWhite";
			break;
		case 2:
			str = "ItemFrameGreen";
			break;
		case 3:
			str = "ItemFrameBlue";
			break;
		case 4:
			str = "ItemFramePurple";
			break;
		case 5:
			str = "ItemFrameOrange";
			break;
		case 6:
			str = "ItemFrameRed";
			break;
		default:
			str = "ItemFrameGreen";
			break;
		}
		
		if (Type == 5)
		{
			if (m_Classvalue1 > 0)
			{
				str = str + "+" + m_Classvalue1;
			}
		}
		
		return str;
	}
	#endregion
	
	
	#region 道具框背景品质
	/// <summary>
	/// Same quality scale as FrameNameFromQuality, and unknown qualities also fall back to green.
	/// </summary>
	public static string BGNameFromQuality(int r)
	{
		switch (r)
		{
		case 1:
			return "ItemBGWhite";
		case 2:
			return "ItemBGGreen";
		case 3:
			return "ItemBGBlue";
		case 4:
			return "ItemBGPurple";
		case 5:
			return "ItemBGOrange";
		case 6:
			return "ItemBGRde";
		default:
			return "ItemBGGreen";
		}
	}
	#endregion
	
	#region 通过当前波数获取进阶等级
	/// <summary>
	/// Maps a wave number to an advance level from 0 to 10. Waves below 4 give 0, the next bands
	/// are 8 and then 10 waves wide, the bands from 52 on are 7 wide, and 80 or more gives 10. For
	/// example wave 55 falls in 52-58 and returns 6.
	/// </summary>
	public static int GetMonsterAdvanceLevel(int WaveLevel)
	{
		int GetMonsterAdvanceLevel = 0;
		
		if (WaveLevel >= 4 && WaveLevel < 12)
		{
			GetMonsterAdvanceLevel = 1;
		}
		else if (WaveLevel >= 12 && WaveLevel < 22)
		{
			GetMonsterAdvanceLevel = 2;
		}
		else if (WaveLevel >= 22 && WaveLevel < 32)
		{
			GetMonsterAdvanceLevel = 3;
		}
		
		else if (WaveLevel >= 32 && WaveLevel < 42)
		{
			GetMonsterAdvanceLevel = 4;
		}
		
		else if (WaveLevel >= 42 && WaveLevel < 52)
		{
			GetMonsterAdvanceLevel = 5;
		}
		else if (WaveLevel >= 52 && WaveLevel < 59)
		{
			GetMonsterAdvanceLevel = 6;
		}
		else if (WaveLevel >= 59 && WaveLevel < 66)
		{
			GetMonsterAdvanceLevel = 7;
		}
		else if (WaveLevel >= 66 && WaveLevel < 73)
		{
			GetMonsterAdvanceLevel = 8;
		}
		else if (WaveLevel >= 73 && WaveLevel < 80)
		{
			GetMonsterAdvanceLevel = 9;
		}
		else if (WaveLevel >= 80)
		{
			GetMonsterAdvanceLevel = 10;
		}
		
		return GetMonsterAdvanceLevel;
	}
	#endregion

	#region 英雄阶级背景
	/// <summary>
	/// Advance levels come in groups of three per frame color: 1-3 green, 4-6 blue, 7-9 purple,
	/// 10-12 orange. Anything below 1 is white, and anything above 12 returns an empty string.
	/// </summary>
	public static string RoleAdvanceLevelQuality(int r)
	{
		string RoleAdvanceLevelQuality = string.Empty;
		if (r < 1)
		{
			RoleAdvanceLevelQuality = "frame_white";
		}
		else if (r >= 1 && r <= 3)
		{
			RoleAdvanceLevelQuality = "frame_green";
		}
		else if (r >= 4 && r <= 6)
		{
			RoleAdvanceLevelQuality = "frame_blue";
		}
		else if (r >= 7 && r <= 9)
		{
			RoleAdvanceLevelQuality = "frame_purple";
		}
		else if (r >= 10 && r <= 12)
		{
			RoleAdvanceLevelQuality = "frame_orange";
		}
		
		return RoleAdvanceLevelQuality;
	}
	#endregion
	
	#region 英雄品质背景
	/// <summary>
	/// The switch uses r - 1, so qualities 1 through 5 map to white through orange; 0, negative
	/// values and anything above 5 give an empty string.
	/// </summary>
	public static string RoleQuality(int r)
	{
		string m_RoleQuality = string.Empty;
		switch (r - 1)
		{
		case 0:
			m_RoleQuality = "frame_white";
			break;
		
		case 1:
			m_RoleQuality = "frame_green";
			break;
		
		case 2:
			m_RoleQuality = "frame_blue";
			break;
		
		case 3:
			m_RoleQuality = "frame_purple";
			break;
		
		
		case 4:
			m_RoleQuality = "frame_orange";
			break;
		default:
			m_RoleQuality = string.Empty;
			break;
		}
		
		return m_RoleQuality;
		
	}
	#endregion
	
	#region 英雄品质左下角标签
	/// <summary>
	/// Levels 1-12 map to "Promote_n"; 0 and any other value give an empty string, so no corner tag
	/// is shown.
	/// </summary>
	public static string RoleQualityLeft(int r)
	{
		string m_RoleQualityLeft = string.Empty;
		switch (r)
		{
		case 0:
			m_RoleQualityLeft = string.Empty;
			break;
		
		case 1:
			m_RoleQualityLeft = "Promote_1";
			break;
		
		case 2:
			m_RoleQualityLeft = "Promote_2";
			break;
		
		case 3:
			m_RoleQualityLeft = "Promote_3";
			break;
		
		case 4:
			m_RoleQualityLeft = "Promote_4";
			break;
		
		case 5:
			m_RoleQualityLeft = "Promote_5";
			break;
		
		case 6:
			m_RoleQualityLeft = "Promote_6";
			break;
		
		case 7:
			m_RoleQualityLeft = "Promote_7";
			break;
		
		case 8:
			m_RoleQualityLeft = "Promote_8";
			break;
		
		case 9:
			m_RoleQualityLeft = "Promote_9";
			break;
		
		case 10:
			m_RoleQualityLeft = "Promote_10";
			break;
		
		case 11:
			m_RoleQualityLeft = "Promote_11";
			break;
		
		case 12:
			m_RoleQualityLeft = "Promote_12";
			break;
		}
		return m_RoleQualityLeft;
	}
	#endregion
	
	
	#region 英雄招募品质框
	/// <summary>
	/// Only qualities 3, 4 and 5 get a recruit frame; 1, 2 and every other value return an empty
	/// string.
	/// </summary>
	public static string GetRecruitRoleQuality(int q)
	{
		string m_RecruitFrame = string.Empty;
		switch (q - 1)
		{
		case 0:
			m_RecruitFrame = string.Empty;
			break;
		
		case 1:
			m_RecruitFrame = string.Empty;
			break;
		
		case 2:
			m_RecruitFrame = "QualityBox_Blue";
			break;
		
		case 3:
			m_RecruitFrame = "QualityBox_Purple";
			break;
		
		case 4:
			m_RecruitFrame = "QualityBox_Orange";
			break;
		}
		return m_RecruitFrame;
	}
	#endregion
	
	
	
	#region 设置道具颜色
	/// <summary>
	/// q must be 1 through 6; any other value indexes outside colorArray and throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static Color colorOfQuality(int q)
    {
		return colorArray[q - 1];
    }
	#endregion
	
	#region 激活状态
	/// <summary>
	/// State must be 0 or 1, the only indexes color has.
	/// </summary>
	public static Color Statecolor(int State)
	{
		return color[State];
	}
	#endregion

	#region 通过道具类型得到sprite名称
	/// <summary>
	/// Both arena currencies share one icon, and any type not listed falls through to "gold".
	/// </summary>
	public static string MoneyType(SecretShop.ShopCostItemType Type)
	{
		switch (Type)
		{
		case SecretShop.ShopCostItemType.Gold:
			return "gold";
		case SecretShop.ShopCostItemType.Diamond:
			return "diamond";
		case SecretShop.ShopCostItemType.Arena0:
			return "Item_jinbi3";
		case SecretShop.ShopCostItemType.Arena:
			return "Item_jinbi3";
		case SecretShop.ShopCostItemType.CaiLiao:
			return "Cailiao_fenmo";
		case SecretShop.ShopCostItemType.RoleAtlas:
			return "SoulStone";
		case SecretShop.ShopCostItemType.YongQiWenZhang:
			return "PowerMark_small";
		case SecretShop.ShopCostItemType.ZhiHuiWenZhang:
			return "FocusMark_small";
		case SecretShop.ShopCostItemType.RedDiamond:
			return "Item_zuanshi_red";
		}
		return "gold";
	}
	#endregion

	#region 转生选择界面按钮图标
	/// <summary>
	/// Type 2 has no case, so it returns an empty string, as do all other unlisted values.
	/// </summary>
	public static string GetCurrentType(int Type)
	{
		string m_Type = string.Empty;
		switch (Type)
		{
		case 0:
			m_Type = "huangjin";
			break;
		case 1:
			m_Type = "zuanshi";
			break;
		case 3:
			m_Type = "jingji";
			break;
		case 4:
			m_Type = "fenmo";
			break;
		case 5:
			m_Type = "huiji";
			break;
		default:
			break;
		}
		return m_Type;
	}
	#endregion

	#region 获得锻造界面装备的子表
	/// <summary>
	/// Turns a forge slot index into a part ID: slot 0 passes the weapon type through, and slots
	/// 1-5 map to fixed parts. Any other index gives 0.
	/// </summary>
	public static int GetPartID(int index,int weaponType)
	{
		int m_PartID = 0;
		if (index == 0)
		{
			m_PartID = weaponType;
		}
		else if (index == 1)
		{
			m_PartID = 5;
		}
		else if (index == 2)
		{
			m_PartID = 9;
		}
		else if (index == 3)
		{
			m_PartID = 6;
		}
		else if (index == 4)
		{
			m_PartID =8;
		}
		else if (index == 5)
		{
			m_PartID = 7;
		}
		
		return m_PartID;
	}
	#endregion

	#region 获取装备ID根据部位
	/// <summary>
	/// Inverse step of GetPartID: every weapon part 1-4 shares 301, and parts 5, 9, 6, 8, 7 give
	/// 302-306. So for a weapon type of 1-4, GetEquipPos(GetPartID(n, w)) is 301 + n for slots 0-5.
	/// Unknown parts give 0.
	/// </summary>
	public static int GetEquipPos(int partID)
	{
		int m_EquipPos = 0;
		if (partID == 1 || partID == 2 || partID == 3 || partID == 4)
		{
			m_EquipPos = 301;
		}
		else if (partID == 5)
		{
			m_EquipPos = 302;
		}
		else if (partID == 9)
		{
			m_EquipPos = 303;
		}
		else if (partID == 6)
		{
			m_EquipPos = 304;
		}
		else if (partID == 8)
		{
			m_EquipPos = 305;
		}
		else if (partID == 7)
		{
			m_EquipPos = 306;
		}
		
		return m_EquipPos;
	}
	#endregion
	
	#region 计算实时战斗力 用于展示界面
	/// <summary>
	/// Display-only fight value: no live skill levels and no talent bonus.
	/// </summary>
	public static int CountActorFightValue_ShowScene(ClientDefine.S_Role roleData)
	{
		float val = 0;
		int attr = 0;
		
		// attr moves forward on every pass, including skipped ones, so it always equals n and
		// names the attribute enum row for m_attrList[n].
		for (int n = 0; n < roleData.m_attrList.Count; n++)
        {
            int valueen = (int)(roleData.m_attrList[n]);
			
            // Weapon type 3 leaves attributes 2 and 9 out of the sum; every other type leaves out
            // 3 and 11.
            if (roleData.m_data.m_WeaponType == 3)
            {
                if (attr == 2)
                {
                    attr++;
                    continue;
                }
                if (attr == 9)
                {
                    attr++;
                    continue;
                }
            }
            else
            {
                if (attr == 3)
                {
                    attr++;
                    continue;
                }
                if (attr == 11)
                {
                    attr++;
                    continue;
                }
            }
			
            int fightValueParam = DataTables.GetAttrEnumData(attr).m_FightValueParam;
			
			
			// Each counted attribute adds its integer value times the row's fight-value weight.
			val = val + valueen * fightValueParam;
			attr++;
			
        }
		
		// The default weapon is wrapped as a level-0 item so it can be scored by the same
		// equipment formula as owned gear.
		ClientDefine.S_Item defaultWeaponItem = new ClientDefine.S_Item();
        ClientDefine.S_Equip equip = new ClientDefine.S_Equip();
        EquipData equipData = DataTables.GetEquipData(roleData.m_data.m_DefaultWeapon);
        equip.m_data = equipData;
        equip.m_level = 0;
        defaultWeaponItem.m_equip = equip;
        ItemData itemData = DataTables.GetItemData(roleData.m_data.m_DefaultWeapon);
        defaultWeaponItem.m_data = itemData;
		
		val = val + CountEquipFightValue(defaultWeaponItem);
		
		// A fixed skill level of 3 stands in for real skills, so 30 is always added.
		int skillLevel = 3;
        val = val + (10 * skillLevel);
		
		//橙色品质开始战斗力加成
		if (roleData.m_data.m_Quality >= 3)
		{
			// Quality 3 adds nothing and each level above it adds 150, so quality 5 adds 300.
			val = val + (roleData.m_data.m_Quality - 3)*150;
		}
		
        // The total is divided by 10 and truncated: 1000 from attributes, 200 from the weapon, 30
        // from skills and 300 from quality give 1530, so 153.
        return (int)(val / 10.0f);
		
	}
	
	
	
	/// <summary>
	/// Same attribute, skip and default-weapon steps as CountActorFightValue_ShowScene. Skill
	/// levels come from the role's real skills, and the talent bonus is added after the division by
	/// 10.
	/// </summary>
	public static int CountActorFightValue(ClientDefine.S_Role roleData)
    {
		
		
        float val = 0;
        int attr = 0;
        for (int n = 0; n < roleData.m_attrList.Count; n++)
        {
            int valueen = (int)(roleData.m_attrList[n]);
            if (roleData.m_data.m_WeaponType == 3)
            {
                if (attr == 2)
                {
                    attr++;
                    continue;
                }
                if (attr == 9)
                {
                    attr++;
                    continue;
                }
            }
            else
            {
                if (attr == 3)
                {
                    attr++;
                    continue;
                }
                if (attr == 11)
                {
                    attr++;
                    continue;
                }
            }
			
            int fightValueParam = DataTables.GetAttrEnumData(attr).m_FightValueParam;
			
			
			val = val + valueen * fightValueParam;
			attr++;
        }
        ClientDefine.S_Item defaultWeaponItem = new ClientDefine.S_Item();
        ClientDefine.S_Equip equip = new ClientDefine.S_Equip();
        EquipData equipData = DataTables.GetEquipData(roleData.m_data.m_DefaultWeapon);
        equip.m_data = equipData;
        equip.m_level = 0;
        defaultWeaponItem.m_equip = equip;
        ItemData itemData = DataTables.GetItemData(roleData.m_data.m_DefaultWeapon);
        defaultWeaponItem.m_data = itemData;
		
        val = val + CountEquipFightValue(defaultWeaponItem);
		
        int skillLevel = 0;
		
		// The main skill is optional; each entry in m_skillDataList is counted as well.
		if (roleData.m_mainSkillData != null)
		{
			skillLevel += roleData.m_mainSkillData.m_level;
		}
        for (int i = 0; i < roleData.m_skillDataList.Count; ++i)
        {
            ClientDefine.S_Skill m_SkillData = roleData.m_skillDataList[i];
            skillLevel += m_SkillData.m_level;
        }
		
        val = val + (10 * skillLevel);
        // Truncated before the talent bonus, so the bonus is never divided by 10. For example,
        // 1500 becomes 150, and talent level 4 at rate 20 adds 80, giving 230.
        int strengthValue = (int)(val / 10.0f);
        int talenRate = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentLvRate;
        int roleTalentLv = CalcTalentLv(roleData);
        int numResult = roleTalentLv * talenRate;
        return strengthValue + numResult;
	
    }
	
	/// <summary>
	/// Sums the tier reached in each of the role's six talent groups; a role with no talent row
	/// scores 0.
	/// </summary>
	private static int CalcTalentLv(ClientDefine.S_Role _role)
    {
        TalentData data = DataTables.GetTalentData((int)_role.m_tableID);
        if (data == null)
        {
            return 0;
        }
        //把每组满足条件的talentid放到表里 只记录最大
        List<int> talentIDList = new System.Collections.Generic.List<int>();
        List<int> m_GroupRequirednumList = new List<int>();
        List<int> m_GroupRequirednum = new List<int>();
        List<TalentGroupData> m_Group = new List<TalentGroupData>();
        talentIDList.Clear();
        // data.m_TalentGroup must hold at least six entries.
        for (int i = 0; i < 6; i++)
        {
            m_Group.Clear();
            int m_TalentGroup = data.m_TalentGroup[i];
            // Tier IDs are the group ID times 10 plus 1, 2 or 3, so group 12 tries 121, 122 and
            // 123.
            for (int j = 1; j < 4; j++)
            {
                m_GroupRequirednumList.Clear();
                m_GroupRequirednum.Clear();
                int m_TalentID = m_TalentGroup * 10 + j;
                TalentGroupData m_Data = DataTables.GetTalentGroupData(m_TalentID);
                if (m_Data != null)
                {
                    // A requirement of -1 is not used. Each used requirement goes into
                    // m_GroupRequirednum, and it also goes into m_GroupRequirednumList when the
                    // role's matching talent level reaches it.
                    if (m_Data.m_LifeRequired != -1)
                    {
                        m_GroupRequirednum.Add(m_Data.m_LifeRequired);
                        if (_role.m_nTalentHPLevel >= m_Data.m_LifeRequired)
                        {
                            m_GroupRequirednumList.Add(m_Data.m_LifeRequired);
                        }
                    }
                    if (m_Data.m_PAttackRequired != -1)
                    {
                        m_GroupRequirednum.Add(m_Data.m_PAttackRequired);
                        if (_role.m_nTalentGJLevel >= m_Data.m_PAttackRequired)
                        {
                            m_GroupRequirednumList.Add(m_Data.m_PAttackRequired);
                        }
                    }
                    if (m_Data.m_MAttackRequired != -1)
                    {
                        m_GroupRequirednum.Add(m_Data.m_MAttackRequired);
                        // Physical and magic attack requirements are both checked against
                        // m_nTalentGJLevel.
                        if (_role.m_nTalentGJLevel >= m_Data.m_MAttackRequired)
                        {
                            m_GroupRequirednumList.Add(m_Data.m_MAttackRequired);
                        }
                    }
                    if (m_Data.m_PDefenseRequired != -1)
                    {
                        m_GroupRequirednum.Add(m_Data.m_PDefenseRequired);
                        if (_role.m_nTalentWLFYLevel >= m_Data.m_PDefenseRequired)
                        {
                            m_GroupRequirednumList.Add(m_Data.m_PDefenseRequired);
                        }
                    }
                    if (m_Data.m_MDefenseRequired != -1)
                    {
                        m_GroupRequirednum.Add(m_Data.m_MDefenseRequired);
                        if (_role.m_nTalentMFFYLevel >= m_Data.m_MDefenseRequired)
                        {
                            m_GroupRequirednumList.Add(m_Data.m_MDefenseRequired);
                        }
                    }
					
                    // The tier qualifies only when every used requirement is met. A tier with all
                    // requirements at -1 leaves both lists empty and still qualifies.
                    if (m_GroupRequirednumList.Count == m_GroupRequirednum.Count)
                    {
                        m_Group.Add(m_Data);
                    }
                }
            }
            if (m_Group.Count != 0)
            {
                // Tiers are tried in order 1 to 3, so the last qualifying entry is the highest one
                // met, even when a lower tier failed.
                TalentGroupData data2 = m_Group[m_Group.Count - 1];
                talentIDList.Add(data2.m_TalentID);
            }
        }
        int num3 = 0;
        for (int k = 0; k < talentIDList.Count; ++k)
        {
            int talentId = talentIDList[k];
            // These steps take the last digit of the ID, which is the tier number, so 122 adds 2.
            int num5 = talentId;
            num5 /= 10;
            num5 = talentId - 10 * num5;
            num3 += num5;
        }
        return num3;
    }
	
	#endregion
	
	#region UIglobal的CountEquipFightValue 基于子表的战斗值计算
	/// <summary>
	/// Scores one equipment item. The sum has four parts: base and growth attributes scaled by the
	/// level multiplier, up to three enchant attributes scaled by enchant promotion, and socketed
	/// gem attributes. Null input scores 0.
	/// </summary>
	public static float CountEquipFightValue(ClientDefine.S_Item itemData)
	{
		if (itemData == null)
		{
			return 0;
		}
		
		string strName = Global.GetString(itemData.m_data.m_Name);
		
		if (itemData.m_data.m_Type == 5)
		{
			if (itemData.m_data.m_ClassValue1 == 1)
			{
				strName += Global.GetErrorString("3000079");
			}
			else if (itemData.m_data.m_ClassValue1 == 2)
			{
				strName += Global.GetErrorString("3000080");
			}
		}
		
		
		//相应等级的耗费
		int CostAgility = DataTables.GetCostEquipLevelUp(itemData.m_equip.m_level + 1, itemData.m_data.m_Quality);
		
		//相应的放大倍率
		float nMulti = DataTables.GetPromotionEquipLevelUp(itemData.m_equip.m_level, itemData.m_data.m_Quality);
		
		//默认系数1
		float PromoteRate = 1f;
		
		//战斗力
		float val = 0.0f;
		
		//基础属性
		AttrEnumData attrEnumData = DataTables.GetAttrEnumData((int)(itemData.m_equip.m_data.m_BaseAttrType));
		// A base attribute type with no enum row adds nothing.
		if (attrEnumData != null) {
			
			if (nMulti > 1f)
			{
				int nLevelNow = (int)(((nMulti - 1f) * (int)(itemData.m_equip.m_data.m_BaseAttrValue)));
				if (nLevelNow < itemData.m_equip.m_level)
				{
					nLevelNow = itemData.m_equip.m_level;
				}
			}
			
			
			//战斗力计算
			val += nMulti * (int)(itemData.m_equip.m_data.m_BaseAttrValue) * attrEnumData.m_FightValueParam;
		}
		
		
		//成长属性
		AttrEnumData attrEnumData2 = DataTables.GetAttrEnumData((int)(itemData.m_equip.m_data.m_ExAttrType1));
		if (attrEnumData2 != null) {
			
			if (nMulti > 1f)
			{
				int nLevelNow = (int)(((nMulti - 1f) * (int)(itemData.m_equip.m_data.m_ExAttrValue1)));
				if (nLevelNow < itemData.m_equip.m_level)
				{
					nLevelNow = itemData.m_equip.m_level;
				}
			}
			
			//战斗力计算
			
			val += nMulti * (int)(itemData.m_equip.m_data.m_ExAttrValue1) * attrEnumData2.m_FightValueParam;
		}
		
		//附魔属性1
		AttrEnumData attrEnumData3 = DataTables.GetAttrEnumData((int)(itemData.m_equip.m_data.m_EnchantAttrType1));
		// An enchant slot counts only if its attribute row exists and its level is above 0.
		if (attrEnumData3 != null && itemData.m_equip.m_nEnchantLevel1 > 0)
		{
			int nEnchantPromote = 0;
			
			//相应的附魔加成属性
			EquipEnchantData nEquipEnchantData = null;
			// Enchant levels above 10 use the level-10 promotion row.
			if (itemData.m_equip.m_nEnchantLevel1 <= 10)
			{
				nEquipEnchantData = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel1);
			}
			else
			{
				nEquipEnchantData = DataTables.GetEquipEnchantData(10);
			}
			
			nEnchantPromote += (int)(nEquipEnchantData.m_PropertyPromotion3 * (int)(itemData.m_equip.m_data.m_EnchantAttrValue1));
			
			// Slot 1 uses m_PropertyPromotion3, slot 2 m_PropertyPromotion4 and slot 3
			// m_PropertyPromotion5, each from that slot's enchant row.
			val += nEquipEnchantData.m_PropertyPromotion3 * (int)(itemData.m_equip.m_data.m_EnchantAttrValue1) * attrEnumData3.m_FightValueParam;
			
		}
		
		//附魔属性2
		AttrEnumData attrEnumData4 = DataTables.GetAttrEnumData((int)(itemData.m_equip.m_data.m_EnchantAttrType2));
		if (attrEnumData4 != null && itemData.m_equip.m_nEnchantLevel2 > 0)
		{
			int nEnchantPromote2 = 0;
			//相应的附魔加成属性
			EquipEnchantData nEquipEnchantData2 = null;
			if (itemData.m_equip.m_nEnchantLevel2 <= 10)
			{
				nEquipEnchantData2 = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel2);
			}
			else
			{
				nEquipEnchantData2 = DataTables.GetEquipEnchantData(10);
			}
			
			nEnchantPromote2 += (int)(nEquipEnchantData2.m_PropertyPromotion4 * (int)(itemData.m_equip.m_data.m_EnchantAttrValue2));
			
			val += nEquipEnchantData2.m_PropertyPromotion4 * (int)(itemData.m_equip.m_data.m_EnchantAttrValue2) * attrEnumData4.m_FightValueParam;
		}
		
		//附魔属性3
		AttrEnumData attrEnumData5 = DataTables.GetAttrEnumData((int)(itemData.m_equip.m_data.m_EnchantAttrType3));
		if (attrEnumData5 != null && itemData.m_equip.m_nEnchantLevel3 > 0)
		{
			int nEnchantPromote3 = 0;
			//相应的附魔加成属性
			EquipEnchantData nEquipEnchantData3 = null;
			
			
			if (itemData.m_equip.m_nEnchantLevel3 <= 10)
			{
				nEquipEnchantData3 = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel3);
			}
			else
			{
				nEquipEnchantData3 = DataTables.GetEquipEnchantData(10);
			}
			
			
			nEnchantPromote3 += (int)(nEquipEnchantData3.m_PropertyPromotion5 * (int)(itemData.m_equip.m_data.m_EnchantAttrValue3));
			
			val += nEquipEnchantData3.m_PropertyPromotion5 * (int)(itemData.m_equip.m_data.m_EnchantAttrValue3) * attrEnumData5.m_FightValueParam;
			
		}
		
		// Each gem adds two attributes, weight times amount; unknown gems or attribute rows are
		// skipped.
		for (int k = 0; k < itemData.m_equip.m_nGemTableID.Count; k++)
		{
			GemData nGemData = DataTables.GetGemData(itemData.m_equip.m_nGemTableID[k]);
			if (nGemData != null)
			{
				AttrEnumData nAttrEnumData1 = DataTables.GetAttrEnumData(nGemData.AttIndex1);
				if (nAttrEnumData1 != null)
				{
					val += nGemData.AttNum1 * nAttrEnumData1.m_FightValueParam;
				}
				AttrEnumData nAttrEnumData2 = DataTables.GetAttrEnumData(nGemData.AttIndex2);
				if (nAttrEnumData2 != null)
				{
					val += nGemData.AttNum2 * nAttrEnumData2.m_FightValueParam;
				}
			}
		}
		
		return val;
		
	}
	#endregion

	/// <summary>
	/// Walks every descendant of root depth first and sets the color of each UISprite and UILabel
	/// found; root's own widgets are left unchanged.
	/// </summary>
	public static void SetChildrenColor(GameObject root, Color color)
	{
		for (int i = 0; i < root.transform.childCount; i++)
		{
			GameObject obj = root.transform.GetChild(i).gameObject;
			if (obj != null)
			{
				SetChildrenColor(obj, color);
				UISprite _uiSprite = obj.GetComponent<UISprite>();
				if (_uiSprite != null)
				{
					_uiSprite.color = color;
				}
				
				UILabel _uiLabel = obj.GetComponent<UILabel>();
				if (_uiLabel != null)
				{
					_uiLabel.color = color;
				}
			}
		}
	}
	
	/// <summary>
	/// Reports whether a higher VIP level raises the chosen purchase or refresh limit. VipLevels
	/// must have entries up to index 15.
	/// </summary>
	public static bool VipRefreshCount(MsgBox.BuyType Type)
	{
		bool CanPush = false;
		ClientDefine.S_Player m_Player = ClientDataManager.CurrNewPlayerData.m_sPlayer;
		VipInfo.VIPLevel m_CurrVip = VipInfo.VipLevels[m_Player.m_vip];
		// Each pass overwrites CanPush, so the value returned is set by the last comparison, the
		// one against level 15. A player already at 15 skips the loop and gets false, and a type
		// with no case also leaves it false.
		for(int i = m_Player.m_vip + 1;i <= 15;i++)
		{
			VipInfo.VIPLevel m_NextVip = VipInfo.VipLevels[i];
			switch(Type)
			{
			case MsgBox.BuyType.TiLi:
				if(m_CurrVip.buyStaminaLimit < m_NextVip.buyStaminaLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.TanSuoTili:
				if(m_CurrVip.buyDiscoveryStaminaLimit < m_NextVip.buyDiscoveryStaminaLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.GuanKaChongZhi:
				if(m_CurrVip.resetDungeonLimit < m_NextVip.resetDungeonLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.Gold:
				if(m_CurrVip.buyGoldLimit < m_NextVip.buyGoldLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.Trial:
				if(m_CurrVip.buyTrialLimit < m_NextVip.buyTrialLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.ShopRefreshLimit:
				if(m_CurrVip.shopRefreshLimit < m_NextVip.shopRefreshLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.BuyPVPLimit:
				if(m_CurrVip.buyPVPLimit < m_NextVip.buyPVPLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.MineChallengeLimit:
				if(m_CurrVip.mineChallengeLimit < m_NextVip.mineChallengeLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.MineRefreshLimit:
				if(m_CurrVip.mineRefreshLimit < m_NextVip.mineRefreshLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.DiscoveryRefreshLimit:
				if(m_CurrVip.discoveryRefreshLimit < m_NextVip.discoveryRefreshLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			case MsgBox.BuyType.DiscoveryStaminaLimit:
				if(m_CurrVip.discoveryStaminaLimit < m_NextVip.discoveryStaminaLimit)
				{
					CanPush = true;
				}
				else
				{
					CanPush = false;
				}
				break;
			}
		}
		return CanPush;
	}
	
	/// <summary>
	/// Star sprite by enchant level 1-6; any other level gives an empty string.
	/// </summary>
	public static string StarLevel(int Level)
	{
		string m_Specr = string.Empty;
		switch (Level)
		{
		case 1:
			m_Specr =  "EquipStarWhite";
			break;
		case 2:
			m_Specr = "EquipStarGreen";
			break;
		case 3:
			m_Specr = "EquipStarBlue";
			break;
		case 4:
			m_Specr = "EquipStarPurple";
			break;
		case 5:
			m_Specr = "EquipStarOrange";
			break;
		case 6:
			m_Specr = "EquipStarRed";
			break;
		default:
			break;
		}
		return m_Specr;
	}
	
	//倒计时算灵的一位算法
	public static string CaculateTimeDelay(long PreTime)
	{
		string m_TimeStr = Global.GetErrorString("3000098");
		if (PreTime > 0)
		{
			
			int Year = (int)PreTime / 31104000;
			int Month = (int)PreTime / 2592000;
			int Day = (int)PreTime / 86400;
			int Hour = (int)PreTime / 3600;
			int Minute = (int)PreTime / 60;
			if (Year > 0)
			{
				m_TimeStr = string.Format(Global.GetErrorString("3000099"),Year.ToString());
			}
			else if (Month > 0)
			{
				m_TimeStr = string.Format(Global.GetErrorString("3000100"),Month.ToString());
			}
			else if (Day > 0)
			{
				m_TimeStr = string.Format(Global.GetErrorString("3000101"),Day.ToString());
			}
			else if (Hour > 0)
			{
				m_TimeStr = string.Format(Global.GetErrorString("3000102"),Hour.ToString());
			}
			else if (Minute <= 0)
			{
				m_TimeStr = string.Format(Global.GetErrorString("3000098"),Minute.ToString());
			}
			else
			{
				m_TimeStr = string.Format(Global.GetErrorString("3000103"),Minute.ToString());
			}
		}
		return m_TimeStr;
	}
	
	//截取字符串的
	public static string GetStringForLength(string str, int Length)
	{
		string m_Str = string.Empty;
		// Length must not exceed str's length, or Substring throws ArgumentOutOfRangeException; a
		// null str throws as well.
		m_Str = str.Substring(0, Length);
		
		return m_Str;
	}
	
	//设置神器附魔二阶三阶星星的对应
	public static void SetEquipEnchantStart(ClientDefine.S_Item m_Item,GameObject m_TwoObj,GameObject m_OneAndThreeObj,List<UISprite> m_TwoList,List<UISprite> m_OneAndThree)
	{
		if (m_Item != null)
		{
			// Both groups start hidden so a leftover layout from an earlier item does not stay on
			// screen.
			m_TwoObj.SetActive(false);
			m_OneAndThreeObj.SetActive(false);
			int tmpIndex = 0;
			
			for(int i = 0; i < m_Item.m_equip.m_EnchantLevel.Count; i ++)
			{
				if (m_Item.m_equip.m_EnchantLevel[i] > 0)
				{
					tmpIndex += 1;
				}
			}
			
			switch (tmpIndex)
			{
			case 1:
			{
				m_OneAndThreeObj.SetActive(true);
				for (int i = 0; i < m_Item.m_equip.m_EnchantLevel.Count;i++)
				{
					if (m_Item.m_equip.m_EnchantLevel[i] > 0)
					{
						// With one enchanted slot, its star always goes in the middle position,
						// whichever slot holds it.
						m_OneAndThree[1].gameObject.SetActive(true);
						m_OneAndThree[1].spriteName = StarLevel(m_Item.m_equip.m_EnchantLevel[i]);
					}
				}
				m_OneAndThree[0].gameObject.SetActive(false);
				m_OneAndThree[2].gameObject.SetActive(false);
			}	
				break;
			case 2:
			{
				int tmpIndex1 = 0;
				m_TwoObj.SetActive(true);
				for (int i = 0 ; i <  m_Item.m_equip.m_EnchantLevel.Count; i++)
				{
					if (m_Item.m_equip.m_EnchantLevel[i] > 0)
					{
						// tmpIndex1 counts only enchanted slots, so two stars fill m_TwoList[0]
						// and [1] even if the slots are not next to each other.
						m_TwoList[tmpIndex1].gameObject.SetActive(true);
						m_TwoList[tmpIndex1].spriteName = StarLevel(m_Item.m_equip.m_EnchantLevel[i]);
						tmpIndex1 += 1;
					}
				}
			}	
				break;
			case 3:
			{
				m_OneAndThreeObj.SetActive(true);
				for (int i = 0; i < m_Item.m_equip.m_EnchantLevel.Count;i++)
				{
					if (m_Item.m_equip.m_EnchantLevel[i] > 0)
					{
						m_OneAndThree[i].gameObject.SetActive(true);
						m_OneAndThree[i].spriteName = StarLevel(m_Item.m_equip.m_EnchantLevel[i]);
					}
				}
			}	
				break;
			}
		}
	}
	
	//设置掉落显示
	public static void DropItemNum(ItemData m_item,GameObject m_ItemNum,UILabel m_CurrNum,UILabel m_Need)
	{
		//先将整体设置为false
		m_ItemNum.SetActive(false);
		//如果道具的数据为空 则设置为空值
		if (m_item == null)
		{
			return;
		}
		m_ItemNum.SetActive(true);
		if(m_item.m_ClassID == 601) 	//一般掉落
		{
			if (ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_item.m_ID) == null)
			{
				m_CurrNum.text = "0";
			}			
			else
			{
				m_CurrNum.text = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_item.m_ID).m_num.ToString();
			}
			// For class 601, the needed count is stored in the item's m_ClassValue1.
			m_Need.text = m_item.m_ClassValue1.ToString();
		}
		else if(m_item.m_ClassID == 9999)		//英雄掉落
		{
			if (ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_item.m_ID) == null)
			{
				m_CurrNum.text = "0";
			}
			else
			{
				m_CurrNum.text = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_item.m_ID).m_num.ToString();
			}
			// For class 9999, m_ClassValue1 is the hero's table ID; the first owned role with that
			// ID is used.
			List<ClientDefine.S_Role> m_role = ClientDataManager.CurrNewPlayerData.m_sRoleList;
			
			//在名字列表中查找是否含有这个英雄
			bool isOwn = false;
			ClientDefine.S_Role tmpSameRole = null;
			
			for (int j = 0; j < m_role.Count; j++)
			{
				if (m_item.m_ClassValue1 == (int)(m_role[j].m_tableID))
				{
					tmpSameRole = m_role[j];
					isOwn = true;
					break;
				}
			}
			
			if (isOwn == true)
			{
				// Growth rows are keyed by hero table ID times 100 plus level, so the next train
				// level is looked up: table ID 1005 at train level 3 reads row 100504.
				int first = (int)tmpSameRole.m_tableID * 100 + (short)tmpSameRole.m_trainLevel + 1;
				
				
				HeroGrowthData t1 = DataTables.GetHeroGrowthData(first);
				if (t1 != null)
				{
					m_Need.text = t1.m_ActiveItemNum.ToString();
				}
				else
				{
					// When no next row exists, the current level's row (100503 in that example) is
					// used. That row is expected to exist, since its result is used without a null
					// check.
					HeroGrowthData t2 = DataTables.GetHeroGrowthData(first - 1);
					
					m_Need.text = t2.m_ActiveItemNum.ToString();
				}
			}
			else
			{
				// A hero the player does not own yet needs its activation count; if the hero row
				// is missing, m_Need keeps its old text.
				HeroData m_Hero = DataTables.GetHeroData(m_item.m_ClassValue1);
				if (m_Hero != null)
				{
					m_Need.text = m_Hero.m_ActiveItemNum.ToString();
				}
				
			}
		}
		else
		{
			m_ItemNum.SetActive(false);
		}
	}
	
	//购买金币专用接口
	public static void BuyGold()
	{
		ClientDefine.S_Player m_Player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		int tmpIndex = 0;
		// The price index is the buy count, held at the last price: with 5 prices and 7 buys,
		// index 4 is used. m_BuyGold must not be empty.
		if (m_Player.m_GoldBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold.Count)
		{
			tmpIndex = m_Player.m_GoldBuyNum;
		}
		else
		{
			tmpIndex = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold.Count - 1;
		}
		// Gold granted grows with team level: base 10000, 500 per level and level 21 give 10000 +
		// 20 * 500 = 20000.
		int tmpStage = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BaseGoldNum + (m_Player.m_teamLevel - 1) * ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GoldAddPerLevel;
		
		VipInfo.VIPLevel m_CurrVip = VipInfo.VipLevels[m_Player.m_vip];
		
		// The price and gold amount appear in the formatted text and are also passed as separate
		// arguments to the dialog.
		MsgBox.Active.SetMsgBoxNew(string.Format(Global.GetErrorString("1000007"),
		                                         ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold[tmpIndex].ToString(),
		                                         tmpStage.ToString(),m_Player.m_GoldBuyNum.ToString(),m_CurrVip.buyGoldLimit.ToString()),
		                           MsgBox.MsgBoxType.Gold,MsgBox.CostType.Diamond,
		                           ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold[tmpIndex].ToString(),tmpStage.ToString());
	}
	
	
	//得到封神榜奖牌颜色
	public static string GetMedalSoriteName(int ranking)
	{
		string str = string.Empty;
		
		switch (ranking)
		{
			case 1:
				str = "icon_goldenMedal";
				break;
			case 2:
				str = "icon_silverMedal";
				break;
			case 3:
				str = "icon_copperMedal";
				break;
			default:
				str = "icon_loserMedal";
				break;
		}
		
		return str;
	}

}
