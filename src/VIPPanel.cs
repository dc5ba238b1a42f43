/*
 * Runs the charge screen as a single lazily created instance with two views. SwitchPanels toggles
 * between the merchandise list and the per-level VIP reward info, and a separate first-charge view
 * sits alongside them. Static entry points open it: ShowPanel or ShowFirstChargePanel. Static
 * callbacks update it after server replies: RewardClaimSuccess and rewardClaimed. Merchandise
 * cells, description labels and reward icons are kept in pools that are refilled on each redraw. A
 * payment-method chooser turns a picked option into an order request. VipInfo holds the static
 * level table, experience and level that the panel reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FenriVio;

public class VIPPanel : MonoBehaviour
{
    /// <summary>
    /// Number of first-charge reward slots; the reward ID array, the count array and ItemIcons are
    /// all indexed 0 to 4, so each needs at least five entries.
    /// </summary>
    private const int FIRST_CHARGE_REWARD_COUNT = 5;
    public GameObject VipInfoPanel;
    public GameObject MerchandisePanel;
    public GameObject ChargePanel;
    public GameObject FirstChargePanel;
    public GameObject touchBlocker;
    
    public UILabel m_VIPPanelSwitchLabel;
    public UILabel m_MerchandisePanelSwitchLabel;
    public UILabel m_ClaimButtonLabel;
    public UILabel m_BottomHintLabel;
    public UILabel m_TitleLabel;
    public UILabel m_BuyCommodity;
    public UILabel m_title;
    public UILabel m_Details;
    public UILabel m_payType;
    public UILabel m_Hint;
    /// <summary>
    /// Set by ShowPanel from the saved preference. While true, the first SwitchPanels call stores
    /// the preference and clears the red points. It is static, so it outlives a hidden panel.
    /// </summary>
    private static bool isFistOpened = false;


    public UISprite m_RedPoint;

    public UILabel PromotionFirstLineLabel;
    public UILabel PromotionSecondLineLabel;
    public ItemIcon[] ItemIcons = new ItemIcon[FIRST_CHARGE_REWARD_COUNT];
    public UIButton ClaimFirstChargeRewardButton;
    public UILabel ClaimButtonTitle;

    /// <summary>
    /// The one panel object, created by ShowPanel on first use and reactivated afterwards.
    /// </summary>
    public static VIPPanel Instance;

	/// <summary>
	/// Tells SwitchPanels which view is on screen; it is flipped after each switch.
	/// </summary>
	public bool showingMerchandisePanel = true;

	/// <summary>
	/// 支付方式选择界面的物体
	/// </summary>
	public GameObject chooseObj;
	/// <summary>
	/// 黑色背景，点击后关闭
	/// </summary>
	public GameObject chooseBG;
	/// <summary>
	/// 支付宝gameobj
	/// </summary>
	public GameObject chooseAlipay;
	/// <summary>
	/// 微信支付gameobj
	/// </summary>
	public GameObject chooseWxpay;
	/// <summary>
	/// 支付宝文字
	/// </summary>
	public UILabel chooseAlipayLabel;
	/// <summary>
	/// 微信支付文字
	/// </summary>
	public UILabel chooseWxpayLabel;

	[HideInInspector]
	public bool m_touchBlocker = false;


    /// <summary>
    /// ShowPanel activates the charge view, so it is swapped for the first-charge view afterwards
    /// and the reward slots are filled.
    /// </summary>
    public static void ShowFirstChargePanel()
    {
        ShowPanel();
        Instance.ChargePanel.SetActive(false);
        Instance.FirstChargePanel.SetActive(true);
        Instance.setPromotionElements();

        FenriVio.SDK.current.LogEvent(SDK.LogEventType.UIFirstRecharge, 1);
    }

    private void setPromotionElements()
    {
        for (int i = 0; i < FIRST_CHARGE_REWARD_COUNT; i++)
        {
            // Each slot shows the reward ID and count stored at the same index.
            ItemIcons[i].showItemOfID(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeReward[i], ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeRewardCount[i]);
            UIEventListener item_listener = UIEventListener.Get(ItemIcons[i].gameObject);
            item_listener.onPress += FirstChargePress;
        }
        PromotionFirstLineLabel.text = Global.GetErrorString("first_charge_promotion_line_1");
        PromotionSecondLineLabel.text = Global.GetErrorString("first_charge_promotion_line_2");
        // The button reads as take when the first charge is made but unclaimed, and as charge
        // otherwise.
        ClaimButtonTitle.text = Global.GetErrorString(ClientDataManager.CurrNewPlayerData.m_sPlayer.firstCharge == ClientDefine.FirstChargeStatus.Charged ? "first_charge_gift_take" : "first_charge_gift_charge");
    }

    void FirstChargePress(GameObject btn, bool IsOver)
    {
        // Slot objects are named ItemIcon plus their index, so ItemIcon3 yields 3; a name in any
        // other form makes int.Parse throw.
        int index = int.Parse(btn.name.Replace("ItemIcon", string.Empty));

        // A press shows the item tooltip and the release closes it.
        if (IsOver)
        {
            ItemData item = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeReward[index]);
            if (item != null)
            {
                ItemToolTips.Active.ShowTips(btn, item);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    /// <summary>
    /// Only the Charged status sends the claim request; any other status opens the charge panel so
    /// a first charge can be made.
    /// </summary>
    public void ClaimFirstChargeReward()
    {
        if (ClientDataManager.CurrNewPlayerData.m_sPlayer.firstCharge == ClientDefine.FirstChargeStatus.Charged)
        {
            CXFirstCharge packet = new CXFirstCharge();
            packet.SetHeaderData();
            ClientDataManager.NetManager.SendGamePacket(packet);
        }
        else
        {
            ShowPanel();
        }
    }

    /// <summary>
    /// Grants each of the five rewards and marks the first charge Taken. The claim button is then
    /// disabled, because Taken no longer equals Charged. The main menu and main city indicators are
    /// refreshed before the panel hides.
    /// </summary>
    public static void RewardClaimSuccess()
    {
        for (int i = 0; i < FIRST_CHARGE_REWARD_COUNT; i++)
        {
            GetItem.instance.get(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeReward[i], ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeRewardCount[i]);
        }
        ClientDataManager.CurrNewPlayerData.m_sPlayer.firstCharge = ClientDefine.FirstChargeStatus.Taken;
        if (Instance != null && Instance.ClaimFirstChargeRewardButton != null && Instance.ClaimFirstChargeRewardButton.gameObject.activeSelf)
        {
            Instance.ClaimFirstChargeRewardButton.isEnabled = ClientDataManager.CurrNewPlayerData.m_sPlayer.firstCharge == ClientDefine.FirstChargeStatus.Charged;
        }
        if (DownMenuItems.instance != null)
        {
            DownMenuItems.instance.checkFirstChargeButton();
        }
        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.checkFirstChargeAvailableIcon();
        }

        Instance.HidePanel();
    }

	void Start()
    {
	    m_VIPPanelSwitchLabel.text = Global.GetErrorString("28039");
	    m_MerchandisePanelSwitchLabel.text = Global.GetErrorString("28040");
	    m_ClaimButtonLabel.text = Global.GetErrorString("28041");
		m_BottomHintLabel.text = Global.GetErrorString("28200");
		m_TitleLabel.text = Global.GetErrorString("28218");
        m_title.text = Global.GetErrorString("28452");
        m_Details.text = Global.GetErrorString("28447");
        m_payType.text = Global.GetErrorString("28448");
        m_Hint.text = Global.GetErrorString("28449");
		chooseAlipayLabel.text = Global.GetErrorString("28453");
		chooseWxpayLabel.text = Global.GetErrorString("28454");
	}

    /// <summary>
    /// Requests the product list first, then builds the panel from the resource prefab far off at
    /// 2500 on each axis, or reactivates the existing one. It then resets to the merchandise view
    /// with the VIP progress header and red point.
    /// </summary>
    public static void ShowPanel()
    {
        ChargeInfo.getAllProducts();
        if (Instance == null)
        {
            GameObject chargePanelPrefab = Resources.Load<GameObject>("UI/UIRoot/UI Root Charge(2D)");
            GameObject go = Instantiate(chargePanelPrefab, Vector3.one * 2500.0f, Quaternion.identity) as GameObject;
            if (go != null)
            {
                Instance = go.GetComponent<VIPPanel>();
            }
        }
        else
        {
            Instance.gameObject.SetActive(true);
        }
        Instance.ChargePanel.SetActive(true);
        Instance.FirstChargePanel.SetActive(false);
        
        // The merchandise view shows the next-level label and the info view shows VIPLabel;
        // SwitchPanels swaps them.
        Instance.NextlevelMinusLabel.gameObject.SetActive(true);
        Instance.VIPLabel.gameObject.SetActive(false);
        Instance.ShowUserVipLevel(VipInfo.MyLevel, VipInfo.CurrentExp);
        Instance.ShowMerchandisePanel();
        Instance.showingMerchandisePanel = true;
        isFistOpened = Instance.isFirstClickVip();
        Instance.InitRedPoint(isFistOpened);
    }

	IEnumerator delayDisableBlocker()
	{
		yield return new WaitForSeconds(0.5f);
		m_touchBlocker = false;
	}

	public static void enableTouchBlocker()
	{
		if (Instance != null)
		{
			Instance.m_touchBlocker = true;
		}
	}
	public static void disableTouchBlocker()
	{
		if (Instance != null)
		{
			// The coroutine runs on Utility.CoroutineContainer rather than on the panel itself.
			Utility.CoroutineContainer.StartCoroutine(Instance.delayDisableBlocker());
		}
	}

    public static void HideActivePanel()
    {
        Instance.HidePanel();
    }

    public void HidePanel()
    {
        gameObject.SetActive(false);
    }
    
     /// <summary>
     /// PlayerPrefs.GetInt returns 0 for a missing key, so the opening counts as first until
     /// SwitchPanels stores 1 under vipopened_DX.
     /// </summary>
     bool isFirstClickVip()
    {
        int vipWindowCount = PlayerPrefs.GetInt("vipopened_DX");
        if (vipWindowCount < 1)
        {
            return true;
            
        }
        return false;
    }

    /// <summary>
    /// The red point shows while UIMainCity.Active.isAllToken() is false, so UIMainCity.Active must
    /// exist whenever m_RedPoint is set.
    /// </summary>
    public void SetRedPoint()
    {
        if (m_RedPoint != null)
        {
            if (!UIMainCity.Active.isAllToken())
            {
                m_RedPoint.enabled = true;
            }
            else
            {
              m_RedPoint.enabled = false;
            }
        }
    }

    /// <summary>
    /// A first opening always shows the red point; otherwise SetRedPoint decides.
    /// </summary>
    public void InitRedPoint(bool isFirst)
    {
        if (isFirst && m_RedPoint != null)
        {
            m_RedPoint.enabled = true;
            return;
        }
  
        SetRedPoint();
       
    }
    #region Charges
    public UILabel CurrentLeveLabel;
    public UILabel NextlevelMinusLabel;
    public UILabel VIPLabel;
    public UILabel ExpLabel;
    public UIProgressBar VipXpProgressBar;
    public UIButton ShowVIPButton;
    public UIButton ShowMerchandiseButton;


    /// <summary>
    /// Example: at level 2, with level 3 needing 500 and 300 experience earned, this shows 200
    /// remaining, 300/500 and a bar of 0.6. At the last level the experience labels are disabled
    /// and the bar is full. A negative level hides the level label.
    /// </summary>
    public void ShowUserVipLevel(int myLevel,int currentExp)
    {
        if (myLevel >= 0)
        {
            CurrentLeveLabel.enabled = true;
            CurrentLeveLabel.text = string.Format("VIP{0}", myLevel);
        }
        else
        {
            CurrentLeveLabel.enabled = false;
        }

        // VipLevels is indexed by level, so level+1 exists only while it is below Count.
        if (myLevel + 1 < VipInfo.VipLevels.Count)
        {
			int next_exp = VipInfo.VipLevels[myLevel + 1].diamondNeeded;
			NextlevelMinusLabel.text = string.Format(Global.GetErrorString("VIP_next_level_xp"), next_exp-currentExp, myLevel + 1);
			ExpLabel.text = string.Format("{0}/{1}", currentExp, next_exp);
			VipXpProgressBar.value = currentExp * 1.0f / (next_exp * 1.0f);
        }
        else
        {
            NextlevelMinusLabel.enabled = false;
            ExpLabel.enabled = false;
            VipXpProgressBar.value = 1.0f;
        }
    }

    /// <summary>
    /// After the view swap, the first switch following a first opening saves vipopened_DX. That
    /// makes later openings non-first, and it clears both this panel's and the main city's red
    /// point.
    /// </summary>
    public void SwitchPanels()
    {
        if (showingMerchandisePanel)
        {
            ShowVipInfoPanel();
            VIPLabel.gameObject.SetActive(true);
            NextlevelMinusLabel.gameObject.SetActive(false);
        }
        else
        {
            ShowMerchandisePanel();
            NextlevelMinusLabel.gameObject.SetActive(true);
            VIPLabel.gameObject.SetActive(false);
        }

        showingMerchandisePanel = !showingMerchandisePanel;

	    if (isFistOpened)
	    {
            PlayerPrefs.SetInt("vipopened_DX", 1);
	        isFistOpened = false;
            if (m_RedPoint != null)
            {
                m_RedPoint.enabled = false;
            }
            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.checkVipRedPoint(false);
            }
	    }
    }

    private void ShowVipInfoPanel()
    {
        VipInfoPanel.SetActive(true);
        MerchandisePanel.SetActive(false);
        ShowVIPButton.gameObject.SetActive(false);
        ShowMerchandiseButton.gameObject.SetActive(true);

        // The info view always starts at the player's own level, which ShowVipLevelInfo then
        // clamps.
        ShowVipLevelInfo(VipInfo.MyLevel);
    }

    private void ShowMerchandisePanel()
    {
        VipInfoPanel.SetActive(false);
        MerchandisePanel.SetActive(true);
        ShowVIPButton.gameObject.SetActive(true);
        ShowMerchandiseButton.gameObject.SetActive(false);
        ShowMerchandises();
    }

    /// <summary>
    /// Level shown in the info view; Next and Prev step it, while claimVipReward and Press read it.
    /// </summary>
    int _currentVipInfoLevel;

    public UIGrid DescriptionGrid;
    List<GameObject> descriptionStrings = new List<GameObject>();
    const int MinimumDescriptionBgHeight = 320;

    public UIGrid RewardItemGrid;
    List<ItemIcon> rewardIcons = new List<ItemIcon>();

    public UITexture descriptionsBackground;

    public void NextVipLevelInfo()
    {
        // Increments before showing; ShowVipLevelInfo clamps and stores the result, so stepping
        // past the last level stays on it.
        ShowVipLevelInfo(_currentVipInfoLevel += 1);
    }

    public void PrevVipLevelInfo()
    {
        ShowVipLevelInfo(_currentVipInfoLevel -= 1);
    }

    GameObject _dp;
    /// <summary>
    /// Loaded from Resources on first access, then cached.
    /// </summary>
    GameObject _descriptionPrefab
    {
        get
        {
            if (_dp == null)
            {
                _dp = Resources.Load<GameObject>("UI/Charge/PrivilegeLabel");
            }
            return _dp;
        }
    }

    GameObject _rip;
    GameObject _rewardItemPrefab
    {
        get
        {
            if( _rip == null)
            {
                _rip = Resources.Load<GameObject>("UI/Util/ItemIcon");
            }

            return _rip;
        }
    }


    public UILabel DisplayLevelLabel;
    public UILabel RewardLevelLabel;
    public UIButton ClaimRewardButton;
    public UIButton NextLevelButton;
    public UIButton PrevLevelButton;
    /// <summary>
    /// Clamps to 1..Count-1, so with 16 entries a target of 0 becomes 1 and 20 becomes 15. The
    /// clamped value is stored back, so Next and Prev continue from a valid level, and index 0 is
    /// never displayed.
    /// </summary>
    void ShowVipLevelInfo(int targetLevel)
    {
        const int MIN_LEVEL = 1;
        int maxLevel = VipInfo.VipLevels.Count - 1;
        int currentLevel = Mathf.Clamp(targetLevel, MIN_LEVEL, maxLevel);
        _currentVipInfoLevel = currentLevel;

        NextLevelButton.gameObject.SetActive(currentLevel < maxLevel);
        PrevLevelButton.gameObject.SetActive(currentLevel > MIN_LEVEL);

        DisplayLevelLabel.text = string.Format(Global.GetErrorString("vip_current_display_level"), currentLevel);
        RewardLevelLabel.text = string.Format(Global.GetErrorString("vip_current_reward_level"), currentLevel);
        VIPLabel.text = string.Format(Global.GetErrorString("VIP_Need_xp"), VipInfo.VipLevels[currentLevel].diamondNeeded, currentLevel);
        VipInfo.VIPLevel lv = VipInfo.VipLevels[currentLevel];
        // A taken reward disables the button and shows the taken text. A level above the player's
        // own also disables it but keeps the claim text.
        ClaimRewardButton.isEnabled = !lv.rewardTaken;
        if (!ClaimRewardButton.isEnabled)
        {
            ClaimRewardButton.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetErrorString("3000043");
        }
        else
        {
            ClaimRewardButton.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetErrorString("28041");
        }
		if (VipInfo.MyLevel < currentLevel)
		{
			ClaimRewardButton.isEnabled = false;
			ClaimRewardButton.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetErrorString("28041");
		}

        if (lv != null)
        {
            List<string> descriptions = new List<string>();
            // Zero IDs are skipped, so numbering counts only the kept descriptions.
            foreach (int id in lv.descriptionTextIDs)
            {
                if (id != 0)
                {
                    descriptions.Add(Global.GetString(id));
                }
            }

            // 40 units per line with a floor of 320: 10 lines give 400, while 5 lines give 200,
            // which is raised to 320.
            int height = 40 * descriptions.Count;
            if (height < MinimumDescriptionBgHeight)
            {
                height = MinimumDescriptionBgHeight;
            }
            descriptionsBackground.height = height;

            ShowDescriptions(descriptions);
            ShowRewardIcons(lv);

            // Grids reposition at end of frame, after the new and re-enabled children are in
            // place.
            StartCoroutine(delayedVIPPanelGridReposition());
        }
    }

    IEnumerator delayedVIPPanelGridReposition()
    {
        yield return new WaitForEndOfFrame();
        DescriptionGrid.repositionNow = true;
        RewardItemGrid.repositionNow = true;
    }

    /// <summary>
    /// Reuses pooled labels: the first loop fills or hides existing ones, and the second creates
    /// only the missing ones. Six pooled labels with 4 descriptions leave 2 hidden; with 8
    /// descriptions, 2 are created.
    /// </summary>
    void ShowDescriptions(List<string> descriptions)
    {
        int i = 0;
        int j = 1;
        for (; i < descriptionStrings.Count; i++)
        {
            if (i < descriptions.Count)
            {
                descriptionStrings[i].SetActive(true);
                descriptionStrings[i].GetComponent<UILabel>().text = string.Format("{0}. {1}", j++, descriptions[i]);
            }
            else
            {
                descriptionStrings[i].SetActive(false);
            }
        }
        for (; i < descriptions.Count; i++)
        {
            GameObject go = NGUITools.AddChild(DescriptionGrid.gameObject, _descriptionPrefab);
            if (go != null)
            {
                go.GetComponent<UILabel>().text = string.Format("{0}. {1}", j++, descriptions[i]);
                descriptionStrings.Add(go);
            }
        }
    }

    /// <summary>
    /// Pools like the descriptions, but existing icons are hidden by a zero gift ID rather than by
    /// list length. A count of 1 is passed as -1. New icons are named by index for Press.
    /// </summary>
    void ShowRewardIcons(VipInfo.VIPLevel lv)
    {
        int i = 0;
        for (; i < rewardIcons.Count; i++)
        {
            if (lv.giftIDList[i] != 0)
            {
                rewardIcons[i].gameObject.SetActive(true);
                rewardIcons[i].showItemOfID(lv.giftIDList[i], lv.giftCountList[i] == 1 ? -1 : lv.giftCountList[i]);
            }
            else
            {
                rewardIcons[i].gameObject.SetActive(false);
            }
        }
        for (; i < lv.giftIDList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(RewardItemGrid.gameObject, _rewardItemPrefab);
            if (go != null)
            {
                var item = go.GetComponent<ItemIcon>();
                item.showItemOfID(lv.giftIDList[i], lv.giftCountList[i] == 1 ? -1 : lv.giftCountList[i]);
                go.name = i.ToString();
               
                UIEventListener listener = UIEventListener.Get(go);
                listener.onPress += Press;

                rewardIcons.Add(item);
            }
        }
    }

    /// <summary>
    /// The object name is the gift index set in ShowRewardIcons, looked up in the level currently
    /// displayed.
    /// </summary>
    void Press(GameObject btn, bool IsOver)
    {
        int index = int.Parse(btn.name);
        if (IsOver)
        {
            VipInfo.VIPLevel lv = VipInfo.VipLevels[_currentVipInfoLevel];
            ItemData item = DataTables.GetItemData(lv.giftIDList[index]);
            if (item != null)
            {
                ItemToolTips.Active.ShowTips(btn, item);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    /// <summary>
    /// Sends the displayed level; its button is enabled only for an untaken level at or below the
    /// player's own.
    /// </summary>
    public void claimVipReward()
    {
        Debug.Log(string.Format("claim reward of level: {0}", _currentVipInfoLevel));

        CXGetVipReward packet = new CXGetVipReward();
        packet.targetLevel = _currentVipInfoLevel;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    /// <summary>
    /// Accepts levels 1..Count-1, grants every gift with its count, marks the level taken, and
    /// redraws that level and the red point when the panel exists.
    /// </summary>
    public static void rewardClaimed(int level)
    {
        if (level > 0 && level < VipInfo.VipLevels.Count)
        {
            VipInfo.VIPLevel lv = VipInfo.VipLevels[level];
            if (lv != null)
            {
                int reward_count = lv.giftIDList.Count;
                for (int i = 0; i < reward_count; i++)
                {
                    GetItem.instance.get(lv.giftIDList[i], lv.giftCountList[i]);
                }

                VipInfo.VipLevels[level].rewardTaken = true;
                if (Instance != null)
                {
                    Instance.ShowVipLevelInfo(level);
                    Instance.SetRedPoint();
                }

            }
        }
    }
    #endregion

    #region MerchandiseCells
    GameObject _MerchandiseCellPrefab;
    public UIGrid MerchandiseCellsGrid;

    GameObject merchandiseCellPrefab
    {
        get
        {
            if (_MerchandiseCellPrefab == null)
            {
                _MerchandiseCellPrefab = Resources.Load<GameObject>("UI/Charge/ChargeElementCell");
            }

            return _MerchandiseCellPrefab;
        }
    }

    readonly List<MerchandiseCell> cells = new List<MerchandiseCell>();

    /// <summary>
    /// Same pooling as the other lists: extra cells are hidden, missing ones are created. A new
    /// cell's index equals i because the list grows in step.
    /// </summary>
    public void ShowMerchandises()
    {
        int i = 0;
        for (; i < cells.Count; i++)
        {
            if (i < ChargeInfo.AvailableMerchandises.Count)
            {
                cells[i].gameObject.SetActive(true);
                cells[i].Content = ChargeInfo.AvailableMerchandises[i];
            }
            else
            {
                cells[i].gameObject.SetActive(false);
            }
        }
        for (; i < ChargeInfo.AvailableMerchandises.Count; i++)
        {
            GameObject go = NGUITools.AddChild(MerchandiseCellsGrid.gameObject, merchandiseCellPrefab);
            if (go != null)
            {
                cells.Add(go.GetComponent<MerchandiseCell>());
                cells[i].Content = ChargeInfo.AvailableMerchandises[i];
            }
        }

        StartCoroutine(delayedMerchandiseReposition());
    }

    IEnumerator delayedMerchandiseReposition()
    {
        yield return new WaitForEndOfFrame();
        MerchandiseCellsGrid.repositionNow = true;
    }



	ChargeInfo.Merchandise chooseProduct;

	/// <summary>
	/// Set after the first ShowChooseObj call wires the chooser; later calls only store the product
	/// and show the chooser, so the options keep the type names from that first call.
	/// </summary>
	bool isInitChoose = false;
	/// <summary>
	/// 显示可供选择的支付方式
	/// </summary>
	public void ShowChooseObj(ChargeInfo.Merchandise choosed, byte[] type_arr)
	{
		chooseProduct = choosed;
		chooseObj.SetActive(true);
		if (isInitChoose == false)
		{
			UIEventListener.Get(chooseBG).onClick = OnChooseBGClick;
			// Only the first two types are used, index 0 on the first option and 1 on the second;
			// each option's object name holds its type byte for DoPay.
			for (int i = 0; i < type_arr.Length; i++)
			{
				if (i == 0)
				{
					UIEventListener.Get (chooseAlipay).onClick = DoPay;
					chooseAlipay.name = type_arr[i].ToString();
				}
				else if(i == 1)
				{
					UIEventListener.Get(chooseWxpay).onClick = DoPay;
					chooseWxpay.name = type_arr[i].ToString();
				}
			}

			isInitChoose = true;
		}
	}

	void DoPay(GameObject button)
	{

		if (m_touchBlocker)
		{
			return;
		}
		// Parses the type back from the option name, so a name of 2 gives pay type 2.
		byte type = byte.Parse(button.name);
		Debug.Log("do pay type : " + type);


		// The order request carries the product ID and name, the SDK platform type as an int, and
		// the chosen pay type.
		CXGetOrderID packet = new CXGetOrderID();
		packet.productID = chooseProduct.ID;
		packet.platform = (int)SDK.current.type;
		packet.productName = chooseProduct.name;
		packet.payType = type;

		packet.SetHeaderData();
		ClientDataManager.SendGamePacket(packet);
	}

	/// <summary>
	/// 按下黑色背景关闭
	/// </summary>
	/// <param name="button"></param>
	void OnChooseBGClick(GameObject button)
	{
		chooseObj.SetActive(false);
	}
    #endregion
}

/// <summary>
/// Static level table and player state that VIPPanel reads; VipLevels is indexed by level number.
/// </summary>
public class VipInfo
{
    public class VIPLevel
    {
		
        public int level;
        /// <summary>
        /// Experience compared against CurrentExp when showing progress toward this level.
        /// </summary>
        public int diamondNeeded;

        public int buyStaminaLimit;             //购买体力的次数
        public int shopRefreshLimit;                //额外刷新商店的次数
        public int buyGoldLimit;            //购买金币的次数
        public int buyPVPLimit;                //购买PVP挑战次数的上限数量
        public int mineChallengeLimit;          //可添加的额外砍树挑战次数
        public int mineRefreshLimit;            //可额外刷新的砍树次数
        public int discoveryRefreshLimit;              //额外刷新星域的次数
        public int discoveryStaminaLimit;       //星域能购买的体力
        public int buyDiscoveryStaminaLimit;//冒险能购买的体力
        public int resetDungeonLimit;                 //重置副本次数的上限
        public int buyTrialLimit;               //购买挑战组队的次数
        public int buyBossFight;                //世界boss可以重置次数
        public int buyCrossFight;           //购买跨服赛场外发卡次数

        public bool rewardTaken;
        /// <summary>
        /// giftIDList and giftCountList are parallel: the count for a gift sits at the same index.
        /// </summary>
        public List<int> giftIDList = new List<int>();
        public List<int> giftCountList = new List<int>();

        public List<int> descriptionTextIDs = new List<int>();
    }

    public static List<VIPLevel> VipLevels;

    public static int CurrentExp;


    public static int MyLevel = 0;
}
