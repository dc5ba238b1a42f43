/*
 * Test harness that fills ClientDataManager.CurrNewPlayerData with fixed sample data and opens
 * cross-competition windows on key presses. Start seeds 18 shop entries once. Update checks keys
 * each frame: M, T and U rewrite shop or base win data; P and H rebuild shop and battle record
 * data and then open their windows; Y, O and J open the leaderboard, rule window or match infos on
 * whatever data is already present. Some keys only change data, so a window showing it has to be
 * opened afterwards to see the change.
 */
using UnityEngine;

public class CrossCompetitionTest : MonoBehaviour {

	public int m_atkIndex = 0;
	public int m_defIndex = 0;
	public bool isAlone;
	// Use this for initialization
	void Start () {
        // The count is set to 18 to match the entries appended below. The list is not cleared
        // first, so any entries already present stay ahead of these.
        ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_nShopItemNum = 18;
        //construct one old item
        ClientDefine.S_CrossShopData shopInfo1 = new ClientDefine.S_CrossShopData();
        shopInfo1.m_nID = 1;
        shopInfo1.m_nItemID = 861;
        shopInfo1.m_nNumber = 999;
        shopInfo1.m_nType = 1;
        shopInfo1.m_nCostItemID = 809;
        shopInfo1.m_nCostItemNum = 2;
        shopInfo1.m_nStageLimit = 2;
        shopInfo1.m_nTimesLimit = 4;
        shopInfo1.m_nCurTimes = 1;
        ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData.Add(shopInfo1);

        // This loop builds IDs 2 to 18. Type follows i: 1–2 give type 1, 3–7 give type 2, and 8–17
        // give type 3, so together with the entry above the shop holds 3, 5 and 10 entries of the
        // three types. Costs and limits grow with the ID: i = 5 gives ID 6, cost 12, times limit
        // 24 and current times 6.
        for (int i = 1; i < 18; i++)
        {
            ClientDefine.S_CrossShopData shopInfo = new ClientDefine.S_CrossShopData();
            shopInfo.m_nID = i + 1;
            shopInfo.m_nItemID = 861;
            shopInfo.m_nNumber = 999;
            if (i < 3)
            {
                shopInfo.m_nType = 1;
            }
            else if (i < 8 && i >= 3)
            {
                shopInfo.m_nType = 2;
            }
            else
            {
                shopInfo.m_nType = 3;
            }
            shopInfo.m_nCostItemID = 809;
            shopInfo.m_nCostItemNum = (i + 1) * 2;
            // The integer overload of Random.Range excludes its upper bound, so the stage limit
            // falls between 1 and 5 and differs between runs.
            shopInfo.m_nStageLimit = UnityEngine.Random.Range(1, 6);
            shopInfo.m_nTimesLimit = (i + 1) * 4;
            shopInfo.m_nCurTimes = i + 1;
            ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData.Add(shopInfo);
        }
	}

    /// <summary>
    /// Inspector values copied into the base win data's group and ranking when T is pressed.
    /// </summary>
    public int iRank;
    public int iStage;

