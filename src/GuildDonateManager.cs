/*
 * Builds and keeps a list of guild donation entries from the current player's shared data, with
 * one cell for each entry that still has uses left. ShowAllGuildDonate rebuilds the grid from
 * scratch. RefreshData updates a single cell after a donation: it removes the cell when no uses
 * remain, refreshes the bag count shown in m_allMedal and sends a request for the full donation
 * list. Grid layout changes are applied at the end of the frame by a coroutine, and only while the
 * panel is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static ClientDefine;

public class GuildDonateManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later instance leaves it pointing at the first one.
    /// </summary>
    public static GuildDonateManager Active = null;

    private static System.Predicate<S_GuildDonateData> wh;

    /// <summary>
    /// Cells now in the grid, searched by item ID in RefreshData; cleared whenever the grid is
    /// rebuilt.
    /// </summary>
    private readonly List<GuildDonateCell> cells = new List<GuildDonateCell>();

    /// <summary>
    /// Loaded from Resources the first time a cell is created, then reused for every later cell.
    /// </summary>
    private GameObject CellPrefab;
    public GameObject m_Grid;
    private List<S_GuildDonateData> m_ItemData = new List<S_GuildDonateData>();

    public GameObject btn_Close;
    public UILabel m_allMedal;

    void Awake()
    {
        if (Active == null) 
        {
            Active = this;
        }
        UIEventListener.Get(btn_Close).onClick = CloseOnclick;
    }
    /// <summary>
    /// 刷新单个物品数据
    /// </summary>
    /// <param name="id">物品ID</param>
    /// <param name="count">数量</param>
    public void RefreshData(int id, int count)
    {
        GuildDonateCell cell = cells.Find((GuildDonateCell item) => item.ItemID == id);
        S_GuildDonateData datas = DataTables.GetGuildDonateData(id);
        // Remaining uses: with a limit of 5 and a count of 5 this is 0, so the cell is destroyed;
        // with a count of 3 it is 2, and the button text and collider are reset instead.
        int residueCount = datas.m_nTimesLimit - count;
        cell.ResidueCount(residueCount, datas.m_nTimesLimit);
        UILabel btnLabel = cell.m_button.transform.Find("Label").GetComponent<UILabel>();
        if (residueCount == 0)
        {
            Destroy(cell.gameObject);
            reposition();
        }
        else
        {
            btnLabel.text = Global.GetErrorString("3000090");
            cell.m_button.GetComponent<BoxCollider>().enabled = true;
        }
        getAllMedal();
        // The request goes through the static Active instance, which can be a different panel from
        // this one.
        Active.GetAllGuildDonateData();
        // Only the entry whose id matches this cell updates the cell's display.
        foreach (var guildDonateData in ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData)
        {
            if (guildDonateData.m_nID == id)
            {
                cell.HaveNum(guildDonateData.m_nID);
            }
        }
    }
    /// <summary>
    /// 获取聚宝盆数量
    /// </summary>
    public void getAllMedal()
    {
        ClientDefine.S_Item i = ClientDataManager.CurrNewPlayerData.itemDataFromTableID(861);//从背包中判断是否有军团聚宝盆
        int ownNum = 0;
        if (i != null)
        {
            ownNum = i.m_num;
        }
        m_allMedal.text = ownNum.ToString();
    }
    /// <summary>
    /// 显示列表
    /// </summary>
    public void ShowAllGuildDonate()
    {
        getAllMedal();
        UIGrid grid1 = m_Grid.GetComponent<UIGrid>();
        // Destroy is deferred until the end of the frame, so childCount does not change during
        // this loop and every child is visited.
        for (int i = 0; i < grid1.transform.childCount; ++i)
        {
            GameObject del = grid1.transform.GetChild(i).gameObject;
            GameObject.Destroy(del);
        }
        cells.Clear();
        // Sorts the shared player list in place, so the new order also stays in the player data
        // after this call.
        SortByTableID(ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData);
        // Counts the entries with no uses left; when exactly eight are exhausted, a message is
        // shown and the grid stays empty after the clear above.
        List<ClientDefine.S_GuildDonateData> temp = ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData.FindAll(item =>
                {
                    return item.m_nTimesLimit - item.m_nCurTimes == 0;
                });
        if (temp.Count == 8)
        {
            TextLabel.Active.getTextLabel("27327");
            return;
        }
        else
        {
            foreach (var info in ClientDataManager.CurrNewPlayerData.m_AllGuildDonateData.m_GuildDonateData)
            {
                if (info == null)
                {
                    continue;
                }

                int residueCount = info.m_nTimesLimit - info.m_nCurTimes;
                if (residueCount == 0)
                {
                    continue;
                }
                if (CellPrefab == null)
                {
                    CellPrefab = Resources.Load("UI/Guild/GuildDonateItem") as GameObject;
                }
                GameObject go = NGUITools.AddChild(m_Grid, CellPrefab);
                GuildDonateCell cell = go.GetComponent<GuildDonateCell>();
                go.name = info.m_nID.ToString();
                cell.RefreshData(info.m_nID, info.m_nCurTimes);
                cells.Add(cell);
                // Called once per added cell; each call starts its own end-of-frame coroutine.
                reposition();
            }
        }
    }

    IEnumerator delayedReposition()
    {
        // Waiting for the end of the frame lets destroyed children go and new ones finish setup
        // before the grid lays them out.
        yield return new WaitForEndOfFrame();
        m_Grid.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// Reposition
    /// </summary>
    void reposition()
    {
        // Unity cannot start a coroutine on an inactive object, so the relayout is skipped while
        // the panel is hidden.
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(delayedReposition());
        }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public void GetAllGuildDonateData()
    {
        CXMjlmGuidDonateAllItem _item = new CXMjlmGuidDonateAllItem();
        _item.SetHeaderData();
        ClientDataManager.SendGamePacket(_item);
    }

    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="item"></param>
    public void SortByTableID(List<ClientDefine.S_GuildDonateData> item)
    {
        // Bubble sort, ascending by m_nType, with one full pass per element. It swaps only when
        // strictly smaller, so entries of equal type keep their order. A list of 0 or 1 entries is
        // left unchanged.
        if (item.Count >= 2)
        {
            for (int i = 0; i < item.Count; i++)
            {
                for (int j = item.Count - 1; j > 0; j--)
                {
                    if (item[j].m_nType < item[j - 1].m_nType)
                    {
                        S_GuildDonateData a = item[j];
                        item[j] = item[j - 1];
                        item[j - 1] = a;
                    }
                }
            }
        }
    }

    void CloseOnclick(GameObject obj)
    {
        // Hides the panel without destroying it, so Active and the cell list stay valid for the
        // next ShowAllGuildDonate.
        this.gameObject.SetActive(false);
    }
}
