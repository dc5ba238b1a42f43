/*
 * Runs an activities panel over the shared list
 * ClientDataManager.CurrNewPlayerData.m_AllActivityData. A left grid lists the activities, and the
 * right side shows the selected one: its time window, optional rank, description and one reward
 * cell per task. Update rebuilds both sides once each time the panel reaches UIState_Start, and
 * RefreshLeftUI must run first because RightUIShow reads m_leftCellObj. Clicking a left cell goes
 * through ShowActivityInfo to RefreshRightUI, which calls RightUIShow and then ResetPanelPos.
 * Clicking a reward cell either sends a reward request packet or opens the BuyObj popup through
 * SetBuyInfo, whose buy buttons send the request with a one-or-all flag. The handlers share
 * m_CurrentActivityIndex, m_Index, m_ShowTipsIndex, m_KeyCard and m_NeedPicPageDiamond, and the
 * activity and task lists are reordered in place, so indices always refer to the current sorted
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenriVio;
using UnityEngine;

/// <summary>
/// Panel component derived from BasePanel; m_currState, read in Update, is inherited from it.
/// </summary>
public class Activities : BasePanel
{
	/// <summary>
	/// Scroll view around LeftGrid; makePortraitVisible and SetMoveDistance move it so a chosen
	/// cell comes into view.
	/// </summary>
	public UIScrollView LeftScrollView;
	/// <summary>
	/// Only one of this and RightScrollViewNoRecharge is active at a time; RightUIShow turns this
	/// one on only for open-condition type 4.
	/// </summary>
	public UIScrollView RightScrollViewRecharge;
	/// <summary>
	/// Default reward list view, and the only one ResetPanelPos resizes.
	/// </summary>
	public UIScrollView RightScrollViewNoRecharge;
	/// <summary>
	/// Description scroll views; both are reset to the top whenever an activity is shown or the
	/// sheet is switched to the description.
	/// </summary>
	public UIScrollView RightScrollViewDesRecharge;
	public UIScrollView RightScrollViewDesNoRecharge;
	public UIGrid LeftGrid;
	public UIGrid RightRecharge;
	public UIGrid RightNoRecharge;
	/// <summary>
	/// Points at RightRecharge or RightNoRecharge, whichever RightUIShow picked, and reward cells
	/// are created under it.
	/// </summary>
	private UIGrid RightGrid;
	/// <summary>
	/// Button that switches between the reward list and the description through GuiZeAndAwards.
	/// </summary>
	public GameObject m_GuiZe;
	public UILabel m_GuiZeLabel;
	public GameObject m_Recharge;
	public GameObject m_GuiZeDesObj;
	/// <summary>
	/// Set by RightUIShow to the game object of the active right scroll view, so the description
	/// toggle hides the right one.
	/// </summary>
	private GameObject m_AwardsObj;
	/// <summary>
	/// Index into m_Activity of the shown activity. m_leftCellObj is indexed with the same value,
	/// so the two line up only while no activity was left out for status 4.
	/// </summary>
	public int m_CurrentActivityIndex;
	public UILabel m_SingleTitleLabel;
	public UILabel m_TimeLabel;
	public GameObject m_CountdownObj;
	public UILabel m_Countdown;
	public UILabel m_Totaltime;
	public UILabel m_TodayRechargeLabel;
	public UILabel m_TotalRechargeLabel;
	public UILabel m_GuiZeDes;
	public UILabel m_BuyActiyDesc;
	public int m_nActiviesGetAwardIndex;
	/// <summary>
	/// Recharge-only widgets, shown only for open-condition type 4 and hidden again at the start of
	/// every RightUIShow.
	/// </summary>
	public List<GameObject> m_RechargeObj;
	public GameObject m_Nocharge;
	public GameObject Rcharge;
	public UILabel NoChargeLabel;
	public UILabel ReCharge;
	/// <summary>
	/// Purchase popup; clicking anywhere on it calls BuyItemToClose.
	/// </summary>
	public GameObject BuyObj;
	public GameObject m_BuyItemBtn;
	public GameObject m_CloseBuyBtn;
	public UILabel m_Old;
	public UILabel m_Current;
	public GameObject m_NewActivityObj;
	public UILabel m_TitleLabel;
	public UILabel m_TimeText;
	public UILabel m_NewActivities;
	public UILabel m_FirstReChargeLabel;
	public UILabel m_BoxOldNum;
	public UILabel m_BoxCurrentNum;
	public UILabel m_BuyLabel;
	/// <summary>
	/// Left cell template carrying ActivitiesTem; prefab1 is the reward cell template carrying
	/// ActivitiesAwardsCell. Both are loaded in Start.
	/// </summary>
	private GameObject prefab0;
	private GameObject prefab1;
	/// <summary>
	/// Price of one purchase, computed by SetBuyInfo or UpdateCellBuyPrice and compared with the
	/// player's diamonds in BuyItem.
	/// </summary>
	private int m_NeedPicPageDiamond;
	/// <summary>
	/// Task ID of the task being bought; HasMaxCount searches the current activity for it, and it
	/// is set back to 0 once that task is maxed out.
	/// </summary>
	private int m_KeyCard;
	/// <summary>
	/// True until the first build after entering the start state; RightUIShow also checks it to
	/// force new reward cells.
	/// </summary>
	private bool b_firstEnterUI = true;
	private List<GameObject> m_leftCellObj = new List<GameObject>();
	private List<GameObject> m_RightCellObj = new List<GameObject>();
	/// <summary>
	/// Whether the shown activity still has to be opened with diamonds and VIP; m_bLastNeedOpen
	/// keeps the previous value so ResetPanelPos can act only when it changes.
	/// </summary>
	private bool m_bNeedOpen;
	private bool m_bLastNeedOpen;
	/// <summary>
	/// Diamonds and VIP level needed to open the activity, copied from m_nOpenParam1 and
	/// m_nOpenParam2 in RefreshRightUI.
	/// </summary>
	private int m_iNeedDia;
	private int m_iNeedVip;
	/// <summary>
	/// Starts above 1 so the first Update with the countdown enabled calls ShowTime at once: 1.1
	/// plus the frame time passes the 1 second check, leaving about 0.1.
	/// </summary>
	private float m_refreshtime = 1.1f;

	/// <summary>
	/// Set by the first instance to run Awake; later instances leave it unchanged.
	/// </summary>
	public static Activities Active = null;

	public UnityEngine.GameObject m_RankObj;
	public UILabel m_Rank;
	public UILabel m_RankLabel;
	public UISprite m_BoxOldObj;
	public UISprite m_BoxCurrentObj;
	/// <summary>
	/// Reward slot widgets, read as parallel lists by slot number: SetBuyInfo fills slot i from
	/// reward i, and OnPress recovers i from a "ColorBack" object name.
	/// </summary>
	public List<UISprite> m_ColorBack = new List<UISprite>();
	public List<UITexture> m_Icon = new List<UITexture>();
	public List<UISprite> m_Frame = new List<UISprite>();
	public List<UILabel> m_Num = new List<UILabel>();
	public List<GameObject> m_Item = new List<GameObject>();
	public UISprite m_BuyOneSpr;
	public UISprite m_BuyAllSpr;
	public UnityEngine.GameObject m_BuyHeroAtlasObj;
	public UILabel m_BuyOnePrice;
	public UILabel m_BuyAllPrice;
	public UILabel m_BuyOneDes;
	public UILabel m_BuyAllDes;
	public UILabel m_BuyOneBtnLab;
	public UILabel m_BuyAllBtnLab;
	public UnityEngine.GameObject m_BuyOneBtn;
	public UnityEngine.GameObject m_BuyAllBtn;
	/// <summary>
	/// 0 for a single purchase and 1 for buy-all, sent as IsAll in the request.
	/// </summary>
	private int m_IsAll;
	[UnityEngine.HideInInspector]
	public int m_CurrentActivitiesIndex;
	/// <summary>
	/// Task index parsed from the last clicked reward cell's name; BuyItem uses it to pick the
	/// task.
	/// </summary>
	private int m_Index;
	/// <summary>
	/// Task whose rewards the popup shows; OnPress and UpdateCellBuyPrice read from it, and
	/// doReconnect sets it back to 0.
	/// </summary>
	private int m_ShowTipsIndex;
	/// <summary>
	/// Set only after delayedReposition has laid out the left grid; SetMoveDistance waits on it
	/// before scrolling.
	/// </summary>
	private bool m_bStartMove;

	/// <summary>
	/// Which right sheet is showing, either the reward list or the description.
	/// </summary>
	private Activities.SheetTYPE GuiZeNowType;

	/// <summary>
	/// True when the current activity has a task whose ID equals m_KeyCard and whose
	/// m_nTaskOverReality1 has reached its m_nOldPrice. For example, 3 against 3 is true and 2
	/// against 3 is false. It stops at the first matching ID and is false when none matches.
	/// </summary>
	public bool HasMaxCount
	{
		get
		{
			int count = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData.Count;
			for (int i = 0; i < count; i++)
			{
				ClientDefine.S_ActivityTask s_ActivityTask = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[i];
				if (s_ActivityTask.m_nTaskID == this.m_KeyCard)
				{
					int m_nTaskOverReality = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[i].m_nTaskOverReality1;
					int oldPrice = s_ActivityTask.m_nOldPrice;
					if (m_nTaskOverReality >= oldPrice)
					{
						return true;
					}
					return false;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Registers the singleton, sets the buy button labels, and picks the static time label or the
	/// countdown by the SDK flag, which Update also uses to decide whether to tick.
	/// </summary>
	private void Awake()
	{
		if (Activities.Active == null)
		{
			Activities.Active = this;
		}
		this.m_BuyOneBtnLab.text = Global.GetErrorString("3000093");
		this.m_BuyAllBtnLab.text = Global.GetErrorString("28749");
		if (SDK.current.m_needActivityCD)
		{
			this.m_TimeLabel.gameObject.SetActive(false);
			this.m_CountdownObj.SetActive(true);
		}
		else
		{
			this.m_TimeLabel.gameObject.SetActive(true);
			this.m_CountdownObj.SetActive(false);
		}
	}

	/// <summary>
	/// Always reports true.
	/// </summary>
	public override bool hasReceivedMsg()
	{
		return true;
	}

	/// <summary>
	/// Wires the click handlers, sets the localized labels and loads both cell prefabs. The build
	/// in Update needs the prefabs, and it runs only after Start.
	/// </summary>
	private void Start()
	{
		UIEventListener.Get(this.m_GuiZe).onClick = new UIEventListener.VoidDelegate(this.GuiZeAndAwards);
		UIEventListener.Get(this.m_Recharge).onClick = new UIEventListener.VoidDelegate(this.GoRechargeFunc);
		// Asks the main city to recheck its activities icon only while its IsActivitiesIcon flag
		// is false.
		if (!UIMainCity.Active.IsActivitiesIcon)
		{
			UIMainCity.Active.CheckActivitiesNewIcon();
		}
		UIEventListener.Get(this.m_BuyItemBtn).onClick = new UIEventListener.VoidDelegate(this.BuyItemOpen);
		UIEventListener.Get(this.BuyObj).onClick = new UIEventListener.VoidDelegate(this.BuyItemToClose);
		// The single-buy button in the sale layout uses the same handler as m_BuyItemBtn.
		UIEventListener.Get(this.m_BuyOneBtn).onClick = new UIEventListener.VoidDelegate(this.BuyItemOpen);
		UIEventListener.Get(this.m_BuyAllBtn).onClick = new UIEventListener.VoidDelegate(this.BuyAllItemOpen);
		// Each reward slot background shows an item tooltip while pressed; += adds to any press
		// handler already on the listener.
		for (int i = 0; i < this.m_ColorBack.Count; i++)
		{
			UIEventListener listener = UIEventListener.Get(this.m_ColorBack[i].gameObject);
			listener.onPress += new UIEventListener.BoolDelegate(this.OnPress);
		}
		UIEventListener.Get(this.m_NewActivityObj).onClick = new UIEventListener.VoidDelegate(this.NewActicityClick);
		this.m_TitleLabel.text = Global.GetErrorString("28042");
		this.m_TimeText.text = Global.GetErrorString("28043");
		this.m_NewActivities.text = Global.GetErrorString("28044");
		this.m_BuyLabel.text = Global.GetErrorString("3000093");
		this.m_GuiZeLabel.text = Global.GetErrorString("3000041");
		this.m_RankLabel.text = Global.GetErrorString("28555");
		this.prefab0 = (GameObject)Resources.Load("UI/UIRoot/Activities/ActivitiesTem");
		this.prefab1 = (GameObject)Resources.Load("UI/UIRoot/Activities/AwardsTem");
		this.m_bNeedOpen = (this.m_bLastNeedOpen = false);
		this.m_bStartMove = false;
	}

	/// <summary>
	/// Rebuilds the panel once on each entry into the start state and ticks the countdown.
	/// </summary>
	private void Update()
	{
		if (this.m_currState == UIStateType.UIType_State.UIState_Start)
		{
			// Sorting runs first so the indices used below refer to the new order. The left list
			// is built before the right side because RightUIShow reads m_leftCellObj.
			if (this.b_firstEnterUI)
			{
				XCMjlmAllActivity.SortActivities();
				this.m_GuiZeDesObj.SetActive(false);
				this.GuiZeNowType = Activities.SheetTYPE.Award;
				this.m_CurrentActivityIndex = 0;
				this.RefreshLeftUI();
				// Runs while b_firstEnterUI is still true, so RightUIShow throws away and
				// recreates the reward cells; the flag is cleared only afterwards.
				this.RefreshRightUI(this.m_CurrentActivitiesIndex);
				this.b_firstEnterUI = false;
			}
		}
		else
		{
			// Leaving the start state re-arms the rebuild for the next entry.
			this.b_firstEnterUI = true;
		}
		if (SDK.current.m_needActivityCD)
		{
			// Unscaled time keeps the countdown running when Time.timeScale is 0. Subtracting 1
			// instead of resetting keeps the remainder: 1.3 ticks once and leaves 0.3.
			this.m_refreshtime += Time.unscaledDeltaTime;
			if (this.m_refreshtime >= 1f)
			{
				this.ShowTime(this.m_CurrentActivityIndex);
				this.m_refreshtime -= 1f;
			}
		}
	}

	/// <summary>
	/// After a reconnect, closes the description and the popup and redraws from the refreshed data.
	/// </summary>
	public void doReconnect()
	{
		Debug.Log("Activities doReconnect...");
		this.m_GuiZeDesObj.SetActive(false);
		this.BuyObj.SetActive(false);
		this.m_ShowTipsIndex = 0;
		// The left list is rebuilt only when XCMjlmAllActivity.SortActivities returns false.
		if (!XCMjlmAllActivity.SortActivities())
		{
			this.RefreshLeftUI();
		}
		// The activity count may have shrunk, so an index past the end falls back to the first
		// activity.
		if (this.m_CurrentActivityIndex >= ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum)
		{
			this.m_CurrentActivityIndex = 0;
		}
		this.RefreshRightUI(this.m_CurrentActivityIndex);
	}

	/// <summary>
	/// Rebuilds the left list from scratch, skipping activities with status 4.
	/// </summary>
	public void RefreshLeftUI()
	{
		this.m_bStartMove = false;
		for (int i = 0; i < this.LeftGrid.transform.childCount; i++)
		{
			GameObject gameObject = this.LeftGrid.transform.GetChild(i).gameObject;
			// Object.Destroy takes effect only after the current update loop, so the grid is
			// repositioned later at end of frame rather than here.
			UnityEngine.Object.Destroy(gameObject);
		}
		this.m_leftCellObj.Clear();
		for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum; j++)
		{
			if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[j].m_nStatus != 4)
			{
				GameObject gameObject = NGUITools.AddChild(this.LeftGrid.transform.gameObject, this.prefab0);
				// The name holds the activity index, which ShowActivityInfo parses back. It can
				// differ from the cell's position in m_leftCellObj when activities were skipped.
				gameObject.name = j.ToString();
				UIEventListener.Get(gameObject).onClick = new UIEventListener.VoidDelegate(this.ShowActivityInfo);
				this.m_leftCellObj.Add(gameObject);
				if (j == this.m_CurrentActivitiesIndex)
				{
					gameObject.transform.FindChild("Bright").gameObject.SetActive(true);
				}
				ActivitiesTem component = gameObject.GetComponent<ActivitiesTem>();
				component.RefreshUI(j);
			}
		}
		this.reposition();
		this.ShowNewActivity();
	}

	/// <summary>
	/// Waits until end of frame so destroyed children are gone, lays out the grid, then releases
	/// SetMoveDistance and scrolls the highlighted cell into view.
	/// </summary>
	private IEnumerator delayedReposition()
	{
		yield return new WaitForEndOfFrame();
		this.LeftGrid.Reposition();
		this.m_bStartMove = true;
		this.makePortraitVisible(this.m_CurrentActivitiesIndex);
	}

	public void makePortraitVisible(int offset)
	{
		Utility.showGridContentInScrollView(this.LeftScrollView, this.LeftGrid, offset, this.LeftGrid.transform.childCount);
	}

	/// <summary>
	/// Unity cannot start a coroutine on an inactive object, so on an inactive panel the layout is
	/// skipped and m_bStartMove stays false.
	/// </summary>
	private void reposition()
	{
		if (base.gameObject.activeSelf)
		{
			base.StartCoroutine(this.delayedReposition());
		}
	}

	/// <summary>
	/// Redraws only the current left cell, and only when the index is inside m_leftCellObj.
	/// </summary>
	public void refreshLeftStatus()
	{
		if (this.m_CurrentActivityIndex >= 0 && this.m_CurrentActivityIndex < this.m_leftCellObj.Count)
		{
			ActivitiesTem component = this.m_leftCellObj[this.m_CurrentActivityIndex].GetComponent<ActivitiesTem>();
			component.RefreshUI(this.m_CurrentActivityIndex);
		}
	}

	/// <summary>
	/// Waits for the delayed layout, then for the grid component to be disabled, then 0.3 seconds.
	/// Past index 3 it scrolls by one less than the index: index 6 gives Scroll(-5).
	/// </summary>
	private IEnumerator SetMoveDistance()
	{
		while (!this.m_bStartMove)
		{
			yield return null;
		}
		while (this.LeftGrid.enabled)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.3f);
		if (this.LeftGrid.gameObject != null && this.LeftGrid.gameObject.activeInHierarchy && this.m_CurrentActivityIndex > 3 && !this.LeftGrid.enabled)
		{
			float sx = (float)(this.m_CurrentActivityIndex - 1);
			this.LeftScrollView.Scroll(-sx);
			this.LeftScrollView.UpdatePosition();
		}
		yield break;
	}

	/// <summary>
	/// Selects the current activity again and starts the scroll coroutine on
	/// Utility.CoroutineContainer instead of on this component.
	/// </summary>
	public void UpdateLeftStatus()
	{
		this.ShowActivityInfo(this.m_leftCellObj[this.m_CurrentActivityIndex]);
		Utility.CoroutineContainer.StartCoroutine(this.SetMoveDistance());
	}

	/// <summary>
	/// Sorts the list in place by ascending m_nTaskID with adjacent swaps. Equal IDs keep their
	/// order, and lists shorter than 2 are left alone. For example, IDs 3, 1, 2 become 1, 2, 3.
	/// </summary>
	private void SortByID(List<ClientDefine.S_ActivityTask> item)
	{
		if (item.Count >= 2)
		{
			for (int i = 0; i < item.Count; i++)
			{
				for (int j = item.Count - 1; j > 0; j--)
				{
					if (item[j].m_nTaskID < item[j - 1].m_nTaskID)
					{
						ClientDefine.S_ActivityTask value = item[j];
						item[j] = item[j - 1];
						item[j - 1] = value;
					}
				}
			}
		}
	}

	/// <summary>
	/// Reorders the shared activity list in place: activities with a status-1 task come first by
	/// ascending m_nIndex, then the rest by descending m_nIndex. For example, with status-1 indices
	/// 5, 2 and others 1, 4, the result is 2, 5, 4, 1. Only the first m_nActivityNum entries are
	/// read.
	/// </summary>
	public void SortActivities()
	{
		if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum <= 0)
		{
			return;
		}
		ClientDefine.S_AllActivityData s_AllActivityData = new ClientDefine.S_AllActivityData();
		ClientDefine.S_AllActivityData s_AllActivityData2 = new ClientDefine.S_AllActivityData();
		for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum; i++)
		{
			bool hasStatus1 = false;
			for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData.Count; j++)
			{
				// An activity is added once, to the first group when any of its tasks has status 1,
				// and to the second group otherwise.
				if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTaskData[j].m_nTaskStatus == 1)
				{
					hasStatus1 = true;
				}
			}
			if (hasStatus1)
			{
				s_AllActivityData.m_Activity.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i]);
			}
			else
			{
				s_AllActivityData2.m_Activity.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i]);
			}
		}
		ClientDefine.S_ActivityData value = default(ClientDefine.S_ActivityData);
		// Swap-based sort, which does not keep the order of activities with equal m_nIndex.
		for (int k = 0; k < s_AllActivityData.m_Activity.Count - 1; k++)
		{
			for (int l = k + 1; l < s_AllActivityData.m_Activity.Count; l++)
			{
				if (s_AllActivityData.m_Activity[l].m_nIndex < s_AllActivityData.m_Activity[k].m_nIndex)
				{
					value = s_AllActivityData.m_Activity[k];
					s_AllActivityData.m_Activity[k] = s_AllActivityData.m_Activity[l];
					s_AllActivityData.m_Activity[l] = value;
				}
			}
		}
		for (int m = 0; m < s_AllActivityData2.m_Activity.Count - 1; m++)
		{
			for (int n = m + 1; n < s_AllActivityData2.m_Activity.Count; n++)
			{
				if (s_AllActivityData2.m_Activity[n].m_nIndex > s_AllActivityData2.m_Activity[m].m_nIndex)
				{
					value = s_AllActivityData2.m_Activity[m];
					s_AllActivityData2.m_Activity[m] = s_AllActivityData2.m_Activity[n];
					s_AllActivityData2.m_Activity[n] = value;
				}
			}
		}
		// The shared list is cleared and refilled, so any index held into it now refers to the new
		// order.
		ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Clear();
		for (int num = 0; num < s_AllActivityData.m_Activity.Count; num++)
		{
			ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Add(s_AllActivityData.m_Activity[num]);
		}
		for (int num2 = 0; num2 < s_AllActivityData2.m_Activity.Count; num2++)
		{
			ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Add(s_AllActivityData2.m_Activity[num2]);
		}
	}

	/// <summary>
	/// Draws the right side for the activity at index, then recomputes whether it needs opening. An
	/// activity needs opening when m_nOpenType is 1 and m_nOpenStatus is 0. Does nothing when there
	/// are no activities.
	/// </summary>
	public void RefreshRightUI(int index)
	{
		if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum <= 0)
		{
			return;
		}
		this.RightUIShow(index);
		// The old value must be saved before m_bNeedOpen changes, because ResetPanelPos compares
		// the two.
		this.m_bLastNeedOpen = this.m_bNeedOpen;
		if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenType == 1)
		{
			if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenStatus == 0)
			{
				this.m_bNeedOpen = true;
				this.m_iNeedDia = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenParam1;
				this.m_iNeedVip = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenParam2;
				this.ResetPanelPos();
			}
			else
			{
				this.m_bNeedOpen = false;
				this.ResetPanelPos();
			}
		}
		else
		{
			this.m_bNeedOpen = false;
			this.ResetPanelPos();
		}
	}

	/// <summary>
	/// Lays out the right side for one activity: rank, time window, texts and reward cells. It
	/// finally makes index the current activity.
	/// </summary>
	public void RightUIShow(int index)
	{
		// Starts from the default layout with the recharge widgets hidden; type 4 switches to the
		// recharge layout further down.
		for (int i = 0; i < this.m_RechargeObj.Count; i++)
		{
			this.m_RechargeObj[i].SetActive(false);
		}
		this.m_Nocharge.SetActive(true);
		this.RightScrollViewRecharge.gameObject.SetActive(false);
		this.RightScrollViewNoRecharge.gameObject.SetActive(true);
		this.RightGrid = this.RightNoRecharge;
		this.m_AwardsObj = this.RightScrollViewNoRecharge.gameObject;
		int num = 0;
		// Only the first task's m_nTaskOverType decides the rank line. Types 21, 22, 23 and 29
		// show a rank, and 23 and 29 both read m_Arenarank. A rank of 0 becomes -1 so the
		// placeholder text is kept instead of a number.
		if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData.Count > 0)
		{
			if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[0].m_nTaskOverType == 21)
			{
				this.m_RankObj.gameObject.SetActive(true);
				if (ClientDataManager.CurrNewPlayerData.m_Playerrank != 0)
				{
					num = ClientDataManager.CurrNewPlayerData.m_Playerrank;
				}
				else
				{
					num = -1;
					this.m_Rank.text = Global.GetErrorString("3000060");
				}
			}
			else if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[0].m_nTaskOverType == 22)
			{
				this.m_RankObj.gameObject.SetActive(true);
				if (ClientDataManager.CurrNewPlayerData.m_Rolerank != 0)
				{
					num = ClientDataManager.CurrNewPlayerData.m_Rolerank;
				}
				else
				{
					num = -1;
					this.m_Rank.text = Global.GetErrorString("3000060");
				}
			}
			else if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[0].m_nTaskOverType == 23)
			{
				this.m_RankObj.gameObject.SetActive(true);
				if (ClientDataManager.CurrNewPlayerData.m_Arenarank != 0)
				{
					num = ClientDataManager.CurrNewPlayerData.m_Arenarank;
				}
				else
				{
					num = -1;
					this.m_Rank.text = Global.GetErrorString("3000060");
				}
			}
			else if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[0].m_nTaskOverType == 29)
			{
				this.m_RankObj.gameObject.SetActive(true);
				if (ClientDataManager.CurrNewPlayerData.m_Arenarank != 0)
				{
					num = ClientDataManager.CurrNewPlayerData.m_Arenarank;
				}
				else
				{
					num = -1;
					this.m_Rank.text = Global.GetErrorString("3000060");
				}
			}
			else
			{
				this.m_RankObj.gameObject.SetActive(false);
			}
			if (num != -1)
			{
				this.m_Rank.text = num.ToString();
			}
		}
		else
		{
			this.m_RankObj.gameObject.SetActive(false);
		}
		// Moves the total-time label left when the rank line is visible and right when it is not.
		if (this.m_RankObj.gameObject.activeInHierarchy)
		{
			this.m_Totaltime.transform.localPosition = new Vector3(134f, 126f, 0f);
		}
		else
		{
			this.m_Totaltime.transform.localPosition = new Vector3(241f, 126f, 0f);
		}
		// Fills the time label according to m_nOpenConditionType. Values from 0 to 7 have a case,
		// and any other value leaves the label unchanged.
		switch (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenConditionType)
		{
		case 0:
		{
			// Type 0 reads the start as year, month, day and hour from entries 0 to 3 of
			// m_OpenConditionParam1, and the end the same way from m_OpenConditionParam2. Values
			// under 10 get a leading zero, so month 3 and hour 8 print as "03" and "08:00".
			int nOpenConditionParam = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1;
			int nOpenConditionParam2 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[1].m_nOpenConditionParam1;
			int nOpenConditionParam3 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[2].m_nOpenConditionParam1;
			int nOpenConditionParam4 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[3].m_nOpenConditionParam1;
			int nOpenConditionParam5 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[0].m_nOpenConditionParam2;
			int nOpenConditionParam6 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[1].m_nOpenConditionParam2;
			int nOpenConditionParam7 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[2].m_nOpenConditionParam2;
			int nOpenConditionParam8 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[3].m_nOpenConditionParam2;
			this.m_TimeLabel.text = string.Concat(new string[]
			{
				nOpenConditionParam.ToString(),
				".",
				(nOpenConditionParam2 >= 10) ? nOpenConditionParam2.ToString() : ("0" + nOpenConditionParam2.ToString()),
				".",
				(nOpenConditionParam3 >= 10) ? nOpenConditionParam3.ToString() : ("0" + nOpenConditionParam3.ToString()),
				"  ",
				(nOpenConditionParam4 >= 10) ? nOpenConditionParam4.ToString() : ("0" + nOpenConditionParam4.ToString()),
				":00 - ",
				nOpenConditionParam5.ToString(),
				".",
				(nOpenConditionParam6 >= 10) ? nOpenConditionParam6.ToString() : ("0" + nOpenConditionParam6.ToString()),
				".",
				(nOpenConditionParam7 >= 10) ? nOpenConditionParam7.ToString() : ("0" + nOpenConditionParam7.ToString()),
				"  ",
				(nOpenConditionParam8 >= 10) ? nOpenConditionParam8.ToString() : ("0" + nOpenConditionParam8.ToString()),
				":00"
			});
			break;
		}
		case 1:
		{
			// Types 1 and 2 count days from the activity's open time: day parameter 1 is the open
			// day itself, and 3 is two days later. The start shows as 00:00 and the end as 24:00.
			uint num3 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime;
			num3 += (uint)((ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1 - 1) * 24 * 60 * 60);
			DateTime dateTime = Utility.DateTimeFromUnixTime(num3);
			uint num4 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime;
			num4 += (uint)((ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[0].m_nOpenConditionParam2 - 1) * 24 * 60 * 60);
			DateTime dateTime2 = Utility.DateTimeFromUnixTime(num4);
			string text = dateTime.Year.ToString() + ".";
			text = text + ((dateTime.Month >= 10) ? dateTime.Month.ToString() : ("0" + dateTime.Month.ToString())) + ".";
			text = text + ((dateTime.Day >= 10) ? dateTime.Day.ToString() : ("0" + dateTime.Day.ToString())) + "  ";
			text += "00:00";
			text += " - ";
			text = text + dateTime2.Year.ToString() + ".";
			text = text + ((dateTime2.Month >= 10) ? dateTime2.Month.ToString() : ("0" + dateTime2.Month.ToString())) + ".";
			text = text + ((dateTime2.Day >= 10) ? dateTime2.Day.ToString() : ("0" + dateTime2.Day.ToString())) + "  ";
			text += "24:00";
			this.m_TimeLabel.text = text;
			break;
		}
		case 2:
		{
			uint num5 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime;
			num5 += (uint)((ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1 - 1) * 24 * 60 * 60);
			DateTime dateTime = Utility.DateTimeFromUnixTime(num5);
			uint num6 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime;
			num6 += (uint)((ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[0].m_nOpenConditionParam2 - 1) * 24 * 60 * 60);
			DateTime dateTime2 = Utility.DateTimeFromUnixTime(num6);
			string text2 = dateTime.Year.ToString() + ".";
			text2 = text2 + ((dateTime.Month >= 10) ? dateTime.Month.ToString() : ("0" + dateTime.Month.ToString())) + ".";
			text2 = text2 + ((dateTime.Day >= 10) ? dateTime.Day.ToString() : ("0" + dateTime.Day.ToString())) + "  ";
			text2 += "00:00";
			text2 += " - ";
			text2 = text2 + dateTime2.Year.ToString() + ".";
			text2 = text2 + ((dateTime2.Month >= 10) ? dateTime2.Month.ToString() : ("0" + dateTime2.Month.ToString())) + ".";
			text2 = text2 + ((dateTime2.Day >= 10) ? dateTime2.Day.ToString() : ("0" + dateTime2.Day.ToString())) + "  ";
			text2 += "24:00";
			this.m_TimeLabel.text = text2;
			break;
		}
		case 3:
			// Types 3 and 5 show only localized text, and type 4 also switches to the recharge
			// layout.
			this.m_TimeLabel.text = string.Format(Global.GetErrorString("3000034"), ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1.ToString());
			break;
		case 4:
			this.m_TimeLabel.text = string.Format(Global.GetErrorString("3000035"), ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1.ToString());
			for (int i = 0; i < this.m_RechargeObj.Count; i++)
			{
				this.m_RechargeObj[i].SetActive(true);
			}
			this.m_Nocharge.SetActive(false);
			this.RightScrollViewRecharge.gameObject.SetActive(true);
			this.RightScrollViewNoRecharge.gameObject.SetActive(false);
			this.RightGrid = this.RightRecharge;
			this.m_AwardsObj = this.RightScrollViewRecharge.gameObject;
			break;
		case 5:
			this.m_TimeLabel.text = Global.GetErrorString("3000036");
			break;
		case 6:
		{
			// Type 6 shows the whole of today by the local clock, from 00:00 to 24:00.
			string text3 = DateTime.Now.Year.ToString() + ".";
			text3 = text3 + ((DateTime.Now.Month >= 10) ? DateTime.Now.Month.ToString() : ("0" + DateTime.Now.Month.ToString())) + ".";
			text3 = text3 + ((DateTime.Now.Day >= 10) ? DateTime.Now.Day.ToString() : ("0" + DateTime.Now.Day.ToString())) + "  ";
			text3 += "00:00";
			text3 += " - ";
			text3 = text3 + DateTime.Now.Year.ToString() + ".";
			text3 = text3 + ((DateTime.Now.Month >= 10) ? DateTime.Now.Month.ToString() : ("0" + DateTime.Now.Month.ToString())) + ".";
			text3 = text3 + ((DateTime.Now.Day >= 10) ? DateTime.Now.Day.ToString() : ("0" + DateTime.Now.Day.ToString())) + "  ";
			text3 += "24:00";
			this.m_TimeLabel.text = text3;
			break;
		}
		case 7:
		{
			// Type 7 shows the Monday-to-Sunday week that holds the open time. Sunday's DayOfWeek
			// value 0 is treated as 7, so a Wednesday (3) gives a Monday 2 days earlier and a
			// Sunday 4 days later.
			DateTime dateTime3 = Utility.DateTimeFromUnixTime(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime);
			int num7 = (int)dateTime3.DayOfWeek;
			num7 = ((num7 != 0) ? num7 : 7);
			string text4 = dateTime3.AddDays((double)(1 - num7)).Year.ToString();
			string text5 = dateTime3.AddDays((double)(7 - num7)).Year.ToString();
			string text6 = ((dateTime3.AddDays((double)(1 - num7)).Month >= 10) ? dateTime3.AddDays((double)(1 - num7)).Month.ToString() : ("0" + dateTime3.AddDays((double)(1 - num7)).Month.ToString()));
			string text7 = ((dateTime3.AddDays((double)(7 - num7)).Month >= 10) ? dateTime3.AddDays((double)(7 - num7)).Month.ToString() : ("0" + dateTime3.AddDays((double)(7 - num7)).Month.ToString()));
			string text8 = ((dateTime3.AddDays((double)(1 - num7)).Day >= 10) ? dateTime3.AddDays((double)(1 - num7)).Day.ToString() : ("0" + dateTime3.AddDays((double)(1 - num7)).Day.ToString()));
			string text9 = ((dateTime3.AddDays((double)(7 - num7)).Day >= 10) ? dateTime3.AddDays((double)(7 - num7)).Day.ToString() : ("0" + dateTime3.AddDays((double)(7 - num7)).Day.ToString()));
			string text10 = text4 + ".";
			text10 = text10 + text6 + ".";
			text10 = text10 + text8.ToString() + "  ";
			text10 += "00:00";
			text10 += " - ";
			text10 = text10 + text5 + ".";
			text10 = text10 + text7 + ".";
			text10 = text10 + text9 + "  ";
			text10 += "24:00";
			this.m_TimeLabel.text = text10;
			break;
		}
		}
		this.m_SingleTitleLabel.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_szTitle;
		this.m_TodayRechargeLabel.text = string.Format(Global.GetErrorString("3000038"), ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nTodayRecharge);
		this.m_TotalRechargeLabel.text = string.Format(Global.GetErrorString("3000039"), ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nTotalRechange);
		// The same description text goes to both the description label and the no-recharge label.
		this.m_GuiZeDes.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_szContex;
		this.NoChargeLabel.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_szContex;
		this.RightScrollViewDesRecharge.ResetPosition();
		this.RightScrollViewDesNoRecharge.ResetPosition();
		bool flag = false;
		// Reward cells are thrown away and rebuilt when the task count differs from the grid's
		// child count, or when the activity's tab ID differs from the current one, or on first
		// entry. Otherwise the existing cells are reused by task position.
		if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nTaskNum != this.RightGrid.transform.childCount)
		{
			for (int j = 0; j < this.RightGrid.transform.childCount; j++)
			{
				GameObject gameObject = this.RightGrid.transform.GetChild(j).gameObject;
				UnityEngine.Object.Destroy(gameObject);
				this.RightGrid.Reposition();
			}
			this.m_RightCellObj.Clear();
			flag = true;
		}
		else if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nTabID != ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_nTabID || this.b_firstEnterUI)
		{
			for (int k = 0; k < this.RightGrid.transform.childCount; k++)
			{
				GameObject gameObject = this.RightGrid.transform.GetChild(k).gameObject;
				UnityEngine.Object.Destroy(gameObject);
				this.RightGrid.Reposition();
			}
			this.m_RightCellObj.Clear();
			flag = true;
		}
		// m_CurrentActivityIndex still holds the previous activity here, so the lists scroll back
		// to the top only when switching to a different activity.
		if (this.m_CurrentActivityIndex != index)
		{
			this.RightScrollViewRecharge.ResetPosition();
			this.RightScrollViewNoRecharge.ResetPosition();
		}
		GameObject gameObject2 = null;
		// Tasks are reordered before the cells are named, so each cell name is the task's position
		// in the sorted list, which GetAwards parses back.
		this.SortTask(index);
		for (int l = 0; l < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData.Count; l++)
		{
			// Tasks with status 3 get no cell.
			if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[l].m_nTaskStatus != 3)
			{
				if (flag)
				{
					gameObject2 = NGUITools.AddChild(this.RightGrid.transform.gameObject, this.prefab1);
					gameObject2.name = l.ToString();
					UIEventListener.Get(gameObject2).onClick = new UIEventListener.VoidDelegate(this.GetAwards);
					this.m_RightCellObj.Add(gameObject2);
				}
				else
				{
					gameObject2 = this.m_RightCellObj[l];
					UIEventListener.Get(gameObject2).onClick = new UIEventListener.VoidDelegate(this.GetAwards);
				}
				ActivitiesAwardsCell component = gameObject2.GetComponent<ActivitiesAwardsCell>();
				component.RefreshUI(index, l);
			}
		}
		this.RightGrid.repositionNow = true;
		// An activity without tasks forces the description sheet, because there is no reward list
		// to show.
		if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nTaskNum <= 0)
		{
			this.m_GuiZeLabel.text = Global.GetErrorString("3000040");
			this.GuiZeNowType = Activities.SheetTYPE.Desc;
			this.m_GuiZeDesObj.SetActive(true);
			this.m_AwardsObj.SetActive(false);
		}
		// The new index is stored only here, after the comparisons above have used the old one.
		ActivitiesTem component2 = this.m_leftCellObj[index].GetComponent<ActivitiesTem>();
		this.m_CurrentActivityIndex = index;
		component2.RefreshUI(index);
		// For sale types 2, 3 and 5, after data changes, a maxed-out purchase closes the popup. If
		// the popup is still open, its prices are recomputed.
		int m_IsSale = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_IsSale;
		if (m_IsSale == 2)
		{
			if (this.HasMaxCount)
			{
				this.m_KeyCard = 0;
				this.BuyObj.SetActive(false);
			}
			else if (this.BuyObj.activeSelf)
			{
				this.UpdateCellBuyPrice(m_IsSale);
			}
		}
		else if (m_IsSale == 3 || m_IsSale == 5)
		{
			if (this.HasMaxCount)
			{
				this.m_KeyCard = 0;
				this.BuyObj.SetActive(false);
			}
			else if (this.BuyObj.activeSelf)
			{
				this.UpdateCellBuyPrice(m_IsSale);
			}
		}
	}

	/// <summary>
	/// Returns the seconds from one date and time to another. Whole days come from parsing "Y-M-D"
	/// strings with Convert.ToDateTime, and the hour, minute and second differences are added. Hour
	/// 24 stands for end of day: from 23:00:00 to 24:00:00 on the same date gives 3600.
	/// </summary>
	private double SecondCalculate(int InitYears, int InitMonth, int InitDays, int InitHours, int InitMinutes, int InitSeconds, int EndYears, int EndMonth, int EndDays, int EndHours, int EndMinutes, int EndSeconds)
	{
		double num = 0.0;
		string text = InitYears.ToString();
		string text2 = InitMonth.ToString();
		string text3 = InitDays.ToString();
		string text4 = text + "-" + text2 + "-" + text3;
		string text5 = EndYears.ToString();
		string text6 = EndMonth.ToString();
		string text7 = EndDays.ToString();
		string text8 = text5 + "-" + text6 + "-" + text7;
		TimeSpan timeSpan = Convert.ToDateTime(text8).Subtract(Convert.ToDateTime(text4));
		num = (double)float.Parse(timeSpan.TotalSeconds.ToString());
		float num2 = (float)(EndHours - InitHours);
		float num3 = (float)(EndMinutes - InitMinutes);
		float num4 = (float)(EndSeconds - InitSeconds);
		return num + ((double)(num2 * 60f * 60f) + (double)(num3 * 60f) + (double)num4);
	}

	/// <summary>
	/// Called once a second. m_Countdown shows the time from now to the end, and m_Totaltime shows
	/// the length from start to end. The same condition types are used as in RightUIShow.
	/// </summary>
	private void ShowTime(int index)
	{
		switch (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenConditionType)
		{
		case 0:
		{
			int nOpenConditionParam = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1;
			int nOpenConditionParam2 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[1].m_nOpenConditionParam1;
			int nOpenConditionParam3 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[2].m_nOpenConditionParam1;
			int nOpenConditionParam4 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[3].m_nOpenConditionParam1;
			int nOpenConditionParam5 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[0].m_nOpenConditionParam2;
			int nOpenConditionParam6 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[1].m_nOpenConditionParam2;
			int nOpenConditionParam7 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[2].m_nOpenConditionParam2;
			int nOpenConditionParam8 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[3].m_nOpenConditionParam2;
			// The current UTC time goes through Unix seconds and back, which drops the fractions
			// of a second before the difference is taken.
			double timeBegin = Utility.DateTimeToUnixTime(DateTime.UtcNow);
			long unixTime = (long)timeBegin;
			DateTime dateTime2Test = Utility.DateTimeFromUnixTime(unixTime);
			double num = this.SecondCalculate(dateTime2Test.Year, dateTime2Test.Month, dateTime2Test.Day, dateTime2Test.Hour, dateTime2Test.Minute, dateTime2Test.Second, nOpenConditionParam5, nOpenConditionParam6, nOpenConditionParam7, nOpenConditionParam8, 0, 0);
			double num2 = this.SecondCalculate(nOpenConditionParam, nOpenConditionParam2, nOpenConditionParam3, nOpenConditionParam4, 0, 0, nOpenConditionParam5, nOpenConditionParam6, nOpenConditionParam7, nOpenConditionParam8, 0, 0);
			this.m_Countdown.text = this.GetTimeString(num, true);
			this.m_Totaltime.text = this.GetTimeString(num2, false);
			break;
		}
		case 1:
		{
			uint num3 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime;
			num3 += (uint)((ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1 - 1) * 24 * 60 * 60);
			DateTime dateTime = Utility.DateTimeFromUnixTime(num3);
			uint num4 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime;
			num4 += (uint)((ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[0].m_nOpenConditionParam2 - 1) * 24 * 60 * 60);
			DateTime dateTime2 = Utility.DateTimeFromUnixTime(num4);
			double timeBegin2 = Utility.DateTimeToUnixTime(DateTime.UtcNow);
			long unixTime2 = (long)timeBegin2;
			DateTime dateTime2Test = Utility.DateTimeFromUnixTime(unixTime2);
			double num5 = this.SecondCalculate(dateTime2Test.Year, dateTime2Test.Month, dateTime2Test.Day, dateTime2Test.Hour, dateTime2Test.Minute, dateTime2Test.Second, dateTime2.Year, dateTime2.Month, dateTime2.Day, 24, 0, 0);
			double num6 = this.SecondCalculate(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, dateTime2.Year, dateTime2.Month, dateTime2.Day, 24, 0, 0);
			this.m_Countdown.text = this.GetTimeString(num5, true);
			this.m_Totaltime.text = this.GetTimeString(num6, false);
			break;
		}
		case 2:
		{
			uint num7 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime;
			num7 += (uint)((ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1 - 1) * 24 * 60 * 60);
			DateTime dateTime = Utility.DateTimeFromUnixTime(num7);
			uint num8 = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime;
			num8 += (uint)((ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam2[0].m_nOpenConditionParam2 - 1) * 24 * 60 * 60);
			DateTime dateTime2 = Utility.DateTimeFromUnixTime(num8);
			double timeBegin3 = Utility.DateTimeToUnixTime(DateTime.UtcNow);
			long unixTime3 = (long)timeBegin3;
			DateTime dateTime2Test = Utility.DateTimeFromUnixTime(unixTime3);
			// Type 2 also truncates the countdown to whole seconds.
			double num10 = (double)((long)this.SecondCalculate(dateTime2Test.Year, dateTime2Test.Month, dateTime2Test.Day, dateTime2Test.Hour, dateTime2Test.Minute, dateTime2Test.Second, dateTime2.Year, dateTime2.Month, dateTime2.Day, 24, 0, 0));
			double num11 = this.SecondCalculate(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, dateTime2.Year, dateTime2.Month, dateTime2.Day, 24, 0, 0);
			this.m_Countdown.text = this.GetTimeString(num10, true);
			this.m_Totaltime.text = this.GetTimeString(num11, false);
			break;
		}
		case 3:
			this.m_Countdown.text = string.Format(Global.GetErrorString("3000034"), ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1.ToString());
			this.m_Totaltime.text = string.Empty;
			break;
		case 4:
			this.m_Countdown.text = string.Format(Global.GetErrorString("3000035"), ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_OpenConditionParam1[0].m_nOpenConditionParam1.ToString());
			this.m_Totaltime.text = string.Empty;
			break;
		case 5:
			this.m_Countdown.text = Global.GetErrorString("3000036");
			this.m_Totaltime.text = string.Empty;
			break;
		case 6:
		{
			double timeBegin4 = Utility.DateTimeToUnixTime(DateTime.UtcNow);
			long unixTime4 = (long)timeBegin4;
			DateTime dateTime2Test = Utility.DateTimeFromUnixTime(unixTime4);
			// Type 6 ends at 24:00 of today's local date. On the same date the total is 24 times
			// 3600 = 86400, which shows as one day.
			double num12 = this.SecondCalculate(dateTime2Test.Year, dateTime2Test.Month, dateTime2Test.Day, dateTime2Test.Hour, dateTime2Test.Minute, dateTime2Test.Second, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 24, 0, 0);
			double num13 = this.SecondCalculate(dateTime2Test.Year, dateTime2Test.Month, dateTime2Test.Day, 0, 0, 0, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 24, 0, 0);
			this.m_Countdown.text = this.GetTimeString(num12, true);
			this.m_Totaltime.text = this.GetTimeString(num13, false);
			break;
		}
		case 7:
		{
			DateTime dateTime3 = Utility.DateTimeFromUnixTime(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenTime);
			int num14 = (int)dateTime3.DayOfWeek;
			num14 = ((num14 != 0) ? num14 : 7);
			int year = dateTime3.AddDays((double)(1 - num14)).Year;
			int year2 = dateTime3.AddDays((double)(7 - num14)).Year;
			int month = dateTime3.AddDays((double)(1 - num14)).Month;
			int month2 = dateTime3.AddDays((double)(7 - num14)).Month;
			int day = dateTime3.AddDays((double)(1 - num14)).Day;
			int day2 = dateTime3.AddDays((double)(7 - num14)).Day;
			double timeBegin5 = Utility.DateTimeToUnixTime(DateTime.UtcNow);
			long unixTime5 = (long)timeBegin5;
			DateTime dateTime2Test = Utility.DateTimeFromUnixTime(unixTime5);
			double num15 = this.SecondCalculate(dateTime2Test.Year, dateTime2Test.Month, dateTime2Test.Day, dateTime2Test.Hour, dateTime2Test.Minute, dateTime2Test.Second, year2, month2, day2, 24, 0, 0);
			double num16 = this.SecondCalculate(year, month, day, 0, 0, 0, year2, month2, day2, 24, 0, 0);
			this.m_Countdown.text = this.GetTimeString(num15, true);
			this.m_Totaltime.text = this.GetTimeString(num16, false);
			break;
		}
		}
	}

	/// <summary>
	/// Formats seconds as optional days plus hh:mm:ss for a countdown. For a total, it shows days
	/// alone when at least one day, otherwise hh:mm:ss. Zero or negative gives "00:00:00". For
	/// example, 90061 seconds is 1 day, 1 hour, 1 minute and 1 second: "1" plus the day text plus
	/// "01:01:01" as a countdown, or the day part alone as a total.
	/// </summary>
	public string GetTimeString(double m_Countdown, bool IsCountdown)
	{
		if (m_Countdown <= 0.0)
		{
			return "00:00:00";
		}
		int num = (int)m_Countdown / 86400;
		// With a day or more, hours are taken from the remainder after whole days; otherwise from
		// the whole amount.
		int num2 = (num >= 1) ? ((int)m_Countdown % 86400 / 3600) : ((int)m_Countdown / 3600);
		int num3 = (int)m_Countdown % 3600 / 60;
		// Seconds stay a double, so a value with a fraction would print its decimals.
		double num4 = m_Countdown % 60.0;
		string text = num3.ToString();
		string text2 = num2.ToString();
		string text3 = num4.ToString();
		string text4 = string.Empty;
		// More than one day uses one day text, and exactly one day uses the other.
		if (num > 1)
		{
			text4 = num.ToString() + Global.GetErrorString("28780");
		}
		else
		{
			text4 = num.ToString() + Global.GetErrorString("28779");
		}
		if (num < 1)
		{
			text4 = string.Empty;
		}
		if (num2 < 10)
		{
			text2 = "0" + text2;
		}
		if (num3 < 10)
		{
			text = "0" + text;
		}
		if (num4 < 10.0)
		{
			text3 = "0" + text3;
		}
		if (IsCountdown)
		{
			return text4 + text2 + ":" + text + ":" + text3;
		}
		if (num < 1)
		{
			return text2 + ":" + text + ":" + text3;
		}
		return text4;
	}

	/// <summary>
	/// Reorders the activity's task list in place. Sale type 4 sorts by task ID. Other types put
	/// status 1 first, then statuses 0 and 3 in their earlier order, then status 2. A task with any
	/// other status is not put back once the list is cleared.
	/// </summary>
	private void SortTask(int index)
	{
		List<ClientDefine.S_ActivityTask> list = new List<ClientDefine.S_ActivityTask>();
		List<ClientDefine.S_ActivityTask> list2 = new List<ClientDefine.S_ActivityTask>();
		List<ClientDefine.S_ActivityTask> list3 = new List<ClientDefine.S_ActivityTask>();
		if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_IsSale == 4)
		{
			this.SortByID(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData);
		}
		else
		{
			for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData.Count; i++)
			{
				switch (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[i].m_nTaskStatus)
				{
				case 0:
					list2.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[i]);
					break;
				case 1:
					list.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[i]);
					break;
				case 2:
					list3.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[i]);
					break;
				case 3:
					list2.Add(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[i]);
					break;
				}
			}
			ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData.Clear();
			for (int j = 0; j < list.Count; j++)
			{
				ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData.Add(list[j]);
			}
			for (int k = 0; k < list2.Count; k++)
			{
				ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData.Add(list2[k]);
			}
			for (int l = 0; l < list3.Count; l++)
			{
				ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData.Add(list3[l]);
			}
		}
	}

	/// <summary>
	/// Switches between the reward list and the description. Going to the description hides the
	/// recharge labels and button. Coming back shows them again only when the activity still needs
	/// opening.
	/// </summary>
	private void GuiZeAndAwards(GameObject btn)
	{
		if (this.GuiZeNowType == Activities.SheetTYPE.Award)
		{
			this.m_GuiZeLabel.text = Global.GetErrorString("3000040");
			this.GuiZeNowType = Activities.SheetTYPE.Desc;
			this.m_GuiZeDesObj.SetActive(true);
			this.m_AwardsObj.SetActive(false);
			this.m_TodayRechargeLabel.gameObject.SetActive(false);
			this.m_TotalRechargeLabel.gameObject.SetActive(false);
			this.m_Recharge.SetActive(false);
			this.RightScrollViewDesRecharge.ResetPosition();
			this.RightScrollViewDesNoRecharge.ResetPosition();
		}
		else if (this.GuiZeNowType == Activities.SheetTYPE.Desc)
		{
			this.m_GuiZeLabel.text = Global.GetErrorString("3000041");
			this.GuiZeNowType = Activities.SheetTYPE.Award;
			this.m_GuiZeDesObj.SetActive(false);
			this.m_AwardsObj.SetActive(true);
			if (this.m_bNeedOpen)
			{
				this.ShowBtnState();
			}
			this.RightScrollViewRecharge.ResetPosition();
			this.RightScrollViewNoRecharge.ResetPosition();
		}
	}

	/// <summary>
	/// Shows the diamonds and VIP level needed to open the activity, and the button to do it.
	/// </summary>
	private void ShowBtnState()
	{
		this.m_TodayRechargeLabel.gameObject.SetActive(true);
		this.m_TotalRechargeLabel.gameObject.SetActive(true);
		this.m_TodayRechargeLabel.text = string.Format(Global.GetErrorString("28497"), this.m_iNeedDia.ToString());
		this.m_TotalRechargeLabel.text = string.Format(Global.GetErrorString("2000024"), this.m_iNeedVip.ToString());
		this.m_Recharge.SetActive(true);
		if (this.m_BuyActiyDesc != null)
		{
			this.m_BuyActiyDesc.text = Global.GetErrorString("3000093");
		}
	}

	/// <summary>
	/// Changes the right list only when the need-open state changes. Going to need-open shrinks the
	/// clip height to 225 and moves the list up by 24. Leaving it restores 298 and -12. When the
	/// state is unchanged and needs opening, only the labels are refreshed.
	/// </summary>
	public void ResetPanelPos()
	{
		if (!this.m_bLastNeedOpen && !this.m_bNeedOpen)
		{
			return;
		}
		if (this.m_bLastNeedOpen && this.m_bNeedOpen)
		{
			this.ShowBtnState();
			return;
		}
		float num = 0f;
		float z = 0f;
		Transform parent = this.RightScrollViewNoRecharge.transform.parent;
		if (!this.m_bNeedOpen && this.m_bLastNeedOpen)
		{
			z = 298f;
			num = -12f;
			this.m_TodayRechargeLabel.gameObject.SetActive(false);
			this.m_TotalRechargeLabel.gameObject.SetActive(false);
			this.m_Recharge.SetActive(false);
		}
		if (this.m_bNeedOpen && !this.m_bLastNeedOpen)
		{
			z = 225f;
			num = 24f;
			this.ShowBtnState();
		}
		// SetRect keeps the current clip x and width and sets the centre y to -33 and the new
		// height.
		this.RightScrollViewNoRecharge.panel.SetRect(this.RightScrollViewNoRecharge.panel.finalClipRegion.x, -33f, this.RightScrollViewNoRecharge.panel.finalClipRegion.z, z);
		// The view is given back its own parent, and then its local transform and clip offset are
		// reset before it scrolls to the top.
		this.RightScrollViewNoRecharge.transform.parent = parent;
		this.RightScrollViewNoRecharge.transform.localPosition = new Vector3(0f, num, 0f);
		this.RightScrollViewNoRecharge.transform.localRotation = Quaternion.identity;
		this.RightScrollViewNoRecharge.transform.localScale = Vector3.one;
		this.RightScrollViewNoRecharge.panel.clipOffset = new Vector2(0f, 0f);
		this.RightScrollViewNoRecharge.ResetPosition();
	}

	/// <summary>
	/// Checks the VIP level, then diamonds, against the values for the current activity, and stops
	/// at the first shortfall with a message. Otherwise it sends an open request with the
	/// activity's tab ID.
	/// </summary>
	private void GoRechargeFunc(GameObject recharge)
	{
		if (VipInfo.MyLevel < this.m_iNeedVip)
		{
			TextLabel.Active.SetTextLabel(string.Format(Global.GetErrorString("2000024"), this.m_iNeedVip.ToString()));
			return;
		}
		if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond < this.m_iNeedDia)
		{
			TextLabel.Active.getTextLabel("26993");
			return;
		}
		CXMjlmOpenActivity cXMjlmOpenActivity = new CXMjlmOpenActivity();
		ClientDefine.S_ActivityData s_ActivityData = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex];
		cXMjlmOpenActivity.ActivityID = s_ActivityData.m_nTabID;
		cXMjlmOpenActivity.SetHeaderData();
		ClientDataManager.SendGamePacket(cXMjlmOpenActivity);
	}

	/// <summary>
	/// Highlights the clicked cell, comparing list positions with the activity index parsed from
	/// the name, and shows its activity.
	/// </summary>
	private void ShowActivityInfo(GameObject info)
	{
		int num = int.Parse(info.name);
		for (int i = 0; i < this.m_leftCellObj.Count; i++)
		{
			if (i == num)
			{
				this.m_leftCellObj[i].transform.FindChild("Bright").gameObject.SetActive(true);
			}
			else
			{
				this.m_leftCellObj[i].transform.FindChild("Bright").gameObject.SetActive(false);
				// The sheet goes back to the reward list inside the loop's non-matching branch, so
				// this happens only when there is at least one other cell.
				this.m_GuiZeLabel.text = Global.GetErrorString("3000041");
				this.GuiZeNowType = Activities.SheetTYPE.Award;
				this.m_GuiZeDesObj.SetActive(false);
				this.m_AwardsObj.SetActive(true);
			}
		}
		this.RefreshRightUI(num);
	}

	/// <summary>
	/// m_Index is stored before the bounds checks, so BuyItem later sees the clicked task. The
	/// activity's m_IsSale picks what happens next.
	/// </summary>
	private void GetAwards(GameObject awards)
	{
		int num = int.Parse(awards.name);
		this.m_Index = num;
		if (this.m_CurrentActivityIndex >= ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Count)
		{
			return;
		}
		ClientDefine.S_ActivityData s_ActivityData = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex];
		if (num >= s_ActivityData.m_aTaskData.Count)
		{
			return;
		}
		ClientDefine.S_ActivityTask s_ActivityTask = s_ActivityData.m_aTaskData[num];
		if (s_ActivityData.m_IsSale == 0)
		{
			// Type 0 rewards are refused with a message while the activity still needs opening.
			if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_nOpenType == 1 && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_nOpenStatus == 0)
			{
				TextLabel.Active.getTextLabel("28498");
				this.BuyObj.SetActive(false);
				return;
			}
			CXMjlmGetActivityReward cXMjlmGetActivityReward = new CXMjlmGetActivityReward();
			cXMjlmGetActivityReward.ActivityID = s_ActivityData.m_nTabID;
			cXMjlmGetActivityReward.TaskIndex = s_ActivityTask.m_nTaskIndex;
			cXMjlmGetActivityReward.TaskID = s_ActivityTask.m_nTaskID;
			cXMjlmGetActivityReward.SetHeaderData();
			ClientDataManager.SendGamePacket(cXMjlmGetActivityReward);
			this.BuyObj.SetActive(false);
		}
		else if (s_ActivityData.m_IsSale == 4)
		{
			CXMjlmGetActivityReward cXMjlmGetActivityReward2 = new CXMjlmGetActivityReward();
			cXMjlmGetActivityReward2.ActivityID = s_ActivityData.m_nTabID;
			cXMjlmGetActivityReward2.TaskIndex = s_ActivityTask.m_nTaskIndex;
			cXMjlmGetActivityReward2.TaskID = s_ActivityTask.m_nTaskID;
			cXMjlmGetActivityReward2.SetHeaderData();
			ClientDataManager.SendGamePacket(cXMjlmGetActivityReward2);
		}
		else if (s_ActivityData.m_IsSale == 2 || s_ActivityData.m_IsSale == 3 || s_ActivityData.m_IsSale == 5)
		{
			// Sale types first record the task ID, then refuse when the purchase count is already
			// maxed; otherwise they open the popup.
			if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity != null && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Count > this.m_CurrentActivityIndex && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData != null && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData.Count > this.m_Index)
			{
				this.m_KeyCard = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_Index].m_nTaskID;
			}
			if (this.HasMaxCount)
			{
				this.BuyObj.SetActive(false);
				TextLabel.Active.getTextLabel("28288");
			}
			else
			{
				this.BuyObj.SetActive(true);
				this.SetBuyInfo(num);
			}
		}
		else
		{
			this.BuyObj.SetActive(true);
			this.SetBuyInfo(num);
		}
	}

	/// <summary>
	/// Fills the purchase popup for task index and records it in m_ShowTipsIndex. For sale types 2,
	/// 3 and 5 it switches to the buy-one/buy-all layout that BuyItemToClose restores.
	/// </summary>
	private void SetBuyInfo(int index)
	{
		this.m_FirstReChargeLabel.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_szTitle;
		this.m_ShowTipsIndex = index;
		int num = 0;
		int m_IsSale = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_IsSale;
		if (m_IsSale == 2 || m_IsSale == 3 || m_IsSale == 5)
		{
			this.m_BuyItemBtn.SetActive(false);
			this.m_BoxOldObj.transform.parent.gameObject.SetActive(false);
			this.m_BuyHeroAtlasObj.SetActive(true);
		}
		// Slot i shows reward i, so the reward count must not exceed the slot lists. A reward
		// whose item data is missing leaves its slot as it was.
		for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[index].m_RawardDataID.Count; i++)
		{
			int m_nRawardType = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_IsSale;
			if (m_nRawardType == 2 || m_nRawardType == 3 || m_nRawardType == 5)
			{
				this.m_BoxOldNum.text = Global.GetErrorString("28287");
				this.m_BoxCurrentNum.transform.parent.gameObject.SetActive(false);
				for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_RawardDataNum.Count; j++)
				{
					string currentType = UIGlobal.GetCurrentType(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_nRawardType);
					this.m_BoxOldObj.spriteName = currentType;
					this.m_BoxCurrentObj.spriteName = currentType;
					this.m_BuyOneSpr.spriteName = currentType;
					this.m_BuyAllSpr.spriteName = currentType;
				}
				// Price rule, applied to the times already bought (m_nTaskOverReality1): with
				// none, the price is m_nCurrentPrice; with n, it is floor(price + price × rate ×
				// n). For example, price 100, rate 0.5 and n 2 gives 200.
				int nTaskOverReality = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_nTaskOverReality1;
				int m_nCurrentPrice = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_nCurrentPrice;
				float num3 = 0f;
				// The rate comes from game info: the shop rate for type 3, the hero rate for type
				// 2, and 0 for type 5, which keeps the price fixed.
				if (m_IsSale == 3)
				{
					num3 = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ItemShopRate;
				}
				else if (m_IsSale == 2)
				{
					num3 = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ActivityHeroPriceRate;
				}
				else if (m_IsSale == 5)
				{
					num3 = 0f;
				}
				this.m_NeedPicPageDiamond = ((nTaskOverReality <= 0) ? m_nCurrentPrice : Mathf.FloorToInt((float)m_nCurrentPrice + (float)m_nCurrentPrice * num3 * (float)nTaskOverReality));
				this.m_Old.text = this.m_NeedPicPageDiamond.ToString();
				this.m_BuyOneDes.text = Global.GetErrorString("28287");
				this.m_BuyOnePrice.text = this.m_NeedPicPageDiamond.ToString();
				// Buy-all adds the prices of every purchase from n up to m_nOldPrice - 1. With the
				// example above and m_nOldPrice 4, this is 200 + 250 = 450.
				int num4 = 0;
				int oldPrice = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[index].m_nOldPrice;
				for (int k = nTaskOverReality; k < oldPrice; k++)
				{
					num4 += Mathf.FloorToInt((float)m_nCurrentPrice + (float)m_nCurrentPrice * num3 * (float)k);
				}
				this.m_BuyAllDes.text = Global.GetErrorString("28287");
				this.m_BuyAllPrice.text = num4.ToString();
			}
			else
			{
				this.m_BoxCurrentNum.transform.parent.gameObject.SetActive(true);
				this.m_BoxOldNum.text = Global.GetErrorString("28045");
				this.m_BoxCurrentNum.text = Global.GetErrorString("28046");
				this.m_Old.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[index].m_nOldPrice.ToString();
				this.m_Current.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[index].m_nCurrentPrice.ToString();
			}
			if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[index].m_RawardDataID[i].m_nRawardDataID > 0)
			{
				ItemData itemData = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[index].m_RawardDataID[i].m_nRawardDataID);
				if (itemData == null)
				{
					continue;
				}
				this.m_Item[i].SetActive(true);
				this.m_ColorBack[i].gameObject.SetActive(true);
				this.m_Icon[i].gameObject.SetActive(true);
				this.m_Frame[i].gameObject.SetActive(true);
				this.m_Num[i].gameObject.SetActive(true);
				this.m_ColorBack[i].spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
				ABLoader.setItemIcon(this.m_Icon[i], itemData.m_Icon);
				this.m_Frame[i].spriteName = UIGlobal.FrameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
				this.m_Num[i].text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[index].m_RawardDataNum[i].m_nRawardDataNum.ToString();
			}
			else
			{
				this.m_Item[i].SetActive(false);
				this.m_ColorBack[i].gameObject.SetActive(false);
				this.m_Icon[i].gameObject.SetActive(false);
				this.m_Frame[i].gameObject.SetActive(false);
				this.m_Num[i].gameObject.SetActive(false);
			}
		}
		// Counts the rewards with item data, to choose a centred layout for that many slots.
		for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[index].m_RawardDataID.Count; j++)
		{
			ItemData itemData2 = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[index].m_RawardDataID[j].m_nRawardDataID);
			if (itemData2 != null)
			{
				num++;
			}
		}
		// Sets x positions for 1 to 5 slots. Three gives 0, -96 and 96. Other counts keep the
		// previous positions.
		switch (num)
		{
		case 1:
			this.m_Item[0].transform.localPosition = new Vector3(0f, this.m_Item[0].transform.localPosition.y, this.m_Item[0].transform.localPosition.z);
			break;
		case 2:
			this.m_Item[0].transform.localPosition = new Vector3(-50f, this.m_Item[0].transform.localPosition.y, this.m_Item[0].transform.localPosition.z);
			this.m_Item[1].transform.localPosition = new Vector3(50f, this.m_Item[1].transform.localPosition.y, this.m_Item[1].transform.localPosition.z);
			break;
		case 3:
			this.m_Item[0].transform.localPosition = new Vector3(0f, this.m_Item[0].transform.localPosition.y, this.m_Item[0].transform.localPosition.z);
			this.m_Item[1].transform.localPosition = new Vector3(-96f, this.m_Item[1].transform.localPosition.y, this.m_Item[1].transform.localPosition.z);
			this.m_Item[2].transform.localPosition = new Vector3(96f, this.m_Item[2].transform.localPosition.y, this.m_Item[2].transform.localPosition.z);
			break;
		case 4:
			this.m_Item[0].transform.localPosition = new Vector3(-50f, this.m_Item[0].transform.localPosition.y, this.m_Item[0].transform.localPosition.z);
			this.m_Item[1].transform.localPosition = new Vector3(50f, this.m_Item[1].transform.localPosition.y, this.m_Item[1].transform.localPosition.z);
			this.m_Item[2].transform.localPosition = new Vector3(-150f, this.m_Item[2].transform.localPosition.y, this.m_Item[2].transform.localPosition.z);
			this.m_Item[3].transform.localPosition = new Vector3(150f, this.m_Item[3].transform.localPosition.y, this.m_Item[3].transform.localPosition.z);
			break;
		case 5:
			this.m_Item[0].transform.localPosition = new Vector3(-191f, this.m_Item[0].transform.localPosition.y, this.m_Item[0].transform.localPosition.z);
			this.m_Item[1].transform.localPosition = new Vector3(-96f, this.m_Item[1].transform.localPosition.y, this.m_Item[1].transform.localPosition.z);
			this.m_Item[2].transform.localPosition = new Vector3(0f, this.m_Item[2].transform.localPosition.y, this.m_Item[2].transform.localPosition.z);
			this.m_Item[3].transform.localPosition = new Vector3(96f, this.m_Item[3].transform.localPosition.y, this.m_Item[3].transform.localPosition.z);
			this.m_Item[4].transform.localPosition = new Vector3(191f, this.m_Item[4].transform.localPosition.y, this.m_Item[4].transform.localPosition.z);
			break;
		}
	}

	/// <summary>
	/// Used by both single-buy buttons.
	/// </summary>
	private void BuyItemOpen(GameObject m_Buy)
	{
		this.m_IsAll = 0;
		this.BuyItem();
	}

	private void BuyAllItemOpen(GameObject m_Buy)
	{
		this.m_IsAll = 1;
		this.BuyItem();
	}

	/// <summary>
	/// Sends a purchase or claim request for task m_Index of the current activity, with the m_IsAll
	/// flag set by the button.
	/// </summary>
	private void BuyItem()
	{
		int num = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_nTabID;
		// Tab IDs from 501 to 599 require a VIP level, which is taken from the task's
		// m_nTaskOverType.
		if (num > 500 && num / 100 == 5)
		{
			int vipCon = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_Index].m_nTaskOverType;
			ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
			if (playerInfo.m_vip < vipCon)
			{
				TextLabel.Active.SetTextLabel(string.Format(Global.GetErrorString("2000024"), vipCon.ToString()));
				return;
			}
		}
		if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity != null && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity.Count > this.m_CurrentActivityIndex && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData != null && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData.Count > this.m_Index)
		{
			this.m_KeyCard = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_Index].m_nTaskID;
		}
		int m_IsSale = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_IsSale;
		// Sale types stop when the count is maxed, or when the single price in
		// m_NeedPicPageDiamond exceeds the player's diamonds; in that case the recharge panel
		// opens.
		if (m_IsSale == 2 || m_IsSale == 3 || m_IsSale == 5)
		{
			if (this.HasMaxCount)
			{
				this.BuyObj.SetActive(false);
				TextLabel.Active.getTextLabel("28288");
				return;
			}
			if (this.m_NeedPicPageDiamond > ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond)
			{
				this.BuyObj.SetActive(false);
				GoRecharge.Active.RefreshUI();
				return;
			}
		}
		CXMjlmGetActivityReward cXMjlmGetActivityReward = new CXMjlmGetActivityReward();
		cXMjlmGetActivityReward.ActivityID = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_nTabID;
		cXMjlmGetActivityReward.TaskIndex = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_Index].m_nTaskIndex;
		// The task ID sent is m_KeyCard, not the ID read from m_Index.
		cXMjlmGetActivityReward.TaskID = this.m_KeyCard;
		cXMjlmGetActivityReward.IsAll = this.m_IsAll;
		cXMjlmGetActivityReward.SetHeaderData();
		ClientDataManager.SendGamePacket(cXMjlmGetActivityReward);
	}

	/// <summary>
	/// Recomputes the popup prices for m_ShowTipsIndex, with the same rule and rates as SetBuyInfo,
	/// after the data has changed.
	/// </summary>
	private void UpdateCellBuyPrice(int ItemShopType)
	{
		for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_RawardDataNum.Count; i++)
		{
			string currentType = UIGlobal.GetCurrentType(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_nRawardType);
			this.m_BoxOldObj.spriteName = currentType;
			this.m_BoxCurrentObj.spriteName = currentType;
			this.m_BuyOneSpr.spriteName = currentType;
			this.m_BuyAllSpr.spriteName = currentType;
		}
		int nTaskOverReality = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_nTaskOverReality1;
		int m_nCurrentPrice = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_nCurrentPrice;
		float num2 = 0f;
		if (ItemShopType == 2)
		{
			num2 = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ActivityHeroPriceRate;
		}
		else if (ItemShopType == 3)
		{
			num2 = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ItemShopRate;
		}
		else if (ItemShopType == 5)
		{
			num2 = 0f;
		}
		this.m_NeedPicPageDiamond = ((nTaskOverReality <= 0) ? m_nCurrentPrice : Mathf.FloorToInt((float)m_nCurrentPrice + (float)m_nCurrentPrice * num2 * (float)nTaskOverReality));
		this.m_Old.text = this.m_NeedPicPageDiamond.ToString();
		this.m_BuyOneDes.text = Global.GetErrorString("28287");
		this.m_BuyOnePrice.text = this.m_NeedPicPageDiamond.ToString();
		int num3 = 0;
		int oldPrice = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_nOldPrice;
		for (int j = nTaskOverReality; j < oldPrice; j++)
		{
			num3 += Mathf.FloorToInt((float)m_nCurrentPrice + (float)m_nCurrentPrice * num2 * (float)j);
		}
		this.m_BuyAllDes.text = Global.GetErrorString("28287");
		this.m_BuyAllPrice.text = num3.ToString();
	}

	/// <summary>
	/// Closes the popup only when the current activity is not of sale type 2, 3 or 5.
	/// </summary>
	public void BuyItemClose(GameObject m_close)
	{
		if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_IsSale != 2 && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_IsSale != 3 && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_IsSale != 5)
		{
			this.BuyObj.SetActive(false);
		}
	}

	/// <summary>
	/// Closes the popup and puts back the single-buy button and price box that SetBuyInfo hides for
	/// sale types.
	/// </summary>
	public void BuyItemToClose(GameObject m_close)
	{
		this.BuyObj.SetActive(false);
		this.m_BuyItemBtn.SetActive(true);
		this.m_BoxOldObj.transform.parent.gameObject.SetActive(true);
		this.m_BuyHeroAtlasObj.SetActive(false);
	}

	/// <summary>
	/// On press, shows a tooltip for the reward whose slot number follows "ColorBack" in the object
	/// name, read from task m_ShowTipsIndex. On release, closes the tooltip.
	/// </summary>
	private void OnPress(GameObject itemObj, bool IsOver)
	{
		if (IsOver)
		{
			int index = int.Parse(itemObj.name.Replace("ColorBack", string.Empty));
			int nRawardDataID = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[this.m_CurrentActivityIndex].m_aTaskData[this.m_ShowTipsIndex].m_RawardDataID[index].m_nRawardDataID;
			ItemData itemData = DataTables.GetItemData(nRawardDataID);
			if (itemData != null)
			{
				ItemToolTips.Active.ShowTips(itemObj, itemData);
			}
		}
		else
		{
			ItemToolTips.Active.Close();
		}
	}

	private void NewActicityClick(GameObject obj)
	{
		newActivity.Active.RefreshUI();
	}

	/// <summary>
	/// Each branch hides m_NewActivityObj, so it ends up hidden whatever the new-activity count and
	/// level are.
	/// </summary>
	private void ShowNewActivity()
	{
		ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		if (ClientDataManager.CurrNewPlayerData.m_AllNewActivity != null)
		{
			if (ClientDataManager.CurrNewPlayerData.m_AllNewActivity.m_Num > 0 && ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ActivityPointLevel <= playerInfo.m_teamLevel)
			{
				this.m_NewActivityObj.SetActive(false);
			}
			else
			{
				this.m_NewActivityObj.SetActive(false);
			}
		}
		else
		{
			this.m_NewActivityObj.SetActive(false);
		}
	}

	/// <summary>
	/// Desc shows m_GuiZeDesObj, and Award shows the reward list in m_AwardsObj.
	/// </summary>
	private enum SheetTYPE
	{
		Desc,
		Award
	}
}
