/*
 * Drives a guild challenge panel and its star ranking sub-panel, reading all values from
 * ClientDataManager.CurrNewPlayerData and DataTables. RefreshUI fills the three challenge slots,
 * the remaining attempts, the refresh cost and the accumulated attribute bonuses. Clicks on a
 * slot, on refresh or on rank only send request packets and change nothing on screen themselves.
 * RefreshRankingUI opens the ranking panel, loads the cell prefab and resets paging to page 1. The
 * page buttons then move m_CurrentPageNum and rebuild the grid, whose CreateCell callback reads
 * that page number to choose which rank entries to show.
 */
using UnityEngine;
using System.Collections.Generic;


public class ProfessionalChallage : MonoBehaviour {
	/// <summary>
	/// Values match the buff type numbers in the challenge table; Num is the one shown as a flat
	/// amount rather than a percentage.
	/// </summary>
	private enum AttrType
	{
		Blood=1,
		Attack=2,
		Defence=3,
		Num=4,
	}
    [System.Serializable]
    public class ChallageProfressional
    {
        public GameObject m_MainObj;
        public List<UISprite> m_Icon = new List<UISprite>();
        public UILabel m_Des;
        public UILabel m_Num;
        public List<GameObject> m_Star = new List<GameObject>();
        public UITexture m_HeroIcon;
    }
    /// <summary>
    /// Set by Awake to the first instance that wakes; later instances leave it unchanged.
    /// </summary>
    public static ProfessionalChallage Active = null;

    public List<ChallageProfressional> m_CP = new List<ChallageProfressional>();

    public UILabel m_CurrentChallageNum;
    public UILabel m_TotalChallageNum;

    public UILabel m_AttrDes0;
    public UILabel m_AttrDes1;
    public UILabel m_AttrDes2;
    public UILabel m_AttrNum0;
    public UILabel m_AttrNum1;
    public UILabel m_AttrNum2;

    public UILabel m_TotalStarNum;
    public UILabel m_RankNum;
    public UILabel m_StarNum;
    public UILabel m_GetNum;

    public UILabel m_CurrentPage;
    public UILabel m_TotalPage;
    public GameObject m_FreBtn;
    public GameObject m_NextBtn;

    public UILabel m_Cost;
    public GameObject m_Rank;
    public GameObject m_Refresh;

    public GameObject m_Close;        // 关闭
    //提示
    public UILabel m_Title;
    public UILabel m_CountLabel;
    public UILabel m_StarCount;
    public UILabel m_RankLabel;
    public UILabel m_RefreshLabel;

    // Rank
    public UILabel m_RankTitle;
    public UILabel m_Des;
    public UILabel m_myRank;
    public UILabel m_myStarCount;
    public UILabel m_getLabel;
    public UILabel m_BreforeLabel;
    public UILabel m_NextLabel;
    public GameObject m_Ranking;
    // 滚动
    public TGScrollView m_ScrollView;
    public TGGrid m_Grid;
    public GameObject m_CloseRanking;

    public UILabel m_TotalXunZhangNum;

    private GameObject m_RankingPrefab;
    private int m_CurrentPageNum;
    private int m_TotalPageNum;
    /// <summary>
    /// Written as the clicked slot index plus one in ProfressionalClick.
    /// </summary>
    private int m_CurrentIndex = -1;




