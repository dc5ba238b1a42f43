/*
 * Builds the cross-competition leaderboard window, a lazily created singleton that loads its row
 * and header prefabs, shows the viewer's own rank and stage, and fills a TGGrid through the
 * CreateItem callback. The grid is one list with two sections: a header followed by the top-group
 * rows from m_KingInfos, then a second header followed by the viewer's group rows from
 * m_NormalInfos. Clicking a row sends a player info request for that row, unless the row is a
 * robot or has no record.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossLeaderboard : MonoBehaviour {
    private static string m_pathItem = "UI/CrossCompetition/CrossLeaderItem";
    private static string m_pathMedal = "UI/CrossCompetition/CrossMedal";
    private static string m_path = "UI/CrossCompetition/CrossLeaderboard";
    /// <summary>
    /// Backing field for Active. It stays set while the window is only hidden, so reopening reuses
    /// the same object.
    /// </summary>
    public static CrossLeaderboard m_Active;
    private GameObject m_LeaderItemPrefab;
    private GameObject m_LeaderMedal;
    public TGGrid m_Grid;
    public GameObject m_CloseBtn;
    public UILabel m_MyRankDesc;
    public UILabel m_MyStage;
    public UILabel m_MyRank;
    public UILabel m_Title;
    public static CrossLeaderboard Active
    {
        get
        {
            // On first access this loads the window prefab from Resources and parents it to
            // CrossCompetitionPanel.Instance with an identity local transform, so the panel must
            // exist before Active is read.
            if (m_Active == null)
            {
                GameObject prefab = Resources.Load<GameObject>(m_path);
                GameObject obj = GameObject.Instantiate(prefab) as GameObject;
                obj.transform.parent = CrossCompetitionPanel.Instance.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                m_Active = obj.GetComponent<CrossLeaderboard>();
            }
            return m_Active;
        }
    }
	// Use this for initialization
	public  void InitWin () {
        gameObject.SetActive(true);
        // The prefabs are loaded once and kept for later opens.
        if (m_LeaderItemPrefab == null)
        {
            m_LeaderItemPrefab = Resources.Load(m_pathItem) as GameObject;
        }
        if (m_LeaderMedal == null)
        {
            m_LeaderMedal = Resources.Load(m_pathMedal) as GameObject;
        }
        SetMyLeaderInfo();
        // The two extra cells are for the two medal headers. Example: 3 kings and 5 normal rows
        // give 10 cells. With no normal rows, only the first header and the king rows are built,
        // which is kingCount + 1 cells.
        int cnt = ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nKingCount
                + ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nCount
                + 2;
        if (cnt > 0 )
        {
            if (ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nCount > 0)
            {
                m_Grid.InitGrid(cnt, CreateItem);
            }
            else
            {
                m_Grid.InitGrid(ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nKingCount + 1, CreateItem);
            }
        }
	}

    private void SetMyLeaderInfo()
    {
        int _myRank = ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nSelfRanking;
        // A rank of 0 or below hides the label, which covers a viewer with no ranking.
        if (_myRank > 0)
        {
            if (m_MyRank != null)
            {
                m_MyRank.enabled = true;
                m_MyRank.text = _myRank.ToString();
            }
        }
        else
        {
            if (m_MyRank != null)
            {
                m_MyRank.enabled = false;
            }
        }
        if (m_MyStage != null)
        {
            int _groupType = ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nGroupType;
            // Group types outside the five levels leave the stage label untouched.
            switch (_groupType)
            {
                case (int)ClientDataManager.eCrossLevel.TK_CrossLevel_Level_5:
                    m_MyStage.gradientTop = CrossCompetitionPanel.Instance.m_BronzeColor1;
                    m_MyStage.gradientBottom = CrossCompetitionPanel.Instance.m_BronzeColor2;
                    m_MyStage.text = Global.GetErrorString("28690") + Global.GetErrorString("28691");
                    break;
                case (int)ClientDataManager.eCrossLevel.TK_CrossLevel_Level_4:
                    m_MyStage.gradientTop = CrossCompetitionPanel.Instance.m_SilverColor1;
                    m_MyStage.gradientBottom = CrossCompetitionPanel.Instance.m_SilverColor2;
                    m_MyStage.text = Global.GetErrorString("28688") + Global.GetErrorString("28689");
                    break;
                case (int)ClientDataManager.eCrossLevel.TK_CrossLevel_Level_3:
                    m_MyStage.gradientTop = CrossCompetitionPanel.Instance.m_GoldColor1;
                    m_MyStage.gradientBottom = CrossCompetitionPanel.Instance.m_GoldColor2;
                    m_MyStage.text = Global.GetErrorString("28686") + Global.GetErrorString("28687");
                    break;
                case (int)ClientDataManager.eCrossLevel.TK_CrossLevel_Level_2:
                    m_MyStage.gradientTop = CrossCompetitionPanel.Instance.m_DiamondColor1;
                    m_MyStage.gradientBottom = CrossCompetitionPanel.Instance.m_DiamondColor2;
                    m_MyStage.text = Global.GetErrorString("28684") + Global.GetErrorString("28685");
                    break;
                case (int)ClientDataManager.eCrossLevel.TK_CrossLevel_Level_1:
                    m_MyStage.gradientTop = CrossCompetitionPanel.Instance.m_KingColor1;
                    m_MyStage.gradientBottom = CrossCompetitionPanel.Instance.m_KingColor2;
                    m_MyStage.text = Global.GetErrorString("28682") + Global.GetErrorString("28683");
                    break;
            }
        }
    }

    private Transform CreateItem(int index)
    {
        GameObject listItem = null;
        // _offset is the cell of the second header. With 3 kings, cell 0 is the top header, cells
        // 1–3 show m_KingInfos[0..2], cell 4 is the header for m_nGroupType, and cells from 5
        // onward show m_NormalInfos starting at index 0.
        int _offset = ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nKingCount + 1;
        if (index == 0 || index == _offset)
        {
            listItem = GameObject.Instantiate(m_LeaderMedal) as GameObject;
            if (index == 0)
            {
                CrossLeaderMedalSetInfo leaderitem = listItem.GetComponent<CrossLeaderMedalSetInfo>();
                if (leaderitem != null)
                {
                    leaderitem.SetInfos(1);
                }
            }
            else if (index == _offset)
            {
                CrossLeaderMedalSetInfo leaderitem = listItem.GetComponent<CrossLeaderMedalSetInfo>();
                if (leaderitem != null)
                {
                    leaderitem.SetInfos(ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nGroupType);
                }
            }
        }
        else
        {
            listItem = GameObject.Instantiate(m_LeaderItemPrefab) as GameObject;
            CrossLeaderItemSetInfo leaderitem = listItem.GetComponent<CrossLeaderItemSetInfo>();
            if (leaderitem != null)
            {
                // The row is subscribed before it is filled, so even a row left without data
                // raises the click, arriving with a null record.
                leaderitem.onClickItem += ShowPeopleRoleInfo;
                if (index < _offset)
                {
                    int _itemIndex = index - 1;
                    int cnt = ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_KingInfos.Count;
                    // If the list is shorter than the count the grid was built for, the row keeps
                    // its prefab contents and ItemInfo stays null.
                    if (cnt > _itemIndex)
                    {
                        ClientDefine.S_CrossRankingData _item = ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_KingInfos[_itemIndex];
                        int _group = 1; //first,we get crktop info,by default group = 1
                        int _rank = _item.m_nRanking;
                        string _name = _item.m_TeamName;
                        int _lv = _item.m_nTeamLv;
                        int _battle = _item.m_nBattle;
                        int _vip = _item.m_nVipLv;
                        int _isRobot = _item.m_isRobot;
                        // Null team entries are skipped, so the head icons pack to the front and a
                        // team with fewer than five leaves the later slots hidden.
                        List<int> _headIcons = new List<int>();
                        int _iconCnt = _item.m_nTeamInfos.Count;
                        if (_iconCnt > 0)
                        {
                            for (int i = 0; i < _iconCnt; i++)
                            {
                                if (_item.m_nTeamInfos[i] != null)
                                {
                                    _headIcons.Add(_item.m_nTeamInfos[i].m_nTabId);
                                }
                            }
                        }
                        leaderitem.ItemInfo = _item;
                        leaderitem.SetInfo(_group, _rank, _name, _lv, _battle, _vip, _item.m_ServerId, _headIcons);
                    }
                }
                else
                {
                    // The second header's cell is subtracted too, so the first row after that
                    // header reads index 0.
                    int _itemIndex = index - (_offset + 1);
                    int cnt1 = ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_NormalInfos.Count;
                    if (cnt1 > _itemIndex)
                    {
                        ClientDefine.S_CrossRankingData _item = ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_NormalInfos[_itemIndex];
                        // Rows in this section use the viewer's group type for their background,
                        // whereas king rows pass 1.
                        int _group = ClientDataManager.CurrNewPlayerData.m_CrossLeaderboardData.m_nGroupType;
                        int _rank = _item.m_nRanking;
                        string _name = _item.m_TeamName;
                        int _lv = _item.m_nTeamLv;
                        int _battle = _item.m_nBattle;
                        int _vip = _item.m_nVipLv;
                        int _isRobot = _item.m_isRobot;
                        List<int> _headIcons = new List<int>();
                        int _iconCnt = _item.m_nTeamInfos.Count;
                        if (_iconCnt > 0)
                        {
                            for (int i = 0; i < _iconCnt; i++)
                            {
                                if (_item.m_nTeamInfos[i] != null)
                                {
                                    _headIcons.Add(_item.m_nTeamInfos[i].m_nTabId);
                                }
                            }
                        }
                        leaderitem.ItemInfo = _item;
                        leaderitem.SetInfo(_group, _rank, _name, _lv, _battle, _vip, _item.m_ServerId, _headIcons );
                    }
                }
            }
        }
        return listItem.transform;
    }

	void Start () {
        if (m_CloseBtn != null)
        {
            UIEventListener.Get(m_CloseBtn).onClick = CloseButton;
        }
        if (m_MyRankDesc != null)
        {
            m_MyRankDesc.text = Global.GetErrorString("28083");
        }
        if (m_Title != null)
        {
            m_Title.text = Global.GetErrorString("28082");
        }
	}

    void CloseButton(GameObject Btn)
    {
        this.gameObject.SetActive(false);
    }

    void ShowPeopleRoleInfo(ClientDefine.S_CrossRankingData _data)
    {
        // Rows without a record and robot rows show the text for key 2000015 instead of sending a
        // request.
        if (_data == null || _data.m_isRobot == 1)
        {
            TextLabel.Active.getTextLabel("2000015");
            return;
        }
        // The request asks for the row player's info by m_nPlayerId, with RankType 4 and Shuju 0;
        // SetHeaderData runs before the packet is sent.
        global::CXMjlmRankPlayerInfo temp = new global::CXMjlmRankPlayerInfo();
        temp.PlayerGUID = _data.m_nPlayerId;
        temp.Shuju = 0;
        temp.RankType = 4;
        temp.SetHeaderData();
        ClientDataManager.SendGamePacket(temp);
    }
}
