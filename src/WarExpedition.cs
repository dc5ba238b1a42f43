/*
 * Drives a three-page expedition map where each page shows six opponent slots and three reward
 * boxes, all read from the static m_WarExpeditionInfo, which must be filled before Show can
 * display anything. Show starts on page 1, and initContent lays out slot positions, portraits, win
 * marks and box art from that page's slices of the shared lists; the arrow buttons change page and
 * rebuild. Clicking a slot with status 1 records the opponent in static fields and opens the fight
 * panel, and clicking a box sends an open-box packet. The fight and bless panels count as open at
 * the origin and are hidden by moving them to y 2200. startFight saves the page, and initContent
 * returns to it once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WarExpedition : MonoBehaviour
{
    /// <summary>
    /// Set by ClickLevleButton to the 0-based slot (0–5) of the chosen opponent on the current
    /// page.
    /// </summary>
    public static int currentOpponentIndex = 0;
    /// <summary>
    /// Copied from the chosen player's m_bIsMonster value before the fight panel opens.
    /// </summary>
    public static short opponentIsPlayer = 0;
    /// <summary>
    /// Holds the first instance to wake; later instances never replace it.
    /// </summary>
    public static WarExpedition Active;
	public GameObject m_CloseButton;

    public GameObject m_InfoButton;
    public GameObject m_CloseInfoButton;
    public GameObject m_FormationButton;
    public GameObject m_BlessButton;
    public GameObject m_LeftButton;
    public GameObject m_RightButton;
    /// <summary>
    /// 1-based page number, kept within 1..3 by the arrow handlers; every slice of the shared lists
    /// is computed from it.
    /// </summary>
    public int m_CurrentIndex;
    /// <summary>
    /// 0-based slot parsed from the clicked button's name, such as "Level4" giving 3.
    /// </summary>
    public int m_PlayerIndex = 0;
    public UITexture m_bg;

    public GameObject m_FightPanel;
    public GameObject m_BlessPanel;
    public GameObject m_Rule;
    public UILabel m_Title;
    /// <summary>
    /// Per-page tables built in Start and indexed by page minus one, so initContent needs Start to
    /// have run first.
    /// </summary>
    private ArrayList m_RolePos;
    private ArrayList m_BoxPos;
    private ArrayList m_StartPos;

    public UITexture m_Buff;
    public UILabel m_BuffName;
    public UILabel m_BuffContent;
    public UILabel m_Count;
    public UISprite m_Start;
    public UILabel m_RuleTitle;
    public UILabel m_RuleContent;
    private AnabasisData m_curAnabasisData;
    public UILabel m_RuleButtonLabel;
    public UILabel m_InfoButtonLabel;
    public UILabel m_BlessButtonLabel;
    public UILabel m_TitleLabel;

    /// <summary>
    /// initContent returns without changes while this or its player list is null.
    /// </summary>
    public static WarExpeditionInfo m_WarExpeditionInfo;
    /// <summary>
    /// The current page's six players, replaced by each initContent call; it is indexed with
    /// m_PlayerIndex.
    /// </summary>
    public List<WarExpeditionPlayer> m_CurrentPlayerList;

    void Awake()
    {
        if (Active == null)
            Active = this;

        // The numeric suffixes 1–6 in these child names are parsed back in ClickLevleButton, so
        // the hierarchy names must keep this pattern; a missing child makes Find return null and
        // the GetComponent call throw.
        for (int i = 1; i <= 6; ++i)
        {
            var button = gameObject.transform.Find("Functional/Content/Bg/Level" + i.ToString()).GetComponent<UIButton>();

            UIEventListener.Get(button.gameObject).onClick = ClickLevleButton;
        }

        // Box1–Box3 follow the same naming contract, and ClickBoxButton parses these suffixes.
        for (int i = 1; i <= 3; ++i)
        {
            var button = gameObject.transform.Find("Functional/Content/Bg/Box" + i.ToString()).GetComponent<UIButton>();

            UIEventListener.Get(button.gameObject).onClick = ClickBoxButton;
        }

        UIEventListener.Get(m_CloseButton.gameObject).onClick = ClickCloseButton;

        UIEventListener.Get(m_FormationButton.gameObject).onClick = ClickFormationButton;

        UIEventListener.Get(m_BlessButton.gameObject).onClick = ClickBlessButton;

        UIEventListener.Get(m_InfoButton.gameObject).onClick = ClickInfoButton;

        UIEventListener.Get(m_CloseInfoButton.gameObject).onClick = ClickCloseInfoButton;

        UIEventListener.Get(m_LeftButton.gameObject).onClick = TapLeftButton;

        UIEventListener.Get(m_RightButton.gameObject).onClick = TapRightButton;

        
        // Each label is optional and is filled only when assigned in the inspector.
        if( m_RuleButtonLabel!= null)
        {
            m_RuleButtonLabel.text = Global.GetErrorString("28530");
        }
        if (m_InfoButtonLabel != null)
        {
            m_InfoButtonLabel.text = Global.GetErrorString("28531");
        }
        if (m_BlessButtonLabel != null)
        {
            m_BlessButtonLabel.text = Global.GetErrorString("28532");
        }
        if( m_TitleLabel!= null)
        {
            m_TitleLabel.text = Global.GetErrorString("28533");
        }
    }

    /// <summary>
    /// Only element 0 of m_nCurBuff is read, so the list needs at least one entry; a value of 0
    /// means no active buff and hides the icon.
    /// </summary>
    public void RefreshCurrentBuff()
    {
        var buff = m_WarExpeditionInfo.m_nCurBuff[0];

        if (buff != 0)
        {
            m_Buff.gameObject.SetActive(true);

            var data = DataTables.GetBlessingBuffData(buff);

            m_BuffContent.text = Global.GetString(data.m_Describe);
            m_BuffName.text = Global.GetString(data.m_Name);
            // The icon id from the data table is appended to the texture path, so each blessing
            // needs a matching BlessingRune texture.
            m_Buff.mainTexture = Resources.Load("UI/UITexture/Other/BlessingRune" + data.m_Icon, typeof(Texture)) as Texture;
        }
        else
        {
            m_Buff.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Builds the fixed layouts: one list of six slot positions and one of three box positions per
	/// page, plus a start-marker position per page.
	/// </summary>
	void Start()
    {
        var article3Pos = new ArrayList()
        {
            new Vector3(-201,63,0),
            new Vector3(-227,-76,0),
            new Vector3(17,76,0),
            new Vector3(55,-70,0),
            new Vector3(195,105,0),
            new Vector3(265,-55,0),
        };
        var article3BoxPos = new ArrayList()
        {
            new Vector3(-153,-7,0),
            new Vector3(72,6,0),
            new Vector3(298,42,0),
        };

        var article4Pos = new ArrayList()
        {
            new Vector3(-194,105,0),
            new Vector3(-255,-76,0),
            new Vector3(17,71,0),
            new Vector3(55,-77,0),
            new Vector3(291,97,0),
            new Vector3(265,-55,0),
        };
        var article4BoxPos = new ArrayList()
        {
            new Vector3(-137,14,0),
            new Vector3(161,1,0),
            new Vector3(312,14,0),
        };

        var article6Pos = new ArrayList()
        {
            new Vector3(-194,105,0),
            new Vector3(-172,-72,0),
            new Vector3(17,71,0),
            new Vector3(55,-77,0),
            new Vector3(188,97,0),
            new Vector3(265,-55,0),
        };
        var article6BoxPos = new ArrayList()
        {
            new Vector3(-137,14,0),
            new Vector3(110,-2,0),
            new Vector3(299,19,0),
        };

        m_StartPos = new ArrayList()
        {
            new Vector3(-296,-12,0),
            new Vector3(-296,49,0),
            new Vector3(-306,-20,0),
        };
        // Element 0, 1 and 2 serve pages 1, 2 and 3; each element is itself an ArrayList that
        // initContent casts back before indexing.
        m_RolePos = new ArrayList()
        {
            article3Pos,
            article4Pos,
            article6Pos,
        };
        m_BoxPos = new ArrayList()
        {
            article3BoxPos,
            article4BoxPos,
            article6BoxPos,
        };
        m_RuleTitle.text = Global.GetErrorString("28485");
        m_RuleContent.text = Global.GetErrorString("28484");
	}
	
	void Update()
    {
	    
	}

    /// <summary>
    /// The page is reset to 1, but initContent overrides it when a saved page is pending.
    /// </summary>
    public void Show()
    {
        m_CurrentIndex = 1;
        initContent();
    }

	public void ClickCloseButton (GameObject btn)
	{
        if (WarPanel.Active != null)
        {
            WarPanel.Active.HideTrialDetail();
        }
	}

    public void ClickFormationButton (GameObject btn)
    {
        if (UIPanelManager.Active)
        {
            ClientDataManager.CurrNewPlayerData.m_fromToFormation = ClientDefine.FromToFormation.WarExpedition;
            UIPanelManager.Active.ClosePanel( (int)(UIPanelManager.EPanel.PanelArena));
            UIPanelManager.Active.OpenPanel( (int)(UIPanelManager.EPanel.PanelFormation), true);
        }
    }

    public void ClickInfoButton (GameObject btn)
    {
        m_Rule.SetActive(true);
    }

    public void ClickCloseInfoButton(GameObject btn)
    {
        m_Rule.SetActive(false);
    }

    public void ClickBlessButton (GameObject btn)
    {
        // The panel counts as hidden whenever it is away from the origin, so Show runs only when
        // the panel actually opens.
        if( m_BlessPanel.transform.localPosition != Vector3.zero)
        {
            m_BlessPanel.transform.localPosition = Vector3.zero;
            ShowWarExpeditionBless();
        }
    }
	private void ShowWarExpeditionBless() {
		var warExpeditionBless = m_BlessPanel.GetComponent<WarExpeditionBless>();
		warExpeditionBless.Show();
	}

	public void HideBlessPanel() {
		m_BlessPanel.transform.localPosition = new Vector3 (0, 2200, 0);
	}
	
	/// <summary>
	/// Example: "Level4" on page 2 gives m_PlayerIndex 3 and levelIndex (2-1)*6+3 = 9. Only status
	/// 1 opens the fight panel; clicks on slots with other statuses do nothing.
	/// </summary>
	public void ClickLevleButton(GameObject btn)
    {
        m_PlayerIndex = int.Parse(btn.name.Replace("Level", string.Empty)) - 1;

        var levelIndex = (m_CurrentIndex - 1) * 6 + m_PlayerIndex;

        var index = m_WarExpeditionInfo.m_nPointStatus[levelIndex];

        if (index == 1)
        {
            // The static opponent fields are set before the panel opens, so they also change when
            // the panel is already open and Show is skipped.
            opponentIsPlayer = m_CurrentPlayerList[m_PlayerIndex].m_bIsMonster;
            currentOpponentIndex = m_PlayerIndex;

            if (m_FightPanel.transform.localPosition != Vector3.zero)
            {
                m_FightPanel.transform.localPosition = Vector3.zero;
                ShowWarExpeditionFight();
            }
        }
    }

    private void ShowWarExpeditionFight()
    {
        var warExpeditionFight = m_FightPanel.GetComponent<WarExpeditionFight>();
        // Hands over the player object from the current page slice, so it reflects the page shown
        // when the slot was clicked.
        warExpeditionFight.Show(m_CurrentPlayerList[m_PlayerIndex]);
    }

    public void HideFightPanel()
    {
        m_FightPanel.transform.localPosition = new Vector3(0, 2200, 0);
    }
 
    /// <summary>
    /// Example: page 3 and "Box2" read m_nBoxStatus[6..8], take element 1 (overall index 7), and
    /// send PointId (3-1)*3+2 = 8, a 1-based id. Status 0 and status 2 show a message instead; any
    /// other value sends the packet. No local state changes here; GetRewardSuccess rebuilds the
    /// page.
    /// </summary>
    public void ClickBoxButton(GameObject btn)
    {
        var startIndex = m_CurrentIndex * 3;
        var boxInfo = m_WarExpeditionInfo.m_nBoxStatus.GetRange(startIndex - 3, 3);

        var boxIndex = int.Parse(btn.name.Replace("Box", string.Empty));
        var boxType = boxInfo[boxIndex - 1];

        if (boxType == 0)
        {
            TextLabel.Active.getTextLabel("28483");
            return;
        }
        else if (boxType == 2)
        {
            TextLabel.Active.getTextLabel("28482");
            return;
        }

        var box = new CXMjlmExpeditOpenBox();
        box.PointId = (m_CurrentIndex - 1) * 3 + boxIndex;
        box.SetHeaderData();
        ClientDataManager.SendGamePacket(box);
    }

    /// <summary>
    /// Pages never go below 1, and each move rebuilds the whole page.
    /// </summary>
    private void TapLeftButton(GameObject left) {
        if (m_CurrentIndex > 1)
        {
            m_CurrentIndex--;
            initContent();
        }
    }

    /// <summary>
    /// Pages never go above 3, matching the three entries in each layout table.
    /// </summary>
    private void TapRightButton(GameObject right) {
        if (m_CurrentIndex < 3)
        {
            m_CurrentIndex++;
            initContent();
        }
    }

    /// <summary>
    /// Rebuilds the current page from shared data: arrows, background and title, six slots, three
    /// boxes, the buff icon and the remaining-attempts counter.
    /// </summary>
    private void initContent()
    {
        if (m_WarExpeditionInfo == null || m_WarExpeditionInfo.m_PlayerList == null)
        {
            return;
        }

        // A page saved by startFight is used once and then cleared, so later calls keep the page
        // picked with the arrows.
        if( ClientDataManager.CurrNewPlayerData.m_WarExpeditionPage != 0)
        {
            m_CurrentIndex = ClientDataManager.CurrNewPlayerData.m_WarExpeditionPage;
            ClientDataManager.CurrNewPlayerData.m_WarExpeditionPage = 0;
        }

        // Both arrows are re-enabled first, so only the arrow at the first or last page ends up
        // hidden.
        m_LeftButton.gameObject.SetActive(true);
        m_RightButton.gameObject.SetActive(true);
        if (m_CurrentIndex == 1)
        {
            m_LeftButton.gameObject.SetActive(false);
        }
        else if(m_CurrentIndex == 3)
        {
            m_RightButton.gameObject.SetActive(false);
        }

        m_curAnabasisData = DataTables.GetAnabasisData(m_CurrentIndex);
        m_bg.mainTexture = Resources.Load<Texture>(m_curAnabasisData.m_Pic);
        m_Title.text = Global.GetString(m_curAnabasisData.m_Name);

        // Page 2 takes players 6–11; GetRange throws when the list holds fewer than page*6
        // entries.
        var startIndex = m_CurrentIndex * 6;
        m_CurrentPlayerList = m_WarExpeditionInfo.m_PlayerList.GetRange(startIndex - 6, 6);
        var positionInfo = (ArrayList)m_RolePos[m_CurrentIndex - 1];

        if(m_CurrentPlayerList == null)
        {
            return;
        }

        m_Start.transform.localPosition = (Vector3)m_StartPos[m_CurrentIndex - 1];

        for (int i = 0;i < m_CurrentPlayerList.Count;i++)
        {
            var player = m_CurrentPlayerList[i];

            // A slot's portrait comes from its own table id when that id is non-zero; otherwise it
            // uses the first non-null entry of its role list. A slot with no such role is skipped,
            // so its position, portrait and status keep whatever they showed before.
            ClientDefine.S_Role charRole;
            if (player.m_nTableId != 0)
            {
                charRole = ClientDataManager.CurrNewPlayerData.CreateNewRole(player.m_nTableId, (short)player.m_nAdvanceLevel, false);
            }
            else
            {
                var role = getRole(player.m_nRole);
                if (role==null)
                {
                    continue;
                }
                charRole = ClientDataManager.CurrNewPlayerData.CreateNewRole(role.m_nTableID, role.m_nAdvanceLevel, false);
            }

            var roleIndex = (i + 1).ToString();

            var level = this.gameObject.transform.Find("Functional/Content/Bg/Level" + roleIndex).gameObject;

            level.transform.localPosition = (Vector3)positionInfo[i];

            var roleTexture = this.gameObject.transform.Find("Functional/Content/Bg/Level" + roleIndex + "/Role/Texture").GetComponent<UITexture>();
            var roleBg = this.gameObject.transform.Find("Functional/Content/Bg/Level" + roleIndex + "/Role/Background").GetComponent<UISprite>();

            var win = this.gameObject.transform.Find("Functional/Content/Bg/Level" + roleIndex + "/Win").GetComponent<UISprite>();
            var roleGo = this.gameObject.transform.Find("Functional/Content/Bg/Level" + roleIndex + "/Role").gameObject;

            // When no role is created, the portrait and frame are left as they were.
            if (charRole != null)
            {
                ABLoader.setPortrait(roleTexture, charRole.m_data.m_HeadIcon);
                
                roleBg.spriteName = UIGlobal.RoleQuality(charRole.m_data.m_Quality);
            }

            // Uses the same page*6 indexing as ClickLevleButton: status 1 shows a coloured,
            // selectable portrait; status 2 hides the portrait and shows the win mark; any other
            // value shows a grayed portrait in a white frame.
            var levelIndex = (m_CurrentIndex - 1) * 6 + i;

            var levelStatus = m_WarExpeditionInfo.m_nPointStatus[levelIndex];

            if (levelStatus == 1)
            {
                roleTexture.shader = Shader.Find("Unlit/Transparent Colored");
                roleGo.gameObject.SetActive(true);
                win.gameObject.SetActive(false);
            }
            else if (levelStatus == 2)
            {
                roleTexture.shader = Shader.Find("Unlit/Transparent Colored");
                roleGo.gameObject.SetActive(false);
                win.gameObject.SetActive(true);
            }
            else
            {
                roleTexture.shader = Shader.Find("Unlit/Transparent Grayed");
                roleGo.gameObject.SetActive(true);
                win.gameObject.SetActive(false);
                roleBg.spriteName = "frame_white";
            }
        }

        // Boxes are sliced three per page: 0 is grayed and closed, 1 is coloured and closed with
        // the particle effect, 2 is open. Any other value leaves the box as it was.
        var boxStartIndex = m_CurrentIndex * 3;
        var boxInfo = m_WarExpeditionInfo.m_nBoxStatus.GetRange(boxStartIndex - 3, 3);

        var boxPositionInfo = (ArrayList)m_BoxPos[m_CurrentIndex - 1];

        for (int i = 0; i < 3;i++)
        {
            var boxIndex = i + 1;

            var box = this.gameObject.transform.Find("Functional/Content/Bg/Box" + boxIndex.ToString()).gameObject;

            box.transform.localPosition = (Vector3)boxPositionInfo[i];

            var button = this.gameObject.transform.Find("Functional/Content/Bg/Box" + boxIndex.ToString()).GetComponent<UIButton>();

            var texture = button.GetComponentInChildren<UITexture>();

            var particle = this.gameObject.transform.Find("Functional/Content/Bg/Box" + boxIndex.ToString() + "/CanCombine").GetComponent<ParticleSystem>();

            var type = boxInfo[i];
            if (type == 0)
            {
                //close;
                particle.gameObject.SetActive(false);
                texture.shader = Shader.Find("Unlit/Transparent Grayed");
                texture.mainTexture = Resources.Load("UI/UITexture/Other/Box" + boxIndex + "-close", typeof(Texture)) as Texture;
            }
            else if (type == 1)
            {
                particle.gameObject.SetActive(true);
                texture.shader = Shader.Find("Unlit/Transparent Colored");
                texture.mainTexture = Resources.Load("UI/UITexture/Other/Box" + boxIndex + "-close", typeof(Texture)) as Texture;
            }
            else if (type == 2)
            {
                particle.gameObject.SetActive(false);
                //open
                texture.shader = Shader.Find("Unlit/Transparent Colored");
                texture.mainTexture = Resources.Load("UI/UITexture/Other/Box" + boxIndex + "-open", typeof(Texture)) as Texture;
            }
        }

        RefreshCurrentBuff();

        // Remaining attempts are max count plus bought times minus finished times, for example
        // 5+2-3 = 4; the format string receives that number and the total (7).
        int remainTimes = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionMaxCount + ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyedTimes - m_WarExpeditionInfo.m_nFinishTimes;
        m_Count.text = string.Format(Global.GetErrorString("28486"), remainTimes, (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionMaxCount + ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyedTimes));
    }
    /// <summary>
    /// Recomputes only the counter without rebuilding the page; it uses the same formula as the end
    /// of initContent.
    /// </summary>
    public void UpdateAbleTimes()
    {
        int remainTimes = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionMaxCount + ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyedTimes - m_WarExpeditionInfo.m_nFinishTimes;
        m_Count.text = string.Format(Global.GetErrorString("28486"), remainTimes, (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionMaxCount + ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyedTimes));
    }
    /// <summary>
    /// Returns the first non-null entry in the list, or null when the list is empty or holds only
    /// nulls.
    /// </summary>
    private WarExpeditionRole getRole(List<WarExpeditionRole> m_nRole)
    {
        for(int i=0;i<m_nRole.Count;i++)
        {
            if (m_nRole[i] != null)
            {
                return m_nRole[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Rebuilds the whole page so the box states reflect the new shared data.
    /// </summary>
    public void GetRewardSuccess()
    {
        initContent();
    }

    public void UseBuffSuccess()
    {
        RefreshCurrentBuff();
    }

    /// <summary>
    /// Needs an earlier initContent so m_curAnabasisData is set. The current instance id is saved
    /// before being replaced with 101, and the page is stored so the map can reopen on it.
    /// </summary>
    public void startFight()
    {
        ClientDataManager.CurrNewPlayerData.m_WarExpeditionLevelId = m_curAnabasisData.m_ID;
        ClientDataManager.CurrNewPlayerData.m_WarExpeditionPage = m_CurrentIndex;

        ClientDataManager.CurrNewPlayerData.m_markInstanceID = ClientDataManager.CurrNewPlayerData.InstanceID;
        ClientDataManager.CurrNewPlayerData.InstanceID = 101;
        MainCityScene.Active.MarkLastPosition();

        ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.WarExpedition;
        LoadScene.GotoScene("DynamicArena", false);
    }

    /// <summary>
    /// The shared state has this shape: m_nPointStatus holds six entries per page, m_nBoxStatus
    /// holds three, m_PlayerList holds six players per page, and only element 0 of m_nCurBuff is
    /// read.
    /// </summary>
    public class WarExpeditionInfo
    {
        public short m_nFinishTimes = 0;
        public short m_nBuyedTimes = 0;

        public List<short> m_nPointStatus = new List<short>();
        public List<int> m_nBuff = new List<int>();
        public List<int> m_nUsedBuff = new List<int>();
        public List<int> m_nCurBuff = new List<int>();
        public List<short> m_nBoxStatus = new List<short>();
        public List<WarExpeditionPlayer> m_PlayerList = new List<WarExpeditionPlayer>();
    }

    /// <summary>
    /// One opponent slot; when m_nTableId is 0, the portrait is taken from m_nRole instead.
    /// </summary>
    public class WarExpeditionPlayer
    {
        public UInt64 m_nGuid = 0;
        public int m_nTableId = 0;
        public int m_nAdvanceLevel = 0;
        public int m_nFightPower = 0;

        public short m_bIsMonster = 0;
        public string m_charactername;
        public int m_nRoleNum = 0;

        public List<WarExpeditionRole> m_nRole =new List<WarExpeditionRole>();
    }

    public class WarExpeditionRole
    {
        public int m_nTableID = 0;
        public short m_nLevel = 0;
        public short m_nAdvanceLevel = 0;
    }
}