    void Awake()
    {
        if (Active == null)
        {
            // Only the first instance registers itself, so a second copy of this panel would not
            // replace the static reference.
            Active = this;
        }
    }

    
	void Start () {
        UIEventListener.Get(m_Close).onClick = Close;
        
       
        for (int i = 0; i < m_CP.Count; i++)
        {
            // Every slot shares one handler, which tells the slots apart by the clicked object's
            // name.
            UIEventListener.Get(m_CP[i].m_MainObj).onClick = ProfressionalClick;
        }
        UIEventListener.Get(m_Rank).onClick = RankClick;
        UIEventListener.Get(m_Refresh).onClick = RefreshClick;
        UIEventListener.Get(m_CloseRanking).onClick = CloseRanking;
        UIEventListener.Get(m_FreBtn).onClick = BefroreClick;
        UIEventListener.Get(m_NextBtn).onClick = NextClick;

        // Each label gets localized text through Global.GetErrorString by key, and the trailing
        // comments give the expected text.
        m_Title.text = Global.GetErrorString("3000006");// "专业修炼";
        m_CountLabel.text = Global.GetErrorString("28759");// "挑战";
        m_StarCount.text = Global.GetErrorString("28760");// "累积星数：";
        m_AttrDes0.text = Global.GetErrorString("28762");// "气血";
        m_AttrDes1.text = Global.GetErrorString("3000010");//"攻击";
        m_AttrDes2.text = Global.GetErrorString("3000011");//"防御";
        m_RankLabel.text = Global.GetErrorString("28342");//"排行";
        m_RefreshLabel.text = Global.GetErrorString("28761");//"刷新";
        m_RankTitle.text = Global.GetErrorString("28082");//"专修大师排行榜";
        m_Des.text = Global.GetErrorString("28765");// "消耗星星兑换";
        m_myRank.text = Global.GetErrorString("28083");// "我的排名：";
        m_myStarCount.text = Global.GetErrorString("28763");// "累计星数：";
        m_getLabel.text = Global.GetErrorString("28764");// "已领取星星：";
        m_BreforeLabel.text = Global.GetErrorString("28084");// "上一页";
        m_NextLabel.text = Global.GetErrorString("28085");// "下一页";

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Close(GameObject btn)
    {
        this.gameObject.SetActive(false);
    }

    public void RefreshUI()
    {
        // The guild level sets the attempt limit, and the remaining count shown below is that
        // limit minus the fights already used.
        GuildUpgradeData GuildUpdata = DataTables.GetGuildUpgradeData(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel);

       // 显示信息
       
        m_TotalChallageNum.text = GuildUpdata.m_ChallengeTimes.ToString();
        m_CurrentChallageNum.text = (GuildUpdata.m_ChallengeTimes - ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightTimes).ToString();

        m_TotalStarNum.text = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightStar.ToString();

        //消耗
        int cost = 0;
        // The refresh cost grows with the number of refreshes used, up to the end of the cost
        // list. For example, with three costs and 1 refresh used, index 1 is used; with 5
        // refreshes used, the last cost is used.
        if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightRefreshTimes
            < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildRefreshFightCost.Count)
        {
            cost = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildRefreshFightCost[
                ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightRefreshTimes];
        }
        else
        {
            cost = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildRefreshFightCost[
                ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildRefreshFightCost.Count - 1];
        }
        m_Cost.text = cost.ToString();

        // Slot 0 shows the challenge from m_nFightInstance1. If the record is not found the slot's
        // widgets are left as they were.
        GuildChallengeData GuildChallage0 = DataTables.GetGuildChallengeData(
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance1);
        if (GuildChallage0 != null)
        {
            string BufferStr = BufferType(GuildChallage0.m_BuffType);
            m_CP[0].m_Des.text = BufferStr;
            // Num buffs are stored in hundredths and shown as a whole amount by integer division,
            // so 250 shows "+2". Other types show the raw value as a percent, so 15 shows "+15%".
            if (GuildChallage0.m_BuffType == (int)AttrType.Num)
            {
                int temp = GuildChallage0.m_BuffCalue / 100;
                BufferStr = "+" + temp.ToString();
            }
            else
            {
                BufferStr = "+" + GuildChallage0.m_BuffCalue.ToString() + "%";
            }
            m_CP[0].m_Num.text = BufferStr;
            for (int i = 0; i < m_CP[0].m_Icon.Count; i++)
            {
                m_CP[0].m_Icon[i].spriteName = UIGlobal.GetProfessionIcon(GuildChallage0.m_Type);
            }
            // Lights one star object per challenge level; level 3 with five star objects shows the
            // first three.
            for (int j = 0; j < m_CP[0].m_Star.Count; j++)
            {
                m_CP[0].m_Star[j].SetActive(j < GuildChallage0.m_Level);
            }
            DungeonsData mDungeon = null;
            EnemyGroupData mEnemyGroup = null;
            BaseAttributeData mBaseAttr = null;
            // The hero icon comes from a chain of lookups: dungeon, then its first enemy group,
            // then the fifth ID in that group's list, then that entry's head icon. Each step runs
            // only if the one before found a record.
            mDungeon = DataTables.GetDungeonsData(GuildChallage0.m_DungeonID);
            if (mDungeon != null)
            {
                mEnemyGroup = DataTables.GetEnemyGroupData((int)mDungeon.m_EnemyGroupList[0]);
            }
            if (mEnemyGroup != null)
            {
                mBaseAttr = DataTables.GetBaseAttributeData((int)mEnemyGroup.m_IDList[4]);
            }
            if (mBaseAttr != null)
            {
                ABLoader.setGuildIcon(m_CP[0].m_HeroIcon, mBaseAttr.m_HeadIcon); 
            }
            
        }

        // Same steps as slot 0, for m_nFightInstance2 into m_CP[1].
        GuildChallengeData GuildChallage1 = DataTables.GetGuildChallengeData(
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance2);
        if (GuildChallage1 != null)
        {
            string BufferStr = BufferType(GuildChallage1.m_BuffType);
            m_CP[1].m_Des.text = BufferStr;
            
            if (GuildChallage1.m_BuffType == (int)AttrType.Num)
            {
                int temp = GuildChallage1.m_BuffCalue / 100;
                BufferStr = "+" + temp.ToString();
            }
            else
            {
                BufferStr = "+" + GuildChallage1.m_BuffCalue.ToString() + "%";
            }
            m_CP[1].m_Num.text = BufferStr;
            for (int i = 0; i < m_CP[1].m_Icon.Count; i++)
            {
                m_CP[1].m_Icon[i].spriteName = UIGlobal.GetProfessionIcon(GuildChallage1.m_Type);
            }
            for (int j = 0; j < m_CP[1].m_Star.Count; j++)
            {
                m_CP[1].m_Star[j].SetActive(j < GuildChallage1.m_Level);
            }
            DungeonsData mDungeon = null;
            EnemyGroupData mEnemyGroup = null;
            BaseAttributeData mBaseAttr = null;
            mDungeon = DataTables.GetDungeonsData(GuildChallage1.m_DungeonID);
            if (mDungeon != null)
            {
                mEnemyGroup = DataTables.GetEnemyGroupData((int)mDungeon.m_EnemyGroupList[0]);
            }
            if (mEnemyGroup != null)
            {
                mBaseAttr = DataTables.GetBaseAttributeData((int)mEnemyGroup.m_IDList[4]);
            }
            if (mBaseAttr != null)
            {
                ABLoader.setGuildIcon(m_CP[1].m_HeroIcon, mBaseAttr.m_HeadIcon);
            }
        }

        // Same steps as slot 0, for m_nFightInstance3 into m_CP[2].
        GuildChallengeData GuildChallage2 = DataTables.GetGuildChallengeData(
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance3);
        if (GuildChallage2 != null)
        {
            string BufferStr = BufferType(GuildChallage2.m_BuffType);
            m_CP[2].m_Des.text = BufferStr;
            if (GuildChallage2.m_BuffType == (int)AttrType.Num)
            {
                int temp = GuildChallage2.m_BuffCalue / 100;
                BufferStr = "+" + temp.ToString();
            }
            else
            {
                BufferStr = "+" + GuildChallage2.m_BuffCalue.ToString() + "%";
            }
            m_CP[2].m_Num.text = BufferStr;
            for (int i = 0; i < m_CP[2].m_Icon.Count; i++)
            {
                m_CP[2].m_Icon[i].spriteName = UIGlobal.GetProfessionIcon(GuildChallage2.m_Type);
            }
            for (int j = 0; j < m_CP[2].m_Star.Count; j++)
            {
                m_CP[2].m_Star[j].SetActive(j < GuildChallage2.m_Level);
            }
            DungeonsData mDungeon = null;
            EnemyGroupData mEnemyGroup = null;
            BaseAttributeData mBaseAttr = null;
            mDungeon = DataTables.GetDungeonsData(GuildChallage2.m_DungeonID);
            if (mDungeon != null)
            {
                mEnemyGroup = DataTables.GetEnemyGroupData((int)mDungeon.m_EnemyGroupList[0]);
            }
            if (mEnemyGroup != null)
            {
                mBaseAttr = DataTables.GetBaseAttributeData((int)mEnemyGroup.m_IDList[4]);
            }
            if (mBaseAttr != null)
            {
                ABLoader.setGuildIcon( m_CP[2].m_HeroIcon, mBaseAttr.m_HeadIcon);
            }
        }
        //气血、攻击、防御
        m_AttrNum0.text =  "+"+ ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightAttrHP.ToString()+"%";
        m_AttrNum1.text = "+" + ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightAttrAttack.ToString() + "%";
        m_AttrNum2.text = "+" + ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightAttrDefence.ToString() + "%";            
    }

