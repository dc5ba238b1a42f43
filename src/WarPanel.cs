/*
 * Builds the war menu's two entries, one for the expedition and one for the boss fight, and routes
 * clicks on them to the matching server request. UpdateType recreates both entries from a prefab
 * each time the panel enters Idle, naming them "1" and "2"; OpenDetail parses those names into
 * m_currentType, and ClickWowHit and UpdateFightUIState search for them. An entry is grayed and
 * labelled with its open level while the team level is below it, and the boss entry is also grayed
 * while m_ServerBossData reports it closed. getCurrentPanel maps m_currentType to a detail panel
 * that ContinueShowWin brings on screen and HideTrialDetail moves away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WarPanel : BasePanel {
	public UIGrid m_UITypeGrid;
	public GameObject m_WowhitPanel;
	public GameObject m_WarExpedition;
	public UIScrollBar m_myScrollBar;
	public Transform m_DarkBGTrans;
    public Material m_GrayIconMaterial;
    public Material m_NormalIconMaterial;
	/// <summary>
	/// 0 selects no detail panel; OpenDetail sets 1 or 2.
	/// </summary>
	public int m_currentType = 0;
	public bool m_QuestWowHitInfo = false;

	/// <summary>
	/// When false, the next ContinueShowWin skips the scale-in once and then resets this to true.
	/// </summary>
	[HideInInspector]
	public bool m_needAnimation = true;
    public UILabel m_Title;
    public bool m_enterFormation = false;
    /// <summary>
    /// Only the first instance that wakes is stored here.
    /// </summary>
    public static WarPanel Active = null;
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
		// The grid's parent is expected to carry the scroll view, and pivoting its content left
		// keeps the entries anchored from the left edge.
		UIScrollView scrollView = m_UITypeGrid.transform.parent.GetComponent<UIScrollView> ();
		if(scrollView != null)
		{
			scrollView.contentPivot = UIWidget.Pivot.Left;
		}
    }

	// Use this for initialization
	void Start () {
        if (m_Title != null)
        {
            m_Title.text = Global.GetErrorString("28571");
        }

	}

    /// <summary>
    /// Entries are rebuilt on every entry into Idle, before the base class handles the state
    /// change.
    /// </summary>
    public override void EnterState(BasePanel.PanelState state)
    {
		if (state == BasePanel.PanelState.Idle)
        {
            UpdateType();
        }
        base.EnterState(state);
    }
	public void UpdateType() {
		List<Transform> ltform = m_UITypeGrid.GetChildList ();
		// Old entries are destroyed before two new ones are added, so the grid never holds more
		// than one of each name once the destroys complete.
		foreach(Transform obj in ltform) {
			Destroy(obj.gameObject);
		}
		ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		ClientDataManager.CurrNewPlayerData.SortTypeTrial();
		GameObject TypePic = (GameObject)Resources.Load("UI/Challenge/WarType");
        // Runs for i = 1 and 2 only; the loop index becomes the entry name and selects the icon
        // texture War1 or War2.
        for (int i = 1; i < 3; ++i)
        {
			GameObject ok = NGUITools.AddChild (m_UITypeGrid.gameObject, TypePic);
            ok.name = i.ToString();
			UIEventListener.Get(ok).onClick = OpenDetail;
			UILabel name = ok.transform.FindChild("Name").GetComponent<UILabel>();
			UITexture pic = ok.transform.FindChild("Icon").GetComponent<UITexture>();
			UILabel level = ok.transform.FindChild("Level").GetComponent<UILabel>();
			pic.mainTexture = (Texture)Resources.Load<Texture>("TrialTypeIcon/War"+i.ToString());
            if (i == 1)
            {
                name.text = Global.GetErrorString("28478");
                // While locked, the open-level label shows and the icon uses the grayed shader;
                // once unlocked, the label hides and the colored shader is used.
                if (IsLevelLimit(1))
                {
                    level.enabled = true;
                    pic.shader = Shader.Find("Unlit/Transparent Grayed");
                    level.text = string.Format(Global.GetErrorString("278627"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionOpenLevel.ToString());
                }
                else
                {
                    level.enabled = false;
                    pic.shader = Shader.Find("Unlit/Transparent Colored");
                }
                
            }
            if (i == 2) 
            {
                name.text = Global.GetErrorString("28406");
                bool isOpen = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen == 1 ? true : false;
                // The label text is the open level while locked and a fixed message otherwise.
                if (IsLevelLimit(2))
                {
                    level.text = string.Format(Global.GetErrorString("278627"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BossFightOpenLevel.ToString());
                }
                else
                {
                    level.text = Global.GetErrorString("28468");
                    level.enabled = isOpen ? false : true;
                }
                UpdateFightUIState(isOpen, false);
                // Whatever the branch above set, the label ends up hidden when the boss is open
                // and shown when it is closed.
                level.enabled = isOpen ? false : true;
            }
		}
		// The grid lays out on request, and the scroll view is reset after the frame ends.
		m_UITypeGrid.repositionNow = true;
		StartCoroutine(delayedReposition(m_UITypeGrid));
	}
    /// <summary>
    /// Acts as a click on entry "2", so it does nothing until UpdateType has built the entries.
    /// </summary>
    public void ClickWowHit()
    {
        if (m_UITypeGrid != null)
        {
            int childCount = m_UITypeGrid.transform.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                Transform child = m_UITypeGrid.transform.GetChild(i);

                if (child != null && child.gameObject.name == "2")
                {
                    OpenDetail(child.gameObject);
                    break;
                }
            }
        }
        
    }
    /// <summary>
    /// Regrays or restores the boss entry's icon by swapping materials; with _check it also
    /// refreshes the level label, activating its object if it was inactive.
    /// </summary>
    public void UpdateFightUIState(bool _open, bool _check)
    {
        if (m_UITypeGrid != null)
        {
            int childCount = m_UITypeGrid.transform.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                Transform child = m_UITypeGrid.transform.GetChild(i);

                if (child != null && child.gameObject.name == "2")
                {
                    if (_check)
                    {
                        Transform levelTrans = child.transform.FindChild("Level");
                        if (levelTrans != null)
                        {
                            if (!levelTrans.gameObject.activeInHierarchy)
                            {
                                levelTrans.gameObject.SetActive(true);
                            }
                            UILabel level = levelTrans.GetComponent<UILabel>();
                            if (IsLevelLimit(2))
                            {
                                level.text = string.Format(Global.GetErrorString("278627"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BossFightOpenLevel.ToString());
                            }
                            else
                            {
                                level.text = Global.GetErrorString("28468");
                            }
                            level.enabled = _open ? false : true;
                        }
                    }
                    if (_open)
                    {
                        child.transform.FindChild("Icon").GetComponent<UITexture>().material = m_NormalIconMaterial;
                    }
                    else
                    {
                        child.transform.FindChild("Icon").GetComponent<UITexture>().material = m_GrayIconMaterial;
                    }
                }
            }
            
        }
    }
	/// <summary>
	/// Waits for the end of the current frame before snapping the parent scroll view to its left
	/// pivot.
	/// </summary>
	private IEnumerator delayedReposition (UIGrid grid) {
		yield return new WaitForEndOfFrame();
		UIScrollView portraitScrollView = grid.transform.parent.GetComponent<UIScrollView>();
		if(portraitScrollView != null)
		{
			portraitScrollView.SetPosition(UIWidget.Pivot.Left);
		}
	}
    public void OpenDetail(GameObject obj)
    {
        // The clicked object's name must parse as an integer, which holds for entries built by
        // UpdateType.
        m_currentType = int.Parse(obj.name);

        if (m_currentType == 1)
        {
            if (!IsLevelLimit(1))
            {
                // Opening the expedition resets the page index to 0 before requesting its data.
                ClientDataManager.CurrNewPlayerData.m_WarExpeditionPage = 0;
                sendGetExpedition();
            }
            else
            {
                TextLabel.Active.SetTextLabel(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionOpenLevel.ToString() + Global.GetErrorString("2000002"));
            }
        }
        else if (m_currentType == 2)
        {
            // This flag is set on every click of entry "2", even when the request below is not
            // sent.
            m_QuestWowHitInfo = true;
            ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            if (playerInfo != null)
            {
                if (!IsLevelLimit(2))
                {
                    // The boss request is sent only when unlocked and the boss data reports open;
                    // otherwise a message is shown instead.
                    bool isOpen = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen == 1 ? true : false;
                    if (isOpen)
                    {
                        CXMjlmGetServerBoss bossData;
                        bossData = new CXMjlmGetServerBoss();
                        bossData.SetHeaderData();
                        ClientDataManager.SendGamePacket(bossData);
                    }
                    else
                    {
                        TextLabel.Active.getTextLabel("28472");
                    }
                }
                else
                {
                    TextLabel.Active.SetTextLabel(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BossFightOpenLevel.ToString() + Global.GetErrorString("2000002"));
                }
            }
        }
    }
    /// <summary>
    /// Sets m_currentType to 1 itself, so callers can request the expedition without going through
    /// OpenDetail.
    /// </summary>
    public void sendGetExpedition()
    {
        m_currentType = 1;
        CXMjlmGetExpedition msgGetWarWar = new CXMjlmGetExpedition();
        msgGetWarWar.SetHeaderData();
        ClientDataManager.SendGamePacket(msgGetWarWar);
    }
    /// <summary>
    /// Returns true while the entry is still locked: a team level of 20 with an open level of 25
    /// gives true. With no player info it returns false, and any type other than 1 or 2 returns
    /// true.
    /// </summary>
    private bool IsLevelLimit(int type)
    {
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (player != null)
        {
            if (type == 2 && player.m_teamLevel >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BossFightOpenLevel)
            {
                return false;
            }
            if (type == 1 && player.m_teamLevel >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionOpenLevel)
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns null for any type other than 1 or 2.
    /// </summary>
    public GameObject getCurrentPanel()
    {
        GameObject tempObj = null;
        switch (m_currentType)
        {
            case 1:
                tempObj = m_WarExpedition;
                break;
            case 2:
                tempObj = m_WowhitPanel;
                break;
            default:
                break;
        }
        return tempObj;
    }
    public void ContinueShowWin()
    {
        GameObject TrialDetail = getCurrentPanel();
        // HideTrialDetail parks the panel away from the origin, so any non-zero position is taken
        // as hidden and triggers the move and optional scale-in.
        if (TrialDetail.transform.localPosition != Vector3.zero)
        {
            TrialDetail.transform.localPosition = Vector3.zero;
            if (m_needAnimation == true)
            {
                // The panel is scaled from zero up to one in local space over 0.2 seconds with a
                // quartic ease.
                TrialDetail.transform.localScale = Vector3.zero;
                Hashtable ht = new Hashtable();
                ht["scale"] = Vector3.one;
                ht["islocal"] = true;
                ht["easetype"] = iTween.EaseType.easeInOutQuart;
                ht["time"] = 0.2f;
                iTween.ScaleTo(TrialDetail, ht);
            }
            else
                m_needAnimation = true;
        }
        // Show is sent every time, even when the panel was already at the origin.
        TrialDetail.SendMessage("Show");
    }
    public void HideTrialDetail()
    {
        GameObject TrialDetail = getCurrentPanel();
        // Parks the panel 2200 units up instead of deactivating it; ContinueShowWin relies on the
        // non-zero position.
        TrialDetail.transform.localPosition = new Vector3(0, 2200, 0);
    }
    /// <summary>
    /// Does nothing without a panel manager; otherwise it flags the formation visit, closes the war
    /// trial fight panel and opens the formation panel.
    /// </summary>
    public void ChangeFormation()
    {
        if (UIPanelManager.Active)
        {
            m_enterFormation = true;
            UIPanelManager.Active.ClosePanel((int)UIPanelManager.EPanelIndex.WarTrialFight, false, false);
            UIPanelManager.Active.OpenPanel((int)UIPanelManager.EPanelIndex.Formation, true, false);
        }
    }
}

/// <summary>
/// Plain data for one reward row: a rank string and two item ID and count pairs.
/// </summary>
public class RewardCellInfo
{
    public string rcRank;
    public int rcItemID1;
    public int rcItemID2;
    public int rcItemNum1;
    public int rcItemNum2;
}
