/*
 * Fills in a detail panel for an equipment item shared in chat, and shows gem tooltips while a gem
 * slot is held down. RefreshUI stores the item in m_chatEquipInfo, then sets the icon, frame, name
 * and stars. SetAttr fills the attribute and enchant rows and returns a raw fight value, which is
 * shown divided by ten. RefreshSuit and RefreshGem then read m_chatEquipInfo, so RefreshUI must
 * run before them and before any gem press. Start hooks each gem slot's parent object to Press,
 * which maps the slot back to a gem and opens or closes the shared ItemToolTips.
 */
using System;
using System.Collections.Generic;
using GameData;
using UnityEngine;

public class ChatEquipMenu : MonoBehaviour
{
	/// <summary>
	/// Static handle to the panel; Awake assigns it only while it is still null, so the first
	/// instance to wake keeps it.
	/// </summary>
	public static ChatEquipMenu Active = null;

	public UITexture m_Icon;
	public UISprite m_Frame;
	public UISprite m_Back;
	public GameObject m_Star2;
	public List<UISprite> m_StarList2 = new List<UISprite>();
	public GameObject m_Star13;
	public List<UISprite> m_StarList13 = new List<UISprite>();

	public UILabel m_ItemName;
	public UILabel m_Level;
	public UILabel m_fightValue;
	public UISprite m_Professional;

	public UILabel m_ItemDes;

	public UILabel m_attrDes0;
	public UILabel m_attrValue0;
	public UILabel m_attrGrowth0;

	public UILabel m_attrDes1;
	public UILabel m_attrValue1;
	public UILabel m_attrGrowth;

	public GameObject m_EnchantObj0;
	public UILabel m_EnchantDes0;
	public UILabel m_EnchantValue0;
	public UILabel m_EnchantLevel0;
	public UILabel m_EnchantGreyDes0;
	public UILabel m_EnchantGreyValue0;

	public GameObject m_EnchanObj1;
	public UILabel m_EnchantDes1;
	public UILabel m_EnchantValue1;
	public UILabel m_EnchantLevel1;
	public UILabel m_EnchantGreyDes1;
	public UILabel m_EnchantGreyValue1;

	public GameObject m_EnchanObj2;
	public UILabel m_EnchantDes2;
	public UILabel m_EnchantValue2;
	public UILabel m_EnchantLevel2;
	public UILabel m_EnchantGreyDes2;
	public UILabel m_EnchantGreyValue2;

	public GameObject m_SuitObj;
	public UILabel m_SuitName;
	public UILabel m_CurrentNum;
	public UILabel m_TotalNum;

	public List<UITexture> m_BaoshiList = new List<UITexture>();

	public List<UILabel> m_SuitSingleName = new List<UILabel>();

	public GameObject m_AddAttrObj0;
	public UILabel m_AddAttrDes0;
	public UILabel m_AddAttrValue0;
	public UILabel m_AddAttrLabel0;
	public GameObject m_AddAttrObj1;
	public UILabel m_AddAttrDes1;
	public UILabel m_AddAttrValue1;
	public UILabel m_AddAttrLabel1;
	public GameObject m_AddAttrObj2;
	public UILabel m_AddAttrDes2;
	public UILabel m_AddAttrValue2;
	public UILabel m_AddAttrLabel2;

	public UILabel m_StrengthenLv;
	public UILabel m_FightValue;

	public UILabel m_Explain;

	/// <summary>
	/// The item last passed to RefreshUI; RefreshSuit, RefreshGem, GemCount and Press all read it
	/// instead of taking a parameter.
	/// </summary>
	public ClientDefine.S_Item m_chatEquipInfo;

	private void Awake()
	{
		if (Active == null)
		{
			Active = this;
		}
	}

	private void Start()
	{
		// Listeners go on each icon's parent because RefreshGem shows and hides the parent
		// objects, and Press compares the pressed object against those same parents.
		for (int i = 0; i < m_BaoshiList.Count; i++)
		{
			UIEventListener uIEventListener = UIEventListener.Get(m_BaoshiList[i].transform.parent.gameObject);
			uIEventListener.onPress = Press;
		}
		m_StrengthenLv.text = Global.GetErrorString("27993") + ":";
		m_FightValue.text = Global.GetErrorString("27994") + ":";
		m_Explain.text = Global.GetErrorString("27995");
		m_EnchantGreyValue0.text = Global.GetErrorString("28197");
		m_EnchantGreyValue1.text = Global.GetErrorString("28197");
		m_EnchantGreyValue2.text = Global.GetErrorString("28197");
		// These labels get the literal prefixes "2", "3" and "5" joined to one shared localized
		// string; the three suit bonus rows in RefreshSuit fill the matching m_AddAttr objects.
		m_AddAttrLabel0.text = "2" + Global.GetErrorString("28471");
		m_AddAttrLabel1.text = "3" + Global.GetErrorString("28471");
		m_AddAttrLabel2.text = "5" + Global.GetErrorString("28471");
	}

