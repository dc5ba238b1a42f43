/*
 * Drives a crafting panel from the player's item map: entries under key 3 are owned items that
 * have formulas, and entries under key 1 are searched for materials. Update runs each frame while
 * the panel is shown; on the first shown frame it picks a quality, restores saved state and calls
 * UpdateMainUI, which lists owned entries craftable first, then not craftable, then formula items
 * the player lacks, eight per page. Clicking an owned button sets a flag so the next Update calls
 * UpdateCombine to fill the detail view with stats, material counts and diamond cost.
 * ItemCombineButton then sends a compose packet of material guids.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Module.Log;
using ProtoBuf;

/// <summary>
/// Panel state such as m_currState and the close button come from BasePanel. The player data it
/// reads, and the marks it saves for Recover, live outside the panel in
/// ClientDataManager.CurrNewPlayerData. The nested serializable classes at the end group the
/// widgets of each button or row so they can be wired in the inspector.
/// </summary>
public class Combine : BasePanel {
	/// <summary>
	/// Members are numbered from 0 in declaration order, so Blood is 0 and MofaShanghaiXishou is
	/// 12; Max is 13, the number of members before it.
	/// </summary>
	public enum EquipProduct:int
	{
		Blood,				//	生命值
		HuJia,				//	护甲
		WuliGongji,			//	物理攻击
		MofaGongji,			//	魔法攻击
		WuliFangyu,			//	物理防御
		MofaFangyu,			//	魔法防御
		BaoJi,				//	暴击
		RenXing,			//	认性
		BaoJiShanghai,		//	爆击伤害
		WuliShangHaiJiashen,//	物理伤害加深（降低）
		WuliShanghaiXishou,	//	物理伤害吸收（闪避）
		MofaShangHaiJiashen,//	魔法伤害加深（降低）
		MofaShanghaiXishou,	//	魔法伤害吸收（闪避）
		Max
	}
	
	/// <summary>
	/// ViewBackGround and DeViewBackGround are the two page backgrounds that slide. The New*
	/// objects mark their rest positions, which InitMoveBackGroundPosition copies back before each
	/// slide.
	/// </summary>
	public GameObject ViewBackGround;
	public GameObject DeViewBackGround;
	public GameObject NewViewBackGround;
	public GameObject NewDeViewBackGround;
	/// <summary>
	/// Slide requests. The page buttons, ChangeItemColor and EquipWeaponsButtonClick set them, and
	/// MoveToNotVisiable and MoveToVisiable clear them once the background reaches its end point.
	/// </summary>
	bool MoveBackGround = false;
	bool MoveViewBackGround = false;
	/// <summary>
	/// Positions the backgrounds snap to when a slide finishes. Both are taken from the New*
	/// markers in InitMoveBackGroundPosition, and ChangeItemColor can overwrite ViewPosition.
	/// </summary>
	Vector3 ViewPosition = new Vector3(0 , 0 , 0);
	Vector3 DeViewPosition = new Vector3(0 , 0 , 0);
	/// <summary>
	/// While this is true, Update hides UIEquipObject every frame. ItemButtonClick and Recover set
	/// it false so the detail object can stay open.
	/// </summary>
	bool EquipCompose = true;
	/// <summary>
	/// Horizontal gap between the two rest markers. Each slide step moves a tenth of it, so a gap
	/// of 2 units moves 0.2 per step and takes about ten steps.
	/// </summary>
	float MoveDistance;
	/// <summary>
	/// One-based page number. Page n shows list indices (n-1)*8 through n*8-1, so page 2 shows
	/// indices 8 to 15 on button slots 0 to 7.
	/// </summary>
	int CurrentPageNum = 1;
	public GameObject UIEquipObject;
	/// <summary>
	/// Quality that filters the list in quality mode. It starts at 2, is raised on first entry to
	/// the highest quality owned under key 3, and is set to toggle number + 1 by TabValueChange.
	/// </summary>
	public int QualityIndex = 2;
	/// <summary>
	/// Set by the slide methods and by the first ChangeItemColor call. After that, ChangeItemColor
	/// also snapshots the view position and starts a slide.
	/// </summary>
	bool FirstinitControl;
	
	bool showItem = true;
	
	public GameObject ForwardPage;
	public GameObject NextPage;
	public GameObject ItemCombine;
	public UITexture BackGroundStove;
	public UILabel PageLabel0;
	public UILabel PageLabel1;
	public UILabel PageLabel2;	
	/// <summary>
	/// Guid of the entry last picked in ItemButtonClick.
	/// </summary>
	public ulong m_currentInstanceId;
	public UILabel ItemTitleLabel;
	public UILabel NextItemTitleLabel;
	public UILabel ForgradItemTitleLabel;
	/// <summary>
	/// Slot index 0 to 7 of the last item button pressed or clicked. It is combined with
	/// CurrentPageNum to index the full list, and it is saved and restored through the player-data
	/// marks.
	/// </summary>
	public int Buttonindex = 0;
	/// <summary>
	/// Filter mode. False lists entries of QualityIndex, and true lists entries whose formula
	/// m_Type equals m_IndexButton + 1. The quality tabs clear it and the equipment buttons set it.
	/// </summary>
	bool b_EquipWaepon = false;
	/// <summary>
	/// Zero-based equipment button number parsed from the button name. Formula types are matched
	/// against it plus one.
	/// </summary>
	int m_IndexButton = 0;
	/// <summary>
	/// One-shot request. Update calls UpdateCombine while it is set, and UpdateCombine clears it
	/// first, so the detail view is rebuilt once per request.
	/// </summary>
	bool b_UpdateMatrrial = false;
	public UILabel FightPower;
	public UILabel WuliAttack;
	public UILabel WuliFangyu;
	public UILabel WuliAttackDes;
	public UILabel WuliFangyuDes;
	public UILabel m_Desc;
	public UILabel m_ClassTitleLabel;
	public UILabel m_BackLabel;
	public UILabel m_EquipLabel;
	public UILabel m_Hat;
	public UILabel m_clothes;
	public UILabel m_Shoes;
	public UILabel m_OrnamentsLabel;
	public UILabel m_Ring;
	public UILabel m_Necklace;
	public UILabel m_WeaponsLabel;
	public UILabel m_Jian;
	public UILabel m_JianDun;
	public UILabel m_GongJian;
	public UILabel m_FaZhang;
	public UILabel m_RuneLabel;
	public UILabel m_RuneRing;
	public UILabel m_RuneNecklace;
	public UILabel m_PropertyDesLabel;
	public UILabel m_ZhanliLabel;
	public UILabel m_NeedMaterial;
	public UILabel m_ExchangeLabel;
	public UILabel m_ExchangeButtonLabel;
	
// 变量
	private bool CanNotChangeInfo =  true;
	/// <summary>
	/// Inspector-filled widget lists. UpdateMainUI addresses m_ItemButton slots 0 to 7, and
	/// UpdateCombine addresses m_MaterialView rows 0 to 2, so those lists need at least that many
	/// entries.
	/// </summary>
	public List<ItemButton> m_ItemButton = new List<ItemButton> ();
	public List<NextItemButton> m_NextItemButton = new List<NextItemButton> ();
    public List<ForgradItemButton> m_ForgradItemButton = new List<ForgradItemButton>();
	public List<EquipWeaponsButton> m_EquipWeaponsButton = new List<EquipWeaponsButton> ();
	public List<ScrollViewItemClass> m_ScrollViewItemClass = new List<ScrollViewItemClass> ();
	public List<MaterialView> m_MaterialView = new List<MaterialView> ();	 
	private bool IsClick;
	private bool b_CanUpdate = true;
	public bool b_firstEnterCurrentPage = true;
	/// <summary>
	/// Material table IDs of the formula shown in the detail view. They are filled in UpdateCombine
	/// in material order, skipping IDs that are not above zero. RefreshMaterialNum pairs position i
	/// with m_MaterialView[i].
	/// </summary>
	public List<int> m_ComposeMaterial = new List<int>();
	/// <summary>
	/// Quality toggles. Each toggle's GameObject is named "Toggle" plus a number, and
	/// TabValueChange parses that number to pick both the quality and the list position.
	/// </summary>
	public List<ToggleObj> m_QualityClick = new List<ToggleObj>();

	private bool _b_MaterialIsEnough = false;
	/// <summary>
	/// Whether every material of the shown formula is on hand, as decided by UpdateCombine. Setting
	/// it also forwards the value to StoveShift.instance, so both sides change together.
	/// </summary>
	public bool b_MaterialIsEnough
    {
        get
        {
            return _b_MaterialIsEnough;
        }
        set
        {
            _b_MaterialIsEnough = value;
            StoveShift.instance.setMaterialEnough(value);
        }
    }
 
    /// <summary>
    /// Per-material diamond cost of the shortfall and the shortfall itself, for materials 1 to 3.
    /// UpdateCombine resets them to zero at the start of each rebuild.
    /// </summary>
    public int ConsumeDiamondNum1 = 0;
    public int ConsumeDiamondNum2 = 0;
    public int ConsumeDiamondNum3 = 0;
    public int NeedCount1 = 0;
    public int NeedCount2 = 0;
    public int NeedCount3 = 0;
    /// <summary>
    /// AllMaterialConsumeNum shows the scaled cost. myAllMaterialConsumeNum keeps the unscaled
    /// total as text, and ExchangeButton formats that text into its message.
    /// </summary>
    public UILabel AllMaterialConsumeNum;
    public string myAllMaterialConsumeNum;

	public UILabel Name;
	public UISprite ItemColor;
	public UISprite ItemFrameColor;
	public UITexture ItemIcon;

	/// <summary>
	/// Formula of the item open in the detail view. It is kept between calls, so MaterialViewClick
	/// reads the formula last shown.
	/// </summary>
	public FormulaData m_formulaData;

	/// <summary>
	/// Tweens of the detail view. UpdateCombine plays them forward, and TouchScreenClick and
	/// TouchCompose play them in reverse.
	/// </summary>
	public TweenPosition LeftPos;
	public TweenPosition RightPos;
	public TweenScale EquipAndItem;
	public TweenPosition HuoLu;
	public TweenPosition Exchange;

	/// <summary>
	/// Full-screen catcher. It is activated when the detail view opens, and its click runs
	/// TouchScreenClick to close the view.
	/// </summary>
	public GameObject TouchScreen;
	
	public UIButton Composebutton;
	public GameObject HuoluVisiable;
	/// <summary>
	/// Owned entry that is open in the detail view. It is read by UpdateCombine and
	/// ItemCombineButton and saved for Recover.
	/// </summary>
	private ClientDefine.S_Item m_CombineItem;
	/// <summary>
	/// Rebuilt by UpdateMainUI as m_CanCombine followed by m_NotCanCombine. Because of that order,
	/// an index below m_CanCombine.Count is a craftable entry.
	/// </summary>
	List<ClientDefine.S_Item>m_MainItem = new List<ClientDefine.S_Item>();  // 可以合成和不可以合成的集合
	List<ClientDefine.S_Item>m_CanCombine = new List<ClientDefine.S_Item>();	// 可以合成的集合
	List<ClientDefine.S_Item>m_NotCanCombine = new List<ClientDefine.S_Item>();	// 不可以合成的集合	
    List<ItemData> m_NoFormulaItem = new List<ItemData>();							// 不可合成的道具
	
	/// <summary>
	/// Left and right counterparts of the main lists. UpdateLeftUI and UpdateRightUI fill them the
	/// same way for the side button rows.
	/// </summary>
	List<ClientDefine.S_Item>m_LeftItem = new List<ClientDefine.S_Item>();				// 左边界面显示的道具
	List<ClientDefine.S_Item>m_LeftCanCombine = new List<ClientDefine.S_Item>();		// 左边可以合成的道具
	List<ClientDefine.S_Item>m_LeftNotCanCombine = new List<ClientDefine.S_Item>();	// 左边不可以合成的道具
	List<ItemData> m_LeftNoFormulaItem = new List<ItemData>();						// 不可合成的道具
	List<ClientDefine.S_Item>m_RightItem = new List<ClientDefine.S_Item>();			// 右边界面显示的道具
	List<ClientDefine.S_Item>m_RightCanCombine = new List<ClientDefine.S_Item>();		// 右边可以合成的道具
	List<ClientDefine.S_Item>m_RightNotCanCombine = new List<ClientDefine.S_Item>();	// 右边不可以合成的道具
	List<ItemData> m_RightNoFormulaItem = new List<ItemData>();						// 不可合成的道具

	/// <summary>
	/// Dim alphas for formula items the player lacks: 100/255 is about 0.39 for sprites and 200/255
	/// is about 0.78 for name text.
	/// </summary>
	float m_alph = 100f/255f;
	float m_text_alph = 200f/255f;

	/// <summary>
	/// Owned counts for qualities 2 to 5, stored at index quality - 2; for example, a quality 4
	/// entry counts at index 2.
	/// </summary>
	private int[] QualityNum = new int[4];

	/// <summary>
	/// First Combine instance that ran Awake. Later instances do not replace it.
	/// </summary>
	public static Combine Active = null;
	
	/// <summary>
	/// 是否允许通过无碰撞区来关闭合成界面。
	/// </summary>
	[HideInInspector]
	public bool canCloseCombineViaInput = true;
	
	/// <summary>
	/// Registers this instance as Active only if none is set. It also adds, rather than replaces, a
	/// click handler on the inherited close button when that button is assigned.
	/// </summary>
	void Awake()
	{
		if (Active == null)
		{
			Active = this;
		}
		
		if (m_CloseBtn != null)
		{
			UIEventListener.Get(m_CloseBtn).onClick += new UIEventListener.VoidDelegate(hideCombineBag);			
		}
	}

	/// <summary>
	/// Ignores which object was clicked and calls ItemBag.hide.
	/// </summary>
	private void hideCombineBag(GameObject clickTarget)
	{
		ItemBag.hide();
	}
	
	/// <summary>
	/// Returns true unconditionally.
	/// </summary>
	public override bool hasReceivedMsg()
	{
		return true;
	}

	/// <summary>
	/// Fills the static labels with localized strings by key, then wires the buttons. Clicks are
	/// assigned with =, replacing earlier handlers, while Press is added to the item buttons with
	/// +=.
	/// </summary>
	void Start () {
		m_Desc.text = Global.GetErrorString("28101");
		m_ClassTitleLabel.text = Global.GetErrorString("28102");
		m_EquipLabel.text = Global.GetErrorString("28103");
		m_Hat.text = Global.GetErrorString("28104");
		m_clothes.text = Global.GetErrorString("28105");
		m_Shoes.text = Global.GetErrorString("28106");
		m_OrnamentsLabel.text = Global.GetErrorString("28107");
		m_Ring.text = Global.GetErrorString("28108");
		m_Necklace.text = Global.GetErrorString("28109");
		m_WeaponsLabel.text = Global.GetErrorString("28110");
		m_Jian.text = Global.GetErrorString("28111");
		m_JianDun.text = Global.GetErrorString("28112");
		m_GongJian.text = Global.GetErrorString("28113");
		m_FaZhang.text = Global.GetErrorString("28114");
		m_RuneLabel.text = Global.GetErrorString("28115");
		m_RuneRing.text = Global.GetErrorString("28108");
		m_RuneNecklace.text = Global.GetErrorString("28109");
		m_PropertyDesLabel.text = Global.GetErrorString("28116");
		m_ZhanliLabel.text = Global.GetErrorString("28117");
		m_NeedMaterial.text = Global.GetErrorString("28119");
		m_ExchangeLabel.text = Global.GetErrorString("28120");
		m_ExchangeButtonLabel.text = Global.GetErrorString("28121");
		m_BackLabel.text = Global.GetErrorString("28064");

		// The page buttons reach their handlers only through these assignments. The item,
		// equipment, class, material and toggle lists must be filled in the inspector before Start
		// runs.
		UIEventListener.Get(NextPage).onClick = NextPageButon;
		UIEventListener.Get(ForwardPage).onClick = ForwardPageButon;
		
		foreach(ItemButton item in m_ItemButton)
		{
			UIEventListener.Get(item.Button).onClick = ItemButtonClick;
			UIEventListener.Get(item.Button).onPress += Press;
		}
		foreach(EquipWeaponsButton item in m_EquipWeaponsButton)
		{
			UIEventListener.Get(item.Button).onClick = EquipWeaponsButtonClick;
		}	
		
		foreach(ScrollViewItemClass item in m_ScrollViewItemClass)
		{
			UIEventListener.Get(item.ClickButton).onClick = OnclickItemClassBT;
		}	
		
		foreach(MaterialView item in m_MaterialView)
		{
			UIEventListener.Get(item.ItemButton).onClick = MaterialViewClick;
		}
		
		foreach(ToggleObj item in m_QualityClick)
		{
            // Every quality toggle starts enabled. Its click permission is tracked separately in
            // m_IsCanClick.
            UIEventListener.Get(item.m_ToggleObj).onClick = TabValueChange;
            UIButton toggleObj = item.m_ToggleObj.GetComponent<UIButton>();
            toggleObj.isEnabled = true;
		}
		
		UIEventListener.Get(TouchScreen).onClick = TouchScreenClick;
		// The panel starts on page 1, so there is no earlier page to go back to.
		ForwardPage.SetActive(false);
	}

	/// <summary>
	/// Per-frame refresh. Most of the work is gated so it runs only while the panel is in ST_SHOW,
	/// and the heavy rebuild runs only on the first shown frame.
	/// </summary>
	void Update () { 
        Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
		// While hidden, this re-arms the first-entry flag, so the next frame in which the panel is
		// shown rebuilds everything.
		if(m_currState != StateType.ST_SHOW)
        {
            b_firstEnterCurrentPage = true;
            return;
        }
        // First shown frame. Red points are refreshed, and QualityIndex is raised, never lowered,
        // to the highest quality among owned key-3 entries.
        if (b_firstEnterCurrentPage)
        {
            ShowRedPoint();
            if (m_sItemMap.ContainsKey(3))
            {
                // This visits slot keys 1 through Count. A key larger than Count, such as key 5 in
                // a map holding keys 1, 2 and 5, is not visited; the later slot loops in this
                // class follow the same pattern.
                for (int i = 0; i < m_sItemMap[3].m_itemMapType.Count; i++)
                {
                    if (m_sItemMap[3].m_itemMapType.ContainsKey((i + 1)))
                    {
                        ClientDefine.S_Item Item = m_sItemMap[3].m_itemMapType[(i + 1)];
                        ItemData itemdata = DataTables.GetItemData(m_sItemMap[3].m_itemMapType[(i + 1)].m_tableID);
                        if (itemdata.m_Quality > QualityIndex)
                        {
                            QualityIndex = itemdata.m_Quality;
                        }
                    }
                }
            }

			// Entering the panel makes every quality toggle clickable again, including the one
			// currently selected.
			for(int i=0; i < m_QualityClick.Count; i++)
			{
				m_QualityClick[i].m_IsCanClick = true;
			}

			// Coming back from a battle started from this panel restores the quality and page
			// saved by MaterialViewClick, then clears the flag so this happens once. On a normal
			// entry the page resets to 1.
			if(ClientDataManager.CurrNewPlayerData.m_fromCombineToBattle)
			{
				QualityIndex = ClientDataManager.CurrNewPlayerData.m_markQualiyIndex;
				CurrentPageNum = ClientDataManager.CurrNewPlayerData.m_markCurrPageNum;

				ClientDataManager.CurrNewPlayerData.m_fromCombineToBattle = false;

				// When the restored page is above 1, the back button and page label are shown at
				// once, because the page-1 branch below would otherwise leave them hidden.
				if(CurrentPageNum > 1)
				{
					ForwardPage.SetActive(true);
					PageLabel0.text = CurrentPageNum.ToString();
				}
			}else{
				CurrentPageNum = 1;
			}
            // Uses m_MainItem as it stands from the previous build. UpdateMainUI later in this
            // frame recomputes the list after re-sorting.
            NoGetFormula(QualityIndex);
        }
        
        if (EquipCompose == true)
        {
            UIEquipObject.SetActive(false);
        }
        // Page 1 always shows its number and hides the back button. This also undoes
        // InitMoveBackGroundPosition hiding the back button.
        if (CurrentPageNum == 1)
        {
			PageLabel0.text = CurrentPageNum.ToString();
            ForwardPage.SetActive(false);
        }

        // Counts entries that pass the current filter to decide whether another page exists. In
        // type mode, an entry counts only when its quality equals QualityIndex and its formula
        // m_Type equals m_IndexButton + 1.
        if(m_sItemMap.ContainsKey(3))
		{
			int i_count = 0;
			ItemData itemdata = null;
			for(int i = 0; i < m_sItemMap[3].m_itemMapType.Count; i++)
			{
                if (m_sItemMap[3].m_itemMapType.ContainsKey((i + 1)))
				{
                    itemdata = DataTables.GetItemData(m_sItemMap[3].m_itemMapType[(i + 1)].m_tableID);
					if(b_EquipWaepon == false)
					{
						if(QualityIndex == itemdata.m_Quality)
						{
							i_count +=1;
						}
					}else{
						FormulaData formula = null;
						if(itemdata.m_Quality == QualityIndex)
						{
							formula = DataTables.GetFormulaData(itemdata.m_ClassID);
						}
						if(formula != null)
						{
							if(m_IndexButton + 1 == formula.m_Type)
							{
								i_count +=1;
							}
						}
					}
				}
			}

            // Formula items the player lacks also occupy slots. With 11 entries in total, page 1
            // shows the next button (11 > 8) and page 2 hides it (11 > 16 is false).
            i_count += m_NoFormulaItem.Count;
	       	if (i_count > (CurrentPageNum * 8))
	       	{
	       		NextPage.SetActive(true);	
	       	}
	       	else
	       	{
	       		NextPage.SetActive(false);
	       	}
		}
        else
        {
            NextPage.SetActive(false);
        }
        ItemTitleCurrentLabel();
		// CanNotChangeInfo is true until a tab, page or equipment click clears it, and MovingStop
		// sets it again. All five quality cases load the same string key, and other quality values
		// leave the label as it was.
		if (CanNotChangeInfo == true)
        { 
			switch (QualityIndex)
			{
				case 1:
					ItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
					break;
				case 2:
					ItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
					break;
				case 3:
					ItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
					break;
				case 4:
					ItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
					break;
				case 5:
					ItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
					break;
			}
		}

		// Serves the request from ItemButtonClick or Recover. Running it here means the detail
		// view is built in the same frame as the list state it reads.
		if (b_UpdateMatrrial == true)
		{
			UpdateCombine();
		}
		// Runs after the checks above, so the rebuild sees this frame's page and quality. Every
		// button in the list is hidden, not only the eight slots UpdateMainUI resets, before the
		// flag is cleared.
		if (b_firstEnterCurrentPage)
		{
            for (int i = 0; i < m_ItemButton.Count; i++)
            {
                m_ItemButton[i].Button.SetActive(false);
            }
			UIEquipObject.SetActive(false);
			UpdateMainUI();
			b_firstEnterCurrentPage = false;
		}
	}
	
	/// <summary>
	/// Builds the detail view for m_CombineItem: it shows the produced item's fight value and first
	/// two attributes, then each material's owned count, the shortfall, its diamond cost and
	/// whether crafting is possible. It returns early, with no tweens played, when nothing is
	/// selected or no formula is found.
	/// </summary>
	public void UpdateCombine()
	{
		// The material list and the request flag are cleared before any early return, so a failed
		// build does not repeat every frame.
		m_ComposeMaterial.Clear();
		b_UpdateMatrrial = false;
		Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
		ItemData itemdata = null;
		if (m_CombineItem != null)
        {
            itemdata = m_CombineItem.m_data;
        }

		// Both branches do the same lookup. When the player has no key-3 entry, m_formulaData
		// keeps whatever it held before.
		if(b_EquipWaepon == false)
		{
			if(m_sItemMap.ContainsKey(3))
			{
                if (itemdata == null)
                {
                    return;
                }
                m_formulaData = DataTables.GetFormulaData(itemdata.m_ClassID);
			}
		}else{
			if(m_sItemMap.ContainsKey(3))
			{
                if (itemdata == null)
                {
                    return;
                }
                m_formulaData = DataTables.GetFormulaData(itemdata.m_ClassID);
			}
		}
        if (m_formulaData == null)
		{
            return;
		}

        // Fight value is the base value times the base attribute's m_FightValueParam. Each extra
        // attribute that resolves to an AttrEnumData adds its value times that same base
        // parameter, with each term truncated to int. Example: base 200 at 1.5 gives 300, extra 40
        // adds 60, so the total is 360 and 360 / 10 shows 36.
        EquipData m_equipdata = DataTables.GetEquipData(m_formulaData.m_ProduceItemID);
        AttrEnumData wulimogong = DataTables.GetAttrEnumData(m_equipdata.m_BaseAttrType);
        int fightvalue = (int)(m_equipdata.m_BaseAttrValue * wulimogong.m_FightValueParam);
         AttrEnumData m_exAttrType1 = DataTables.GetAttrEnumData(m_equipdata.m_ExAttrType1);
         if (m_exAttrType1 != null)
         {
             fightvalue += (int)(m_equipdata.m_ExAttrValue1 * wulimogong.m_FightValueParam);
         }
         AttrEnumData m_exAttrType2 = DataTables.GetAttrEnumData(m_equipdata.m_ExAttrType2);
         if (m_exAttrType2 != null)
         {
             fightvalue += (int)(m_equipdata.m_ExAttrValue2 * wulimogong.m_FightValueParam);
         }
         AttrEnumData m_exAttrType3 = DataTables.GetAttrEnumData(m_equipdata.m_ExAttrType3);
         if (m_exAttrType3 != null)
         {
             fightvalue += (int)(m_equipdata.m_ExAttrValue3 * wulimogong.m_FightValueParam);
         }
         // Integer division, so any remainder below 10 is dropped.
         fightvalue /= 10;
         FightPower.text = fightvalue.ToString();
         WuliAttackDes.text = Global.GetString(wulimogong.m_EnumExplain);
         WuliAttack.text = ("+" + m_equipdata.m_BaseAttrValue.ToString());
         // The second stat row shows only the first extra attribute. It is hidden when that
         // attribute type does not resolve.
         AttrEnumData youbuType = DataTables.GetAttrEnumData(m_equipdata.m_ExAttrType1);
         if (youbuType != null)
         {
             WuliFangyuDes.gameObject.SetActive(true);
             WuliFangyu.gameObject.SetActive(true);
             WuliFangyuDes.text = Global.GetString(youbuType.m_EnumExplain);
             WuliFangyu.text = ("+" + m_equipdata.m_ExAttrValue1.ToString());
         }
         else
         {
             WuliFangyuDes.gameObject.SetActive(false);
             WuliFangyu.gameObject.SetActive(false);
         }

         // Opens the detail view: the tweens play forward and the touch catcher is shown so a tap
         // outside can close it.
         Exchange.gameObject.SetActive(true);
         LeftPos.GetComponent<TweenPosition>().enabled = true;
         LeftPos.PlayForward();
         RightPos.GetComponent<TweenPosition>().enabled = true;
         RightPos.PlayForward();
         HuoLu.GetComponent<TweenPosition>().enabled = true;
         HuoLu.PlayForward();
         Exchange.GetComponent<TweenPosition>().enabled = true;
         Exchange.PlayForward();
         EquipAndItem.GetComponent<TweenScale>().enabled = true;
         EquipAndItem.PlayForward();
         TouchScreen.SetActive(true);

		// Frame, background, name colour and icon come from the produced item, not from the owned
		// entry that was clicked.
		ItemData m_itemdata = DataTables.GetItemData(m_formulaData.m_ProduceItemID);

		ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(m_itemdata.m_Quality,m_itemdata.m_ClassValue1,m_itemdata.m_Type));
		Name.text = Global.GetString(m_itemdata.m_Name);
		Name.color = Global.colorOfQuality(m_itemdata.m_Quality);

		ItemColor.spriteName = (UIGlobal.BGNameFromQuality(m_itemdata.m_Quality));
		ABLoader.setItemIcon(ItemIcon,m_itemdata.m_Icon);
		// Starts true. Material 1 sets it from its own check, materials 2 and 3 can only lower it,
		// and a missing key-1 group lowers it. A formula with no materials leaves it true.
		bool b_IsContainsItemGuid = true;
		ConsumeDiamondNum1 = 0;
        ConsumeDiamondNum2 = 0;
        ConsumeDiamondNum3 = 0;
        NeedCount1 = 0;
        NeedCount2 = 0;
        NeedCount3 = 0;
        // Material row 1. The owned count comes from the last key-1 entry whose table ID matches,
        // so stacks are not added together. Shortfall is required minus owned; for example, need 5
        // with 3 owned gives NeedCount1 = 2 and, at 10 diamonds each, cost 20. With 7 owned it
        // goes to -2 and -20, and the cost is clamped to 0 further down.
        if (m_formulaData.m_MaterialID1 > 0)
		{
			m_ComposeMaterial.Add(m_formulaData.m_MaterialID1);
			ItemData Material1 = DataTables.GetItemData(m_formulaData.m_MaterialID1);
			m_MaterialView[0].m_Material.SetActive(true);
			m_MaterialView[0].ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(Material1.m_Quality,Material1.m_ClassValue1,Material1.m_Type));
			m_MaterialView[0].ItemColor.spriteName = (UIGlobal.BGNameFromQuality(Material1.m_Quality));
			ABLoader.setItemIcon(m_MaterialView[0].ItemIcon,Material1.m_Icon);
			int Current = m_formulaData.m_MaterialNum1;
			m_MaterialView[0].MaxNum.text = Current.ToString();
			bool b_GetMaterial = true;
			int i_GetNumber = 0;
			if(m_sItemMap.ContainsKey(1))
			{
                for (int i = 0; i < m_sItemMap[1].m_itemMapType.Count; i++)
				{
                    if (m_sItemMap[1].m_itemMapType.ContainsKey((i + 1)))
                    {
                        if (m_sItemMap[1].m_itemMapType[(i + 1)].m_tableID == m_formulaData.m_MaterialID1)
					    {
                            i_GetNumber = m_sItemMap[1].m_itemMapType[(i + 1)].m_num;
						    m_MaterialView[0].CurrentNum.text = i_GetNumber.ToString();
						    b_GetMaterial = false;
					    }
                    }
				}
				// If no stack matched, the row still shows 0 owned.
				if (b_GetMaterial == true)
				{
					m_MaterialView[0].CurrentNum.text = i_GetNumber.ToString();
				}
				// Material 1 assigns the flag outright instead of only lowering it, which is
				// correct because it is the first check.
				if(i_GetNumber < Current)
				{
					b_IsContainsItemGuid = false;
				}else{
					b_IsContainsItemGuid = true;
				}
				NeedCount1 = Current - i_GetNumber;
                ConsumeDiamondNum1 = Material1.m_Diamond * NeedCount1;
			}
            else
            {
                b_IsContainsItemGuid = false;
                NeedCount1 = Current - i_GetNumber;
                ConsumeDiamondNum1 = Material1.m_Diamond * NeedCount1;
                m_MaterialView[0].CurrentNum.text = i_GetNumber.ToString();
            }

		}else{
			// A formula without a first material hides that row. Its shortfall and cost stay at
			// the zero set above.
			m_MaterialView[0].m_Material.SetActive(false);
		}
		// Material row 2 uses the same count, shortfall and cost rules as row 1.
		if(m_formulaData.m_MaterialID2 > 0)
		{
			m_ComposeMaterial.Add(m_formulaData.m_MaterialID2);
			ItemData Material2 = DataTables.GetItemData(m_formulaData.m_MaterialID2);
			m_MaterialView[1].m_Material.SetActive(true);
			m_MaterialView[1].ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(Material2.m_Quality,Material2.m_ClassValue1,Material2.m_Type));
			m_MaterialView[1].ItemColor.spriteName = (UIGlobal.BGNameFromQuality(Material2.m_Quality));
			ABLoader.setItemIcon(m_MaterialView[1].ItemIcon,Material2.m_Icon);
			int Current = m_formulaData.m_MaterialNum2;
			m_MaterialView[1].MaxNum.text = Current.ToString();
			bool b_GetMaterial = true;
			int i_GetNumber = 0;
			if(m_sItemMap.ContainsKey(1))
			{
                for (int i = 0; i < m_sItemMap[1].m_itemMapType.Count; i++)
				{
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(i + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(i + 1)].m_tableID == m_formulaData.m_MaterialID2)
					    {
                            i_GetNumber = m_sItemMap[1].m_itemMapType[(i + 1)].m_num;
						    m_MaterialView[1].CurrentNum.text = i_GetNumber.ToString();
						    b_GetMaterial = false;
					    }
                    }
				}
				if (b_GetMaterial == true)
				{
					m_MaterialView[1].CurrentNum.text = i_GetNumber.ToString();
				}
				// Only lowers the flag, so a shortfall found at material 1 is never overturned
				// here.
				if(b_IsContainsItemGuid)
				{
					if(i_GetNumber < Current)
					{
						b_IsContainsItemGuid = false;
					}else{
						b_IsContainsItemGuid = true;
					}
				}
				NeedCount2 = Current - i_GetNumber;
                ConsumeDiamondNum2 = Material2.m_Diamond * NeedCount2;
			}
            else
            {
                b_IsContainsItemGuid = false;
                NeedCount2 = Current - i_GetNumber;
                ConsumeDiamondNum2 = Material2.m_Diamond * NeedCount2;
                m_MaterialView[1].CurrentNum.text = i_GetNumber.ToString();
            }
		}else{
			m_MaterialView[1].m_Material.SetActive(false);
		}
		// Material row 3, same rules as rows 1 and 2.
		if(m_formulaData.m_MaterialID3 > 0)
		{
			m_ComposeMaterial.Add(m_formulaData.m_MaterialID3);
			ItemData Material3 = DataTables.GetItemData(m_formulaData.m_MaterialID3);
			m_MaterialView[2].m_Material.SetActive(true);
			m_MaterialView[2].ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(Material3.m_Quality,Material3.m_ClassValue1,Material3.m_Type));
			m_MaterialView[2].ItemColor.spriteName = (UIGlobal.BGNameFromQuality(Material3.m_Quality));
			ABLoader.setItemIcon(m_MaterialView[2].ItemIcon,Material3.m_Icon);
			int Current = m_formulaData.m_MaterialNum3;
			m_MaterialView[2].MaxNum.text = Current.ToString();
			bool b_GetMaterial = true;
			int i_GetNumber = 0;
			if(m_sItemMap.ContainsKey(1))
			{
                for (int i = 0; i < m_sItemMap[1].m_itemMapType.Count; i++)
				{
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(i + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(i + 1)].m_tableID == m_formulaData.m_MaterialID3)
					    {
                            i_GetNumber = m_sItemMap[1].m_itemMapType[(i + 1)].m_num;
						    m_MaterialView[2].CurrentNum.text = i_GetNumber.ToString();
						    b_GetMaterial = false;
					    }
                    }
				}
				if (b_GetMaterial == true)
				{
					m_MaterialView[2].CurrentNum.text = i_GetNumber.ToString();
				}
				if(b_IsContainsItemGuid)
				{
					if(i_GetNumber < Current)
					{
						b_IsContainsItemGuid = false;
					}else{
						b_IsContainsItemGuid = true;
					}
				}
				NeedCount3 = Current - i_GetNumber;
                ConsumeDiamondNum3 = Material3.m_Diamond * NeedCount3;
			}
            else
            {
                b_IsContainsItemGuid = false;
                NeedCount3 = Current - i_GetNumber;
                ConsumeDiamondNum3 = Material3.m_Diamond * NeedCount3;
                m_MaterialView[2].CurrentNum.text = i_GetNumber.ToString();
            }
		}else{
			m_MaterialView[2].m_Material.SetActive(false);
		}

        // The compose button and b_MaterialIsEnough follow the combined result. Through the
        // property setter, StoveShift receives the same value.
        if (!b_IsContainsItemGuid)
        {
            Composebutton.enabled = false;
			b_MaterialIsEnough = false;
        }
        else
        {
			
			b_MaterialIsEnough = true;
            Composebutton.enabled = true;
        }
        // Surplus materials give negative costs. Clamping keeps a surplus from reducing the
        // diamonds another material needs.
        if (ConsumeDiamondNum1 < 0)
        {
            ConsumeDiamondNum1 = 0;
        }
        if (ConsumeDiamondNum2 < 0)
        {
            ConsumeDiamondNum2 = 0;
        }
        if (ConsumeDiamondNum3 < 0)
        {
            ConsumeDiamondNum3 = 0;
        }
        // Unscaled total kept as text. ExchangeButton shows this value, while the label below
        // shows a scaled one.
        int Conditons1 = ConsumeDiamondNum1 + ConsumeDiamondNum2 + ConsumeDiamondNum3;
        myAllMaterialConsumeNum = (Conditons1).ToString();
        // The exchange row appears only when some material is short. NeedCount values are negative
        // for a surplus, so only positive ones count.
        if (NeedCount1 > 0 || NeedCount2 > 0 || NeedCount3 > 0)
        {
            Exchange.gameObject.SetActive(true);
			// The label shows the total times m_MjlmComposeStuffBuyPer / 100, with that division
			// done before the multiplication.
			AllMaterialConsumeNum.text = (int.Parse(myAllMaterialConsumeNum) * (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmComposeStuffBuyPer / 100)).ToString();
		}
        else
        {
            Exchange.gameObject.SetActive(false);
        }
	}
	/// <summary>
	/// Rebuilds the main page: it refreshes the quality counts, sorts owned key-3 entries that pass
	/// the current filter into m_MainItem, recomputes the formula items the player lacks, and fills
	/// the eight slots for CurrentPageNum. Slots not filled stay hidden.
	/// </summary>
	public void UpdateMainUI()
	{
        TuZhiNum();
        // Only slots 0 to 7 are reset here, and each index later shows on slot index % 8.
        for (int i = 0; i < 8; i++)
        {
            m_ItemButton[i].Button.SetActive(false);
        }

		// The three lists are cleared on every call, so the result depends only on the current
		// item map and filter.
		Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        m_MainItem.Clear();
        m_CanCombine.Clear();
        m_NotCanCombine.Clear();

		// MaxPosNum of the key-3 group. A missing group or a zero value takes the branch below,
		// which shows only the formula items the player lacks.
		int i_Positon = 0;  
        if (m_sItemMap.ContainsKey(3))
        {
            i_Positon = m_sItemMap[3].MaxPosNum;
        }

		if(m_sItemMap.ContainsKey(3) == false || i_Positon == 0)
		{
            // m_MainItem was just cleared, so every index in this branch falls into
            // m_NoFormulaItem. Every slot shown here is dimmed and marked as lacking a formula.
            NoGetFormula(QualityIndex);   // 得到不可合成的道具
            for (int i = 0; i < m_NoFormulaItem.Count; i++)
            {
                // Page window. On page 3, Greater is 16 and Less is 24, so indices 16 to 23 fill
                // slots 0 to 7.
                int Greater = (CurrentPageNum - 1) * 8;
                int Less = Greater + 8;
                ItemData itemData = null;
                if (i < m_MainItem.Count)
                {
                    itemData = DataTables.GetItemData(m_MainItem[i].m_tableID);
                }else{
                    itemData = m_NoFormulaItem[i - m_MainItem.Count];
                }


                // Entries whose class ID has no formula are skipped. Their slot stays hidden, so a
                // page can show fewer than eight buttons.
                FormulaData formulaData1 = DataTables.GetFormulaData(itemData.m_ClassID);
                if (formulaData1 == null)
                {
                    continue;
                }
                ItemData formulaData2 = DataTables.GetItemData(formulaData1.m_ProduceItemID);

                if (Greater <= i && i < Less)
				{
					m_ItemButton[i % 8].Button.SetActive(true);					
					m_ItemButton[i % 8].ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type));
	                m_ItemButton[i % 8].Name.text = Global.GetString(formulaData2.m_Name);
					m_ItemButton[i % 8].Name.color = Global.colorOfQuality(itemData.m_Quality);
					m_ItemButton[i % 8].ItemColor.spriteName = (UIGlobal.BGNameFromQuality(itemData.m_Quality));
					ABLoader.setItemIcon(m_ItemButton[i % 8].ItemIcon,itemData.m_Icon);
                    if (i < m_MainItem.Count)
                    {
                        m_ItemButton[i % 8].Level.gameObject.SetActive(true);
                        m_ItemButton[i % 8].Level.text = (m_MainItem[i].m_num).ToString();
                    }else{
                        m_ItemButton[i % 8].Level.gameObject.SetActive(false);
                    }
	                if (i < m_MainItem.Count)
	                {
                        if (i < m_CanCombine.Count)
                        {
                            m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                        }else{
                            m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGroundAlpha";
                        }
						m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 1f;
                        m_ItemButton[i % 8].m_IsNoFormula = false;
		                m_ItemButton[i % 8].ItemFrameColor.alpha = 1;
		                m_ItemButton[i % 8].Name.alpha = 1;
						m_ItemButton[i % 8].Name.effectColor = new Color(m_ItemButton[i % 8].Name.effectColor.r,m_ItemButton[i % 8].Name.effectColor.g,m_ItemButton[i % 8].Name.effectColor.b,(1));
		                m_ItemButton[i % 8].ItemColor.alpha = 1;
		                m_ItemButton[i % 8].ItemIcon.alpha = 1;
					}else{						
                        m_ItemButton[i % 8].m_IsNoFormula = true;
						m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
						m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = m_alph;
                        m_ItemButton[i % 8].ItemFrameColor.alpha = m_alph;
                        m_ItemButton[i % 8].Name.alpha = m_text_alph;
						m_ItemButton[i % 8].Name.effectColor = new Color(m_ItemButton[i % 8].Name.effectColor.r,m_ItemButton[i % 8].Name.effectColor.g,m_ItemButton[i % 8].Name.effectColor.b,(m_alph));
                        m_ItemButton[i % 8].ItemColor.alpha = m_alph;
                        m_ItemButton[i % 8].ItemIcon.alpha = m_alph;
					}
				}
			}

        	// The back button follows the page number on every rebuild.
        	if (CurrentPageNum > 1)
			{
				ForwardPage.SetActive(true);
			}else{
				ForwardPage.SetActive(false);
			}
		   	return;
		}

        // Only entries of item type 3 are sorted. In quality mode they must match QualityIndex; in
        // type mode their formula m_Type must equal m_IndexButton + 1, whatever their quality.
        for(int i = 0; i < m_sItemMap[3].m_itemMapType.Count; i++)
		{
            int Greater = (CurrentPageNum - 1) * 8; 
            if (m_sItemMap[3].m_itemMapType.ContainsKey(i + 1))
            {
                ClientDefine.S_Item Item = m_sItemMap[3].m_itemMapType[(i + 1)];
                ItemData itemData = DataTables.GetItemData(m_sItemMap[3].m_itemMapType[(i + 1)].m_tableID);
                FormulaData formulaData1 = DataTables.GetFormulaData(itemData.m_ClassID);
                if (formulaData1 == null)
                {
                    continue;
                }

                ItemData formulaData2 = DataTables.GetItemData(formulaData1.m_ProduceItemID);
                if (itemData.m_Type == 3)
                {
                    if (b_EquipWaepon == false)
                    {
                        if (itemData.m_Quality == QualityIndex)
                        {
                            SortCanCombine(Item);       // 依据是否可以合成对道具进行分类
                        }
                    }else{
                        FormulaData formula = null;
                        formula = DataTables.GetFormulaData(itemData.m_ClassID);
                        if (m_IndexButton + 1 == formula.m_Type)
                        {
                            SortCanCombine(Item);
                        }
                    }
                }
            }
		}
        // Craftable entries come first, then the rest. Later code relies on this order when it
        // compares indices with m_CanCombine.Count.
        for (int i = 0; i < m_CanCombine.Count; i++)
        {
            m_MainItem.Add(m_CanCombine[i]);
        }
        for (int i = 0; i < m_NotCanCombine.Count; i++)
        {
            m_MainItem.Add(m_NotCanCombine[i]);
        }

        // Runs after m_MainItem is built, so in quality mode the owned formula items are removed
        // from the list of ones the player lacks.
        NoGetFormula(QualityIndex);   // 得到不可合成的道具
        // One index runs over owned entries first and then the lacking ones. For example, with 5
        // owned entries, index 6 is m_NoFormulaItem[1].
        for (int i = 0; i < m_MainItem.Count + m_NoFormulaItem.Count; i++)
        {
            int Greater = (CurrentPageNum - 1) * 8;
            int Less = Greater + 8;
            ItemData itemData = null;
            if (i < m_MainItem.Count)
            {
                itemData = DataTables.GetItemData(m_MainItem[i].m_tableID);
            }else{
                itemData = m_NoFormulaItem[i - m_MainItem.Count];
            }


            FormulaData formulaData1 = DataTables.GetFormulaData(itemData.m_ClassID);
            if (formulaData1 == null)
            {
                continue;
            }
            ItemData formulaData2 = DataTables.GetItemData(formulaData1.m_ProduceItemID);

            if (Greater <= i && i < Less)
			{
				m_ItemButton[i % 8].Button.SetActive(true);					
					
				m_ItemButton[i % 8].ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type));
                m_ItemButton[i % 8].Name.text = Global.GetString(formulaData2.m_Name);
				m_ItemButton[i % 8].Name.color = Global.colorOfQuality(itemData.m_Quality);
				m_ItemButton[i % 8].ItemColor.spriteName = (UIGlobal.BGNameFromQuality(itemData.m_Quality));
				ABLoader.setItemIcon(m_ItemButton[i % 8].ItemIcon,itemData.m_Icon);
                // Only owned entries show a count, taken from the entry's m_num.
                if (i < m_MainItem.Count)
                {
                    m_ItemButton[i % 8].Level.gameObject.SetActive(true);
                    m_ItemButton[i % 8].Level.text = (m_MainItem[i].m_num).ToString();
                }else{
                    m_ItemButton[i % 8].Level.gameObject.SetActive(false);
                }
                if (i < m_MainItem.Count)
                {
                    // The background sprite marks craftable and non-craftable owned entries, while
                    // alpha stays at full for both.
                    if (i < m_CanCombine.Count)
                    {
                        m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                    }else{
                        m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGroundAlpha";
                    }
					m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 1f;
                    m_ItemButton[i % 8].m_IsNoFormula = false;
	                m_ItemButton[i % 8].ItemFrameColor.alpha = 1;
	                m_ItemButton[i % 8].Name.alpha = 1;
					m_ItemButton[i % 8].Name.effectColor = new Color(m_ItemButton[i % 8].Name.effectColor.r,m_ItemButton[i % 8].Name.effectColor.g,m_ItemButton[i % 8].Name.effectColor.b,(1));
	                m_ItemButton[i % 8].ItemColor.alpha = 1;
	                m_ItemButton[i % 8].ItemIcon.alpha = 1;
				}else{
					
                    // Lacking entries are dimmed and flagged. ItemButtonClick then opens nothing
                    // for them, and Press shows a tooltip instead.
                    m_ItemButton[i % 8].m_IsNoFormula = true;
					m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
					m_ItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 0.6f;
                    m_ItemButton[i % 8].ItemFrameColor.alpha = m_alph;
                    m_ItemButton[i % 8].Name.alpha = m_text_alph;
					m_ItemButton[i % 8].Name.effectColor = new Color(m_ItemButton[i % 8].Name.effectColor.r,m_ItemButton[i % 8].Name.effectColor.g,m_ItemButton[i % 8].Name.effectColor.b,(m_alph));
                    m_ItemButton[i % 8].ItemColor.alpha = m_alph;
                    m_ItemButton[i % 8].ItemIcon.alpha = m_alph;
				}
            }
        }

       	if (CurrentPageNum > 1)
		{
			ForwardPage.SetActive(true);
		}else{
			ForwardPage.SetActive(false);
		}
	}
    // 依据是否可以合成对道具进行分类
    private void SortCanCombine(ClientDefine.S_Item Item)
    {
        // Adds Item to m_CanCombine when every material of its formula is held in a single key-1
        // stack of at least the required size, and to m_NotCanCombine otherwise. An item without a
        // formula is added to neither list.
        Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        ItemData itemData = DataTables.GetItemData(Item.m_tableID);
        FormulaData formulaData = DataTables.GetFormulaData(itemData.m_ClassID);
        if (formulaData == null)
        {
            return;
        }

        // The materials are checked in order, and each later check runs only if the earlier ones
        // passed. If the first material ID is not above zero, the flag stays false and the item
        // always lands in m_NotCanCombine.
        bool b_GetMainMaterial = false;
        if (formulaData.m_MaterialID1 > 0)
        {
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID1)
                        {
                            // A single stack must hold the whole amount. Two stacks of 3 against a
                            // need of 5 do not pass. The first stack that passes ends the scan.
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum1)
                            {
                                b_GetMainMaterial = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Resetting the flag before searching makes this material's result decide the outcome. A
        // material ID of zero or less skips the check and keeps the earlier result.
        if (b_GetMainMaterial == true && formulaData.m_MaterialID2 > 0)
        {
            b_GetMainMaterial = false;
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID2)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum2)
                            {
                                b_GetMainMaterial = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (b_GetMainMaterial == true && formulaData.m_MaterialID3 > 0)
        {
            b_GetMainMaterial = false;
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID3)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum3)
                            {
                                b_GetMainMaterial = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Insertion order follows the caller's slot order, so each list keeps the item map's key
        // order.
        if (b_GetMainMaterial == true)
        {
            m_CanCombine.Add(Item);
        }else{
            m_NotCanCombine.Add(Item);
        }
    }
	// 更新左边的界面
    private void UpdateLeftUI()
    {
        // Left-row counterpart of UpdateMainUI, filling m_ForgradItemButton from m_LeftItem. Rows
        // are drawn only in quality mode; in type mode the entries are sorted but every left
        // button stays hidden.
        m_LeftItem.Clear();
        m_LeftCanCombine.Clear();
        m_LeftNotCanCombine.Clear();
        Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        for (int i = 0; i < 8; i++)
        {
            m_ForgradItemButton[i].Button.SetActive(false);
        }
        int i_Positon = 0;
        if (m_sItemMap.ContainsKey(3))
        {
            i_Positon = m_sItemMap[3].MaxPosNum;
        }
        // With no owned formula items, the left row shows the lacking formula items. m_LeftItem
        // was just cleared, so every index takes the lacking branch.
        if (m_sItemMap.ContainsKey(3) == false || i_Positon == 0)
        {
            if (b_EquipWaepon == false)
            {
                NoGetFormula(QualityIndex);   // 得到不可合成的道具
                for (int i = 0; i < m_NoFormulaItem.Count; i++)
                {
                    int Greater = (CurrentPageNum - 1) * 8;
                    int Less = Greater + 8;
                    ItemData itemData = null;
                    if (i < m_LeftItem.Count)
                    {
                        itemData = DataTables.GetItemData(m_LeftItem[i].m_tableID);
                    }
                    else
                    {
                        itemData = m_NoFormulaItem[i - m_LeftItem.Count];
                    }
                    FormulaData formulaData1 = DataTables.GetFormulaData(itemData.m_ClassID);
                    if (formulaData1 == null)
                    {
                        continue;
                    }
                    ItemData formulaData2 = DataTables.GetItemData(formulaData1.m_ProduceItemID);
                    if (Greater <= i && i < Less)
                    {
                        m_ForgradItemButton[i % 8].Button.SetActive(true);
                        m_ForgradItemButton[i % 8].ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type));
                        m_ForgradItemButton[i % 8].Name.text = Global.GetString(formulaData2.m_Name);
                        m_ForgradItemButton[i % 8].Name.color = Global.colorOfQuality(itemData.m_Quality);
                        m_ForgradItemButton[i % 8].ItemColor.spriteName = (UIGlobal.BGNameFromQuality(itemData.m_Quality));
                        ABLoader.setItemIcon(m_ForgradItemButton[i % 8].ItemIcon, itemData.m_Icon);
                        // The styling checks compare the index with m_MainItem and m_CanCombine
                        // from the main view's last sort, not with the left lists.
                        if (i < m_MainItem.Count)
                        {
                            if (i < m_CanCombine.Count)
                            {
                                m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                            }
                            else
                            {
                                m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGroundAlpha";
                            }
                            m_ForgradItemButton[i % 8].Level.gameObject.SetActive(true);
                            m_ForgradItemButton[i % 8].Level.text = (m_LeftItem[i].m_num).ToString();
                            m_ForgradItemButton[i % 8].m_IsNoFormula = false;
                            m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 1f;
                            m_ForgradItemButton[i % 8].ItemFrameColor.alpha = 1;
                            m_ForgradItemButton[i % 8].Name.alpha = 1;
                            m_ForgradItemButton[i % 8].ItemColor.alpha = 1;
                            m_ForgradItemButton[i % 8].ItemIcon.alpha = 1;
                        }
                        else
                        {
                            m_ForgradItemButton[i % 8].Level.gameObject.SetActive(false);
                            m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                            m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 0.6f;
                            m_ForgradItemButton[i % 8].m_IsNoFormula = true;
                            m_ForgradItemButton[i % 8].ItemFrameColor.alpha = 0.6f;
                            m_ForgradItemButton[i % 8].Name.alpha = 0.6f;
                            m_ForgradItemButton[i % 8].ItemColor.alpha = 0.6f;
                            m_ForgradItemButton[i % 8].ItemIcon.alpha = 0.6f;
                        }
                    }
                }
            }
            return;
        }

        // Same filter as the main view: type 3 only, then quality or formula type depending on
        // b_EquipWaepon.
        for (int key = 0; key < m_sItemMap[3].m_itemMapType.Count; key++)
        {
            int Greater = (CurrentPageNum - 1) * 8;
            if (m_sItemMap[3].m_itemMapType.ContainsKey(key + 1))
            {
                ItemData itemData = DataTables.GetItemData(m_sItemMap[3].m_itemMapType[(key + 1)].m_tableID);
                FormulaData formulaData1 = DataTables.GetFormulaData(itemData.m_ClassID);
                if (formulaData1 == null)
                {
                    continue;
                }

                ItemData formulaData2 = DataTables.GetItemData(formulaData1.m_ProduceItemID);
                if (itemData.m_Type == 3)
                {
                    if (b_EquipWaepon == false)
                    {
                        if (itemData.m_Quality == QualityIndex)
                        {
                            SortLeftCanCombine(m_sItemMap[3].m_itemMapType[(key + 1)]);       // 依据是否可以合成对道具进行分类
                        }
                    }
                    else
                    {
                        FormulaData formula = null;
                        formula = DataTables.GetFormulaData(itemData.m_ClassID);
                        if (m_IndexButton + 1 == formula.m_Type)
                        {
                            SortLeftCanCombine(m_sItemMap[3].m_itemMapType[(key + 1)]);
                        }
                    }
                }
            }
        }
        // The lists are merged and drawn only in quality mode. The lacking items come from
        // m_NoFormulaItem as last built by NoGetFormula.
        if (b_EquipWaepon == false)
        {
            for (int i = 0; i < m_LeftCanCombine.Count; i++)
            {
                m_LeftItem.Add(m_LeftCanCombine[i]);
            }
            for (int i = 0; i < m_LeftNotCanCombine.Count; i++)
            {
                m_LeftItem.Add(m_LeftNotCanCombine[i]);
            }

            for (int i = 0; i < m_LeftItem.Count + m_NoFormulaItem.Count; i++)
            {
                int Greater = (CurrentPageNum - 1) * 8;
                int Less = Greater + 8;
                ItemData itemData = null;
                if (i < m_LeftItem.Count)
                {
                    itemData = DataTables.GetItemData(m_LeftItem[i].m_tableID);
                }
                else
                {
                    itemData = m_NoFormulaItem[i - m_LeftItem.Count];
                }


                FormulaData formulaData1 = DataTables.GetFormulaData(itemData.m_ClassID);
                if (formulaData1 == null)
                {
                    continue;
                }
                ItemData formulaData2 = DataTables.GetItemData(formulaData1.m_ProduceItemID);

                if (Greater <= i && i < Less)
                {
                    m_ForgradItemButton[i % 8].Button.SetActive(true);

                    m_ForgradItemButton[i % 8].ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type));
                    m_ForgradItemButton[i % 8].Name.text = Global.GetString(formulaData2.m_Name);
                    m_ForgradItemButton[i % 8].Name.color = Global.colorOfQuality(itemData.m_Quality);
                    m_ForgradItemButton[i % 8].ItemColor.spriteName = (UIGlobal.BGNameFromQuality(itemData.m_Quality));
                    ABLoader.setItemIcon(m_ForgradItemButton[i % 8].ItemIcon, itemData.m_Icon);
                    if (i < m_LeftItem.Count)
                    {

                        m_ForgradItemButton[i % 8].Level.gameObject.SetActive(true);
                        m_ForgradItemButton[i % 8].Level.text = (m_LeftItem[i].m_num).ToString();
                        // The craftable background is chosen by comparing with m_CanCombine.Count
                        // from the main view, not m_LeftCanCombine.Count.
                        if (i < m_CanCombine.Count)
                        {
                            m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                        }
                        else
                        {
                            m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGroundAlpha";
                        }
                        m_ForgradItemButton[i % 8].m_IsNoFormula = false;
                        m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 1f;
                        m_ForgradItemButton[i % 8].ItemFrameColor.alpha = 1;
                        m_ForgradItemButton[i % 8].Name.alpha = 1;
                        m_ForgradItemButton[i % 8].ItemColor.alpha = 1;
                        m_ForgradItemButton[i % 8].ItemIcon.alpha = 1;
                    }
                    else
                    {
                        m_ForgradItemButton[i % 8].Level.gameObject.SetActive(false);
                        m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                        m_ForgradItemButton[i % 8].m_IsNoFormula = true;
                        m_ForgradItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 0.6f;
                        m_ForgradItemButton[i % 8].ItemFrameColor.alpha = 0.6f;
                        m_ForgradItemButton[i % 8].Name.alpha = 0.6f;
                        m_ForgradItemButton[i % 8].ItemColor.alpha = 0.6f;
                        m_ForgradItemButton[i % 8].ItemIcon.alpha = 0.6f;
                    }
                }
            }
        }
    }

    // 依据是否可以合成对道具进行分类
    private void SortLeftCanCombine(ClientDefine.S_Item Item)
    {
        // Same rule as SortCanCombine but fills the left lists. It has no early exit, yet the flag
        // is only ever set true during a scan, so the result matches SortCanCombine.
        Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        ItemData itemData = DataTables.GetItemData(Item.m_tableID);
        FormulaData formulaData = DataTables.GetFormulaData(itemData.m_ClassID);
        if (formulaData == null)
        {
            return;
        }

        bool b_GetMainMaterial = false;
        if (formulaData.m_MaterialID1 > 0)
        {
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID1)
                        {
                            // A later smaller stack does not clear a true result set by an earlier
                            // stack.
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum1)
                            {
                                b_GetMainMaterial = true;
                            }
                        }
                    }
                }
            }
        }

        if (b_GetMainMaterial == true && formulaData.m_MaterialID2 > 0)
        {
            b_GetMainMaterial = false;
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID2)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum2)
                            {
                                b_GetMainMaterial = true;
                            }
                        }
                    }
                }
            }
        }

        if (b_GetMainMaterial == true && formulaData.m_MaterialID3 > 0)
        {
            b_GetMainMaterial = false;
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID3)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum3)
                            {
                                b_GetMainMaterial = true;
                            }
                        }
                    }
                }
            }
        }

        if (b_GetMainMaterial == true)
        {
            m_LeftCanCombine.Add(Item);
        }
        else
        {
            m_LeftNotCanCombine.Add(Item);
        }
    }

	// 更新右边的界面
	private void UpdateRightUI()
    {
        // Right-row counterpart for m_NextItemButton. Unlike the left row, it draws in both filter
        // modes and does not call NoGetFormula itself, so it uses m_NoFormulaItem as last built.
        m_RightItem.Clear();
        m_RightCanCombine.Clear();
        m_RightNotCanCombine.Clear();
		Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        for (int i = 0; i < 8; i++)
        {
            m_NextItemButton[i].Button.SetActive(false);
        }
        int i_Positon = 0;
        if (m_sItemMap.ContainsKey(3))
        {
            i_Positon = m_sItemMap[3].MaxPosNum;
        }
        // Without owned formula items, only the lacking ones are shown. Like the other views, an
        // entry without a formula leaves its slot hidden.
        if (m_sItemMap.ContainsKey(3) == false || i_Positon == 0)
        {
            for (int i = 0; i < m_NoFormulaItem.Count; i++)
            {
                int Greater = (CurrentPageNum - 1) * 8;
                int Less = Greater + 8;
                ItemData itemData = null;
                if (i < m_RightItem.Count)
                {
                    itemData = DataTables.GetItemData(m_RightItem[i].m_tableID);
                }
                else
                {
                    itemData = m_NoFormulaItem[i - m_RightItem.Count];
                }


                FormulaData formulaData1 = DataTables.GetFormulaData(itemData.m_ClassID);
                if (formulaData1 == null)
                {
                    continue;
                }
                ItemData formulaData2 = DataTables.GetItemData(formulaData1.m_ProduceItemID);
                if (Greater <= i && i < Less)
                {

                    m_NextItemButton[i % 8].Button.SetActive(true);

                    m_NextItemButton[i % 8].ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type));
                    m_NextItemButton[i % 8].Name.text = Global.GetString(formulaData2.m_Name);
                    m_NextItemButton[i % 8].Name.color = Global.colorOfQuality(itemData.m_Quality);
                    m_NextItemButton[i % 8].ItemColor.spriteName = (UIGlobal.BGNameFromQuality(itemData.m_Quality));
                    ABLoader.setItemIcon(m_NextItemButton[i % 8].ItemIcon, itemData.m_Icon);
                    if (i < m_RightItem.Count)
                    {
                        if (i < m_CanCombine.Count)
                        {
                            m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                        }
                        else
                        {
                            m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGroundAlpha";
                        }
                        m_NextItemButton[i % 8].Level.text = (m_RightItem[i].m_num).ToString();
                        m_NextItemButton[i % 8].Level.gameObject.SetActive(true);
                        m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 1f;
                        m_NextItemButton[i % 8].m_IsNoFormula = false;
                        m_NextItemButton[i % 8].ItemFrameColor.alpha = 1;
                        m_NextItemButton[i % 8].Name.alpha = 1;
                        m_NextItemButton[i % 8].ItemColor.alpha = 1;
                        m_NextItemButton[i % 8].ItemIcon.alpha = 1;
                    }
                    else
                    {
                        m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                        m_NextItemButton[i % 8].Level.gameObject.SetActive(false);
                        m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 0.6f;
                        m_NextItemButton[i % 8].m_IsNoFormula = true;
                        m_NextItemButton[i % 8].ItemFrameColor.alpha = 0.6f;
                        m_NextItemButton[i % 8].Name.alpha = 0.6f;
                        m_NextItemButton[i % 8].ItemColor.alpha = 0.6f;
                        m_NextItemButton[i % 8].ItemIcon.alpha = 0.6f;
                    }
                }
            }
            return;
        }

        // Same filter as the main view: type 3 only, then quality or formula type depending on
        // b_EquipWaepon.
        for (int key = 0; key < m_sItemMap[3].m_itemMapType.Count; key++)
        {
            int Greater = (CurrentPageNum - 1) * 8;
            if (m_sItemMap[3].m_itemMapType.ContainsKey(key + 1))
            {
                ItemData itemData = DataTables.GetItemData(m_sItemMap[3].m_itemMapType[(key + 1)].m_tableID);
                FormulaData formulaData1 = DataTables.GetFormulaData(itemData.m_ClassID);
                if (formulaData1 == null)
                {
                    continue;
                }

                ItemData formulaData2 = DataTables.GetItemData(formulaData1.m_ProduceItemID);
                if (itemData.m_Type == 3)
                {
                    if (b_EquipWaepon == false)
                    {
                        if (itemData.m_Quality == QualityIndex)
                        {
                            SortRightCanCombine(m_sItemMap[3].m_itemMapType[(key + 1)]);       // 依据是否可以合成对道具进行分类
                        }
                    }
                    else
                    {
                        FormulaData formula = null;
                        formula = DataTables.GetFormulaData(itemData.m_ClassID);
                        if (m_IndexButton + 1 == formula.m_Type)
                        {
                            SortRightCanCombine(m_sItemMap[3].m_itemMapType[(key + 1)]);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < m_RightCanCombine.Count; i++)
        {
            m_RightItem.Add(m_RightCanCombine[i]);
        }
        for (int i = 0; i < m_RightNotCanCombine.Count; i++)
        {
            m_RightItem.Add(m_RightNotCanCombine[i]);
        }

        // Owned right-list entries come first, then lacking ones. The craftable background again
        // compares with the main view's m_CanCombine.Count.
        for (int i = 0; i < m_RightItem.Count + m_NoFormulaItem.Count; i++)
        {
            int Greater = (CurrentPageNum - 1) * 8;
            int Less = Greater + 8;
            ItemData itemData = null;
            if (i < m_RightItem.Count)
            {
                itemData = DataTables.GetItemData(m_RightItem[i].m_tableID);
            }
            else
            {
                itemData = m_NoFormulaItem[i - m_RightItem.Count];
            }


            FormulaData formulaData1 = DataTables.GetFormulaData(itemData.m_ClassID);
            if (formulaData1 == null)
            {
                continue;
            }
            ItemData formulaData2 = DataTables.GetItemData(formulaData1.m_ProduceItemID);

            if (Greater <= i && i < Less)
            {
                m_NextItemButton[i % 8].Button.SetActive(true);

                m_NextItemButton[i % 8].ItemFrameColor.spriteName = (MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type));
                m_NextItemButton[i % 8].Name.text = Global.GetString(formulaData2.m_Name);
                m_NextItemButton[i % 8].Name.color = Global.colorOfQuality(itemData.m_Quality);
                m_NextItemButton[i % 8].ItemColor.spriteName = (UIGlobal.BGNameFromQuality(itemData.m_Quality));
                ABLoader.setItemIcon(m_NextItemButton[i % 8].ItemIcon, itemData.m_Icon);
                if (i < m_RightItem.Count)
                {
                    if (i < m_CanCombine.Count)
                    {
                        m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                    }
                    else
                    {
                        m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGroundAlpha";
                    }
                    m_NextItemButton[i % 8].Level.text = (m_RightItem[i].m_num).ToString();
                    m_NextItemButton[i % 8].Level.gameObject.SetActive(true);
                    m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 1f;
                    m_NextItemButton[i % 8].m_IsNoFormula = false;
                    m_NextItemButton[i % 8].ItemFrameColor.alpha = 1;
                    m_NextItemButton[i % 8].Name.alpha = 1;
                    m_NextItemButton[i % 8].ItemColor.alpha = 1;
                    m_NextItemButton[i % 8].ItemIcon.alpha = 1;
                }
                else
                {
                    m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ItemFameBackGround";
                    m_NextItemButton[i % 8].Level.gameObject.SetActive(false);
                    m_NextItemButton[i % 8].Button.transform.FindChild("Background").GetComponent<UISprite>().alpha = 0.6f;
                    m_NextItemButton[i % 8].m_IsNoFormula = true;
                    m_NextItemButton[i % 8].ItemFrameColor.alpha = 0.6f;
                    m_NextItemButton[i % 8].Name.alpha = 0.6f;
                    m_NextItemButton[i % 8].ItemColor.alpha = 0.6f;
                    m_NextItemButton[i % 8].ItemIcon.alpha = 0.6f;
                }
            }
        }
    }
    // 依据是否可以合成对道具进行分类
    private void SortRightCanCombine(ClientDefine.S_Item Item)
    {
        // Same rule as SortCanCombine, with the same early exit once a stack meets the need, but
        // fills the right lists.
        Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        ItemData itemData = DataTables.GetItemData(Item.m_tableID);
        FormulaData formulaData = DataTables.GetFormulaData(itemData.m_ClassID);
        if (formulaData == null)
        {
            return;
        }

        bool b_GetMainMaterial = false;
        if (formulaData.m_MaterialID1 > 0)
        {
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID1)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum1)
                            {
                                b_GetMainMaterial = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (b_GetMainMaterial == true && formulaData.m_MaterialID2 > 0)
        {
            b_GetMainMaterial = false;
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID2)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum2)
                            {
                                b_GetMainMaterial = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (b_GetMainMaterial == true && formulaData.m_MaterialID3 > 0)
        {
            b_GetMainMaterial = false;
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID3)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum3)
                            {
                                b_GetMainMaterial = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (b_GetMainMaterial == true)
        {
            m_RightCanCombine.Add(Item);
        }
        else
        {
            m_RightNotCanCombine.Add(Item);
        }
    }
	
	/// <summary>
	/// Switches to quality mode for the clicked toggle. The rebuild at the end runs even when the
	/// toggle is not currently clickable.
	/// </summary>
	public void TabValueChange(GameObject toggle)
	{
		// A name such as "Toggle2" gives i = 2, which selects quality 3 and list position 1. A
		// name without a number after "Toggle" makes int.Parse throw.
		int i = int.Parse(toggle.name.Replace("Toggle" , string.Empty));

        // Clicking the current quality does nothing at all, including no rebuild.
        if (QualityIndex == (i+1))
        {
            return;
        }
		
        // Returns the backgrounds to their rest positions before any state changes.
        InitMoveBackGroundPosition();
                // The clicked toggle becomes unclickable and the others clickable again. Every
                // toggle's UIButton stays enabled, so only m_IsCanClick tracks the selection.
                if (m_QualityClick[i - 1].m_IsCanClick)
                {
                    foreach (ToggleObj items in m_QualityClick)
                    {
                        int i_Index = m_QualityClick.IndexOf(items);
                        if ((i-1) == i_Index)
                        {
                            m_QualityClick[i - 1].m_IsCanClick = false;
							UIButton toggleObj = items.m_ToggleObj.GetComponent<UIButton>();
							toggleObj.isEnabled = true;
                        }else{
							UIButton toggleObj = items.m_ToggleObj.GetComponent<UIButton>();
							toggleObj.isEnabled = true;
                            m_QualityClick[i_Index].m_IsCanClick = true;
                        }
                    }

                    // Leaving type mode resets to page 1 and updates both page labels.
                    b_EquipWaepon = false;
	                CurrentPageNum = 1;
	                PageLabel0.text = CurrentPageNum.ToString();
	                PageLabel1.text = CurrentPageNum.ToString();
	                // Called before QualityIndex changes. After the first call it starts the page
	                // slide.
	                ChangeItemColor();
	                QualityIndex = (i + 1);
					// Any expanded class entry is collapsed by playing its tween in reverse.
					foreach (ScrollViewItemClass item in m_ScrollViewItemClass)
					{
						if (item.IsOnClick == true)
						{
							UIPlayTween playtween = item.ClickButton.GetComponent<UIPlayTween>();
							item.IsOnClick = false;
							playtween.Play(false);
						}
					}
	                // Lets the title logic in Update hold off until MovingStop sets the flag back.
	                CanNotChangeInfo = false;
             }

        UpdateMainUI();
	}
	
	/// <summary>
	/// Moves to the next page. There is no upper bound here; Update shows this button only when
	/// more entries exist.
	/// </summary>
	void NextPageButon(GameObject Button)
	{
       InitMoveBackGroundPosition();
	   MoveBackGround = true;
	   // Increment first, so the rebuild below and the page label both use the new page.
	   CurrentPageNum += 1;
	   PageLabel1.text = CurrentPageNum.ToString();
       CanNotChangeInfo = false;
		UpdateMainUI();
	}
	
	/// <summary>
	/// Moves to the previous page. Update hides this button on page 1, so the page number does not
	/// drop below 1 through it.
	/// </summary>
	void ForwardPageButon(GameObject Button)
	{
       InitMoveBackGroundPosition();
	   MoveViewBackGround = true;
	   CurrentPageNum -= 1;
	   PageLabel2.text = CurrentPageNum.ToString();
       CanNotChangeInfo = false;
		UpdateMainUI();
	}
	
	/// <summary>
	/// Selects the clicked owned entry and asks Update to open the detail view. A click on a
	/// lacking formula item changes only Buttonindex.
	/// </summary>
	void ItemButtonClick(GameObject button) 
	{
		// Reports this click as tutorial step 703 finished.
		TutorialManager.finishStep(703, true);
		bool b_IsFormula = false;
        // The index is computed from Buttonindex before the loop below stores the clicked slot.
        // Press, attached to the same buttons, also stores that slot.
        int index = Buttonindex + (CurrentPageNum - 1) * 8;
        foreach (ItemButton item in m_ItemButton)
        {

            if (item.Button == button)
            {
                Buttonindex = m_ItemButton.IndexOf(item);
                b_IsFormula = item.m_IsNoFormula;
                // The selection changes only when the index falls inside m_MainItem. Otherwise the
                // previous m_CombineItem stays selected.
                if (m_MainItem.Count != 0)
                {
                    if (m_MainItem.Count > index)
                    {
			            m_currentInstanceId = m_MainItem[index].m_itemGuid;
			            m_CombineItem = m_MainItem[index];
                    }
                }
                
            }
        }
        // Only owned entries open the view. UpdateCombine itself runs on the next Update.
        if (b_IsFormula == false)
        {
            UIEquipObject.SetActive(true);
		    EquipCompose = false;
	 	    b_UpdateMatrrial = true;
        }
	}

	/// <summary>
	/// Shows a tooltip while a lacking formula item is held down and closes it on release. It also
	/// records the slot in Buttonindex.
	/// </summary>
	void Press(GameObject itemObj , bool IsOver)
	{
        bool b_IsFormula = false;
		foreach (ItemButton item in m_ItemButton)
		{			
			if(item.Button == itemObj)
			{
				Buttonindex = m_ItemButton.IndexOf(item); 
                b_IsFormula = item.m_IsNoFormula;
			}
		}
        // Position within m_NoFormulaItem: global index minus the owned count. For example, page
        // 2, slot 3 with 5 owned entries gives 8 + 3 - 5 = 6.
        int index = (CurrentPageNum - 1) * 8 + Buttonindex - m_MainItem.Count;
        if (b_IsFormula)
        {
            if (IsOver)
            {
                if (m_NoFormulaItem[index] != null)
                {
                    ItemToolTips.Active.ShowTips(itemObj, m_NoFormulaItem[index]);
                }
           }else{
              ItemToolTips.Active.Close();
            }
        }
	}

	/// <summary>
	/// Closes the detail view by reversing its tweens and hiding the catcher. It also cancels a
	/// pending refresh and re-enables the compose button that ItemCombineButton disabled.
	/// </summary>
	public void TouchScreenClick(GameObject Screen = null)
	{
        // When closing by tap is switched off, the call does nothing.
        if (!canCloseCombineViaInput)
        {
            return;
        }
        LeftPos.GetComponent<TweenPosition>().enabled = true;
        LeftPos.PlayReverse();
        RightPos.GetComponent<TweenPosition>().enabled = true;
        RightPos.PlayReverse();
        HuoLu.GetComponent<TweenPosition>().enabled = true;
        HuoLu.PlayReverse();
        Exchange.GetComponent<TweenPosition>().enabled = true;
        Exchange.PlayReverse();
        EquipAndItem.GetComponent<TweenScale>().enabled = true;
        EquipAndItem.PlayReverse();
        TouchScreen.SetActive(false);
  	    b_UpdateMatrrial = false;
        IsClick = false;

		// The button and its collider are re-enabled even if materials are short. UpdateCombine
		// sets the button's state again when the view reopens.
		Composebutton.enabled = true;
            Composebutton.transform.FindChild("Background").GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// 关闭图纸界面
	/// </summary>
	public void TouchCompose()
	{
        // Partial close while the panel is shown. It reverses every detail tween except Exchange
        // and leaves the flags and compose button untouched.
        if (m_currState != StateType.ST_SHOW)
        {
            return;
        }
        LeftPos.GetComponent<TweenPosition>().enabled = true;
        LeftPos.PlayReverse();
        RightPos.GetComponent<TweenPosition>().enabled = true;
        RightPos.PlayReverse();
        HuoLu.GetComponent<TweenPosition>().enabled = true;
        HuoLu.PlayReverse();
        EquipAndItem.GetComponent<TweenScale>().enabled = true;
        EquipAndItem.PlayReverse();
       TouchScreen.SetActive(false);
	}

    /// <summary>
    /// One step of the slide to the next page. ViewBackGround moves left by MoveDistance / 10 per
    /// call until its x reaches DeViewBackGround's, then it snaps back to ViewPosition and the
    /// request is cleared.
    /// </summary>
    void MoveToNotVisiable()
    {
        FirstinitControl = true;
        if (MoveBackGround)
        {
            // With a gap of 2 units, each call moves 0.2, and the snap happens on the call after
            // the x values meet or cross.
            if (ViewBackGround.transform.position.x > DeViewBackGround.transform.position.x)
            {
                ViewBackGround.transform.position = new Vector3(ViewBackGround.transform.position.x - (MoveDistance / 10)
                                                          , ViewBackGround.transform.position.y, ViewBackGround.transform.position.z);

            }
            else if (ViewBackGround.transform.position.x <= DeViewBackGround.transform.position.x)
            {
                ViewBackGround.transform.position = ViewPosition;
                MoveDistance = 0;
                MoveBackGround = false;
                ForwardPage.SetActive(true);
				PageLabel0.text = CurrentPageNum.ToString();
            }
 			// Starts MovingStop whenever IsMoveOver is false. The rebuild and the title flag are
 			// reset from the coroutine rather than here.
 			if (IsMoveOver == false)
				StartCoroutine(MovingStop());
        }
    }
	/// <summary>
	/// Guard read by both slide methods before they start MovingStop. MovingStop sets it false when
	/// it finishes.
	/// </summary>
	private bool IsMoveOver = false;

    /// <summary>
    /// After a short delay, lets Update restore the title, then rebuilds the page. It waits 0.2 s
    /// more before clearing IsMoveOver.
    /// </summary>
    private IEnumerator MovingStop()
    {

		yield return new WaitForSeconds(0.06f);
		
		CanNotChangeInfo = true;
		
		UpdateMainUI();
		
		yield return new WaitForSeconds(0.2f);
		IsMoveOver = false;
    }

	// 从左边界面移动到中间界面
    void MoveToVisiable()
    {
        // One step of the slide back to the previous page. DeViewBackGround moves right toward
        // ViewBackGround, and on arrival it snaps to DeViewPosition.
        FirstinitControl = true;
        if (MoveViewBackGround)
        {
            float MoveDistances = ViewBackGround.transform.position.x - DeViewBackGround.transform.position.x;
            // A full step is taken while the remaining gap is at least a tenth of MoveDistance. A
            // smaller remainder is covered exactly, so the object does not overshoot: a gap of
            // 0.15 with a 0.2 step moves 0.15.
            if (ViewBackGround.transform.position.x > DeViewBackGround.transform.position.x && MoveDistances >= (MoveDistance / 10))
            {
                DeViewBackGround.transform.position = new Vector3(DeViewBackGround.transform.position.x + (MoveDistance / 10)
                                                          , DeViewBackGround.transform.position.y, DeViewBackGround.transform.position.z);

            }
            else if (ViewBackGround.transform.position.x > DeViewBackGround.transform.position.x && MoveDistances < (MoveDistance / 10))
            {
                DeViewBackGround.transform.position = new Vector3(DeViewBackGround.transform.position.x + MoveDistances
                                                          , DeViewBackGround.transform.position.y, DeViewBackGround.transform.position.z);
            }
            else if (ViewBackGround.transform.position.x <= DeViewBackGround.transform.position.x)
            {
                // Once the gap is closed, the slide ends: the distance is reset, the request is
                // cleared and the back button shows the new page number.
                DeViewBackGround.transform.position = DeViewPosition;
                MoveDistance = 0;
                MoveViewBackGround = false;
                ForwardPage.SetActive(true);
				PageLabel0.text = CurrentPageNum.ToString();
            }
			if (IsMoveOver == false)
				StartCoroutine(MovingStop());
        }
    }

	// 初始化物体的位置
    void InitMoveBackGroundPosition()
    {
        // Resets both backgrounds to their markers and recomputes MoveDistance as the x gap
        // between the markers. It hides the back button, which Update or a finished slide shows
        // again.
        ViewPosition = NewViewBackGround.transform.position;
        DeViewPosition = NewDeViewBackGround.transform.position;
        MoveDistance = NewViewBackGround.transform.position.x - NewDeViewBackGround.transform.position.x;
        ViewBackGround.transform.position = NewViewBackGround.transform.position;
        DeViewBackGround.transform.position = NewDeViewBackGround.transform.position;
        ForwardPage.SetActive(false);
    }
    /// <summary>
    /// The first call only sets FirstinitControl. Later calls take the view's current position as
    /// its end point and start the forward slide.
    /// </summary>
    void ChangeItemColor()
    {
        if (!FirstinitControl)
        {
            FirstinitControl = true;
        }else{
            ViewPosition = ViewBackGround.transform.position;
            MoveBackGround = true;
        }
    }


    /// <summary>
    /// Sends the compose request for m_CombineItem. The packet carries the item's guid and, for
    /// each of the formula's six material IDs, the guid of a matching key-1 stack, or 0 when the
    /// formula has no such material.
    /// </summary>
    public void ItemCombineButton(GameObject Button = null)
    {
        // The button and its collider are disabled at once to block repeat sends. TouchScreenClick
        // turns them back on.
        IsClick = true;
        if (IsClick == true)
        {
            Composebutton.enabled = false;
            Composebutton.transform.FindChild("Background").GetComponent<BoxCollider>().enabled = false;
        }

        Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        ItemData itemData = null;
        FormulaData formulaData = null;
        if (m_CombineItem != null)
        {
            itemData = m_CombineItem.m_data;
        }
        // Both branches look up the same formula by class ID.
        if (b_EquipWaepon == false)
        {
            formulaData = DataTables.GetFormulaData(itemData.m_ClassID);
        }else{
            formulaData = DataTables.GetFormulaData(itemData.m_ClassID);
        }

        // Without a key-1 group no packet is built or sent.
        if (m_sItemMap.ContainsKey(1))
        {
            CXMjlmCompose compose = new CXMjlmCompose();
            compose.ComposeID = m_CombineItem.m_itemGuid;
            if (formulaData.m_MaterialID1 > 0)
            {
                if (m_sItemMap.ContainsKey(1))
                {
                    for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                    {
                        if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                        {
                                // The last matching stack's guid wins. If a material ID is set but
                                // no stack matches, the field is left as the packet was created.
                                if (formulaData.m_MaterialID1 == m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID)
                                {
                                    compose.ComposeMaterial0 = m_sItemMap[1].m_itemMapType[(key + 1)].m_itemGuid;
                                }
                        }
                    }
                }
            }
            else
            {
                compose.ComposeMaterial0 = 0;
            }

            if (formulaData.m_MaterialID2 > 0)
            {
                if (m_sItemMap.ContainsKey(1))
                {
                    for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                    {
                        if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                        {
                                if (formulaData.m_MaterialID2 == m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID)
                                {
                                    compose.ComposeMaterial1 = m_sItemMap[1].m_itemMapType[(key + 1)].m_itemGuid;
                                }
                        }
                    }
                }
            }
            else
            {
                compose.ComposeMaterial1 = 0;
            }

            if (formulaData.m_MaterialID3 > 0)
            {
                if (m_sItemMap.ContainsKey(1))
                {
                    for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                    {
                        if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                        {
                                if (formulaData.m_MaterialID3 == m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID)
                                {
                                    compose.ComposeMaterial2 = m_sItemMap[1].m_itemMapType[(key + 1)].m_itemGuid;
                                }
                        }
                    }
                }
            }
            else
            {
                compose.ComposeMaterial2 = 0;
            }

            if (formulaData.m_MaterialID4 > 0)
            {
                if (m_sItemMap.ContainsKey(1))
                {
                    for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                    {
                        if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                        {
                                if (formulaData.m_MaterialID4 == m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID)
                                {
                                    compose.ComposeMaterial3 = m_sItemMap[1].m_itemMapType[(key + 1)].m_itemGuid;
                                }
                        }
                    }
                }
            }
            else
            {
                compose.ComposeMaterial3 = 0;
            }

            if (formulaData.m_MaterialID5 > 0)
            {
                if (m_sItemMap.ContainsKey(1))
                {
                    for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                    {
                        if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                        {
                                if (formulaData.m_MaterialID5 == m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID)
                                {
                                    compose.ComposeMaterial4 = m_sItemMap[1].m_itemMapType[(key + 1)].m_itemGuid;
                                }
                        }
                    }
                }
            }
            else
            {
                compose.ComposeMaterial4 = 0;
            }

            if (formulaData.m_MaterialID6 > 0)
            {
                if (m_sItemMap.ContainsKey(1))
                {
                    for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                    {
                        if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                        {
                                if (formulaData.m_MaterialID6 == m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID)
                                {
                                    compose.ComposeMaterial5 = m_sItemMap[1].m_itemMapType[(key + 1)].m_itemGuid;
                                }
                        }
                    }
                }
            }
            else
            {
                compose.ComposeMaterial5 = 0;
            }

            // Header data is set just before sending, after every field is filled.
            compose.SetHeaderData();
            ClientDataManager.SendGamePacket(compose);
        }
    }


    /// <summary>
    /// Switches to type mode for the clicked equipment button. A button named "0" lists formulas
    /// whose m_Type is 1.
    /// </summary>
    void EquipWeaponsButtonClick(GameObject Button)
    {
         // All quality toggles become clickable, since no quality is selected in this mode.
         foreach (ToggleObj items in m_QualityClick)
            {
                     items.m_IsCanClick = true;
            }
        InitMoveBackGroundPosition();
        MoveBackGround = true;
        // The button's GameObject name must be a plain integer, or int.Parse throws.
        int index = int.Parse(Button.name);
        m_IndexButton = index;
        CurrentPageNum = 1;
        b_EquipWaepon = true;
        ChangeItemColor();
        CurrentPageNum = 1;
        PageLabel0.text = CurrentPageNum.ToString();
        PageLabel1.text = CurrentPageNum.ToString();
        CanNotChangeInfo = false;
		UpdateMainUI();
    }

	public void OnclickItemClass(GameObject ClickButton)
	{
		
	}
	
	/// <summary>
	/// Toggles the clicked class entry and collapses any other open one by playing its tween in
	/// reverse.
	/// </summary>
	void OnclickItemClassBT(GameObject ClickButton)
	{
		 // "FrameSprite3" gives i = 3, which is compared with zero-based list positions.
		 int i =  int.Parse(ClickButton.name.Replace("FrameSprite" , string.Empty));
         bool OnClick = true;
		 if(OnClick)
		 {
		 	foreach (ScrollViewItemClass item in m_ScrollViewItemClass)
		 	{
		 		int i_Index = m_ScrollViewItemClass.IndexOf(item);
		 		if (i == i_Index)
		 		{
		 			if (item.IsOnClick == true)
		 			{
		 				item.IsOnClick = false;
		 			}else{
		 				item.IsOnClick = true;
		 			}
		 		}
		 		if (i != i_Index)
		 		{
		 			if (item.IsOnClick == true)
		 			{
		 				UIPlayTween playtween = item.ClickButton.GetComponent<UIPlayTween>();
		 				item.IsOnClick = false;
		 				playtween.Play(false);
		 			}
		 		}
		 	}
		 	OnClick = false;
		}
	}

    /// <summary>
    /// Sets both side titles. All five quality cases use the same string key, and other values
    /// leave the titles unchanged.
    /// </summary>
    void ItemTitleCurrentLabel()
    {
        switch (QualityIndex)
	    {
		    case 1:
			    ForgradItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    NextItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    break;
		    case 2:
			    ForgradItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    NextItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    break;
		    case 3:
			    ForgradItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    NextItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    break;
		    case 4:
			    ForgradItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    NextItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    break;
		    case 5:
			    ForgradItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    NextItemTitleLabel.text = Global.GetErrorString((3000055).ToString());
			    break;
	    }
    }

	/// <summary>
	/// Hides the detail object in addition to the base panel hide.
	/// </summary>
	public override void HideMenuPanel()
	{
		base.HideMenuPanel();
		UIEquipObject.SetActive(false);
	}
	
	/// <summary>
	/// 当前合成物是否材料足够
	/// </summary>
	/// <returns></returns>
	public bool canForgeCurrentItem()
	{
		// Reports the result of the last UpdateCombine run, not a fresh check.
		return b_MaterialIsEnough;
	}
	
	/// <summary>
	/// 统计各种品质图纸拥有数量。
	/// </summary>
	public void TuZhiNum()
	{
	   // Counts owned key-3 entries per quality. Qualities below 2 are skipped, and quality q goes
	   // to QualityNum[q - 2], so only qualities 2 to 5 fit the four slots.
	   for (int i = 0; i < 4; i++)
	   {
	        QualityNum[i] = 0;
	   }
        Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        if (m_sItemMap.ContainsKey(3))
        {
            ItemData itemdata = null;
            for (int i = 0; i < m_sItemMap[3].m_itemMapType.Count; i++)
            {
                if (m_sItemMap[3].m_itemMapType.ContainsKey(i + 1))
                {
                    itemdata = DataTables.GetItemData(m_sItemMap[3].m_itemMapType[(i + 1)].m_tableID);
                    if (itemdata.m_Quality < 2)
                    {
                        continue;
                    }
                    QualityNum[itemdata.m_Quality - 2] += 1;
                }
            }
        }
		// The labels are written right after counting, so they always show this pass's numbers.
		TuZhiLabelNum();
	}
	// 图纸具体显示
    public List<UILabel> LabelNum = new List<UILabel>();
	/// <summary>
	/// LabelNum[i] shows the owned count for quality i + 2. Every label gets its text, but only the
	/// one for QualityIndex is switched on here; the others keep whatever active state they had.
	/// </summary>
	void TuZhiLabelNum()
	{
         for (int i = 0; i < LabelNum.Count; i++)
         {
            if (QualityIndex == (i + 2))
            {
                LabelNum[i].text = QualityNum[i].ToString();
				((Component)(LabelNum[i].transform)).gameObject.SetActive(true);
            }else{
                LabelNum[i].text = QualityNum[i].ToString();
            }
         }
	}

	/// <summary>
	/// Restores the detail view saved by MaterialViewClick: selection, quality, page and slot. It
	/// then requests a refresh through the flag and reopens the drop panel for the saved material.
	/// </summary>
	public void Recover()
	{
		// A null saved entry keeps the current selection instead of clearing it.
		if (ClientDataManager.CurrNewPlayerData.m_markCombineItem != null)
		{
			m_CombineItem = ClientDataManager.CurrNewPlayerData.m_markCombineItem;
		}
		QualityIndex = ClientDataManager.CurrNewPlayerData.m_markQualiyIndex;
		CurrentPageNum = ClientDataManager.CurrNewPlayerData.m_markCurrPageNum;
		Buttonindex = ClientDataManager.CurrNewPlayerData.m_markButtonIndex;

		// UIEquipObject opens at once, while the detail data is rebuilt by the next Update.
		UIEquipObject.SetActive(true);
		EquipCompose = false;
		b_UpdateMatrrial = true;
		if(UIInstanceItemDrop.Active != null)
		{
			UIInstanceItemDrop.Active.OpenInstanceItemDrop(ClientDataManager.CurrNewPlayerData.m_markMaterialID);
		}
	}

	/// <summary>
	/// Opens the drop panel for the clicked material and saves the panel state into player data, so
	/// Recover and Update's return path can restore it.
	/// </summary>
	void MaterialViewClick(GameObject clickObj)
	{
		// The parent name "MaterialRow0" maps to material 1, and so on. A parent number outside 0
		// to 2 leaves tableID at 0.
		int i =  int.Parse(clickObj.transform.parent.name.Replace("MaterialRow" , string.Empty)) + 1;
		int tableID = 0;
		if (i == 1)
			tableID = m_formulaData.m_MaterialID1;
		else if (i == 2)
			tableID = m_formulaData.m_MaterialID2;
		else if (i == 3)
			tableID = m_formulaData.m_MaterialID3;

		if(UIInstanceItemDrop.Active != null)
		{
			UIInstanceItemDrop.Active.OpenInstanceItemDrop(tableID);
		}

		// Saving after the drop panel opens still stores the state that was shown at the time of
		// the click.
		ClientDataManager.CurrNewPlayerData.m_markCombineItem = m_CombineItem;
		ClientDataManager.CurrNewPlayerData.m_markCurrPageNum = CurrentPageNum;
		ClientDataManager.CurrNewPlayerData.m_markButtonIndex = Buttonindex;
		ClientDataManager.CurrNewPlayerData.m_markMaterialID = tableID;
		ClientDataManager.CurrNewPlayerData.m_markQualiyIndex = QualityIndex;
	}

	/// <summary>
	/// Rewrites the owned count on each material row from the current item map. It then rebuilds
	/// the detail view unless IsCombine is set, in which case it clears that flag instead.
	/// </summary>
	public void RefreshMaterialNum()
	{
		Dictionary<int, ClientDefine.S_ItemsType> playerDatas = ClientDataManager.CurrNewPlayerData.m_sItemMap;
		for(int i=0; i < m_ComposeMaterial.Count; i++)
		{
			// Non-positive IDs are skipped. Position i of m_ComposeMaterial also selects
			// m_MaterialView[i].
			if(m_ComposeMaterial[i] <= 0) continue;
			ItemData currentMaterial = DataTables.GetItemData(m_ComposeMaterial[i]);
			if(playerDatas.ContainsKey(1))
			{
				int Current = 0;
                for (int j = 0; j < playerDatas[1].m_itemMapType.Count; j++)
                {
                    if (!playerDatas[1].m_itemMapType.ContainsKey(j + 1))
                    {
                        continue;
                    }
                    if (playerDatas[1].m_itemMapType[(j + 1)].m_tableID == m_ComposeMaterial[i])
					{
                        Current = playerDatas[1].m_itemMapType[(j + 1)].m_num;
						// The last matching stack wins. A material with no stack keeps its
						// previous text.
						m_MaterialView[i].CurrentNum.text = Current.ToString();
					}
				}
			}
		}
		// IsCombine suppresses exactly one rebuild and is then cleared.
		if (IsCombine == false)
		{
			UpdateCombine();
		}else{
			IsCombine = false;
		}
	}
	
	/// <summary>
	/// One-shot switch read and cleared by RefreshMaterialNum.
	/// </summary>
	public bool IsCombine = false;

    /// <summary>
    /// Red point markers for qualities 2 to 5 at index quality - 2. If such qualities are owned,
    /// the list needs four entries.
    /// </summary>
    public List<GameObject> m_RedPoint = new List<GameObject>();            // 红点
    /// <summary>
    /// Parallel flags that stop a quality's point from being checked again once it is lit.
    /// </summary>
    private List<bool> m_RedPointStatic = new List<bool>();
    /// <summary>
    /// 红点
    /// </summary>
    public void ShowRedPoint()
    {
        // Lights a quality's red point when at least one owned type-3 entry of that quality passes
        // CanShowRedPoint. All points are hidden first, so points for qualities with no craftable
        // entry end up off.
        m_RedPointStatic.Clear();
        for (int i = 0; i < m_RedPoint.Count; i++)
        {
            m_RedPoint[i].SetActive(false);
            m_RedPointStatic.Add(false);
        }
        Dictionary<int, ClientDefine.S_ItemsType> playerDatas = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        if (playerDatas.ContainsKey(3))
        {
            for (int i = 0; i < playerDatas[3].m_itemMapType.Count; i++)
            {
                if (playerDatas[3].m_itemMapType.ContainsKey(i + 1))
                {
                    ClientDefine.S_Item Item = playerDatas[3].m_itemMapType[(i + 1)];
                    ItemData itemData = DataTables.GetItemData(playerDatas[3].m_itemMapType[(i + 1)].m_tableID);
                    if (itemData.m_Type == 3)
                    {
                        // Qualities are tested one after another. An entry that fails at its
                        // quality falls through the other tests, which it cannot match.
                        if (itemData.m_Quality == 2)
                        {
                            if (m_RedPointStatic[0] == true)
                            {
                                continue;
                            }
                            if (CanShowRedPoint(Item))
                            {
                                m_RedPoint[0].SetActive(true);
                                m_RedPointStatic[0] = true;
                                continue;
                            }
                        }
                        if (itemData.m_Quality == 3)
                        {
                            if (m_RedPointStatic[1] == true)
                            {
                                continue;
                            }
                            if (CanShowRedPoint(Item))
                            {
                                m_RedPoint[1].SetActive(true);
                                m_RedPointStatic[1] = true;
                                continue;
                            }
                        }
                        if (itemData.m_Quality == 4)
                        {
                            if (m_RedPointStatic[2] == true)
                            {
                                continue;
                            }
                            if (CanShowRedPoint(Item))
                            {
                                m_RedPoint[2].SetActive(true);
                                m_RedPointStatic[2] = true;
                                continue;
                            }
                        }
                        if (itemData.m_Quality == 5)
                        {
                            if (m_RedPointStatic[3] == true)
                            {
                                continue;
                            }
                            if (CanShowRedPoint(Item))
                            {
                                m_RedPoint[3].SetActive(true);
                                m_RedPointStatic[3] = true;
                                continue;
                            }
                        }

                    }
                }
            }
        }else{
            // With no key-3 group, every point stays hidden.
            for (int i = 0; i < m_RedPoint.Count; i++)
            {
                m_RedPoint[i].SetActive(false);
            }
        }
    }

    // 依据是否可以合成对道具进行分类
    private bool CanShowRedPoint(ClientDefine.S_Item Item)
    {
        // Returns the same verdict SortCanCombine uses to put an item in m_CanCombine. An item
        // without a formula returns false.
        Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        ItemData itemData = DataTables.GetItemData(Item.m_tableID);
        FormulaData formulaData = DataTables.GetFormulaData(itemData.m_ClassID);
        if (formulaData == null)
        {
            return false;
        }

        bool b_GetMainMaterial = false;
        if (formulaData.m_MaterialID1 > 0)
        {
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID1)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum1)
                            {
                                b_GetMainMaterial = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (b_GetMainMaterial == true && formulaData.m_MaterialID2 > 0)
        {
            b_GetMainMaterial = false;
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID2)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum2)
                            {
                                b_GetMainMaterial = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (b_GetMainMaterial == true && formulaData.m_MaterialID3 > 0)
        {
            b_GetMainMaterial = false;
            if (m_sItemMap.ContainsKey(1))
            {
                for (int key = 0; key < m_sItemMap[1].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[1].m_itemMapType.ContainsKey(key + 1))
                    {
                        if (m_sItemMap[1].m_itemMapType[(key + 1)].m_tableID == formulaData.m_MaterialID3)
                        {
                            if (m_sItemMap[1].m_itemMapType[(key + 1)].m_num >= formulaData.m_MaterialNum3)
                            {
                                b_GetMainMaterial = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        return b_GetMainMaterial;
    }

    // 不可合成的道具
    private void NoGetFormula(int Quality)
    {
        // Rebuilds m_NoFormulaItem, the formula items to show dimmed after the owned entries. In
        // quality mode it starts from every formula item of Quality and removes the owned ones; in
        // type mode it filters by formula m_Type.
        m_NoFormulaItem.Clear();
        // If the formula-item list in player data is empty, DataTables.GetFormulaItem is called
        // before that list is read.
        if (ClientDataManager.CurrNewPlayerData.m_CombineFormulaData.Count <= 0)
        {
            DataTables.GetFormulaItem();
        }
        if (b_EquipWaepon == false)
        {
            // The result depends on m_MainItem at call time. Calling it before UpdateMainUI sorts
            // gives a list based on the previous build.
            if (m_MainItem.Count > 0)
            {
                for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CombineFormulaData.Count; i++)
                {
                    ItemData Item = ClientDataManager.CurrNewPlayerData.m_CombineFormulaData[i];
                    if (Item.m_Quality == Quality)
                    {
                        m_NoFormulaItem.Add(Item);
                    }
                }

                // List.Remove deletes the first element equal to each owned entry's data. An entry
                // not in the list is ignored.
                for (int i = 0; i < m_MainItem.Count; i++)
                {
                    ItemData itemData = m_MainItem[i].m_data;
                    m_NoFormulaItem.Remove(itemData);
                }
            }else{
                for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CombineFormulaData.Count; i++)
                {
                    ItemData Item = ClientDataManager.CurrNewPlayerData.m_CombineFormulaData[i];
                    if (Item.m_Quality == Quality)
                    {
                        m_NoFormulaItem.Add(Item);
                    }
                }
            }
        }else{
        Dictionary<int, ClientDefine.S_ItemsType> m_sItemMap = ClientDataManager.CurrNewPlayerData.m_sItemMap;
            int i_Positon = 0;  
            if (m_sItemMap.ContainsKey(3))
            {
                i_Positon = m_sItemMap[3].MaxPosNum;
            }
            // With owned entries, a formula item matching m_IndexButton + 1 is added once, on the
            // first owned type-3 entry whose data differs from it. Every owned item's data is then
            // removed.
            if (m_sItemMap.ContainsKey(3) && i_Positon > 0)
            {
                for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CombineFormulaData.Count; i++)
                {
                    ItemData Item2 = ClientDataManager.CurrNewPlayerData.m_CombineFormulaData[i];
                    for (int key = 0; key < m_sItemMap[3].m_itemMapType.Count; key++)
                    {
                        if (m_sItemMap[3].m_itemMapType.ContainsKey(key + 1))
                        {
                            ClientDefine.S_Item Item = m_sItemMap[3].m_itemMapType[(key + 1)];
                            ItemData itemData = DataTables.GetItemData(m_sItemMap[3].m_itemMapType[(key + 1)].m_tableID);
                            if (itemData != Item2)
                            {
                                if (itemData.m_Type == 3)
                                {
                                    FormulaData formula = null;
                                    formula = DataTables.GetFormulaData(Item2.m_ClassID);
                                    if (m_IndexButton + 1 == formula.m_Type)
                                    {
                                        m_NoFormulaItem.Add(Item2);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                for (int key = 0; key < m_sItemMap[3].m_itemMapType.Count; key++)
                {
                    if (m_sItemMap[3].m_itemMapType.ContainsKey(key + 1))
                    {
                        m_NoFormulaItem.Remove(DataTables.GetItemData(m_sItemMap[3].m_itemMapType[(key + 1)].m_tableID));
                    }
                }
            }else{
                // With nothing owned, every formula item whose formula type matches is added.
                for(int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CombineFormulaData.Count; i++)
                {
                    ItemData Item2 = ClientDataManager.CurrNewPlayerData.m_CombineFormulaData[i];
                    FormulaData formula = null;
                    formula = DataTables.GetFormulaData(Item2.m_ClassID);
                    if (m_IndexButton + 1 == formula.m_Type)
                    {
                        m_NoFormulaItem.Add(Item2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows a confirm box with the unscaled diamond total from the last UpdateCombine. The box
    /// type is RemainMaterials.
    /// </summary>
    public void ExchangeButton()
    {
      MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("278629") , myAllMaterialConsumeNum), MsgBox.MsgBoxType.RemainMaterials);
    }
    /// <summary>
    /// Widgets of one main-list slot. m_IsNoFormula is true when the slot shows a formula item the
    /// player lacks.
    /// </summary>
    [System.Serializable]
    public class ItemButton
    {
        public GameObject Button;
        public UILabel Name;
        public UISprite ItemColor;
        public UISprite ItemFrameColor;
        public UITexture ItemIcon;
        public UILabel Level;
        public bool m_IsNoFormula;
    }
    /// <summary>
    /// Same layout for a right-row slot, filled by UpdateRightUI.
    /// </summary>
    [System.Serializable]
    public class NextItemButton
    {
        public GameObject Button;
        public UILabel Name;
        public UISprite ItemColor;
        public UISprite ItemFrameColor;
        public UITexture ItemIcon;
        public UILabel Level;
        public bool m_IsNoFormula;
    }
    /// <summary>
    /// Same layout for a left-row slot, filled by UpdateLeftUI.
    /// </summary>
    [System.Serializable]
    public class ForgradItemButton
    {
        public GameObject Button;
        public UILabel Name;
        public UISprite ItemColor;
        public UISprite ItemFrameColor;
        public UITexture ItemIcon;
        public UILabel Level;
        public bool m_IsNoFormula;
    }
    /// <summary>
    /// Equipment type button. Its GameObject name is parsed as the type number.
    /// </summary>
    [System.Serializable]
    public class EquipWeaponsButton
    {
        public GameObject Button;
    }
    /// <summary>
    /// Collapsible class entry. IsOnClick records whether it is expanded.
    /// </summary>
    [System.Serializable]
    public class ScrollViewItemClass
    {
        public GameObject ClickButton;
        public bool IsOnClick;
    }
    /// <summary>
    /// One material row of the detail view: owned and required counts, visuals, and the button that
    /// opens the drop panel.
    /// </summary>
    [System.Serializable]
    public class MaterialView
    {
        public GameObject m_Material;
        public UILabel CurrentNum;
        public UILabel MaxNum;
        public UISprite ItemColor;
        public UISprite ItemFrameColor;
        public UITexture ItemIcon;
        public GameObject ItemButton;
    }
    /// <summary>
    /// Quality toggle. m_IsCanClick is false only for the toggle of the selected quality.
    /// </summary>
    [System.Serializable]
    public class ToggleObj
    {
        public GameObject m_ToggleObj;
        public bool  m_IsCanClick = true;
    }
}
