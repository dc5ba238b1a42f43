/*
 * Guild search panel: it searches by name or by numeric ID, shows the guild that was found, and
 * sends join or cancel requests. RefreshSearchSocialUI stores the found guild in
 * m_searchGuildInfo, and SendJoinClick later reads it to choose between applying and cancelling,
 * so a search result must be shown before the join button is used. RefreshLabel and
 * RefreshCancelLabel switch the stored apply status and the button's look between the pending and
 * not pending states.
 */
using UnityEngine;

public class SearchSocial : MonoBehaviour {
    public static SearchSocial Active = null;

    public UIInput m_NameSearch;
    public UIInput m_IDSearch;

    public GameObject m_NameSearchBtn;
    public GameObject m_IDSearchBtn;

    public GameObject m_FindSocialObj;
    public UITexture m_SocialShade;
    public UITexture m_SocialPic;
    public UILabel m_SocialLevel;
    public UILabel m_SocialNotice;
    public UILabel m_SocialCurrentNum;
    public UILabel m_SocialTotalNum;
    public UILabel m_SocialJoinLimit;
    public UILabel m_SocialLevelLimit;
    public UILabel m_GuildName;
    public GameObject m_SendJoinObj;
    public UILabel m_SendBtnName;
    public UISprite m_ButtonBackSprite;
    [HideInInspector]
    public int JoinType = 0;
    public XCMjlmFindGuild.SearchGuildInfo m_searchGuildInfo = null;

    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
    }

	void Start () {
        UIEventListener.Get(m_NameSearchBtn).onClick = NameSearchClick;
        UIEventListener.Get(m_IDSearchBtn).onClick = IDSearchClick;
        UIEventListener.Get(m_SendJoinObj).onClick = SendJoinClick;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void NameSearchClick(GameObject btn)
    {
        CXMjlmFindGuild PData = new CXMjlmFindGuild();

        PData.m_Type = 1;
        PData.m_GuildID = 0;
        // Name search is type 1 with ID 0. The name is sent as UTF-8 bytes with a trailing null,
        // and the size is the byte count including that null.
        PData.m_GuildName = System.Text.Encoding.UTF8.GetBytes(m_NameSearch.value+"\0");
        PData.m_GuildNameSize = (byte)PData.m_GuildName.Length;
        PData.SetHeaderData();

        ClientDataManager.SendGamePacket(PData);
    }

    void IDSearchClick( GameObject btn)
    {
        try
        {
            CXMjlmFindGuild PData = new CXMjlmFindGuild();
            PData.m_Type = 2;
            // ID search is type 2. The typed text is parsed as an int and widened to ulong; text
            // that does not parse ends in the catch block, which shows message 28285 and logs the
            // error.
            PData.m_GuildID = (ulong)int.Parse(m_IDSearch.value);
            // The name field still carries just the terminating null, with size 1.
            PData.m_GuildName = System.Text.Encoding.UTF8.GetBytes("\0");
            PData.m_GuildNameSize = (byte)PData.m_GuildName.Length;
            PData.SetHeaderData();

            ClientDataManager.SendGamePacket(PData);
        }
        catch (System.Exception e)
        {
            TextLabel.Active.getTextLabel("28285");
            Debug.Log(e.Message);
        }

    }

    void SendJoinClick( GameObject btn)
    {
        // Apply status 0 means no pending application, so the click sends a join request; status 1
        // means a request is pending, so the click cancels it.
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
       // 显示信息
        if (m_searchGuildInfo.m_ApplyStatus == 0)
        {
            //直接加入; join type 3 sends the same request, which waits for approval
            if (m_searchGuildInfo.m_JoinType == 1 || m_searchGuildInfo.m_JoinType == 3)
            {
                CXMjlmApplyForJoin PData = new CXMjlmApplyForJoin();
                PData.m_ApplyType = 2; 
                PData.m_GuildID = m_searchGuildInfo.m_GuildID;
                PData.SetHeaderData();

                ClientDataManager.SendGamePacket(PData);
            }
            //等级限制
            else if (m_searchGuildInfo.m_JoinType == 2)
            {
                // For a level-limited guild the request is sent only when the team level meets the
                // limit; otherwise the click does nothing.
                if (player.m_teamLevel >= m_searchGuildInfo.m_LimitLevel)
                {
                    CXMjlmApplyForJoin PData = new CXMjlmApplyForJoin();
                    PData.m_ApplyType = 2; 
                    PData.m_GuildID = m_searchGuildInfo.m_GuildID;
                    PData.SetHeaderData();

                    ClientDataManager.SendGamePacket(PData);//满足条件
                }
            }
        }
        else if (m_searchGuildInfo.m_ApplyStatus == 1)
        {
            // Cancelling needs only the guild ID; the apply status is not changed here.
            CXMjlmCancelGuildApply PData = new CXMjlmCancelGuildApply();
            PData.m_GuildID = m_searchGuildInfo.m_GuildID;
            PData.SetHeaderData();
            ClientDataManager.SendGamePacket(PData);
        }
    }

    /// <summary>
    /// Marks the stored guild as applied and turns the button into the cyan cancel button.
    /// </summary>
    public void RefreshLabel()
    {
      
        m_searchGuildInfo.m_ApplyStatus =1;
        m_SendBtnName.text = Global.GetErrorString("3000014");//取消申请
        m_ButtonBackSprite.spriteName = "button_Cyan";
        m_SendJoinObj.GetComponent<UIButton>().normalSprite = "button_Cyan";

    }
    public void RefreshCancelLabel()
    {
        // Null is checked here, so this can run before any guild has been shown; the label and
        // button are reset either way.
        if (m_searchGuildInfo != null)
        {
            m_searchGuildInfo.m_ApplyStatus = 0;
        }
        m_SendBtnName.text = Global.GetErrorString("3000013");//加入
        m_ButtonBackSprite.spriteName = "button_Blue";
        m_SendJoinObj.GetComponent<UIButton>().normalSprite = "button_Blue";
    }

    public void RefreshSearchSocialUI(XCMjlmFindGuild.SearchGuildInfo  m_SearchGuildInfo)
    {
         // Kept for SendJoinClick and the two label refresh methods.
         m_searchGuildInfo = m_SearchGuildInfo;
         GuildIconData IconDate = DataTables.GetGuildIconData(m_SearchGuildInfo.m_PicID);
         GuildIconData ShadeData = DataTables.GetGuildIconData(m_SearchGuildInfo.m_ShadeID);
        m_FindSocialObj.SetActive(true);
       // 显示信息
        ABLoader.setGuildIcon(m_SocialShade, ShadeData.m_Icon);
        ABLoader.setGuildIcon(m_SocialPic, IconDate.m_Icon);
        m_SocialLevel.text = m_SearchGuildInfo.m_GuildLevel.ToString();
        m_SocialNotice.text = m_SearchGuildInfo.m_Des;
        m_SocialCurrentNum.text = m_SearchGuildInfo.m_MemberCount.ToString();
        m_SocialTotalNum.text = m_SearchGuildInfo.m_MemberMax.ToString();
        m_GuildName.text = m_SearchGuildInfo.m_GuildName;
        // The button is first styled by apply status: blue for join, cyan for cancel.
        if (m_SearchGuildInfo.m_ApplyStatus == 0)
        {
            m_SendBtnName.text = Global.GetErrorString("3000013");//加入
            m_ButtonBackSprite.spriteName = "button_Blue";
            m_SendJoinObj.GetComponent<UIButton>().normalSprite = "button_Blue";
        }
        else if (m_SearchGuildInfo.m_ApplyStatus == 1)
        {
            m_SendBtnName.text = Global.GetErrorString("3000014");//取消申请
            m_ButtonBackSprite.spriteName = "button_Cyan";
            m_SendJoinObj.GetComponent<UIButton>().normalSprite = "button_Cyan";
        }
        //1
        if (m_SearchGuildInfo.m_JoinType == 1)
        {
            // For free join this overrides the status styling, so the button always shows the
            // orange apply label, even when a request is pending.
            m_SocialJoinLimit.text = Global.GetErrorString("3000015");// "自由加入";
            JoinType = 1;
            m_SocialLevelLimit.text = Global.GetErrorString("3000018");// "无等级要求";
            m_SendBtnName.text = Global.GetErrorString("3000012");//申请加入
            m_ButtonBackSprite.spriteName = "button_Orange";
            m_SendJoinObj.GetComponent<UIButton>().normalSprite = "button_Orange";
        }
        //2
        else if (m_SearchGuildInfo.m_JoinType == 2)
        {
            m_SocialJoinLimit.text = Global.GetErrorString("3000016");// "等级限制";
            JoinType = 2;
            // The level limit is put into the localized format string.
            m_SocialLevelLimit.text = string.Format(Global.GetErrorString("3000019"), m_SearchGuildInfo.m_LimitLevel.ToString());
        }
        //3
        else if (m_SearchGuildInfo.m_JoinType == 3)
        {
            m_SocialJoinLimit.text = Global.GetErrorString("3000017");// "需要审批";
            JoinType = 3;
            m_SocialLevelLimit.text = Global.GetErrorString("3000020");// "无等级要求";
        }
    }
  
}