	private void Update()
	{
	}

	public void RefreshUI(ClientDefine.S_Item m_item)
	{
		// A null item returns at once, so the panel keeps whatever the previous call showed.
		if (m_item == null)
		{
			return;
		}
		m_chatEquipInfo = m_item;
		ABLoader.setItemIcon(m_Icon, m_chatEquipInfo.m_data.m_Icon);
		m_Frame.spriteName = UIGlobal.FrameNameFromQuality(m_chatEquipInfo.m_data.m_Quality, m_chatEquipInfo.m_data.m_ClassValue1, m_chatEquipInfo.m_data.m_Type);
		m_Back.spriteName = UIGlobal.BGNameFromQuality(m_chatEquipInfo.m_data.m_Quality);
		// The three enchant levels only pick the star layout here; SetAttr reads the same levels
		// again for the enchant rows.
		CheckStartNum(m_chatEquipInfo.m_equip.m_EnchantLevel[0], m_chatEquipInfo.m_equip.m_EnchantLevel[1], m_chatEquipInfo.m_equip.m_EnchantLevel[2]);
		m_ItemName.text = Global.GetString(m_chatEquipInfo.m_data.m_Name);
		m_ItemName.color = Global.colorOfQuality(m_chatEquipInfo.m_data.m_Quality);
		m_Level.text = m_chatEquipInfo.m_equip.m_level.ToString();
		m_Professional.spriteName = UIGlobal.GetProfessionIcon((int)m_chatEquipInfo.m_equip.m_data.m_Type);
		m_ItemDes.text = Global.GetString(m_chatEquipInfo.m_data.m_Explain);
		// SetAttr's float total is divided by ten and truncated toward zero, so a raw total of
		// 1234.7 is shown as 123.
		m_fightValue.text = ((int)(SetAttr(m_chatEquipInfo) / 10f)).ToString();
		// Both calls use m_chatEquipInfo, which was assigned at the top of this method.
		RefreshSuit();
		RefreshGem();
	}