    /// <summary>
    /// Static, so it can be asked without an instance. Returns true only when the level check
    /// passes, the guild's upgrade record exists and at least one attempt is left.
    /// </summary>
    static public bool updateShowRedPoint()
    {
        if (!Global.LevelPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildSkillLevel))
        {
            return false;
        }

        GuildUpgradeData GuildUpdata = DataTables.GetGuildUpgradeData(ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel);
        if (GuildUpdata != null)
        {
            if (GuildUpdata.m_ChallengeTimes - ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightTimes > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the localized name for a buff type, or an empty string for any value outside the
    /// four enum members.
    /// </summary>
    string BufferType(int Type)
    {
        string Str = string.Empty;
        switch((AttrType)Type)
        {
            case AttrType.Blood:
                     Str += Global.GetErrorString("3000009");
                     break;
            case AttrType.Attack:
                     Str += Global.GetErrorString("3000010");
                     break;
            case AttrType.Defence:
                      Str += Global.GetErrorString("3000011");
                     break;
            case AttrType.Num:
                      Str += Global.GetErrorString("3000008");
                     break;
        }
        return Str;
    }

    void ProfressionalClick(GameObject btn)
    {
       // The slot index comes from the object name with "Challage" removed, so "Challage1" gives
       // 1, which maps to m_nFightInstance2 and is sent as m_Index 2.
       int index= int.Parse( btn.name.Replace("Challage", string.Empty));
       m_CurrentIndex = index + 1;
       GuildChallengeData GuildChallage=null;
       if (index == 0)
       {
           GuildChallage = DataTables.GetGuildChallengeData(
           ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance1);
       }
       else if (index == 1)
       {
           GuildChallage = DataTables.GetGuildChallengeData(
           ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance2);
       }
       else if (index == 2)
       {
           GuildChallage = DataTables.GetGuildChallengeData(
           ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance3);
       }
       // The chosen dungeon ID is stored in player data before the fight request goes out.
       ClientDataManager.CurrNewPlayerData.m_GuildProfessionalInstanceID = GuildChallage.m_DungeonID;
       CXMjlmGuildFight PData = new CXMjlmGuildFight();
       
       PData.m_Index = index + 1;
       PData.SetHeaderData();
       ClientDataManager.SendGamePacket(PData); 
    }

    void RankClick(GameObject btn)
    {
        CXMjlmGuildFightStarRankList PData = new CXMjlmGuildFightStarRankList();
        PData.SetHeaderData();
        ClientDataManager.SendGamePacket(PData);
    }
    void RefreshClick(GameObject btn)
    {
        CXMjlmGuildFightRefresh PData = new CXMjlmGuildFightRefresh();
        PData.SetHeaderData();
        ClientDataManager.SendGamePacket(PData);
    }
    void CloseRanking(GameObject btn)
    {
        m_Ranking.SetActive(false);
    }

    /// <summary>
    /// Called to show the ranking; the ranking data in CurrNewPlayerData must already be filled,
    /// because paging and cells read it directly.
    /// </summary>
    public void RefreshRankingUI()
    {
        m_Ranking.SetActive(true);
        // The prefab is loaded once and reused. It must be set before InitPageInfo, because
        // building the grid calls CreateCell, which instantiates it.
        m_RankingPrefab = m_RankingPrefab ?? Resources.Load("UI/Social/SocialRankingCell") as GameObject;

        InitPageInfo();

        // Shows the player's count of the item with table ID 862, or 0 when the player has none.
        ClientDefine.S_Item mItem = ClientDataManager.CurrNewPlayerData.itemDataFromTableID(862);
        if (mItem == null)
        {
            m_TotalXunZhangNum.text = "0";
        }
        else
        {
            m_TotalXunZhangNum.text = mItem.m_num.ToString();
        }

        m_RankNum.text = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SelfRank.ToString();
        m_StarNum.text = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightStar.ToString();
        m_GetNum.text = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SelfGet.ToString();
        
    }

    /// <summary>
    /// Grid callback that builds one row. Index is the row on the current page and is turned into
    /// an absolute rank position.
    /// </summary>
    Transform CreateCell(int Index)
    {
        GameObject tmp = (GameObject)Instantiate(m_RankingPrefab);
        SocialRankingCell tmpCell = tmp.GetComponent<SocialRankingCell>();

        // Default medal sprite; only the first three rows of page 1 are replaced with gold, silver
        // and copper.
        tmpCell.m_RankBack.spriteName = "icon_loserMedal";

        if(m_CurrentPageNum == 1)
        {
            switch(Index+1)
            {
                case 1:
                    tmpCell.m_RankBack.spriteName = "icon_goldenMedal";
                    break;
                case 2:
                    tmpCell.m_RankBack.spriteName = "icon_silverMedal";
                    break;
                case 3:
                    tmpCell.m_RankBack.spriteName = "icon_copperMedal";
                    break;
            }
        }

        // Ten rows per page, so page 2 row 4 reads entry 14 and shows rank 15.
        int _tmpIndex = (m_CurrentPageNum - 1) * 10 + Index;

        tmpCell.m_RankNum.text = (_tmpIndex + 1).ToString();
        tmpCell.m_PlayerName.text = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SingleRank[_tmpIndex].m_nPlayerName;
        tmpCell.m_PlayerLevel.text = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SingleRank[_tmpIndex].m_nPlayerLevel.ToString();
        tmpCell.m_FightValue.text = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SingleRank[_tmpIndex].m_nPlayerPower.ToString();
        tmpCell.m_SocialName.text = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SingleRank[_tmpIndex].m_nGuildName;
        tmpCell.m_StarNum.text = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SingleRank[_tmpIndex].m_nPlayerStarNum.ToString();
        tmpCell.m_GetAward.text = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SingleRank[_tmpIndex].m_nPlayerRewardNum.ToString();

        return tmp.transform;
    }


    void BefroreClick(GameObject btn)
    {
        // Does nothing on page 1.
        if (m_CurrentPageNum > 1)
        {
            m_CurrentPageNum--;
        }
        else
        {
            return;
        }

        m_CurrentPage.text = m_CurrentPageNum.ToString();
        SetPageInfo();
    }

    void NextClick(GameObject btn)
    {
        // Paging stops at the total page count, which is never more than 10.
        if (m_CurrentPageNum < 10)
        {
            if (m_CurrentPageNum < m_TotalPageNum)
            {
                m_CurrentPageNum++;
                m_CurrentPage.text = m_CurrentPageNum.ToString();
                SetPageInfo();
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
    }

    void InitPageInfo()
    {
        m_CurrentPageNum = 1;

        int _TotalPlayerNum = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_PlayerNum;

        // Pages are rounded up by ten players each and kept in the range 1 to 10. For example, 23
        // players give 3 pages, 0 players give 1 page, and 150 players give 10 pages.
        m_TotalPageNum = _TotalPlayerNum / 10;

        int _tmpNum = _TotalPlayerNum % 10;
        if (_tmpNum > 0)
        {
            m_TotalPageNum += 1;
        }

        m_TotalPageNum = m_TotalPageNum == 0 ? 1 : m_TotalPageNum;

        m_TotalPageNum = m_TotalPageNum > 10 ? 10 : m_TotalPageNum;

        m_TotalPage.text = m_TotalPageNum.ToString();
        m_CurrentPage.text = m_CurrentPageNum.ToString();

        // The first page shows at most ten rows, or fewer when there are fewer players.
        int CellNum = _TotalPlayerNum > 10 ? 10 : _TotalPlayerNum;
        if (m_ScrollView != null)
        {
            // Scrolling is turned off when fewer than three rows are shown.
            m_ScrollView.enabled = CellNum < 3 ? false : true;
        }

        // Rebuilds the grid with CellNum rows, each made by CreateCell for the page set just
        // above.
        m_Grid.InitGrid(CellNum, CreateCell);
    }

    /// <summary>
    /// Every page but the last is full. On the last page the row count is the remainder, or 10 when
    /// the remainder is zero or there are more than 100 players. For example, 23 players gives 3 rows on page 3.
    /// </summary>
    void SetPageInfo()
    {
        // Any page before the last one is full.
        int _CellNum = 10;

        if (m_CurrentPageNum >= m_TotalPageNum)
        {
            int _TotalPlayerNum = ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_PlayerNum;

            int _tmpNum = _TotalPlayerNum % 10;
            if (_TotalPlayerNum > 0 && _TotalPlayerNum <= 100)
            {
                _CellNum = _tmpNum == 0 ? 10 : _tmpNum;
            }
        }

        if (m_ScrollView != null)
        {
            m_ScrollView.enabled = _CellNum < 3 ? false : true;
        }

        m_Grid.InitGrid(_CellNum, CreateCell);
    }






}
