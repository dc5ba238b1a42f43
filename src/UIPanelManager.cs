/*
 * Owns the menu panels shown over a camera. Each index in m_PanelPrefabList maps to one lazily
 * created panel, and m_indexPanel records the single open one, with -1 meaning none. OpenPanel
 * creates and opens a panel only when none is open; ClosePanel hides and destroys it and resets
 * that index. The side-menu buttons switch panels by closing the current one and opening the index
 * encoded in the button name. Side menus slide with TweenPosition, and red-dot badges mirror
 * UIMainCity's icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static ClientDefine;
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	#region member name
    public	List<GameObject>	m_PanelPrefabList;
	public	GameObject	m_RightMenu;
	public	GameObject	m_LeftMenu;
	private	TweenPosition m_LeftMenuTween; 
	private	TweenPosition m_RightMenuTween;
	public	List<GameObject> m_RighBtnList;
	public	List<GameObject> m_LeftBtnList;
	public	Transform	m_Camera;
	public	Camera	m_RoleCamera;
	public	Camera	m_FormationCamera;

	/// <summary>
	/// Parallel to m_PanelPrefabList: slot i holds the live panel for prefab i, or null.
	/// </summary>
	private List<BasePanel>	m_panelList = new List<BasePanel>();
	private	bool		m_showSideMenu	= false;

	public enum SubPanelName
	{
		None,
		Equip,
	}
	[Serializable]
	public class SubPanel 
	{
		public SubPanelName name;
		public GameObject Prefab;
		public GameObject Obj;
	}
	public List<SubPanel> m_subPanelList = new List<SubPanel>();

	// Panel indices under the names the panels' callers use.
	public enum EPanelIndex
	{
		Formation = 2,
		WarTrialFight = 20,
	}
	/// <summary>
	/// OpenPanel's Convert.ToInt32 turns these values into list indices, so EPanel.PanelArena opens
	/// index 20.
	/// </summary>
	public enum EPanel
	{
		PanelFormation = 2,
		PanelArena = 20,
	}
	public enum EPanelType
	{
		OtherRoleInfo = 15,
	}

	/// <summary>
	/// -1 when no panel is open; OpenPanel refuses while it is 0 or more.
	/// </summary>
	private	int		m_indexPanel = -1;

	public GameObject		m_EquipRedPoint;
	public GameObject		m_MailRedPoint;
	public GameObject		m_MissionRedPoint;
	public GameObject		m_AchievementRedPoint;
	public GameObject		m_SocialRed;

	public UILabel m_RightMenuLabel1;
	public UILabel m_RightMenuLabel2;
	public UILabel m_RightMenuLabel3;
	public UILabel m_RightMenuLabel4;
	public UILabel m_LeftMenuLabel5;
	public UILabel m_LeftMenuLabel6;
	public UILabel m_LeftMenuLabel7;
	#endregion

	#region create this instance
    static public UIPanelManager Active = null;
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }

		for(int i = 0; i < m_subPanelList.Count; i++)
		{
			SubPanel sp = m_subPanelList[i];
			// Sub-panels are created once at wake and placed at z 550 under the camera.
			sp.Obj = NGUITools.AddChild(m_Camera.gameObject, sp.Prefab);
			sp.Obj.transform.localPosition = new Vector3(0, 0, 550);
		}

		// Pre-filled with nulls so createPanel can assign by index.
		m_panelList = new List<BasePanel>(m_PanelPrefabList.Count);
		for(int i = 0, imax = m_PanelPrefabList.Count; i < imax; ++i)
		{
			m_panelList.Add(null);
		}

		// Buttons are named "MenuItem N"; the click handlers parse N as the panel index.
		for (int i = 0; i < m_RighBtnList.Count; i++)
		{
			GameObject btnObj = m_RighBtnList[i];
			UIEventListener.Get(btnObj).onClick = RightBtnClick;
		}

		for (int i = 0; i < m_LeftBtnList.Count; i++)
		{
			GameObject btnObj = m_LeftBtnList[i];
			UIEventListener.Get(btnObj).onClick = lefttBtnClick;
		}
        
    }
	#endregion

	#region public function
	void Start()
	{
		m_RightMenuLabel1.text = Global.GetErrorString("28174");
		m_RightMenuLabel2.text = Global.GetErrorString("28175");
		m_RightMenuLabel3.text = Global.GetErrorString("28177");
		m_RightMenuLabel4.text = Global.GetErrorString("28176");
		m_LeftMenuLabel5.text = Global.GetErrorString("28178");
		m_LeftMenuLabel6.text = Global.GetErrorString("28179");
		m_LeftMenuLabel7.text = Global.GetErrorString("28180");

		m_LeftMenuTween = m_LeftMenu.GetComponent<TweenPosition>();
		m_RightMenuTween = m_RightMenu.GetComponent<TweenPosition>();
	}
	
	public GameObject GetPanel(SubPanelName panelName)
	{
		for(int i = 0; i < m_subPanelList.Count; i++)
		{
			SubPanel panel = m_subPanelList[i];
			if(panel.name == panelName)
			{
				return panel.Obj;
			}
		}

		return null;
	}

    /// <summary>
    /// Returns the existing panel when the slot is filled. Otherwise it instantiates the prefab
    /// under m_Camera, copies its local transform, calls Init and stores the BasePanel component.
    /// </summary>
    public GameObject createPanel(int index)
    {
		if(m_panelList[index] != null)
			return m_panelList[index].gameObject;

		GameObject _prefab = m_PanelPrefabList[index];
		GameObject _obj = GameObject.Instantiate(_prefab) as GameObject;
        _obj.transform.parent = m_Camera;
        _obj.transform.localPosition = _prefab.transform.localPosition;
        _obj.transform.localRotation = _prefab.transform.localRotation;
       	_obj.transform.localScale    = _prefab.transform.localScale;

		BasePanel panel = _obj.GetComponent<BasePanel>();
		if(panel != null)
		{
			panel.Init();
		}
       	m_panelList[index] = panel;
        return panel.gameObject;
    }


    /// <summary>
    /// Example: EPanelIndex.Formation converts to 2.
    /// </summary>
    public bool OpenPanel(Enum panel, bool isBlur = true, bool showSideMenu = false)
    {
        return OpenPanel(Convert.ToInt32(panel), isBlur, showSideMenu);
    }

    public bool OpenPanel(int index, bool isBlur = true, bool showSideMenu = false)
	{
		// Only one panel may be open at a time.
		if(m_indexPanel >= 0)
		{
			return false;
		}

		this.gameObject.SetActive(true);
		m_FormationCamera.depth = 2;

		// Creation and the movement pause happen before the checks below. A false return can
		// therefore leave the panel created but unopened, with m_indexPanel still -1.
		createPanel(index);

		if(MainCityScene.Active)
		{
			MainCityScene.Active.ClearSelectedObj();
			MainCityScene.Active.PlayerMoveSuspend();
		}

		if(m_panelList.Count <= index)return false;
		if(m_panelList[index] == null)
		{
			Debug.LogError("" + index + " is null!!!");
			return false;
		}
		if(!m_panelList[index].hasReceivedMsg())
		{
			Debug.Log("panel msg not yet received.");
			return false;
		}

		if (showSideMenu)
		{
			if (m_RightMenu != null)
			{
				TweenPosition tp = m_RightMenuTween;
				if(tp)tp.PlayForward();
			}
			if (m_LeftMenu != null)
			{
				TweenPosition tp = m_LeftMenuTween;
				if(tp)tp.PlayForward();
			}
			m_showSideMenu= true;
		}

		// isBlur selects the panel's OpenPanel; otherwise ShowMenuPanel is used.
		if(isBlur)
		{
			m_panelList[index].OpenPanel();
		}
		else
		{ 
			m_panelList[index].ShowMenuPanel();
		}
		ShowRedPoint();

		// Recorded last, only after a successful open.
		m_indexPanel = index;
		return true;
	}

	public void ShowRedPoint()
	{
		if (UIMainCity.Active != null)
		{
			if (m_MailRedPoint != null && UIMainCity.Active.mailNewIcon != null)
			{
				m_MailRedPoint.SetActive(UIMainCity.Active.mailNewIcon.activeSelf);
			}
			if (m_AchievementRedPoint != null && UIMainCity.Active.achievementNewIcon != null)
			{
				m_AchievementRedPoint.SetActive(UIMainCity.Active.achievementNewIcon.activeSelf);
			}
			if (m_MissionRedPoint != null && UIMainCity.Active.MissionNewIcon != null)
			{
				m_MissionRedPoint.SetActive(UIMainCity.Active.MissionNewIcon.activeSelf);
			}
			if (m_EquipRedPoint != null && UIMainCity.Active.NewEquipIcon != null)
			{
				m_EquipRedPoint.SetActive(UIMainCity.Active.NewEquipIcon.activeSelf);
			}
			if (m_SocialRed != null && UIMainCity.Active.m_SocialRed != null)
			{
				m_SocialRed.SetActive(UIMainCity.Active.m_SocialRed.activeSelf);
			}
		}
	}

	public void ShowSocialRedPoint()
	{
		if (UIMainCity.Active != null && m_SocialRed != null && UIMainCity.Active.m_SocialRed != null)
		{
			m_SocialRed.SetActive(UIMainCity.Active.m_SocialRed.activeSelf);
		}
	}

    /// <summary>
    /// isDisBlur pairs with OpenPanel's isBlur. When true, player movement resumes and ClosePanel
    /// runs, or CloseOtherRolePanel for index 15, the EPanelType.OtherRoleInfo value. When false,
    /// HideMenuPanel runs.
    /// </summary>
    public bool ClosePanel(int index, bool isDisBlur = false, bool hideSideMenu = false)
    {
		if(MainCityScene.Active && isDisBlur)
			MainCityScene.Active.PlayerMoveResume();

		if(index < 0)return false;
		if(m_panelList.Count <= index)return false;
		if(m_panelList[index] == null)
		{
			Debug.LogError("" + index + " is null!!!");
			return false;
		}

		if (hideSideMenu)
		{
			TweenPosition tp = m_RightMenuTween;
			if(tp)tp.PlayReverse();
			tp = m_LeftMenuTween;
			if(tp)tp.PlayReverse();
			this.m_showSideMenu = false;
		}

		if(isDisBlur)
		{
            if (index == 15) m_panelList[index].CloseOtherRolePanel();
            else m_panelList[index].ClosePanel();
		}
		else
		{
			m_panelList[index].HideMenuPanel();
		}

		m_indexPanel = -1;
        
        // Destroy takes effect at the end of the frame, so the loop below still counts the panel
        // just closed.
        GameObject.Destroy(m_panelList[index].gameObject);

		int count = 0;
		for(int i = 0; i < m_panelList.Count; ++i)
		{
			BasePanel panel = m_panelList[i];
			if(panel != null)count++;
		}
		// A count of 1 means only the closing panel remains, so the manager deactivates itself.
		if(count <= 1)
		{
			this.gameObject.SetActive(false);
		}


		return true;

    }
#endregion


	public void CloseCurrPanel()
	{
		// In trial mode with the secret shop open, this slides the shop out, slides the trial view
		// back and destroys the shop instead of closing a panel.
		if(Trial.Active && Trial.Active.b_IsTrial && SecretShop.Active)
		{
			SecretShop.Active.gameObject.GetComponent<TweenPosition>().PlayReverse();
			Trial.Active.gameObject.GetComponent<TweenPosition>().PlayForward();
			GameObject.Destroy(SecretShop.Active.gameObject);
		}
		else
		{

		if(m_indexPanel >= 0)
		{
				if (m_indexPanel == 15)//爬塔
				{
					StartCoroutine(ShowPanel(0.3f));
				}
				// Formation (index 2) entered from Trial or Challenge closes via HideMenuPanel
				// without resuming player movement; other panels close fully.
				if((m_indexPanel == 2 && Trial.Active && Trial.Active.m_enterFormation) || (m_indexPanel == 2 && Challenge.Active && Challenge.Active.m_enterFormation))
				{
					ClosePanel(m_indexPanel, false, m_showSideMenu);
				}
				else
				{
					ClosePanel(m_indexPanel, true, m_showSideMenu);
				}
		}
	}
	}
	
	/// <summary>
	/// Runs 0.3 s after panel 15 closes and clears m_indexPanel first, because OpenPanel refuses
	/// otherwise. If both Ranking and CrossCompetitionPanel exist and the first open succeeds, the
	/// second call returns false.
	/// </summary>
	private IEnumerator ShowPanel(float Delay)
	{
		yield return new WaitForSeconds(Delay);
		if (!Application.loadedLevelName.Contains("Dynamic"))
		{
			UIMainCity.Active.HideButtonList();
		}
		m_indexPanel = -1;
		if (Ranking.Instance != null)
		{
			OpenPanel(13, true, false);
		}
		if (CrossCompetitionPanel.Instance != null)
		{
			OpenPanel(26, true, false);
		}
	}
	
	void RightBtnClick(GameObject button)
	{
		// "MenuItem 3" gives 3; clicking the open panel's button does nothing.
		int index = int.Parse(button.name.Replace("MenuItem ", string.Empty));
		if(m_indexPanel == index)return;

		if(index == 3)
		{
			// Index 3 is blocked when Global.LevelAndPass returns true for the guild level and
			// pass.
			if(Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildLevel, 
			                    ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildPass))
			{
				return;
			}
		}

		if(Active)
		{
			// With nothing open, m_indexPanel is -1 and ClosePanel returns false at once.
			Active.ClosePanel(m_indexPanel, false, false);
#region//New.

			if(index == 0)
				ClientDataManager.CurrNewPlayerData.MarkDefaultActor();

			Active.OpenPanel(index, false, false);
#endregion
		}
		else { Debug.Log("this panel is not exist!"); }
	}

	/// <summary>
	/// Same steps as RightBtnClick, without the index 3 check.
	/// </summary>
	void lefttBtnClick(GameObject button)
	{
		int index = int.Parse(button.name.Replace("MenuItem ", string.Empty));
		if(m_indexPanel == index)return;
		
		if(Active)
		{
			Active.ClosePanel(m_indexPanel, false, false);
			#region//New.
			
			if(index == 0)
				ClientDataManager.CurrNewPlayerData.MarkDefaultActor();
			
			Active.OpenPanel(index, false, false);
			#endregion
		}
		else { Debug.Log("this panel is not exist!"); }
	}


	public void EnableRoleCamera(bool isEnable)
	{
		if(m_RoleCamera == null)
			return;

		// Puts the role camera at depth 2 and toggles both the camera and its UICamera input.
		m_RoleCamera.depth =2;
		m_RoleCamera.enabled = isEnable;
		m_RoleCamera.GetComponent<UICamera>().enabled = isEnable;
	}


    /// <summary>
    /// Clears the open-panel index without closing anything, so OpenPanel can run again.
    /// </summary>
    public void SetIndexPanel()
    {
        m_indexPanel = -1;
    }
}
