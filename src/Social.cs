/*
 * Guild panel logic. Each time the panel enters the show state, Update runs RefreshUI once.
 * RefreshUI checks the player's guild ID and either requests the guild's base info or opens the
 * join tab, which requests the list of joinable guilds. RefreshJoinSocialUI builds grid cells from
 * the shared m_AllGuild.m_Single list through CreateItem. Each cell is named with its list index,
 * so SetJoinType can recover that index and send a join or a cancel request. RefreshSingleCell and
 * RefreshCancelSingleCell then restyle the remembered cell m_JoinObj and update its local apply
 * state.
 */
using System;
using UnityEngine;

public class Social : BasePanel
{
    /// <summary>
    /// Holds the first instance that runs Awake; later instances do not replace it, and nothing
    /// here clears it.
    /// </summary>
    public static Social Active = null;
    public GameObject m_JoinSocialBtn;
    public GameObject m_CreateSocialBtn;
    public GameObject m_SearchSocialBtn;
    public GameObject m_JoinSocialObj;
    public TGScrollView m_ScrollView;
    public TGGrid m_Grid;
    /// <summary>
    /// Loaded on first use in RefreshJoinSocialUI; CreateItem instantiates it, so the grid must be
    /// built through RefreshJoinSocialUI.
    /// </summary>
    GameObject m_prefab;
    public GameObject m_CreateSocialObj;
    public GameObject m_SearchSocialObj;
    public GameObject m_NoSocialObj;
    public GameObject m_HasSocialObj;
    public UISprite m_JoinBack;
    public UISprite m_CreateBack;
    public UISprite m_SearchBack;
    public UIButton btn;
    public UILabel m_Title;
    public UILabel m_JoinSocialLabel;
    public UILabel m_CreateSocialLabel;
    public UILabel m_SearchSocialLabel;
    public UILabel m_CreateSocialName;
    public UILabel m_InputLabel;
    public UILabel m_tubiao;
    public UILabel m_ChangeBtnLabel;
    public UILabel m_CostMoney;
    public UILabel m_CreatBtnLabel;
    public UILabel m_SearchName;
    public UILabel m_SearchID;
    public UILabel m_SearchNameInput;
    public UILabel m_SearchIDInput;
    public UILabel m_m_SearchNameBtnLabel;
    public UILabel m_m_SearchIDBtnLabel;

    /// <summary>
    /// Stays true while the panel is not shown, so Update calls RefreshUI exactly once per showing
    /// instead of every frame.
    /// </summary>
    bool b_FristEnterUI = true;
    [NonSerialized]
    public bool m_HasSocial = false;
    /// <summary>
    /// Root object of the cell whose send button was pressed last, set in SetJoinType and read by
    /// the two single-cell refresh methods.
    /// </summary>
    GameObject m_JoinObj;

    /// <summary>
    /// Guild entry for the most recent join request, assigned only when SendJoinMessage actually
    /// sends a packet.
    /// </summary>
    public ClientDefine.S_SingleDuildData m_SingleGuildApply;

    /// <summary>
    /// Registering in Awake makes Active available to other components' Start methods.
    /// </summary>
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Each tab button switches the visible sub-panel through its own click handler.
        UIEventListener.Get(m_JoinSocialBtn).onClick = JoinSocialClick;
        UIEventListener.Get(m_CreateSocialBtn).onClick = CreateSocialClick;
        UIEventListener.Get(m_SearchSocialBtn).onClick = SearchSocialClick;

        // Only the title label is null-checked; every other label below must be assigned in the
        // inspector.
        if (m_Title != null)
        {
            m_Title.text = Global.GetErrorString("28055");
        }

