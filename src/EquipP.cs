/*
 * Drives a singleton NGUI popup that shows one equipment item's icon, name, attributes, enchant
 * stars, gem slots, suit progress and a computed fight value, and sends server packets to wear,
 * remove, strengthen, inlay or remove gems, and show off the item. Callers reach it through
 * Active, which builds the panel from a prefab on first use, then call one of the two Open
 * overloads or OpenOtherEquipInfo. Those entry points set m_itemData, m_roleData, m_currPartID,
 * IsBagClick and IsArena, and the click handlers read that shared state later. The left info panel
 * and right replacement list slide by two TweenPositions whose open flags the open and back
 * buttons keep in step. Replacement candidates and gem choices are each gathered, bucketed by
 * quality and sorted into a list, and grid cells are then built from that list by index. Close
 * reverses the scale tween and clears the role.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipP : MonoBehaviour
{
	public UIButton        OpenBtn;				//打开按钮
	public UIButton        BackBtn;				//关闭按钮
	/// <summary>
	/// Found in Awake from the first child of each panel rather than set in the inspector; both are
	/// rewound with ResetToBeginning and snapped to a start position by every Open call.
	/// </summary>
	private	TweenPosition  TweenLeft;				//往左边运动
	private	TweenPosition  TweenRight;				//往右边运动
	public UISprite        offSprite;
	public UISprite        border;
	public TweenPosition   root;
	public UIPanel         leftPanel;
	public UIPanel         rightPanel;
	public UIButton        blackBack;
	public UISprite        LeftBg;
	public UISprite        RightBg;
	private bool           anchor           = false;
	/// <summary>
	/// True while the matching panel tween is in its forward, slid-out state. OpenBtnClick and
	/// BackBtnClick test these so repeated clicks do not replay a tween. Close resets both without
	/// playing either tween.
	/// </summary>
	private bool           RightOpen        = false;
	private bool           LeftOpen         = false;
	
	/// <summary>
	/// The role whose equipment is being viewed, set only by the role overload of Open and cleared
	/// by Close. WearEquip, the remove branch of XieXiaAndDisComposeClick and RefreshSuitUI
	/// dereference it, so they need a role-based Open first. Gem packets and SendEquipShow fall
	/// back to object ID 0 when it is null.
	/// </summary>
	private ClientDefine.S_Role m_roleData;
	/// <summary>
	/// Slot value compared against the cast m_Part of bag equipment when filtering candidates. It
	/// is also mapped through UIGlobal.GetEquipPos to find the worn item, and passed to the
	/// item-drop panel. It is only assigned by the role overload of Open.
	/// </summary>
	private int               m_currPartID;
	public  TweenScale        MainScale;
	public  GameObject        m_EquipPanelPositionObj;
	
	public TGGrid             m_Grid;
	public GameObject         RedPoint;                              //红点提示
	public GameObject         EnchantButton;                         //强化按钮
	public EquipInfo          m_equipInfo;                           //装备信息
	public UILabel            ButtonName;
	/// <summary>
	/// One entry per replacement cell, appended by CreateItem in grid order, so entry N belongs to
	/// the cell named "EquipN". Hover and WearEquip index it by the number parsed from that name.
	/// RefreshAvailableEquip clears it before the grid is rebuilt.
	/// </summary>
	public List<EquipIcon>    m_equipList = new List<EquipIcon>();
	/// <summary>
	/// Chooses what the remove/decompose button does. True, set by the bag overload of Open, opens
	/// the decompose panel. False, set by the role overload, sends a remove-equipment packet.
	/// </summary>
	public bool               IsBagClick  = true;
	public TGScrollView       m_ScrollView;
	public UILabel            m_XieXiaAndDisCompose;
	public GameObject         m_XieXiaBtnObj;
	public GameObject         AllStart;
	public GameObject         Start0;
	public GameObject         Start1;
	public List<GameObject>   m_StartSprite    = new List<GameObject>();
	public List<UISprite>     m_StartTwoSprite = new List<UISprite>();
	public GameObject         m_GainEquipBtn;
	public GameObject         m_CompareEquipObj;
	public GameObject         m_ZhanshiBtn;
	public UILabel            m_StrengthenLv;
	public UILabel            m_FightValue;
	public UILabel            m_Explain;
	public UILabel            m_ChangeButtonLable;
	public UILabel            m_EquipShow;
	public UILabel            m_GainEquipLabel;
	public UILabel            m_levelUpBtn;

	public GameObject 		  m_GemAllCombine;
	public UILabel 			  m_GemAllCombineLab;
	
	/// <summary>
	/// Output of SortChangeEquip. CreateItem reads it by grid index, so the count passed to
	/// InitGrid must be this list's count.
	/// </summary>
	private List<ClientDefine.S_Item> m_SortChangeEquip = new List<ClientDefine.S_Item>();
	
	static public EquipP _Active = null;
	/// <summary>
	/// Lazily creates the panel the first time it is requested. _Active is assigned in Awake, so
	/// after createPanel the property returns whichever instance ran Awake first, or null if none
	/// did.
	/// </summary>
	static public EquipP Active{
		get{
			if(null == _Active){UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/EquipMenu");}
			return _Active;
		}
	}
	/// <summary>
	/// Item passed to the last Open call. Kept apart from m_equipInfo.itemData, which
	/// BaoShiRefreshEquipInfo can replace. ZhanShiClick, SendEquipShow, the remove branch and
	/// SetBaoshiAdd read this field, not the displayed one.
	/// </summary>
	private ClientDefine.S_Item m_itemData;			//当前装备物品                    
	/// <summary>
	/// Set true by OpenOtherEquipInfo and false by both Open overloads. BaoShiClick, WearClick and
	/// NoWearClick return at once while it is true, so another player's gems cannot be edited.
	/// </summary>
	private bool     IsArena          = false;      //只用于来判断是否神兵演武内的
	/// <summary>
	/// Set true after a remove-equipment packet is sent. Nothing in this class resets it.
	/// </summary>
	public bool      IsNotWearEquip   = false;      //此界面下，用于卸下装备判断，用于英雄界面
	public GameObject  m_UIGrid;
	/// <summary>
	/// One-based gem slot chosen by the last press, equal to the number in the slot object's name
	/// plus one. Zero means no slot was picked. RefreshBaoShiUI subtracts one to index
	/// m_BaoShiShowItem, and WearClick and NoWearClick turn it into the packet slot.
	/// </summary>
	private int  m_currentBaoShiPos;
	public TGGrid   m_BaoShiGrid;                                  //宝石更换滚动
	/// <summary>
	/// Long-press flag. BaoShiClick sets it on press and clears it on release, and SleepTime shows
	/// the tooltip only if it is still set after half a second.
	/// </summary>
	private  bool   Sleep  = false;
	public TGScrollView m_BaoShiScrollView;
	public GameObject m_BaoShiChangePanel;                         //点击装备上宝石快捷栏显示的面板
	public GameObject m_BaoShiClose;								//关闭宝石快捷栏
	/// <summary>
	/// Scratch array holding the five gem table IDs of a ranked player's item. It is overwritten on
	/// every CaculateBaoShiAddFightValue call.
	/// </summary>
	private int[]     m_otherGemTableID = new int[5];              //用于保存排行榜中玩家装备中宝石的ID
	public GameObject m_Prefab;										//宝石更换滚动面板预制体
	public List<GameObject>  m_BaoShiItemObj = new List<GameObject>();		//5个宝石储存的父物体
	public List<GameObject>  m_LingXingObj = new List<GameObject>();		//5个灵星储存的父物体
	public List<UITexture>   m_BaoShiIcon = new List<UITexture>();			//保存5个宝石Icon
	public List<TweenAlpha>  m_BaoShiAdd = new List<TweenAlpha>();			//宝石的加号
	public List<GameObject>  m_RedPoint = new List<GameObject>();			//宝石的红点
	/// <summary>
	/// Gem ItemData per UI slot, null for an empty slot or an ID missing from the table.
	/// SetBaoShiNum builds it so that index N matches m_BaoShiItemObj, m_BaoShiIcon, m_BaoShiAdd
	/// and m_RedPoint entry N.
	/// </summary>
	public List<ItemData>    m_BaoShiShowItem = new List<ItemData>();       //当前装备上的宝石
	/// <summary>
	/// Set false once a long-press tooltip has shown. The next release then only resets it and
	/// skips opening the gem picker, so a long press does not also open the picker.
	/// </summary>
	private bool        IsShowBaoShiUI = true;
	
	/// <summary>
	/// Gems that fit the shown item's part, ordered by quality from highest to lowest by
	/// SortBaoshiList. CreateWearItem, CreateXieXiaItem and WearClick all index it by the same row
	/// number.
	/// </summary>
	private List<ClientDefine.S_Item> m_BaoShiAllList = new List<ClientDefine.S_Item>();
	
	public GameObject  m_SuitObj;
	public UILabel     m_SuitName;
	public UILabel     m_CurrentNum;
	public UILabel     m_TotalNum;
	public List<UILabel>  m_EquipID = new List<UILabel>();
	public List<Attr>     m_Attr    = new List<Attr>();
	
	/// <summary>
	/// Plain holder for the widgets of one replacement-list cell and the bag item it shows, filled
	/// by CreateItem.
	/// </summary>
	public class EquipIcon
	{
		public UITexture icon;
		public UISprite  frame;
		public UISprite  iconBG;
		public UILabel   name;
		public UILabel   level;
		public UILabel   fightValue;
		public GameObject wearEquip;
		
		public GameObject Star2;
		public GameObject star13;
		
		public List<UISprite> m_starList2 = new List<UISprite>();
		public List<UISprite> m_StarList13 = new List<UISprite>();
		
		public ClientDefine.S_Item itemData;
	}
	
	//各部分的UI
	[System.Serializable]
	public class EquipInfo
	{
		public UITexture   Icon;
		public UISprite    Frame;
		public UISprite    IconBG;
		public UILabel     Name;
		public UILabel     Level;
		public UISprite    Profession;
		public UILabel     FightValue;
		
		public UILabel     BaseAttrName;
		public UILabel     BaseAttrValue;
		public UILabel     BaseAttrValueExtra;
		
		public UILabel     ExAttrName1;                  //附加属性
		public UILabel     ExAttrValue1;
		public UILabel     ExAttrValueExtra1;
		public GameObject  ExAttrObj2;                   //强化属性第一个
		public UILabel     ExAttrName2;
		public UILabel     ExAttrValue2;
		/// <summary>
		/// The grey name and value widgets are the placeholder for an enchant attribute whose level
		/// is zero. The refresh methods hide them once the level rises above zero and show the
		/// coloured name, value and level labels instead.
		/// </summary>
		public UILabel     ExAttrNameGrey2;
		public UILabel     ExAttrValueGrey2;
		public UILabel     ExAttrValueExtra2;
		public GameObject  ExAttrObj3;                   //强化属性第二个
		public UILabel     ExAttrName3;
		public UILabel     ExAttrValue3;
		public UILabel     ExAttrNameGrey3;
		public UILabel     ExAttrValueGrey3;
		public UILabel     ExAttrValueExtra3;
		public GameObject SpecAttrObj;                   //强化属性三
		public UILabel     SpecAttrName;
		public UILabel     SpecAttrValue;
		public UILabel     SpecAttrNameGrey;
		public UILabel     SpecAttrValueGrey;
		public UILabel     SpecAttrValueExtra;
		
		public UILabel     Explain;
		
		public GameObject  LevelupButton;
		public UILabel     CostMoney;
		
		public ClientDefine.S_Item itemData;
	}
	
	/// <summary>
	/// One suit-bonus row. Start labels rows 0, 1 and 2 with piece counts, and the suit refresh
	/// methods fill name and percentage or hide the row, so m_Attr needs at least three entries.
	/// </summary>
	[System.Serializable]
	public class Attr
	{
		public GameObject m_AttrObj;
		public UILabel m_AttrName;
		public UILabel m_ArreNum;
		public UILabel m_Label;
	}
	
	void Awake()
	{
		// Singleton guard. A second instance leaves the field untouched and returns before any
		// handler wiring, so only the first instance gets tweens and listeners. The extra object
		// is not destroyed.
		if(_Active == null)
			_Active = this;
		else
			return;
		
		// Each panel's tween must sit on its first child. GetComponent returns null otherwise, and
		// every later PlayForward or ResetToBeginning would fail.
		TweenLeft   = leftPanel.transform.GetChild(0).GetComponent<TweenPosition>();
		TweenRight  = rightPanel.transform.GetChild(0).GetComponent<TweenPosition>();
		
		// EventDelegate.Set replaces any delegates already on the button. The open button reports
		// tutorial step 802 as finished before sliding the panels.
		EventDelegate.Set(OpenBtn.onClick, delegate()
		{
			TutorialManager.finishStep( 802, true );
			OpenBtnClick();
		});
		
		EventDelegate.Set(BackBtn.onClick, delegate()
		{
			BackBtnClick();
		});
		
		EventDelegate.Set(blackBack.onClick, delegate()
		{
			Close();
		});
		
		// Plain assignment to onClick replaces any earlier handler on these objects. The gem slots
		// below instead add to onPress, because BaoShiClick needs both the press and the release
		// to tell a long press from a tap.
		UIEventListener.Get(m_equipInfo.LevelupButton).onClick = EquipLevelUp;
		UIEventListener.Get(EnchantButton).onClick = EnchantButtonClick;
		UIEventListener.Get(m_GainEquipBtn).onClick = GainEquip;
		UIEventListener.Get(m_XieXiaBtnObj).onClick = XieXiaAndDisComposeClick;
		UIEventListener.Get(m_ZhanshiBtn).onClick = ZhanShiClick;
		UIEventListener.Get(m_GemAllCombine).onClick = GemAllCombineClick; 
		for(int n  = 0;n < m_BaoShiItemObj.Count;n++)
		{
			UIEventListener listener = UIEventListener.Get(m_BaoShiItemObj[n]);
			listener.onPress += BaoShiClick;
		}		
		for(int n  = 0;n < m_LingXingObj.Count;n++)
		{
			UIEventListener.Get(m_LingXingObj[n]).onClick = LingXingClick;
		}
		UIEventListener.Get(m_BaoShiClose).onClick = BaoShiCloseClick;
	}
	/// <summary>
	/// Fills fixed captions from localized strings once. It needs the m_equipInfo grey labels and
	/// at least three m_Attr rows to be wired.
	/// </summary>
	void Start()
	{
		m_StrengthenLv.text = Global.GetErrorString("27993") + ":";
		m_FightValue.text   = Global.GetErrorString("27994") + ":";
		m_Explain.text      = Global.GetErrorString("27995");
		m_ChangeButtonLable.text = Global.GetErrorString("27996");
		m_EquipShow.text          = Global.GetErrorString("27997");
		m_GainEquipLabel.text     = Global.GetErrorString("27998");
		m_levelUpBtn.text         = Global.GetErrorString("27999");
		
		m_equipInfo.ExAttrValueGrey2.text = Global.GetErrorString("28197");
		m_equipInfo.ExAttrValueGrey3.text = Global.GetErrorString("28197");
		m_equipInfo.SpecAttrValueGrey.text = Global.GetErrorString("28197");
		// Suit rows are captioned with piece counts 2, 3 and 5, each followed by the same
		// localized suffix.
		m_Attr[0].m_Label.text = "2" + Global.GetErrorString("28471");
		m_Attr[1].m_Label.text = "3" + Global.GetErrorString("28471");
		m_Attr[2].m_Label.text = "5" + Global.GetErrorString("28471");

		m_GemAllCombineLab.text = Global.GetErrorString("3000051");
	}
	void Update()
	{
	}
	
	//关闭按钮
	private void BackBtnClick()
	{
		// Reverses only panels that are open, so a second back click does nothing to the tweens.
		// Each branch shows the suit box again, which OpenBtnClick hides while the panels are slid
		// out.
		if(RightOpen)
		{
		    TweenRight.enabled = true;
			TweenRight.PlayReverse();
			RightOpen = false;
			NGUITools.SetActive(BackBtn.gameObject, false);
			NGUITools.SetActive(OpenBtn.gameObject, true);
			m_SuitObj.SetActive(true);
		}
		if(LeftOpen)
		{
		    TweenLeft.enabled = true;
			TweenLeft.PlayReverse();
			LeftOpen = false;
			m_SuitObj.SetActive(true);
		}
		
		// Recomputes the suit box after it was forced visible above. It hides the box again when
		// no item or suit data exists, and shows it with fresh counts otherwise.
		RefreshSuitUI();
	}
	//打开按钮
	private void OpenBtnClick()
	{
		// Plays each slide tween forward only if that side is not already out. It swaps the open
		// and back buttons and hides the suit box, which would otherwise show under the slid
		// panels.
		if(!RightOpen)
		{
		    TweenRight.enabled = true;
			TweenRight.PlayForward();
			RightOpen = true;
			NGUITools.SetActive(BackBtn.gameObject, true);
			NGUITools.SetActive(OpenBtn.gameObject, false);
			m_SuitObj.SetActive(false);
		}
		if(!LeftOpen)
		{
		    TweenRight.enabled = true;
			TweenLeft.PlayForward();
			LeftOpen = true;
			m_SuitObj.SetActive(false);
		}
		
	}
	
	public void Open(ClientDefine.S_Item itemData)
	{
		// Makes sure the main city's bag object is active before the popup appears over it. This
		// is skipped when no main city scene exists.
		if(null != MainCityScene.Active)
		{
			MainCityScene.Active.setBagObjActive(true);
		}
		
		// Resets the info panel to the origin because RefreshOtherSuitUI moves it to x = 149 for
		// the ranked view.
		m_EquipPanelPositionObj.transform.localPosition= new Vector3(0, 0, 0);
		IsArena   = false;
		m_itemData = itemData;
		// Rewinds both slide tweens, then below places the panels at a start position, so every
		// opening starts from the closed layout whatever state the last session left.
		TweenLeft.ResetToBeginning();
		TweenRight.ResetToBeginning();
		ButtonName.text = Global.GetErrorString("3000076");            //替换装备
		m_XieXiaAndDisCompose.text =  Global.GetErrorString("3000077");//分解装备  卸下装备
		IsBagClick = true;
		NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
		MainScale.gameObject.SetActive(true);
		MainScale.PlayForward();
		
		m_equipInfo.itemData = itemData;
		TweenRight.transform.localPosition = TweenRight.from;
		TweenLeft.transform.localPosition = TweenRight.from;   
		// A null item returns after the background and scale tween are shown but before panel
		// layout and refresh, so the widgets keep whatever the previous session drew.
		if(itemData == null)
			return; 
		// Puts the left info panel (depth 6) above the right list (depth 4). The role overload
		// drops it to 3 when the slot is empty.
		leftPanel.depth = 6;
		rightPanel.depth = 4;
		NGUITools.SetActive(OpenBtn.gameObject, false);
		NGUITools.SetActive(leftPanel.gameObject, true);
		NGUITools.SetActive(BackBtn.gameObject, false);
		NGUITools.SetActive(rightPanel.gameObject, true);
		
		m_equipInfo.LevelupButton.SetActive(true);
		EnchantButton.SetActive(true);
		m_XieXiaBtnObj.SetActive(true);
		m_SuitObj.SetActive(false);
		
		// Passes false so no floating attribute-gain texts appear when the panel is merely opened.
		RefreshEquipInfo(itemData, false);

		anchor = true;
		offSprite.spriteName = "buttonWithdraw";
		
		UIPanelManager.Active.EnableRoleCamera(false);	
		
		// Gem plus signs and red dots rely on m_BaoShiShowItem, which RefreshEquipInfo has just
		// rebuilt through SetBaoShiNum, so these calls must come after it.
		if(m_itemData != null){
			SetBaoshiAdd();
			SetGemRedPoint();
		}
		
		// The show-off button appears only for quality 3 and above. For example, quality 2 hides
		// it and quality 4 shows it.
		if(itemData.m_data.m_Quality >= 3)
		{
			m_ZhanshiBtn.SetActive(true);
		}else{
			m_ZhanshiBtn.SetActive(false);
		}
	}
	
	/// <summary>
	/// Entry point for a role's equipment slot. It records the role and part so that replacement
	/// candidates, suit progress and role-targeted packets can be built. itemData may be null for
	/// an empty slot.
	/// </summary>
	public void Open(ClientDefine.S_Role roleData, int partID, ClientDefine.S_Item itemData, bool IsShowRedPoint)
	{
		if(null != MainCityScene.Active)
		{
			MainCityScene.Active.setBagObjActive(true);
		}
		
		m_EquipPanelPositionObj.transform.localPosition= new Vector3(0, 0, 0);
		IsArena   = false;     
		m_itemData = itemData;
		// The red dot on the panel is driven purely by the caller's flag.
		if(IsShowRedPoint == true){RedPoint.SetActive(true);}else{RedPoint.SetActive(false);}
		TweenLeft.ResetToBeginning();
		TweenRight.ResetToBeginning();
		ButtonName.text = Global.GetErrorString("3000076");
		m_XieXiaAndDisCompose.text =  Global.GetErrorString("3000078");
		IsBagClick = false;
		m_currPartID = partID;
		
		m_roleData = roleData;
		
		m_equipInfo.itemData = itemData; 
		
		// RefreshSuitUI reads m_equipInfo.itemData and m_roleData, so it must run after both are
		// assigned above. It is skipped without a role because it dereferences the role's item
		// map.
		if(m_roleData != null)
		{
			RefreshSuitUI();
		}
		
		TweenRight.transform.localPosition = TweenRight.from;
		TweenLeft.transform.localPosition = TweenRight.from; 
		
		// A worn item shows both panels with the open button. An empty slot hides the info panel
		// and leaves only the replacement list, since there is nothing to describe.
		if(itemData != null)
		{
			 leftPanel.depth = 6;
			 rightPanel.depth = 4;
			 NGUITools.SetActive(OpenBtn.gameObject, true);
			 NGUITools.SetActive(BackBtn.gameObject, false);
			 NGUITools.SetActive(leftPanel.gameObject, true);
			 NGUITools.SetActive(rightPanel.gameObject, true);
			 m_equipInfo.LevelupButton.SetActive(true);
			 EnchantButton.SetActive(true);
			 m_XieXiaBtnObj.SetActive(true);
			 // The parameterless refresh looks up the worn item in the role's map at
			 // GetEquipPos(m_currPartID) rather than using the itemData argument. If the role has
			 // nothing there, it leaves the info panel as it was.
			 RefreshEquipInfo();
		}
		else
		{
			 leftPanel.depth = 3;
			 rightPanel.depth = 4;
			 NGUITools.SetActive(OpenBtn.gameObject, false);
			 NGUITools.SetActive(BackBtn.gameObject, false);
			 NGUITools.SetActive(leftPanel.gameObject, false);
			 NGUITools.SetActive(rightPanel.gameObject, true);
			 m_equipInfo.LevelupButton.SetActive(true);
			 EnchantButton.SetActive(true);
			 m_XieXiaBtnObj.SetActive(true);
		}
		
		anchor = true;
		offSprite.spriteName = "buttonWithdraw";
		NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
		MainScale.gameObject.SetActive(true);
		MainScale.PlayForward();
		UIPanelManager.Active.EnableRoleCamera(false);		
		// The candidate list is rebuilt for every role-based opening, including an empty slot,
		// because picking a candidate is how an empty slot gets filled.
		RefreshAvailableEquip();
		
		if(m_itemData != null){
			SetBaoshiAdd();
			SetGemRedPoint();
		}
		
		if(itemData != null)
		{
			if(itemData.m_data.m_Quality >= 3)
			{
				m_ZhanshiBtn.SetActive(true);
			}else{
				m_ZhanshiBtn.SetActive(false);
			}
		}
	}
	//红点显示判定
	private void SetGemRedPoint()
	{
		
		// Clears every dot first so that slots left over from a previously viewed item do not keep
		// one. m_RedPoint must have at least as many entries as m_BaoShiShowItem.
		for(int i = 0;i < m_RedPoint.Count;i++)
		{
			m_RedPoint[i].SetActive(false);
		}
		
		for(int i = 0;i < m_BaoShiShowItem.Count;i++)
		{
			if(m_BaoShiShowItem[i] != null)
			{
				// Empty slots (null) keep their dot hidden. A filled slot shows a dot when the bag
				// holds a better gem of the same line according to HasChangeGem.
				m_RedPoint[i].SetActive(HasChangeGem(m_BaoShiShowItem[i]));
			}
		}
	}
	//判断此宝石位置是否有刷新的选项
	private bool HasChangeGem(ItemData m_itemData)
	{
		bool  HasBaoShi = false;
		// Indexes item-map key 2 directly, so that key must exist when this runs, unlike
		// HaveBaoShi, which checks it first.
		Dictionary<int, ClientDefine.S_Item> m_BaoShi = ClientDataManager.CurrNewPlayerData.m_sItemMap[2].m_itemMapType;		
		List<ClientDefine.S_Item> m_allBaoShi = new List<ClientDefine.S_Item>();
		foreach(ClientDefine.S_Item item in m_BaoShi.Values)
		{
			if(item.m_data.m_ClassID == 901)
			{
				m_allBaoShi.Add(item);
			}
		}
		if(m_allBaoShi.Count > 0 )
		{
			for(int i = 0;i < m_allBaoShi.Count;i++)
			{
				int mCheckBaoShi = m_allBaoShi[i].m_data.m_ID - m_itemData.m_ID;
				if( mCheckBaoShi > 0 && mCheckBaoShi <= 8 && m_allBaoShi[i].m_data.m_Quality > m_itemData.m_Quality)
				{
					HasBaoShi = true;
					break;
				}
			}
		}
		return HasBaoShi;
	}
	//设置宝石加号的显示
	private void SetBaoshiAdd()
	{
		// Hides every plus sign, then shows one only on empty slots, and only when the bag has a
		// gem fitting this part and the item still has a free hole. m_BaoShiAdd must be at least
		// as long as m_BaoShiShowItem.
		for(int j = 0;j < m_BaoShiShowItem.Count;j++) {
			m_BaoShiAdd[j].gameObject.SetActive(false);
		}
		if(HaveBaoShi() && HasGemPos(m_itemData) ) {
			for(int j = 0;j < m_BaoShiShowItem.Count;j++) {
				if(m_BaoShiShowItem[j] != null) {
					m_BaoShiAdd[j].gameObject.SetActive(false);
				}else {
					m_BaoShiAdd[j].gameObject.SetActive(true);
				}
			}
		}
	}
	//判断宝石槽内是否有宝石空位
	private bool HasGemPos(ClientDefine.S_Item GemPos)
	{
		// Compares filled holes (table IDs above zero) against available holes. Available holes
		// are 1 for quality 3, 2 for quality 4, 3 for qualities 5 and 6, 0 otherwise, plus
		// m_ClassValue1 whatever the item type. Example: quality 4, m_ClassValue1 of 1 and gem IDs
		// [a,0,0,0,0] give 3 holes and 1 filled, so true.
		bool    HasGemPos = false;
		int     m_currHasGem = 0;
		for(int i = 0;i < GemPos.m_equip.m_nGemTableID.Count;i ++)
		{
			if(GemPos.m_equip.m_nGemTableID[i] > 0)
			{
				m_currHasGem = m_currHasGem + 1;
			}
		}
		int     m_currHoleGem = 0;
		switch(GemPos.m_data.m_Quality)
		{
		case 3:
			m_currHoleGem = m_currHoleGem + 1;
			break;
		case 4:
			m_currHoleGem = m_currHoleGem + 2;
			break;
		case 5:
			m_currHoleGem = m_currHoleGem + 3;
			break;
		case 6:
			m_currHoleGem = m_currHoleGem + 3;
			break;		
		}
		
		m_currHoleGem = m_currHoleGem + GemPos.m_data.m_ClassValue1;
		if(m_currHasGem >= m_currHoleGem)
		{
			HasGemPos = false;
		}else{
			HasGemPos = true;
		}
		return   HasGemPos;
	}
	
	//关闭对应界面
	public void Close()
	{
		// Closing only reverses the scale tween and hides the shared background. The panels
		// themselves are not deactivated here. Clearing m_roleData means any handler that needs
		// the role requires a fresh role-based Open.
		anchor = false;
		offSprite.spriteName = "buttonHem";
		MainScale.PlayReverse();
		LeftOpen = false;
		RightOpen = false;
		UIPanelManager.Active.EnableRoleCamera(true);
		NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, false);
		m_roleData = null;
	}
	//在列表中是否还有可供替换的装备
	public bool HaveAvailableEquip()
	{
		// Returns true as soon as one bag item under map key 5 has equipment data whose part
		// matches m_currPartID. It returns false when that key is absent or nothing matches.
		bool result = false;
		
		if(!ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
			return result;
		Dictionary<int,ClientDefine.S_Item> map = ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType;
		
		foreach (ClientDefine.S_Item item in map.Values)
		{
			if(item.m_equip == null)
				continue;
			if((int)item.m_equip.m_data.m_Part != m_currPartID)
				continue;
			
			result = true;
			break;
		}
		
		return result;
	}
	public void RefreshAvailableEquip()
	{
		// Clearing m_equipList before InitGrid keeps its indices equal to the cell numbers that
		// CreateItem assigns. A missing map key still calls InitGrid with 0 so the previous cells
		// are replaced by an empty grid.
		m_equipList.Clear();
		if(!ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
		{
			m_Grid.InitGrid(0,CreateItem);
			return;
		}
		SortChangeEquip();
		m_Grid.InitGrid(m_SortChangeEquip.Count,CreateItem);
	}
	
	//排序过的替换装备
	public void SortChangeEquip()
	{
		// Keeps only equipment for the current part, buckets it by quality 1 to 6 (other qualities
		// are dropped), sorts each bucket by fight value and concatenates from quality 6 down to
		// 1. Example: q5 worth 300, q6 worth 100 and q5 worth 500 come out as q6 100, q5 500, q5
		// 300.
		m_SortChangeEquip.Clear();
		
		List<ClientDefine.S_Item> m_qualityOne = new List<ClientDefine.S_Item>();
		List<ClientDefine.S_Item> m_qualityTwo = new List<ClientDefine.S_Item>();
		List<ClientDefine.S_Item> m_qualityThree = new List<ClientDefine.S_Item>();
		List<ClientDefine.S_Item> m_qualityFour = new List<ClientDefine.S_Item>();
		List<ClientDefine.S_Item> m_qualityFive = new List<ClientDefine.S_Item>();
		List<ClientDefine.S_Item> m_qualitySix = new List<ClientDefine.S_Item>();
		
		// Reads map key 5 without a check. RefreshAvailableEquip tests for the key before calling,
		// and any new caller must do the same.
		Dictionary<int,ClientDefine.S_Item> map = ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType;
		foreach(ClientDefine.S_Item item in map.Values)
		{
			if(item.m_equip == null)
				continue;
			
			if((int)item.m_equip.m_data.m_Part != m_currPartID)
				continue;
			
			switch(item.m_data.m_Quality)
			{
			case 1:
				m_qualityOne.Add(item);
				break;
			case 2:
				m_qualityTwo.Add(item);
				break;
			case 3:
				m_qualityThree.Add(item);
				break;
			case 4:
				m_qualityFour.Add(item);
				break;
			case 5:
				m_qualityFive.Add(item);
				break;
			case 6:
				m_qualitySix.Add(item);
				break;
			}
		}
		SortFight(m_qualityOne);
		SortFight(m_qualityTwo);
		SortFight(m_qualityThree);
		SortFight(m_qualityFour);
		SortFight(m_qualityFive);
		SortFight(m_qualitySix);
		
		for(int sixNUm = 0;sixNUm < m_qualitySix.Count;sixNUm++)
		{
			m_SortChangeEquip.Add(m_qualitySix[sixNUm]);
		}
		for(int fiveNum = 0;fiveNum < m_qualityFive.Count ; fiveNum ++)
		{
			m_SortChangeEquip.Add(m_qualityFive[fiveNum]);
		}
		for(int fourNum = 0; fourNum < m_qualityFour.Count; fourNum ++)
		{
			m_SortChangeEquip.Add(m_qualityFour[fourNum]);
		}
		for(int threeNum = 0;threeNum < m_qualityThree.Count;threeNum++)
		{
			m_SortChangeEquip.Add(m_qualityThree[threeNum]);
		}
		for(int twoNum = 0;twoNum < m_qualityTwo.Count;twoNum++)
		{
			m_SortChangeEquip.Add(m_qualityTwo[twoNum]);
		}
		for(int oneNum = 0;oneNum < m_qualityOne.Count;oneNum++)
		{
			m_SortChangeEquip.Add(m_qualityOne[oneNum]);
		}
	}
	//根据战力单个品质装备排序
	private void SortFight(List<ClientDefine.S_Item> m_qualitSort)
	{
		// Exchange sort into descending fight value. Each outer position swaps with any later
		// element that is larger. Dividing both sides by 10 does not change the order. Trace
		// [100,300,200]: the first pass gives [300,100,200], the second swaps 100 and 200 to give
		// [300,200,100]. CountEquipFightValue is recomputed on every comparison.
		ClientDefine.S_Item ExchangeValue = new ClientDefine.S_Item();
		for(int i = 0;i < m_qualitSort.Count; i++)
		{
			for(int j = i + 1;j < m_qualitSort.Count;j ++)
			{
				if(UIGlobal.CountEquipFightValue(m_qualitSort[i])/10f < UIGlobal.CountEquipFightValue(m_qualitSort[j])/10f)
				{
					ExchangeValue     = m_qualitSort[i];
					m_qualitSort[i]   = m_qualitSort[j];
					m_qualitSort[j]   = ExchangeValue;
				}
			}
		}
	}
	//相应的选项界面的生成物体的UI
	Transform CreateItem(int index)
	{
		// Builds one replacement cell from a prefab loaded on each call. The cell name "Equip"
		// plus the index is parsed back by Hover, and by WearEquip through the button's parent, so
		// the "Button" child must stay directly under the cell.
		GameObject cell = NGUITools.AddChild(m_Grid.gameObject, Resources.Load("UI/Equip/Intensify") as GameObject);	
		cell.transform.FindChild ("Button/Label").GetComponent<UILabel> ().text = Global.GetErrorString("28001");
		cell.transform.FindChild ("Label/LV").GetComponent<UILabel> ().text = Global.GetErrorString("28002") + ":";
		cell.transform.FindChild ("Label/FightValue").GetComponent<UILabel> ().text = Global.GetErrorString("28003") + ":";
		
		UIEventListener listener = UIEventListener.Get(cell);
		listener.onPress   += Hover;
		cell.name   = "Equip" + index.ToString();
		EquipIcon equipIcon = new EquipIcon();
		equipIcon.itemData = m_SortChangeEquip[index];
		
		equipIcon.icon = cell.GetComponentInChildren<UITexture>();
		ABLoader.setItemIcon(equipIcon.icon, m_SortChangeEquip[index].m_data.m_Icon);
		
		equipIcon.frame = cell.transform.FindChild("Background/border").GetComponent<UISprite>();
		equipIcon.frame.spriteName = UIGlobal.FrameNameFromQuality(m_SortChangeEquip[index].m_data.m_Quality,m_SortChangeEquip[index].m_data.m_ClassValue1,m_SortChangeEquip[index].m_data.m_Type);
		
		equipIcon.iconBG = cell.transform.FindChild("Background/IconBG").GetComponent<UISprite>();
		equipIcon.iconBG.spriteName = UIGlobal.BGNameFromQuality(m_SortChangeEquip[index].m_data.m_Quality);
		
		
		equipIcon.name = cell.transform.FindChild("Label/Name").GetComponent<UILabel>();
		equipIcon.name.text = Global.GetString(m_SortChangeEquip[index].m_data.m_Name);
		equipIcon.name.color = UIGlobal.colorOfQuality(m_SortChangeEquip[index].m_data.m_Quality);
		
		equipIcon.level = cell.transform.FindChild("Label/LvNum").GetComponent<UILabel>();
		equipIcon.level.text = m_SortChangeEquip[index].m_equip.m_level.ToString();
		
		equipIcon.fightValue = cell.transform.FindChild("Label/FightValueNum").GetComponent<UILabel>();
		// Shows fight value divided by ten and truncated, the same scaling used for the main
		// panel. For example, 1234 displays as 123.
		equipIcon.fightValue.text = ((int)(UIGlobal.CountEquipFightValue(m_SortChangeEquip[index])/10f)).ToString();
		
		equipIcon.Star2 = cell.transform.FindChild("Background/Star2").gameObject;
		equipIcon.star13 = cell.transform.FindChild("Background/Star13").gameObject;
		equipIcon.m_starList2.Clear();
		equipIcon.m_starList2.Add(cell.transform.FindChild("Background/Star2/Sprite0").GetComponent<UISprite>());
		equipIcon.m_starList2.Add(cell.transform.FindChild("Background/Star2/Sprite1").GetComponent<UISprite>());
		equipIcon.m_StarList13.Clear();
		equipIcon.m_StarList13.Add(cell.transform.FindChild("Background/Star13/Sprite0").GetComponent<UISprite>());
		equipIcon.m_StarList13.Add(cell.transform.FindChild("Background/Star13/Sprite1").GetComponent<UISprite>());
		equipIcon.m_StarList13.Add(cell.transform.FindChild("Background/Star13/Sprite2").GetComponent<UISprite>());
		// Fills the two-star and three-star groups found above from the item's enchant levels. The
		// lists are cleared first so the order matches Sprite0 to Sprite2.
		UIGlobal.SetEquipEnchantStart(m_SortChangeEquip[index],equipIcon.Star2,equipIcon.star13,equipIcon.m_starList2,equipIcon.m_StarList13);
		equipIcon.wearEquip = cell.transform.FindChild("Button").gameObject;
		UIEventListener.Get(equipIcon.wearEquip).onClick = WearEquip;
		
		m_equipList.Add(equipIcon);
		
		return cell.transform;
	}
	//鼠标悬停比较替换物品部分
	private void Hover(GameObject Obj,bool IsOver)
	{
		// Wired to onPress, so IsOver is true on press and false on release. The cell number comes
		// from the "EquipN" name and must index m_equipList. On press the compare view gets the
		// displayed item, possibly null, the candidate and the role.
		int m_comparePos = int.Parse(Obj.name.Replace("Equip",string.Empty));
		if(IsOver)
		{
			m_CompareEquipObj.SetActive(true);
			ClientDefine.S_Item m_myEquip = null;	
			if(m_equipInfo.itemData != null)
			{
				m_myEquip = m_equipInfo.itemData;
			}
			ClientDefine.S_Item m_compEquip = m_equipList[m_comparePos].itemData;
			CompareEquip.Active.refreshUI(m_myEquip,m_compEquip,m_roleData);
		}else{
			m_CompareEquipObj.SetActive(false);
		}
	}
	
	
	//刷新当前装备的信息
	public void RefreshEquipInfo()
	{
		// Resolves the worn item through the slot mapping for m_currPartID. It returns silently
		// when there is no role or that position is empty.
		int Pos = UIGlobal.GetEquipPos(m_currPartID);
		
		if(m_roleData == null || !m_roleData.m_ItemMap.ContainsKey(Pos))
		{
			return;
		}
		ClientDefine.S_Item itemData = m_roleData.m_ItemMap[Pos];
		
		RefreshEquipInfo(itemData, false);
	}
	
	public void PopEquipAttr(ClientDefine.S_Item itemData)
	{
	}
	//获得装备上宝石个数
	private int GetItemGemNum(ItemData  data)
	{
		// Number of gem holes for an item definition: 1 for quality 3, 2 for quality 4, 3 for
		// qualities 5 and 6, 0 otherwise. Type-5 items add 1 or 2 when m_ClassValue1 is 1 or 2.
		// Example: quality 4, type 5, m_ClassValue1 2 gives 4.
		int ItemGemNum = 0;
		switch(data.m_Quality)
		{
		case 3:
			ItemGemNum             = ItemGemNum + 1;
			if(data.m_Type == 5)
			{
				if(data.m_ClassValue1 == 1){ItemGemNum = ItemGemNum + 1;}else if(data.m_ClassValue1 == 2){ItemGemNum = ItemGemNum + 2;}
			}
			break;
		case 4:
			ItemGemNum             = ItemGemNum + 2;
			if(data.m_Type == 5)
			{
				if(data.m_ClassValue1 == 1){ItemGemNum = ItemGemNum + 1;}else if(data.m_ClassValue1 == 2){ItemGemNum = ItemGemNum + 2;}
			}
			break;
		case 5:
			ItemGemNum             = ItemGemNum + 3;
			if(data.m_Type == 5)
			{
				if(data.m_ClassValue1 == 1){ItemGemNum = ItemGemNum + 1;}else if(data.m_ClassValue1 == 2){ItemGemNum = ItemGemNum + 2;}
			}
			break;
		case 6:
			ItemGemNum             = ItemGemNum + 3;
			if(data.m_Type == 5)
			{
				if(data.m_ClassValue1 == 1){ItemGemNum = ItemGemNum + 1;}else if(data.m_ClassValue1 == 2){ItemGemNum = ItemGemNum + 2;}
			}
			break;
		}
		return ItemGemNum;
	}
	
	private void SetBaoShiNum(ClientDefine.S_Item ItemData)
	{
		// Lays out the five gem slot objects and rebuilds m_BaoShiShowItem for the item. Only
		// exactly two holes uses a special layout; other counts enable slot i when i is below the
		// hole count.
		int ItemGemNum = GetItemGemNum(ItemData.m_data);
		
		// With two holes only the middle slots 1 and 2 are shown. m_BaoShiShowItem starts with a
		// null placeholder for slot 0 so that its indices still match the UI slot objects.
		if(ItemGemNum == 2)
		{
			m_BaoShiItemObj[0].SetActive(false);
			m_BaoShiItemObj[1].SetActive(true);
			m_BaoShiItemObj[2].SetActive(true);
			m_BaoShiItemObj[3].SetActive(false);
			m_BaoShiItemObj[4].SetActive(false);
			
			int  Num  = 1;
			m_BaoShiShowItem.Clear();
			m_BaoShiShowItem.Add(null); 
			for(int i = 0; i < ItemData.m_equip.m_nGemTableID.Count; i++)
			{
				global::ItemData  localData = DataTables.GetItemData(ItemData.m_equip.m_nGemTableID[i]);
				// Trace for five gem IDs g0 to g4: i=0 and i=1 put g0 and g1 into icons 1 and 2 as
				// Num goes 1, 2, 3. i=2 changes no icon, and i=3 and i=4 clear icons 3 and 4.
				// m_BaoShiShowItem ends as [null,g0,g1,g2,g3] because the count cap of 5 stops g4.
				if(Num == 1 && i < 2 || (Num == 2 && i < 2))
				{
					if(localData != null )
					{
						ABLoader.setItemIcon(m_BaoShiIcon[Num], localData.m_Icon);
						Num = Num + 1;
					}else{
						ABLoader.setItemIcon(m_BaoShiIcon[Num], string.Empty);
						Num = Num + 1;
					}
				}else if(i != 1 && i != 2){
					ABLoader.setItemIcon(m_BaoShiIcon[i], string.Empty);
				}
				if(m_BaoShiShowItem.Count < 5)
				{
					m_BaoShiShowItem.Add(localData);
				}
			}
		}else{
			m_BaoShiShowItem.Clear();
			// Normal layout: entry i of the gem ID list drives slot i, so the ID list must not be
			// longer than the slot, icon and plus-sign lists. Missing table entries clear the icon
			// and store null.
			for(int i = 0; i < ItemData.m_equip.m_nGemTableID.Count; i++)
			{
				if(ItemGemNum > i )
				{
					m_BaoShiItemObj[i].SetActive(true);
				}else{
					m_BaoShiItemObj[i].SetActive(false);
				}
				global::ItemData   localData = DataTables.GetItemData(ItemData.m_equip.m_nGemTableID[i]);
				if(localData != null)
				{
					ABLoader.setItemIcon(m_BaoShiIcon[i], localData.m_Icon);
				}else{
					ABLoader.setItemIcon(m_BaoShiIcon[i], string.Empty);
				}
				
				m_BaoShiShowItem.Add(localData);
			}
		}
	}
	
	//刷新相应装备的界面
	public void RefreshEquipInfo(ClientDefine.S_Item itemData, bool popEquipAttr)
	{
		
		ABLoader.setItemIcon(m_equipInfo.Icon, itemData.m_data.m_Icon);
		//强化显示调用函数
		CheckStartNum(itemData.m_equip);
		
		m_equipInfo.Frame.spriteName = UIGlobal.FrameNameFromQuality(itemData.m_data.m_Quality,itemData.m_data.m_ClassValue1,itemData.m_data.m_Type);
		m_equipInfo.IconBG.spriteName = UIGlobal.BGNameFromQuality(itemData.m_data.m_Quality);	
		string m_currEquipName = Global.GetString(itemData.m_data.m_Name);
		// Type-5 items get a localized suffix chosen by m_ClassValue1 1 or 2. Other values leave
		// the name unchanged.
		if(itemData.m_data.m_Type == 5)
		{
			if(itemData.m_data.m_ClassValue1 == 1)
			{
				m_currEquipName = m_currEquipName + Global.GetErrorString("3000079");
			}else if(itemData.m_data.m_ClassValue1 == 2)
			{
				m_currEquipName = m_currEquipName + Global.GetErrorString("3000080");
			}
		}
		// SetBaoShiNum runs during every refresh so the gem slots and m_BaoShiShowItem always
		// match the item now shown.
		SetBaoShiNum(itemData);
		m_equipInfo.Name.text = m_currEquipName;
		m_equipInfo.Name.color = UIGlobal.colorOfQuality(itemData.m_data.m_Quality);	
		m_equipInfo.Level.text = itemData.m_equip.m_level.ToString();
		m_equipInfo.Profession.spriteName = UIGlobal.GetProfessionIcon((int)itemData.m_equip.m_data.m_Type);
		
		// Shows the cost of reaching the next level, so level 5 shows the cost for level 6 at this
		// quality.
		int consume1 = DataTables.GetCostEquipLevelUp(itemData.m_equip.m_level+1, itemData.m_data.m_Quality);			//强化消耗
		float rate1 = DataTables.GetPromotionEquipLevelUp(itemData.m_equip.m_level, itemData.m_data.m_Quality);			//增加属性
		float rate2 = 1.0f;
		// rate2 stays 1 unless a previous level exists to compare with. With rate2 of 1 the
		// computed "to" is 0 and is raised to level minus 1 below.
		if(popEquipAttr && itemData.m_equip.m_level > 0)
			rate2 = DataTables.GetPromotionEquipLevelUp(itemData.m_equip.m_level - 1, itemData.m_data.m_Quality);					//穿戴装备，与当前装备增加属性比较
		
		//战斗力
		float localFightValue = 0;
		
		AttrEnumData attrData = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_BaseAttrType);
		if(attrData != null)
		{
			NGUITools.SetActive(m_equipInfo.BaseAttrName.gameObject, true);
			NGUITools.SetActive(m_equipInfo.BaseAttrValue.gameObject, true);
			m_equipInfo.BaseAttrName.text = Global.GetString(attrData.m_EnumExplain);
			m_equipInfo.BaseAttrValue.text = itemData.m_equip.m_data.m_BaseAttrValue.ToString();
			
			if(rate1 > 1.0f)
			{
				NGUITools.SetActive(m_equipInfo.BaseAttrValueExtra.gameObject, true);
				// Bonus shown beside the base value is (rate1 - 1) times the base, truncated, but
				// never below the strengthen level. Example: base 200, rate1 1.15, level 5 gives
				// +30. A base of 10 gives 1, which is raised to +5.
				int from = (int)((rate1 - 1) * (int)itemData.m_equip.m_data.m_BaseAttrValue);
				if(from < itemData.m_equip.m_level) from = itemData.m_equip.m_level;
				m_equipInfo.BaseAttrValueExtra.text = "+" + from.ToString();
				
				if(popEquipAttr)
				{
					int to = (int)((rate2 - 1) * (int)itemData.m_equip.m_data.m_BaseAttrValue);
					if(to < itemData.m_equip.m_level - 1) to = itemData.m_equip.m_level - 1;
					// Floats the gain of this level over the previous one. For example, from 30
					// and to 24 shows "+6" after the localized attribute name.
					TextLabel.Active.NewFastTextLabel(Global.GetString(attrData.m_EnumExplain)+" +"+(from-to).ToString());
				}
			}
			else
				NGUITools.SetActive(m_equipInfo.BaseAttrValueExtra.gameObject, false);
			
			// The fight contribution uses the full scaled value rate1 × base × parameter, not the
			// floored bonus shown in the label.
			localFightValue += (rate1 * (int)itemData.m_equip.m_data.m_BaseAttrValue * attrData.m_FightValueParam);
		}
		else
		{
			NGUITools.SetActive(m_equipInfo.BaseAttrName.gameObject, false);
			NGUITools.SetActive(m_equipInfo.BaseAttrValue.gameObject, false);
			NGUITools.SetActive(m_equipInfo.BaseAttrValueExtra.gameObject, false);
		}
		
		AttrEnumData attrData2 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_ExAttrType1);
		if(attrData2 != null)
		{
			NGUITools.SetActive(m_equipInfo.ExAttrName1.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValue1.gameObject, true);
			m_equipInfo.ExAttrName1.text = Global.GetString(attrData2.m_EnumExplain);
			m_equipInfo.ExAttrValue1.text = itemData.m_equip.m_data.m_ExAttrValue1.ToString();
			
			if(rate1 > 1.0f)
			{
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra1.gameObject, true);
				int from = (int)((rate1 - 1) * (int)itemData.m_equip.m_data.m_ExAttrValue1);
				if(from < itemData.m_equip.m_level) from = itemData.m_equip.m_level;
				m_equipInfo.ExAttrValueExtra1.text = "+" + from.ToString();
				
				if(popEquipAttr)
				{
					int to = (int)((rate2 - 1) * (int)itemData.m_equip.m_data.m_ExAttrValue1);
					if(to < itemData.m_equip.m_level - 1) to =itemData.m_equip.m_level - 1;
					TextLabel.Active.NewFastTextLabel(Global.GetString(attrData2.m_EnumExplain)+" +"+(from-to).ToString());
				}
			}
			else
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra1.gameObject, false);
			
			localFightValue += (rate1 * (int)itemData.m_equip.m_data.m_ExAttrValue1 * attrData2.m_FightValueParam);
		}
		else
		{
			NGUITools.SetActive(m_equipInfo.ExAttrName1.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValue1.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra1.gameObject, false);
		}
		
		AttrEnumData attrData3 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_EnchantAttrType1);
		if(attrData3 != null)
		{
			m_equipInfo.ExAttrObj2.SetActive(true);
			NGUITools.SetActive(m_equipInfo.ExAttrName2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValue2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueGrey2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrNameGrey2.gameObject, true);
			
			m_equipInfo.ExAttrName2.text = Global.GetString(attrData3.m_EnumExplain);
			m_equipInfo.ExAttrNameGrey2.text = Global.GetString(attrData3.m_EnumExplain);
			// Enchant level 0 keeps only the grey placeholder row. A positive level hides the
			// placeholder and shows name, "Lv" plus the level, and the scaled value.
			if(itemData.m_equip.m_nEnchantLevel1 <= 0)
			{
				NGUITools.SetActive(m_equipInfo.ExAttrName2.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValue2.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra2.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_equipInfo.ExAttrValueGrey2.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrNameGrey2.gameObject, false);
				int from = 0;
				m_equipInfo.ExAttrValueExtra2.text = "Lv" + itemData.m_equip.m_nEnchantLevel1.ToString();
				
				EquipEnchantData enchantData= null;
				// Levels above 10 reuse table entry 10, so the promotion factor stops growing past
				// that level. For example, level 13 looks up entry 10.
				if(itemData.m_equip.m_nEnchantLevel1 <= 10)
				{
				 	enchantData = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel1);
				}else{
					enchantData = DataTables.GetEquipEnchantData(10);
				}
				from += (int)(enchantData.m_PropertyPromotion3 * (int)itemData.m_equip.m_data.m_EnchantAttrValue1);
				
				m_equipInfo.ExAttrValue2.text = from.ToString();
				
				localFightValue += enchantData.m_PropertyPromotion3 * (int)itemData.m_equip.m_data.m_EnchantAttrValue1 * attrData3.m_FightValueParam;
			}
		}
		else
		{
			m_equipInfo.ExAttrObj2.SetActive(false);
			NGUITools.SetActive(m_equipInfo.ExAttrName2.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValue2.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra2.gameObject, false);
		}
		
		AttrEnumData attrData4 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_EnchantAttrType2);
		if(attrData4 != null)
		{
			m_equipInfo.ExAttrObj3.SetActive(true);
			NGUITools.SetActive(m_equipInfo.ExAttrName3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValue3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueGrey3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrNameGrey3.gameObject, true);
			
			m_equipInfo.ExAttrName3.text = Global.GetString(attrData4.m_EnumExplain);
			m_equipInfo.ExAttrNameGrey3.text = Global.GetString(attrData4.m_EnumExplain);
			if(itemData.m_equip.m_nEnchantLevel2 <= 0)
			{
				NGUITools.SetActive(m_equipInfo.ExAttrName3.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValue3.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra3.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_equipInfo.ExAttrValueGrey3.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrNameGrey3.gameObject, false);
				int from = 0;
				m_equipInfo.ExAttrValueExtra3.text = "Lv" + itemData.m_equip.m_nEnchantLevel2.ToString();
				
				EquipEnchantData enchantData = null;
				if(itemData.m_equip.m_nEnchantLevel2 <= 10)
				{
					enchantData = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel2);
				}else{
					enchantData = DataTables.GetEquipEnchantData(10);
				}
				
				from += (int)(enchantData.m_PropertyPromotion4 * (int)itemData.m_equip.m_data.m_EnchantAttrValue2);
				
				m_equipInfo.ExAttrValue3.text = from.ToString();
				
				localFightValue += enchantData.m_PropertyPromotion4 * (int)itemData.m_equip.m_data.m_EnchantAttrValue2 * attrData4.m_FightValueParam;
			}
		}
		else
		{
			m_equipInfo.ExAttrObj3.SetActive(false);
			NGUITools.SetActive(m_equipInfo.ExAttrName3.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValue3.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra3.gameObject, false);
		}
		
		
		AttrEnumData attrData5 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_EnchantAttrType3);
		if(attrData5 != null)
		{
			m_equipInfo.SpecAttrObj.SetActive(true);
			NGUITools.SetActive(m_equipInfo.SpecAttrName.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrValue.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrValueExtra.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrNameGrey.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrValueGrey.gameObject, true);
			
			m_equipInfo.SpecAttrName.text = Global.GetString(attrData5.m_EnumExplain);
			m_equipInfo.SpecAttrNameGrey.text = Global.GetString(attrData5.m_EnumExplain);
			if(itemData.m_equip.m_nEnchantLevel3 <= 0)
			{
				NGUITools.SetActive(m_equipInfo.SpecAttrName.gameObject, false);
				NGUITools.SetActive(m_equipInfo.SpecAttrValue.gameObject, false);
				NGUITools.SetActive(m_equipInfo.SpecAttrValueExtra.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_equipInfo.SpecAttrNameGrey.gameObject, false);
				NGUITools.SetActive(m_equipInfo.SpecAttrValueGrey.gameObject, false);
				int from = 0;
				m_equipInfo.SpecAttrValueExtra.text = "Lv" + itemData.m_equip.m_nEnchantLevel3.ToString();
				
				EquipEnchantData enchantData = null;
				if(itemData.m_equip.m_nEnchantLevel3 <= 10)
				{
					enchantData = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel3);
				}else{
					enchantData = DataTables.GetEquipEnchantData(10);
				}
				from += (int)(enchantData.m_PropertyPromotion5 * (int)itemData.m_equip.m_data.m_EnchantAttrValue3);
				
				m_equipInfo.SpecAttrValue.text = from.ToString();
				
				localFightValue += enchantData.m_PropertyPromotion5 * (int)itemData.m_equip.m_data.m_EnchantAttrValue3 * attrData5.m_FightValueParam;
			}
		}
		else
		{
			m_equipInfo.SpecAttrObj.SetActive(false);
			NGUITools.SetActive(m_equipInfo.SpecAttrName.gameObject, false);
			NGUITools.SetActive(m_equipInfo.SpecAttrValue.gameObject, false);
			NGUITools.SetActive(m_equipInfo.SpecAttrValueExtra.gameObject, false);
		}
		
		// Every entry in the gem ID list is looked up as GemData. Zero or unknown IDs return null
		// and add nothing, so empty holes cost nothing.
		for(int j = 0; j < itemData.m_equip.m_nGemTableID.Count; j ++)
		{
			GemData   CurrGemData = DataTables.GetGemData(itemData.m_equip.m_nGemTableID[j]);
			if(CurrGemData != null)
			{
				AttrEnumData   CurrAttrData1 = DataTables.GetAttrEnumData(CurrGemData.AttIndex1);
				if(CurrAttrData1 != null)
				{
					localFightValue = localFightValue + (CurrGemData.AttNum1 * CurrAttrData1.m_FightValueParam);
				}
				
				AttrEnumData  CurrAttrData2 = DataTables.GetAttrEnumData(CurrGemData.AttIndex2);
				if(CurrAttrData2 != null)
				{
					localFightValue = localFightValue + (CurrGemData.AttNum2 * CurrAttrData2.m_FightValueParam);
				}
			}
		}
		
		m_equipInfo.Explain.text = "      " + Global.GetString(itemData.m_data.m_Explain);
		m_equipInfo.CostMoney.text = consume1.ToString();
		// Displayed fight value is the float total divided by ten and truncated. For example,
		// 987.6 shows as 98.
		m_equipInfo.FightValue.text = ((int)(localFightValue/10f)).ToString();
	}
	
	/// <summary>
	/// Takes a one-based attribute index into the enchant panel's level array. It floats the
	/// attribute text with the per-level value times the levels gained since that panel recorded
	/// m_beforeLevel. Example: before 2, now 4, value 15 shows "+30". Nothing shows when the
	/// enchant panel is absent or no level was gained.
	/// </summary>
	public void myEnchantTip(int m_currentIndex)
	{
		if(NewEquipEnchant.Instance != null)
		{
			int m_currentLevel = NewEquipEnchant.Instance.m_Item.m_equip.m_EnchantLevel[m_currentIndex -1];
			int m_enchantLevel = m_currentLevel - NewEquipEnchant.Instance.m_beforeLevel;

			if(m_enchantLevel > 0)
			{
				TextLabel.Active.NewFastTextLabel(NewEquipEnchant.Instance.m_CurrentAttrDes.text + " +" + (NewEquipEnchant.Instance.m_AttrEnumValue*m_enchantLevel).ToString());
			}
		}
	}
	
	/// <summary>
	/// Same drawing and fight-value total as RefreshEquipInfo, but it also stores the item as the
	/// displayed one. The popEquipAttr branches compute the comparison without floating any text,
	/// and the method ends by refreshing gem plus signs and red dots.
	/// </summary>
	public void BaoShiRefreshEquipInfo(ClientDefine.S_Item itemData, bool popEquipAttr)
	{
		ABLoader.setItemIcon(m_equipInfo.Icon, itemData.m_data.m_Icon);
		
		// Replacing the displayed item here matters because HaveBaoShi, SortBaoshiList, WearClick
		// and NoWearClick all read m_equipInfo.itemData.
		if(itemData != null)
		{
			m_equipInfo.itemData = itemData; 
		}
		//强化显示调用函数
		CheckStartNum(itemData.m_equip);
		
		m_equipInfo.Frame.spriteName = UIGlobal.FrameNameFromQuality(itemData.m_data.m_Quality,itemData.m_data.m_ClassValue1,itemData.m_data.m_Type);
		m_equipInfo.IconBG.spriteName = UIGlobal.BGNameFromQuality(itemData.m_data.m_Quality);	
		string m_currEquipName = Global.GetString(itemData.m_data.m_Name);
		if(itemData.m_data.m_Type == 5)
		{
			if(itemData.m_data.m_ClassValue1 == 1)
			{
				m_currEquipName = m_currEquipName + Global.GetErrorString("3000079");
			}else if(itemData.m_data.m_ClassValue1 == 2)
			{
				m_currEquipName = m_currEquipName + Global.GetErrorString("3000080");
			}
		}

		SetBaoShiNum(itemData);
		m_equipInfo.Name.text = m_currEquipName;
		m_equipInfo.Name.color = UIGlobal.colorOfQuality(itemData.m_data.m_Quality);	
		m_equipInfo.Level.text = itemData.m_equip.m_level.ToString();
		m_equipInfo.Profession.spriteName = UIGlobal.GetProfessionIcon((int)itemData.m_equip.m_data.m_Type);
		
		int consume1 = DataTables.GetCostEquipLevelUp(itemData.m_equip.m_level+1, itemData.m_data.m_Quality);			//强化消耗
		float rate1 = DataTables.GetPromotionEquipLevelUp(itemData.m_equip.m_level, itemData.m_data.m_Quality);			//增加属性
		float rate2 = 1.0f;
		if(popEquipAttr && itemData.m_equip.m_level > 0)
			rate2 = DataTables.GetPromotionEquipLevelUp(itemData.m_equip.m_level - 1, itemData.m_data.m_Quality);					//穿戴装备，与当前装备增加属性比较
		
		//战斗力
		float localFightValue = 0;
		
		AttrEnumData attrData = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_BaseAttrType);
		if(attrData != null)
		{
			NGUITools.SetActive(m_equipInfo.BaseAttrName.gameObject, true);
			NGUITools.SetActive(m_equipInfo.BaseAttrValue.gameObject, true);
			m_equipInfo.BaseAttrName.text = Global.GetString(attrData.m_EnumExplain);
			m_equipInfo.BaseAttrValue.text = itemData.m_equip.m_data.m_BaseAttrValue.ToString();
			
			if(rate1 > 1.0f)
			{
				NGUITools.SetActive(m_equipInfo.BaseAttrValueExtra.gameObject, true);
				int from = (int)((rate1 - 1) * (int)itemData.m_equip.m_data.m_BaseAttrValue);
				if(from < itemData.m_equip.m_level) from = itemData.m_equip.m_level;
				m_equipInfo.BaseAttrValueExtra.text = "+" + from.ToString();
				
				if(popEquipAttr)
				{
					int to = (int)((rate2 - 1) * (int)itemData.m_equip.m_data.m_BaseAttrValue);
					if(to < itemData.m_equip.m_level - 1) to = itemData.m_equip.m_level - 1;
				}
			}
			else
				NGUITools.SetActive(m_equipInfo.BaseAttrValueExtra.gameObject, false);
			
			localFightValue += (rate1 * (int)itemData.m_equip.m_data.m_BaseAttrValue * attrData.m_FightValueParam);
		}
		else
		{
			NGUITools.SetActive(m_equipInfo.BaseAttrName.gameObject, false);
			NGUITools.SetActive(m_equipInfo.BaseAttrValue.gameObject, false);
			NGUITools.SetActive(m_equipInfo.BaseAttrValueExtra.gameObject, false);
		}
		
		AttrEnumData attrData2 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_ExAttrType1);
		if(attrData2 != null)
		{
			NGUITools.SetActive(m_equipInfo.ExAttrName1.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValue1.gameObject, true);
			m_equipInfo.ExAttrName1.text = Global.GetString(attrData2.m_EnumExplain);
			m_equipInfo.ExAttrValue1.text = itemData.m_equip.m_data.m_ExAttrValue1.ToString();
			
			if(rate1 > 1.0f)
			{
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra1.gameObject, true);
				int from = (int)((rate1 - 1) * (int)itemData.m_equip.m_data.m_ExAttrValue1);
				if(from < itemData.m_equip.m_level) from = itemData.m_equip.m_level;
				m_equipInfo.ExAttrValueExtra1.text = "+" + from.ToString();
				
				if(popEquipAttr)
				{
					int to = (int)((rate2 - 1) * (int)itemData.m_equip.m_data.m_ExAttrValue1);
					if(to < itemData.m_equip.m_level - 1) to =itemData.m_equip.m_level - 1;
				}
			}
			else
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra1.gameObject, false);
			
			localFightValue += (rate1 * (int)itemData.m_equip.m_data.m_ExAttrValue1 * attrData2.m_FightValueParam);
		}
		else
		{
			NGUITools.SetActive(m_equipInfo.ExAttrName1.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValue1.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra1.gameObject, false);
		}
		
		AttrEnumData attrData3 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_EnchantAttrType1);
		if(attrData3 != null)
		{
			m_equipInfo.ExAttrObj2.SetActive(true);
			NGUITools.SetActive(m_equipInfo.ExAttrName2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValue2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueGrey2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrNameGrey2.gameObject, true);
			
			m_equipInfo.ExAttrName2.text = Global.GetString(attrData3.m_EnumExplain);
			m_equipInfo.ExAttrNameGrey2.text = Global.GetString(attrData3.m_EnumExplain);
			if(itemData.m_equip.m_nEnchantLevel1 <= 0)
			{
				NGUITools.SetActive(m_equipInfo.ExAttrName2.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValue2.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra2.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_equipInfo.ExAttrValueGrey2.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrNameGrey2.gameObject, false);
				int from = 0;
				m_equipInfo.ExAttrValueExtra2.text = "Lv" + itemData.m_equip.m_nEnchantLevel1.ToString();
				
				EquipEnchantData enchantData= null;
				if(itemData.m_equip.m_nEnchantLevel1 <= 10)
				{
				 	enchantData = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel1);
				}else{
					enchantData = DataTables.GetEquipEnchantData(10);
				}
				from += (int)(enchantData.m_PropertyPromotion3 * (int)itemData.m_equip.m_data.m_EnchantAttrValue1);
				
				m_equipInfo.ExAttrValue2.text = from.ToString();
				
				localFightValue += enchantData.m_PropertyPromotion3 * (int)itemData.m_equip.m_data.m_EnchantAttrValue1 * attrData3.m_FightValueParam;
			}
		}
		else
		{
			m_equipInfo.ExAttrObj2.SetActive(false);
			NGUITools.SetActive(m_equipInfo.ExAttrName2.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValue2.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra2.gameObject, false);
		}
		
		AttrEnumData attrData4 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_EnchantAttrType2);
		if(attrData4 != null)
		{
			m_equipInfo.ExAttrObj3.SetActive(true);
			NGUITools.SetActive(m_equipInfo.ExAttrName3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValue3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueGrey3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrNameGrey3.gameObject, true);
			
			m_equipInfo.ExAttrName3.text = Global.GetString(attrData4.m_EnumExplain);
			m_equipInfo.ExAttrNameGrey3.text = Global.GetString(attrData4.m_EnumExplain);
			if(itemData.m_equip.m_nEnchantLevel2 <= 0)
			{
				NGUITools.SetActive(m_equipInfo.ExAttrName3.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValue3.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra3.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_equipInfo.ExAttrValueGrey3.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrNameGrey3.gameObject, false);
				int from = 0;
				m_equipInfo.ExAttrValueExtra3.text = "Lv" + itemData.m_equip.m_nEnchantLevel2.ToString();
				
				EquipEnchantData enchantData = null;
				if(itemData.m_equip.m_nEnchantLevel2 <= 10)
				{
					enchantData = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel2);
				}else{
					enchantData = DataTables.GetEquipEnchantData(10);
				}
				
				from += (int)(enchantData.m_PropertyPromotion4 * (int)itemData.m_equip.m_data.m_EnchantAttrValue2);
				
				m_equipInfo.ExAttrValue3.text = from.ToString();
				
				localFightValue += enchantData.m_PropertyPromotion4 * (int)itemData.m_equip.m_data.m_EnchantAttrValue2 * attrData4.m_FightValueParam;
			}
		}
		else
		{
			m_equipInfo.ExAttrObj3.SetActive(false);
			NGUITools.SetActive(m_equipInfo.ExAttrName3.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValue3.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra3.gameObject, false);
		}
		
		
		AttrEnumData attrData5 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_EnchantAttrType3);
		if(attrData5 != null)
		{
			m_equipInfo.SpecAttrObj.SetActive(true);
			NGUITools.SetActive(m_equipInfo.SpecAttrName.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrValue.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrValueExtra.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrNameGrey.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrValueGrey.gameObject, true);
			
			m_equipInfo.SpecAttrName.text = Global.GetString(attrData5.m_EnumExplain);
			m_equipInfo.SpecAttrNameGrey.text = Global.GetString(attrData5.m_EnumExplain);
			if(itemData.m_equip.m_nEnchantLevel3 <= 0)
			{
				NGUITools.SetActive(m_equipInfo.SpecAttrName.gameObject, false);
				NGUITools.SetActive(m_equipInfo.SpecAttrValue.gameObject, false);
				NGUITools.SetActive(m_equipInfo.SpecAttrValueExtra.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_equipInfo.SpecAttrNameGrey.gameObject, false);
				NGUITools.SetActive(m_equipInfo.SpecAttrValueGrey.gameObject, false);
				int from = 0;
				m_equipInfo.SpecAttrValueExtra.text = "Lv" + itemData.m_equip.m_nEnchantLevel3.ToString();
				
				EquipEnchantData enchantData = null;
				if(itemData.m_equip.m_nEnchantLevel3 <= 10)
				{
					enchantData = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel3);
				}else{
					enchantData = DataTables.GetEquipEnchantData(10);
				}
				from += (int)(enchantData.m_PropertyPromotion5 * (int)itemData.m_equip.m_data.m_EnchantAttrValue3);
				
				m_equipInfo.SpecAttrValue.text = from.ToString();
				
				localFightValue += enchantData.m_PropertyPromotion5 * (int)itemData.m_equip.m_data.m_EnchantAttrValue3 * attrData5.m_FightValueParam;
			}
		}
		else
		{
			m_equipInfo.SpecAttrObj.SetActive(false);
			NGUITools.SetActive(m_equipInfo.SpecAttrName.gameObject, false);
			NGUITools.SetActive(m_equipInfo.SpecAttrValue.gameObject, false);
			NGUITools.SetActive(m_equipInfo.SpecAttrValueExtra.gameObject, false);
		}
		
		for(int j = 0; j < itemData.m_equip.m_nGemTableID.Count; j ++)
		{
			GemData   CurrGemData = DataTables.GetGemData(itemData.m_equip.m_nGemTableID[j]);
			if(CurrGemData != null)
			{
				AttrEnumData   CurrAttrData1 = DataTables.GetAttrEnumData(CurrGemData.AttIndex1);
				if(CurrAttrData1 != null)
				{
					localFightValue = localFightValue + (CurrGemData.AttNum1 * CurrAttrData1.m_FightValueParam);
				}
				
				AttrEnumData  CurrAttrData2 = DataTables.GetAttrEnumData(CurrGemData.AttIndex2);
				if(CurrAttrData2 != null)
				{
					localFightValue = localFightValue + (CurrGemData.AttNum2 * CurrAttrData2.m_FightValueParam);
				}
			}
		}
		
		m_equipInfo.Explain.text = "      " + Global.GetString(itemData.m_data.m_Explain);
		m_equipInfo.CostMoney.text = consume1.ToString();
		m_equipInfo.FightValue.text = ((int)(localFightValue/10f)).ToString();
		// SetBaoshiAdd tests free holes on m_itemData from the last Open, while HaveBaoShi checks
		// gem fit against m_equipInfo.itemData updated above. SetGemRedPoint uses the
		// m_BaoShiShowItem just rebuilt by SetBaoShiNum.
		SetBaoshiAdd();
		SetGemRedPoint();
	}
	//更新所强化的属性
	private	 void ShowEnchantAttr(ClientDefine.S_Item itemData)
	{
		int CurrAllAttr = -1;
		if(itemData.m_equip.m_data.m_BaseAttrType > 0)
		{
			CurrAllAttr  = CurrAllAttr + 1;
		}
		if(itemData.m_equip.m_data.m_ExAttrType1 > 0)
		{
			CurrAllAttr = CurrAllAttr + 1;
		}
		if(itemData.m_equip.m_data.m_ExAttrType2 > 0)
		{
			CurrAllAttr = CurrAllAttr + 1;
		}
		if(itemData.m_equip.m_data.m_ExAttrType3 > 0)
		{
			CurrAllAttr = CurrAllAttr + 1;
		}
		switch(CurrAllAttr)
		{
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		}
	}
	
	//点击物体替换装备
	private void WearEquip(GameObject clickObj)
	{
		//其实不用这么麻烦，只是目前的编码方式不方便
		string objName = clickObj.transform.parent.name;
		// The clicked object is the "Button" child, so its parent's "EquipN" name gives the
		// m_equipList index. The packet uses operation 0, the candidate's bag position and guid,
		// and the role's object ID, so a role must be set. The popup closes right after sending.
		int equipIndex = int.Parse(objName.Replace("Equip", string.Empty));
		
		//发送替换装备的协议
		CXWearEquip packet = new CXWearEquip();
		packet.m_Opt = 0;													//替换装备操作类型
		packet.m_Pos = m_equipList[equipIndex].itemData.m_pos;				//装备位置
		packet.ObjID = (uint)m_roleData.m_objID;
		packet.EquipID = m_equipList[equipIndex].itemData.m_equip.m_itemGuid;
		packet.SetHeaderData();
		ClientDataManager.SendGamePacket(packet);
		Close();
	}
	
	//装备强化
	private void EquipLevelUp(GameObject clickObj)
	{
		//检查能否强化
		if(m_equipInfo.itemData.m_equip.m_level >= ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel && TextLabel.Active != null)
		{
			//弹出
			string tips = Global.GetErrorString("EquipLevelLimited") + "[FF0000]" + m_equipInfo.itemData.m_equip.m_level.ToString() + "[-]";
			TextLabel.Active.SetTextLabel(tips);
			return;
		}
		
		int currpos = m_equipInfo.itemData.m_pos;
		CXStrengthenEquip packet = new CXStrengthenEquip();
		packet.m_EquipID = m_equipInfo.itemData.m_equip.m_itemGuid;
		packet.m_Pos = currpos;
		// Positions 301 to 306 are treated as worn by the role. Those need the role to hold that
		// position and send its object ID. Any other position sends object ID 0.
		if(currpos >= 301 && currpos <= 306)
		{
			if(m_roleData == null || !m_roleData.m_ItemMap.ContainsKey(currpos))
				return;
			packet.m_ObjID = (uint)m_roleData.m_objID;
		}
		else
			packet.m_ObjID = 0;
		
		packet.SetHeaderData();
		ClientDataManager.SendGamePacket(packet);
	}
	
	//强化按钮
	private void EnchantButtonClick(GameObject Btn)
	{
		// Only quality 3 and above can open the enchant panel, and lower qualities show a
		// localized message instead. The panel also stays closed when the enchant main object is
		// static or Global.LevelAndPass returns true for the player's enchant level and pass
		// values.
		if(m_equipInfo.itemData.m_data.m_Quality >= 3)
		{
			if(!Enchant.Active.MainObj.isStatic)
			{
				if(Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EnchantLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_EnchantPass))
				{
					return;
				}
				NewEquipEnchant.ShowEquipEnchant(m_equipInfo.itemData);
			}
		}else{
			TextLabel.Active.getTextLabel("2000025");
		}
	}
	
	//获取装备
	private void GainEquip(GameObject clickObj)
	{
		// Opens the drop-source view for the current part. It does nothing when that panel is
		// absent.
		if(UIInstanceItemDrop.Active != null)
			UIInstanceItemDrop.Active.OpenInstanceGainEquip(m_currPartID);
	}
	
	//神兵演武玩家装备
	public void OpenOtherEquipInfo(Ranking.SingleRankRoleData m_rankRoleData,int index)
	{
		// Read-only view of the ranked player's item at index in the ranking arrays. It returns
		// before changing any state when the item table has no entry for that ID. All action
		// buttons and the right list are hidden, and IsArena blocks the gem handlers.
		m_EquipPanelPositionObj.transform.localPosition= new Vector3(0, 0, 0);
		ItemData  itemData = DataTables.GetItemData(m_rankRoleData.m_nWearEquipID[index]);
		if(itemData == null)
		{
			return;   //  添加装备为空判定   
		}
		IsArena = true;
		TweenLeft.transform.localPosition = TweenRight.from;
		NGUITools.SetActive(leftPanel.gameObject, true);
		NGUITools.SetActive(rightPanel.gameObject, false);
		NGUITools.SetActive(OpenBtn.gameObject, false);
		m_equipInfo.LevelupButton.SetActive(false);
		EnchantButton.SetActive(false);
		m_XieXiaBtnObj.SetActive(false);
		NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
		MainScale.gameObject.SetActive(true);
		MainScale.PlayForward();
		UIPanelManager.Active.EnableRoleCamera(false);
		m_ZhanshiBtn.SetActive(false);
		RefreshOtherEquipInfo(m_rankRoleData,index);
		RefreshOtherSuitUI(m_rankRoleData,index);
	}
	
	//竞技场查看装备。只做查看
	private void RefreshOtherEquipInfo(Ranking.SingleRankRoleData m_rank,int index)
	{
		// Uses only the ranking arrays for this index: item ID, level, three enchant levels and
		// five gem columns. Plus signs are hidden because gems cannot be changed here.
		// popEquipAttr is fixed false, so the floating-text branches never run.
		for(int j = 0;j < m_BaoShiAdd.Count;j++) {
			m_BaoShiAdd[j].gameObject.SetActive(false);
		}
		bool   popEquipAttr = false;

		ItemData  itemData = null;

		// Non-positive IDs leave itemData null. OpenOtherEquipInfo has already returned for IDs
		// without table data.
		if(m_rank.m_nWearEquipID[index] > 0)
		{
			itemData  = DataTables.GetItemData(m_rank.m_nWearEquipID[index]);
		}
		
		ABLoader.setItemIcon(m_equipInfo.Icon, itemData.m_Icon);
		m_equipInfo.Frame.spriteName = UIGlobal.FrameNameFromQuality(itemData.m_Quality,itemData.m_ClassValue1,itemData.m_Type);
		m_equipInfo.IconBG.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);	
		string m_currEquipName = Global.GetString(itemData.m_Name);
		if(itemData.m_Type == 5)
		{
			if(itemData.m_ClassValue1 == 1)
			{
				m_currEquipName = m_currEquipName + Global.GetErrorString("3000079");
			}else if(itemData.m_ClassValue1 == 2)
			{
				m_currEquipName = m_currEquipName + Global.GetErrorString("3000080");
			}
		}

		m_equipInfo.Name.text = m_currEquipName;
		m_equipInfo.Name.color = UIGlobal.colorOfQuality(itemData.m_Quality);	
		m_equipInfo.Level.text = m_rank.m_nWearEquipLevel[index].ToString();
		BaseAttributeData mainProData = DataTables.GetBaseAttributeData(m_rank.m_nTableID);
		EquipData m_currEquipData = DataTables.GetEquipData(m_rank.m_nWearEquipID[index]);
		
		//强化显示调用函数
		NewCheckStartNum(m_rank.m_nWearEquipEnchant1[index],m_rank.m_nWearEquipEnchant2[index],m_rank.m_nWearEquipEnchant3[index]);
		
		
		m_equipInfo.Profession.spriteName = UIGlobal.GetProfessionIcon((int)m_currEquipData.m_Type);
		
		float rate1 = DataTables.GetPromotionEquipLevelUp(m_rank.m_nWearEquipLevel[index], itemData.m_Quality);			//增加属性
		float rate2 = 1.0f;
		if(popEquipAttr && m_rank.m_nLevel > 0)
			rate2 = DataTables.GetPromotionEquipLevelUp(m_rank.m_nLevel - 1, itemData.m_Quality);					//穿戴装备，与当前装备增加属性比较
		
		// The ranked item's strengthen level sets the floor of each shown bonus, as the item's own
		// level does in RefreshEquipInfo.
		int    m_nPlayerEquipLevel = m_rank.m_nWearEquipLevel[index];
		//得到装备战斗力
		float localFightValue = 0;
		
		AttrEnumData attrData = DataTables.GetAttrEnumData((int)m_currEquipData.m_BaseAttrType);
		if(attrData != null)
		{
			NGUITools.SetActive(m_equipInfo.BaseAttrName.gameObject, true);
			NGUITools.SetActive(m_equipInfo.BaseAttrValue.gameObject, true);
			m_equipInfo.BaseAttrName.text = Global.GetString(attrData.m_EnumExplain);
			m_equipInfo.BaseAttrValue.text = m_currEquipData.m_BaseAttrValue.ToString();
			
			if(rate1 > 1.0f)
			{
				NGUITools.SetActive(m_equipInfo.BaseAttrValueExtra.gameObject, true);
				int from = (int)((rate1 - 1) * (int)m_currEquipData.m_BaseAttrValue);
				if(from < m_nPlayerEquipLevel) from = m_nPlayerEquipLevel;
				m_equipInfo.BaseAttrValueExtra.text = "+" + from.ToString();
				
				if(popEquipAttr)
				{
					int to = (int)((rate2 - 1) * (int)m_currEquipData.m_BaseAttrValue);
					if(to < m_nPlayerEquipLevel - 1) to = m_nPlayerEquipLevel - 1;
					TextLabel.Active.NewFastTextLabel(Global.GetString(attrData.m_EnumExplain)+" +"+(from-to).ToString());
				}
			}
			else
				NGUITools.SetActive(m_equipInfo.BaseAttrValueExtra.gameObject, false);
			
			localFightValue += (rate1 * (int)m_currEquipData.m_BaseAttrValue * attrData.m_FightValueParam);
		}
		else
		{
			NGUITools.SetActive(m_equipInfo.BaseAttrName.gameObject, false);
			NGUITools.SetActive(m_equipInfo.BaseAttrValue.gameObject, false);
			NGUITools.SetActive(m_equipInfo.BaseAttrValueExtra.gameObject, false);
		}
		
		AttrEnumData attrData2 = DataTables.GetAttrEnumData((int)m_currEquipData.m_ExAttrType1);
		if(attrData2 != null)
		{
			NGUITools.SetActive(m_equipInfo.ExAttrName1.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValue1.gameObject, true);
			m_equipInfo.ExAttrName1.text = Global.GetString(attrData2.m_EnumExplain);
			m_equipInfo.ExAttrValue1.text = m_currEquipData.m_ExAttrValue1.ToString();
			
			if(rate1 > 1.0f)
			{
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra1.gameObject, true);
				int from = (int)((rate1 - 1) * (int)m_currEquipData.m_ExAttrValue1);
				if(from < m_nPlayerEquipLevel) from = m_nPlayerEquipLevel;
				m_equipInfo.ExAttrValueExtra1.text = "+" + from.ToString();
				
				if(popEquipAttr)
				{
					int to = (int)((rate2 - 1) * (int)m_currEquipData.m_ExAttrValue1);
					if(to < m_nPlayerEquipLevel - 1) to = m_nPlayerEquipLevel - 1;
					TextLabel.Active.NewFastTextLabel(Global.GetString(attrData2.m_EnumExplain)+" +"+(from-to).ToString());
				}
			}
			else
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra1.gameObject, false);
			
			localFightValue += (rate1 * (int)m_currEquipData.m_ExAttrValue1 * attrData2.m_FightValueParam);
		}
		else
		{
			NGUITools.SetActive(m_equipInfo.ExAttrName1.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValue1.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra1.gameObject, false);
		}
		
		AttrEnumData attrData3 = DataTables.GetAttrEnumData((int)m_currEquipData.m_EnchantAttrType1);
		if(attrData3 != null)
		{
			m_equipInfo.ExAttrObj2.SetActive(true);
			NGUITools.SetActive(m_equipInfo.ExAttrName2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValue2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueGrey2.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrNameGrey2.gameObject, true);
			
			m_equipInfo.ExAttrName2.text = Global.GetString(attrData3.m_EnumExplain);
			m_equipInfo.ExAttrNameGrey2.text = Global.GetString(attrData3.m_EnumExplain);
			if(m_rank.m_nWearEquipEnchant1[index] <= 0)
			{
				NGUITools.SetActive(m_equipInfo.ExAttrName2.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValue2.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra2.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_equipInfo.ExAttrValueGrey2.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrNameGrey2.gameObject, false);
				int from = 0;
				m_equipInfo.ExAttrValueExtra2.text = "Lv" + m_rank.m_nWearEquipEnchant1[index].ToString();
				
				EquipEnchantData enchantData = null;
				if(m_rank.m_nWearEquipEnchant1[index] <= 10)
				{
					enchantData = DataTables.GetEquipEnchantData(m_rank.m_nWearEquipEnchant1[index]);
				}else{
					enchantData = DataTables.GetEquipEnchantData(10);
				}
				from += (int)(enchantData.m_PropertyPromotion3 * (int)m_currEquipData.m_EnchantAttrValue1);
				
				m_equipInfo.ExAttrValue2.text = from.ToString();
				
				localFightValue += enchantData.m_PropertyPromotion3 * (int)m_currEquipData.m_EnchantAttrValue1 * attrData3.m_FightValueParam;
			}
		}
		else
		{
			m_equipInfo.ExAttrObj2.SetActive(false);
			NGUITools.SetActive(m_equipInfo.ExAttrName2.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValue2.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra2.gameObject, false);
		}
		
		AttrEnumData attrData4 = DataTables.GetAttrEnumData((int)m_currEquipData.m_EnchantAttrType2);
		if(attrData4 != null)
		{
			m_equipInfo.ExAttrObj3.SetActive(true);
			NGUITools.SetActive(m_equipInfo.ExAttrName3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValue3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrValueGrey3.gameObject, true);
			NGUITools.SetActive(m_equipInfo.ExAttrNameGrey3.gameObject, true);
			
			m_equipInfo.ExAttrName3.text = Global.GetString(attrData4.m_EnumExplain);
			m_equipInfo.ExAttrNameGrey3.text = Global.GetString(attrData4.m_EnumExplain);
			if(m_rank.m_nWearEquipEnchant2[index] <= 0)
			{
				NGUITools.SetActive(m_equipInfo.ExAttrName3.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValue3.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrValueExtra3.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_equipInfo.ExAttrValueGrey3.gameObject, false);
				NGUITools.SetActive(m_equipInfo.ExAttrNameGrey3.gameObject, false);
				int from = 0;
				m_equipInfo.ExAttrValueExtra3.text = "Lv" + m_rank.m_nWearEquipEnchant2[index].ToString();
				
				EquipEnchantData enchantData = null;
				if(m_rank.m_nWearEquipEnchant2[index] <= 10)
				{
					enchantData = DataTables.GetEquipEnchantData(m_rank.m_nWearEquipEnchant2[index]);
				}else{
					enchantData = DataTables.GetEquipEnchantData(10);
				}
				
				from += (int)(enchantData.m_PropertyPromotion4 * (int)m_currEquipData.m_EnchantAttrValue2);
				
				m_equipInfo.ExAttrValue3.text = from.ToString();
				
				localFightValue += enchantData.m_PropertyPromotion4 * (int)m_currEquipData.m_EnchantAttrValue2 * attrData4.m_FightValueParam;
			}
		}
		else
		{
			m_equipInfo.ExAttrObj3.SetActive(false);
			NGUITools.SetActive(m_equipInfo.ExAttrName3.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValue3.gameObject, false);
			NGUITools.SetActive(m_equipInfo.ExAttrValueExtra3.gameObject, false);
		}
		
		
		AttrEnumData attrData5 = DataTables.GetAttrEnumData((int)m_currEquipData.m_EnchantAttrType3);
		if(attrData5 != null)
		{
			m_equipInfo.SpecAttrObj.SetActive(true);
			NGUITools.SetActive(m_equipInfo.SpecAttrName.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrValue.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrValueExtra.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrNameGrey.gameObject, true);
			NGUITools.SetActive(m_equipInfo.SpecAttrValueGrey.gameObject, true);
			
			m_equipInfo.SpecAttrName.text = Global.GetString(attrData5.m_EnumExplain);
			m_equipInfo.SpecAttrNameGrey.text = Global.GetString(attrData5.m_EnumExplain);
			if(m_rank.m_nWearEquipEnchant3[index] <= 0)
			{
				NGUITools.SetActive(m_equipInfo.SpecAttrName.gameObject, false);
				NGUITools.SetActive(m_equipInfo.SpecAttrValue.gameObject, false);
				NGUITools.SetActive(m_equipInfo.SpecAttrValueExtra.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_equipInfo.SpecAttrNameGrey.gameObject, false);
				NGUITools.SetActive(m_equipInfo.SpecAttrValueGrey.gameObject, false);
				int from = 0;
				m_equipInfo.SpecAttrValueExtra.text = "Lv" + m_rank.m_nWearEquipEnchant3[index].ToString();
				
				EquipEnchantData enchantData = null;
				if(m_rank.m_nWearEquipEnchant3[index] <= 10)
				{
					enchantData = DataTables.GetEquipEnchantData(m_rank.m_nWearEquipEnchant3[index]);
				}else{
					enchantData = DataTables.GetEquipEnchantData(10);
				}
				from += (int)(enchantData.m_PropertyPromotion5 * (int)m_currEquipData.m_EnchantAttrValue3);
				
				m_equipInfo.SpecAttrValue.text = from.ToString();
				
				localFightValue += enchantData.m_PropertyPromotion5 * (int)m_currEquipData.m_EnchantAttrValue3 * attrData5.m_FightValueParam;
			}
		}
		else
		{
			m_equipInfo.SpecAttrObj.SetActive(false);
			NGUITools.SetActive(m_equipInfo.SpecAttrName.gameObject, false);
			NGUITools.SetActive(m_equipInfo.SpecAttrValue.gameObject, false);
			NGUITools.SetActive(m_equipInfo.SpecAttrValueExtra.gameObject, false);
		}
		//增加玩家装备宝石提升的战斗力
		localFightValue += CaculateBaoShiAddFightValue(m_rank,index,itemData);
		
		m_equipInfo.Explain.text = "      " + Global.GetString(itemData.m_Explain);
		m_equipInfo.FightValue.text = ((int)(localFightValue/10f)).ToString();
	}

	
	/// <summary>
	/// Copies the five gem columns for this item into m_otherGemTableID, draws the slots with the
	/// same layouts as SetBaoShiNum, and sums SingleBaoShiFightValue over gems found in the item
	/// table. m_BaoShiShowItem is left untouched. In the two-hole layout every valid gem of the
	/// five counts toward the total, including ones with no visible slot.
	/// </summary>
	int  CaculateBaoShiAddFightValue(Ranking.SingleRankRoleData m_Rank,int index,ItemData  data)
	{
		int ExpValue = 0;

		m_otherGemTableID[0] = m_Rank.m_nBaoShi1[index];
		m_otherGemTableID[1] = m_Rank.m_nBaoShi2[index];
		m_otherGemTableID[2] = m_Rank.m_nBaoShi3[index];
		m_otherGemTableID[3] = m_Rank.m_nBaoShi4[index];
		m_otherGemTableID[4] = m_Rank.m_nBaoShi5[index];
		
		int ItemGemNum = GetItemGemNum(data);
		if(ItemGemNum == 2)
		{
			m_BaoShiItemObj[0].SetActive(false);
			m_BaoShiItemObj[1].SetActive(true);
			m_BaoShiItemObj[2].SetActive(true);
			m_BaoShiItemObj[3].SetActive(false);
			m_BaoShiItemObj[4].SetActive(false);
			
			int  Num  = 1;
			
			for(int i = 0; i < m_otherGemTableID.Length; i++)
			{
				ItemData  localData = DataTables.GetItemData(m_otherGemTableID[i]);
				if(localData != null)
				{
					ExpValue = ExpValue +  SingleBaoShiFightValue(m_otherGemTableID[i]);
				}
				
				if(Num == 1 && i < 2 || (Num == 2 && i < 2))
				{
					if(localData != null )
					{
						ABLoader.setItemIcon(m_BaoShiIcon[Num], localData.m_Icon);
						Num = Num + 1;
					}else{
						ABLoader.setItemIcon(m_BaoShiIcon[Num], string.Empty);
						Num = Num + 1;
					}
				}else if(i != 1 && i != 2){
					ABLoader.setItemIcon(m_BaoShiIcon[i], string.Empty);
				}
			}
		}else{

			for(int i = 0; i < m_otherGemTableID.Length; i++)
			{
				if(ItemGemNum > i )
				{
					m_BaoShiItemObj[i].SetActive(true);
				}else{
					m_BaoShiItemObj[i].SetActive(false);
				}
				ItemData   localData = DataTables.GetItemData(m_otherGemTableID[i]);
				if(localData != null)
				{
					ABLoader.setItemIcon(m_BaoShiIcon[i], localData.m_Icon);
					ExpValue = ExpValue +  SingleBaoShiFightValue(m_otherGemTableID[i]);
				}else{
					ABLoader.setItemIcon(m_BaoShiIcon[i], string.Empty);
				}
			}
		}
		return ExpValue;
	}
	
	int   SingleBaoShiFightValue(int ID)
	{
		// Integer fight value of one gem: each of its two attribute numbers times that attribute's
		// fight parameter. Example: AttNum1 50 with parameter 3 and AttNum2 20 with parameter 5
		// give 250. An unknown gem ID gives 0.
		int  ExpValue = 0;
		GemData  localGemData = DataTables.GetGemData(ID);
		if(localGemData != null)
		{
			AttrEnumData  localAttrData1 = DataTables.GetAttrEnumData(localGemData.AttIndex1);
			if(localAttrData1 != null)
			{
				ExpValue = ExpValue +  localGemData.AttNum1 * localAttrData1.m_FightValueParam;
			}
			AttrEnumData  localAttrData2 = DataTables.GetAttrEnumData(localGemData.AttIndex2);
			if(localAttrData2 != null)
			{
				ExpValue = ExpValue + localGemData.AttNum2 * localAttrData2.m_FightValueParam;
			}
		}
		return   ExpValue;
	}
	
	//强化加几颗心
	private void NewCheckStartNum(int m_nEnchantLevel1,int m_nEnchantLevel2,int m_nEnchantLevel3)
	{
		// Counts positive enchant levels and picks a star layout. No stars hides the whole group.
		// One star uses the first single-star sprite with the last positive level's art. Two stars
		// use the two-star group filled in order of levels 1, 2, 3. Three stars show all three
		// single sprites. Example: levels (0,4,7) give two stars showing StarLevel(4) and then
		// StarLevel(7).
		AllStart.SetActive(true);
		int num = 0;
		if(m_nEnchantLevel1 > 0)
		{  				
			num++;
		}
		if(m_nEnchantLevel2 > 0)
		{
			num++;
		}
		if(m_nEnchantLevel3 > 0)
		{
			num++;
		}
		
		switch(num)
		{
		case 0:
		{
			AllStart.SetActive(false);		
		}
			break;
		case 1:
		{
			Start0.SetActive(true);
			m_StartSprite[0].SetActive(true);
			m_StartSprite[1].SetActive(false);
			m_StartSprite[2].SetActive(false);
			Start1.SetActive(false);
			
			if(m_nEnchantLevel1 > 0)
			{
				m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(m_nEnchantLevel1);
			}
			if(m_nEnchantLevel2 > 0)
			{
				m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(m_nEnchantLevel2); 
			}
			if(m_nEnchantLevel3 > 0)
			{
				m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(m_nEnchantLevel3); 
			}
			
		}
			break;
		case 2:
		{
			Start0.SetActive(false);
			Start1.SetActive(true);
			int  m_currStart = 0;
			if(m_nEnchantLevel1 > 0)
			{
				m_StartTwoSprite[m_currStart].spriteName = UIGlobal.StarLevel(m_nEnchantLevel1);       
				m_currStart = m_currStart + 1;
			}
			if(m_nEnchantLevel2 > 0)
			{
				m_StartTwoSprite[m_currStart].spriteName = UIGlobal.StarLevel(m_nEnchantLevel2); 
				m_currStart = m_currStart + 1;
			}
			if(m_nEnchantLevel3 > 0)
			{
				m_StartTwoSprite[m_currStart].spriteName = UIGlobal.StarLevel(m_nEnchantLevel3); 
			}
		}
			break;
		case 3:
		{
			Start0.SetActive(true);
			for(int i = 0;i < m_StartSprite.Count;i ++)
			{
				m_StartSprite[i].SetActive(true);
			}
			Start1.SetActive(false);
			
			// With three levels the sprites are filled out of order: level 1 goes to sprite 2,
			// level 2 to sprite 0 and level 3 to sprite 1.
			if(m_nEnchantLevel1 > 0)
			{
				m_StartSprite[2].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(m_nEnchantLevel1);       
			}
			if(m_nEnchantLevel2 > 0)
			{
				m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(m_nEnchantLevel2); 
			}
			if(m_nEnchantLevel3 > 0)
			{
				m_StartSprite[1].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(m_nEnchantLevel3); 
			}
		}
			break;
		}
	}
	
	//装备星星强化判定是否显示
	private void CheckStartNum(ClientDefine.S_Equip  equipData)
	{
		// Same star layout as NewCheckStartNum but reading the three enchant levels from the
		// item's equipment data. In the two-star case it also activates both two-star sprites.
		AllStart.SetActive(true);
		int num = 0;
		if(equipData.m_nEnchantLevel1 > 0)
		{  				
			num++;
		}
		if(equipData.m_nEnchantLevel2 > 0)
		{
			num++;
		}
		if(equipData.m_nEnchantLevel3 > 0)
		{
			num++;
		}
		
		switch(num)
		{
		case 0:
		{
			AllStart.SetActive(false);		
		}
			break;
		case 1:
		{
			Start0.SetActive(true);
			m_StartSprite[0].SetActive(true);
			m_StartSprite[1].SetActive(false);
			m_StartSprite[2].SetActive(false);
			Start1.SetActive(false);
			
			if(equipData.m_nEnchantLevel1 > 0)
			{
				m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
			}
			if(equipData.m_nEnchantLevel2 > 0)
			{
				m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2); 
			}
			if(equipData.m_nEnchantLevel3 > 0)
			{
				m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3); 
			}
			
		}
			break;
		case 2:
		{
			Start0.SetActive(false);
			Start1.SetActive(true);
			m_StartTwoSprite[0].gameObject.SetActive(true);
			m_StartTwoSprite[1].gameObject.SetActive(true);
			int  m_currStart = 0;
			if(equipData.m_nEnchantLevel1 > 0)
			{
				m_StartTwoSprite[m_currStart].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);       
				m_currStart = m_currStart + 1;
			}
			if(equipData.m_nEnchantLevel2 > 0)
			{
				m_StartTwoSprite[m_currStart].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2); 
				m_currStart = m_currStart + 1;
			}
			if(equipData.m_nEnchantLevel3 > 0)
			{
				m_StartTwoSprite[m_currStart].spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3); 
			}
		}
			break;
		case 3:
		{
			Start0.SetActive(true);
			for(int i = 0;i < m_StartSprite.Count;i ++)
			{
				m_StartSprite[i].SetActive(true);
			}
			Start1.SetActive(false);
			
			if(equipData.m_nEnchantLevel1 > 0)
			{
				m_StartSprite[2].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);       
			}
			if(equipData.m_nEnchantLevel2 > 0)
			{
				m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2); 
			}
			if(equipData.m_nEnchantLevel3 > 0)
			{
				m_StartSprite[1].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3); 
			}
		}	
			break;
		}
	}
	
	//分解或者卸下装备
	private	void  XieXiaAndDisComposeClick(GameObject  Btn)
	{
		// The role view sends operation 1 with the opened item's position, guid and role object ID
		// to take it off, marks IsNotWearEquip and closes. The bag view opens the decompose panel
		// for the displayed item and shrinks this popup.
		if(IsBagClick == false)
		{
			CXWearEquip packet = new CXWearEquip();
			packet.m_Opt        = 1;
			packet.m_Pos        = m_itemData.m_pos;          //卸下装备
			packet.ObjID        = (uint)m_roleData.m_objID;
			packet.EquipID      = m_itemData.m_itemGuid;
			packet.SetHeaderData();
			ClientDataManager.SendGamePacket(packet);
			IsNotWearEquip      = true;
			Close();
		}else{
			//打开分解界面
			EquipDecompose.Active.Open(m_equipInfo.itemData);
			MainScale.enabled = true;
			MainScale.PlayReverse();
		}	
	}

	//灵星升级
	private void LingXingClick(GameObject btn)
	{
		
	}
	
	//滚动更换宝石
	private void BaoShiClick(GameObject btn,bool IsOver)
	{
		// Wired to onPress. A press on a filled slot starts the long-press tooltip timer. A
		// release either opens the gem picker or, if a tooltip just appeared, skips it once. Slot
		// objects must be named "BaoshiItem" followed by their index.
		if(IsArena)
		{
			return;
		}
		int  currPos = int.Parse(btn.name.Replace("BaoshiItem",string.Empty));
		
		// Stores the pressed slot as one-based, so slot 0 becomes 1 and 0 remains free to mean
		// that no slot was chosen.
		m_currentBaoShiPos = currPos + 1;
		if(IsOver)
		{
			// The count check matters for the two-hole layout, where the list can be shorter than
			// the number of slot objects.
			if(m_BaoShiShowItem.Count > currPos && m_BaoShiShowItem[currPos] != null)                   //修复宝石二状态下的点击 超出数组长度的报错
			{
				Sleep = true;
				StartCoroutine(SleepTime(btn, m_BaoShiShowItem[currPos]));
			}
		}else{
			// When Global.LevelAndPass returns true for the gem-inlay level and pass values, the
			// release does nothing more, and the long-press flag is not cleared.
			if(Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GemInlayLevel,ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GemInlayPass))
			{
				return;
			}
			Sleep = false;
			ItemToolTips.Active.Close();
			// A tooltip shown during this press consumes the release: the flag is reset and the
			// picker stays closed.
			if(IsShowBaoShiUI == false)
			{			   	
				IsShowBaoShiUI = true;
				return;
			}
			
			// The picker opens when any gem fits this part, and also when none fits but the slot
			// is filled, since its first row then offers removal. Otherwise a localized message
			// says no gem is available.
			if(HaveBaoShi())
			{
				m_BaoShiChangePanel.SetActive(true);
				RefreshBaoShiUI();
			}else{
				m_BaoShiChangePanel.SetActive(false);
				if(m_BaoShiShowItem[currPos] != null)
				{
					m_BaoShiChangePanel.SetActive(true);    
					RefreshBaoShiUI();
				}else{
					TextLabel.Active.getTextLabel("2000027");
				}
				
			}
		}
	}
	
	/// <summary>
	/// Waits half a second and then shows the gem tooltip only if the button is still held.
	/// Flipping IsShowBaoShiUI stops the coming release from opening the picker.
	/// </summary>
	private IEnumerator SleepTime(GameObject btn,ItemData  m_item)
	{
		yield return new WaitForSeconds(0.5f);
		if(Sleep){
			IsShowBaoShiUI = false;
			ItemToolTips.Active.ShowTips(btn,m_item);
		}
	}
	
	//判定是否有宝石可以镶嵌
	public bool HaveBaoShi()
	{
		// Returns true on the first class-901 bag item whose GemData allows the displayed item's
		// part. Parts 1 to 4 use m_Weapon, 5 m_Hat, 6 m_Clothes, 7 m_Shoes, 8 m_Ring and 9
		// m_NeckLace. It returns false when map key 2 is absent, when either table lookup fails,
		// or when the part is outside 1 to 9.
		bool   HasBaoShi = false;
		if(!ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(2))
			return HasBaoShi;
		Dictionary<int,ClientDefine.S_Item> m_BaoShi = ClientDataManager.CurrNewPlayerData.m_sItemMap[2].m_itemMapType;

		foreach(ClientDefine.S_Item item in m_BaoShi.Values)
		{
			if(item.m_data.m_ClassID == 901)
			{
				//此处修改判定宝石镶嵌条件
				EquipData  currEquipData =  DataTables.GetEquipData(m_equipInfo.itemData.m_data.m_ID);
				if(currEquipData != null)
				{
					GemData  currGemData = DataTables.GetGemData(item.m_data.m_ID);
					if(currGemData != null)
					{
						if((int)currEquipData.m_Part >= 1 && (int)currEquipData.m_Part <= 4)
						{
							if(currGemData.m_Weapon > 0)
							{
								HasBaoShi = true;
								break;
							}
						}else if((int)currEquipData.m_Part == 5)  //头盔
						{
							if(currGemData.m_Hat > 0)
							{
								HasBaoShi = true;
								break;
							}
						}else if((int)currEquipData.m_Part == 6) //衣服
						{
							if(currGemData.m_Clothes > 0)
							{
								HasBaoShi = true;
								break;
							}
						}else if((int)currEquipData.m_Part == 7) //裤子
						{
							if(currGemData.m_Shoes > 0)
							{
								HasBaoShi = true;
								break;
							}
						}else if((int)currEquipData.m_Part == 8) //戒指
						{
							if(currGemData.m_Ring > 0)
							{
								HasBaoShi = true;
								break;
							}
						}else if((int)currEquipData.m_Part == 9)  //翅膀
						{
							if(currGemData.m_NeckLace > 0)
							{
								HasBaoShi = true;
								break;
							}
						}
					}
					
				}
			}
		}
		
		return   HasBaoShi;
	}
	
	//刷新宝石滚动
	public void RefreshBaoShiUI()
	{
		// Rebuilds m_BaoShiAllList before InitGrid so the row count and the factory's indices
		// agree. A filled chosen slot gets one extra first row for removal. An empty slot, or no
		// chosen slot, lists only wearable gems.
		m_BaoShiScrollView.ResetPosition();
		m_BaoShiScrollView.movement = UIScrollView.Movement.Vertical;
		Dictionary<int,ClientDefine.S_Item> m_BaoShi = ClientDataManager.CurrNewPlayerData.m_sItemMap[2].m_itemMapType;
		SortBaoshiList();
		
		m_Prefab = (GameObject)Resources.Load("UI/BaoShi/BaoShiCell");
		if(m_currentBaoShiPos > 0)       //判断为从装备镶嵌界面点击上宝石打开的界面,处理对应的显示内容
		{
			if(m_BaoShiShowItem[m_currentBaoShiPos - 1] != null)
			{
				m_BaoShiGrid.InitGrid(m_BaoShiAllList.Count + 1,CreateXieXiaItem);
			}else{
				m_BaoShiGrid.InitGrid(m_BaoShiAllList.Count,CreateWearItem);
			}
		}else{
			m_BaoShiGrid.InitGrid(m_BaoShiAllList.Count,CreateWearItem);
		}
	}
	
	//创建卸下的物品
	Transform CreateXieXiaItem(int index)
	{
		// Row 0 shows the gem now in the chosen slot, with hidden count and a removal button bound
		// to NoWearClick. Every other row shifts its index down by one into m_BaoShiAllList and
		// names its button with that shifted index, which WearClick parses back. Example: row 3
		// shows list entry 2.
		if(m_Prefab == null)
			m_Prefab = (GameObject)Resources.Load("UI/BaoShi/BaoShiCell");
		GameObject cell = NGUITools.AddChild(m_UIGrid, m_Prefab);
		if(index <= 0)     //已经镶嵌的宝石不能增加重复
		{
			cell.name   = "XieXia";
			BaoShiCell  CurrCell = cell.GetComponent<BaoShiCell>();
			CurrCell.m_Frame.spriteName = UIGlobal.FrameNameFromQuality(m_BaoShiShowItem[m_currentBaoShiPos - 1].m_Quality,m_BaoShiShowItem[m_currentBaoShiPos - 1].m_ClassValue1,m_BaoShiShowItem[m_currentBaoShiPos - 1].m_Type);
			CurrCell.m_BackColor.spriteName = UIGlobal.BGNameFromQuality(m_BaoShiShowItem[m_currentBaoShiPos - 1].m_Quality);
			ABLoader.setItemIcon(CurrCell.m_Icon, m_BaoShiShowItem[m_currentBaoShiPos - 1].m_Icon);
			CurrCell.m_NumDes.SetActive(false);
			CurrCell.m_Num.gameObject.SetActive(false);
			CurrCell.m_NameUL.text = Global.GetString(m_BaoShiShowItem[m_currentBaoShiPos - 1].m_Name);
			CurrCell.m_NameUL.color = UIGlobal.colorOfQuality(m_BaoShiShowItem[m_currentBaoShiPos - 1].m_Quality);
			
			UIButton btn = CurrCell.m_Btn.GetComponent<UIButton>();
			btn.normalSprite   = "ButtonBlue";
			CurrCell.m_ClickIcon.spriteName = "ButtonBlue";
			
			GemData  currData = DataTables.GetGemData(m_BaoShiShowItem[m_currentBaoShiPos - 1].m_ID);
			if(currData != null)
			{
				AttrEnumData  attrData1 = DataTables.GetAttrEnumData(currData.AttIndex1);
				if(attrData1 != null)
				{
					CurrCell.m_AttrDes0.text = Global.GetString(attrData1.m_EnumExplain);
					CurrCell.m_AttrNum0.text = currData.AttNum1.ToString();
				}else{
					CurrCell.m_AttrDes0.text = string.Empty;
					CurrCell.m_AttrNum0.text = string.Empty;
				}
				
				AttrEnumData attrData2 = DataTables.GetAttrEnumData(currData.AttIndex2);
				if(attrData2 != null)
				{
					CurrCell.m_AttrDes1.text = Global.GetString(attrData2.m_EnumExplain);
					CurrCell.m_AttrNum1.text = currData.AttNum2.ToString();
				}else{
					CurrCell.m_AttrDes1.text = string.Empty;
					CurrCell.m_AttrNum1.text = string.Empty;
				}
				
			}else{
				CurrCell.m_AttrDes0.text = string.Empty;
				CurrCell.m_AttrNum0.text = string.Empty;
				CurrCell.m_AttrDes1.text = string.Empty;
				CurrCell.m_AttrNum1.text = string.Empty;
			}
			
			
			CurrCell.m_ClickDes.text = Global.GetErrorString("3000078");
			UIEventListener.Get(CurrCell.m_Btn.gameObject).onClick = NoWearClick;
		}
		else
		{
			index = index - 1;
			cell.name = index.ToString();
			BaoShiCell  CurrCell = cell.GetComponent<BaoShiCell>();
			CurrCell.m_Frame.spriteName = UIGlobal.FrameNameFromQuality(m_BaoShiAllList[index].m_data.m_Quality,m_BaoShiAllList[index].m_data.m_ClassValue1,m_BaoShiAllList[index].m_data.m_Type);
			CurrCell.m_BackColor.spriteName = UIGlobal.BGNameFromQuality(m_BaoShiAllList[index].m_data.m_Quality);
			ABLoader.setItemIcon(CurrCell.m_Icon, m_BaoShiAllList[index].m_data.m_Icon);
			CurrCell.m_NumDes.SetActive(true);
			CurrCell.m_Num.gameObject.SetActive(true);
			CurrCell.m_Num.text = m_BaoShiAllList[index].m_num.ToString();
			CurrCell.m_NameUL.text = Global.GetString(m_BaoShiAllList[index].m_data.m_Name);
			CurrCell.m_NameUL.color = UIGlobal.colorOfQuality(m_BaoShiAllList[index].m_data.m_Quality);
			
			CurrCell.m_ClickIcon.spriteName = "anniu2";
			UIButton btn = CurrCell.m_Btn.GetComponent<UIButton>();
			btn.normalSprite   = "anniu2";
			
			GemData  currData = DataTables.GetGemData(m_BaoShiAllList[index].m_data.m_ID);
			if(currData != null)
			{
				AttrEnumData  attrData1 = DataTables.GetAttrEnumData(currData.AttIndex1);
				if(attrData1 != null)
				{
					CurrCell.m_AttrDes0.text = Global.GetString(attrData1.m_EnumExplain);
					CurrCell.m_AttrNum0.text = currData.AttNum1.ToString();
				}else{
					CurrCell.m_AttrDes0.text = string.Empty;
					CurrCell.m_AttrNum0.text = string.Empty;
				}
				
				AttrEnumData attrData2 = DataTables.GetAttrEnumData(currData.AttIndex2);
				if(attrData2 != null)
				{
					CurrCell.m_AttrDes1.text = Global.GetString(attrData2.m_EnumExplain);
					CurrCell.m_AttrNum1.text = currData.AttNum2.ToString();
				}else{
					CurrCell.m_AttrDes1.text = string.Empty;
					CurrCell.m_AttrNum1.text = string.Empty;
				}
				
			}else{
				CurrCell.m_AttrDes0.text = string.Empty;
				CurrCell.m_AttrNum0.text = string.Empty;
				CurrCell.m_AttrDes1.text = string.Empty;
				CurrCell.m_AttrNum1.text = string.Empty;
			}
			
			CurrCell.m_ClickDes.text = Global.GetErrorString("3000081");
			CurrCell.m_Btn.name = index.ToString();
			UIEventListener.Get(CurrCell.m_Btn.gameObject).onClick = WearClick;
		}
		return cell.transform;
	}
	//创建镶嵌下的宝石
	Transform CreateWearItem(int index)
	{
		// One wearable-gem row per entry of m_BaoShiAllList, showing stack count and up to two
		// attributes. The button is named with the row index, which WearClick parses to pick the
		// gem.
		if(m_Prefab == null)
			m_Prefab = (GameObject)Resources.Load("UI/BaoShi/BaoShiCell");
		GameObject cell = NGUITools.AddChild(m_UIGrid, m_Prefab);
		cell.name = index.ToString();
		BaoShiCell  CurrCell = cell.GetComponent<BaoShiCell>();
		CurrCell.m_Frame.spriteName = UIGlobal.FrameNameFromQuality(m_BaoShiAllList[index].m_data.m_Quality,m_BaoShiAllList[index].m_data.m_ClassValue1,m_BaoShiAllList[index].m_data.m_Type);
		CurrCell.m_BackColor.spriteName = UIGlobal.BGNameFromQuality(m_BaoShiAllList[index].m_data.m_Quality);
		ABLoader.setItemIcon(CurrCell.m_Icon, m_BaoShiAllList[index].m_data.m_Icon);
		CurrCell.m_NumDes.SetActive(true);
		CurrCell.m_Num.gameObject.SetActive(true);
		CurrCell.m_Num.text = m_BaoShiAllList[index].m_num.ToString();
		CurrCell.m_NameUL.text = Global.GetString(m_BaoShiAllList[index].m_data.m_Name);
		CurrCell.m_NameUL.color = UIGlobal.colorOfQuality(m_BaoShiAllList[index].m_data.m_Quality);
		
		CurrCell.m_ClickIcon.spriteName = "anniu2";
		UIButton btn = CurrCell.m_Btn.GetComponent<UIButton>();
		btn.normalSprite   = "anniu2";
		
		GemData  currData = DataTables.GetGemData(m_BaoShiAllList[index].m_data.m_ID);
		if(currData != null)
		{
			AttrEnumData  attrData1 = DataTables.GetAttrEnumData(currData.AttIndex1);
			if(attrData1 != null)
			{
				CurrCell.m_AttrDes0.text = Global.GetString(attrData1.m_EnumExplain);
				CurrCell.m_AttrNum0.text = currData.AttNum1.ToString();
			}else{
				CurrCell.m_AttrDes0.text = string.Empty;
				CurrCell.m_AttrNum0.text = string.Empty;
			}
			
			AttrEnumData attrData2 = DataTables.GetAttrEnumData(currData.AttIndex2);
			if(attrData2 != null)
			{
				CurrCell.m_AttrDes1.text = Global.GetString(attrData2.m_EnumExplain);
				CurrCell.m_AttrNum1.text = currData.AttNum2.ToString();
			}else{
				CurrCell.m_AttrDes1.text = string.Empty;
				CurrCell.m_AttrNum1.text = string.Empty;
			}
			
		}else{
			CurrCell.m_AttrDes0.text = string.Empty;
			CurrCell.m_AttrNum0.text = string.Empty;
			CurrCell.m_AttrDes1.text = string.Empty;
			CurrCell.m_AttrNum1.text = string.Empty;
		}
		
		CurrCell.m_ClickDes.text = Global.GetErrorString("3000081");
		CurrCell.m_Btn.name = index.ToString();
		UIEventListener.Get(CurrCell.m_Btn.gameObject).onClick = WearClick;
		return cell.transform;
	}
	
	//宝石排序
	private void SortBaoshiList()
	{
		// Filters map key 2 down to class-901 gems that fit the displayed item's part, using the
		// same part rules as HaveBaoShi. It then regroups them by quality from 5 down to 1,
		// dropping other qualities. Within a quality, items keep the dictionary's enumeration
		// order.
		m_BaoShiAllList.Clear();
		Dictionary<int,ClientDefine.S_Item> m_BaoShi = ClientDataManager.CurrNewPlayerData.m_sItemMap[2].m_itemMapType;
		
		foreach(ClientDefine.S_Item item in m_BaoShi.Values)
		{
			if(item.m_data.m_ClassID == 901)
			{
				//此处修改判定宝石镶嵌条件
				EquipData  currEquipData =  DataTables.GetEquipData(m_equipInfo.itemData.m_data.m_ID);
				if(currEquipData != null)
				{
					GemData  currGemData = DataTables.GetGemData(item.m_data.m_ID);
					if(currGemData != null)
					{
						if((int)currEquipData.m_Part >= 1 && (int)currEquipData.m_Part <= 4)
						{
							if(currGemData.m_Weapon > 0)
							{
								m_BaoShiAllList.Add(item);
							}
						}else if((int)currEquipData.m_Part == 5)  //头盔
						{
							if(currGemData.m_Hat > 0)
							{
								m_BaoShiAllList.Add(item);
							}
						}else if((int)currEquipData.m_Part == 6) //衣服
						{
							if(currGemData.m_Clothes > 0)
							{
								m_BaoShiAllList.Add(item);
							}
						}else if((int)currEquipData.m_Part == 7) //裤子
						{
							if(currGemData.m_Shoes > 0)
							{
								m_BaoShiAllList.Add(item);
							}
						}else if((int)currEquipData.m_Part == 8) //戒指
						{
							if(currGemData.m_Ring > 0)
							{
								m_BaoShiAllList.Add(item);
							}
						}else if((int)currEquipData.m_Part == 9)  //翅膀
						{
							if(currGemData.m_NeckLace > 0)
							{
								m_BaoShiAllList.Add(item);
							}
						}
					}
					
				}
			}
		}
		List<ClientDefine.S_Item> m_qualityOne = new List<ClientDefine.S_Item>();
		List<ClientDefine.S_Item> m_qualityTwo = new List<ClientDefine.S_Item>();
		List<ClientDefine.S_Item> m_qualityThree = new List<ClientDefine.S_Item>();
		List<ClientDefine.S_Item> m_qualityFour = new List<ClientDefine.S_Item>();
		List<ClientDefine.S_Item> m_qualityFive = new List<ClientDefine.S_Item>();
		
		for(int i = 0; i < m_BaoShiAllList.Count; i++)
		{
			switch(m_BaoShiAllList[i].m_data.m_Quality)
			{
			case 1:
				m_qualityOne.Add(m_BaoShiAllList[i]);
				break;
			case 2:
				m_qualityTwo.Add(m_BaoShiAllList[i]);
				break;
			case 3:
				m_qualityThree.Add(m_BaoShiAllList[i]);
				break;
			case 4:
				m_qualityFour.Add(m_BaoShiAllList[i]);
				break;
			case 5:
				m_qualityFive.Add(m_BaoShiAllList[i]);
				break;
			}
		}
		
		m_BaoShiAllList.Clear();
		for(int i = 0; i < m_qualityFive.Count; i++)
		{
			m_BaoShiAllList.Add(m_qualityFive[i]);
		}
		for(int i = 0; i < m_qualityFour.Count; i++)
		{
			m_BaoShiAllList.Add(m_qualityFour[i]);
		}
		for(int i = 0; i < m_qualityThree.Count; i++)
		{
			m_BaoShiAllList.Add(m_qualityThree[i]);
		}
		for(int i = 0; i < m_qualityTwo.Count; i++)
		{
			m_BaoShiAllList.Add(m_qualityTwo[i]);
		}
		for(int i = 0; i < m_qualityOne.Count; i++)
		{
			m_BaoShiAllList.Add(m_qualityOne[i]);
		}
	}
	
	//镶嵌宝石
	private void WearClick(GameObject btn)
	{
		// The button name is the index into m_BaoShiAllList. For two-hole items the packet slot is
		// m_currentBaoShiPos minus one, undoing the layout's offset: UI slot 1 gives
		// m_currentBaoShiPos 2 and packet slot 1. Other layouts send m_currentBaoShiPos unchanged,
		// so UI slot 0 also gives slot 1.
		if(IsArena)
		{
			return;
		}
		int  currPos = int.Parse(btn.name);
		CXMjlmGemInlay packet = new CXMjlmGemInlay();
		
		if(BaoShiNum(m_equipInfo.itemData) == 2)
		{
			packet.Pos  = m_currentBaoShiPos - 1;
		}else{
			packet.Pos  = m_currentBaoShiPos;
		}
		packet.EquipID = m_equipInfo.itemData.m_equip.m_itemGuid;
		if(m_roleData != null)
		{
			packet.ObjID = (uint)m_roleData.m_objID;
		}else{
			packet.ObjID = 0;
		}
		packet.GemID = m_BaoShiAllList[currPos].m_itemGuid;
		packet.SetHeaderData();
		ClientDataManager.SendGamePacket(packet);
	}
	//卸下宝石
	private void NoWearClick(GameObject Btn)
	{
		// Sends removal for the chosen slot of the displayed item, using the same slot conversion
		// as WearClick. The object ID is 0 when no role is set.
		if(IsArena)
		{
			return;
		}
		CXMjlmGemDismantle  packet = new CXMjlmGemDismantle();
		
		if(BaoShiNum(m_equipInfo.itemData) == 2)
		{
			packet.Pos  = m_currentBaoShiPos - 1;
		}else{
			packet.Pos  = m_currentBaoShiPos;
		}
		
		packet.EquipID = m_equipInfo.itemData.m_equip.m_itemGuid;
		if(m_roleData != null)
		{
			packet.ObjID = (uint)m_roleData.m_objID;
		}else{
			packet.ObjID = 0;
		}
		packet.SetHeaderData();
		ClientDataManager.SendGamePacket(packet);
	}
	//获得装备上宝石个数
	private int BaoShiNum(ClientDefine.S_Item  ItemData)
	{
		// Hole count as in GetItemGemNum, read from an S_Item, but with no case for quality 6, so
		// quality-6 items return 0 here. WearClick and NoWearClick use it only to test for the
		// two-hole offset.
		int ItemGemNum = 0;
		switch(ItemData.m_data.m_Quality)
		{
		case 3:
			ItemGemNum             = ItemGemNum + 1;
			if(ItemData.m_data.m_Type == 5)
			{
				if(ItemData.m_data.m_ClassValue1 == 1){ItemGemNum = ItemGemNum + 1;}else if(ItemData.m_data.m_ClassValue1 == 2){ItemGemNum = ItemGemNum + 2;}
			}
			break;
		case 4:
			ItemGemNum             = ItemGemNum + 2;
			if(ItemData.m_data.m_Type == 5)
			{
				if(ItemData.m_data.m_ClassValue1 == 1){ItemGemNum = ItemGemNum + 1;}else if(ItemData.m_data.m_ClassValue1 == 2){ItemGemNum = ItemGemNum + 2;}
			}
			break;
		case 5:
			ItemGemNum             = ItemGemNum + 3;
			if(ItemData.m_data.m_Type == 5)
			{
				if(ItemData.m_data.m_ClassValue1 == 1){ItemGemNum = ItemGemNum + 1;}else if(ItemData.m_data.m_ClassValue1 == 2){ItemGemNum = ItemGemNum + 2;}
			}
			break;
		}
		return ItemGemNum;
	}
	
	public  void  BaoShiCloseClick(GameObject  close)
	{
		m_BaoShiChangePanel.SetActive(false);
	}
	
	//当宝石刷新时该面板也刷新
	public   void  RefreshBaoshiChangList()
	{
		// Rebuilds the gem picker only while it is open, leaving a hidden picker untouched.
		if(m_BaoShiChangePanel.activeSelf)
		{
			RefreshBaoShiUI();
		}
	}
	
	public void RefreshSuitUI()
	{
		// Hides the suit box, then shows it only when a displayed item with suit data exists. Each
		// suit entry is a '*'-separated list of 3 or 6 item IDs, such as "1001*1002*1003", named
		// after its first ID. Entries with fewer than 3 parts hide their label. m_roleData must be
		// set because its item map is indexed directly.
		m_SuitObj.SetActive(false);
		if(m_equipInfo.itemData == null)
			return;
		
		SuitData suitData = DataTables.GetSuitData((int)m_equipInfo.itemData.m_equip.m_data.m_SuitID);
		if(suitData == null)
			return;
		
		m_SuitObj.SetActive(true);
		m_SuitName.text = Global.GetString(suitData.m_SuitName);
		m_CurrentNum.text = HasSuitEquipNum().ToString();
		m_TotalNum.text = suitData.m_ComSetNumber.ToString();
		
		for(int i = 0;i < m_EquipID.Count;i ++)
		{
			string[] equipNum = suitData.m_EquipID[i].Split('*');
			if(equipNum == null || equipNum.Length < 3)
			{
				m_EquipID[i].gameObject.SetActive(false);
				continue;
			}
			
			ItemData itemData = DataTables.GetItemData(int.Parse(equipNum[0]));
			if(itemData != null)
			{
				m_EquipID[i].text = Global.GetString(itemData.m_Name);
				m_EquipID[i].gameObject.SetActive(true);
			}else{
				m_EquipID[i].gameObject.SetActive(false);
			}
			
			// Scans worn positions 301 to 306 and colours the entry by the quality of the first
			// worn item matching any of its IDs, then stops. Positions holding a non-matching item
			// set the quality-1 colour, so an entry with no match ends grey.
			for(int j = 301;j <= 306;j ++)
			{
				if(m_roleData.m_ItemMap.ContainsKey(j))
				{
					if(equipNum.Length == 3)
					{
						if(m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[0]) || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[1]) || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[2]))
						{
							//已穿
							m_EquipID[i].color = UIGlobal.colorOfQuality(m_roleData.m_ItemMap[j].m_data.m_Quality);
							break;
						}else{
							//未穿
							m_EquipID[i].color = UIGlobal.colorOfQuality(1);
						}
					}else if(equipNum.Length == 6)
					{
						if(m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[0])
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[1]) 
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[2]) 
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[3])
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[4]) 
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[5]))
						{
							//已穿
							m_EquipID[i].color = UIGlobal.colorOfQuality(m_roleData.m_ItemMap[j].m_data.m_Quality);
							break;
						}else{
							//未穿
							m_EquipID[i].color = UIGlobal.colorOfQuality(1);
						}
					}
				}
			}
		}
		AttrEnumData attrData1 = DataTables.GetAttrEnumData(suitData.m_SetAttrType1);
		if(attrData1 != null)
		{
			m_Attr[0].m_AttrObj.SetActive(true);
			m_Attr[0].m_AttrName.text = Global.GetString(attrData1.m_EnumExplain);
			m_Attr[0].m_ArreNum.text = "+" + suitData.m_Value1.ToString() + "%";
		}else{
			m_Attr[0].m_AttrObj.SetActive(false);
		}
		AttrEnumData attrData2 = DataTables.GetAttrEnumData(suitData.m_SetAttrType2);
		if(attrData2 != null)
		{
			m_Attr[1].m_AttrObj.SetActive(true);
			m_Attr[1].m_AttrName.text = Global.GetString(attrData2.m_EnumExplain);
			m_Attr[1].m_ArreNum.text = "+" + suitData.m_Value2.ToString() + "%";
		}else{
			m_Attr[1].m_AttrObj.SetActive(false);
		}
		AttrEnumData attrData3 = DataTables.GetAttrEnumData(suitData.m_SetAttrType3);
		if(attrData3 != null)
		{
			m_Attr[2].m_AttrObj.SetActive(true);
			m_Attr[2].m_AttrName.text = Global.GetString(attrData3.m_EnumExplain);
			m_Attr[2].m_ArreNum.text = "+" + suitData.m_Value3.ToString() + "%";
		}else{
			m_Attr[2].m_AttrObj.SetActive(false);
		}
	}
	
	//判定是否穿了套装
	private int HasSuitEquipNum()
	{
		// Counts (worn position, suit entry) pairs that match. An item matching two entries is
		// counted twice. It returns 0 when there is no suit data or no role.
		int num = 0;
		SuitData suitData = DataTables.GetSuitData((int)m_equipInfo.itemData.m_equip.m_data.m_SuitID);
		if(suitData == null || m_roleData == null)
			return num;
		
		for(int j = 301;j <= 306;j ++)
		{
			if(m_roleData.m_ItemMap.ContainsKey(j))
			{
				for(int i = 0;i < suitData.m_EquipID.Count; i ++)
				{
					string[] equipNum = suitData.m_EquipID[i].Split('*');
					if(equipNum == null || equipNum.Length < 3)
					{
						continue;
					}

					if(equipNum.Length == 3)
					{
						if(m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[0]) || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[1]) || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[2]))
						{
							//已穿
							++num;
						}
					}else if(equipNum.Length == 6)
					{
						if(m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[0]) 
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[1]) 
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[2]) 
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[3])
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[4]) 
						   || m_roleData.m_ItemMap[j].m_tableID == int.Parse(equipNum[5]))
						{
							//已穿
							++num;
						}
					}
				}
			}
		}
		
		return num;
	}
	
	//竞技场查看装备是否有套装
	private void RefreshOtherSuitUI(Ranking.SingleRankRoleData m_rankRoleData,int index)
	{
		// Suit box for a ranked player's item. Matching uses that player's worn item ID array
		// instead of role positions, and a found item's colour comes from its own table quality.
		// It also shifts the info panel to x = 149, which the Open calls undo.
		m_SuitObj.SetActive(false);
		EquipData equipData = DataTables.GetEquipData(m_rankRoleData.m_nWearEquipID[index]);
		if(equipData == null)
			return;
		
		SuitData suitData = DataTables.GetSuitData((int)equipData.m_SuitID);
		if(suitData == null)
			return;
		
		m_SuitObj.SetActive(true);
		m_EquipPanelPositionObj.transform.localPosition = new Vector3(149, 0, 0);
		m_SuitName.text = Global.GetString(suitData.m_SuitName);
		m_CurrentNum.text = HasOtherSuitEquipNum(m_rankRoleData,index).ToString();
		m_TotalNum.text = suitData.m_ComSetNumber.ToString();
		
		for(int i = 0;i < m_EquipID.Count;i ++)
		{
			string[] equipNum = suitData.m_EquipID[i].Split('*');
			if(equipNum == null || equipNum.Length < 3)
			{
				m_EquipID[i].gameObject.SetActive(false);
				continue;
			}
			
			ItemData itemData = DataTables.GetItemData(int.Parse(equipNum[0]));
			if(itemData != null)
			{
				m_EquipID[i].text = Global.GetString(itemData.m_Name);
				m_EquipID[i].gameObject.SetActive(true);
			}else{
				m_EquipID[i].gameObject.SetActive(false);
			}
			
			for(int j = 0;j < m_rankRoleData.m_nWearEquipID.Count;j ++)
			{
				if(equipNum.Length == 3)
				{
					if(m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[0]) || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[1]) || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[2]))
					{
						//已穿
						ItemData otherItem = DataTables.GetItemData(m_rankRoleData.m_nWearEquipID[j]);
						if(otherItem != null)
						{
							m_EquipID[i].color = UIGlobal.colorOfQuality(otherItem.m_Quality);
						}
						break;
					}else{
						//未穿
						m_EquipID[i].color = UIGlobal.colorOfQuality(1);
					}
				}else if(equipNum.Length == 6)
				{
					if(m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[0]) 
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[1]) 
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[2]) 
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[3])
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[4]) 
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[5]))
					{
						//已穿
						ItemData otherItem = DataTables.GetItemData(m_rankRoleData.m_nWearEquipID[j]);
						if(otherItem != null)
				   		{
							m_EquipID[i].color = UIGlobal.colorOfQuality(otherItem.m_Quality);
						}
						break;
					}else{
						//未穿
						m_EquipID[i].color = UIGlobal.colorOfQuality(1);
					}
				}
			}
		}
		AttrEnumData attrData1 = DataTables.GetAttrEnumData(suitData.m_SetAttrType1);
		if(attrData1 != null)
		{
			m_Attr[0].m_AttrObj.SetActive(true);
			m_Attr[0].m_AttrName.text = Global.GetString(attrData1.m_EnumExplain);
			m_Attr[0].m_ArreNum.text = "+" + suitData.m_Value1.ToString() + "%";
		}else{
			m_Attr[0].m_AttrObj.SetActive(false);
		}
		AttrEnumData attrData2 = DataTables.GetAttrEnumData(suitData.m_SetAttrType2);
		if(attrData2 != null)
		{
			m_Attr[1].m_AttrObj.SetActive(true);
			m_Attr[1].m_AttrName.text = Global.GetString(attrData2.m_EnumExplain);
			m_Attr[1].m_ArreNum.text = "+" + suitData.m_Value2.ToString() + "%";
		}else{
			m_Attr[1].m_AttrObj.SetActive(false);
		}
		AttrEnumData attrData3 = DataTables.GetAttrEnumData(suitData.m_SetAttrType3);
		if(attrData3 != null)
		{
			m_Attr[2].m_AttrObj.SetActive(true);
			m_Attr[2].m_AttrName.text = Global.GetString(attrData3.m_EnumExplain);
			m_Attr[2].m_ArreNum.text = "+" + suitData.m_Value3.ToString() + "%";
		}else{
			m_Attr[2].m_AttrObj.SetActive(false);
		}
	}
	
	//判定是否有穿套装
	private int HasOtherSuitEquipNum(Ranking.SingleRankRoleData m_rankRoleData,int index)
	{
		// Counts (worn ID, suit entry) matches across the ranked player's whole worn ID array,
		// using the same split rules as RefreshOtherSuitUI.
		int num = 0;
		EquipData equipData = DataTables.GetEquipData(m_rankRoleData.m_nWearEquipID[index]);
		if(equipData == null)
			return num;
		SuitData suitData = DataTables.GetSuitData((int)equipData.m_SuitID);
		if(suitData == null)
			return num;
		
		for(int j = 0;j < m_rankRoleData.m_nWearEquipID.Count;j ++)
		{
			for(int i = 0;i < suitData.m_EquipID.Count; i ++)
			{
				string[] equipNum = suitData.m_EquipID[i].Split('*');
				if(equipNum == null || equipNum.Length < 3)
				{
					continue;
				}
				
				if(equipNum.Length == 3)
				{
					if(m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[0]) || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[1]) || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[2]))
					{
						//已穿
						++num;
					}
				}else if(equipNum.Length == 6)
				{
					if(m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[0]) 
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[1]) 
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[2]) 
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[3])
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[4]) 
					   || m_rankRoleData.m_nWearEquipID[j] == int.Parse(equipNum[5]))
					{
						//已穿
						++num;
					}
				}
			}
		}
		
		return num;
	}


	//战嗜按钮
	private void ZhanShiClick(GameObject m_click)
	{
		// Builds a message box of type EquipShow with the opened item's name between two localized
		// strings. The message box code decides what happens on confirm.
		string m_ShowEquip = Global.GetErrorString("28198") + Global.GetString(m_itemData.m_data.m_Name) + Global.GetErrorString("28199");
		MsgBox.Active.SetMsgBox(m_ShowEquip,MsgBox.MsgBoxType.EquipShow);
	}
	//宝石一键合成按钮
	private void  GemAllCombineClick(GameObject  obj)
	{
		// Opens a message box of type AllGemCompose. No packet is sent from here.
		MsgBox.Active.SetMsgBox(Global.GetErrorString("3000053"),MsgBox.MsgBoxType.AllGemCompose);
	}

	public void SendEquipShow(){
		// Sends the show-off packet only for an item with a positive guid, using object ID 0 when
		// no role is set.
		if(m_itemData.m_itemGuid > 0) {
			CXMjlmEquipShow packet = new CXMjlmEquipShow();
			packet.m_EquipID = m_itemData.m_itemGuid;
			if(m_roleData==null){
				packet.m_ObjID = 0;
			}else{
				packet.m_ObjID = (uint)m_roleData.m_objID;
			}
			packet.SetHeaderData();
			ClientDataManager.SendGamePacket(packet);
		}
	}
}
