/*
 * Runs a competition window. It fills the rank, group medal, reward and coin labels from
 * ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData. It sends request packets for the
 * leaderboard, records, shop and a match, and plays a rolling animation that settles on the
 * opponents in m_matchRoles. InitWin, and MatchUpdateWin for a refresh, build either three lines
 * of cells from a prefab or a single slot, chosen by m_nPromotion. XCMatch then starts the
 * cold-time display and BeginRoll, whose per-line coroutines move each line a different number of
 * steps before the last line places the server's opponents and unlocks input. The coroutines and
 * click handlers share the flags m_isInput, m_RollOver, m_isFirst and WS, and the displayed timers
 * are read from shared player data rather than counted down here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Ranking;
using UnityEngine;

public class CrossCompetitionPanel : BasePanel
{
	/// <summary>
	/// Window state read by the final phase of RepeatAction: Closing, set by the close button,
	/// makes that phase stop before it fills cells or unlocks input.
	/// </summary>
	private enum WinState
	{
		Opening,
		Closing
	}

	/// <summary>
	/// Equal to the top VIP level checked in CanBuyOneTime, which writes 15 directly; a VIP level
	/// above it can neither buy nor be offered an upgrade.
	/// </summary>
	private const int VIPMAX = 15;

	/// <summary>
	/// Set by the first panel to run Awake; later instances leave it unchanged.
	/// </summary>
	public static CrossCompetitionPanel Instance;

	public GameObject m_RuleObj;

	public GameObject m_RankObj;

	public GameObject m_RecordObj;

	public GameObject m_ShopObj;

	public GameObject m_MatchObj;

	public GameObject m_BuyObj;

	// The lineup button, which opens the window of the attack and defence lineups (CrossAdjustFormation).
	public GameObject m_FormationObj;

	public UISprite m_MedalUI;

	public UITexture m_DiamondUI;

	public UITexture m_CoinUI;

	public UILabel m_GroupContent;

	public UILabel m_MyRankContent;

	public UILabel m_MatchingTimeContent;

	public UILabel m_ColdTimeContent;

	public UILabel m_AtkBattleContent;

	public UILabel m_CoinNumContent;

	public UILabel m_AbleCountContent;

	public UILabel m_AwardDiamondNumContent;

	public UILabel m_AwardCoinNumContent;

	public UILabel m_Title;

	public UILabel m_TodayAwardDesc;

	public UILabel m_AwardDiamondDesc;

	public UILabel m_AwardCoinDesc;

	public UILabel m_RuleDesc;

	public UILabel m_RankDesc;

	public UILabel m_RecordDesc;

	public UILabel m_TodayCountDesc;

	public UILabel m_ShopDesc;

	public UILabel m_MatchDesc;

	public UILabel m_ColdTimeDesc;

	public UILabel m_AckBattleDesc;

	public UILabel m_MatchingDesc;

	/// <summary>
	/// Resources path of the cell prefab; InitWin loads it once into m_MatchItemPrefab and
	/// InitMatchInfos instantiates it for every cell of the three-line layout.
	/// </summary>
	private static string m_pathItem = "UI/CrossCompetition/CrossMatchEnemy";

	private GameObject m_MatchItemPrefab;

	/// <summary>
	/// Set to 0 by OpenShop before the shop request is sent; read and written through SHOPTAGINDEX.
	/// </summary>
	private int m_shopTagIndex;

	public int m_LineItemsMax = 3;

	public int m_LineMax = 3;

	/// <summary>
	/// Vertical spacing of cells in a line: cell k sits at y = m_yPos - k * m_yPos, so with 250 the
	/// cells are at 250, 0 and -250 and the middle cell is on the y == 0 row that RepeatAction
	/// later looks for.
	/// </summary>
	public float m_yPos = 250f;

	public Transform m_MatchInfosRoot;

	/// <summary>
	/// Lines built by InitMatchInfos, indexed by line number; all are destroyed and rebuilt on each
	/// call.
	/// </summary>
	private List<CrossMatchLine> m_LineArray = new List<CrossMatchLine>();

	/// <summary>
	/// Set true by the last line's final phase; any RepeatAction chain that sees it stops moving
	/// its line.
	/// </summary>
	private bool m_RollOver;

	public GameObject m_Match3Obj;

	public GameObject m_Match1Obj;

	public CrossMatchItem m_MatchAloneInfo;

	public int m_UpIndex = -1;

	/// <summary>
	/// Gates OpenMatch: false from the start of a roll until the roll finishes, InitWin runs or
	/// ResetInputState is called.
	/// </summary>
	private bool m_isInput = true;

	/// <summary>
	/// Copy of the isNext argument of InitMatchInfos; BeginRoll uses it to choose the single-slot
	/// path over the three-line roll.
	/// </summary>
	private bool m_isFirst;

	private float m_refreshtime = 1.1f;

	/// <summary>
	/// Opening from InitWin until the close button is clicked.
	/// </summary>
	private WinState WS = WinState.Closing;

	public Color m_KingColor1;

	public Color m_KingColor2;

	public Color m_DiamondColor1;

	public Color m_DiamondColor2;

	public Color m_GoldColor1;

	public Color m_GoldColor2;

	public Color m_SilverColor1;

	public Color m_SilverColor2;

	public Color m_BronzeColor1;

	public Color m_BronzeColor2;

	public UILabel m_NEXTDesc;

	/// <summary>
	/// Centre cells collected by the final phases of the three lines; the last line tweens them
	/// all. Every DelayBeginRoll call clears it when its roll starts.
	/// </summary>
	private List<CrossMatchItem> recordItems = new List<CrossMatchItem>();

	public int SHOPTAGINDEX
	{
		get
		{
			return this.m_shopTagIndex;
		}
		set
		{
			this.m_shopTagIndex = value;
		}
	}

	private void Awake()
	{
		if (CrossCompetitionPanel.Instance == null)
		{
			CrossCompetitionPanel.Instance = this;
		}
	}

	/// <summary>
	/// Fills fixed label texts from Global.GetErrorString and wires the buttons. The cold-time,
	/// battle power and matching labels start hidden; the timer coroutines and ShowBattle enable
	/// them.
	/// </summary>
	private void Start()
	{
		if (this.m_CloseBtn != null)
		{
			// Added with += so handlers already on the close button are kept; the other buttons
			// below are assigned with =, which replaces any earlier handler.
			UIEventListener.Get(this.m_CloseBtn).onClick += CloseWinState;
		}
		if (this.m_Title != null)
		{
			this.m_Title.text = Global.GetErrorString("28680");
		}
		if (this.m_TodayAwardDesc != null)
		{
			this.m_TodayAwardDesc.text = Global.GetErrorString("28624");
		}
		if (this.m_AwardDiamondDesc != null)
		{
			this.m_AwardDiamondDesc.text = Global.GetErrorString("28700");
		}
		if (this.m_AwardCoinDesc != null)
		{
			this.m_AwardCoinDesc.text = Global.GetErrorString("28699");
		}
		if (this.m_RuleDesc != null)
		{
			this.m_RuleDesc.text = Global.GetErrorString("3000041");
		}
		if (this.m_RankDesc != null)
		{
			this.m_RankDesc.text = Global.GetErrorString("28342");
		}
		if (this.m_RecordDesc != null)
		{
			this.m_RecordDesc.text = Global.GetErrorString("28698");
		}
		if (this.m_TodayCountDesc != null)
		{
			this.m_TodayCountDesc.text = Global.GetErrorString("28636");
		}
		if (this.m_ShopDesc != null)
		{
			this.m_ShopDesc.text = Global.GetErrorString("28697");
		}
		if (this.m_MatchDesc != null)
		{
			this.m_MatchDesc.text = Global.GetErrorString("28696");
		}
		if (this.m_ColdTimeDesc != null)
		{
			this.m_ColdTimeDesc.enabled = false;
			this.m_ColdTimeDesc.text = Global.GetErrorString("28693");
		}
		if (this.m_AckBattleDesc != null)
		{
			this.m_AckBattleDesc.enabled = false;
			this.m_AckBattleDesc.text = Global.GetErrorString("28694");
		}
		if (this.m_MatchingDesc != null)
		{
			this.m_MatchingDesc.enabled = false;
			this.m_MatchingDesc.text = Global.GetErrorString("28674");
		}
		if (this.m_NEXTDesc != null)
		{
			this.m_NEXTDesc.text = Global.GetErrorString("28725");
		}
		if (this.m_BuyObj != null)
		{
			UIEventListener.Get(this.m_BuyObj).onClick = AddAbleCount;
		}
		if (this.m_RuleObj != null)
		{
			UIEventListener.Get(this.m_RuleObj).onClick = OpenRule;
		}
		if (this.m_RankObj != null)
		{
			UIEventListener.Get(this.m_RankObj).onClick = OpenRank;
		}
		if (this.m_RecordObj != null)
		{
			UIEventListener.Get(this.m_RecordObj).onClick = OpenRecord;
		}
		if (this.m_ShopObj != null)
		{
			UIEventListener.Get(this.m_ShopObj).onClick = OpenShop;
		}
		if (this.m_MatchObj != null)
		{
			UIEventListener.Get(this.m_MatchObj).onClick = OpenMatch;
		}
		if (this.m_FormationObj != null)
		{
			UIEventListener.Get(this.m_FormationObj).onClick = OpenFormation;
		}
	}

	private void OpenFormation(GameObject go)
	{
		CrossAdjustFormation.Active.InitWin();
	}

	/// <summary>
	/// Only changes WS: a running roll keeps moving its lines, but its final phase stops early,
	/// leaving m_isInput false until InitWin or ResetInputState.
	/// </summary>
	private void CloseWinState(GameObject go)
	{
		this.WS = WinState.Closing;
	}

	private void AddAbleCount(GameObject go)
	{
		this.BuyAvaliableTime();
	}

	private void OpenRule(GameObject go)
	{
		CrossRule.Active.InitWin();
	}

	public void ResetInputState()
	{
		this.m_isInput = true;
	}

	/// <summary>
	/// Each Quest method only builds a request packet, sets its header and sends it; the matching
	/// public Show method opens the window and is not called from this class.
	/// </summary>
	private void QuestLeaderboard()
	{
		CXMjlmCrossCompetLeaderboard cXMjlmCrossCompetLeaderboard = new CXMjlmCrossCompetLeaderboard();
		cXMjlmCrossCompetLeaderboard.SetHeaderData();
		ClientDataManager.SendGamePacket(cXMjlmCrossCompetLeaderboard);
	}

	private void OpenRank(GameObject go)
	{
		this.QuestLeaderboard();
	}

	public void ShowLeaderboard()
	{
		CrossLeaderboard.Active.InitWin();
	}

	private void QuestRecord()
	{
		CXMjlmCrossCompetBattleRecord cXMjlmCrossCompetBattleRecord = new CXMjlmCrossCompetBattleRecord();
		cXMjlmCrossCompetBattleRecord.SetHeaderData();
		ClientDataManager.SendGamePacket(cXMjlmCrossCompetBattleRecord);
	}

	private void OpenRecord(GameObject go)
	{
		this.QuestRecord();
	}

	public void ShowRecord()
	{
		CrossBattelReword.Active.InitWin();
	}

	private void OpenShop(GameObject go)
	{
		this.m_shopTagIndex = 0;
		this.QuestShop();
	}

	private void QuestShop()
	{
		CXMjlmCrossCompetShop cXMjlmCrossCompetShop = new CXMjlmCrossCompetShop();
		cXMjlmCrossCompetShop.SetHeaderData();
		ClientDataManager.SendGamePacket(cXMjlmCrossCompetShop);
	}

	public void ShowShop(int _tagIndex)
	{
		CrossShop.Active.InitWin(_tagIndex);
	}

	/// <summary>
	/// Opens the purchase prompt if the VIP limit still allows a purchase. Otherwise it suggests a
	/// VIP upgrade when a higher level exists, or shows a plain message at the top level. Does
	/// nothing when no UIPanelManager is active.
	/// </summary>
	public void BuyAvaliableTime()
	{
		if ((bool)UIPanelManager.Active)
		{
			bool bNextVip = false;
			if (CanBuyOneTime(out bNextVip))
			{
				ShowBuyPopWin();
			}
			else if (bNextVip)
			{
				MsgBox.Active.VipShow("27263", MsgBox.MsgBoxType.Vip);
			}
			else
			{
				TextLabel.Active.SetTextLabel(Global.GetErrorString("28445"));
			}
		}
	}

	/// <summary>
	/// Each call starts its own display loop on Utility.CoroutineContainer rather than on this
	/// panel; InitWin and XCMatch both call it.
	/// </summary>
	public void BeginColdTime()
	{
		Utility.CoroutineContainer.StartCoroutine(ShowColdTimer());
	}

	/// <summary>
	/// Refreshes the cold-time labels every frame while the shared m_ColdTimer is above 0.4, then
	/// hides them. The loop only reads the timer, so it ends only once m_ColdTimer is lowered
	/// outside it.
	/// </summary>
	private IEnumerator ShowColdTimer()
	{
		while (ClientDataManager.CurrNewPlayerData.m_ColdTimer > 0.4f)
		{
			refreshColdTime();
			yield return null;
		}

		if (m_ColdTimeContent != null)
		{
			m_ColdTimeContent.enabled = false;
		}
		if (m_ColdTimeDesc != null)
		{
			m_ColdTimeDesc.enabled = false;
		}
	}

	private void refreshColdTime()
	{
		if (this.m_ColdTimeContent != null)
		{
			float colT = ClientDataManager.CurrNewPlayerData.m_ColdTimer;
			this.m_ColdTimeContent.enabled = true;
			this.m_ColdTimeContent.text = Global.GetTimeSeconsString(colT);
		}
		if (this.m_ColdTimeDesc != null)
		{
			this.m_ColdTimeDesc.enabled = true;
		}
	}

	/// <summary>
	/// Shows the matching labels and refreshes the countdown every frame while m_RollTimer stays
	/// above 0.8, then hides them. BeginRoll sets m_RollTimer to 2 just before starting this loop,
	/// and the last line's final phase may hide the labels first.
	/// </summary>
	private IEnumerator ShowWaitMatchTimer()
	{
		if (m_MatchingTimeContent != null)
		{
			m_MatchingTimeContent.enabled = true;
		}
		if (m_MatchingDesc != null)
		{
			m_MatchingDesc.enabled = true;
		}
		while (ClientDataManager.CurrNewPlayerData.m_RollTimer > 0.8f)
		{
			refreshTime();
			yield return null;
		}
		if (m_MatchingTimeContent != null)
		{
			m_MatchingTimeContent.enabled = false;
		}
		if (m_MatchingDesc != null)
		{
			m_MatchingDesc.enabled = false;
		}
	}

	private void refreshTime()
	{
		if (this.m_MatchingTimeContent != null)
		{
			this.m_MatchingTimeContent.text = Global.GetTimeSeconsString(ClientDataManager.CurrNewPlayerData.m_RollTimer);
		}
	}

	/// <summary>
	/// Decides from the VIP table whether one more purchase is allowed. Above 15 nothing is allowed
	/// and no upgrade is suggested; below 15 bNextVip is true even when the purchase is allowed.
	/// Example: VIP 3 with a limit of 2 and m_nBuyTimes 2 returns false with bNextVip true, so
	/// BuyAvaliableTime shows the VIP prompt.
	/// </summary>
	private bool CanBuyOneTime(out bool bNextVip)
	{
		ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		int num = playerInfo.m_vip;
		if (num > 15)
		{
			bNextVip = false;
			return false;
		}
		bNextVip = ((num < 15) ? true : false);
		int buyCrossFight = VipInfo.VipLevels[num].buyCrossFight;
		if (buyCrossFight > ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nBuyTimes)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The message is formatted with three values: the price, the purchases made so far and the VIP
	/// level's limit.
	/// </summary>
	private void ShowBuyPopWin()
	{
		ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		int num = VipInfo.VipLevels[playerInfo.m_vip].buyCrossFight;
		MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("28439"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyCrossFightPrice, ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nBuyTimes.ToString(), num.ToString()), MsgBox.MsgBoxType.BuyCrossFight);
	}

	/// <summary>
	/// Writes the remaining fights inside a color tag, then a slash and m_nMaxFightTimes minus
	/// m_nBuyTimes. Example: max 10, fought 3, bought 2 gives a colored 7 followed by /8.
	/// </summary>
	public void RefreshAvaliableTimes()
	{
		if (this.m_AbleCountContent != null)
		{
			this.m_AbleCountContent.text = "[69FFFD]" + (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nMaxFightTimes - ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nFightTimes) + "[-]/" + (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nMaxFightTimes - ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nBuyTimes);
		}
	}

	/// <summary>
	/// A cold time above 0.01 blocks matching with a message. Otherwise the request is sent only
	/// while m_isInput is true, so clicks during a roll are ignored without any message.
	/// </summary>
	private void OpenMatch(GameObject go)
	{
		if (ClientDataManager.CurrNewPlayerData.m_ColdTimer > 0.01f)
		{
			TextLabel.Active.SetTextLabel(Global.GetErrorString("28743"));
		}
		else if (this.m_isInput)
		{
			this.QuestMatch();
		}
	}

	private void QuestMatch()
	{
		CXMjlmCrossCompetMatch cXMjlmCrossCompetMatch = new CXMjlmCrossCompetMatch();
		cXMjlmCrossCompetMatch.SetHeaderData();
		ClientDataManager.SendGamePacket(cXMjlmCrossCompetMatch);
	}

	/// <summary>
	/// Hides the battle power, restarts the cold-time display, clears m_RollOver so the
	/// RepeatAction chains can run, and begins the roll.
	/// </summary>
	public void XCMatch()
	{
		HideBattle();
		BeginColdTime();
		m_RollOver = false;
		BeginRoll();
	}

	/// <summary>
	/// The panel is deactivated first and reactivated at the end of InitBaseWinState, so OnDisable
	/// stops running line tweens. The prefab is loaded only when not already cached. Input, roll
	/// and window state are reset before the match area is rebuilt.
	/// </summary>
	public void InitWin()
	{
		base.gameObject.SetActive(false);
		m_MatchItemPrefab = (m_MatchItemPrefab ?? (Resources.Load(m_pathItem) as GameObject));
		m_isInput = true;
		m_RollOver = false;
		WS = WinState.Opening;
		BeginColdTime();
		InitBaseWinState();
	}

	/// <summary>
	/// Rank, medal and reward are shown only when both group and ranking are positive, and hidden
	/// otherwise. Group values outside 1 to 5 keep the previous group text and sprite. The method
	/// ends by updating coins and available times, rebuilding the match area with isInit true, and
	/// activating the panel.
	/// </summary>
	private void InitBaseWinState()
	{
		int nGroup = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup;
		int nRanking = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nRanking;
		if (nGroup > 0 && nRanking > 0)
		{
			if (this.m_MyRankContent != null)
			{
				this.m_MyRankContent.enabled = true;
				this.m_MyRankContent.text = string.Format(Global.GetErrorString("28695"), nRanking);
			}
			if (this.m_MedalUI != null && this.m_GroupContent != null)
			{
				this.m_MedalUI.enabled = true;
				this.m_GroupContent.enabled = true;
				switch (nGroup)
				{
				case 5:
					this.m_GroupContent.text = Global.GetErrorString("28691") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Qingtong";
					break;
				case 4:
					this.m_GroupContent.text = Global.GetErrorString("28689") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Baiyin";
					break;
				case 3:
					this.m_GroupContent.text = Global.GetErrorString("28687") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Huangjin";
					break;
				case 2:
					this.m_GroupContent.text = Global.GetErrorString("28685") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Zuanshi";
					break;
				case 1:
					this.m_GroupContent.text = Global.GetErrorString("28683") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Wangzhe";
					break;
				}
				this.m_MedalUI.MakePixelPerfect();
			}
			// Reward for this group and rank; if none is found, the reward widgets keep their
			// previous state. Each amount or icon shows only when its count or ID is positive.
			CrossFightRewardData crossFightRankdingRewardDataWithRank = DataTables.GetCrossFightRankdingRewardDataWithRank(nGroup, nRanking);
			if (crossFightRankdingRewardDataWithRank != null)
			{
				if (this.m_AwardDiamondNumContent != null)
				{
					if (crossFightRankdingRewardDataWithRank.m_Item1Num > 0)
					{
						this.m_AwardDiamondNumContent.enabled = true;
						this.m_AwardDiamondNumContent.text = crossFightRankdingRewardDataWithRank.m_Item1Num.ToString();
					}
					else
					{
						this.m_AwardDiamondNumContent.enabled = false;
					}
				}
				if (this.m_AwardCoinNumContent != null)
				{
					if (crossFightRankdingRewardDataWithRank.m_Item2Num > 0)
					{
						this.m_AwardCoinNumContent.enabled = true;
						this.m_AwardCoinNumContent.text = crossFightRankdingRewardDataWithRank.m_Item2Num.ToString();
					}
					else
					{
						this.m_AwardCoinNumContent.enabled = false;
					}
				}
				if (this.m_DiamondUI != null)
				{
					if (crossFightRankdingRewardDataWithRank.m_Item1ID > 0)
					{
						this.m_DiamondUI.enabled = true;
						ItemData itemData = DataTables.GetItemData(crossFightRankdingRewardDataWithRank.m_Item1ID);
						ABLoader.setItemIcon(this.m_DiamondUI, itemData.m_Icon);
					}
					else
					{
						this.m_DiamondUI.enabled = false;
					}
				}
				if (this.m_CoinUI != null)
				{
					if (crossFightRankdingRewardDataWithRank.m_Item2ID > 0)
					{
						this.m_CoinUI.enabled = true;
						ItemData itemData2 = DataTables.GetItemData(crossFightRankdingRewardDataWithRank.m_Item2ID);
						ABLoader.setItemIcon(this.m_CoinUI, itemData2.m_Icon);
					}
					else
					{
						this.m_CoinUI.enabled = false;
					}
				}
			}
		}
		else
		{
			if (this.m_MyRankContent != null)
			{
				this.m_MyRankContent.enabled = false;
			}
			if (this.m_AwardDiamondNumContent != null)
			{
				this.m_AwardDiamondNumContent.enabled = false;
			}
			if (this.m_AwardCoinNumContent != null)
			{
				this.m_AwardCoinNumContent.enabled = false;
			}
			if (this.m_DiamondUI != null)
			{
				this.m_DiamondUI.enabled = false;
			}
			if ((bool)this.m_CoinUI)
			{
				this.m_CoinUI.enabled = false;
			}
			if (this.m_MedalUI != null)
			{
				this.m_MedalUI.enabled = false;
			}
		}
		HowmuchCoins();
		RefreshAvaliableTimes();
		bool isNext = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPromotion > 0;
		InitMatchInfos(isNext, true);
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Same rank, medal and reward refresh as InitBaseWinState, but without the coin and
	/// available-times labels or activation. It rebuilds the match area with isInit false, so the
	/// three-line layout gets only random placeholder roles.
	/// </summary>
	public void MatchUpdateWin()
	{
		int nGroup = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup;
		int nRanking = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nRanking;
		if (nGroup > 0 && nRanking > 0)
		{
			if (this.m_MyRankContent != null)
			{
				this.m_MyRankContent.enabled = true;
				this.m_MyRankContent.text = string.Format(Global.GetErrorString("28695"), nRanking);
			}
			if (this.m_MedalUI != null && this.m_GroupContent != null)
			{
				this.m_MedalUI.enabled = true;
				this.m_GroupContent.enabled = true;
				switch (nGroup)
				{
				case 5:
					this.m_GroupContent.text = Global.GetErrorString("28691") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Qingtong";
					break;
				case 4:
					this.m_GroupContent.text = Global.GetErrorString("28689") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Baiyin";
					break;
				case 3:
					this.m_GroupContent.text = Global.GetErrorString("28687") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Huangjin";
					break;
				case 2:
					this.m_GroupContent.text = Global.GetErrorString("28685") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Zuanshi";
					break;
				case 1:
					this.m_GroupContent.text = Global.GetErrorString("28683") + Global.GetErrorString("28701");
					this.m_MedalUI.spriteName = "Wangzhe";
					break;
				}
				this.m_MedalUI.MakePixelPerfect();
			}
			CrossFightRewardData crossFightRankdingRewardDataWithRank = DataTables.GetCrossFightRankdingRewardDataWithRank(nGroup, nRanking);
			if (crossFightRankdingRewardDataWithRank != null)
			{
				if (this.m_AwardDiamondNumContent != null)
				{
					if (crossFightRankdingRewardDataWithRank.m_Item1Num > 0)
					{
						this.m_AwardDiamondNumContent.enabled = true;
						this.m_AwardDiamondNumContent.text = crossFightRankdingRewardDataWithRank.m_Item1Num.ToString();
					}
					else
					{
						this.m_AwardDiamondNumContent.enabled = false;
					}
				}
				if (this.m_AwardCoinNumContent != null)
				{
					if (crossFightRankdingRewardDataWithRank.m_Item2Num > 0)
					{
						this.m_AwardCoinNumContent.enabled = true;
						this.m_AwardCoinNumContent.text = crossFightRankdingRewardDataWithRank.m_Item2Num.ToString();
					}
					else
					{
						this.m_AwardCoinNumContent.enabled = false;
					}
				}
				if (this.m_DiamondUI != null)
				{
					if (crossFightRankdingRewardDataWithRank.m_Item1ID > 0)
					{
						this.m_DiamondUI.enabled = true;
						ItemData itemData = DataTables.GetItemData(crossFightRankdingRewardDataWithRank.m_Item1ID);
						ABLoader.setItemIcon(this.m_DiamondUI, itemData.m_Icon);
					}
					else
					{
						this.m_DiamondUI.enabled = false;
					}
				}
				if (this.m_CoinUI != null)
				{
					if (crossFightRankdingRewardDataWithRank.m_Item2ID > 0)
					{
						this.m_CoinUI.enabled = true;
						ItemData itemData2 = DataTables.GetItemData(crossFightRankdingRewardDataWithRank.m_Item2ID);
						ABLoader.setItemIcon(this.m_CoinUI, itemData2.m_Icon);
					}
					else
					{
						this.m_CoinUI.enabled = false;
					}
				}
			}
		}
		else
		{
			if (this.m_MyRankContent != null)
			{
				this.m_MyRankContent.enabled = false;
			}
			if (this.m_AwardDiamondNumContent != null)
			{
				this.m_AwardDiamondNumContent.enabled = false;
			}
			if (this.m_AwardCoinNumContent != null)
			{
				this.m_AwardCoinNumContent.enabled = false;
			}
			if (this.m_DiamondUI != null)
			{
				this.m_DiamondUI.enabled = false;
			}
			if ((bool)this.m_CoinUI)
			{
				this.m_CoinUI.enabled = false;
			}
			if (this.m_MedalUI != null)
			{
				this.m_MedalUI.enabled = false;
			}
		}
		bool isNext = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPromotion > 0;
		InitMatchInfos(isNext, false);
	}

	/// <summary>
	/// Shows the count of the item with table ID 809, or 0 when the player has none.
	/// </summary>
	public void HowmuchCoins()
	{
		int num = 0;
		ClientDefine.S_Item s_Item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID(809u);
		if (s_Item != null)
		{
			num = s_Item.m_num;
		}
		if (this.m_CoinNumContent != null)
		{
			this.m_CoinNumContent.text = num.ToString();
		}
	}

	/// <summary>
	/// Destroys and rebuilds the match area. With isNext false, m_LineMax lines are placed at x =
	/// -175, 0 and 175 for j = 0 to 2, each holding m_LineItemsMax cells. With isNext true only the
	/// single slot m_MatchAloneInfo is used. Finally the battle power shows only when m_nCount is
	/// nonzero and input is allowed.
	/// </summary>
	public void InitMatchInfos(bool isNext, bool isInit)
	{
		// Lines already destroyed compare equal to null under Unity's object comparison and are
		// skipped.
		for (int i = 0; i < m_LineArray.Count; i++)
		{
			if (m_LineArray[i] != null)
			{
				UnityEngine.Object.Destroy(m_LineArray[i].gameObject);
			}
		}
		m_LineArray.Clear();
		m_isFirst = isNext;
		if (!isNext)
		{
			if (m_Match1Obj != null)
			{
				m_Match1Obj.SetActive(false);
			}
			if (m_Match3Obj != null)
			{
				m_Match3Obj.SetActive(true);
			}
			if (this.m_MatchInfosRoot != null && m_MatchItemPrefab != null)
			{
				for (int j = 0; j < this.m_LineMax; j++)
				{
					GameObject gameObject = new GameObject();
					gameObject.name = "Line" + j.ToString("000");
					gameObject.transform.parent = this.m_MatchInfosRoot;
					gameObject.transform.localScale = Vector3.one;
					gameObject.transform.localPosition = new Vector3(-175f + (float)j * 175f, 0f, 0f);
					gameObject.transform.localRotation = Quaternion.identity;
					CrossMatchLine crossMatchLine = gameObject.AddComponent<CrossMatchLine>();
					crossMatchLine.m_LineIndex = j;
					crossMatchLine.m_Items = new CrossMatchItem[this.m_LineItemsMax];
					for (int k = 0; k < this.m_LineItemsMax; k++)
					{
						GameObject original = (GameObject)UnityEngine.Object.Instantiate(m_MatchItemPrefab);
						original.name = "Cell" + k.ToString("000");
						original.transform.parent = gameObject.transform;
						original.transform.localScale = Vector3.one;
						original.transform.localPosition = new Vector3(0f, this.m_yPos - (float)k * this.m_yPos, 0f);
						original.transform.localRotation = Quaternion.identity;
						CrossMatchItem component = original.GetComponent<CrossMatchItem>();
						component.m_PosIndex = j + 1;
						// With m_nCount 0 every cell is empty with its trigger closed.
						if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCount == 0)
						{
							component.SetMatchInfo(null);
							component.CloseTrigger();
						}
						else if (isInit)
						{
							// On the first build only the middle cell (k == 1) shows the server's
							// opponent for this line, raised to y = 7. Its trigger is open when
							// that role has a positive ranking. The other cells get random
							// placeholders from Record.
							if (k == 1)
							{
								if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles != null && ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.Count > j)
								{
									ClientDefine.S_CrossMatchRoleData s_CrossMatchRoleData = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[j];
									component.transform.localPosition = new Vector3(0f, 7f, 0f);
									if (s_CrossMatchRoleData != null && s_CrossMatchRoleData.m_nRanking > 0)
									{
										component.SetMatchInfo(s_CrossMatchRoleData);
										component.OpenTrigger();
									}
									else
									{
										component.SetMatchInfo(null);
										component.CloseTrigger();
									}
								}
								else
								{
									component.SetMatchInfo(null);
									component.CloseTrigger();
								}
							}
							else
							{
								ClientDefine.S_CrossMatchRoleData record = Record;
								component.SetMatchInfo(record);
								component.CloseTrigger();
							}
						}
						else
						{
							// On a refresh every cell, the middle one included, gets a fresh
							// random placeholder and a closed trigger.
							ClientDefine.S_CrossMatchRoleData record = Record;
							component.SetMatchInfo(record);
							component.CloseTrigger();
						}
						crossMatchLine.m_Items[k] = component;
					}
					m_LineArray.Add(crossMatchLine);
				}
			}
		}
		else
		{
			if (m_Match1Obj != null)
			{
				m_Match1Obj.SetActive(true);
			}
			if (m_Match3Obj != null)
			{
				m_Match3Obj.SetActive(false);
			}
			if (m_MatchAloneInfo != null)
			{
				m_MatchAloneInfo.m_PosIndex = 1;
				if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCount == 0)
				{
					m_MatchAloneInfo.SetMatchInfo(null);
					m_MatchAloneInfo.CloseTrigger();
				}
				else if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.Count > 0)
				{
					ClientDefine.S_CrossMatchRoleData s_CrossMatchRoleData2 = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[0];
					if (s_CrossMatchRoleData2 != null && s_CrossMatchRoleData2.m_nRanking > 0)
					{
						m_MatchAloneInfo.SetMatchInfo(s_CrossMatchRoleData2);
						m_MatchAloneInfo.OpenTrigger();
					}
					else
					{
						m_MatchAloneInfo.SetMatchInfo(null);
						m_MatchAloneInfo.CloseTrigger();
					}
				}
				else
				{
					m_MatchAloneInfo.SetMatchInfo(null);
					m_MatchAloneInfo.CloseTrigger();
				}
			}
		}
		if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCount == 0)
		{
			HideBattle();
		}
		else if (m_isInput)
		{
			ShowBattle();
		}
		else
		{
			HideBattle();
		}
	}

	/// <summary>
	/// Builds a fake opponent around the player's own figures; int UnityEngine.Random.Range
	/// excludes its upper bound. With m_nPower 1000 the power is 1000 plus a value from -250 to
	/// 1003, and the level is the team level plus 1 or 2. A ranking of 7 yields 5 to 9 and 12
	/// yields 9 to 14, while rankings below 1 leave m_nRanking unassigned here.
	/// </summary>
	private ClientDefine.S_CrossMatchRoleData RoleWithTabId(int tabId)
	{
		ClientDefine.S_CrossMatchRoleData s_CrossMatchRoleData = new ClientDefine.S_CrossMatchRoleData();
		s_CrossMatchRoleData.m_nPlayerId = tabId;
		s_CrossMatchRoleData.m_nTabId = tabId;
		s_CrossMatchRoleData.m_nAdvancedLv = 1;
		int nPower = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPower;
		s_CrossMatchRoleData.m_nPower = nPower + UnityEngine.Random.Range(-nPower / 4, nPower + 4);
		int nRanking = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nRanking;
		s_CrossMatchRoleData.m_nPlayerLv = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel + UnityEngine.Random.Range(1, 3);
		s_CrossMatchRoleData.m_nGroup = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup;
		if (nRanking <= 5 && nRanking >= 1)
		{
			s_CrossMatchRoleData.m_nRanking = UnityEngine.Random.Range(1, 5);
		}
		else if (nRanking <= 10 && nRanking > 5)
		{
			s_CrossMatchRoleData.m_nRanking = UnityEngine.Random.Range(5, 10);
		}
		else if (nRanking > 10)
		{
			s_CrossMatchRoleData.m_nRanking = UnityEngine.Random.Range(nRanking - 3, nRanking + 3);
		}
		s_CrossMatchRoleData.m_PlayerName = CrossRandomName.MakeRandomName();
		return s_CrossMatchRoleData;
	}

	/// <summary>
	/// Each read returns a new random role: a random index picks an item table row, and that row's
	/// m_ClassValue1 becomes the tab ID passed to RoleWithTabId.
	/// </summary>
	public ClientDefine.S_CrossMatchRoleData Record
	{
		get
		{
			int num = CrossRandomName.MakeRandomIndex();
			ItemData itemData = DataTables.GetItemData(num);
			int classValue = itemData.m_ClassValue1;
			ClientDefine.S_CrossMatchRoleData result = RoleWithTabId(classValue);
			return result;
		}
	}

	private IEnumerator DelayBeginRoll(int i)
	{
		recordItems.Clear();
		yield return new WaitForSeconds(i / 4);
		CrossMatchLine _line = m_LineArray[i];
		int _param = i;
		int _count = (_param + 1) * (_param + 1) + 6;
		// The line is captured in a local so the delegate keeps moving that same line.
		Utility.CoroutineContainer.StartCoroutine(RepeatAction(0.06f, _count, i, delegate
		{
			_line.MoveLineItems();
		}));
	}

	/// <summary>
	/// Disables every cell's trigger before any movement. In the three-line case it locks input,
	/// sets m_RollTimer to 2 and starts the wait display and the three line rolls. In the
	/// single-slot case the slot is filled from matchRoles[0] at once, and input is unlocked only
	/// when m_nCount is 1.
	/// </summary>
	private void BeginRoll()
	{
		for (int i = 0; i < m_LineMax; i++)
		{
			if (m_LineArray != null && m_LineArray.Count > i)
			{
				for (int j = 0; j < m_LineItemsMax; j++)
				{
					if (m_LineArray[i].m_Items[j] != null && m_LineArray[i].m_Items[j].m_MatchTrigger != null)
					{
						m_LineArray[i].m_Items[j].m_MatchTrigger.enabled = false;
					}
				}
			}
		}
		if (!m_isFirst)
		{
			ClientDataManager.CurrNewPlayerData.m_RollTimer = 2f;
			m_isInput = false;
			Utility.CoroutineContainer.StartCoroutine(ShowWaitMatchTimer());
			Utility.CoroutineContainer.StartCoroutine(DelayBeginRoll(0));
			Utility.CoroutineContainer.StartCoroutine(DelayBeginRoll(1));
			Utility.CoroutineContainer.StartCoroutine(DelayBeginRoll(2));
		}
		else
		{
			if (m_MatchAloneInfo != null)
			{
				m_MatchAloneInfo.m_PosIndex = 1;
				if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.Count > 0)
				{
					ClientDefine.S_CrossMatchRoleData s_CrossMatchRoleData = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[0];
					if (s_CrossMatchRoleData != null && s_CrossMatchRoleData.m_nRanking > 0)
					{
						m_MatchAloneInfo.SetMatchInfo(s_CrossMatchRoleData);
					}
					else
					{
						m_MatchAloneInfo.SetMatchInfo(null);
					}
				}
				else
				{
					m_MatchAloneInfo.SetMatchInfo(null);
				}
			}
			m_isInput = false;
			if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCount == 1)
			{
				m_isInput = true;
			}
		}
	}

	/// <summary>
	/// Waits _time seconds and then invokes callback once.
	/// </summary>
	private IEnumerator DelayAction(float _time, Action callback)
	{
		yield return new WaitForSeconds(_time);
		callback();
	}

	/// <summary>
	/// Each call lowers _count by one; while the result is above 0 and m_RollOver is false, it
	/// moves the line once, waits _time and starts a new call with the lowered count. Example: 7
	/// gives moves at counts 7 down to 2, then the call with 1 runs the final phase. Once
	/// m_RollOver is set, a pending chain stops without reaching its final phase.
	/// </summary>
	private IEnumerator RepeatAction(float _time, int _count, int _index, Action callback)
	{
		int i;
		_count = (i = _count - 1);
		if (i > 0)
		{
			if (!m_RollOver)
			{
				callback();
				yield return new WaitForSeconds(_time);
				Utility.CoroutineContainer.StartCoroutine(RepeatAction(_time, _count, _index, callback));
			}
			yield break;
		}
		if (_index == 0)
		{
			CrossMatchLine _line = m_LineArray[0];
			for (int j = 0; j < 3; j++)
			{
				if (WS == WinState.Closing)
				{
					yield break;
				}
				if (_line.m_Items[j].transform.localPosition.y == 0f)
				{
					if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.Count > 0 && ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[0] != null)
					{
						ClientDefine.S_CrossMatchRoleData _roleData = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[0];
						if (_roleData != null && _roleData.m_nRanking > 0)
						{
							_line.m_Items[j].SetMatchInfo(_roleData);
						}
						else
						{
							_line.m_Items[j].SetMatchInfo(null);
						}
					}
					else
					{
						_line.m_Items[j].SetMatchInfo(null);
					}
					recordItems.Add(_line.m_Items[j]);
				}
			}
		}
		if (_index == 1)
		{
			CrossMatchLine _line = m_LineArray[1];
			for (int j = 0; j < 3; j++)
			{
				if (WS == WinState.Closing)
				{
					yield break;
				}
				if (_line.m_Items[j].transform.localPosition.y == 0f)
				{
					if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.Count > 1 && ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[1] != null)
					{
						ClientDefine.S_CrossMatchRoleData _roleData = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[1];
						if (_roleData != null && _roleData.m_nRanking > 0)
						{
							_line.m_Items[j].SetMatchInfo(_roleData);
						}
						else
						{
							_line.m_Items[j].SetMatchInfo(null);
						}
					}
					else
					{
						_line.m_Items[j].SetMatchInfo(null);
					}
					recordItems.Add(_line.m_Items[j]);
				}
			}
		}
		if (_index == 2)
		{
			CrossMatchLine _line = m_LineArray[2];
			for (int j = 0; j < 3; j++)
			{
				if (WS == WinState.Closing)
				{
					yield break;
				}
				if (_line.m_Items[j].transform.localPosition.y == 0f)
				{
					if (ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.Count > 2 && ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[2] != null)
					{
						ClientDefine.S_CrossMatchRoleData _roleData = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[2];
						if (_roleData != null && _roleData.m_nRanking > 0)
						{
							_line.m_Items[j].SetMatchInfo(_roleData);
						}
						else
						{
							_line.m_Items[j].SetMatchInfo(null);
						}
					}
					else
					{
						_line.m_Items[j].SetMatchInfo(null);
					}
					recordItems.Add(_line.m_Items[j]);
				}
				else
				{
					_line.m_Items[j].CloseTrigger();
				}
			}
			for (int j = 0; j < recordItems.Count; j++)
			{
				if (recordItems[j] != null && recordItems[j].m_MatchTrigger != null)
				{
					TweenPosition.Begin(recordItems[j].gameObject, 0.1f, new Vector3(0f, 7f, 0f)).AddOnFinished(recordItems[j].SetTrigger);
				}
			}
			m_isInput = true;
			m_RollOver = true;
			if (m_MatchingTimeContent != null)
			{
				m_MatchingTimeContent.enabled = false;
			}
			if (m_MatchingDesc != null)
			{
				m_MatchingDesc.enabled = false;
			}
			ShowBattle();
		}
	}

	/// <summary>
	/// Shows the player's m_nPower together with its label.
	/// </summary>
	private void ShowBattle()
	{
		if (this.m_AtkBattleContent != null)
		{
			this.m_AtkBattleContent.enabled = true;
			this.m_AtkBattleContent.text = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPower.ToString();
		}
		if (this.m_AckBattleDesc != null)
		{
			this.m_AckBattleDesc.enabled = true;
		}
	}

	private void HideBattle()
	{
		if (this.m_AtkBattleContent != null)
		{
			this.m_AtkBattleContent.enabled = false;
		}
		if (this.m_AckBattleDesc != null)
		{
			this.m_AckBattleDesc.enabled = false;
		}
	}

	/// <summary>
	/// Same countdown pattern as RepeatAction, for the single slot: its final phase puts
	/// matchRoles[0] into m_MatchAloneInfo, unlocks input and sets m_RollOver.
	/// </summary>
	private IEnumerator RepeatActionAloneInfo(float _time, int _count, Action callback)
	{
		int i;
		_count = (i = _count - 1);
		if (i > 0)
		{
			if (!m_RollOver)
			{
				callback();
				yield return new WaitForSeconds(_time);
				Utility.CoroutineContainer.StartCoroutine(RepeatActionAloneInfo(_time, _count, callback));
			}
			yield break;
		}
		ClientDefine.S_CrossMatchRoleData _roleData = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[0];
		m_MatchAloneInfo.SetMatchInfo(_roleData);
		m_isInput = true;
		m_RollOver = true;
	}

	/// <summary>
	/// Runs on deactivation, including the one at the start of InitWin, and stops the tweens of
	/// every built line.
	/// </summary>
	private void OnDisable()
	{
		StopAllTween();
	}

	private void StopAllTween()
	{
		if (this.m_LineArray.Count > 0)
		{
			for (int i = 0; i < this.m_LineArray.Count; i++)
			{
				if (this.m_LineArray[i] != null)
				{
					this.m_LineArray[i].StopAllTween();
				}
			}
		}
	}

	/// <summary>
	/// Keeps the current instance ID in m_markInstanceID before replacing it with 101. It then
	/// records the main-city position, sets the fight type to CrossCompet and loads the DJC_KF
	/// scene.
	/// </summary>
	public void StartBattle()
	{
		ClientDataManager.CurrNewPlayerData.m_markInstanceID = ClientDataManager.CurrNewPlayerData.InstanceID;
		ClientDataManager.CurrNewPlayerData.InstanceID = 101;
		MainCityScene.Active.MarkLastPosition();
		ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.CrossCompet;
		LoadScene.GotoScene("DJC_KF", false);
	}

	/// <summary>
	/// Hands the rank entry to OtherRoleInfo when it is active and resets its role index to 0.
	/// Monster entries only show text 2000015; others close the other-role panel and open panel 15
	/// after 0.3 seconds.
	/// </summary>
	public void ShowSingleInfo(Ranking.SingleRankInfo m_RankInfo)
	{
		if ((bool)OtherRoleInfo.Active)
		{
			OtherRoleInfo.Active.m_RankInfo = m_RankInfo;
			OtherRoleInfo.Active.m_currRoleIndex = 0;
		}
		if (m_RankInfo.isMonster)
		{
			TextLabel.Active.getTextLabel("2000015");
		}
		else
		{
			CloseOtherRolePanel();
			StartCoroutine(ShowPanel(0.3f));
		}
	}

	/// <summary>
	/// Started on this panel rather than on Utility.CoroutineContainer, so deactivating the panel
	/// within the delay cancels the opening.
	/// </summary>
	private IEnumerator ShowPanel(float Delay)
	{
		yield return new WaitForSeconds(Delay);
		if ((bool)UIPanelManager.Active)
		{
			UIPanelManager.Active.SetIndexPanel();
			UIPanelManager.Active.OpenPanel(15, true, false);
		}
	}
}
