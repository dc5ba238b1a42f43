/*
 * Builds and refreshes the guild store and donation panel. ShowAllGuildStore reads the medal
 * count, then splits the player's guild-shop entries into buyable ones and those whose uses equal
 * the limit. It destroys the old cells and creates one cell per entry under the early, middle or
 * high grid, chosen by m_nType. Buyable entries come first in ascending ID order. The three grids
 * are repositioned at the end of the frame. RefreshData updates a single cell after its count
 * changes. The static checkShouldShowNewGuildStorePrompt decides for each tier whether a red point
 * shows, using the medal count that getAllMedal last cached in the shared static GuildMedal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 包括公会商店和公会捐赠
/// </summary>
public class GuildStoreManager : MonoBehaviour {

    /// <summary>
    /// Only the first instance to wake is stored here; checkShouldShowNewGuildStorePrompt reaches
    /// the red points through it.
    /// </summary>
    public static GuildStoreManager Active = null;
    /// <summary>
    /// Loaded from Resources on the first InstanceItem call and reused after that.
    /// </summary>
    GameObject CellPrefab;
	public GameObject EarlyTargetObj;
	public GameObject MiddleTargetObj;
	public GameObject HighTargetObj;
    /// <summary>
    /// Holds the cell object most recently added by InstanceItem; it is only used inside that
    /// method's loops.
    /// </summary>
    GameObject GuildStoreCellGameObject;

    /// <summary>
    /// Holds every cell currently instantiated; InstanceItem destroys and clears them before
    /// rebuilding, and RefreshData searches it by ItemID.
    /// </summary>
    readonly private List<GuildStoreCell> cells = new List<GuildStoreCell> ();

	public TGGrid m_Grid;
    public GameObject btn_Close;

	public GameObject hasEarlyReward;
	public GameObject hasMiddleReward;
	public GameObject hasHighReward;

    /// <summary>
    /// Entries whose m_nCurTimes equals m_nTimesLimit; MyRefresh clears and refills this on each
    /// call.
    /// </summary>
    List<ClientDefine.S_GuildShopData> ShopDatabuyed = new List<ClientDefine.S_GuildShopData>();
    /// <summary>
    /// All other entries; this is the only list that SortByTableID orders.
    /// </summary>
    List<ClientDefine.S_GuildShopData> ShopDatabuy = new List<ClientDefine.S_GuildShopData>();
	//捐赠
    public UILabel m_allMedal;
	public UILabel m_Title;
	public UILabel m_EarlyClass;
	public UILabel m_MiddleClass;
	public UILabel m_HighClass;
    /// <summary>
    /// Static so the static prompt check can read it without an instance; it is 0 until getAllMedal
    /// first runs and then holds the last value that call stored.
    /// </summary>
    private static int GuildMedal;
	
	private void Awake()
	{
		// A second manager keeps the first as Active but still hooks up its own close button.
		if ( Active == null )
		{
			Active = this;
		}
        UIEventListener.Get(btn_Close).onClick = CloseOnclick;
	}

	void Start()
	{
		// The labels are filled only when all four are assigned; if any one is missing, none of
		// them is set.
		if (m_Title != null && m_EarlyClass != null && m_MiddleClass != null && m_HighClass != null) 
		{
			m_Title.text = Global.GetErrorString("3000003");
			m_EarlyClass.text = Global.GetErrorString("28299");
            m_MiddleClass.text = Global.GetErrorString("28300");
            m_HighClass.text = Global.GetErrorString("28301");
		}
	}
	
    public void RefreshData(int id, int count)
    {
        // The medal label is refreshed before the cell update, so both change in the same call.
        getAllMedal();
        // Finds the cell by ItemID; an ID with no cell, or no donate-table row, leaves everything
        // but the medal label unchanged.
        GuildStoreCell gcell = cells.Find(delegate (GuildStoreCell item)
        {
            return item.ItemID == id;
        });

        ClientDefine.S_GuildShopData mShopDonateData = DataTables.GetShopDonateData(id);
        if (gcell != null && mShopDonateData != null)
        {

            // Here count is the number of uses so far, so a limit of 5 with count 3 gives a
            // residue of 2.
            int residue = mShopDonateData.m_nTimesLimit - count;
            gcell.ResidueCount(mShopDonateData, residue);
            UILabel label = gcell.MeritBtn.transform.Find("Label").GetComponent<UILabel>();

            // At zero the button is hidden outright; otherwise its label is reset and its collider
            // enabled again.
            if (residue == 0)
            {
                gcell.MeritBtn.gameObject.SetActive(false);
            }
            else
            {
                label.text = Global.GetErrorString("3000093");
                gcell.MeritBtn.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    public void ShowAllGuildStore()
    {
        getAllMedal();
        // The medal label is updated before the full rebuild.
        MyRefresh();
    }

    private void MyRefresh()
    {
        ShopDatabuyed.Clear();
        ShopDatabuy.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_GuildShopData.Count; ++i)
        {
            // Null entries are skipped, so they get no cell.
            if (ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_GuildShopData[i] == null)
                continue;
            ClientDefine.S_GuildShopData msg = ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_GuildShopData[i];
            if (msg == null)
                continue;
            // Only an exact match with the limit counts as bought out; any other value, including
            // one above the limit, stays in the buyable list.
            if (msg.m_nCurTimes == msg.m_nTimesLimit)
            {
                ShopDatabuyed.Add(msg);
            }
            else
            {
                ShopDatabuy.Add(msg);
            }
        }
        InstanceItem();
    }

    /// <summary>
    /// 输出物品
    /// </summary>
    void InstanceItem()
    {
        if (CellPrefab == null)
            CellPrefab = Resources.Load("UI/Guild/GuildShopItem") as GameObject;
        // Old cells are destroyed and the list cleared first, so repeated calls do not stack
        // duplicate cells.
        for (int i = 0; i < cells.Count; ++i)
        {
            GuildStoreCell cell = cells[i];
            Destroy(cell.gameObject);
        }
        cells.Clear();
        // Sorting only the buyable list leaves bought-out entries in the order of m_GuildShopData.
        SortByTableID(ShopDatabuy);
        for (int i = 0; i < ShopDatabuy.Count; ++i)
        {
            // m_nType picks the parent grid: 1 for early, 2 for middle and 3 for high.
            if (ShopDatabuy[i].m_nType == 1)
            {
                GuildStoreCellGameObject = NGUITools.AddChild(EarlyTargetObj, CellPrefab);
            }
            else if (ShopDatabuy[i].m_nType == 2)
            {
                GuildStoreCellGameObject = NGUITools.AddChild(MiddleTargetObj, CellPrefab);
            }
            else if (ShopDatabuy[i].m_nType == 3)
            {
                GuildStoreCellGameObject = NGUITools.AddChild(HighTargetObj, CellPrefab);
            }
            GuildStoreCell cell = GuildStoreCellGameObject.GetComponent<GuildStoreCell>();        
            // Each cell object is named after its shop ID.
            GuildStoreCellGameObject.name = (ShopDatabuy[i].m_nID).ToString();
            cell.RefreshData(ShopDatabuy[i].m_nID, ShopDatabuy[i].m_nCurTimes);
            cells.Add(cell);
           
        }

        // Bought-out entries are added only after every buyable entry has been created.
        for (int i = 0; i < ShopDatabuyed.Count; ++i)
        {
            if (ShopDatabuyed[i].m_nType == 1)
            {
                GuildStoreCellGameObject = NGUITools.AddChild(EarlyTargetObj, CellPrefab);
            }
            else if (ShopDatabuyed[i].m_nType == 2)
            {
                GuildStoreCellGameObject = NGUITools.AddChild(MiddleTargetObj, CellPrefab);
            }
            else if (ShopDatabuyed[i].m_nType == 3)
            {
                GuildStoreCellGameObject = NGUITools.AddChild(HighTargetObj, CellPrefab);
            }
            GuildStoreCell cell = GuildStoreCellGameObject.GetComponent<GuildStoreCell>();
            GuildStoreCellGameObject.name = (ShopDatabuyed[i].m_nID).ToString();
            cell.RefreshData(ShopDatabuyed[i].m_nID, ShopDatabuyed[i].m_nCurTimes);
            cells.Add(cell);

        }

        reposition();
    }

    private IEnumerator delayedReposition()
    {
        // Destroy takes effect at the end of the current update loop, so laying out after the
        // frame keeps the destroyed cells out of the three grids.
        yield return new WaitForEndOfFrame();
        EarlyTargetObj.GetComponent<UIGrid>().repositionNow = true;
        MiddleTargetObj.GetComponent<UIGrid>().repositionNow = true;
        HighTargetObj.GetComponent<UIGrid>().repositionNow = true;
    }
    private void reposition()
    {
        // Unity cannot start a coroutine on an inactive object, so no reposition is scheduled
        // while the panel is hidden.
        if (gameObject.activeSelf == true)
            StartCoroutine(delayedReposition());
    }

    public void GetAllShopData()
    {
        // The request carries only header data.
        CXMjlmGuidShopAllItem gmsg = new CXMjlmGuidShopAllItem();
        gmsg.SetHeaderData();
        ClientDataManager.SendGamePacket(gmsg);
    }

	//获得
	public void getAllMedal()
    {
        // The count of item table ID 861 becomes GuildMedal; when the player has no such item, the
        // count is 0.
        ClientDefine.S_Item msg = ClientDataManager.CurrNewPlayerData.itemDataFromTableID(861);
        if (msg != null)
        {
            GuildMedal = msg.m_num;
        }
        else 
        {
            GuildMedal = 0;
        }
		m_allMedal.text = GuildMedal.ToString();
	}

    /// <summary>
    /// 当前是否有公会商店奖励可领取
    /// </summary>
    public static bool checkShouldShowNewGuildStorePrompt()
    {
        bool shouldShowEarly = false;
        bool shouldShowMiddle = false;
        bool shouldShowHigh = false;

        // Scans every entry once, and each tier's flag stays true once any item of that type
        // qualifies.
        foreach (ClientDefine.S_GuildShopData S_GuildStoreData in ClientDataManager.CurrNewPlayerData.m_AllGuildShopData.m_GuildShopData)
        {
            // Every entry is looked up in the donate table; entries with no row there are skipped.
            ClientDefine.S_GuildShopData item = DataTables.GetShopDonateData(S_GuildStoreData.m_nID);
            if (item == null)
                continue;
            // Example: limit 3, used 1, cost 50, 60 medals and a guild level at or above
            // m_nLevelLimit give a residue of 2, and the item's tier flag is set.
            int mGuildLevel = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildLevel;
            // The limit comes from the donate table row, while the uses come from the player's own
            // entry.
            int residue = item.m_nTimesLimit - S_GuildStoreData.m_nCurTimes;
            if (!shouldShowEarly)
            {
                if (item.m_nType == 1) 
                {
                    if (mGuildLevel >= item.m_nLevelLimit) 
                    {
                        if (residue > 0)
                        {
                            if (GuildMedal >= item.m_nCostItemNum)
                            {
                                shouldShowEarly = true;
                            }
                        }
                    }
                }
            }
            if (!shouldShowMiddle)
            {
                if (item.m_nType == 2)
                {
                    if (mGuildLevel >= item.m_nLevelLimit)
                    {
                        if (residue > 0)
                        {
                            if (GuildMedal >= item.m_nCostItemNum)
                            {
                                shouldShowMiddle = true;
                            }
                        }
                    }
                }
            }
            if (!shouldShowHigh)
            {
                if (item.m_nType == 3)
                {
                    if (mGuildLevel >= item.m_nLevelLimit)
                    {
                        if (residue > 0)
                        {
                            if (GuildMedal >= item.m_nCostItemNum)
                            {
                                shouldShowHigh = true;
                            }
                        }
                    }
                }
            }
        }
        // The red points update only when a manager exists; the result is computed and returned
        // either way.
        if (Active != null)
            Active.setRedPoints(shouldShowEarly, shouldShowMiddle, shouldShowHigh);
        return shouldShowEarly || shouldShowMiddle || shouldShowHigh;
    }

    public void setRedPoints(bool shouldShowEarly, bool shouldShowMiddle, bool shouldShowHigh)
    {
         // Each indicator is optional, and an unassigned one is skipped.
         if (hasEarlyReward != null)
         {
             hasEarlyReward.SetActive(shouldShowEarly);
         }
         if (hasMiddleReward != null)
         {
             hasMiddleReward.SetActive(shouldShowMiddle);
         }
         if (hasHighReward != null)
         {
             hasHighReward.SetActive(shouldShowHigh);
         }
    }
    /// <summary>
    /// 排序，根据ID的大小排
    /// </summary>
    public void SortByTableID(List<ClientDefine.S_GuildShopData> item)
    {
        // Sorts in place by ascending m_nID; lists of 0 or 1 items are untouched. Example: IDs
        // 3,1,2 become 1,3,2 after the first pass and 1,2,3 after the second.
        if (item.Count >= 2)
        {
            for (int i = 0; i < item.Count; i++)
            {
                for (int j = item.Count - 1; j > 0; j--)
                {
                    // A strict less-than never swaps equal IDs, so they keep their relative order.
                    if (item[j].m_nID < item[j - 1].m_nID)
                    {
                        ClientDefine.S_GuildShopData temp = item[j];
                        item[j] = item[j - 1];
                        item[j - 1] = temp;
                    }
                }
            }
        }
    }

    void CloseOnclick(GameObject obj)
    {
        // Closing only deactivates the panel; its cells and data stay in place for the next show.
        gameObject.SetActive(false);
    }

}