    // Update is called once per frame
	void Update () {
        // Relies on the shop list being non-empty, which Start ensures. Index 0 is replaced by an
        // entry whose current times of 4 equals its times limit of 4.
        if (Input.GetKeyDown(KeyCode.M))
        {
            //change limit times
            ClientDefine.S_CrossShopData shopInfo1 = new ClientDefine.S_CrossShopData();
            shopInfo1.m_nID = 1;
            shopInfo1.m_nItemID = 861;
            shopInfo1.m_nNumber = 999;
            shopInfo1.m_nType = 1;
            shopInfo1.m_nCostItemID = 809;
            shopInfo1.m_nCostItemNum = 2;
            shopInfo1.m_nStageLimit = 2;
            shopInfo1.m_nTimesLimit = 4;
            shopInfo1.m_nCurTimes = 4;
            ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData[0] = shopInfo1;
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            //show king or guard buildings
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup = iStage;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nRanking = iRank;
        }
        // CrossLeaderboard.Active creates the board under the competition panel on first use, then
        // InitWin builds its grid from the leaderboard data.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            CrossLeaderboard.Active.InitWin();
        }
        if (Input.GetKeyDown(KeyCode.U))
        {
            // Fills the base win data with fixed sample values. m_ColdTimer is copied from the
            // cooling time, so both start at 10.
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPlayerId = 2000004;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup = 3;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nRanking = 99;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nFightTimes = 2;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nMaxFightTimes = 5;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nBuyTimes = 1;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCompetMoney = 100;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCoolingTime = 10;
            ClientDataManager.CurrNewPlayerData.m_ColdTimer = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCoolingTime;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPower = 9991;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nPromotion = 0;
            ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nCount = 0;
            // Three match roles are appended, with IDs 3000003 to 3000005, groups 1–3 and rankings
            // 20–22. The list is not cleared, so each press adds three more.
            for (int i = 0; i < 3; i++)
            {
                ClientDefine.S_CrossMatchRoleData matchRole = new ClientDefine.S_CrossMatchRoleData();
                matchRole.m_nPlayerId = 3000003 + i;
                matchRole.m_nTabId = 3000003 + i;
                matchRole.m_nAdvancedLv = 1;
                matchRole.m_nPower = 8000 + i;
                matchRole.m_nPlayerLv = 10 + i;
                matchRole.m_nGroup = 1 + i;
                matchRole.m_nRanking = 20 + i;
                matchRole.m_PlayerName = "name" + i.ToString();
                ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.Add(matchRole);
            }
            CrossCompetitionPanel.Instance.InitWin();
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            CrossRule.Active.InitWin();
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            //init win shop
            ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_nShopItemNum = 22;
            // Unlike Start, this clears the list before adding, so the shop ends with exactly 22
            // entries.
            ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData.Clear();
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_nShopItemNum; ++i)
            {
                ClientDefine.S_CrossShopData shopInfo = new ClientDefine.S_CrossShopData();
                // Item IDs run from 801 to 809 for i 0 to 8; from i = 9 on, every entry uses 821.
                int itemID = 801 + i;
                if (itemID > 809)
                {
                    itemID = 821;
                }
                shopInfo.m_nID = i + 1;
                shopInfo.m_nItemID = itemID;
                shopInfo.m_nNumber = 1;
                // Types split into 5, 7 and 10 entries (i 0–4, 5–11 and 12–21). The stage limit
                // below is 2 for the first ten entries and 5 for the rest.
                if (i < 5)
                {
                    shopInfo.m_nType = 1;
                }
                else if ( i < 12)
                {
                    shopInfo.m_nType = 2;
                }
                else
                {
                    shopInfo.m_nType = 3;
                }
                shopInfo.m_nCostItemID = 809;
                shopInfo.m_nCostItemNum = 2;
                if (i < 10)
                {
                    shopInfo.m_nStageLimit = 2;
                }
                else
                {
                    shopInfo.m_nStageLimit = 5;
                }
                shopInfo.m_nTimesLimit = 10;
                shopInfo.m_nCurTimes = 0;
                ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData.Add(shopInfo);
            }
            CrossShop.Active.InitWin(0);
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_nCount = 10;
            // Ten records are appended without clearing, so repeated presses grow the list beyond
            // the count of 10. Diff time steps through 900, 910, … 990, and the ranking gain steps
            // through 0, 3, … 27, cast to short.
            for (int i = 0; i < 10; ++i)
            {
                ClientDefine.S_CrossBattleRecordItem record = new ClientDefine.S_CrossBattleRecordItem();
                record.m_nFightResult = 2;
                record.m_nDiffTime = 900 + i * 10;
                record.m_nRankingInc = (short)(i * 3);
                ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel = i * 2;
                ClientDataManager.CurrNewPlayerData.PlayerInfo.m_HeaderTabID = 3000003;
                record.m_isAttacker = 0;
                record.m_nPlayerLv = 30;
                record.m_nTabId = 3000005;
                record.m_PlayerName = "name" + i.ToString();
                record.m_nPower = 50000;
                ClientDataManager.CurrNewPlayerData.m_CrossBattleRecordData.m_records.Add(record);
            }
            CrossBattelReword.Active.InitWin();
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            // The inspector flag isAlone is passed straight through to the panel's InitMatchInfos.
            CrossCompetitionPanel.Instance.InitMatchInfos(isAlone, true);
        }
    }
}
