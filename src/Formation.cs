/*
 * Runs a formation-editing panel: the player views one of several saved formations, sees each
 * placed role as a 3D model on a position anchor, and moves, swaps or removes roles by clicking
 * portraits and position buttons. Selection is a small state machine in BeginState, which removes
 * the old state's visuals (flash, arrows, leave button) and sets up the new state's. Role models
 * load asynchronously through LoadRole, which uses each Unit's activeRoleID as a ticket so that a
 * load finishing for a position that has since changed is dropped. Edits go to the server as
 * CXChangeFormation packets holding one table ID per slot, with 0 for empty slots, and the save
 * button sends the viewed formation's index. Init and EnterState move the 3D cameras 10 depth
 * units back while the panel is not shown and restore them on Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Panel component; the first instance to run Awake registers itself in the static Active field.
/// </summary>
public class Formation : BasePanel
{
    /// <summary>
    /// Pairs a 3D camera with the depth recorded in Init, so the panel can move the camera back
    /// while hidden and later restore that exact depth.
    /// </summary>
    [System.Serializable]
    public class Camera3D
    {
        public Camera camera;
        [HideInInspector]
        public float orgDepth;
    }
    /// <summary>
    /// One formation position: btn is the click target, pos is the anchor the model is parented
    /// under, role is the loaded model instance, and arrow is the marker shown while another role
    /// is selected.
    /// </summary>
    [System.Serializable]
    public class Unit
    {
        public GameObject btn;
        public GameObject pos;
        public GameObject role;
        public GameObject arrow;

        //放置角色控制器
        [HideInInspector]
        public ClientDefine.S_Role roleData; 
        /// <summary>
        /// Table ID of the role last requested from LoadRole for this position. Setting it to 0
        /// cancels a load in flight, because LoadRole discards its result when this no longer
        /// matches.
        /// </summary>
        [HideInInspector]
        public int activeRoleID;
    }
    /// <summary>
    /// Normal means no role is picked; Selected means m_editRoleData holds the role being moved,
    /// with flash, arrows and a leave button shown.
    /// </summary>
    public enum EditState
    {
        None,
        Normal,
        Selected
    }
    /// <summary>
    /// Set by the first instance's Awake and not cleared anywhere in this class.
    /// </summary>
    static public Formation Active = null;

    /// <summary>
    /// Cameras that render the role models; Init adds the panel manager's formation camera to any
    /// assigned in the inspector.
    /// </summary>
    public List<Camera3D> m_CameraList;
    /// <summary>
    /// Position slots in order: unit k receives the k-th value of the formation's unitMap and fills
    /// slot k of the packets sent to the server.
    /// </summary>
    public List<Unit> m_unitList = new List<Unit>();
    
    /// <summary>
    /// Portraits built by UpdateHeadIcon, one for each role that has m_data.
    /// </summary>
    public List<GameObject> m_HeadIconList = new List<GameObject>();
    public ClientDefine.S_Role m_editRoleData;
    /// <summary>
    /// Team level below which only formation 0 can be chosen or saved.
    /// </summary>
    public int m_TeamlevelLimited = 5;
    
    /// <summary>
    /// Formation being viewed; it can differ from the player's saved current formation until the
    /// save button is pressed.
    /// </summary>
    short m_currFormation = 0;

    public EditState m_editState;

    public UIGrid m_headIconGrid;

    public List<GameObject> m_FormationBtnList;
    public GameObject m_SaveButton;

    public UILabel m_Title;
    public UILabel m_Formation1;
    public UILabel m_Formation2;
    public UILabel m_Formation3;
    public UILabel m_Formation4;
    public UILabel m_Apply;

    /// <summary>
    /// Table IDs that UpdateHeadIcon found outside the viewed formation; delayedPortraitsReposition
    /// unloads any model whose role is listed here.
    /// </summary>
    List<int> m_NoInFormationArray = new List<int>();

    private void Awake()
    {
        if (Active == null)
        {
            Active = this;            
        }

    }

    public override bool hasReceivedMsg()
    {
        return true;
    }
    void Start()
    {
		// Clears the static leave-request guard so ClickToLeave works on a fresh panel.
		isReset = false;
        // Runs before UpdateHeadIcon so m_currFormation is already set when the portraits check
        // which roles are placed.
        ChooseFormation(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_currFormation);

        UpdateHeadIcon();

        foreach (Unit unit in m_unitList)
        {
            UIEventListener.Get(unit.btn).onClick = OnClickPos;
        }

        UIEventListener.Get(m_SaveButton).onClick = OnClickSaveButton;

        foreach (GameObject btn in m_FormationBtnList)
        {
            UIEventListener.Get(btn).onClick = OnClickFormationButton;
        }

        StartCoroutine(delayedPortraitsReposition());

        m_Title.text = Global.GetErrorString("28020");
        m_Formation1.text = Global.GetErrorString("28020") + "1";
        m_Formation2.text = Global.GetErrorString("28020") + "2";
        m_Formation3.text = Global.GetErrorString("28020") + "3";
        m_Formation4.text = Global.GetErrorString("28020") + "4";
        m_Apply.text = Global.GetErrorString("28021");

        // Added with += so any close handler set by the base panel still runs.
        if (null != m_CloseBtn)
        {
            UIEventListener.Get(m_CloseBtn).onClick += CloseReturnTo;
        }

        // Also loaded lazily in SetLeaveBtn if it is still null there.
        m_BtnPrefab = Resources.Load<GameObject>(m_Path_btn);
    }      

    private void OnEnable()
    {
        StartCoroutine(delayedPortraitsReposition());
    }
    /// <summary>
    /// Waits three end-of-frame points, giving the grid that UpdateHeadIcon flagged for reposition
    /// time to lay out, then snaps the scroll view to its left edge and unloads models of roles not
    /// in the formation.
    /// </summary>
    IEnumerator delayedPortraitsReposition()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        m_headIconGrid.transform.parent.GetComponent<UIScrollView>().contentPivot = UIWidget.Pivot.Left;
        m_headIconGrid.transform.parent.GetComponent<UIScrollView>().SetPosition(UIWidget.Pivot.Left);
        int ilen=m_NoInFormationArray.Count;
        if (ilen > 0 )
        {
            // Each matching unit has its data and load ticket cleared before its model is
            // destroyed; units are handled one at a time because each UnloadRole is awaited.
            for (int i = 0; i < m_unitList.Count; i++)
            {
                if(m_unitList[i] != null &&                   
                    m_unitList[i].roleData != null &&                    
                    m_unitList[i].role != null &&
                    m_NoInFormationArray.Contains((int)m_unitList[i].roleData.m_tableID))
                {                    
                    int itableID =(int)m_unitList[i].roleData.m_tableID;
                    m_unitList[i].activeRoleID = 0;
                    m_unitList[i].roleData = null;
                    yield return StartCoroutine(UnloadRole(itableID,m_unitList[i].role));
                }
            }
			// Re-arms ClickToLeave, but only when there was something to unload.
			isReset = false;
        }
    }

    void Update()
    {
        UpdateState();
    }

	/// <summary>
	/// Started on the shared coroutine container rather than on this component, so the sequence is
	/// not tied to this panel's GameObject.
	/// </summary>
	void CloseReturnTo(GameObject button) {
		Utility.CoroutineContainer.StartCoroutine (CloseFunc ());
	
	}

	/// <summary>
	/// Returns the player to the screen the formation was opened from: for BossFight or
	/// WarExpedition it opens panel 20, waits 0.4 seconds and then calls the matching WarPanel
	/// action; other origins do nothing.
	/// </summary>
	IEnumerator CloseFunc()
	{
		if (ClientDataManager.CurrNewPlayerData.m_fromToFormation == ClientDefine.FromToFormation.BossFight) {
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_fromToFormation = ClientDefine.FromToFormation.None;
			UIMainCity.Active.HideButtonList ();
			UIPanelManager.Active.OpenPanel (20, true, false);
		
			yield return new WaitForSeconds (0.4f);
			if (WarPanel.Active != null)
				WarPanel.Active.ClickWowHit ();
		} else if (ClientDataManager.CurrNewPlayerData.m_fromToFormation == ClientDefine.FromToFormation.WarExpedition) {
			UIMainCity.Active.HideButtonList ();
			UIPanelManager.Active.OpenPanel (20, true, true);
			yield return new WaitForSeconds (0.4f);
			if(WarPanel.Active)	WarPanel.Active.sendGetExpedition ();
			ClientDataManager.CurrNewPlayerData.m_fromToFormation = ClientDefine.FromToFormation.None;
		}
	}

    /// <summary>
    /// Switches edit state: runs the old state's exit steps, then the new state's entry steps, then
    /// syncs the portrait toggles. Requesting the current state returns at once, so callers that
    /// change the selection while staying in Selected must refresh the visuals themselves.
    /// </summary>
    void BeginState(EditState state)
    {
        if (m_editState == state)
            return;
        
        // Leave buttons are removed on every change; entering Selected makes a new one in
        // SetLeaveBtn.
        ClearAllLeaveBtns();

        switch (m_editState)
        {
            case EditState.None:
                break;
            case EditState.Normal:
                break;
            case EditState.Selected:
                {
                    RecoverFlash();//选中时角色闪动消失
                    StartCoroutine(UnloadArrow());
                    foreach (GameObject headIcon in m_HeadIconList)
                    {
                        headIcon.GetComponent<UIToggle>().value = false;
                    }

                    // Cleared only after RecoverFlash and ClearAllLeaveBtns have run, since both
                    // find their targets through it.
                    m_editRoleData = null;
                    break;
                }
        }

        switch (state)
        {
            case EditState.None:
                break;
            case EditState.Normal:
                break;
            // Entering Selected needs m_editRoleData already set by the caller; LoadArrow,
            // BeginFlash and SetLeaveBtn all find the selected unit through it.
            case EditState.Selected:
                {
                    StartCoroutine(LoadArrow());//选中时角色闪动开始
                    BeginFlash();
                    SetLeaveBtn();
                    break;
                }
        }

        m_editState = state;

        // Turns on only the portrait whose texture name equals the selected role's table ID and
        // turns every other one off.
        if (m_editState == EditState.Selected && m_editRoleData != null)
        {            
            foreach (GameObject headIcon in m_HeadIconList)
            {
                if (headIcon != null)
                {
                    Transform trans = headIcon.transform.FindChild("HeadIcon");
                    if (trans != null)
                    {
                        UITexture headIconTex = trans.GetComponent<UITexture>();
                        if(headIconTex!=null && headIconTex.mainTexture.name.Equals(m_editRoleData.m_tableID.ToString()))
                        {
                            headIcon.GetComponent<UIToggle>().value = true;
                        }
                        else
                        {
                            headIcon.GetComponent<UIToggle>().value = false;
                        }
                    }
                }
            }
        }
    }

    private string m_Path_btn = "UI/SystemFuntion/LeaveFormationBtn";
    /// <summary>
    /// Leave-button anchors indexed by the number in a position's name, e.g. a pos named RolePos2
    /// uses m_LeaveBtns[2].
    /// </summary>
    public Transform[] m_LeaveBtns;
    GameObject m_BtnPrefab;
    GameObject m_LeaveBtnArray = null;

    /// <summary>
    /// Spawns a leave button under the anchor of the position holding the selected role, names it
    /// with that role's table ID so ClickToLeave knows whom to remove, then destroys all other
    /// buttons on every anchor.
    /// </summary>
    void SetLeaveBtn()
    {        
        if (m_BtnPrefab == null)
        {
            m_BtnPrefab = Resources.Load<GameObject>(m_Path_btn);
        }

        if (m_BtnPrefab != null)
        {
            int index = -1;
            Unit targetUnit = null; ;
            for (int i = 0; i < m_unitList.Count; i++)
            {
                Unit unit = m_unitList[i];
                // Matching is by reference to the role object, not by table ID.
                if (unit != null && unit.roleData == m_editRoleData)
                {
                    targetUnit = unit;
                    break;
                }
            }

            if (targetUnit != null)
            {
                // Takes the digits after RolePos, e.g. RolePos3 gives 3; if parsing fails TryParse
                // writes 0, so the first anchor is used rather than none.
                int.TryParse(targetUnit.pos.name.Replace("RolePos", ""),out index);
                if (index > -1 && m_LeaveBtns[index] != null)
                {                    
                    Transform trans = m_LeaveBtns[index];
                    GameObject MyBtn = Object.Instantiate(m_BtnPrefab) as GameObject ;
					MyBtn.name = targetUnit.roleData.m_tableID.ToString();
                    MyBtn.transform.parent = trans;
                    MyBtn.transform.localPosition = Vector3.zero;
                    MyBtn.transform.localScale = Vector3.one;
                    MyBtn.transform.localRotation = Quaternion.identity;
                    UIEventListener.Get(MyBtn).onClick = ClickToLeave;
                }
                // Sweeps every anchor and keeps only children named with the selected role's table
                // ID; Destroy is deferred, so childCount stays valid during the loop.
                for (int i = 0; i < m_LeaveBtns.Length; i++)
                {
                    Transform trans = m_LeaveBtns[i];
                    if (trans != null)
                    {
                        int lenThis = trans.transform.childCount;
                        for (int j=0;j<lenThis;j++)
                        {
                            if (!trans.GetChild(j).gameObject.name.Equals(targetUnit.roleData.m_tableID.ToString()))
                            {
                                DestroyObject(trans.GetChild(j).gameObject);
                            }
                        }
                    }


                }
                   
                
            }            
        }
    }
    /// <summary>
    /// Destroys leave buttons belonging to any role other than the selected one; with no selection
    /// it does nothing.
    /// </summary>
    void ClearOtherLeaveBtns()
    {
        if(m_editRoleData!=null)
        {
            for (int i = 0; i < m_LeaveBtns.Length; i++)
            {
                Transform trans = m_LeaveBtns[i];
                if (trans != null)
                {
                    int lenThis = trans.transform.childCount;
                    for (int j = 0; j < lenThis; j++)
                    {
                        if (!trans.GetChild(j).gameObject.name.Equals(m_editRoleData.m_tableID.ToString()))
                        {
                            DestroyObject(trans.GetChild(j).gameObject);
                        }
                    }
                }


            }
        }
        
    }
    /// <summary>
    /// Destroys every leave button, but only while a role is selected, so callers must run it
    /// before setting m_editRoleData to null.
    /// </summary>
    void ClearAllLeaveBtns()
    {
        if (m_editRoleData != null)
        {
            for (int i = 0; i < m_LeaveBtns.Length; i++)
            {
                Transform trans = m_LeaveBtns[i];
                if (trans != null)
                {
                    int lenThis = trans.transform.childCount;
                    for (int j = 0; j < lenThis; j++)
                    {
                        DestroyObject(trans.GetChild(j).gameObject);
                    }
                }


            }
        }
    }
    /// <summary>
    /// Per-frame hook called from Update; every case breaks without doing work.
    /// </summary>
    void UpdateState()
    {
        switch (m_editState)
        {
            case EditState.None:
                break;
            case EditState.Normal:
                {
                    break;
                }
            case EditState.Selected:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Shows the formation at index: drops any selection, unloads all current models, gives the
    /// formation's roles to units in unitMap order and starts loading their models. If the
    /// formation is missing, only the index and state change.
    /// </summary>
    public void ChooseFormation(short index)
    {
        m_currFormation = index;
        BeginState(EditState.Normal);

        ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetFormation(m_currFormation);
        if (formation != null)
        {                                        
            UnloadAllRole();
            m_FormationBtnList[m_currFormation].GetComponent<UIToggle>().value = true;

            // Requires unitMap to hold no more values than m_unitList has units, since the k-th
            // value is written to unit k.
            int posNo = 0;
            foreach (ClientDefine.S_Role role in formation.unitMap.Values)
            {
                m_unitList[posNo].roleData =role;
                posNo++;
            }
            
            LoadAllRole();

            RefreshCurrFormation();
        }
    }

    /// <summary>
    /// Marks the player's saved formation with its Selected sprite and enlarges the viewed
    /// formation's button. The two can differ: viewing formation 2 while 0 is saved shows the mark
    /// on 0 and the enlarged button on 2.
    /// </summary>
    public void RefreshCurrFormation()
    {
        for (int i = 0; i < m_FormationBtnList.Count; i++)
        {
            if (i == ClientDataManager.CurrNewPlayerData.PlayerInfo.m_currFormation)
            {
                m_FormationBtnList[i].transform.FindChild("Background/Selected").gameObject.SetActive(true);
            }
            else
            {
                m_FormationBtnList[i].transform.FindChild("Background/Selected").gameObject.SetActive(false);
            }

            if (m_currFormation == i)
            {
                TweenScale tweenScale = m_FormationBtnList[i].GetComponentInChildren<TweenScale>();
                if (tweenScale != null)
                {
                    tweenScale.PlayForward();
                }
            }
            else
            {
                TweenScale tweenScale = m_FormationBtnList[i].GetComponentInChildren<TweenScale>();
                if (tweenScale != null)
                {
                    tweenScale.PlayReverse();
                }
            }
        }
    }

    /// <summary>
    /// Turning a portrait on selects that role for moving; turning it off returns to Normal only
    /// when it was the selected role.
    /// </summary>
    void OnClickHeadIcon(GameObject headIcon)
    {
		// Completes tutorial step 301 on every portrait click, whether it selects or deselects.
		TutorialManager.finishStep(301,true);
        UIToggle toggle = headIcon.GetComponent<UIToggle>();
        if (toggle.value)
        {
            // The number after "HeadIcon " is used as the table ID passed to GetRole.
            int roleTableID = int.Parse(headIcon.name.Replace("HeadIcon ", ""));
            ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.GetRole(roleTableID);
            // Runs before m_editRoleData changes so the previously selected role's model loses its
            // highlight.
            RecoverFlash();            
            if (m_editRoleData != roleData)
			{
				m_editRoleData = roleData;
			}
			// Visuals are rebuilt here because BeginState does nothing when the state is already
			// Selected, as it is when moving from one selected role to another.
			ClearAllLeaveBtns ();
			BeginFlash ();          
			SetLeaveBtn ();
			BeginState (EditState.Selected);
        }
        else
        {
            int roleTableID = int.Parse(headIcon.name.Replace("HeadIcon ", ""));
            ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.GetRole(roleTableID);
            if (m_editRoleData == roleData)
            {                
                BeginState(EditState.Normal);                              
            }
        }
    }

    /// <summary>
    /// In Normal, clicking an occupied position selects its role. In Selected, clicking another
    /// position moves the selected role there and sends the new layout, while clicking the selected
    /// role's own position cancels.
    /// </summary>
    void OnClickPos(GameObject clickObj)
    {
        if (m_editState == EditState.Normal)
        {
            foreach (Unit unit in m_unitList)
            {
                if (unit.btn == clickObj)
                {
                    if (unit.roleData != null)
                    {

                        // refresh headlogo
                        for (int i = 0; i < m_HeadIconList.Count; i++)
                        {
                            if (m_HeadIconList[i] != null)
                            {

                                Transform trans = m_HeadIconList[i].transform.FindChild("HeadIcon");

                                if (trans != null && trans.GetComponent<UITexture>() != null && trans.GetComponent<UITexture>().mainTexture.name.Equals(unit.roleData.m_tableID))
                                {
                                    m_HeadIconList[i].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                                    break;
                                }
                            }
                        }
                        m_editRoleData = unit.roleData;
                        BeginState(EditState.Selected);
                    }
                    break;
                }
            }
            
        }
        else if(m_editState==EditState.Selected)
        {
            
            foreach (Unit unit in m_unitList)
            {
                if (unit.btn == clickObj)
                {
                    if (unit.roleData != m_editRoleData)
                    {
                        // ChangeRole fails only when a new role would exceed
                        // Global.MAX_ROLE_FORMATION; the selection then stays active so the player
                        // can pick another spot.
                        bool bChangeSuccess = ChangeRole(unit);
                        if (bChangeSuccess)
                        {
                            SendChangeFormation();
                            BeginState(EditState.Normal);
                        }
                        else
                        {
                            //显示角色数量已达上限的提示
                            if (TextLabel.Active)
                                TextLabel.Active.getTextLabel("MaxRoleNum");
                        }
                    }
                    else
                    {
                        BeginState(EditState.Normal);
                    }
                    break;
                }
            }
            
        }
    }
    /// <summary>
    /// Counts units with role data, whether or not their model has finished loading.
    /// </summary>
    int GetRoleNum()
    {
        int num = 0;
        foreach (Unit unit in m_unitList)
        {
            if (unit.roleData != null)
            {
                num++;
            }
        }
        return num;

    }
    /// <summary>
    /// Makes the viewed formation the player's current one by sending its index; any pending
    /// selection is dropped first.
    /// </summary>
    void OnClickSaveButton(GameObject clickObj)
    {
        if (m_editState == EditState.Selected)
        {
            BeginState(EditState.Normal);
        }
        CXCurrIndexFormation send = new CXCurrIndexFormation();
        send.m_currIndex = m_currFormation;
        send.SetHeaderData();
        ClientDataManager.SendGamePacket(send);
        
    }

    /// <summary>
    /// Sends the viewed formation as exactly Global.MAX_ROLE_POS_FORMATION table IDs in unit order,
    /// padded with 0 for empty units and slots past m_unitList. For example, 5 slots with units [A,
    /// empty, B] give [A, 0, B, 0, 0].
    /// </summary>
    void SendChangeFormation()
    {
        CXChangeFormation send = new CXChangeFormation();
        send.m_formationIndex = m_currFormation;

        for (int i = 0; i < Global.MAX_ROLE_POS_FORMATION; i++)
        {
            if (i < m_unitList.Count && m_unitList[i].roleData != null)
            {
                send.m_currFormationTableIDList.Add((int)m_unitList[i].roleData.m_tableID);
            }
            else
            {
                send.m_currFormationTableIDList.Add(0);
            }
        }
        send.SetHeaderData();
        ClientDataManager.SendGamePacket(send);
        
    }

    void OnClickFormationButton(GameObject clickObj)
    {
        // Button names end with the formation index, e.g. Formation2 gives 2.
        short index = short.Parse(clickObj.name.Replace("Formation", ""));
        if (m_currFormation == index)
            return;

		isReset = false;

        // Formations other than 0 are refused with a warning below m_TeamlevelLimited, matching
        // the buttons UpdateFormationBtn greys out.
        if (index > 0 && ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < m_TeamlevelLimited)
        {
            TextLabel.Active.getTextLabel("FormationWarningAboutTeamLevel");
        }
        else
        {
            ChooseFormation(index);
        }
    }
    /// <summary>
    /// Below m_TeamlevelLimited, greys out and disables the toggle of every formation button except
    /// the first and hides the save button; otherwise restores them.
    /// </summary>
    void UpdateFormationBtn()
    {

        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel < m_TeamlevelLimited)
        {
            foreach (GameObject button in m_FormationBtnList)
            {                
                // The button's list position decides locking; the button at index 0 is never
                // changed.
                int iIndex = m_FormationBtnList.IndexOf(button);
                if (iIndex > 0)
                {
                    button.GetComponent<UIButton>().defaultColor = Color.gray;

                    button.GetComponent<UIToggle>().enabled = false;
                }


            }
            NGUITools.SetActive(m_SaveButton, false);
        }
        else
        {
            foreach (GameObject button in m_FormationBtnList)
            {                
                int iIndex = m_FormationBtnList.IndexOf(button);
                if (iIndex > 0)
                {
                    button.GetComponent<UIButton>().defaultColor = Color.white;

                    button.GetComponent<UIToggle>().enabled = true;

                }

            }
            NGUITools.SetActive(m_SaveButton, true);
        }
    }

    /// <summary>
    /// Rebuilds the portrait strip from the sorted role list, records every role not placed in the
    /// viewed formation, then schedules delayedPortraitsReposition to lay out the grid and unload
    /// those roles' models.
    /// </summary>
    public void UpdateHeadIcon()
    {
        m_NoInFormationArray.Clear();
        List<Transform> listHeadIcon = m_headIconGrid.GetChildList();
        foreach (Transform child in listHeadIcon)
        {
            // Destroy is deferred, so old icons survive until the end of the frame; m_HeadIconList
            // is rebuilt from scratch and never points at them.
            DestroyObject(child.gameObject);
        }

		ClientDataManager.CurrNewPlayerData.SortRoleList ();
		List<ClientDefine.S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
		m_HeadIconList.Clear ();
		for (int i = 0; i < roleList.Count; i++)
		{
			ClientDefine.S_Role role = roleList [i];
			if (role.m_data != null)
			{
                GameObject headIcon = NGUITools.AddChild(m_headIconGrid.gameObject, Resources.Load("UI/UIControl/HeadIcon") as GameObject);
				headIcon.name = "HeadIcon " + i.ToString();
				ABLoader.setPortrait (headIcon.GetComponentInChildren<UITexture>(), role.m_data.m_HeadIcon);
				// All portraits share toggle group 12 so at most one is on at a time, and
				// optionCanBeNone lets the whole group be off.
				headIcon.GetComponent<UIToggle> ().optionCanBeNone = true;
				headIcon.GetComponent<UIToggle> ().group = 12;
				headIcon.GetComponentInChildren<UILabel> ().text = role.m_level.ToString();
				UIEventListener.Get (headIcon).onClick = OnClickHeadIcon;

				UISprite background = headIcon.transform.FindChild("Background").GetComponent<UISprite>();
				background.spriteName = UIGlobal.RoleQuality (role.m_data.m_Quality);

				UISprite leftQuality = headIcon.transform.FindChild("LeftQuality").GetComponent<UISprite>();
				leftQuality.spriteName = UIGlobal.RoleQualityLeft ((int)role.m_nAdvanceLevel);

				bool bIsInFormation = false;
				// Membership is by reference to the role objects in the viewed formation's
				// unitMap.
				foreach (ClientDefine.S_Role roleInFormation in ClientDataManager.CurrNewPlayerData.GetFormation (m_currFormation).unitMap.Values) 
				{
					if (role == roleInFormation) 
					{
						bIsInFormation = true;
						break;
					}
				}
				if (bIsInFormation == false) {
					m_NoInFormationArray.Add ((int)role.m_tableID);
				}
				m_HeadIconList.Add(headIcon);
			}
		}
		m_headIconGrid.repositionNow = true;
        StartCoroutine(delayedPortraitsReposition());
    }
    /// <summary>
    /// Destroys every unit's arrow marker.
    /// </summary>
    IEnumerator UnloadArrow()
    {
        foreach (Unit unit in m_unitList)
        {
            if (unit.arrow != null)
            {
                Destroy(unit.arrow);
            }
        }
        yield return 0;
    }

    /// <summary>
    /// Adds a green arrow at each position, among the first unitMap.Count units, that has no model
    /// and does not hold the selected role, marking empty spots the role can move to.
    /// </summary>
    IEnumerator LoadArrow()
    {
        ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetFormation(m_currFormation);
        if (formation != null)
        {
            int index = 0;
            foreach (ClientDefine.S_Role role in formation.unitMap.Values)
            {
                Unit unit = m_unitList[index];

                if (unit.roleData != m_editRoleData)
                {
                    if (unit.role == null)
                    {
                        GameObject prefab = Resources.Load("ScenePrefab/ArrowGreen") as GameObject;
                        unit.arrow = NGUITools.AddChild(unit.pos, prefab);
                        unit.arrow.transform.localScale = new Vector3(20f, 20f, 20f);
                        GlobalFunction.SetAllLayer(unit.arrow, Global.LAYER_CURRSCENE);                        
                    }
                }

                index++;
            }
        }
        yield return 0;
    }


    //放置角色控制器
    Unit GetUnitInScene(ClientDefine.S_Role roleData)
    {        
        // Returns the first unit whose roleData is the same object as the argument, or null;
        // passing null returns the first empty unit.
        foreach (Unit unit in m_unitList)
        {
            if (unit.roleData == roleData)
            {
                return unit;
            }
        }

        return null;
    }

    /// <summary>
    /// Moves the selected role to targetUnit and returns true, or false when the formation is full.
    /// If the role is already placed, the two positions swap models and role data: with A selected
    /// at unit 0 and B clicked at unit 2, unit 2 gets A's model and data and unit 0 gets B's.
    /// </summary>
    bool ChangeRole(Unit targetUnit)
    {
        GameObject editRole = targetUnit.role;//用来存储targetUnit中的原有角色

        Unit editUnit = GetUnitInScene(m_editRoleData);//从放置角色控制器集合中找到editRoleData对应的角色控制器存入editUnit，editUnit中角色对象即原来的位置上已经在放置的角色
        if (editUnit != null)//存在放置的角色
        {
            bool bExistRole = false;//用来判断targetUnit的角色是否存在
			int id = (int)m_editRoleData.m_tableID;
			int targetID = id;
			if (targetUnit!=null&&targetUnit.roleData!=null&&targetUnit.role!=null)
			{
				bExistRole=true;
				targetID = (int)targetUnit.roleData.m_tableID;
			}

            if (editUnit.role != null)//如果editUnit中的角色对象存在，将其放置到targetUnit中
            {
                if (bExistRole)
                {
                }
                else
                {
					int posId = 0;
                    int.TryParse (targetUnit.pos.name.Replace ("RolePos", ""), out posId);
                }

                targetUnit.role = editUnit.role;//将editUnit中地对象转移到targetUnit中的角色对象中
                targetUnit.role.transform.parent = targetUnit.pos.transform;
                targetUnit.role.transform.localPosition = Vector3.zero;
                targetUnit.role.transform.localRotation = targetUnit.pos.transform.localRotation;
                targetUnit.role.transform.localScale = Vector3.one;
            }
            else
            {
                targetUnit.role = null;
            }

            if (editRole != null)//如果editRole存在，将editRole中的角色对象转移到editUnit对象中
            {
                editUnit.role = editRole;

                editUnit.role.transform.parent = editUnit.pos.transform;
                editUnit.role.transform.localPosition = Vector3.zero;
                editUnit.role.transform.localRotation = editUnit.pos.transform.localRotation;
                editUnit.role.transform.localScale = Vector3.one;
            }
            else
            {
                editUnit.role = null;
            }

            editUnit.roleData = targetUnit.roleData;//将targetUnit角色控制器中角色数据传给editUnit角色控制器
        }
        else//不存在放置的角色
        {
            if (editRole != null)//存在editRole，表明目前未放置角色
            {
                // Setting the ticket to 0 cancels any load still in flight for the role being
                // replaced.
                targetUnit.activeRoleID = 0;
				int id = (int)targetUnit.roleData.m_tableID;
                targetUnit.roleData = null;
                Destroy(targetUnit.role);

                ClientDefine.S_Role role = m_editRoleData;
                StartCoroutine(LoadRole(targetUnit, role));
            }
            else
            {
                if (GetRoleNum() >= Global.MAX_ROLE_FORMATION)//如果角色数量已达上限则返回false
                {
                    return false;
                }
                else
                {
                    StartCoroutine(LoadRole(targetUnit, m_editRoleData));
                }
            }
        }

        targetUnit.roleData = m_editRoleData;//将editUnit控制器的角色数据转移到targetUnit控制器中
        return true;
    }

    /// <summary>
    /// Destroys one model and resets the selection and its visuals straight to Normal without going
    /// through BeginState.
    /// </summary>
    IEnumerator UnloadRole(int _tableId,GameObject role)
    {
        // Runs while m_editRoleData is still set, since ClearAllLeaveBtns does nothing once it is
        // null.
        ClearAllLeaveBtns();

        Destroy(role);
        RecoverFlash();
        StartCoroutine(UnloadArrow());//source role
        foreach (GameObject headIcon in m_HeadIconList)
        {
            headIcon.GetComponent<UIToggle>().value = false;
        }

        m_editRoleData = null;
        // Assigned directly, so BeginState's exit steps for Selected do not run a second time.
        m_editState = EditState.Normal;
        yield return 0;

    }

    /// <summary>
    /// Loads the role's prefab from its asset bundle and places an instance under whichever
    /// position holds the role when loading finishes.
    /// </summary>
    IEnumerator LoadRole(Unit targetUnit, ClientDefine.S_Role roleData)
    {
        // Claims the unit for this role. If the ticket changes during the wait, for example reset
        // to 0 by UnloadAllRole or overwritten by a later LoadRole, the result is discarded.
        targetUnit.activeRoleID = (int)roleData.m_tableID;
        ABLoader loader = new ABLoader();
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(roleData.m_data.m_Prefab, ABLoader.stripBundlePath(roleData.m_data.m_Prefab), null, false , false));
        if (targetUnit.activeRoleID != (int)roleData.m_tableID)
            yield break;
        // Looks the unit up again by role, because a swap in ChangeRole may have moved the role to
        // another position while the bundle loaded.
        targetUnit = GetUnitInScene(roleData);//这一行是为了得到targetUnit
        GameObject prefab = loader.loadedObject as GameObject;        
        if (targetUnit.role != null)
        {
            Destroy(targetUnit.role);
            targetUnit.role = null;
        }
        
        targetUnit.role = NGUITools.AddChild(targetUnit.pos, prefab);
        Actor actor = targetUnit.role.GetComponent<Actor>();
        actor.m_roleData = roleData;
        actor.isInBattle = false;
        targetUnit.role.transform.localRotation = targetUnit.pos.transform.localRotation;
        targetUnit.role.transform.FindChild("shadow").gameObject.SetActive(false);
         
        GlobalFunction.SetAllLayer(targetUnit.role, Global.LAYER_CURRSCENE);        
       
        // Navigation and preloading components are switched off so the model stays as a still
        // preview on its anchor.
        NavMeshAgent agent = targetUnit.role.GetComponent<NavMeshAgent>();
        if (agent != null)
        {            
            agent.enabled = false;
        }

        PreLoadPrefab preLoad = targetUnit.role.GetComponent<PreLoadPrefab>();
        if (preLoad != null)
        {
            preLoad.enabled = false;
        }
        yield return 0;
    }

	/// <summary>
	/// Static guard shared across instances; set by ClickToLeave and cleared in Start, on formation
	/// change, and after delayedPortraitsReposition unloads models.
	/// </summary>
	public static bool isReset=false;
    /// <summary>
    /// Removes the role named on the leave button from the viewed formation by sending a
    /// CXChangeFormation with that slot set to 0; the models themselves are not touched here.
    /// </summary>
    void ClickToLeave(GameObject _LeaveBtn)
    {
		Debug.Log ("isRest is what:" + isReset);
		if(isReset==true)
		{
			Debug.Log ("enter isRest is what:"+isReset);
			return;
		}
		// Blocks repeated sends until one of the places that clear isReset runs.
		isReset = true;
        CXChangeFormation send = new CXChangeFormation();
        send.m_formationIndex = m_currFormation;
		int iBtn=0;
		int.TryParse (_LeaveBtn.name,out iBtn);
		
		// Counts the roles with m_data that are in the viewed formation; removal is refused when
		// at most one remains, e.g. two placed roles allow it and one does not.
		int m_RealRoleNum=0;
		List<ClientDefine.S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
		for (int i = 0; i < roleList.Count; i++) {
			ClientDefine.S_Role role = roleList [i];
			if (role.m_data != null) {
				bool bIsInFormation = false;
				foreach (ClientDefine.S_Role roleInFormation in ClientDataManager.CurrNewPlayerData.GetFormation (m_currFormation).unitMap.Values) {
					if (role == roleInFormation) {
						m_RealRoleNum++;
					}
				}
			}
		}
		if (m_RealRoleNum <= 1) {
			TextLabel.Active.SetTextLabel (Global.GetErrorString("28672"));			
			return;
		}

        // Gives each slot 0 for the leaving role, for positions whose model is not loaded and for
        // slots past m_unitList; every other slot gets the role's table ID.
        for (int i = 0; i < Global.MAX_ROLE_POS_FORMATION; i++)
        {
            if (i < m_unitList.Count && m_unitList[i].roleData != null)
			{
				
				if((int)m_unitList[i].roleData.m_tableID==iBtn)
				{
					send.m_currFormationTableIDList.Add (0);
					continue;
				}
				
				if((m_unitList[i].role==null))
					send.m_currFormationTableIDList.Add (0);
				else send.m_currFormationTableIDList.Add((int)m_unitList[i].roleData.m_tableID);
            }
            else
            {
                send.m_currFormationTableIDList.Add(0);
            }
        }
        send.SetHeaderData();
        ClientDataManager.SendGamePacket(send);
    }
    /// <summary>
    /// Clears each unit's data and load ticket and starts unloading any existing model; each
    /// UnloadRole also resets the selection.
    /// </summary>
    void UnloadAllRole()
    {
        for (int i = 0; i < m_unitList.Count; i++)
        {
            if (m_unitList[i].roleData != null)
            {				
                int _tableId = (int)m_unitList[i].roleData.m_tableID;
                m_unitList[i].activeRoleID = 0;
                m_unitList[i].roleData = null;
                if (m_unitList[i].role != null)
                {
					StartCoroutine(UnloadRole(_tableId,m_unitList[i].role));
                }
            }
        }
    }

    /// <summary>
    /// Gives roles to units in unitMap order and starts a LoadRole for each non-null one; the loads
    /// run concurrently and can finish in any order.
    /// </summary>
    void LoadAllRole()
    {
        ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetFormation(m_currFormation);
        if (formation != null)
        {
            int posNo = 0;
            foreach (ClientDefine.S_Role role in formation.unitMap.Values)
            {
                Unit unit = m_unitList[posNo];
                unit.roleData = role;

                if (role != null)
                {                    
                    StartCoroutine(LoadRole(unit, role));
                }
                posNo++;
            }
        }
    }

    /// <summary>
    /// Reapplies each placed model's weapon from the player's current equipment, then sets the
    /// whole model, including anything the change added, to the current-scene layer.
    /// </summary>
    public void UpdateRoleWeapon()
    {
        foreach (Unit unit in m_unitList)
        {
            if (unit.role != null)
            {
                ClientDefine.S_Equip equip = ClientDataManager.CurrNewPlayerData.GetWeapon(unit.roleData);
                if (unit.role != null)
                {
                    Actor actor = unit.role.GetComponent<Actor>();
                    if (actor != null && actor.m_meshRenderManager != null)
                    {
                        actor.m_meshRenderManager.ChangeWeapon(equip);
                        GlobalFunction.SetAllLayer(unit.role, Global.LAYER_CURRSCENE);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Switches the selected role's model to the skill-flash material and marks its actor as in
    /// edit status; only the first loaded model whose unit holds m_editRoleData is changed.
    /// </summary>
    public void BeginFlash()
    {
        foreach (Unit unit in m_unitList)
        {
            if (unit.roleData == m_editRoleData)
            {                
                if (unit.role == null)
                    continue;
                Actor actor = unit.role.GetComponent<Actor>();
                if (actor != null)
                {
                    actor.m_isInEditStatus = true;

                    actor.m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.SKILLFLASH);
                    break;
                }
            }

        }

    }

    /// <summary>
    /// Restores the base material on the first loaded model whose unit holds m_editRoleData.
    /// </summary>
    public void RecoverFlash()
    {
        foreach (Unit unit in m_unitList)
        {
            if (unit.roleData == m_editRoleData)
            {
                if (unit.role == null)
                    continue;               
                Actor actor = unit.role.GetComponent<Actor>();
                if (actor == null)
                    continue;
                actor.m_isInEditStatus = true;
                if (actor.m_meshRenderManager != null)
                {
                    actor.m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.BASE);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Adds the panel manager's formation camera, records each camera's depth and moves it 10
    /// lower, e.g. depth 5 becomes -5 until Show restores 5.
    /// </summary>
    public override void Init()
    {
        base.Init();
        
        if (UIPanelManager.Active)
        {
            Camera3D camera3d = new Camera3D();
            camera3d.camera = UIPanelManager.Active.m_FormationCamera;
            m_CameraList.Add(camera3d);
        }

        foreach (Camera3D camera in m_CameraList)
        {
            camera.orgDepth = camera.camera.depth;
            camera.camera.depth = camera.orgDepth + -10f;
        }

    }

    /// <summary>
    /// Show restores the camera depths and rebuilds portraits and button locks; Back moves the
    /// cameras behind again and returns to Trial or Challenge if either opened this panel.
    /// </summary>
    public override void EnterState(BasePanel.PanelState state)
    {
        if (state == PanelState.Show)
        {
            foreach (Camera3D camera in m_CameraList)
            {
                camera.camera.depth = camera.orgDepth;
            }

            UpdateHeadIcon();
            UpdateFormationBtn();
            StartCoroutine(delayedPortraitsReposition());
        }
        else if(state == BasePanel.PanelState.Back)
        {
             foreach (Camera3D camera in m_CameraList)
            {
                camera.camera.depth = camera.orgDepth + -10f;
            }
             StartCoroutine(RecoverTrial());
        }
        base.EnterState(state);
    }

    /// <summary>
    /// After 0.2 seconds, reopens panel 14 if Trial opened the formation and then panel 16 if
    /// Challenge did, clearing each flag so each return happens once.
    /// </summary>
    IEnumerator RecoverTrial()
    {
        yield return new WaitForSeconds(0.2f);
        if (Trial.Active && Trial.Active.m_enterFormation)
        {
            Trial.Active.m_enterFormation = false;
            UIPanelManager.Active.OpenPanel(14, false, false);
            yield return new WaitForSeconds(0.4f);
        }

        if (Challenge.Active && Challenge.Active.m_enterFormation)
        {
            Challenge.Active.m_enterFormation = false;
            UIPanelManager.Active.OpenPanel(16, false, false);
            yield return new WaitForSeconds(0.4f);
        }
    }

    /// <summary>
    /// Refreshes portraits and weapons when player data changes, without reloading the models.
    /// </summary>
    public override void UpdateData()
    {
        UpdateHeadIcon();
        UpdateRoleWeapon();
    }

    /// <summary>
    /// Drops any selection so its flash, arrows and leave button do not remain after the menu is
    /// hidden.
    /// </summary>
    public override void HideMenuPanel()
    {
        base.HideMenuPanel();
        BeginState(EditState.Normal);
    }
}
