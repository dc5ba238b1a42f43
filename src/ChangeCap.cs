/*
 * Shows a popup grid of the player's role portraits, used to pick the team header, and sends the
 * choice to the server. RefreshUI builds one icon per role that has data and names each panel
 * after its role-list index, which SelectHeadIcon reads back from the clicked panel. Close plays
 * the scale tween backwards, and Update hides MainObj once the countdown it starts runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeCap : MonoBehaviour
{
    public GameObject MainObj;
    public TweenPosition tween;
    /// <summary>
    /// Seconds left before MainObj is hidden; Close resets it to 0.3 and Update counts it down only
    /// while CanChangeCapInfo is set.
    /// </summary>
    private float m_ChangeCapTime = 0.3f;
    private bool CanChangeCapInfo = false;
    public UIGrid Grid;
    public GameObject GridObj;
    public GameObject CloseBtn;
    public UILabel m_TitleLabel;
    public TweenScale MainScale;

    /// <summary>
    /// Keyed by role-list index, so roles skipped for missing data leave gaps in the keys.
    /// </summary>
    public Dictionary<int, HeadIcon> m_headIconMap = new Dictionary<int, HeadIcon>();

    public class HeadIcon
    {
        public GameObject panel;
        public UIToggle toggle;
        public UISprite checkMark;
        public UISprite m_RoleQuality;
        public UISprite m_RoleLeftQuality;
    }

    void Start()
    {
        UIEventListener.Get(MainObj).onClick = Close;
        UIEventListener.Get(CloseBtn).onClick = Close;

        m_TitleLabel.text = Global.GetErrorString("28165");
    }

    void Update()
    {
        // At 60 frames per second the 0.3 second countdown lasts about 18 frames, so the reversed
        // tween can play before the panel is hidden.
        if (CanChangeCapInfo)
        {
            if (m_ChangeCapTime > 0)
            {
                m_ChangeCapTime -= Time.deltaTime;
            }
            else
            {
                CanChangeCapInfo = false;
                m_ChangeCapTime = 0;
                MainObj.SetActive(false);
            }
        }
    }

    private void Close(GameObject obj)
    {
        TweenScale tweenScale = MainScale.GetComponent<TweenScale>();
        tweenScale.enabled = true;
        tweenScale.PlayReverse();
        CanChangeCapInfo = true;
        m_ChangeCapTime = 0.3f;
    }

    public void RefreshUI()
    {
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            GameObject child = Grid.transform.GetChild(i).gameObject;
            // Destroy takes effect at the end of the frame, so the child count does not shrink
            // during this loop.
            Object.Destroy(child);
            Grid.Reposition();
        }

        ClientDataManager.CurrNewPlayerData.SortRoleList();
        List<ClientDefine.S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        m_headIconMap.Clear();

        GameObject prefab = (GameObject)Resources.Load("UI/UIControl/HeadIcon");
        ClientDefine.S_Player playerData = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        for (int i = 0; i < roleList.Count; i++)
        {
            ClientDefine.S_Role role = roleList[i];
            if (role.m_data == null)
                continue;

            HeadIcon headIcon = new HeadIcon();
            headIcon.panel = NGUITools.AddChild(GridObj, prefab);
            // SelectHeadIcon parses the index back out of this name, so the two formats must
            // match.
            headIcon.panel.name = "HeadIcon " + i;
            ABLoader.setPortrait(headIcon.panel.GetComponentInChildren<UITexture>(), role.m_data.m_HeadIcon);
            headIcon.panel.GetComponentInChildren<UILabel>().text = role.m_level.ToString();
            headIcon.toggle = headIcon.panel.GetComponent<UIToggle>();
            UIEventListener.Get(headIcon.panel).onClick = SelectHeadIcon;

            UISprite quality = headIcon.panel.transform.FindChild("Background").GetComponent<UISprite>();
            quality.spriteName = UIGlobal.RoleQuality(role.m_data.m_Quality);

            UISprite leftquality = headIcon.panel.transform.FindChild("LeftQuality").GetComponent<UISprite>();
            leftquality.spriteName = UIGlobal.RoleQualityLeft((int)role.m_nAdvanceLevel);

            // The role matching the player's current header starts checked and becomes the current
            // selection, so clicking it again sends nothing.
            if ((int)role.m_tableID == playerData.m_HeaderTabID)
            {
                headIcon.toggle.startsActive = true;
                m_currRoleIndex = i;
            }

            m_headIconMap[i] = headIcon;
        }

        Grid.repositionNow = true;
    }

    private int m_currRoleIndex;
    private void SelectHeadIcon(GameObject headIcon)
    {
        // For example, a panel named HeadIcon 3 gives index 3 and selects roleList[3], so the list
        // must keep the order it had in RefreshUI.
        int index = System.Int32.Parse(headIcon.name.Replace("HeadIcon ", string.Empty));
        if (index != m_currRoleIndex)
        {
            m_currRoleIndex = index;
            List<ClientDefine.S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
            ClientDefine.S_Role role = roleList[index];

            CXMjlmChangeTeamHeader ChangeTeamHNetPacket = new CXMjlmChangeTeamHeader();
            ChangeTeamHNetPacket.m_nObjID = (uint)role.m_objID;
            ChangeTeamHNetPacket.SetHeaderData();
            ClientDataManager.SendGamePacket(ChangeTeamHNetPacket);
        }
    }
}
