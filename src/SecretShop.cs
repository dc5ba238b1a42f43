/*
 * Runs a shop panel that shows eight goods slots for one of several shop kinds, lets the player
 * step between the shops they have unlocked, and sends shop-info, refresh and buy packets through
 * ClientDataManager. Start wires the button listeners, copies the top anchor positions and builds
 * m_ShopsOpened; the prev and next buttons then pick a new m_ShopType and request that shop's
 * data. When one of the countdown flags is set, Update runs m_WaitTime down. It then calls
 * RefreshUI, which rebuilds the slot prefabs from the player data, and plays the chain, drop-in or
 * side-slide tweens. A short press on a slot opens the buy popup for the slot stored in
 * m_CurrentIndex; a press held for half a second shows a tooltip instead.
 */
using Package;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SecretShop : BasePanel
{
	/// <summary>
	/// Currency kind stored in m_State; None (-1) means no currency is chosen.
	/// </summary>
	public enum MoneyType
	{
		None = -1,
		Gold,
		Diamond
	}

	/// <summary>
	/// Stores one slot's resting position above the display; Start overwrites TopPosition with the
	/// matching top anchor's local position, so values entered in the inspector are replaced.
	/// </summary>
	[Serializable]
	public class RestPosition
	{
		public Vector3 TopPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Shop items' integer m_nMoneyType is cast straight to this enum, so the data values map by
	/// position: Gold 0, Diamond 1, Arena0 2, Arena 3, CaiLiao 4 and so on up to RedDiamond 8.
	/// UpdateUI enlarges the coin sprite for value 4.
	/// </summary>
	public enum ShopCostItemType
	{
		None = -1,
		Gold,
		Diamond,
		Arena0,
		Arena,
		CaiLiao,
		RoleAtlas,
		YongQiWenZhang,
		ZhiHuiWenZhang,
		RedDiamond
	}

	/// <summary>
	/// Holds the widgets of one instantiated slot prefab. UpdateUI creates one per slot and fills
	/// only item and the three count widgets.
	/// </summary>
	public class UIItem
	{
		public GameObject item;

		public UISprite BackGround;

		public UITexture icon;

		public UISprite quality;

		public GameObject m_ItemNum;

		public UILabel m_CurrentNum;

		public UILabel m_Need;
	}

	private const int RefreshUseSpecial = 1;

	public UIGrid Grid;

	public GameObject m_GridObj;

	public UIScrollView ScrollView;

	public GameObject RefreshButton;

	public UILabel JinBiLabel;

	public UILabel ZuanShiLabel;

	public UILabel RefreshNextTimeLabel;

	public UILabel RefreshNeedZuanShiNum;

	public UISprite m_RefreshBackground;

	/// <summary>
	/// The refresh button's collider. RefreshShopUI turns it off so the button cannot be pressed
	/// twice while a request is pending; it is turned back on when UpdateRefreshUseInfo finishes,
	/// when RefreshUI finds the panel inactive, or when EnableRefreshCollider is called.
	/// </summary>
	private BoxCollider m_RefreshCollider;

	/// <summary>
	/// Number of carousel positions in m_ShopsOpened (keys 0 to 4). PopNext and PopPre wrap around
	/// with this same value written as a literal.
	/// </summary>
	private const int KINDNUM = 5;

	/// <summary>
	/// The first instance to run Awake. ShowCurrentShopType and isNext/isPre write to it rather
	/// than to this.
	/// </summary>
	public static SecretShop Active = null;

	/// <summary>
	/// Lets PlayTopToMiddleTweenPosition skip a ResetToBeginning the first time it runs. Update
	/// sets it back to true whenever the panel is not in the Normal state.
	/// </summary>
	public bool b_firstEnterUI = true;

	/// <summary>
	/// The chain and hook the goods hang from; they swing as the goods drop in.
	/// </summary>
	public GameObject m_Chain;

	public GameObject m_Hook;

	/// <summary>
	/// Parents of the eight slot prefabs. Each anchor is snapped to a start position before a tween
	/// moves it. All the anchor lists, m_MoveItem and m_Position are indexed by the same slot
	/// number, so they must be at least as long as this list.
	/// </summary>
	public List<GameObject> m_Toptransform = new List<GameObject>();

	public List<GameObject> m_MiddleTransform = new List<GameObject>();

	public List<GameObject> m_BottomTransform = new List<GameObject>();

	public List<GameObject> m_RightTransform = new List<GameObject>();

	public List<GameObject> m_LeftTransform = new List<GameObject>();

	/// <summary>
	/// One TweenPosition per slot. The Play methods re-aim it between the top, middle, bottom, left
	/// and right anchors of the same index.
	/// </summary>
	public List<TweenPosition> m_MoveItem = new List<TweenPosition>();

	public List<RestPosition> m_Position = new List<RestPosition>();

	/// <summary>
	/// Countdown in seconds used by Update. Each animation method resets it to 0.6, so a triggered
	/// animation starts about 0.6 s after its flag is set.
	/// </summary>
	private float m_WaitTime = 0.6f;

	public MoneyType m_State = MoneyType.None;

	/// <summary>
	/// Slot index last pressed, parsed from the prefab name in OnClickItem. Press and
	/// SendBuyMessageClick index the shop item list with it, so OnClickItem must have set it first.
	/// </summary>
	private int m_CurrentIndex = -1;

	public bool m_IsCanShowBuy = true;

	/// <summary>
	/// When true and the panel is active, Update counts m_WaitTime down and then plays the
	/// drop-from-top animation once.
	/// </summary>
	public bool b_CanReduceTime;

	/// <summary>
	/// Side flags: when either is set, Update counts down and then slides the goods in from the
	/// left or right anchors. Each flag is cleared when its animation starts.
	/// </summary>
	public bool m_bCanReduceTimeLeft;

	public bool m_bCanReduceTimeRight;

	public bool b_IsCanDestryQuestAndTalk;

	/// <summary>
	/// Set to true by isPre and isNext (on Active) before the next shop is requested; nothing here
	/// clears them.
	/// </summary>
	public bool b_AddShowItemsPre;

	public bool b_AddShowItemsNext;

	public ShopCostItemType m_ShopCostItemType = ShopCostItemType.None;

	public UISprite BackColor;

	public UITexture icon;

	public UISprite ColorFrame;

	public UILabel NameLabel;

	public UILabel HisitoryPriceLabel;

	/// <summary>
	/// Slide tween of the buy popup, played forward when a slot is tapped.
	/// </summary>
	public TweenPosition BuyItem;

	/// <summary>
	/// Dimming backdrop behind the buy popup; clicking it runs BackClose.
	/// </summary>
	public GameObject BlackBack;

	public UISprite HisitoryIcon;

	public GameObject SendBuyMessage;

	public TweenScale BuyScale;

	/// <summary>
	/// Single-currency cost row of the popup. m_NeedTwoItem is the split row used when shop 3 is
	/// paid partly with diamonds and partly with the RedDiamond item.
	/// </summary>
	public GameObject m_NeedOneItem;

	public UILabel m_NeedOneItemNum;

	public GameObject m_NeedTwoItem;

	public UISprite m_NeedMoney;

	public UILabel m_NeedMoneyNum;

	public UISprite m_Item;

	public UILabel m_ItemNum;

	/// <summary>
	/// Popup icon area; pressing it runs Press, which shows the tooltip for m_CurrentIndex.
	/// </summary>
	public GameObject m_SelectItemObj;

	public UILabel m_BuyLabel;

	public UILabel m_OkLabel;

	public GameObject m_PreObj;

	public GameObject m_NextObj;

	/// <summary>
	/// Currency icons that UpdateUI hides for shop type 4 and shows for every other type.
	/// </summary>
	public GameObject[] m_Icon;

	public GameObject m_SoulShardObj;

	public UILabel m_SoulShardnum;

	public GameObject m_DecomposeButton;

	public UILabel m_DecomposeButtonLabel;

	/// <summary>
	/// Server shop type, which is also the index into m_allShopInfo. The switch statements handle 0
	/// to 5, but only 0, 1, 3, 4 and 5 can enter m_ShopsOpened.
	/// </summary>
	public int m_ShopType;

	/// <summary>
	/// Maps carousel position (0–4) to shop type. Example: if all shops are open, keys 0,1,2,3,4
	/// map to types 0,3,1,4,5.
	/// </summary>
	private Dictionary<int, int> m_ShopsOpened = new Dictionary<int, int>();

	public UILabel TitleLabel;

	public UISprite MoneyIcon;

	public UISprite DiamondIcon;

	public UISprite wenzhangIcon;

	public UILabel zhihuiwenzhang;

	private List<GameObject> m_ItemGameObj = new List<GameObject>();

	/// <summary>
	/// True from a slot press until either the release or the end of the 0.5 s SleepTime wait,
	/// whichever comes first. It decides whether the release counts as a tap (open the buy popup)
	/// or as the end of a tooltip hold.
	/// </summary>
	private bool Sleep;

	/// <summary>
	/// Running SleepTime coroutine, kept so that a quick release can stop it before it shows the
	/// tooltip.
	/// </summary>
	private IEnumerator ietor;

	/// <summary>
	/// Registers the first instance as Active and localises the decompose label. In trial mode it
	/// plays the panel's own slide-in tween and sets the Normal state straight away, so that
	/// Update's countdowns and clock label start running.
	/// </summary>
	private void Awake()
	{
		if (Active == null)
		{
			Active = this;
		}
		m_DecomposeButtonLabel.text = Global.GetErrorString("28506");
		if ((bool)Trial.Active && Trial.Active.b_IsTrial)
		{
			gameObject.GetComponent<TweenPosition>().PlayForward();
			m_currState = PanelState.Normal;
		}
	}

	public override bool hasReceivedMsg()
	{
		return true;
	}

	/// <summary>
	/// The order of steps here matters. m_Position is filled from the top anchors before any
	/// animation reads TopPosition, so it needs at least as many entries as m_Toptransform.
	/// CheckShopState must fill m_ShopsOpened before InitBtnsState decides whether the arrows are
	/// visible. Prev and next are optional and are wired only if assigned.
	/// </summary>
	private void Start()
	{
		UIEventListener.Get(RefreshButton).onClick = RefreshShopUI;
		m_RefreshCollider = RefreshButton.GetComponent<BoxCollider>();
		for (int i = 0; i < m_Toptransform.Count; i++)
		{
			m_Position[i].TopPosition = m_Toptransform[i].transform.localPosition;
		}
		UIEventListener.Get(BlackBack).onClick = BackClose;
		UIEventListener.Get(SendBuyMessage).onClick = SendBuyMessageClick;
		UIEventListener.Get(m_DecomposeButton).onClick = OpenDecomposeAtlas;
		HisitoryPriceLabel.transform.gameObject.SetActive(false);
		HisitoryIcon.transform.gameObject.SetActive(false);
		UIEventListener selectListener = UIEventListener.Get(m_SelectItemObj);
		selectListener.onPress = Press;
		if (m_PreObj != null)
		{
			UIEventListener.Get(m_PreObj).onClick = isPre;
		}
		if (m_NextObj != null)
		{
			UIEventListener.Get(m_NextObj).onClick = isNext;
		}
		m_BuyLabel.text = Global.GetErrorString("3000093");
		m_OkLabel.text = Global.GetErrorString("28017");
		CheckShopState();
		InitBtnsState();
	}

	/// <summary>
	/// Tooltip handler for the popup icon: press shows the data of the item in slot m_CurrentIndex,
	/// and release closes the tooltip. Nothing is shown when the current shop has no items or the
	/// item ID has no table entry.
	/// </summary>
	private void Press(GameObject Obj, bool IsOver)
	{
		if (IsOver)
		{
			if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem.Count > 0)
			{
				ItemData itemData = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[m_CurrentIndex].m_nItemID);
				if (itemData != null)
				{
					ItemToolTips.Active.ShowTips(Obj, itemData);
				}
			}
		}
		else
		{
			ItemToolTips.Active.Close();
		}
	}

	/// <summary>
	/// Runs only in the Normal panel state. isActive requires the object to be active both in the
	/// hierarchy and on its own, so countdowns pause while the panel is hidden. Both countdown
	/// blocks decrement the same m_WaitTime, so with b_CanReduceTime and a side flag set together
	/// it falls twice as fast. When both side flags are set, the right slide runs last and its
	/// tween targets are the ones that remain. The refresh-time label is updated every frame.
	/// </summary>
	private void Update()
	{
		bool expectedActive = true;
		if (m_currState == PanelState.Normal)
		{
			bool isActive = gameObject.activeInHierarchy && gameObject.activeSelf == expectedActive;
			if (b_CanReduceTime && isActive)
			{
				m_WaitTime -= Time.deltaTime;
				if (m_WaitTime <= 0f)
				{
					PlayAnimationWaitingTime();
				}
			}
			if ((m_bCanReduceTimeLeft || m_bCanReduceTimeRight) && isActive)
			{
				m_WaitTime -= Time.deltaTime;
				if (m_WaitTime <= 0f)
				{
					if (m_bCanReduceTimeLeft)
					{
						PlayAnimationWaitingTime2(true);
					}
					if (m_bCanReduceTimeRight)
					{
						PlayAnimationWaitingTime2(false);
					}
				}
			}
			SystemTime();
		}
		else
		{
			b_firstEnterUI = true;
		}
	}

	/// <summary>
	/// Steps forward through carousel keys modulo 5 until it finds an opened one. Example: opened
	/// keys {0,2,4} and type 2 → 3 is skipped → 4 is found → m_ShopType becomes m_ShopsOpened[4].
	/// The do-while needs at least one key in the map to end.
	/// </summary>
	private void PopNext(int type)
	{
		if (m_ShopsOpened != null)
		{
			int index = type;
			do
			{
				index++;
				index %= 5;
			}
			while (!m_ShopsOpened.ContainsKey(index));
			if (m_ShopsOpened.ContainsKey(index))
			{
				m_ShopType = m_ShopsOpened[index];
			}
		}
	}

	/// <summary>
	/// Adding 5 before the decrement keeps the index non-negative before the modulo. Example: 0 → 5
	/// → 4 → 4 % 5 = 4, so going back from the first shop wraps to the last.
	/// </summary>
	private void PopPre(int type)
	{
		if (m_ShopsOpened != null)
		{
			int index = type;
			do
			{
				index += 5;
				index--;
				index %= 5;
			}
			while (!m_ShopsOpened.ContainsKey(index));
			if (m_ShopsOpened.ContainsKey(index))
			{
				m_ShopType = m_ShopsOpened[index];
			}
		}
	}

	/// <summary>
	/// Finds the carousel key whose value is the current shop type by reverse lookup, falling back
	/// to key 0 if there is no match. The arrow colliders stay off until a slide-in tween calls
	/// ResetBtnsBoxcolliders, which blocks repeated clicks during the switch.
	/// </summary>
	private void isNext(GameObject btn)
	{
		CloseBtnsBoxcolliders();
		int type = 0;
		List<int> list = new List<int>(m_ShopsOpened.Keys);
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			int key = list[i];
			if (m_ShopsOpened.ContainsKey(key) && m_ShopsOpened[key].Equals(m_ShopType))
			{
				type = key;
				break;
			}
		}
		PopNext(type);
		Active.b_AddShowItemsNext = true;
		ShowCurrentShopType();
	}

	private void isPre(GameObject btn)
	{
		CloseBtnsBoxcolliders();
		int type = 0;
		List<int> list = new List<int>(m_ShopsOpened.Keys);
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			int key = list[i];
			if (m_ShopsOpened.ContainsKey(key) && m_ShopsOpened[key].Equals(m_ShopType))
			{
				type = key;
				break;
			}
		}
		PopPre(type);
		Active.b_AddShowItemsPre = true;
		ShowCurrentShopType();
	}

	/// <summary>
	/// The arrows are shown only when more than one shop is open; a null map or a single entry
	/// hides them.
	/// </summary>
	private void InitBtnsState()
	{
		if (m_PreObj != null)
		{
			m_PreObj.gameObject.SetActive((m_ShopsOpened == null || m_ShopsOpened.Count == 1) ? false : true);
		}
		if (m_NextObj != null)
		{
			m_NextObj.gameObject.SetActive((m_ShopsOpened == null || m_ShopsOpened.Count == 1) ? false : true);
		}
	}

	/// <summary>
	/// For each carousel shop type, this asks UIPanelManager for panel 10, marks Active and sends a
	/// CXMjlmShopInfo request for that type. The slots are not rebuilt here. Type 2 has no case, so
	/// nothing is requested for it.
	/// </summary>
	private void ShowCurrentShopType()
	{
		switch (m_ShopType)
		{
			case 0:
				if ((bool)UIPanelManager.Active)
				{
					UIPanelManager.Active.createPanel(10);
					if (Active != null)
					{
						Active.b_IsCanDestryQuestAndTalk = true;
					}
					Active.m_ShopType = 0;
					CXMjlmShopInfo shopInfoRequest = new CXMjlmShopInfo();
					shopInfoRequest.m_ShopType = Active.m_ShopType;
					shopInfoRequest.SetHeaderData();
					ClientDataManager.SendGamePacket(shopInfoRequest);
					// Only the general shop clears the "ShopTopIcon" preference. If the key is
					// missing or still 1, it is set to 0 and the top icon animation is stopped and
					// recalculated. A stored 0 leaves it as it is.
					if (PlayerPrefs.HasKey("ShopTopIcon"))
					{
						if (PlayerPrefs.GetInt("ShopTopIcon") == 1)
						{
							PlayerPrefs.SetInt("ShopTopIcon", 0);
							TopIconScaleGoods.IsShowingAnimate = false;
							TopIconScaleGoods.recalculateTopIcon();
						}
					}
					else
					{
						TopIconScaleGoods.IsShowingAnimate = false;
						TopIconScaleGoods.recalculateTopIcon();
						PlayerPrefs.SetInt("ShopTopIcon", 0);
					}
				}
				break;
			case 3:
				if ((bool)UIPanelManager.Active)
				{
					UIPanelManager.Active.createPanel(10);
					if (Active != null)
					{
						Active.b_IsCanDestryQuestAndTalk = true;
					}
					Active.m_ShopType = 3;
					CXMjlmShopInfo superShopInfoRequest = new CXMjlmShopInfo();
					superShopInfoRequest.m_ShopType = Active.m_ShopType;
					superShopInfoRequest.SetHeaderData();
					ClientDataManager.SendGamePacket(superShopInfoRequest);
				}
				break;
			case 1:
				if ((bool)UIPanelManager.Active)
				{
					UIPanelManager.Active.createPanel(10);
					if (Active != null)
					{
						Active.b_IsCanDestryQuestAndTalk = true;
					}
					Active.m_ShopType = 1;
					CXMjlmShopInfo arenaShopInfoRequest = new CXMjlmShopInfo();
					arenaShopInfoRequest.m_ShopType = Active.m_ShopType;
					arenaShopInfoRequest.SetHeaderData();
					ClientDataManager.SendGamePacket(arenaShopInfoRequest);
				}
				break;
			case 4:
				if ((bool)UIPanelManager.Active)
				{
					UIPanelManager.Active.createPanel(10);
					if (Active != null)
					{
						Active.b_IsCanDestryQuestAndTalk = true;
					}
					Active.m_ShopType = 4;
					CXMjlmShopInfo soulShopInfoRequest = new CXMjlmShopInfo();
					soulShopInfoRequest.m_ShopType = Active.m_ShopType;
					soulShopInfoRequest.SetHeaderData();
					ClientDataManager.SendGamePacket(soulShopInfoRequest);
				}
				break;
			case 5:
				if ((bool)UIPanelManager.Active)
				{
					UIPanelManager.Active.createPanel(10);
					if (Active != null)
					{
						Active.b_IsCanDestryQuestAndTalk = true;
					}
					Active.m_ShopType = 5;
					CXMjlmShopInfo trialShopInfoRequest = new CXMjlmShopInfo();
					trialShopInfoRequest.m_ShopType = Active.m_ShopType;
					trialShopInfoRequest.SetHeaderData();
					ClientDataManager.SendGamePacket(trialShopInfoRequest);
				}
				break;
		}
	}

	/// <summary>
	/// Chooses the next-refresh text from the local hour: 0–11, 12–17, 18–20 and 21–23 each have
	/// their own string.
	/// </summary>
	private void SystemTime()
	{
		int hour = DateTime.Now.Hour;
		if (hour >= 0 && hour < 12)
		{
			RefreshNextTimeLabel.text = Global.GetErrorString("3000061");
		}
		else if (hour >= 12 && hour < 18)
		{
			RefreshNextTimeLabel.text = Global.GetErrorString("3000062");
		}
		else if (hour >= 18 && hour < 21)
		{
			RefreshNextTimeLabel.text = Global.GetErrorString("3000063");
		}
		else if (hour >= 21 && hour < 24)
		{
			RefreshNextTimeLabel.text = Global.GetErrorString("3000064");
		}
		else
		{
			RefreshNextTimeLabel.text = Global.GetErrorString("3000061");
		}
	}

	/// <summary>
	/// StartCoroutine cannot run on an inactive object, so while the panel is hidden this
	/// re-schedules itself with Invoke on each attempt until the panel is active. It also turns the
	/// refresh button back on in that case. Once active, it cancels the pending retry and rebuilds
	/// through UpdateRefreshUseInfo.
	/// </summary>
	public void RefreshUI()
	{
		bool expectedActive = true;
		bool isActive = gameObject.activeInHierarchy && gameObject.activeSelf == expectedActive;
		if (isActive)
		{
			if (IsInvoking("RefreshUI"))
			{
				CancelInvoke("RefreshUI");
			}
			StartCoroutine(UpdateRefreshUseInfo());
		}
		else
		{
			if (!IsInvoking("RefreshUI"))
			{
				Invoke("RefreshUI", 0.0001f);
			}
			if (m_RefreshCollider != null)
			{
				m_RefreshCollider.enabled = true;
			}
		}
	}

	/// <summary>
	/// Waits for UpdateUI to finish before it turns the refresh button back on, so the button stays
	/// off until the new slots exist.
	/// </summary>
	private IEnumerator UpdateRefreshUseInfo()
	{
		yield return StartCoroutine(UpdateUI());
		if (m_RefreshCollider != null)
		{
			m_RefreshCollider.enabled = true;
		}
	}

	/// <summary>
	/// Rebuilds the header and all eight slots from ClientDataManager. The header switch sets the
	/// title, the currency icons and the balance labels for each shop type. The refresh-cost block
	/// then shows either the refresh item or a diamond price. Finally the old slot prefabs are
	/// destroyed and eight new ones are created and filled.
	/// </summary>
	private IEnumerator UpdateUI()
	{
		ClientDefine.S_Player playerData = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		int shopType = m_ShopType;
		switch (shopType)
		{
			case 0:
				TitleLabel.text = Global.GetErrorString("3000065");
				for (int j = 0; j < m_Icon.Length; j++)
				{
					m_Icon[j].SetActive(true);
				}
				wenzhangIcon.gameObject.SetActive(false);
				zhihuiwenzhang.gameObject.SetActive(false);
				DiamondIcon.gameObject.SetActive(true);
				ZuanShiLabel.gameObject.SetActive(true);
				m_SoulShardObj.SetActive(false);
				m_DecomposeButton.SetActive(false);
				MoneyIcon.spriteName = UIGlobal.MoneyType(ShopCostItemType.Gold);
				MoneyIcon.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				// Balances above 999999 are shown in units of ten thousand, truncated. Example:
				// 1,234,567 / 10000 = 123, shown as "123W".
				if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_gold > 999999)
				{
					int goldInTenThousands = (int)(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_gold / 10000);
					JinBiLabel.text = goldInTenThousands + "W";
				}
				else
				{
					JinBiLabel.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_gold.ToString();
				}
				break;
			case 1:
				TitleLabel.text = Global.GetErrorString("3000066");
				for (int j = 0; j < m_Icon.Length; j++)
				{
					m_Icon[j].SetActive(true);
				}
				wenzhangIcon.gameObject.SetActive(false);
				zhihuiwenzhang.gameObject.SetActive(false);
				m_SoulShardObj.SetActive(false);
				m_DecomposeButton.SetActive(false);
				DiamondIcon.gameObject.SetActive(true);
				ZuanShiLabel.gameObject.SetActive(true);
				MoneyIcon.spriteName = UIGlobal.MoneyType(ShopCostItemType.Arena);
				MoneyIcon.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				ClientDefine.S_Item itemData = itemDataFromTable(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmJingJiChangDaiBi);
				JinBiLabel.text = ((itemData != null) ? itemData.m_num.ToString() : "0");
				break;
			case 2:
				TitleLabel.text = Global.GetErrorString("3000067");
				for (int j = 0; j < m_Icon.Length; j++)
				{
					m_Icon[j].SetActive(true);
				}
				wenzhangIcon.gameObject.SetActive(false);
				DiamondIcon.gameObject.SetActive(true);
				zhihuiwenzhang.gameObject.SetActive(false);
				ZuanShiLabel.gameObject.SetActive(true);
				m_SoulShardObj.SetActive(false);
				m_DecomposeButton.SetActive(false);
				MoneyIcon.spriteName = UIGlobal.MoneyType(ShopCostItemType.CaiLiao);
				MoneyIcon.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				ClientDefine.S_Item itemData2 = itemDataFromTable(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmEnchantDebris);
				JinBiLabel.text = ((itemData2 != null) ? itemData2.m_num.ToString() : "0");
				break;
			case 3:
				TitleLabel.text = Global.GetErrorString("3000068");
				for (int j = 0; j < m_Icon.Length; j++)
				{
					m_Icon[j].SetActive(true);
				}
				DiamondIcon.gameObject.SetActive(true);
				wenzhangIcon.gameObject.SetActive(false);
				zhihuiwenzhang.gameObject.SetActive(false);
				ZuanShiLabel.gameObject.SetActive(true);
				m_SoulShardObj.SetActive(false);
				m_DecomposeButton.SetActive(false);
				MoneyIcon.spriteName = UIGlobal.MoneyType(ShopCostItemType.RedDiamond);
				MoneyIcon.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				// Shop 3 shows how many of the DiamondSurrenal item the player holds, looked up by
				// table ID. The other shops use the linear itemDataFromTable search, and a missing
				// item shows as "0".
				ClientDefine.S_Item surrenalItem = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DiamondSurrenal);
				JinBiLabel.text = ((surrenalItem != null) ? surrenalItem.m_num.ToString() : "0");
				break;
			case 4:
				// The soul-shard shop hides the m_Icon currencies and shows the shard count and
				// decompose button instead.
				TitleLabel.text = Global.GetErrorString("28510");
				for (int j = 0; j < m_Icon.Length; j++)
				{
					m_Icon[j].SetActive(false);
				}
				DiamondIcon.gameObject.SetActive(true);
				zhihuiwenzhang.gameObject.SetActive(false);
				wenzhangIcon.gameObject.SetActive(false);
				m_SoulShardObj.SetActive(true);
				m_SoulShardObj.transform.FindChild("Sprite").gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				m_DecomposeButton.SetActive(true);
				ClientDefine.S_Item Itemdata = itemDataFromTable(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_SoulShardItemID);
				if (Itemdata != null)
				{
					m_SoulShardnum.text = Itemdata.m_num.ToString();
				}
				else
				{
					m_SoulShardnum.text = "0";
				}
				break;
			// The trial shop shows two medal balances (JinBiLabel and zhihuiwenzhang) and hides
			// the diamond icon and label.
			case 5:
				TitleLabel.text = Global.GetErrorString("28551");
				for (int j = 0; j < m_Icon.Length; j++)
				{
					m_Icon[j].SetActive(true);
				}
				m_SoulShardObj.SetActive(false);
				m_DecomposeButton.SetActive(false);
				ZuanShiLabel.gameObject.SetActive(false);
				zhihuiwenzhang.gameObject.SetActive(true);
				MoneyIcon.spriteName = UIGlobal.MoneyType(ShopCostItemType.YongQiWenZhang);
				wenzhangIcon.gameObject.SetActive(true);
				DiamondIcon.gameObject.SetActive(false);
				MoneyIcon.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				wenzhangIcon.spriteName = UIGlobal.MoneyType(ShopCostItemType.ZhiHuiWenZhang);
				ClientDefine.S_Item Itemdata2 = itemDataFromTable(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_PowerCoinItemID);
				if (Itemdata2 != null)
				{
					JinBiLabel.text = Itemdata2.m_num.ToString();
				}
				else
				{
					JinBiLabel.text = "0";
				}
				ClientDefine.S_Item Itemdata3 = itemDataFromTable(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_AbsorbedCoinItemID);
				if (Itemdata3 != null)
				{
					zhihuiwenzhang.text = Itemdata3.m_num.ToString();
				}
				else
				{
					zhihuiwenzhang.text = "0";
				}
				break;
		}
		ZuanShiLabel.text = playerData.m_Diamond.ToString();
		float fSale = 0f;
		// If the player holds a refresh item, the cost shows as 1 with the hourglass sprite.
		// Otherwise the price is taken from ZuanShiList. If neither applies, the label and sprites
		// keep their previous values.
		int RefreshshopItemNum = ClientDataManager.CurrNewPlayerData.GetItemNum(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshShopItemID);
		if (RefreshshopItemNum > 0)
		{
			if (RefreshNeedZuanShiNum != null)
			{
				RefreshNeedZuanShiNum.text = "1";
			}
			if (m_RefreshBackground != null)
			{
				m_RefreshBackground.spriteName = "HourglassRefresh";
			}
			if (RefreshButton != null)
			{
				UIButton hourglassButton = RefreshButton.GetComponent<UIButton>();
				if (hourglassButton != null)
				{
					hourglassButton.normalSprite = "HourglassRefresh";
					hourglassButton.pressedSprite = "HourglassRefresh";
				}
			}
		}
		else if (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ZuanShiList.Count > 0)
		{
			float iRefreshPrice = 0f;
			bool bCanSale = false;
			// Finds the first trigger of type 10 in the player's activities, searching at most
			// m_nActivityNum activities and never more than MJLM_PLAYER_ACTIVITY_MAXNUM. Its
			// m_fTriggerValue1 becomes the price multiplier.
			for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum && i < ClientDefine.MJLM_PLAYER_ACTIVITY_MAXNUM; i++)
			{
				if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData != null && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData.Count > 0)
				{
					for (int k = 0; k < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData.Count; k++)
					{
						if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData[k].m_nTriggerType == 10)
						{
							fSale = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData[k].m_fTriggerValue1;
							bCanSale = true;
							break;
						}
					}
					if (bCanSale)
					{
						break;
					}
				}
			}
			// The price tier is the shop's refresh count, capped at index 10, so ZuanShiList needs
			// 11 entries once that count reaches 10. Example: count 3 uses entry 3, and count 15
			// uses entry 10. With a multiplier of 0.75 and a price of 50, the result is 37.5,
			// floored to "37".
			if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_RefreshNum < 11)
			{
				iRefreshPrice = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ZuanShiList[ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_RefreshNum].m_NeedMoney;
			}
			else
			{
				iRefreshPrice = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ZuanShiList[10].m_NeedMoney;
			}
			if (bCanSale)
			{
				iRefreshPrice *= fSale;
			}
			if (RefreshNeedZuanShiNum != null)
			{
				RefreshNeedZuanShiNum.text = Mathf.FloorToInt(iRefreshPrice).ToString();
			}
			if (m_RefreshBackground != null)
			{
				m_RefreshBackground.spriteName = "RefreshBtn";
			}
			if (RefreshButton != null)
			{
				UIButton refreshBtn = RefreshButton.GetComponent<UIButton>();
				if (refreshBtn != null)
				{
					refreshBtn.normalSprite = "RefreshBtn";
					refreshBtn.pressedSprite = "RefreshBtn";
				}
			}
		}
		// Object.Destroy takes effect at the end of the frame, so childCount stays fixed during
		// this loop and every old child is reached. The loops assume exactly eight top anchors.
		for (int l = 0; l < 8; l++)
		{
			for (int m = 0; m < m_Toptransform[l].transform.childCount; m++)
			{
				GameObject child = m_Toptransform[l].transform.GetChild(m).gameObject;
				if (child != null)
				{
					UnityEngine.Object.Destroy(child);
				}
			}
		}
		GameObject prefab = (GameObject)Resources.Load("UI/UIRoot/SecretShop/SecretShopItem");
		for (int n = 0; n < 8; n++)
		{
			UIItem uiItem = new UIItem();
			uiItem.item = NGUITools.AddChild(m_Toptransform[n], prefab);
			// The slot index is stored as the object name so that OnClickItem can parse it back.
			// If the shop list is empty, the prefabs stay blank; if it is not empty, it must hold
			// at least eight items.
			uiItem.item.name = n.ToString();
			if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem.Count > 0)
			{
				ItemData itemData3 = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nItemID);
				if (itemData3 != null)
				{
					uiItem.item.transform.FindChild("Item/BackColor").GetComponent<UISprite>().spriteName = UIGlobal.BGNameFromQuality(itemData3.m_Quality);
					ABLoader.setItemIcon(uiItem.item.transform.FindChild("Item/Texture").GetComponent<UITexture>(), itemData3.m_Icon);
					uiItem.item.transform.FindChild("Item/FrameColor").GetComponent<UISprite>().spriteName = MailCell.frameNameFromQuality(itemData3.m_Quality, itemData3.m_ClassValue1, itemData3.m_Type);
					uiItem.item.transform.FindChild("GoodsNameLabel").GetComponent<UILabel>().text = Global.GetString(itemData3.m_Name) + "*" + ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nNum.ToString();
					uiItem.item.transform.FindChild("GoodsNameLabel").GetComponent<UILabel>().color = Global.colorOfQuality(itemData3.m_Quality);
					// Held RedDiamond items reduce the displayed price of a shop 3 item. Example:
					// price 100 with 30 held shows 70; with 120 held it shows 0; with none held it
					// shows 100.
					if (m_ShopType == 3)
					{
						ClientDefine.S_Item sItem = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DiamondSurrenal);
						int price = ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nPrice;
						if (sItem != null)
						{
							if (sItem.m_num >= price)
							{
								price = 0;
							}
							else if (sItem.m_num > 0)
							{
								price -= sItem.m_num;
							}
							uiItem.item.transform.FindChild("Num").GetComponent<UILabel>().text = price.ToString();
						}
						else
						{
							uiItem.item.transform.FindChild("Num").GetComponent<UILabel>().text = price.ToString();
						}
					}
					else
					{
						uiItem.item.transform.FindChild("Num").GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nPrice.ToString();
					}
					uiItem.m_ItemNum = uiItem.item.transform.FindChild("Item/ItemNum").GetComponent<UISprite>().gameObject;
					uiItem.m_CurrentNum = uiItem.item.transform.FindChild("Item/ItemNum/CurrentNum").GetComponent<UILabel>();
					uiItem.m_Need = uiItem.item.transform.FindChild("Item/ItemNum/Need").GetComponent<UILabel>();
					UIGlobal.DropItemNum(itemData3, uiItem.m_ItemNum, uiItem.m_CurrentNum, uiItem.m_Need);
					// A price cut of 10 or more means no discount, so the badge is hidden.
					if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nPriceCut >= 10)
					{
						uiItem.item.transform.FindChild("zhejiao").gameObject.SetActive(false);
						uiItem.item.transform.FindChild("ZheKouLabel").gameObject.SetActive(false);
					}
					else
					{
						uiItem.item.transform.FindChild("zhejiao").gameObject.SetActive(true);
						uiItem.item.transform.FindChild("ZheKouLabel").gameObject.SetActive(true);
						// Chinese shows the cut value with the suffix, for example 8. Other
						// languages show the amount saved: (10 − 8) × 10 = 20%.
						if (Global.CurrLanguage == Global.Language.SimplifiedChinese || Global.CurrLanguage == Global.Language.ChineseTraditional)
						{
							uiItem.item.transform.FindChild("ZheKouLabel").GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nPriceCut + Global.GetErrorString("28122");
						}
						else
						{
							uiItem.item.transform.FindChild("ZheKouLabel").GetComponent<UILabel>().text = (10 - ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nPriceCut) * 10 + "%" + Global.GetErrorString("28122");
						}
					}
					uiItem.item.transform.FindChild("Coin").GetComponent<UISprite>().spriteName = UIGlobal.MoneyType((ShopCostItemType)ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nMoneyType);
					if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nMoneyType == 4)
					{
						uiItem.item.transform.FindChild("Coin").localScale = new Vector3(1.2f, 1.2f, 1f);
					}
					else
					{
						uiItem.item.transform.FindChild("Coin").localScale = new Vector3(1f, 1f, 1f);
					}
					// Buy type 0 means the item can be bought, so the press handler is attached.
					// Any other value shows the mask and the bought label, greys out the button
					// and attaches no handler.
					if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[n].m_nBuyType == 0)
					{
						uiItem.item.transform.FindChild("MengBan").GetComponent<UISprite>().gameObject.SetActive(false);
						uiItem.item.transform.FindChild("BuyLabel").GetComponent<UILabel>().text = Global.GetErrorString("3000044");
						uiItem.item.transform.FindChild("BuyLabel").gameObject.SetActive(false);
						UIEventListener itemListener = UIEventListener.Get(uiItem.item);
						itemListener.onPress = OnClickItem;
					}
					else
					{
						uiItem.item.transform.FindChild("MengBan").GetComponent<UISprite>().gameObject.SetActive(true);
						uiItem.item.transform.FindChild("BuyLabel").GetComponent<UILabel>().text = Global.GetErrorString("3000044");
						uiItem.item.transform.FindChild("BuyLabel").gameObject.SetActive(true);
						uiItem.item.transform.GetComponent<UIButton>().enabled = false;
						uiItem.item.transform.GetComponent<UIButton>().disabledColor = Color.grey;
					}
				}
			}
		}
		// Ends the coroutine after one more frame; UpdateRefreshUseInfo resumes after that.
		yield return 0;
	}

	/// <summary>
	/// Scans every item-type map in the player's bag and returns the first item with this table ID,
	/// or null if there is none. Callers show "0" for null.
	/// </summary>
	public ClientDefine.S_Item itemDataFromTable(int ItemData)
	{
		foreach (KeyValuePair<int, ClientDefine.S_ItemsType> item in ClientDataManager.CurrNewPlayerData.m_sItemMap)
		{
			foreach (KeyValuePair<int, ClientDefine.S_Item> item2 in item.Value.m_itemMapType)
			{
				if (item2.Value.m_tableID == ItemData)
				{
					return item2.Value;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Disables the refresh button before sending the refresh packet, so that only one request is
	/// in flight. Rebuilding the slots and turning the button back on are left to RefreshUI or
	/// EnableRefreshCollider.
	/// </summary>
	private void RefreshShopUI(GameObject button)
	{
		if (m_RefreshCollider != null)
		{
			m_RefreshCollider.enabled = false;
		}
		CXMjlmRefreshShopInfo refreshRequest = new CXMjlmRefreshShopInfo();
		refreshRequest.m_ShopType = m_ShopType;
		refreshRequest.SetHeaderData();
		ClientDataManager.SendGamePacket(refreshRequest);
	}

	/// <summary>
	/// Uses the same inactive-deferral pattern as RefreshUI. It restarts the chain and hook swing
	/// and sends each slot from its stored top position to its middle anchor. The first-entry flag
	/// is cleared on the first pass, so on a first entry only slot 0 plays without
	/// ResetToBeginning.
	/// </summary>
	public void PlayTopToMiddleTweenPosition()
	{
		bool expectedActive = true;
		bool isActive = gameObject.activeInHierarchy && gameObject.activeSelf == expectedActive;
		if (isActive)
		{
			if (IsInvoking("PlayTopToMiddleTweenPosition"))
			{
				CancelInvoke("PlayTopToMiddleTweenPosition");
			}
			TweenRotation chainTween = m_Chain.GetComponent<TweenRotation>();
			chainTween.ResetToBeginning();
			chainTween.enabled = true;
			chainTween.PlayForward();
			TweenRotation hookTween = m_Hook.GetComponent<TweenRotation>();
			hookTween.ResetToBeginning();
			hookTween.enabled = true;
			hookTween.PlayForward();
			for (int i = 0; i < m_Toptransform.Count; i++)
			{
				TweenPosition moveTween = m_MoveItem[i].gameObject.GetComponent<TweenPosition>();
				moveTween.enabled = true;
				moveTween.from = m_Position[i].TopPosition;
				moveTween.to = m_MiddleTransform[i].transform.localPosition;
				if (b_firstEnterUI)
				{
					b_firstEnterUI = false;
				}
				else
				{
					moveTween.ResetToBeginning();
				}
				moveTween.PlayForward();
			}
		}
		else
		{
			if (!IsInvoking("PlayTopToMiddleTweenPosition"))
			{
				Invoke("PlayTopToMiddleTweenPosition", 0.0001f);
			}
		}
	}

	/// <summary>
	/// Rebuilds the carousel from the unlock checks. The key order gives the browsing order:
	/// general (0), super (3), arena (1), soul (4), trial (5). A shop that is still locked leaves a
	/// gap, which PopNext and PopPre skip.
	/// </summary>
	private void CheckShopState()
	{
		m_ShopsOpened.Clear();
		if (Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenPass))
		{
			m_ShopsOpened.Add(0, 0);
		}
		if (Global.LevelAndVipNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmSuperShopTeamLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmSuperShopVipLevel))
		{
			m_ShopsOpened.Add(1, 3);
		}
		if (Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenPass))
		{
			m_ShopsOpened.Add(2, 1);
		}
		if (Global.LevelPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_HeroDebrisLevel))
		{
			m_ShopsOpened.Add(3, 4);
		}
		if (Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialPass))
		{
			m_ShopsOpened.Add(4, 5);
		}
	}

	/// <summary>
	/// Staggers each slot by 0.05 s. Example: slot 0 starts at 0 s and slot 7 at 0.35 s. The last
	/// slot's finish re-enables the arrows that isNext or isPre disabled.
	/// </summary>
	public void PlayLeftToShow()
	{
		float delay = 0f;
		for (int i = 0; i < m_LeftTransform.Count; i++)
		{
			TweenPosition moveTween = m_MoveItem[i].gameObject.GetComponent<TweenPosition>();
			moveTween.delay = delay;
			delay += 0.05f;
			moveTween.enabled = true;
			moveTween.from = m_LeftTransform[i].transform.localPosition;
			moveTween.to = m_MiddleTransform[i].transform.localPosition;
			moveTween.ResetToBeginning();
			moveTween.PlayForward();
			if (i == m_LeftTransform.Count - 1)
			{
				EventDelegate.Add(moveTween.onFinished, ResetBtnsBoxcolliders);
			}
		}
		m_WaitTime = 0.6f;
	}

	/// <summary>
	/// Walks the slots in reverse order, so slot Count−1 has a delay of 0 and slot 0 starts last.
	/// The finish callback is attached to the tween at index Count−1.
	/// </summary>
	public void PlayRightToShow()
	{
		float delay = 0f;
		for (int i = m_RightTransform.Count - 1; i >= 0; i--)
		{
			TweenPosition moveTween = m_MoveItem[i].gameObject.GetComponent<TweenPosition>();
			moveTween.delay = delay;
			delay += 0.05f;
			moveTween.enabled = true;
			moveTween.from = m_RightTransform[i].transform.localPosition;
			moveTween.to = m_MiddleTransform[i].transform.localPosition;
			moveTween.ResetToBeginning();
			moveTween.PlayForward();
			if (i == m_RightTransform.Count - 1)
			{
				EventDelegate.Add(moveTween.onFinished, ResetBtnsBoxcolliders);
			}
		}
		m_WaitTime = 0.6f;
	}

	/// <summary>
	/// Moves each slot from its middle anchor to its right anchor, staggered by 0.05 s in index
	/// order.
	/// </summary>
	public void PlayLeftToHide()
	{
		float delay = 0f;
		for (int i = 0; i < m_RightTransform.Count; i++)
		{
			TweenPosition moveTween = m_MoveItem[i].gameObject.GetComponent<TweenPosition>();
			moveTween.delay = delay;
			delay += 0.05f;
			moveTween.enabled = true;
			moveTween.from = m_MiddleTransform[i].transform.localPosition;
			moveTween.to = m_RightTransform[i].transform.localPosition;
			moveTween.ResetToBeginning();
			moveTween.PlayForward();
		}
		m_WaitTime = 0.6f;
	}

	/// <summary>
	/// Moves each slot from its middle anchor to its left anchor, starting from the highest index.
	/// </summary>
	public void PlayRightToHide()
	{
		float delay = 0f;
		for (int i = m_LeftTransform.Count - 1; i >= 0; i--)
		{
			TweenPosition moveTween = m_MoveItem[i].gameObject.GetComponent<TweenPosition>();
			moveTween.delay = delay;
			delay += 0.05f;
			moveTween.enabled = true;
			moveTween.from = m_MiddleTransform[i].transform.localPosition;
			moveTween.to = m_LeftTransform[i].transform.localPosition;
			moveTween.ResetToBeginning();
			moveTween.PlayForward();
		}
		m_WaitTime = 0.6f;
	}

	/// <summary>
	/// Drops the goods from the middle to the bottom anchors with a wider 0.1 s stagger: slot 7
	/// starts 0.7 s after slot 0.
	/// </summary>
	public void PlayMiddleToBottomTweenPosition()
	{
		float delay = 0f;
		for (int i = 0; i < m_Toptransform.Count; i++)
		{
			TweenPosition moveTween = m_MoveItem[i].gameObject.GetComponent<TweenPosition>();
			moveTween.delay = delay;
			delay += 0.1f;
			moveTween.enabled = true;
			moveTween.from = m_MiddleTransform[i].transform.localPosition;
			moveTween.to = m_BottomTransform[i].transform.localPosition;
			moveTween.ResetToBeginning();
			moveTween.PlayForward();
		}
		m_WaitTime = 0.6f;
	}

	private void ResetBtnsBoxcolliders()
	{
		if (m_PreObj != null)
		{
			m_PreObj.transform.GetComponent<BoxCollider>().enabled = true;
		}
		if (m_NextObj != null)
		{
			m_NextObj.transform.GetComponent<BoxCollider>().enabled = true;
		}
	}

	private void CloseBtnsBoxcolliders()
	{
		if (m_PreObj != null)
		{
			m_PreObj.transform.GetComponent<BoxCollider>().enabled = false;
		}
		if (m_NextObj != null)
		{
			m_NextObj.transform.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Runs once the drop countdown ends. StartCoroutine runs UpdateUI up to its first yield at
	/// once, so while the panel is active the slots are rebuilt before the top anchors are snapped
	/// back and the drop tween starts.
	/// </summary>
	private void PlayAnimationWaitingTime()
	{
		RefreshUI();
		b_CanReduceTime = false;
		m_WaitTime = 0.6f;
		for (int i = 0; i < m_Toptransform.Count; i++)
		{
			m_Toptransform[i].transform.localPosition = m_Position[i].TopPosition;
		}
		PlayTopToMiddleTweenPosition();
	}

	/// <summary>
	/// Same as the drop version, but it snaps the top anchors to the chosen side and clears only
	/// that side's flag before sliding the goods in.
	/// </summary>
	private void PlayAnimationWaitingTime2(bool isLeft)
	{
		RefreshUI();
		m_WaitTime = 0.6f;
		if (isLeft)
		{
			for (int i = 0; i < m_Toptransform.Count; i++)
			{
				m_Toptransform[i].transform.localPosition = m_LeftTransform[i].transform.localPosition;
			}
			m_bCanReduceTimeLeft = false;
			PlayLeftToShow();
		}
		else
		{
			for (int j = 0; j < m_Toptransform.Count; j++)
			{
				m_Toptransform[j].transform.localPosition = m_RightTransform[j].transform.localPosition;
			}
			m_bCanReduceTimeRight = false;
			PlayRightToShow();
		}
	}

	/// <summary>
	/// Backdrop click: plays the popup scale tween in reverse and hides the backdrop. Unlike Close,
	/// it leaves m_IsCanShowBuy unchanged.
	/// </summary>
	private void BackClose(GameObject buyItem)
	{
		TweenScale scaleTween = BuyScale.GetComponent<TweenScale>();
		scaleTween.enabled = true;
		scaleTween.PlayReverse();
		BlackBack.SetActive(false);
	}

	public void Close()
	{
		m_IsCanShowBuy = true;
		TweenScale scaleTween = BuyScale.GetComponent<TweenScale>();
		scaleTween.enabled = true;
		scaleTween.PlayReverse();
		BlackBack.SetActive(false);
	}

	/// <summary>
	/// Press-down records the slot and starts the 0.5 s tooltip timer. On release, a Sleep still
	/// set means the release came within 0.5 s: the timer is stopped and the buy popup opens for
	/// that slot. After a longer hold, SleepTime has already cleared Sleep, so the release only
	/// closes the tooltip.
	/// </summary>
	private void OnClickItem(GameObject button, bool IsOver)
	{
		if (IsOver)
		{
			Debug.Log(button.name);
			// The name comes from UpdateUI, which sets it to the slot index, so it parses to a
			// value from 0 to 7.
			int index = int.Parse(button.name);
			m_CurrentIndex = index;
			ItemData itemData = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[m_CurrentIndex].m_nItemID);
			Sleep = true;
			ietor = SleepTime(button, itemData);
			StartCoroutine(ietor);
			return;
		}
		ItemToolTips.Active.Close();
		if (Sleep)
		{
			if (ietor != null)
			{
				StopCoroutine(ietor);
				ietor = null;
			}
			BlackBack.SetActive(true);
			TweenPosition buyTween = BuyItem.gameObject.GetComponent<TweenPosition>();
			buyTween.enabled = true;
			buyTween.PlayForward();
			BuyScale.gameObject.SetActive(true);
			TweenScale scaleTween = BuyScale.GetComponent<TweenScale>();
			scaleTween.enabled = true;
			scaleTween.PlayForward();
			RefreshSingleItemClick(m_CurrentIndex);
		}
	}

	/// <summary>
	/// Shows the tooltip only if the press is still held after 0.5 s. Clearing Sleep turns the
	/// later release into a plain tooltip close.
	/// </summary>
	private IEnumerator SleepTime(GameObject btn, ItemData m_item)
	{
		yield return new WaitForSeconds(0.5f);
		if (Sleep)
		{
			Sleep = false;
			ItemToolTips.Active.ShowTips(btn, m_item);
		}
		if (ietor != null)
		{
			ietor = null;
		}
	}

	/// <summary>
	/// Fills the buy popup for one slot. Outside shop 3, it shows a single cost in the item's own
	/// currency.
	/// </summary>
	private void RefreshSingleItemClick(int Index)
	{
		if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem.Count > 0)
		{
			ItemData itemData = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[Index].m_nItemID);
			if (itemData != null)
			{
				BackColor.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
				ColorFrame.spriteName = MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
				ABLoader.setItemIcon(icon, itemData.m_Icon);
				NameLabel.text = Global.GetString(itemData.m_Name) + "*" + ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[Index].m_nNum.ToString();
				NameLabel.color = Global.colorOfQuality(itemData.m_Quality);
				// Shop 3 picks a cost layout from the RedDiamond items held. If the holding covers
				// the price, the item is paid entirely in RedDiamond. A partial holding gives a
				// split cost, for example price 100 with 30 held shows 70 diamonds plus 30
				// RedDiamond. With none held, the cost is all diamonds.
				if (m_ShopType == 3)
				{
					ClientDefine.S_Item sItem = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DiamondSurrenal);
					int price = ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[Index].m_nPrice;
					if (sItem != null)
					{
						if (sItem.m_num >= price)
						{
							m_NeedOneItem.gameObject.SetActive(true);
							m_NeedTwoItem.gameObject.SetActive(false);
							m_NeedOneItem.GetComponent<UISprite>().spriteName = UIGlobal.MoneyType(ShopCostItemType.RedDiamond);
							m_NeedOneItemNum.text = price.ToString();
						}
						else if (sItem.m_num > 0)
						{
							m_NeedOneItem.gameObject.SetActive(false);
							m_NeedTwoItem.gameObject.SetActive(true);
							m_NeedMoney.spriteName = UIGlobal.MoneyType(ShopCostItemType.Diamond);
							m_NeedMoneyNum.text = (price - sItem.m_num).ToString();
							m_Item.spriteName = UIGlobal.MoneyType(ShopCostItemType.RedDiamond);
							m_ItemNum.text = sItem.m_num.ToString();
						}
						else
						{
							m_NeedOneItem.gameObject.SetActive(true);
							m_NeedTwoItem.gameObject.SetActive(false);
							m_NeedOneItem.GetComponent<UISprite>().spriteName = UIGlobal.MoneyType(ShopCostItemType.Diamond);
							m_NeedOneItemNum.text = price.ToString();
						}
					}
					else
					{
						m_NeedOneItem.gameObject.SetActive(true);
						m_NeedTwoItem.gameObject.SetActive(false);
						m_NeedOneItemNum.text = ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[Index].m_nPrice.ToString();
						m_NeedOneItem.GetComponent<UISprite>().spriteName = UIGlobal.MoneyType(ShopCostItemType.Diamond);
					}
				}
				else
				{
					m_NeedOneItem.gameObject.SetActive(true);
					m_NeedTwoItem.gameObject.SetActive(false);
					m_NeedOneItemNum.text = ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[Index].m_nPrice.ToString();
					m_NeedOneItem.GetComponent<UISprite>().spriteName = UIGlobal.MoneyType((ShopCostItemType)ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[Index].m_nMoneyType);
				}
			}
		}
	}

	/// <summary>
	/// Sends the purchase for slot m_CurrentIndex, with the item's table ID and the slot index in
	/// Num.
	/// </summary>
	private void SendBuyMessageClick(GameObject BuyMessage)
	{
		CXMjlmShopBuy buyRequest = new CXMjlmShopBuy();
		buyRequest.m_ShopType = m_ShopType;
		buyRequest.m_ItemTableID = ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[m_ShopType].m_ShopItem[m_CurrentIndex].m_nItemTableID;
		buyRequest.Num = m_CurrentIndex;
		buyRequest.SetHeaderData();
		ClientDataManager.SendGamePacket(buyRequest);
	}

	/// <summary>
	/// Shows the bag object when the main city scene exists, then refreshes the decompose view
	/// through AllRoleDecompose.Active.
	/// </summary>
	private void OpenDecomposeAtlas(GameObject obj)
	{
		if (MainCityScene.Active != null)
		{
			MainCityScene.Active.setBagObjActive(true);
		}
		AllRoleDecompose.Active.RefreshUI();
	}

	/// <summary>
	/// Lets other code turn the refresh button back on outside the RefreshUI path.
	/// </summary>
	public void EnableRefreshCollider()
	{
		if (m_RefreshCollider != null)
		{
			m_RefreshCollider.enabled = true;
		}
	}
}
