/*
 * Drives a Unity/NGUI panel for enchanting one equipment item: it shows the item, its up to three
 * enchant attributes, and a scrollable list of bag items that can be fed to one chosen attribute
 * as enchant experience. ShowEquipEnchant loads or reactivates one shared Instance, assigns the
 * item and runs the refresh methods in a set order. Pressing or holding a material cell adds units
 * and the reduce button removes them; each change updates the added-exp label, the parallel
 * selection lists, the previewed level, the progress bars and the gold and diamond costs. Much of
 * this state lives in label text that later steps parse back with int.Parse, so those labels must
 * always hold integers. The enchant buttons send packets, and EquipEnchantSuccess and
 * AllEquipRefresh rebuild the preview from the item's stored enchant data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component on the root of the loaded enchant prefab; the static entry points reach the panel only
/// through the static Instance field, so every refresh reads and writes that one object.
/// </summary>
public class NewEquipEnchant : MonoBehaviour
{
	// Define Instance
	public static NewEquipEnchant Instance;

	// ------------------public-----------------------
	public ClientDefine.S_Item m_Item;
	/// <summary>
	/// Button objects wired in Start: m_Close hides the panel, m_Enchant sends the packet for the
	/// selected attribute with the chosen materials, and m_EnchantAll opens a confirmation box for
	/// enchanting with diamonds.
	/// </summary>
	public GameObject m_Close;
	public GameObject m_Enchant;
	public GameObject m_EnchantAll;
	/// <summary>
	/// Container for the enchant-all button, shown in ShowEquipEnchant only when the player's VIP
	/// level reaches the game's configured threshold.
	/// </summary>
	public GameObject m_AllEnchantObj;
	public UILabel m_Title;
	public UILabel m_EnchantingLabel;
	public UILabel m_AllEnchant;
	public UILabel m_PromptLabel;
	public UILabel m_Fighting;
	//获取装备的信息
	//--------------------------------------
	public GameObject m_EnchantItem;
	public UILabel m_EnchantItemName;
	public UILabel m_EnchantItemFightValue;
	public UISprite m_BackColor;
	public UITexture m_ItemIcon;
	public UISprite m_ItemFrame;
	/// <summary>
	/// m_TwoStar is filled when exactly two enchant slots have a level; m_OneAndThree is used for
	/// one slot, lighting its middle sprite, or for three slots, lighting all three.
	/// </summary>
	public List<UISprite> m_TwoStar = new List<UISprite>();
	public List<UISprite> m_OneAndThree = new List<UISprite>();
	public GameObject m_Star2;
	public GameObject m_Star3;

	//显示台下面的要附魔属性
	//--------------------------------------
	public UILabel m_CurrentAttrDes;
	/// <summary>
	/// Bonus labels for the selected attribute: the current one comes from its stored level and the
	/// increase one from the next level's table row.
	/// </summary>
	public UILabel m_CurrenrAttrNum;
	public UILabel m_IncreaseAttrDes;
	public UILabel m_IncreatrAttrNum;
	/// <summary>
	/// Running total of enchant exp from all selected materials, kept as text; AddItemAndrefresh,
	/// ItemClick and ReduceClick change it, and the cost and progress methods parse it, so it must
	/// be reset to "0" whenever selections are cleared.
	/// </summary>
	public UILabel m_IncreaseExp;
	/// <summary>
	/// Previewed enchant level of the selected attribute as text; Press, addItem, ItemClick and
	/// RefreshProgressBar parse it to test the level cap.
	/// </summary>
	public UILabel m_Level;
	public UIProgressBar m_Progressbar;
	public UIProgressBar m_ProgressbarTop;
	/// <summary>
	/// m_CurrentEnchantExp and m_TotalEnchantExp hold absolute exp totals; the two View labels hold
	/// the same values measured from the start of the current level, which is what the progress bar
	/// shows.
	/// </summary>
	public UILabel m_CurrentEnchantExp;
	public UILabel m_TotalEnchantExp;
	public UILabel m_ViewCurrentEnchantExp;
	public UILabel m_ViewTotalEnchantExp;
	/// <summary>
	/// Selected enchant slot, 0 to 2; it picks the row in m_EnchantAttr and the column in each
	/// table row's m_Exp, m_Gold and m_PropertyPromotion arrays.
	/// </summary>
	private int m_currentIndex;
	/// <summary>
	/// One entry per enchant slot, in slot order; RefreshButtonInfo indexes 0 to 2, so the
	/// inspector must fill at least three.
	/// </summary>
	public List<EnchantAttr> m_EnchantAttr = new List<EnchantAttr> ();
	[System.Serializable]
	public class EnchantAttr
	{
		public GameObject m_MainObj;
		public UILabel m_AttrDes;
		public UILabel m_AttrNum;
		public UILabel m_Level;
		/// <summary>
		/// Shown only on the row whose index equals m_currentIndex.
		/// </summary>
		public GameObject m_HightLight;
	}
	//扫光效果
	//-------------------------------------
	public TweenColor m_TweenCLevel;
	public TweenColor m_TweenCDes;
	public TweenColor m_TweenCProgress;

	//ScrollView
	//-------------------------------------
	public TGScrollView m_ScrollView;
	public TGGrid m_Grid;
	/// <summary>
	/// Cell prefab, loaded from Resources on the first RefreshScroll and reused after that.
	/// </summary>
	private GameObject m_Prefab;
	//扩展到新的物品界面
	//-------------------------------------
	List<ClientDefine.S_Item> m_ItemList = new List<ClientDefine.S_Item>();
	List<GameObject> m_ItemObj = new List<GameObject>();
	/// <summary>
	/// moveItor is the pending one-second long-press check and curtouch is the touch captured when
	/// it started; i_addItem is the repeating add coroutine that runs after the hold is confirmed.
	/// </summary>
	private IEnumerator moveItor;
	private UICamera.MouseOrTouch curtouch;
	private IEnumerator i_addItem;
	List<GameObject> m_ReduceObj = new List<GameObject>();
	/// <summary>
	/// Stored level of the selected slot, captured in RefreshCurrentEnchantAttr before any
	/// materials are added.
	/// </summary>
	[HideInInspector]
	public int m_beforeLevel;
	/// <summary>
	/// Previewed level computed by ClickRefreshProgressBar from stored plus added exp.
	/// </summary>
	[HideInInspector]
	public int m_CurrentLevel;

	/// <summary>
	/// Base enchant value of the selected slot, set by SetCurrIndexAttrValue.
	/// </summary>
	[HideInInspector]
	public int m_AttrEnumValue;

	//消耗金币
	//-------------------------------------
	public UILabel m_CostGold;
	public UILabel m_CostDimond;
	/// <summary>
	/// Repeating reduce coroutine started while the reduce button is held.
	/// </summary>
	private IEnumerator m_ReduceCor;

	//增加全部选择附魔物品
	//-------------------------------------
	List<ClientDefine.S_Item> m_AllSelectItem = new List<ClientDefine.S_Item>();
	List<int> m_AllSelectNum = new List<int>();
	/// <summary>
	/// Enchant level cap: most methods set it to 6 for quality 6 items and 5 otherwise just before
	/// using it, and RefreshButtonInfo sets it back to 5 at the end of its quality 5/6 branch.
	/// </summary>
	int EquipEnchantLevel = 5;

	/// <summary>
	/// Step counters for the hold-to-repeat timing: each repeat increases them and a larger value
	/// picks a shorter delay before the next repeat. IsAnimate is set back to 0.5 at the start of
	/// each add hold.
	/// </summary>
	float IsAnimate = 0.5f;
	float IsReduceAnimate = 0.5f;
	/// <summary>
	/// Wires the three buttons and sets the localized captions. Unity runs Start on the first frame
	/// after the prefab is instantiated, so on the first show the refresh calls in ShowEquipEnchant
	/// run before these handlers exist.
	/// </summary>
	void Start ()
	{
		UIEventListener.Get (m_Close).onClick = Close;
		UIEventListener.Get (m_Enchant).onClick = EnchantBtn;
		UIEventListener.Get (m_EnchantAll).onClick = EnchantAllBtn;
		m_Title.text = Global.GetErrorString ("3000076");
		m_EnchantingLabel.text = Global.GetErrorString ("3000076");
		m_AllEnchant.text = Global.GetErrorString ("28005");
		m_PromptLabel.text = Global.GetErrorString ("28004");
		m_Fighting.text = Global.GetErrorString ("hero_power") + ":";

	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Entry point for opening the panel on an item. After the panel is ready, the same sequence of
	/// refreshes runs on every call, so reopening on another item fully rebuilds the display.
	/// </summary>
	public static void ShowEquipEnchant (ClientDefine.S_Item item)
	{
		// First use loads the prefab from Resources and instantiates it far from the origin; later
		// calls only reactivate the existing object.
		if (Instance == null) {
			GameObject tmpObj = (GameObject)Resources.Load ("UI/UIRoot/UI Root Equip Enchant"); 
			GameObject o = Instantiate (tmpObj, Vector3.one * 2500, Quaternion.identity) as GameObject; 
			if (o != null) {
				Instance = o.GetComponent<NewEquipEnchant> ();  
			}
		} else {
			Instance.gameObject.SetActive (true);
		}
		// A null item keeps whatever item the panel showed last.
		if (item != null) {
			Instance.m_Item = item;
		}
		// Each attribute row's click is bound to RefreshCurrentEnchantAttr, which reads the row
		// index from the object's name.
		for (int i = 0; i < Instance.m_EnchantAttr.Count; i++) {
			UIEventListener.Get (Instance.m_EnchantAttr [i].m_MainObj).onClick = Instance.RefreshCurrentEnchantAttr;
		}
		// The selection is reset to slot 0 and the added exp to "0" before the refreshes below,
		// since they parse m_IncreaseExp.
		Instance.m_currentIndex = 0;
		Instance.m_IncreaseExp.text = "0";
		ClientDefine.S_Player info = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		Instance.m_AllEnchantObj.SetActive (info.m_vip >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AllEnchantVipLevel);
		Instance.RefreshEnchantItem ();
		Instance.RefreshEnchantEquipFightValue ();
		Instance.RefreshButtonInfo ();
		// RefreshCurrentEnchantAttr with null sets m_Level from the stored data without clearing
		// selections; it must run before RefreshProgressBar, which parses m_Level.
		Instance.RefreshCurrentEnchantAttr (null);
		Instance.RefreshProgressBar (Instance.m_Item);
		Instance.RefreshScroll ();
		Instance.RefreshCostGold ();
	}
	/// <summary>
	/// 显示台左边的装备信息
	/// </summary>
	void RefreshEnchantItem ()
	{
		if (Instance.m_Item == null) {
			return;
		}
		m_EnchantItemName.text = Global.GetString (Instance.m_Item.m_data.m_Name);
		m_EnchantItemName.color = Global.colorOfQuality (Instance.m_Item.m_data.m_Quality);
		m_BackColor.spriteName = UIGlobal.BGNameFromQuality (Instance.m_Item.m_data.m_Quality);
		ABLoader.setItemIcon (m_ItemIcon, Instance.m_Item.m_data.m_Icon);
		m_ItemFrame.spriteName = UIGlobal.FrameNameFromQuality (Instance.m_Item.m_data.m_Quality,
			Instance.m_Item.m_data.m_ClassValue1, Instance.m_Item.m_data.m_Type);
		UIGlobal.SetEquipEnchantStart (Instance.m_Item, m_Star2, m_Star3, m_TwoStar, m_OneAndThree);
	}
	/// <summary>
	/// Chooses the star layout from how many of the three enchant levels are above zero; zero
	/// active slots leaves both star groups hidden.
	/// </summary>
	void RefreshEnchantItemStar ()
	{
		if (Instance.m_Item == null) {
			return;
		}
		int count = 0;
		if (Instance.m_Item.m_equip.m_nEnchantLevel1 > 0) {
			count++;
		}
		if (Instance.m_Item.m_equip.m_nEnchantLevel2 > 0) {
			count++;
		}
		if (Instance.m_Item.m_equip.m_nEnchantLevel3 > 0) {
			count++;
		}
		m_Star2.SetActive (false);
		m_Star3.SetActive (false);
		switch (count) {
		// With one active slot, only the middle sprite of the three-star set is shown. The three
		// checks below leave starlevel at the only positive level.
		case 1:
			m_Star3.SetActive (true);
			if (m_OneAndThree.Count < 3) {
				return;
			}
			m_OneAndThree [1].gameObject.SetActive (true);
			m_OneAndThree [0].gameObject.SetActive (false);
			m_OneAndThree [2].gameObject.SetActive (false);
			int starlevel = 0;
			if (Instance.m_Item.m_equip.m_nEnchantLevel1 > 0) {
				starlevel = Instance.m_Item.m_equip.m_nEnchantLevel1;
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel2 > 0) {
				starlevel = Instance.m_Item.m_equip.m_nEnchantLevel2;
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel3 > 0) {
				starlevel = Instance.m_Item.m_equip.m_nEnchantLevel3;
			}
			m_OneAndThree [1].spriteName = UIGlobal.StarLevel (starlevel);
			break;
		// With two active slots, i advances after each positive level, so the two sprites take the
		// active slots' levels in slot order: slots 1 and 3 fill sprites 0 and 1.
		case 2:
			m_Star2.SetActive (true);
			m_TwoStar [0].gameObject.SetActive (true);
			m_TwoStar [1].gameObject.SetActive (true);
			int i = 0;
			if (Instance.m_Item.m_equip.m_nEnchantLevel1 > 0) {
				m_TwoStar [i].spriteName = UIGlobal.StarLevel (Instance.m_Item.m_equip.m_nEnchantLevel1);
				i++;
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel2 > 0) {
				m_TwoStar [i].spriteName = UIGlobal.StarLevel (Instance.m_Item.m_equip.m_nEnchantLevel2);
				i++;
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel3 > 0) {
				m_TwoStar [i].spriteName = UIGlobal.StarLevel (Instance.m_Item.m_equip.m_nEnchantLevel3);
			}
			break;
		// With three active slots, every sprite is shown and sprite n takes slot n's level.
		case 3:
			m_Star3.SetActive (true);
			for (int j = 0; j < m_OneAndThree.Count; j++) {
				m_OneAndThree [j].gameObject.SetActive (true);
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel1 > 0) {
				m_OneAndThree [0].GetComponent<UISprite> ().spriteName = UIGlobal.StarLevel (Instance.m_Item.m_equip.m_nEnchantLevel1);
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel2 > 0) {
				m_OneAndThree [1].GetComponent<UISprite> ().spriteName = UIGlobal.StarLevel (Instance.m_Item.m_equip.m_nEnchantLevel2);
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel3 > 0) {
				m_OneAndThree [2].GetComponent<UISprite> ().spriteName = UIGlobal.StarLevel (Instance.m_Item.m_equip.m_nEnchantLevel3);
			}
			break;
		}
	}
	/// <summary>
	///  显示台装备的tips
	/// </summary>
	public void RefreshEnchantEquipFightValue ()
	{
		if (Instance.m_Item == null) {
			return;
		}
		ClientDefine.S_Item item = Instance.m_Item;
		string itemName = Global.GetString (item.m_data.m_Name);
		// Type 5 items with class value 1 or 2 get a localized suffix appended to the name.
		if (item.m_data.m_Type == 5) { 
			if (item.m_data.m_ClassValue1 == 1) {
				itemName = itemName + Global.GetErrorString ("3000079");
			} else if (item.m_data.m_ClassValue1 == 2) {
				itemName = itemName + Global.GetErrorString ("3000080");
			}
		}
		int nExtLevel = DataTables.GetCostEquipLevelUp (item.m_equip.m_level + 1, item.m_data.m_Quality);
		float fPromotion = DataTables.GetPromotionEquipLevelUp (item.m_equip.m_level, item.m_data.m_Quality);
		float fFactor = 1.0f;
		float fight = 0.0f;
		AttrEnumData attrEnumData = DataTables.GetAttrEnumData ((int)item.m_equip.m_data.m_BaseAttrType);
		if (attrEnumData != null) {
			if (fPromotion > 1.0f) {
				int nValue = (int)((fPromotion - 1.0f) * (int)item.m_equip.m_data.m_BaseAttrValue);
				if (nValue < item.m_equip.m_level) {
					nValue = item.m_equip.m_level;
				}
			}
			// Example: base value 100, promotion 1.2 and param 5 add 600 to fight.
			fight += fPromotion * (int)item.m_equip.m_data.m_BaseAttrValue * attrEnumData.m_FightValueParam;
		}
		AttrEnumData attrEnumData1 = DataTables.GetAttrEnumData ((int)item.m_equip.m_data.m_ExAttrType1);
		if (attrEnumData1 != null) {
			if (fPromotion > 1.0f) {
				int nValue = (int)((fPromotion - 1.0f) * (int)item.m_equip.m_data.m_ExAttrValue1);
				if (nValue < item.m_equip.m_level) {
					nValue = item.m_equip.m_level;
				}
			}
			fight += fPromotion * (int)item.m_equip.m_data.m_ExAttrValue1 * attrEnumData1.m_FightValueParam;
		}
		AttrEnumData attrEnumData2 = DataTables.GetAttrEnumData ((int)item.m_equip.m_data.m_EnchantAttrType1);
		if (attrEnumData2 != null && item.m_equip.m_nEnchantLevel1 > 0) {	
			int nValue = 0;
			EquipEnchantData equipEnchantData = null;
			// Enchant levels above 10 use the level-10 table row.
			if (item.m_equip.m_nEnchantLevel1 <= 10) {
				equipEnchantData = DataTables.GetEquipEnchantData (item.m_equip.m_nEnchantLevel1);
			} else {
				equipEnchantData = DataTables.GetEquipEnchantData (10);
			}
			nValue += (int)(equipEnchantData.m_PropertyPromotion3 * (int)item.m_equip.m_data.m_EnchantAttrValue1);
			fight += equipEnchantData.m_PropertyPromotion3 * (int)item.m_equip.m_data.m_EnchantAttrValue1 * attrEnumData2.m_FightValueParam;
		}
		AttrEnumData attrEnumData3 = DataTables.GetAttrEnumData ((int)item.m_equip.m_data.m_EnchantAttrType2);
		if (attrEnumData3 != null && item.m_equip.m_nEnchantLevel2 > 0) {
			int nValue = 0;
			EquipEnchantData equipEnchantData = null;
			if (item.m_equip.m_nEnchantLevel2 <= 10) {
				equipEnchantData = DataTables.GetEquipEnchantData (item.m_equip.m_nEnchantLevel2);
			} else {
				equipEnchantData = DataTables.GetEquipEnchantData (10);
			}
			nValue += (int)(equipEnchantData.m_PropertyPromotion4 * (int)item.m_equip.m_data.m_EnchantAttrValue2);
			fight += equipEnchantData.m_PropertyPromotion4 * (int)item.m_equip.m_data.m_EnchantAttrValue2 * attrEnumData3.m_FightValueParam;
		}
		AttrEnumData attrEnumData4 = DataTables.GetAttrEnumData ((int)item.m_equip.m_data.m_EnchantAttrType3);
		if (attrEnumData4 != null && item.m_equip.m_nEnchantLevel3 > 0) {
			int nValue = 0;
			EquipEnchantData equipEnchantData = null;
			if (item.m_equip.m_nEnchantLevel3 <= 10) {
				equipEnchantData = DataTables.GetEquipEnchantData (item.m_equip.m_nEnchantLevel3);
			} else {
				equipEnchantData = DataTables.GetEquipEnchantData (10);
			}
			nValue += (int)(equipEnchantData.m_PropertyPromotion5 * (int)item.m_equip.m_data.m_EnchantAttrValue3);
			fight += equipEnchantData.m_PropertyPromotion5 * (int)item.m_equip.m_data.m_EnchantAttrValue3 * attrEnumData4.m_FightValueParam;
		}
		// Each socket's gem table ID is looked up; unknown IDs are skipped.
		for (int i = 0; i < item.m_equip.m_nGemTableID.Count; i++) {
			GemData gemData = DataTables.GetGemData (item.m_equip.m_nGemTableID [i]);
			if (gemData != null) {
				AttrEnumData attrEnumData5 = DataTables.GetAttrEnumData (gemData.AttIndex1);
				if (attrEnumData5 != null) {
					fight += gemData.AttNum1 * attrEnumData5.m_FightValueParam;
				}
				AttrEnumData attrEnumData6 = DataTables.GetAttrEnumData (gemData.AttIndex2);
				if (attrEnumData6 != null) {
					fight += gemData.AttNum2 * attrEnumData6.m_FightValueParam;
				}
			}
		}
		// Example: a total of 655.0 shows as 65, since the division result is truncated toward
		// zero.
		m_EnchantItemFightValue.text = ((int)(fight / 10.0f)).ToString ();
	}

	/// <summary>
	/// 根据装备显示 按钮的信息
	/// </summary>
	void RefreshButtonInfo ()
	{
		if (Instance.m_Item == null) {
			return;
		}
		if (Instance.m_Item.m_data.m_Quality == 3) {
			m_EnchantAttr [0].m_MainObj.SetActive (true);
			AttrEnumData attrEnumData = DataTables.GetAttrEnumData ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType1);
			// The description is written only for a non-negative attribute type; the lookup above
			// it runs either way.
			if ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType1 >= 0) {
				m_EnchantAttr [0].m_AttrDes.text = Global.GetString (attrEnumData.m_EnumExplain);
			}
			// A slot at level zero or below shows "+0".
			if (Instance.m_Item.m_equip.m_nEnchantLevel1 <= 0) {
				m_EnchantAttr [0].m_AttrNum.text = "+" + "0";
				m_EnchantAttr [0].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel1.ToString ();
			} else {
				int num = 0;
				EquipEnchantData enchantdata = null;
				if (Instance.m_Item.m_equip.m_nEnchantLevel1 <= EquipEnchantLevel) {
					enchantdata = DataTables.GetEquipEnchantData (Instance.m_Item.m_equip.m_nEnchantLevel1);
				} else {
					enchantdata = DataTables.GetEquipEnchantData (EquipEnchantLevel);
				}
				num = (int)(enchantdata.m_PropertyPromotion3 * (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue1);
				m_EnchantAttr [0].m_AttrNum.text = "+" + num.ToString ();
				m_EnchantAttr [0].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel1.ToString ();
			}
			m_EnchantAttr [1].m_MainObj.SetActive (false);
			m_EnchantAttr [2].m_MainObj.SetActive (false);
		} else if (Instance.m_Item.m_data.m_Quality == 4) {
			m_EnchantAttr [0].m_MainObj.SetActive (true);
			m_EnchantAttr [1].m_MainObj.SetActive (true);
			m_EnchantAttr [2].m_MainObj.SetActive (false);
			AttrEnumData attrEnumData = DataTables.GetAttrEnumData ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType1);
			if ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType1 >= 0) {
				m_EnchantAttr [0].m_AttrDes.text = Global.GetString (attrEnumData.m_EnumExplain);
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel1 <= 0) {
				m_EnchantAttr [0].m_AttrNum.text = "+" + "0";
				m_EnchantAttr [0].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel1.ToString ();
			} else {
				int num = 0;
				EquipEnchantData enchantdata = null;
				if (Instance.m_Item.m_equip.m_nEnchantLevel1 <= EquipEnchantLevel) {
					enchantdata = DataTables.GetEquipEnchantData (Instance.m_Item.m_equip.m_nEnchantLevel1);
				} else {
					enchantdata = DataTables.GetEquipEnchantData (EquipEnchantLevel);
				}
				num = (int)(enchantdata.m_PropertyPromotion3 * (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue1);
				m_EnchantAttr [0].m_AttrNum.text = "+" + num.ToString ();
				m_EnchantAttr [0].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel1.ToString ();
			}
			AttrEnumData attrEnumData1 = DataTables.GetAttrEnumData ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType2);
			if ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType2 >= 0) {
				m_EnchantAttr [1].m_AttrDes.text = Global.GetString (attrEnumData1.m_EnumExplain);
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel2 <= 0) {
				m_EnchantAttr [1].m_AttrNum.text = "+" + "0";
				m_EnchantAttr [1].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel2.ToString ();
			} else {
				int num = 0;
				EquipEnchantData enchantdata = null;
				if (Instance.m_Item.m_equip.m_nEnchantLevel2 <= EquipEnchantLevel) {
					enchantdata = DataTables.GetEquipEnchantData (Instance.m_Item.m_equip.m_nEnchantLevel2);
				} else {
					enchantdata = DataTables.GetEquipEnchantData (EquipEnchantLevel);
				}
				num = (int)(enchantdata.m_PropertyPromotion4 * (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue2);
				m_EnchantAttr [1].m_AttrNum.text = "+" + num.ToString ();
				m_EnchantAttr [1].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel2.ToString ();
			}
		} else if (Instance.m_Item.m_data.m_Quality == 5 || Instance.m_Item.m_data.m_Quality == 6) {
			m_EnchantAttr [0].m_MainObj.SetActive (true);
			m_EnchantAttr [1].m_MainObj.SetActive (true);
			m_EnchantAttr [2].m_MainObj.SetActive (true);
			if (Instance.m_Item.m_data.m_Quality == 6) {
				EquipEnchantLevel = 6;
			} else {
				EquipEnchantLevel = 5;
			}
			AttrEnumData attrEnumData = DataTables.GetAttrEnumData ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType1);
			if ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType1 >= 0) {
				m_EnchantAttr [0].m_AttrDes.text = Global.GetString (attrEnumData.m_EnumExplain);
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel1 <= 0) {
				m_EnchantAttr [0].m_AttrNum.text = "+" + "0";
				m_EnchantAttr [0].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel1.ToString ();
			} else {
				int num = 0;
				EquipEnchantData enchantdata = null;
				if (Instance.m_Item.m_equip.m_nEnchantLevel1 <= EquipEnchantLevel) {
					enchantdata = DataTables.GetEquipEnchantData (Instance.m_Item.m_equip.m_nEnchantLevel1);
				} else {
					enchantdata = DataTables.GetEquipEnchantData (EquipEnchantLevel);
				}
				num = (int)(enchantdata.m_PropertyPromotion3 * (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue1);
				m_EnchantAttr [0].m_AttrNum.text = "+" + num.ToString ();
				m_EnchantAttr [0].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel1.ToString ();
			}
			AttrEnumData attrEnumData1 = DataTables.GetAttrEnumData ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType2);
			if ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType2 >= 0) {
				m_EnchantAttr [1].m_AttrDes.text = Global.GetString (attrEnumData1.m_EnumExplain);
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel2 <= 0) {
				m_EnchantAttr [1].m_AttrNum.text = "+" + "0";
				m_EnchantAttr [1].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel2.ToString ();
			} else {
				int num = 0;
				EquipEnchantData enchantdata = null;
				if (Instance.m_Item.m_equip.m_nEnchantLevel2 <= EquipEnchantLevel) {
					enchantdata = DataTables.GetEquipEnchantData (Instance.m_Item.m_equip.m_nEnchantLevel2);
				} else {
					enchantdata = DataTables.GetEquipEnchantData (EquipEnchantLevel);
				}
				num = (int)(enchantdata.m_PropertyPromotion4 * (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue2);
				m_EnchantAttr [1].m_AttrNum.text = "+" + num.ToString ();
				m_EnchantAttr [1].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel2.ToString ();
			}
			AttrEnumData attrEnumData2 = DataTables.GetAttrEnumData ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType3);
			if ((int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType3 >= 0) {
				m_EnchantAttr [2].m_AttrDes.text = Global.GetString (attrEnumData2.m_EnumExplain);
			}
			if (Instance.m_Item.m_equip.m_nEnchantLevel3 <= 0) {
				m_EnchantAttr [2].m_AttrNum.text = "+" + "0";
				m_EnchantAttr [2].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel3.ToString ();
			} else {
				int num = 0;
				EquipEnchantData enchantdata = null;
				if (Instance.m_Item.m_equip.m_nEnchantLevel3 <= EquipEnchantLevel) {
					enchantdata = DataTables.GetEquipEnchantData (Instance.m_Item.m_equip.m_nEnchantLevel3);
				} else {
					enchantdata = DataTables.GetEquipEnchantData (EquipEnchantLevel);
				}
				num = (int)(enchantdata.m_PropertyPromotion5 * (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue3);
				m_EnchantAttr [2].m_AttrNum.text = "+" + num.ToString ();
				m_EnchantAttr [2].m_Level.text = Instance.m_Item.m_equip.m_nEnchantLevel3.ToString ();
			}
			EquipEnchantLevel = 5;
		}
	}

	/// <summary>
	/// 当前点击的按钮的信息
	/// </summary>
	void RefreshCurrentEnchantAttr (GameObject m_Click)
	{
		int i = 0;
		if (m_Click != null) {
			i = int.Parse (m_Click.name.Replace ("Type", string.Empty));
			m_currentIndex = i;
		}
		// Highlights only the selected row; this runs even when there is no item.
		for (int j = 0; j < m_EnchantAttr.Count; j++) {
			if (m_currentIndex == j) {
				m_EnchantAttr [j].m_HightLight.SetActive (true);
			} else {
				m_EnchantAttr [j].m_HightLight.SetActive (false);
			}
		}

		if (Instance.m_Item == null) {
			return;
		}
		// Shows the stored level and records it in m_beforeLevel, which drops any previewed level
		// from selected materials.
		m_Level.text = Instance.m_Item.m_equip.m_EnchantLevel [m_currentIndex].ToString ();
		m_beforeLevel = Instance.m_Item.m_equip.m_EnchantLevel [m_currentIndex];
		// Only the pass where j equals the selected slot does any work; the loop bound comes from
		// the item's m_EnchantExp list.
		for (int j = 0; j < Instance.m_Item.m_equip.m_EnchantExp.Count; j++) {
			if (j == m_currentIndex) {
				int attrtype = 0;
				int attrvalue = 0;
				switch (j) {
				case 0:
					attrtype = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType1;
					attrvalue = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue1;
					break;
				case 1:
					attrtype = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType2;
					attrvalue = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue2;
					break;
				case 2:
					attrtype = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType3;
					attrvalue = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue3;
					break;
				}	
				AttrEnumData attrEnumData = DataTables.GetAttrEnumData (attrtype);
				if (attrEnumData != null) {
					m_CurrentAttrDes.text = Global.GetString (attrEnumData.m_EnumExplain);
					m_IncreaseAttrDes.text = Global.GetString (attrEnumData.m_EnumExplain);
				}
				// At level zero the current bonus is "+0" and the next bonus uses row 1; for
				// example, promotion 0.2 and base 50 show "+10".
				if (Instance.m_Item.m_equip.m_EnchantLevel [j] <= 0) {
					m_CurrenrAttrNum.text = "+" + "0";
					int num1 = 0;
					EquipEnchantData getdata1 = null;
					if (Instance.m_Item.m_data.m_Quality == 6) {
						EquipEnchantLevel = 6;
					} else {
						EquipEnchantLevel = 5;
					}
					if (Instance.m_Item.m_equip.m_EnchantLevel [j] < EquipEnchantLevel) {
						getdata1 = DataTables.GetEquipEnchantData (Instance.m_Item.m_equip.m_EnchantLevel [j] + 1);
					} else {
						getdata1 = DataTables.GetEquipEnchantData (EquipEnchantLevel);
					}
					float promotion1 = getdata1.m_PropertyPromotion [j];
					num1 = (int)(promotion1 * attrvalue);
					m_IncreatrAttrNum.text = "+" + num1.ToString ();
				} else {
					int num = 0;
					EquipEnchantData getdata = null;
					if (Instance.m_Item.m_data.m_Quality == 6) {
						EquipEnchantLevel = 6;
					} else {
						EquipEnchantLevel = 5;
					}
					// The current bonus uses the stored level's row, capped at EquipEnchantLevel;
					// at the cap, both the current and next bonus read the cap row and show the
					// same number.
					if (Instance.m_Item.m_equip.m_EnchantLevel [j] < EquipEnchantLevel) {
						getdata = DataTables.GetEquipEnchantData (Instance.m_Item.m_equip.m_EnchantLevel [j]);
					} else {
						getdata = DataTables.GetEquipEnchantData (EquipEnchantLevel);
					}
					float promotion = getdata.m_PropertyPromotion [j];
					num = (int)(promotion * attrvalue);
					m_CurrenrAttrNum.text = "+" + num.ToString ();

					int num2 = 0;
					EquipEnchantData getdata2 = null;
					if (Instance.m_Item.m_equip.m_EnchantLevel [j] < EquipEnchantLevel) {
						getdata2 = DataTables.GetEquipEnchantData (Instance.m_Item.m_equip.m_EnchantLevel [j] + 1);
					} else {
						getdata2 = DataTables.GetEquipEnchantData (EquipEnchantLevel);
					}
					float promotion2 = getdata2.m_PropertyPromotion [j];
					num2 = (int)(promotion2 * attrvalue);
					m_IncreatrAttrNum.text = "+" + num2.ToString ();
				}
			}
		}
		// Costs and the progress preview are recalculated for the new slot from the current
		// m_IncreaseExp.
		RefreshCostGold ();
		ClickRefreshProgressBar ();
		// A real row click also calls EquipEnchantSuccess, which clears all selected materials and
		// rebuilds the list, so switching slots discards selections. That call passes null back
		// here, which stops the recursion.
		if (m_Click != null) {
			EquipEnchantSuccess ();
		}
	}

	/// <summary>
	/// Sets the progress bar from stored data. It reads the passed item's slot-0 exp and level,
	/// takes the total from the next-level row's m_ItemID3, and parses the level from m_Level. At
	/// level zero the bar is exp over total. Otherwise the current level's m_Exp threshold for the
	/// selected slot is subtracted from both. For example, threshold 300, total 500 and exp 400
	/// give 0.5, with the View labels showing 100 and 200.
	/// </summary>
	void RefreshProgressBar (ClientDefine.S_Item m_ItemBar)
	{
		int exp = int.Parse (m_IncreaseExp.text);
		int currentexp = 0;
		currentexp = exp + m_ItemBar.m_equip.m_EnchantExp [0];
		int enchantExp = 0;
		EquipEnchantData nextdata = null;

		if (Instance.m_Item.m_data.m_Quality == 6) {
			EquipEnchantLevel = 6;
		} else {
			EquipEnchantLevel = 5;
		}
		if (m_ItemBar.m_equip.m_EnchantLevel [0] < EquipEnchantLevel) {
			nextdata = DataTables.GetEquipEnchantData (m_ItemBar.m_equip.m_EnchantLevel [0] + 1);
			enchantExp = nextdata.m_ItemID3;
		} else {
			nextdata = DataTables.GetEquipEnchantData (EquipEnchantLevel);
			enchantExp = nextdata.m_ItemID3;
		}

		m_CurrentEnchantExp.text = currentexp.ToString ();
		m_TotalEnchantExp.text = enchantExp.ToString ();
		int level = int.Parse (m_Level.text);
		// At the cap with full exp, the shown exp is clamped to the total so the bar cannot pass
		// 1.
		if (currentexp >= enchantExp && level == EquipEnchantLevel) {
			currentexp = enchantExp;
		}
		m_CurrentEnchantExp.text = currentexp.ToString ();
		if (level <= 0) {
			m_Progressbar.value = (float)currentexp / (float)enchantExp;
			m_ViewCurrentEnchantExp.text = currentexp.ToString ();
			m_ViewTotalEnchantExp.text = enchantExp.ToString ();
		} else {
			// At the cap, the previous level's threshold is used as the bar's starting point.
			if (level == EquipEnchantLevel) {
				level--;
			}
			EquipEnchantData currentdata = DataTables.GetEquipEnchantData (level);
			m_Progressbar.value = (float)(currentexp - currentdata.m_Exp [m_currentIndex]) / (float)(enchantExp - currentdata.m_Exp [m_currentIndex]);
			m_ViewCurrentEnchantExp.text = (currentexp - currentdata.m_Exp [m_currentIndex]).ToString ();
			m_ViewTotalEnchantExp.text = (enchantExp - currentdata.m_Exp [m_currentIndex]).ToString ();
		}
	}

	/// <summary>
	/// Rebuilds the material list: the cell lists are cleared first, because CreateCell appends to
	/// them and the grid creates one cell per m_ItemList entry.
	/// </summary>
	void RefreshScroll ()
	{
		m_Prefab = m_Prefab ?? (GameObject)Resources.Load ("UI/Enchant/NewEnchantCell");
		m_ItemObj.Clear ();
		m_ReduceObj.Clear ();
		GetItemList ();
		m_Grid.InitGrid (m_ItemList.Count, CreateCell);
	}

	/// <summary>
	/// Collects enchant materials from the player's item map categories 1, 2 and 3, skipping null
	/// items and items whose table m_EnchantExp is -1. Each category is sorted on its own and the
	/// results are concatenated in category order, so all category-1 items come before category-2
	/// items whatever their quality. Missing categories contribute nothing.
	/// </summary>
	void GetItemList ()
	{
		List<ClientDefine.S_Item> itemlist1 = new List<ClientDefine.S_Item>();//材料
		List<ClientDefine.S_Item> itemlist2 = new List<ClientDefine.S_Item>();//消耗品
		List<ClientDefine.S_Item> itemlist3 = new List<ClientDefine.S_Item>();//任务道具
		if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(1) == true)
		{
			foreach(KeyValuePair<int,ClientDefine.S_Item> kv in ClientDataManager.CurrNewPlayerData.m_sItemMap[1].m_itemMapType)
			{
				ClientDefine.S_Item item = kv.Value;
				if(item==null)
				{
					continue;
				}
				if (item.m_data.m_EnchantExp == -1) {continue;}
				itemlist1.Add (item);
			}
		}
		if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(2) == true)
		{
			foreach(KeyValuePair<int,ClientDefine.S_Item> kv in ClientDataManager.CurrNewPlayerData.m_sItemMap[2].m_itemMapType)
			{
				ClientDefine.S_Item item = kv.Value;
				if(item==null)
				{
					continue;
				}
				if (item.m_data.m_EnchantExp == -1) {continue;}
				itemlist2.Add (item);
			}
		}
		if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(3) == true)
		{
			foreach(KeyValuePair<int,ClientDefine.S_Item> kv in ClientDataManager.CurrNewPlayerData.m_sItemMap[3].m_itemMapType)
			{
				ClientDefine.S_Item item = kv.Value;
				if(item==null)
				{
					continue;
				}
				if (item.m_data.m_EnchantExp == -1) {continue;}
				itemlist3.Add (item);
			}
		}
		itemlist1 = SortByQuality (itemlist1);
		itemlist2 = SortByQuality (itemlist2);
		itemlist3 = SortByQuality (itemlist3);

		m_ItemList.Clear ();
		for (int i = 0; i < itemlist1.Count; i++) {
			if (itemlist1 [i] != null) {
				m_ItemList.Add (itemlist1 [i]);
			}
		}
		for (int i = 0; i < itemlist2.Count; i++) {
			if (itemlist2 [i] != null) {
				m_ItemList.Add (itemlist2 [i]);
			}
		}
		for (int i = 0; i < itemlist3.Count; i++) {
			if (itemlist3 [i] != null) {
				m_ItemList.Add (itemlist3 [i]);
			}
		}
	}

	/// <summary>
	/// Groups items by quality 1 to 5, sorts each group by table ID and writes them back highest
	/// quality first. Items of any other quality, such as 6, are dropped. The parameter hides the
	/// field of the same name, so the Clear and Add calls act on the passed list, which is then
	/// returned.
	/// </summary>
	List<ClientDefine.S_Item> SortByQuality (List<ClientDefine.S_Item> m_ItemList)
	{
		List<ClientDefine.S_Item> listitem1 = new List<ClientDefine.S_Item> ();
		List<ClientDefine.S_Item> listitem2 = new List<ClientDefine.S_Item> ();
		List<ClientDefine.S_Item> listitem3 = new List<ClientDefine.S_Item> ();
		List<ClientDefine.S_Item> listitem4 = new List<ClientDefine.S_Item> ();
		List<ClientDefine.S_Item> listitem5 = new List<ClientDefine.S_Item> ();
		for (int i = 0; i < m_ItemList.Count; i++) {
			if (m_ItemList [i] != null) {
				switch (m_ItemList [i].m_data.m_Quality) {
				case 1:
					listitem1.Add (m_ItemList [i]);
					break;
				case 2:
					listitem2.Add (m_ItemList [i]);
					break;
				case 3:
					listitem3.Add (m_ItemList [i]);
					break;
				case 4:
					listitem4.Add (m_ItemList [i]);
					break;
				case 5:
					listitem5.Add (m_ItemList [i]);
					break;
				}
			}
		}
		SortByTableID (listitem1);
		SortByTableID (listitem2);
		SortByTableID (listitem3);
		SortByTableID (listitem4);
		SortByTableID (listitem5);
		m_ItemList.Clear ();
		for (int i = 0; i < listitem5.Count; i++) {
			m_ItemList.Add (listitem5 [i]);
		}
		for (int i = 0; i < listitem4.Count; i++) {
			m_ItemList.Add (listitem4 [i]);
		}
		for (int i = 0; i < listitem3.Count; i++) {
			m_ItemList.Add (listitem3 [i]);
		}
		for (int i = 0; i < listitem2.Count; i++) {
			m_ItemList.Add (listitem2 [i]);
		}
		for (int i = 0; i < listitem1.Count; i++) {
			m_ItemList.Add (listitem1 [i]);
		}
		return m_ItemList;
	}

	/// <summary>
	/// In-place bubble sort by ascending table ID. Each pass sweeps from the end and swaps only
	/// strictly smaller IDs, so items with equal IDs keep their order. Lists under two items are
	/// left unchanged.
	/// </summary>
	void SortByTableID (List<ClientDefine.S_Item> item)
	{
		if (item.Count >= 2) {
			for (int j = 0; j < item.Count; j++) {
				ClientDefine.S_Item s_item; 
				for (int i =item.Count - 1; i > 0; i--) {
					if (item [i].m_data.m_ID < item [i - 1].m_data.m_ID) {
						s_item = item [i];
						item [i] = item [i - 1];
						item [i - 1] = s_item;
					}
				}
			}
		}
	}

	/// <summary>
	/// Grid callback that builds the cell for one m_ItemList entry, returning null for a null
	/// entry. Each cell starts with 0 selected out of the owned count, and its press and reduce
	/// handlers are attached. The cell and its reduce button are appended to the lookup lists used
	/// by Press and ReduceClick.
	/// </summary>
	Transform CreateCell (int index)
	{
		ClientDefine.S_Item item = m_ItemList [index];
		if (item == null) {
			return null;
		}
		GameObject go = (GameObject)Instantiate (m_Prefab);
		NewEnchantCell cell = go.GetComponent<NewEnchantCell> ();
		cell.m_Back.spriteName = UIGlobal.BGNameFromQuality (m_ItemList [index].m_data.m_Quality);
		ABLoader.setItemIcon (cell.m_Icon, m_ItemList [index].m_data.m_Icon);
		cell.m_Frame.spriteName = UIGlobal.FrameNameFromQuality (m_ItemList [index].m_data.m_Quality, 
			m_ItemList [index].m_data.m_ClassValue1, m_ItemList [index].m_data.m_Type);
		cell.m_CurrentNum.text = "0";
		cell.m_TotalNum.text = m_ItemList [index].m_num.ToString ();
		UIEventListener listener1 = UIEventListener.Get (go);
		listener1.onPress = Press;
		UIEventListener listener2 = UIEventListener.Get (cell.m_Reduce);
		listener2.onPress = ReducePress;
		m_ItemObj.Add (go);
		m_ReduceObj.Add (cell.m_Reduce);
		return go.transform;
	}

	/// <summary>
	/// Clears the selection lists and hides the panel; the next ShowEquipEnchant resets the added
	/// exp and rebuilds the cells.
	/// </summary>
	void Close (GameObject m_close)
	{
		Instance.m_AllSelectItem.Clear ();
		Instance.m_AllSelectNum.Clear ();
		Instance.gameObject.SetActive (false);
	}
	/// <summary>
	/// NGUI press handler for a material cell: true on touch down, false on release. Touch down at
	/// the capped level with full exp shows a message and does nothing else. Otherwise touch down
	/// starts a one-second long-press check. A release before that check completes counts as a tap
	/// and adds one unit, while a release after it only stops the repeating add.
	/// </summary>
	void Press (GameObject m_Itemclick, bool IsOver)
	{
		int exp = int.Parse (m_CurrentEnchantExp.text);
		int total = int.Parse (m_TotalEnchantExp.text);
		int level = int.Parse (m_Level.text);	
		if (Instance.m_Item.m_data.m_Quality == 6) {
			EquipEnchantLevel = 6;
		} else {
			EquipEnchantLevel = 5;
		}
		if (IsOver && exp >= total && level == EquipEnchantLevel) {
			TextLabel.Active.getTextLabel ("2000038");
			return;
		}
		int i = 0;
		// Finds the pressed cell's position; it stays 0 if the object is not in m_ItemObj.
		for (int j = 0; j < m_ItemObj.Count; j++) {
			if (m_ItemObj [j] == m_Itemclick) {
				i = j;
			}
		}
		if (IsOver) {
			curtouch = UICamera.currentTouch;
			moveItor = IsMoveScrollView (i);
			StartCoroutine (moveItor);
		}
		else {
			if (moveItor != null) {
				// clickNotification is None when NGUI no longer treats the touch as a click, for
				// example after the scroll view was dragged, so a drag adds nothing.
				if (curtouch != null && curtouch.clickNotification != UICamera.ClickNotification.None) {
					AddItemAndrefresh (i);
				}
				StopCoroutine (moveItor);
				moveItor = null;
			}
			if (i_addItem != null) {
				StopCoroutine (i_addItem);
				i_addItem = null;
			}
		}
	}
	/// <summary>
	/// 通过长按判断现在scrollview是否在移动
	/// </summary>
	IEnumerator IsMoveScrollView (int index)
	{
		yield return new WaitForSeconds (1.0f);
		if (curtouch != null && curtouch.clickNotification != UICamera.ClickNotification.None) {
			IsAnimate = 0.5f;
			AddItemAndrefresh (index);
			i_addItem = addItem (index, IsAnimate);
			StartCoroutine (i_addItem);
		}
		moveItor = null;
	}
	/// <summary>
	/// Adds the item andrefresh.
	/// </summary>
	void AddItemAndrefresh (int index)
	{
		NewEnchantCell a_cell = m_ItemObj [index].GetComponent<NewEnchantCell> ();
		int ret = int.Parse (a_cell.m_CurrentNum.text);
		if (m_ItemList [index].m_data.m_EnchantExp == -1) {
			return;
		}
		if (ret >= m_ItemList [index].m_num) {
			TextLabel.Active.getTextLabel ("2000039");
			if (i_addItem != null) {
				StopCoroutine (i_addItem);
				i_addItem = null;
			}
			return;
		} else {
			if (ret < m_ItemList [index].m_num) {
				ret++;
			}
			a_cell.m_CurrentNum.text = ret.ToString ();
			if (ret > 0) {
				a_cell.m_Reduce.SetActive (true);
			} else {
				a_cell.m_Reduce.SetActive (false);
			}
			int exp = int.Parse (m_IncreaseExp.text);
			exp += m_ItemList [index].m_data.m_EnchantExp;
			m_IncreaseExp.text = exp.ToString ();
		}
		bool flag = false;
		// Updates the existing selection entry for this item or appends a new one, so each item
		// appears once with its current count.
		for (int i = 0; i < m_AllSelectItem.Count; i++) {
			if (m_AllSelectItem [i] == m_ItemList [index]) {
				m_AllSelectNum [i] = ret;
				flag = true;
				break;
			}
		} 
		if (!flag) {
			m_AllSelectItem.Add (m_ItemList [index]);
			m_AllSelectNum.Add (ret);
		}
		RefreshCostGold ();
		ClickRefreshProgressBar ();
	}

	/// <summary>
	/// Repeating add step: after the delay it stops with a message once the previewed level is
	/// capped and full. Otherwise it schedules the next step before adding one unit. That order
	/// lets AddItemAndrefresh stop the just-started step when the owned count runs out.
	/// </summary>
	IEnumerator addItem (int index, float delay)
	{
		yield return new WaitForSeconds (delay);
		i_addItem = null;
		int m_CurExp = int.Parse (m_CurrentEnchantExp.text);
		int m_TotalExp = int.Parse (m_TotalEnchantExp.text);
		int m_currLevel = int.Parse (m_Level.text);
		if (Instance.m_Item.m_data.m_Quality == 6) {
			EquipEnchantLevel = 6;
		} else {
			EquipEnchantLevel = 5;
		}
		if (m_CurExp >= m_TotalExp && m_currLevel == EquipEnchantLevel) {
			TextLabel.Active.getTextLabel ("2000038");
			yield break;
		}
		// Starting from 0.5, the delay is 0.08 s for roughly three steps, then 0.05 s for about
		// four, then 0.02 s for the rest of the hold; the 0.15 s branch applies only to counter
		// values not above 0.3.
		if (IsAnimate <= 0.3f) {
			IsAnimate += 0.15f;
			i_addItem = addItem (index, 0.15f);
			StartCoroutine (i_addItem);
			AddItemAndrefresh (index);
		} else if (IsAnimate <= 0.7f) {
			IsAnimate += 0.08f;
			i_addItem = addItem (index, 0.08f);
			StartCoroutine (i_addItem);
			AddItemAndrefresh (index);
		} else if (IsAnimate <= 0.9f) {
			IsAnimate += 0.05f;
			i_addItem = addItem (index, 0.05f);
			StartCoroutine (i_addItem);
			AddItemAndrefresh (index);
		} else {
			IsAnimate += 0.02f;
			i_addItem = addItem (index, 0.02f);
			StartCoroutine (i_addItem);
			AddItemAndrefresh (index);
		}
	}
	/// <summary>
	/// 增加物品
	/// </summary>
	void ItemClick (GameObject m_ItemClick)
	{
		int exp = int.Parse (m_CurrentEnchantExp.text);
		int total = int.Parse (m_TotalEnchantExp.text);
		int level = int.Parse (m_Level.text);	
		if (Instance.m_Item.m_data.m_Quality == 6) {
			EquipEnchantLevel = 6;
		} else {
			EquipEnchantLevel = 5;
		}
		if (exp >= total && level == EquipEnchantLevel) {
			TextLabel.Active.getTextLabel ("2000038");
			return;
		}
		for (int i = 0; i < m_ItemObj.Count; i++) {
			if (m_ItemObj [i] == m_ItemClick) {
				NewEnchantCell cell = m_ItemClick.GetComponent<NewEnchantCell> ();
				int ret = int.Parse (cell.m_CurrentNum.text);
				if (m_ItemList [i].m_data.m_EnchantExp == -1) {
					return;
				}
				if (ret >= m_ItemList [i].m_num) {
					break;
				} else {
					if (ret < m_ItemList [i].m_num) {
						ret++;
					}
					cell.m_CurrentNum.text = ret.ToString ();
					if (ret > 0) {
						cell.m_Reduce.SetActive (true);
					} else {
						cell.m_Reduce.SetActive (false);
					}
					int exp2 = int.Parse (m_IncreaseExp.text);
					exp2 += m_ItemList [i].m_data.m_EnchantExp;
					m_IncreaseExp.text = exp2.ToString ();
				}
				bool flag = false;
				for (int j = 0; j < m_AllSelectItem.Count; j++) {
					if (m_AllSelectItem [j] == m_ItemList [i]) {
						m_AllSelectNum [j] = ret;
						flag = true;
						break;
					}
				} 
				if (!flag) {
					m_AllSelectItem.Add (m_ItemList [i]);
					m_AllSelectNum.Add (ret);
				}
				RefreshCostGold ();
				ClickRefreshProgressBar ();
			}
		}
	}

	/// <summary>
	/// Refresh当前的Progressbar和upgegrade button
	/// </summary>
	void ClickRefreshProgressBar ()
	{
		int exp = int.Parse (m_IncreaseExp.text);
		int afterlevelexp = 0;
		afterlevelexp = exp + Instance.m_Item.m_equip.m_EnchantExp [m_currentIndex];
		int currentlevel = DataTables.GetEnchantLevelFromEnchantExp (afterlevelexp, m_currentIndex, Instance.m_Item.m_data.m_Quality);
		int nextlevel = 0;
		if (Instance.m_Item.m_data.m_Quality == 6) {
			EquipEnchantLevel = 6;
		} else {
			EquipEnchantLevel = 5;
		}
		if (currentlevel < EquipEnchantLevel) {
			nextlevel = currentlevel + 1;
		} else {
			nextlevel = EquipEnchantLevel;
		}
		EquipEnchantData enchantdata = DataTables.GetEquipEnchantData (nextlevel);
		m_TotalEnchantExp.text = enchantdata.m_Exp [m_currentIndex].ToString ();
		m_CurrentEnchantExp.text = afterlevelexp.ToString ();
		m_Level.text = currentlevel.ToString ();
		m_CurrentLevel = currentlevel;
		// The level and description tweens start once when the preview passes the stored level and
		// snap back to their start colour when it no longer does.
		if (currentlevel > Instance.m_Item.m_equip.m_EnchantLevel [m_currentIndex]) {
			if (!m_TweenCLevel.isActiveAndEnabled) {
				m_TweenCLevel.enabled = true;
				m_TweenCDes.enabled = true;
				m_TweenCLevel.ResetToBeginning ();
				m_TweenCDes.ResetToBeginning ();
				m_TweenCLevel.PlayForward ();
				m_TweenCDes.PlayForward ();
			}
		} else {
			if (m_TweenCLevel.isActiveAndEnabled) {
				m_TweenCLevel.value = m_TweenCLevel.from;
				m_TweenCDes.value = m_TweenCDes.from;
				m_TweenCLevel.enabled = false;
				m_TweenCDes.enabled = false;
			}
		}
		// Updates the next-level bonus label for the previewed level.
		SetCurrIndexAttrValue (currentlevel);
		// At the cap, the exp shown is clamped to the cap threshold so the bar stops at 1.
		if (currentlevel == EquipEnchantLevel && afterlevelexp >= enchantdata.m_Exp [m_currentIndex]) {
			afterlevelexp = enchantdata.m_Exp [m_currentIndex];
		}
		m_CurrentEnchantExp.text = afterlevelexp.ToString ();
		if (currentlevel <= 0) {
			m_Progressbar.value = (float)afterlevelexp / (float)enchantdata.m_Exp [m_currentIndex];
			m_ViewCurrentEnchantExp.text = afterlevelexp.ToString ();
			m_ViewTotalEnchantExp.text = enchantdata.m_Exp [m_currentIndex].ToString ();
		} else {
			if (Instance.m_Item.m_data.m_Quality == 6) {
				EquipEnchantLevel = 6;
			} else {
				EquipEnchantLevel = 5;
			}
			// At the cap, the bar runs from the previous level's threshold to the cap threshold;
			// for a quality 5 item at level 5 it measures from row 4 to row 5.
			if (currentlevel == EquipEnchantLevel) {
				currentlevel--;
			}
			EquipEnchantData currentdata = DataTables.GetEquipEnchantData (currentlevel);
			m_Progressbar.value = (float)(afterlevelexp - currentdata.m_Exp [m_currentIndex]) / (float)(enchantdata.m_Exp [m_currentIndex] - currentdata.m_Exp [m_currentIndex]);
			m_ViewCurrentEnchantExp.text = (afterlevelexp - currentdata.m_Exp [m_currentIndex]).ToString ();
			m_ViewTotalEnchantExp.text = (enchantdata.m_Exp [m_currentIndex] - currentdata.m_Exp [m_currentIndex]).ToString ();
		}
		// The progress tween runs while any exp is added on top of the stored exp.
		if (afterlevelexp > Instance.m_Item.m_equip.m_EnchantExp [m_currentIndex]) {
			if (!m_TweenCProgress.isActiveAndEnabled) {
				m_TweenCProgress.enabled = true;
				m_TweenCProgress.ResetToBeginning ();
				m_TweenCProgress.PlayForward ();
			}
		} else {
			if (m_TweenCProgress.isActiveAndEnabled) {
				m_TweenCProgress.value = m_TweenCProgress.from;
				m_TweenCProgress.enabled = false;
			}
		}
		if (currentlevel > Instance.m_Item.m_equip.m_EnchantLevel [m_currentIndex]) {
			m_ProgressbarTop.gameObject.SetActive (false);
		} else {
			m_ProgressbarTop.gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// 设置屏幕显示上面的进度条为绿色
	/// </summary>
	void SetProgressbarTop ()
	{
		int currentlevel = Instance.m_Item.m_equip.m_EnchantLevel [m_currentIndex];
		if (Instance.m_Item.m_data.m_Quality == 6) {
			EquipEnchantLevel = 6;
		} else {
			EquipEnchantLevel = 5;
		}
		if (currentlevel < EquipEnchantLevel) {
			currentlevel++;
		};
		EquipEnchantData currentdata = DataTables.GetEquipEnchantData (currentlevel);
		m_ProgressbarTop.value = (float)Instance.m_Item.m_equip.m_EnchantExp [m_currentIndex] / (float)currentdata.m_Exp [m_currentIndex];
	}
	/// <summary>
	/// 得到当前Index的属性值
	/// </summary>
	void SetCurrIndexAttrValue (int level)
	{
		int attrtype = 0;
		int attrvalue = 0;
		switch (m_currentIndex) {
		case 0:
			attrtype = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType1;
			attrvalue = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue1;
			break;
		case 1:
			attrtype = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType2;
			attrvalue = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue2;
			break;
		case 2:
			attrtype = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrType3;
			attrvalue = (int)Instance.m_Item.m_equip.m_data.m_EnchantAttrValue3;
			break;
		}	
		int num = 0;
		EquipEnchantData getdata = null;
		if (Instance.m_Item.m_data.m_Quality == 6) {
			EquipEnchantLevel = 6;
		} else {
			EquipEnchantLevel = 5;
		}
		if (level < EquipEnchantLevel) {
			getdata = DataTables.GetEquipEnchantData (level + 1);
		} else {
			getdata = DataTables.GetEquipEnchantData (EquipEnchantLevel);
		}
		float promotion = getdata.m_PropertyPromotion [m_currentIndex];
		num = (int)(promotion * attrvalue);
		m_IncreatrAttrNum.text = "+" + num.ToString ();
		m_AttrEnumValue = attrvalue;
	}

	/// <summary>
	/// Reduce-button press handler: touch down removes one unit at once and schedules repeated
	/// removal after 0.5 s; release cancels the pending repeat.
	/// </summary>
	void ReducePress (GameObject m_Reduce, bool IsOver)
	{
		if (IsOver) {
			m_ReduceCor = ReduceItem (m_Reduce, 0.5f);
			StartCoroutine (m_ReduceCor);
			ReduceClick (m_Reduce);
		} else {
			if (m_ReduceCor != null) {
				StopCoroutine (m_ReduceCor);
				m_ReduceCor = null;
			}
		}
	}

	/// <summary>
	/// Removes one unit of the item whose reduce button was pressed; the count never goes below
	/// zero. A count still above zero decrements the selection entry. Reaching zero removes the
	/// entry from both lists, hides the reduce button and stops the repeat. The cost and progress
	/// refreshes read only m_IncreaseExp and stored data, so their order here does not matter.
	/// </summary>
	void ReduceClick (GameObject m_ReduceClick)
	{
		for (int i = 0; i < m_ReduceObj.Count; i++) {
			if (m_ReduceObj [i] == m_ReduceClick) {
				NewEnchantCell cell = m_ItemObj [i].GetComponent<NewEnchantCell> ();
				int ret = int.Parse (cell.m_CurrentNum.text);
				if (ret > 0) {
					ret--;
				}
				int exp = int.Parse (m_IncreaseExp.text);
				if (ret >= 0) {		
					exp -= m_ItemList [i].m_data.m_EnchantExp;
				}
				if (ret > 0) {
					for (int j = 0; j < m_AllSelectItem.Count; j++) {
						if (m_AllSelectItem [j] == m_ItemList [i]) {
							m_AllSelectNum [j]--;
						}
					}
				} else {
					for (int j = 0; j < m_AllSelectItem.Count; j++) {
						if (m_AllSelectItem [j] == m_ItemList [i]) {
							m_AllSelectItem.RemoveAt (j);
							m_AllSelectNum.RemoveAt (j);
						}
					}
					cell.m_Reduce.SetActive (false);
					if (m_ReduceCor != null) {
						StopCoroutine (m_ReduceCor);
						m_ReduceCor = null;
					}
				}
				m_IncreaseExp.text = exp.ToString ();
				cell.m_CurrentNum.text = ret.ToString ();
				ClickRefreshProgressBar ();
				RefreshCostGold ();
			}
		}
	}

	/// <summary>
	/// Repeating removal step. The next step is scheduled before ReduceClick runs, so ReduceClick
	/// can stop it when the count reaches zero. The delay shrinks as IsReduceAnimate grows: 0.2 s
	/// while it is at most 0.4, 0.15 s up to 0.7, 0.1 s up to 1, then 0.05 s. Starting from 0.5
	/// that gives roughly two 0.15 s steps, then two 0.1 s steps, then 0.05 s.
	/// </summary>
	IEnumerator ReduceItem (GameObject m_Reduce, float delay)
	{
		yield return new WaitForSeconds (delay);
		m_ReduceCor = null;
		if (IsReduceAnimate <= 0.4f) {
			IsReduceAnimate += 0.2f;
			m_ReduceCor = ReduceItem (m_Reduce, 0.2f);
			StartCoroutine (m_ReduceCor);
			ReduceClick (m_Reduce);
		} else if (IsReduceAnimate <= 0.7f) {
			IsReduceAnimate += 0.15f;
			m_ReduceCor = ReduceItem (m_Reduce, 0.15f);
			StartCoroutine (m_ReduceCor);
			ReduceClick (m_Reduce);
		} else if (IsReduceAnimate <= 1f) {
			IsReduceAnimate += 0.1f;
			m_ReduceCor = ReduceItem (m_Reduce, 0.1f);
			StartCoroutine (m_ReduceCor);
			ReduceClick (m_Reduce);
		} else {
			IsReduceAnimate += 0.05f;
			m_ReduceCor = ReduceItem (m_Reduce, 0.05f);
			StartCoroutine (m_ReduceCor);
			ReduceClick (m_Reduce);
		}
	}
	//消耗金币
	//--------------------------------------------
	public void RefreshCostGold ()
	{
		int gold = 0;
		int exp = int.Parse (m_IncreaseExp.text);
		int afterlevelexp = Instance.m_Item.m_equip.m_EnchantExp [m_currentIndex] + exp;
		int currentlevel = DataTables.GetEnchantLevelFromEnchantExp (afterlevelexp, m_currentIndex, Instance.m_Item.m_data.m_Quality);
		if (Instance.m_Item.m_data.m_Quality == 6) {
			EquipEnchantLevel = 6;
		} else {
			EquipEnchantLevel = 5;
		}
		if (currentlevel == Instance.m_Item.m_equip.m_EnchantLevel [m_currentIndex]) {
			if (currentlevel >= EquipEnchantLevel) {
				currentlevel = EquipEnchantLevel;
			} else {
				currentlevel++;
			}
			EquipEnchantData enchantdata = DataTables.GetEquipEnchantData (currentlevel);
			gold = (int)(exp * enchantdata.m_Gold [m_currentIndex]);
		} else {
			// The first level pays from stored exp up to the next threshold at the next row's
			// rate. Middle levels pay their whole span at the next row's rate. The final level
			// pays the exp above its own threshold at its own row's rate.
			for (int i = Instance.m_Item.m_equip.m_EnchantLevel [m_currentIndex]; i <= currentlevel; i++) {
				if (i == Instance.m_Item.m_equip.m_EnchantLevel [m_currentIndex]) {
					EquipEnchantData enchantdata = null;
					if (i < EquipEnchantLevel) {
						enchantdata = DataTables.GetEquipEnchantData (i + 1);
					} else {
						enchantdata = DataTables.GetEquipEnchantData (i);
					}
					gold += (int)((enchantdata.m_Exp [m_currentIndex] - Instance.m_Item.m_equip.m_EnchantExp [m_currentIndex]) * enchantdata.m_Gold [m_currentIndex]);
				} else if (i == currentlevel) {
					EquipEnchantData enchantdata = DataTables.GetEquipEnchantData (i);
					gold += (int)((afterlevelexp - enchantdata.m_Exp [m_currentIndex]) * enchantdata.m_Gold [m_currentIndex]);
				} else {
					EquipEnchantData currentEnchantData = DataTables.GetEquipEnchantData (i);
					EquipEnchantData nextEnchantData = DataTables.GetEquipEnchantData (i + 1);
					int b;
					if (i < EquipEnchantLevel) {
						b = i + 1;
					} else {
						b = EquipEnchantLevel;
					}
					EquipEnchantData evelEnchatData = DataTables.GetEquipEnchantData (b);
					gold += (int)(((float)evelEnchatData.m_Exp [m_currentIndex] - (float)currentEnchantData.m_Exp [m_currentIndex]) * nextEnchantData.m_Gold [m_currentIndex]);
				}
			}
		}
		m_CostGold.text = gold.ToString ();
		ClientDefine.S_Player info = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		// The gold label turns red when the player's gold is below the cost.
		if (info.m_gold < gold) {
			m_CostGold.color = Color.red;
		} else {
			m_CostGold.color = Color.white;
		}	

		// The diamond cost uses only stored exp: the exp remaining to the next threshold times the
		// game's diamond rate, floored at 0. For example, 150 of 300 at rate 0.5 gives 75.
		int dimond = 0;
		int exp2 = Instance.m_Item.m_equip.m_EnchantExp [m_currentIndex];
		int currLevel = getNextLevel ();
		EquipEnchantData enchantdata2 = DataTables.GetEquipEnchantData (currLevel);
		int toptalExp = enchantdata2.m_Exp [m_currentIndex];
		dimond = (int)((toptalExp - exp2) * ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AllEnchantDiamond);
		if (dimond < 0) {
			dimond = 0;
		}
		m_CostDimond.text = dimond.ToString ();
	}
	//获得下一级别
	int getNextLevel ()
	{
		int exp = Instance.m_Item.m_equip.m_EnchantExp [m_currentIndex];
		for (int i = 1; i <= 6; i++) {
			EquipEnchantData enchantdata = DataTables.GetEquipEnchantData (i);
			int totalExp = enchantdata.m_Exp [m_currentIndex];		
			if (exp < totalExp) {
				return i;
			}
		}
		return 6;
	}
	/// <summary>
	/// Same scan as getNextLevel but returns the level already reached, one less than the first
	/// threshold not yet met; with no threshold left unmet it returns 6.
	/// </summary>
	int getCurrentLevel ()
	{
		int exp = Instance.m_Item.m_equip.m_EnchantExp [m_currentIndex];
		for (int i = 1; i <= 6; i++) {
			EquipEnchantData enchantdata = DataTables.GetEquipEnchantData (i);
			int totalExp = enchantdata.m_Exp [m_currentIndex];		
			if (exp < totalExp) {
				return i - 1;
			}
		}
		return 6;
	}

	/// <summary>
	/// Sends the enchant request for the selected slot with the chosen materials. It refuses with a
	/// message when the stored level already equals the cap.
	/// </summary>
	void EnchantBtn (GameObject m_Enchant)
	{
		int templvl = 0;
		if (Instance.m_Item.m_data.m_Quality == 6) {
			templvl = 6;
		} else {
			templvl = 5;
		}
		if (getCurrentLevel () == templvl) {
			TextLabel.Active.getTextLabel ("28616");
			return;
		}
		ClientDefine.S_Role role = null;
		// Equipment opened from a role uses the current role's object ID; equipment opened from
		// the bag sends 0.
		if (EquipP.Active.IsBagClick == false) {
			List<ClientDefine.S_Role> list = ClientDataManager.CurrNewPlayerData.m_sRoleList;
			role = list [RoleInfo.Active.m_currRoleIndex];
		}
		CXMjlmEquipEnchant packet = new CXMjlmEquipEnchant ();
		packet.m_EquipID = m_Item.m_itemGuid;
		// The packet's attribute index is 1-based, while m_currentIndex is 0-based.
		packet.m_AttrIndex = m_currentIndex + 1;
		if (EquipP.Active.IsBagClick == false) {
			packet.m_ObjID = (uint)role.m_objID;
		} else {
			packet.m_ObjID = 0;
		}
		// Guids and counts are copied in the same order from the parallel selection lists, so
		// entry n of each list describes the same material; an empty selection sends zero
		// materials.
		packet.m_StuffNum = m_AllSelectItem.Count;
		for (int i = 0; i < packet.m_StuffNum; i++) {
			packet.m_CostIDList.Add (m_AllSelectItem [i].m_itemGuid);
		}
		for (int i = 0; i < packet.m_StuffNum; i++) {
			packet.m_CostNumList.Add (m_AllSelectNum [i]);
		}
		packet.SetHeaderData ();
		ClientDataManager.SendGamePacket (packet);
	}
	//全部附魔
	void EnchantAllBtn (GameObject m_EnchantAll)
	{
		int tempLvl = 0;
		if (Instance.m_Item.m_data.m_Quality == 6) {
			tempLvl = 6;
		} else {
			tempLvl = 5;
		}
		if (getCurrentLevel () == tempLvl) {
			TextLabel.Active.getTextLabel ("28616");
			return;
		}
		int dimond = int.Parse (m_CostDimond.text);
		string str = string.Format (Global.GetErrorString ("28242"), dimond); 
		MsgBox.Active.SetMsgBox (str, MsgBox.MsgBoxType.EnChantAll);
	}

	/// <summary>
	/// Static sender for the diamond enchant: it carries the equipment, the 1-based slot and the
	/// owner ID, but no materials.
	/// </summary>
	public static void SendEnchantAll ()
	{
		ClientDefine.S_Role role = null;
		if (EquipP.Active.IsBagClick == false) {
			List<ClientDefine.S_Role> list = ClientDataManager.CurrNewPlayerData.m_sRoleList;
			role = list [RoleInfo.Active.m_currRoleIndex];
		}
		CXMjlmAllEquipEnchant packet = new CXMjlmAllEquipEnchant ();
		packet.m_EquipID = Instance.m_Item.m_itemGuid;
		packet.m_AttrIndex = Instance.m_currentIndex + 1;
		if (EquipP.Active.IsBagClick == false) {
			packet.m_ObjID = (uint)role.m_objID;
		} else {
			packet.m_ObjID = 0;
		}
		packet.SetHeaderData ();
		ClientDataManager.SendGamePacket (packet);
	}

	/// <summary>
	/// Refreshes the panel after an enchant-all. RefreshProgressBar runs first using the m_Level
	/// text still shown. RefreshCurrentEnchantAttr then calls RefreshCostGold, which recomputes the
	/// diamond label set to "0" just before. Selected materials and added exp are left as they are.
	/// </summary>
	public static void AllEquipRefresh ()
	{
		Instance.RefreshProgressBar (Instance.m_Item);
		Instance.m_CostDimond.text = "0";
		Instance.m_Level.text = (Instance.m_Item.m_equip.m_EnchantLevel [Instance.m_currentIndex]).ToString ();
		Instance.RefreshCurrentEnchantAttr (null);
		Instance.RefreshButtonInfo ();
		Instance.RefreshEnchantItem ();
		Instance.RefreshEnchantEquipFightValue ();
		Instance.SetProgressbarTop ();
		// Snaps the tweens back to their start colours so no level-up highlight remains.
		if (Instance.m_TweenCLevel.isActiveAndEnabled) {
			Instance.m_TweenCLevel.value = Instance.m_TweenCLevel.from;
			Instance.m_TweenCDes.value = Instance.m_TweenCDes.from;
			Instance.m_TweenCLevel.enabled = false;
			Instance.m_TweenCDes.enabled = false;
		}

		if (Instance.m_TweenCProgress.isActiveAndEnabled) {
			Instance.m_TweenCProgress.value = Instance.m_TweenCProgress.from;
			Instance.m_TweenCProgress.enabled = false;
		}
	}

	/// <summary>
	/// Resets the panel after an enchant: it clears selections and added exp, rebuilds the material
	/// list so every cell is back at 0, then refreshes the slot, rows, item, fight value and upper
	/// bar from the stored data. RefreshScroll must run before RefreshCurrentEnchantAttr, whose
	/// cost refresh reads m_IncreaseExp.
	/// </summary>
	public static void EquipEnchantSuccess ()
	{
		Instance.m_AllSelectItem.Clear ();
		Instance.m_AllSelectNum.Clear ();
		Instance.m_IncreaseExp.text = "0";
		Instance.m_Level.text = (Instance.m_Item.m_equip.m_EnchantLevel [Instance.m_currentIndex]).ToString ();
		Instance.m_CostGold.text = "0";
		Instance.RefreshScroll ();
		Instance.RefreshCurrentEnchantAttr (null);
		Instance.RefreshButtonInfo ();
		Instance.RefreshEnchantItem ();
		Instance.RefreshEnchantEquipFightValue ();
		Instance.SetProgressbarTop ();	
		if (Instance.m_TweenCLevel.isActiveAndEnabled) {
			Instance.m_TweenCLevel.value = Instance.m_TweenCLevel.from;
			Instance.m_TweenCDes.value = Instance.m_TweenCDes.from;
			Instance.m_TweenCLevel.enabled = false;
			Instance.m_TweenCDes.enabled = false;
		}
		
		if (Instance.m_TweenCProgress.isActiveAndEnabled) {
			Instance.m_TweenCProgress.value = Instance.m_TweenCProgress.from;
			Instance.m_TweenCProgress.enabled = false;
		}
	}
}
