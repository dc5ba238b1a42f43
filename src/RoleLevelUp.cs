/*
 * Drives a panel that spends experience items on roles. Open highlights one of four item buttons,
 * fills in item icons and counts, and rebuilds one RoleExp row per role in the player's role list.
 * Pressing a row starts a one-second coroutine: if the touch can still produce a click after that
 * delay, the selected item is re-read by GUID and handed to the row for held feeding, while an
 * earlier release uses a single item instead. NewExpUse then applies an item's experience to the
 * role at m_CurrentIndex locally, levelling it up to the team level cap, and flags that row's
 * progress bar. m_CurrentIndex, m_itemData and the touch flags are shared between the press
 * handler, the coroutine and these callbacks, so rows must exist before NewExpUse runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoleLevelUp : MonoBehaviour {
	public TweenPosition MainTween;			//技能窗口的动
	public UIGrid Grid;						//信息显示窗口
	public ClientDefine.S_Item m_itemData;	//当前选中ItemData
	/// <summary>
	/// One row per role, in the same order as m_sRoleList; each row's GameObject name is its index,
	/// which Press parses back.
	/// </summary>
	public List<GameObject> m_RoleLevelUpObj = new List<GameObject>();
	/// <summary>
	/// Row that NewExpUse, CaculateExpAndLevel and RefreshProgressBar act on; only changed once an
	/// item is actually used on a row.
	/// </summary>
	public int m_CurrentIndex = 0;			//选中标识坐标
	public TweenScale MainScale;			//技能窗口缩放
	public UIScrollView RoleScrollView;
    public UILabel m_TileLabel;
    public UILabel m_BackGroTileLabel;
    public bool m_needUpdateRole = false;
    
    /// <summary>
    /// m_ItemIcon and m_ItemNum are read in parallel by index, and each icon's GameObject name is
    /// an item table ID; m_Button and m_Light are likewise parallel.
    /// </summary>
    public List<UITexture> m_ItemIcon = new List<UITexture>();
    public List<UILabel> m_ItemNum = new List<UILabel>();
    public List<UIButton> m_Button = new List<UIButton>();
    public List<GameObject> m_Light = new List<GameObject>();

    /// <summary>
    /// True after a short-click use and false after a hold; NewExpUse calls AddExpNum on the row
    /// only while this is false.
    /// </summary>
    public bool IsClickOne = false;
	/// <summary>
	/// Cleared when a press arrives while the current row's progress bar is still refreshing, so
	/// the matching release returns early.
	/// </summary>
	private bool IsAnimationFinish=true;
	/// <summary>
	/// Blocks a second hold coroutine while one press is active; reset on release.
	/// </summary>
	private bool m_HasOneRoleLevelUp= false;
	/// <summary>
	/// Set when the pressed role already has the team level and enough experience, so the delayed
	/// check or the release shows a message instead.
	/// </summary>
	private bool IsLevelUpTop = false;
	private IEnumerator moveItor;
	/// <summary>
	/// Touch captured at press time and checked again after the delay or at release.
	/// </summary>
	private UICamera.MouseOrTouch curtouch;
    public static RoleLevelUp _Active = null;
    /// <summary>
    /// Creates the panel prefab when no instance has registered; the result is non-null only if the
    /// created object's Awake sets _Active.
    /// </summary>
    public static RoleLevelUp Active
    {
        get 
        {
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/RoleLevelUp");
            }
            return _Active;
        }
    }
    void Awake()
    {
        // The first instance stays registered; later instances do not replace it.
        if (_Active == null)
            _Active = this;
    }
	// Use this for initialization
	void Start () {
        for (int i = 0; i < m_Button.Count;++i )
        {
            UIEventListener.Get(m_Button[i].gameObject).onClick = ItemSelect;
        }
        m_TileLabel.text = Global.GetErrorString("27986");
        m_BackGroTileLabel.text = Global.GetErrorString("27987");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// SetBtnType must pick m_itemData before RefreshUI rebuilds the rows that later use it.
    /// </summary>
    public void Open(ClientDefine.S_Item itemData)
    {
        MainScale.gameObject.SetActive(true);
        MainScale.enabled = true;
        MainScale.PlayForward();
        SetBtnType(itemData);
        setItemIcon();
        RefreshUI();
    }
    /// <summary>
    /// With an item given, lights the button whose table lookup equals it. Without one, lights the
    /// first owned item among IDs 841–844 and stores it. For example, if 841 is not held and 842
    /// is, button 0 stays enabled, button 1 is lit, and the loop stops. If none is held, m_itemData
    /// keeps its previous value.
    /// </summary>
    private void SetBtnType(ClientDefine.S_Item itemData)
    {
        for (int i = 0; i < m_Button.Count; i++)
        {
            m_Button[i].isEnabled = true;
            m_Light[i].SetActive(false);
        }
        if (itemData != null)
        {
            m_itemData = itemData;
            // tableID - 841 maps 841..844 to indices 0..3, so m_Button and m_Light need at least
            // four entries.
            for (int tableID = 841; tableID <= 844; tableID++)
            {
                ClientDefine.S_Item tempData = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)tableID);
                if (m_itemData == tempData)
                {
                    m_Button[tableID - 841].isEnabled = false;
                    m_Light[tableID - 841].SetActive(true);
                }
                else
                {
                    m_Button[tableID - 841].isEnabled = true;
                    m_Light[tableID - 841].SetActive(false);
                }
            }
        }
        else
        {
            for (int tableID = 841; tableID <= 844; tableID++)
            {
                ClientDefine.S_Item tempData = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)tableID);
                if (tempData == null)
                {
                    m_Button[tableID-841].isEnabled = true;
                    m_Light[tableID-841].SetActive(false);
                }
                else
                {
                    m_Button[tableID-841].isEnabled = false;
                    m_Light[tableID-841].SetActive(true);
                    m_itemData = tempData;
                    break;
                }
            }
        }
    }
    private void setItemIcon()
    {
        for (int i = 0; i < m_ItemIcon.Count; i++)
        {
            // A non-numeric icon name makes int.Parse throw.
            int itemID = int.Parse(m_ItemIcon[i].name);
            ItemData itemData = DataTables.GetItemData(itemID);
            if (itemData != null)
            {
                ABLoader.setItemIcon(m_ItemIcon[i], itemData.m_Icon);
                ClientDefine.S_Item serverData = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)itemID);
                // Items the player does not hold show 0; icons whose ID has no table data keep
                // their label unchanged.
                if (serverData == null)
                    m_ItemNum[i].text = "0";
                else
                    m_ItemNum[i].text = serverData.m_num.ToString();
            }
        }
    }
    /// <summary>
    /// 关闭技能窗口
    /// </summary>
    public void Close()
    {
        if (m_needUpdateRole)
        {
            if (RoleInfo.Active != null)
            {
                Debug.Log("UpdateRoleList");
                RoleInfo.Active.UpdateRoleList();
            }

            m_needUpdateRole = false;
        }
        if (RoleInfo.Active && RoleInfo.Active.m_IsFastLevelUp)
        {
            RoleInfo.Active.UpdateRoleList();
            RoleInfo.Active.m_IsFastLevelUp = false;
        }
        // Hides the shared background before reversing the scale tween.
        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, false);
        MainScale.PlayReverse();
    }
	/// <summary>
	/// 刷新人物经验
	/// </summary>
	private void RefreshUI()
	{
		// 删除当前子节点 
		for (int i = 0; i < Grid.transform.childCount; ++i)
		{
			GameObject child = Grid.transform.GetChild(i).gameObject;
			Destroy(child);
			Grid.Reposition();
		}
		m_RoleLevelUpObj.Clear();

		// The row prefab is loaded on each rebuild, and each row gets click and press handlers
		// keyed by its index name.
		GameObject goSkillIconT = (GameObject)Resources.Load("UI/UIRoot/BagClickProfab/RoleExpTem");
		List<ClientDefine.S_Role> SkillTemp = ClientDataManager.CurrNewPlayerData.m_sRoleList;
		for (int i = 0; i < SkillTemp.Count; i++)
		{
			GameObject goSkillIcon = NGUITools.AddChild(Grid.gameObject, goSkillIconT);
			goSkillIcon.name = i.ToString();
			UIEventListener.Get(goSkillIcon).onClick = OpenUseItem;
            UIEventListener.Get(goSkillIcon).onPress += Press;
			m_RoleLevelUpObj.Add(goSkillIcon);
			RoleExp roleExpClass = goSkillIcon.GetComponent<RoleExp>();
			roleExpClass.RefreshUI(i);
		}
        // Lets the grid lay out the new rows on its next update.
        Grid.repositionNow = true;
	}
    /// <summary>
    /// Item Press处理
    /// </summary>
    /// <param name="ClickObj"></param>
    /// <param name="IsPress"></param>
    void Press(GameObject ClickObj, bool IsPress)
    {
        int index = int.Parse(ClickObj.name);
        var roleExpScript = m_RoleLevelUpObj[index].GetComponent<RoleExp>();
        if (IsPress)
        {
            // While the previous row's bar is still refreshing, the whole press is ignored, and
            // the release is skipped through IsAnimationFinish.
            if (m_CurrentIndex >= 0)
            {
                var m_LastRoleLevel = m_RoleLevelUpObj[m_CurrentIndex].GetComponent<RoleExp>();
                if(m_LastRoleLevel != null && m_LastRoleLevel.b_CanRefreshProgressBar)
                {
                    IsAnimationFinish=false;
                    return;
                }
            }
			IsAnimationFinish=true;
			IsLevelUpTop = false;
            curtouch = UICamera.currentTouch;
			roleExpScript.ItemAddNum = 0;
			ClientDefine.S_Player playerData = ClientDataManager.CurrNewPlayerData.m_sPlayer;
			List<ClientDefine.S_Role> roleTemp = ClientDataManager.CurrNewPlayerData.m_sRoleList;
			// The role is capped when its level is at least the team level and its experience
			// meets that level's requirement.
			ulong roleLevelExp = (ulong)DataTables.GetRoleLevelData(playerData.m_teamLevel);
			if((short)roleTemp[index].m_level >= playerData.m_teamLevel && (ulong)roleTemp[index].m_exp >= roleLevelExp)
			{
				IsLevelUpTop = true;
				return;
			}
            // Ignores a second press while one hold is already running.
            if (m_HasOneRoleLevelUp)
            {
                return;
            }
            m_HasOneRoleLevelUp= true;
			moveItor = IsMoveScrollView(index);
			StartCoroutine(moveItor);
        }
        else
        {
			if(!IsAnimationFinish)
			{
				Debug.Log("wait for animation finish.");
				return;
			}
			if(moveItor!=null)
			{
				StopCoroutine(moveItor);
				moveItor=null;
			}
            
			roleExpScript.StopExp();
			m_HasOneRoleLevelUp = false;
            // A positive ItemAddNum means the hold already queued items, so they are sent;
            // otherwise a still-clickable touch counts as a single use.
            if (roleExpScript.ItemAddNum>0)
            {
                roleExpScript.SendMsg();
            }
			else if(curtouch!=null && curtouch.clickNotification != UICamera.ClickNotification.None)
			{
				if (m_itemData == null)
				{
					TextLabel.Active.getTextLabel("2000021");
					curtouch=null;
					return;
				}
				if (IsLevelUpTop)
				{
					TextLabel.Active.getTextLabel("2000020");
					IsLevelUpTop = false;
					curtouch=null;
					return;
				}
				IsClickOne = true;
				m_CurrentIndex = index;
				// The ID is taken before the GUID re-fetch, which can return null once the stack
				// is used up; RefreshItemNum then finds the label by the old ID and shows 0.
				int beforeid = m_itemData.m_data.m_ID;
				NewPlayerData npd=ClientDataManager.CurrNewPlayerData;
				m_itemData = npd.itemDataFromGuid(m_itemData.m_itemGuid);
				RefreshItemNum(beforeid);
				roleExpScript.RefreshClick(m_itemData);
				if(m_itemData != null)
				{
					roleExpScript.SendMsg();
				}
			}
			curtouch=null;
        }
    }

	IEnumerator IsMoveScrollView(int index)
	{
		// One-second hold threshold; releasing earlier stops this coroutine in Press.
		yield return new WaitForSeconds(1);
		if(curtouch!=null && curtouch.clickNotification != UICamera.ClickNotification.None)
		{
			if (m_itemData == null)
			{
				TextLabel.Active.getTextLabel("2000021");
				yield break;
			}
			if (IsLevelUpTop)
			{
				TextLabel.Active.getTextLabel("2000020");
				IsLevelUpTop = false;
				yield break;
			}
			// Marks hold mode, so NewExpUse keeps feeding the row through AddExpNum.
			IsClickOne = false;
			m_CurrentIndex = index;
			RoleExp m_roleExp = m_RoleLevelUpObj[index].GetComponent<RoleExp>();
			int beforeid = m_itemData.m_data.m_ID;
			NewPlayerData npd=ClientDataManager.CurrNewPlayerData;
			m_itemData = npd.itemDataFromGuid(m_itemData.m_itemGuid);
			RefreshItemNum(beforeid);
			m_roleExp.RefreshClick(m_itemData);
		}
       
		// Cleared so a later release does not stop a finished coroutine.
		moveItor = null;
	}
	private void OpenUseItem(GameObject ClickObj)
	{
	}
    public void RefreshProgressBar()
    {
        // Rows only exist after RefreshUI, so there is nothing to flag before Open.
        if (m_RoleLevelUpObj.Count <= 0) return;
		var m_roleExp = m_RoleLevelUpObj[m_CurrentIndex].GetComponent<RoleExp>();
        m_roleExp.b_CanRefreshProgressBar = true;
    }
	public void NewExpUse(ClientDefine.S_Item m_ItemData)
	{
		if(m_ItemData == null) return;
		// Order: experience is applied to the role data first, then the bar is flagged, then the
		// row is fed.
		CaculateExpAndLevel (m_ItemData);
		RefreshProgressBar ();
        if (m_RoleLevelUpObj.Count > 0)
        {
            RoleExp m_roleExp = m_RoleLevelUpObj[m_CurrentIndex].GetComponent<RoleExp>();
            if (m_roleExp != null)
            {
				m_roleExp.Item.SetActive(true);
				if(m_ItemData == null) IsClickOne = true;
                if (!IsClickOne)
                {
                    m_roleExp.AddExpNum(m_ItemData);
                }
            }
        }
	}
	
	/// <summary>
	/// 计算经验和等级
	/// </summary>
	/// <param name="m_ItemData"></param>
	private void CaculateExpAndLevel(ClientDefine.S_Item m_ItemData)
	{
		RoleExp roleExpClass = m_RoleLevelUpObj[m_CurrentIndex].GetComponent<RoleExp> ();
		if (roleExpClass == null)
			return;
		List<ClientDefine.S_Role> srole = ClientDataManager.CurrNewPlayerData.m_sRoleList;
		// Example: exp 80, item value 50, need 100, team level higher. exp_ becomes 130, then 30
		// with lv+1; if the next need is 200, the loop ends and 30 is stored. Reaching the team
		// level stops the loop even if exp_ still covers the need.
		ulong exp = (ulong)srole [m_CurrentIndex].m_exp;
		int lv = (short)srole [m_CurrentIndex].m_level;
		ulong roleExpNeed = (ulong)DataTables.GetRoleLevelData ((short)srole [m_CurrentIndex].m_level);
		ulong exp_ = exp + (ulong)m_ItemData.m_data.m_ClassValue1;
		ClientDefine.S_Player Player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		while (exp_>=roleExpNeed) {
			if((short)srole [m_CurrentIndex].m_level >= Player.m_teamLevel)
			{
				break;
			}
			exp_ -= roleExpNeed;
			lv ++;
			srole [m_CurrentIndex].m_level = (short)lv;
			roleExpNeed = (ulong)DataTables.GetRoleLevelData ((short)srole [m_CurrentIndex].m_level);
			
		}
		// Clamps the level to the team level and keeps any leftover experience.
		if ((short)srole [m_CurrentIndex].m_level >= (short)Player.m_teamLevel) {
			srole [m_CurrentIndex].m_level = (short)Player.m_teamLevel;
			srole [m_CurrentIndex].m_exp = exp_;
		} else {
			srole [m_CurrentIndex].m_exp = exp_;
		}

		// Updates the selected item's count to reflect this use.
		SetItemNumChange ();
	}
	/// <summary>
	/// 设置Item数量的变化
	/// </summary>
	public void SetItemNumChange()
	{
		RoleExp roleExpClass = m_RoleLevelUpObj[m_CurrentIndex].GetComponent<RoleExp>();
		for (int i = 0; i < m_ItemNum.Count; i++)
		{
			int itemID = int.Parse(m_ItemIcon[i].name);
			if (itemID == m_itemData.m_data.m_ID)
			{
				// Shows the held count minus items the row has already queued during this hold.
				m_ItemNum[i].text = (m_itemData.m_num - roleExpClass.ItemAddNum).ToString();
				break;
			}
		}
	}
    
	private void RefreshItemNum(int id)
	{
		for (int i = 0; i < m_ItemNum.Count; i++)
		{
			int itemID = int.Parse(m_ItemIcon[i].name);
			if (itemID == id)
			{
				// A null m_itemData means the stack is gone, so the label shows 0.
				m_ItemNum[i].text = (m_itemData != null) ? m_itemData.m_num.ToString() : "0";
				break;
			}
		}
	}

    /// <summary>
    /// The button name is parsed as a table ID. Picking an item the player lacks sets m_itemData to
    /// null, so the next use on a row shows a text label instead.
    /// </summary>
    void ItemSelect(GameObject Btn)
    {
        int itemID = int.Parse(Btn.name);
        ClientDefine.S_Item tempData = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)itemID);
        if (tempData != null)
        {
            m_itemData = tempData;
        }
        else
        {
            m_itemData = null;
        }
        for (int i = 0; i < m_Button.Count; i++)
        {
            if (m_Button[i].gameObject == Btn)
            {
                m_Button[i].isEnabled = false;
                m_Light[i].SetActive(true);
            }
            else
            {
                m_Button[i].isEnabled = true;
                m_Light[i].SetActive(false);
            }
        }
    }
}