        m_JoinSocialLabel.text = Global.GetErrorString("28409");
        m_CreateSocialLabel.text = Global.GetErrorString("28410");
        m_SearchSocialLabel.text = Global.GetErrorString("28411");
        m_CreateSocialName.text = Global.GetErrorString("28379");
        m_InputLabel.text = Global.GetErrorString("28388");
        m_tubiao.text = Global.GetErrorString("28373");
        m_ChangeBtnLabel.text = Global.GetErrorString("28381");
        m_CostMoney.text = Global.GetErrorString("28412");
        m_CreatBtnLabel.text = Global.GetErrorString("28410");
        m_SearchName.text = Global.GetErrorString("28413");
        m_SearchID.text = Global.GetErrorString("28414");
        m_SearchNameInput.text = Global.GetErrorString("28413");
        m_SearchIDInput.text = Global.GetErrorString("28414");
        m_m_SearchNameBtnLabel.text = Global.GetErrorString("28411");
        m_m_SearchIDBtnLabel.text = Global.GetErrorString("28411");
    }

    // Update is called once per frame
    void Update()
    {
        // m_currState comes from BasePanel; leaving the show state re-arms the one-shot refresh
        // for the next time the panel opens.
        if (m_currState == UiState.show)
        {
            if (b_FristEnterUI)
            {
                RefreshUI();
                b_FristEnterUI = false;
            }
        }
        else
        {
            b_FristEnterUI = true;
        }
    }

    void SendGuildInfo()
    {
        // A request goes out only for positive IDs; zero and negative IDs send nothing.
        if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID > 0)
        {
            CXMjlmGuildBaseInfo msg = new CXMjlmGuildBaseInfo();
            msg.m_GuildID = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID;
            msg.SetHeaderData();
            ClientDataManager.SendGamePacket(msg);
        }

    }

    public void RefreshUI()
    {
        // Only ID 0 counts as having no guild; any other value, including a negative one, selects
        // the has-guild view.
        if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID == 0)
        {
            m_HasSocial = false;
        }
        else
        {
            m_HasSocial = true;
        }

        if (m_HasSocial)
        {
            m_HasSocialObj.SetActive(true);
            m_NoSocialObj.SetActive(false);

            SendGuildInfo();
        }
        else
        {
            m_HasSocialObj.SetActive(false);
            m_NoSocialObj.SetActive(true);

            // The argument is null because JoinSocialClick never reads it. This opens the join tab
            // and requests the guild list.
            JoinSocialClick(null);
        }
    }

    void JoinSocialClick(GameObject btn)
    {
        m_JoinSocialObj.SetActive(true);
        m_CreateSocialObj.SetActive(false);
        m_SearchSocialObj.SetActive(false);

        // The active tab gets "button_tag" and the others grey. UIButton reapplies normalSprite
        // whenever it returns to its normal state, so both the sprite and normalSprite are set to
        // keep the look stable.
        m_JoinBack.spriteName = "button_tag";
        m_CreateBack.spriteName = "button_tag_grey";
        m_SearchBack.spriteName = "button_tag_grey";

        m_JoinSocialBtn.GetComponent<UIButton>().normalSprite = "button_tag";
        m_CreateSocialBtn.GetComponent<UIButton>().normalSprite = "button_tag_grey";
        m_SearchSocialBtn.GetComponent<UIButton>().normalSprite = "button_tag_grey";

        // Every time the join tab is opened, a fresh guild list request is sent.
        CXMjlmGetJoinGuilds msg = new CXMjlmGetJoinGuilds();
        msg.SetHeaderData();
        ClientDataManager.SendGamePacket(msg);
    }

    public void RefreshJoinSocialUI()
    {
        if(m_prefab == null )
            m_prefab = (GameObject)Resources.Load("UI/Social/JoinSocialCell");
        // The grid takes the entry count and builds each cell on demand through CreateItem.
        m_Grid.InitGrid(ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single.Count,new TGGrid.CreateCell(CreateItem));
    }
    Transform CreateItem(int index)
    {
        // An index past the end of the list yields no cell.
        if (index >= ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single.Count)
        {
            return null;
        }
        ClientDefine.S_SingleDuildData data = ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index];
        GameObject socialCell = GameObject.Instantiate(m_prefab) as GameObject;
        // The name stores the list index; SetJoinType and the single-cell refresh methods parse it
        // back with int.Parse, so it must stay a plain integer.
        socialCell.name = index.ToString();

        JoinSocialCell item = socialCell.GetComponent<JoinSocialCell>();
        GuildIconData icon1 = DataTables.GetGuildIconData(data.m_nPicID);
        GuildIconData icon2 = DataTables.GetGuildIconData(data.m_nShadeID);
        // If either icon ID is missing from the table, the method returns null without filling in
        // the cell.
        if (icon1 == null || icon2 == null) return null;
        ABLoader.setGuildIcon(item.m_Shade, icon2.m_Icon);
        ABLoader.setGuildIcon(item.m_Pic, icon1.m_Icon);
        item.m_SocialLevel.text = data.m_GuildLevel.ToString();
        item.m_Des.text = data.m_GuildDes;
        item.m_CurrentNum.text = data.m_CurrentPepoleNum.ToString();
        item.m_TotalNum.text = data.m_TotalPepoleNum.ToString();
        // ApplyType 0 gets the blue style and sends a join request on click; ApplyType 1 gets the
        // cyan style and sends a cancel. This matches the styles set by RefreshCancelSingleCell
        // and RefreshSingleCell.
        if (ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index].m_ApplyType == 0)
        {
            item.m_SendButtonName.text = Global.GetErrorString("3000013");
            item.m_ButtonBackSprite.spriteName = "button_Blue";
            item.m_SendButton.GetComponent<UIButton>().normalSprite = "button_Blue";
        }
        else if (ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index].m_ApplyType == 1)
        {
            item.m_SendButtonName.text = Global.GetErrorString("3000014");
            item.m_ButtonBackSprite.spriteName = "button_Cyan";
            item.m_SendButton.GetComponent<UIButton>().normalSprite = "button_Cyan";
        }

        // JoinType 1 runs after the apply-state styling and replaces the button text and colour
        // with orange, whatever the apply state. Join types other than 1, 2 and 3 leave the limit
        // labels as the prefab has them.
        if (data.m_JoinType == 1)
        {
            item.m_Limit.text = Global.GetErrorString("3000015");
            item.m_LevelLimit.text = Global.GetErrorString("3000018");
            item.m_SendButtonName.text = Global.GetErrorString("3000012");
            item.m_ButtonBackSprite.spriteName = "button_Orange";
            item.m_SendButton.GetComponent<UIButton>().normalSprite = "button_Orange";
        }
        else if (data.m_JoinType == 2)
        {
            item.m_Limit.text = Global.GetErrorString("3000016");
            // The limit level fills the format string, so a limit of 30 inserts "30" at the
            // format's placeholder.
            item.m_LevelLimit.text = String.Format(Global.GetErrorString("3000019"), data.m_JoinLimitLevel.ToString());
        }
        else if (data.m_JoinType == 3)
        {
            item.m_Limit.text = Global.GetErrorString("3000017");
            item.m_LevelLimit.text = Global.GetErrorString("3000020");
        }
        item.m_GuildName.text = data.m_GuildName;
        // Every cell's send button routes to SetJoinType, which finds its cell through the
        // button's parent.
        UIEventListener.Get(item.m_SendButton).onClick = SetJoinType;

        return socialCell.transform;
    }

    public void RefreshSingleCell()
    {
        if (m_JoinObj != null)
        {
            // Marking the entry as applied locally makes the next click on this cell send a cancel
            // instead of a join.
            int i = int.Parse(m_JoinObj.name);
            ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[i].m_ApplyType = 1;
            JoinSocialCell item = m_JoinObj.GetComponent<JoinSocialCell>();

            item.m_SendButtonName.text = Global.GetErrorString("3000014");
            item.m_ButtonBackSprite.spriteName = "button_Cyan";
            item.m_SendButton.GetComponent<UIButton>().normalSprite = "button_Cyan";
        }
    }

    public void RefreshCancelSingleCell()
    {
        if (m_JoinObj != null)
        {
            int i = int.Parse(m_JoinObj.name);

            // Resetting to 0 makes the next click send a join request again.
            ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[i].m_ApplyType = 0;

            JoinSocialCell item = m_JoinObj.GetComponent<JoinSocialCell>();

            item.m_SendButtonName.text = Global.GetErrorString("3000013");
            item.m_ButtonBackSprite.spriteName = "button_Blue";
            item.m_SendButton.GetComponent<UIButton>().normalSprite = "button_Blue";
        }
    }

    void SetJoinType(GameObject btn)
    {
        // The send button must be a direct child of the cell root, because the index is parsed
        // from its parent's name.
        int i = int.Parse(btn.transform.parent.name);
        m_JoinObj = btn.transform.parent.gameObject;

        // Any ApplyType other than 0 or 1 ignores the click. m_JoinObj is still updated above.
        if (ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[i].m_ApplyType == 0)
        {
            SendJoinMessage(i);
        }
        else if (ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[i].m_ApplyType == 1)
        {
            SendDisJoinMessage(i);
        }
    }

    /// <summary>
    /// Sends a join request for JoinType 1 and 3 (3 waits for the guild's approval), or for JoinType
    /// 2 when the player's team level meets the limit; other types send nothing.
    /// </summary>
    void SendJoinMessage(int index)
    {
        // The player data is only needed for the level check of JoinType 2.
        ClientDefine.S_Player data = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index].m_JoinType == 1 || ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index].m_JoinType == 3)
        {
            // Types 1 and 3 send the request without any client-side check. The local ApplyType is
            // not changed here; RefreshSingleCell does that.
            CXMjlmApplyForJoin msg = new CXMjlmApplyForJoin();
            msg.m_ApplyType = 1;
            msg.m_GuildID = ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index].m_GuildID;
            msg.SetHeaderData();
            ClientDataManager.SendGamePacket(msg);

            m_SingleGuildApply = ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index];

        }
        else if (ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index].m_JoinType == 2)
        {
            // For example, a team level of 25 against a limit of 30 shows a message and sends
            // nothing; a level of 30 or more sends the request.
            if (data.m_teamLevel >= ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index].m_JoinLimitLevel)
            {
                CXMjlmApplyForJoin msg = new CXMjlmApplyForJoin();
                msg.m_ApplyType = 1;
                msg.m_GuildID = ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index].m_GuildID;
                msg.SetHeaderData();
                ClientDataManager.SendGamePacket(msg);

                m_SingleGuildApply = ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index];
            }
            else
            {
                TextLabel.Active.getTextLabel("2000022");
            }

        }
    }
    void SendDisJoinMessage(int index)
    {
        // The local ApplyType is left unchanged here; RefreshCancelSingleCell resets it.
        CXMjlmCancelGuildApply msg = new CXMjlmCancelGuildApply();
        msg.m_GuildID = ClientDataManager.CurrNewPlayerData.m_AllGuild.m_Single[index].m_GuildID;
        msg.SetHeaderData();
        ClientDataManager.SendGamePacket(msg);
    }

    void CreateSocialClick(GameObject btn)
    {
        m_JoinSocialObj.SetActive(false);
        m_CreateSocialObj.SetActive(true);
        m_SearchSocialObj.SetActive(false);

        m_JoinBack.spriteName = "button_tag_grey";
        m_CreateBack.spriteName = "button_tag";
        m_SearchBack.spriteName = "button_tag_grey";

        m_JoinSocialBtn.GetComponent<UIButton>().normalSprite = "button_tag_grey";
        m_CreateSocialBtn.GetComponent<UIButton>().normalSprite = "button_tag";
        m_SearchSocialBtn.GetComponent<UIButton>().normalSprite = "button_tag_grey";

        // Redraws the create sub-panel through the CreateSocial singleton, so that panel must
        // already exist.
        CreateSocial.Active.refreshUI();
    }
    void SearchSocialClick(GameObject btn)
    {
        m_JoinSocialObj.SetActive(false);
        m_CreateSocialObj.SetActive(false);
        m_SearchSocialObj.SetActive(true);

        m_JoinBack.spriteName = "button_tag_grey";
        m_CreateBack.spriteName = "button_tag_grey";
        m_SearchBack.spriteName = "button_tag";

        m_JoinSocialBtn.GetComponent<UIButton>().normalSprite = "button_tag_grey";
        m_CreateSocialBtn.GetComponent<UIButton>().normalSprite = "button_tag_grey";
        m_SearchSocialBtn.GetComponent<UIButton>().normalSprite = "button_tag";

        // Each time the search tab is opened, SearchSocial's m_FindSocialObj is hidden.
        SearchSocial.Active.m_FindSocialObj.SetActive(false);
    }
}