	/// <summary>
	/// Shows up to two stat rows and three enchant rows for the item and returns its summed fight
	/// value. Each row's contribution is its value times the attribute table's m_FightValueParam.
	/// Rows whose attribute type has no table entry are hidden and add nothing. A null item returns
	/// 0 and changes nothing.
	/// </summary>
	public float SetAttr(ClientDefine.S_Item itemData)
	{
		if (itemData == null)
		{
			return 0f;
		}
		string text = string.Empty;
		if (itemData.m_data.m_Type == ENUM_PROP_TYPE.ENUM_PROP_TYPE_WEAPON)
		{
			if (itemData.m_data.m_ClassValue1 == 1)
			{
				text += Global.GetErrorString("3000079");
			}
			else if (itemData.m_data.m_ClassValue1 == 2)
			{
				text += Global.GetErrorString("3000080");
			}
		}
		// This appends a weapon class suffix to the name RefreshUI has just set. It relies on that
		// order, because setting the name afterwards would drop the suffix.
		m_ItemName.text += text;
		// Multiplier from the equipment level and quality; a value above 1 turns on the "+growth"
		// labels, and it scales both stat rows' fight values.
		float promotionEquipLevelUp = DataTables.GetPromotionEquipLevelUp(itemData.m_equip.m_level, itemData.m_data.m_Quality);
		float num = 0f;
		AttrEnumData attrEnumData = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_BaseAttrType);
		if (attrEnumData != null)
		{
			m_attrDes0.gameObject.SetActive(true);
			m_attrValue0.gameObject.SetActive(true);
			m_attrDes0.text = Global.GetString(attrEnumData.m_EnumExplain);
			m_attrValue0.text = itemData.m_equip.m_data.m_BaseAttrValue.ToString();
			if (promotionEquipLevelUp > 1f)
			{
				// Growth is the extra part of the multiplied value, with the item level as its
				// floor. With a multiplier of 1.2 and a base of 100, the result is 20; at level 30
				// the label reads "+30".
				int num2 = (int)((promotionEquipLevelUp - 1f) * (int)itemData.m_equip.m_data.m_BaseAttrValue);
				if (num2 < itemData.m_equip.m_level)
				{
					num2 = itemData.m_equip.m_level;
				}
				m_attrGrowth0.gameObject.SetActive(true);
				m_attrGrowth0.text = "+" + num2;
			}
			else
			{
				m_attrGrowth0.gameObject.SetActive(false);
			}
			// Example: a multiplier of 1.2, a base value of 100 and a parameter of 0.5 add 60 to
			// the total.
			num += promotionEquipLevelUp * (int)itemData.m_equip.m_data.m_BaseAttrValue * attrEnumData.m_FightValueParam;
		}
		else
		{
			m_attrDes0.gameObject.SetActive(false);
			m_attrValue0.gameObject.SetActive(false);
			m_attrGrowth0.gameObject.SetActive(false);
		}
		AttrEnumData attrEnumData2 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_ExAttrType1);
		if (attrEnumData2 != null)
		{
			m_attrDes1.gameObject.SetActive(true);
			m_attrValue1.gameObject.SetActive(true);
			m_attrDes1.text = Global.GetString(attrEnumData2.m_EnumExplain);
			m_attrValue1.text = itemData.m_equip.m_data.m_ExAttrValue1.ToString();
			if (promotionEquipLevelUp > 1f)
			{
				int num3 = (int)((promotionEquipLevelUp - 1f) * (int)itemData.m_equip.m_data.m_ExAttrValue1);
				if (num3 < itemData.m_equip.m_level)
				{
					num3 = itemData.m_equip.m_level;
				}
				m_attrGrowth.gameObject.SetActive(true);
				m_attrGrowth.text = "+" + num3;
			}
			else
			{
				m_attrGrowth.gameObject.SetActive(false);
			}
			num += promotionEquipLevelUp * (int)itemData.m_equip.m_data.m_ExAttrValue1 * attrEnumData2.m_FightValueParam;
		}
		else
		{
			m_attrDes1.gameObject.SetActive(false);
			m_attrValue1.gameObject.SetActive(false);
			m_attrGrowth.gameObject.SetActive(false);
		}
		// Each of the three enchant blocks follows the same pattern. They differ in the attribute
		// type, the level index (0, 1 or 2) and which m_PropertyPromotion field they scale by (3,
		// 4 or 5).
		AttrEnumData attrEnumData3 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_EnchantAttrType1);
		if (attrEnumData3 != null)
		{
			m_EnchantObj0.SetActive(true);
			m_EnchantDes0.gameObject.SetActive(true);
			m_EnchantValue0.gameObject.SetActive(true);
			m_EnchantLevel0.gameObject.SetActive(true);
			m_EnchantGreyDes0.gameObject.SetActive(true);
			m_EnchantGreyValue0.gameObject.SetActive(true);
			m_EnchantDes0.text = Global.GetString(attrEnumData3.m_EnumExplain);
			m_EnchantGreyDes0.text = Global.GetString(attrEnumData3.m_EnumExplain);
			// At level 0, only the grey description and the grey placeholder text from Start stay
			// visible. A positive level hides them and shows the live value and level instead.
			if (itemData.m_equip.m_EnchantLevel[0] > 0)
			{
				m_EnchantGreyDes0.gameObject.SetActive(false);
				m_EnchantGreyValue0.gameObject.SetActive(false);
				int num4 = 0;
				EquipEnchantData equipEnchantData = null;
				int num5 = 0;
				// The level cap is 6 for gold quality and 5 for every other quality; the enchant
				// table is only looked up at or below it.
				num5 = ((itemData.m_data.m_Quality != ITEM_QUALITY.ITEM_QUALITY_GOLD) ? 5 : 6);
				if (itemData.m_equip.m_EnchantLevel[0] <= num5)
				{
					equipEnchantData = DataTables.GetEquipEnchantData(itemData.m_equip.m_EnchantLevel[0]);
				}
				// The shown value is the promotion factor times the enchant attribute value,
				// truncated. A factor of 1.5 on a value of 40 shows "60" and "Lv" plus the level.
				num4 += (int)(equipEnchantData.m_PropertyPromotion3 * (int)itemData.m_equip.m_data.m_EnchantAttrValue1);
				m_EnchantValue0.text = num4.ToString();
				m_EnchantLevel0.text = "Lv" + itemData.m_equip.m_EnchantLevel[0];
				num += equipEnchantData.m_PropertyPromotion3 * (int)itemData.m_equip.m_data.m_EnchantAttrValue1 * attrEnumData3.m_FightValueParam;
			}
			else
			{
				m_EnchantDes0.gameObject.SetActive(false);
				m_EnchantValue0.gameObject.SetActive(false);
				m_EnchantLevel0.gameObject.SetActive(false);
			}
		}
		else
		{
			m_EnchantObj0.SetActive(false);
		}
		AttrEnumData attrEnumData4 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_EnchantAttrType2);
		if (attrEnumData4 != null)
		{
			m_EnchanObj1.SetActive(true);
			m_EnchantDes1.gameObject.SetActive(true);
			m_EnchantValue1.gameObject.SetActive(true);
			m_EnchantLevel1.gameObject.SetActive(true);
			m_EnchantGreyDes1.gameObject.SetActive(true);
			m_EnchantGreyValue1.gameObject.SetActive(true);
			m_EnchantDes1.text = Global.GetString(attrEnumData4.m_EnumExplain);
			m_EnchantGreyDes1.text = Global.GetString(attrEnumData4.m_EnumExplain);
			if (itemData.m_equip.m_EnchantLevel[1] > 0)
			{
				m_EnchantGreyDes1.gameObject.SetActive(false);
				m_EnchantGreyValue1.gameObject.SetActive(false);
				int num6 = 0;
				EquipEnchantData equipEnchantData2 = null;
				int num7 = 0;
				num7 = ((itemData.m_data.m_Quality != ITEM_QUALITY.ITEM_QUALITY_GOLD) ? 5 : 6);
				if (itemData.m_equip.m_EnchantLevel[1] <= num7)
				{
					equipEnchantData2 = DataTables.GetEquipEnchantData(itemData.m_equip.m_EnchantLevel[1]);
				}
				num6 += (int)(equipEnchantData2.m_PropertyPromotion4 * (int)itemData.m_equip.m_data.m_EnchantAttrValue2);
				m_EnchantValue1.text = num6.ToString();
				m_EnchantLevel1.text = "Lv" + itemData.m_equip.m_EnchantLevel[1];
				num += equipEnchantData2.m_PropertyPromotion4 * (int)itemData.m_equip.m_data.m_EnchantAttrValue2 * attrEnumData4.m_FightValueParam;
			}
			else
			{
				m_EnchantDes1.gameObject.SetActive(false);
				m_EnchantValue1.gameObject.SetActive(false);
				m_EnchantLevel1.gameObject.SetActive(false);
			}
		}
		else
		{
			m_EnchanObj1.SetActive(false);
		}
		AttrEnumData attrEnumData5 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_EnchantAttrType3);
		if (attrEnumData5 != null)
		{
			m_EnchanObj2.SetActive(true);
			m_EnchantDes2.gameObject.SetActive(true);
			m_EnchantValue2.gameObject.SetActive(true);
			m_EnchantLevel2.gameObject.SetActive(true);
			m_EnchantGreyDes2.gameObject.SetActive(true);
			m_EnchantGreyValue2.gameObject.SetActive(true);
			m_EnchantDes2.text = Global.GetString(attrEnumData5.m_EnumExplain);
			m_EnchantGreyDes2.text = Global.GetString(attrEnumData5.m_EnumExplain);
			if (itemData.m_equip.m_EnchantLevel[2] > 0)
			{
				m_EnchantGreyDes2.gameObject.SetActive(false);
				m_EnchantGreyValue2.gameObject.SetActive(false);
				int num8 = 0;
				EquipEnchantData equipEnchantData3 = null;
				int num9 = 0;
				num9 = ((itemData.m_data.m_Quality != ITEM_QUALITY.ITEM_QUALITY_GOLD) ? 5 : 6);
				if (itemData.m_equip.m_EnchantLevel[2] <= num9)
				{
					equipEnchantData3 = DataTables.GetEquipEnchantData(itemData.m_equip.m_EnchantLevel[2]);
				}
				num8 += (int)(equipEnchantData3.m_PropertyPromotion5 * (int)itemData.m_equip.m_data.m_EnchantAttrValue3);
				m_EnchantValue2.text = num8.ToString();
				m_EnchantLevel2.text = "Lv" + itemData.m_equip.m_EnchantLevel[2];
				num += equipEnchantData3.m_PropertyPromotion5 * (int)itemData.m_equip.m_data.m_EnchantAttrValue3 * attrEnumData5.m_FightValueParam;
			}
			else
			{
				m_EnchantDes2.gameObject.SetActive(false);
				m_EnchantValue2.gameObject.SetActive(false);
				m_EnchantLevel2.gameObject.SetActive(false);
			}
		}
		else
		{
			m_EnchanObj2.SetActive(false);
		}
		// Each gem adds both of its table attributes, AttNum times that attribute's fight
		// parameter; IDs with no gem entry, or attributes with no enum entry, add nothing.
		for (int i = 0; i < itemData.m_equip.m_nGemTableID.Count; i++)
		{
			GemData gemData = DataTables.GetGemData(itemData.m_equip.m_nGemTableID[i]);
			if (gemData != null)
			{
				AttrEnumData attrEnumData6 = DataTables.GetAttrEnumData(gemData.AttIndex1);
				if (attrEnumData6 != null)
				{
					num += (float)gemData.AttNum1 * attrEnumData6.m_FightValueParam;
				}
				AttrEnumData attrEnumData7 = DataTables.GetAttrEnumData(gemData.AttIndex2);
				if (attrEnumData7 != null)
				{
					num += (float)gemData.AttNum2 * attrEnumData7.m_FightValueParam;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Picks a star layout from how many of the three enchant levels are positive. m_Star13 is used
	/// for one or three stars and m_Star2 for two. Both groups are hidden first, so zero positive
	/// levels shows no stars.
	/// </summary>
	private void CheckStartNum(int m_nEnchantLevel1, int m_nEnchantLevel2, int m_nEnchantLevel3)
	{
		m_Star2.SetActive(false);
		m_Star13.SetActive(false);
		int num = 0;
		if (m_nEnchantLevel1 > 0)
		{
			num++;
		}
		if (m_nEnchantLevel2 > 0)
		{
			num++;
		}
		if (m_nEnchantLevel3 > 0)
		{
			num++;
		}
		switch (num)
		{
		case 0:
			break;
		// With a single enchanted slot, only the middle star of the three-star group is shown,
		// whichever of the three levels it came from.
		case 1:
			m_Star13.SetActive(true);
			m_StarList13[0].gameObject.SetActive(false);
			m_StarList13[1].gameObject.SetActive(true);
			m_StarList13[2].gameObject.SetActive(false);
			if (m_nEnchantLevel1 > 0)
			{
				m_StarList13[1].spriteName = UIGlobal.StarLevel(m_nEnchantLevel1);
			}
			if (m_nEnchantLevel2 > 0)
			{
				m_StarList13[1].spriteName = UIGlobal.StarLevel(m_nEnchantLevel2);
			}
			if (m_nEnchantLevel3 > 0)
			{
				m_StarList13[1].spriteName = UIGlobal.StarLevel(m_nEnchantLevel3);
			}
			break;
		// Stars fill in order and skip the zero levels. Levels (0, 4, 2) put StarLevel(4) in star
		// 0 and StarLevel(2) in star 1.
		case 2:
		{
			m_Star2.SetActive(true);
			int num2 = 0;
			if (m_nEnchantLevel1 > 0)
			{
				m_StarList2[num2].spriteName = UIGlobal.StarLevel(m_nEnchantLevel1);
				num2++;
			}
			if (m_nEnchantLevel2 > 0)
			{
				m_StarList2[num2].spriteName = UIGlobal.StarLevel(m_nEnchantLevel2);
				num2++;
			}
			if (m_nEnchantLevel3 > 0)
			{
				m_StarList2[num2].spriteName = UIGlobal.StarLevel(m_nEnchantLevel3);
			}
			break;
		}
		// All three stars are turned on, and each one takes the level in its own position.
		case 3:
			m_Star13.SetActive(true);
			for (int i = 0; i < m_StarList13.Count; i++)
			{
				m_StarList13[i].gameObject.SetActive(true);
			}
			if (m_nEnchantLevel1 > 0)
			{
				m_StarList13[0].spriteName = UIGlobal.StarLevel(m_nEnchantLevel1);
			}
			if (m_nEnchantLevel2 > 0)
			{
				m_StarList13[1].spriteName = UIGlobal.StarLevel(m_nEnchantLevel2);
			}
			if (m_nEnchantLevel3 > 0)
			{
				m_StarList13[2].spriteName = UIGlobal.StarLevel(m_nEnchantLevel3);
			}
			break;
		}
	}

	/// <summary>
	/// Shows the suit panel only for a positive suit ID with a table entry. If the suit ID is
	/// positive but has no table entry, the method returns with the panel visible and its labels
	/// left as they were. The current piece count is always written as 1.
	/// </summary>
	private void RefreshSuit()
	{
		if (m_chatEquipInfo == null)
		{
			return;
		}
		if ((int)m_chatEquipInfo.m_equip.m_data.m_SuitID > 0)
		{
			m_SuitObj.SetActive(true);
		}
		else
		{
			m_SuitObj.SetActive(false);
			return;
		}
		SuitData suitData = DataTables.GetSuitData((int)m_chatEquipInfo.m_equip.m_data.m_SuitID);
		if (suitData == null)
		{
			return;
		}
		m_SuitName.text = Global.GetString(suitData.m_SuitName);
		m_CurrentNum.text = "1";
		m_TotalNum.text = suitData.m_ComSetNumber.ToString();
		// The loop runs over the UI labels, so suitData.m_EquipID must have at least as many
		// entries as m_SuitSingleName.
		for (int i = 0; i < m_SuitSingleName.Count; i++)
		{
			// Each entry is a '*'-separated list of item IDs. The first ID supplies the displayed
			// name, and entries with fewer than three parts hide their label.
			string[] array = suitData.m_EquipID[i].Split('*');
			if (array == null || array.Length < 3)
			{
				m_SuitSingleName[i].gameObject.SetActive(false);
				continue;
			}
			ItemData itemData = DataTables.GetItemData(int.Parse(array[0]));
			if (itemData != null)
			{
				m_SuitSingleName[i].text = Global.GetString(itemData.m_Name);
				m_SuitSingleName[i].gameObject.SetActive(true);
			}
			else
			{
				m_SuitSingleName[i].gameObject.SetActive(false);
			}
			// Only lists of exactly three or six IDs are recoloured. For example, "1001*1002*1003"
			// with a table ID of 1002 takes the item's quality colour; otherwise the label turns
			// white.
			if (array.Length == 3)
			{
				if (m_chatEquipInfo.m_tableID == int.Parse(array[0]) || m_chatEquipInfo.m_tableID == int.Parse(array[1]) || m_chatEquipInfo.m_tableID == int.Parse(array[2]))
				{
					m_SuitSingleName[i].color = UIGlobal.colorOfQuality(m_chatEquipInfo.m_data.m_Quality);
				}
				else
				{
					m_SuitSingleName[i].color = UIGlobal.colorOfQuality(ITEM_QUALITY.ITEM_QUALITY_WHITE);
				}
			}
			else if (array.Length == 6)
			{
				if (m_chatEquipInfo.m_tableID == int.Parse(array[0]) || m_chatEquipInfo.m_tableID == int.Parse(array[1]) || m_chatEquipInfo.m_tableID == int.Parse(array[2]) || m_chatEquipInfo.m_tableID == int.Parse(array[3]) || m_chatEquipInfo.m_tableID == int.Parse(array[4]) || m_chatEquipInfo.m_tableID == int.Parse(array[5]))
				{
					m_SuitSingleName[i].color = UIGlobal.colorOfQuality(m_chatEquipInfo.m_data.m_Quality);
				}
				else
				{
					m_SuitSingleName[i].color = UIGlobal.colorOfQuality(ITEM_QUALITY.ITEM_QUALITY_WHITE);
				}
			}
		}
		// The three suit bonus rows are percentage bonuses; a row is hidden when its attribute
		// type has no table entry.
		AttrEnumData attrEnumData = DataTables.GetAttrEnumData(suitData.m_SetAttrType1);
		if (attrEnumData != null)
		{
			m_AddAttrObj0.SetActive(true);
			m_AddAttrDes0.text = Global.GetString(attrEnumData.m_EnumExplain);
			m_AddAttrValue0.text = "+" + suitData.m_Value1 + "%";
		}
		else
		{
			m_AddAttrObj0.SetActive(false);
		}
		AttrEnumData attrEnumData2 = DataTables.GetAttrEnumData(suitData.m_SetAttrType2);
		if (attrEnumData2 != null)
		{
			m_AddAttrObj1.SetActive(true);
			m_AddAttrDes1.text = Global.GetString(attrEnumData2.m_EnumExplain);
			m_AddAttrValue1.text = "+" + suitData.m_Value2 + "%";
		}
		else
		{
			m_AddAttrObj1.SetActive(false);
		}
		AttrEnumData attrEnumData3 = DataTables.GetAttrEnumData(suitData.m_SetAttrType3);
		if (attrEnumData3 != null)
		{
			m_AddAttrObj2.SetActive(true);
			m_AddAttrDes2.text = Global.GetString(attrEnumData3.m_EnumExplain);
			m_AddAttrValue2.text = "+" + suitData.m_Value3 + "%";
		}
		else
		{
			m_AddAttrObj2.SetActive(false);
		}
	}

	// The number of gems set in the equipment: two of them are laid out in slots 1 and 2.
	private int GemCount()
	{
		int num = 0;
		for (int i = 0; i < m_chatEquipInfo.m_equip.m_nGemTableID.Count; i++)
		{
			if (m_chatEquipInfo.m_equip.m_nGemTableID[i] > 0)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Shows the set gems' icons. When exactly two gems are set, they are packed into slots 1 and
	/// 2, and slot 0 stays hidden. Otherwise slot k mirrors gem k and empty IDs hide their slot.
	/// m_BaoshiList needs at least as many slots as there are gem IDs.
	/// </summary>
	private void RefreshGem()
	{
		int num = GemCount();
		// Example: gem IDs {11, 0, 12} hide slots 0 to 2, then show gem 11 in slot 1 and gem 12 in
		// slot 2.
		if (num == 2)
		{
			for (int n = 0; n < m_chatEquipInfo.m_equip.m_nGemTableID.Count; n++)
			{
				m_BaoshiList[n].transform.parent.gameObject.SetActive(false);
			}
			int num2 = 1;
			for (int j = 0; j < m_chatEquipInfo.m_equip.m_nGemTableID.Count; j++)
			{
				if (m_chatEquipInfo.m_equip.m_nGemTableID[j] > 0)
				{
					m_BaoshiList[num2].transform.parent.gameObject.SetActive(true);
					ItemData itemData = DataTables.GetItemData(m_chatEquipInfo.m_equip.m_nGemTableID[j]);
					ABLoader.setItemIcon(m_BaoshiList[num2], itemData.m_Icon);
					num2++;
				}
			}
			return;
		}
		for (int k = 0; k < m_chatEquipInfo.m_equip.m_nGemTableID.Count; k++)
		{
			if (m_chatEquipInfo.m_equip.m_nGemTableID[k] > 0)
			{
				m_BaoshiList[k].transform.parent.gameObject.SetActive(true);
				ItemData itemData2 = DataTables.GetItemData(m_chatEquipInfo.m_equip.m_nGemTableID[k]);
				ABLoader.setItemIcon(m_BaoshiList[k], itemData2.m_Icon);
			}
			else
			{
				m_BaoshiList[k].transform.parent.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// NGUI press handler: the bool is true on press-down, which shows the pressed gem's tooltip,
	/// and false on release, which closes it.
	/// </summary>
	private void Press(GameObject obj, bool IsOver)
	{
		// A pressed object that matches no slot leaves the index at 0.
		int num = 0;
		for (int i = 0; i < m_BaoshiList.Count; i++)
		{
			if (obj == m_BaoshiList[i].transform.parent.gameObject)
			{
				num = i;
				break;
			}
		}
		if (IsOver)
		{
			int gemIndex = num;
			if (GemCount() == 2)
			{
				// Two gems are shown in slots 1 and 2, so map the slot back to its gem.
				int slot = 1;
				// With gem IDs {11, 0, 12}, pressing slot 2 ends on gemIndex 2, which is gem 12.
				for (int j = 0; j < m_chatEquipInfo.m_equip.m_nGemTableID.Count; j++)
				{
					if (m_chatEquipInfo.m_equip.m_nGemTableID[j] > 0)
					{
						if (slot == num)
						{
							gemIndex = j;
						}
						slot++;
					}
				}
			}
			// The tooltip is only shown when the gem ID has an item table entry.
			ItemData itemData = DataTables.GetItemData(m_chatEquipInfo.m_equip.m_nGemTableID[gemIndex]);
			if (itemData != null)
			{
				ItemToolTips.Active.ShowTips(obj, itemData);
			}
		}
		else
		{
			ItemToolTips.Active.Close();
		}
	}
}
