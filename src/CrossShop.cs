/*
 * Runs the cross competition shop window, a lazily created singleton with three tabs whose item
 * containers and tab buttons are assigned in the inspector. InitWin selects a tab, then
 * ShowAllGuildStore reads the medal count and rebuilds every tab. MyRefresh splits the player's
 * shop data by type into three lists, SortDatas orders each list, and InstanceItem destroys the
 * old item cells and instantiates new ones from a prefab. Clicking a tab swaps the visible
 * container and the button look. RefreshData updates a single cell after a purchase, and
 * GetAllShopData sends the shop request packet.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossShop : MonoBehaviour
{
    public static CrossShop m_Active;
    static string m_path = "UI/CrossCompetition/CrossShopWin";
    static string m_pathItem = "UI/CrossCompetition/CrossShopItem";

    public GameObject m_CloseBtn;
    public Transform m_GridSimple;
    public Transform m_GridNormal;
    public Transform m_GridAdvanced;

    public List<GameObject> m_BtnArray = new List<GameObject>();            //标签按钮
    public List<GameObject> m_ObjArray = new List<GameObject>();            //标签栏物品

    /// <summary>
    /// Every item cell currently instantiated across all three tabs. InstanceItem empties it, and
    /// RefreshData searches it by item id.
    /// </summary>
    private readonly List<CrossShopItem> cells = new List<CrossShopItem>();
    /// <summary>
    /// Index 0, 1 or 2 into both m_BtnArray and m_ObjArray.
    /// </summary>
    private int m_TagIndex = 0;
    private GameObject m_ShopItemPrefab;
    private CrossShopTagBtn m_CurrentTag;
    public Color m_BtnSelectedColor;
    public Color m_DescSelectedColor;
    public Color m_DescDefaultColor;
    private List<ClientDefine.S_CrossShopData> SimpleDatas = new List<ClientDefine.S_CrossShopData>();
    private List<ClientDefine.S_CrossShopData> NormalDatas = new List<ClientDefine.S_CrossShopData>();
    private List<ClientDefine.S_CrossShopData> AdavanceDatas = new List<ClientDefine.S_CrossShopData>();

    private GameObject m_CurrentObj;

    public UILabel m_allMedal;
    public UILabel m_title;
    public UILabel m_simpleDesc;
    public UILabel m_normalDesc;
    public UILabel m_advancedDesc;

    /// <summary>
    /// These are static, so the counts are shared by every instance and outlive the window.
    /// MyRefresh resets the three item counts before recounting.
    /// </summary>
    private static int m_GuildMedal = 0;
    private static int m_SimpleNum = 0;
    private static int m_NormalNum = 0;
    private static int m_AdvancedNum = 0;

    /// <summary>
    /// Uses the same lazy creation as the rules window: the window is loaded from Resources and
    /// parented to the panel singleton on first use or after destruction.
    /// </summary>
    public static CrossShop Active
    {
        get
        {
            if (m_Active == null)
            {
                GameObject ui = Resources.Load<GameObject>(m_path);
                GameObject uiObj = (GameObject)Instantiate(ui);
                uiObj.transform.parent = CrossCompetitionPanel.Instance.transform;
                uiObj.transform.localPosition = Vector3.zero;
                uiObj.transform.localRotation = Quaternion.identity;
                uiObj.transform.localScale = Vector3.one;
                m_Active = uiObj.GetComponent<CrossShop>();
            }
            return m_Active;
        }
    }

    void Start()
    {
        if (m_CloseBtn != null)
        {
            UIEventListener.Get(m_CloseBtn).onClick = CloseButton;
        }

        if (m_title != null)
        {
            m_title.text = Global.GetErrorString("28681");
        }
        if (m_simpleDesc != null)
        {
            m_simpleDesc.text = Global.GetErrorString("28299");
        }
        if (m_normalDesc != null)
        {
            m_normalDesc.text = Global.GetErrorString("28300");
        }
        if (m_advancedDesc != null)
        {
            m_advancedDesc.text = Global.GetErrorString("28301");
        }

        // Tab buttons are named by their index, which ClickTag parses back.
        for (int i = 0; i < m_BtnArray.Count; i++)
        {
            if (m_BtnArray[i] != null)
            {
                UIEventListener.Get(m_BtnArray[i]).onClick = ClickTag;
            }
        }
    }

    void ClickTag(GameObject go)
    {
        // A name that fails to parse sets the index to 0. ClickTag expects InitWin to have already
        // set m_CurrentObj and m_CurrentTag.
        int.TryParse(go.name, out m_TagIndex);          //switch控制标签
        CrossCompetitionPanel.Instance.SHOPTAGINDEX = m_TagIndex;
        m_CurrentObj.SetActive(false);
        m_CurrentTag.ClickUpBtn(m_DescDefaultColor);        
        ShowItems();
    }

    void ShowItems()
    {
        // Makes the tab at m_TagIndex current, highlights its button and shows its container.
        m_CurrentObj = m_ObjArray[m_TagIndex];
        m_CurrentTag = m_BtnArray[m_TagIndex].transform.GetComponent<CrossShopTagBtn>();
        m_CurrentTag.ClickDownBtn(m_BtnSelectedColor, m_DescSelectedColor);
        m_CurrentObj.SetActive(true);
    }
    void CloseButton(GameObject Btn)
    {
        // Returns the current tab button to its default color, then hides the window. The built
        // cells stay in place.
        m_CurrentTag.ClickUpBtn(m_DescDefaultColor);
        this.gameObject.SetActive(false);
    }
    public void InitWin(int _tagIndex)
    {
        // All three tab containers must be assigned, or the window does not open.
        if (m_ObjArray[0] == null || m_ObjArray[1] == null || m_ObjArray[2] == null)
        {
            return;
        }
        this.gameObject.SetActive(true);
        // The old container is hidden only when the tab changes. The loop below then leaves only
        // the chosen container active.
        if (m_CurrentObj != null)
        {
            if (m_TagIndex != _tagIndex)
            {
                m_CurrentObj.SetActive(false);
            }
        }
        m_TagIndex = _tagIndex;
        for (int i = 0; i < 3; i++)
        {
            if (i == _tagIndex)
            {
                if (!m_ObjArray[i].activeInHierarchy)
                {
                    m_ObjArray[i].SetActive( true);
                }
            }
            else
            {
                if (m_ObjArray[i].activeInHierarchy)
                {
                    m_ObjArray[i].SetActive(false);
                }
            }
        }

        m_CurrentObj = m_ObjArray[_tagIndex];
        m_CurrentTag = m_BtnArray[_tagIndex].transform.GetComponent<CrossShopTagBtn>();
        m_CurrentTag.ClickDownBtn(m_BtnSelectedColor, m_DescSelectedColor);
        // The item prefab is loaded on the first call and reused afterwards.
        m_ShopItemPrefab = m_ShopItemPrefab ?? (GameObject)Resources.Load(m_pathItem);
        ShowAllGuildStore();
    }

    /// <summary>
    /// 创建东西
    /// </summary>
    /// <param name="_root">父物体</param>
    /// <param name="_count">创建个数</param>
    private void CreateItem(Transform _root, int _count,int _kind)
    {
        GameObject go = null;
        // Cells sit 200 units apart along x under their grid, in list order, and each is named
        // after its item id. _kind 1, 2 and 3 read the simple, normal and advanced lists. _count
        // must not exceed that list's length, which holds because MyRefresh counts and fills them
        // together.
        for (int i = 0; i < _count; i++)
        {
            go = Instantiate(m_ShopItemPrefab) as GameObject;
            go.transform.parent = _root;
            go.transform.localPosition = new Vector3(i * 200, 0, 0);
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            CrossShopItem item = go.GetComponent<CrossShopItem>();
            if (_kind == 1)
            {
                go.name = SimpleDatas[i].m_nID.ToString();
                item.RefreshData(SimpleDatas[i].m_nID, SimpleDatas[i].m_nCurTimes);
                cells.Add(item); 
            }
            else if (_kind == 2)
            {
                go.name = NormalDatas[i].m_nID.ToString();
                item.RefreshData(NormalDatas[i].m_nID, NormalDatas[i].m_nCurTimes);
                cells.Add(item);
            }
            else if (_kind == 3)
            {
                go.name = AdavanceDatas[i].m_nID.ToString();
                item.RefreshData(AdavanceDatas[i].m_nID, AdavanceDatas[i].m_nCurTimes);
                cells.Add(item);
            }
        }
    }
    /// <summary>
    /// 刷新勇者奖章数量
    /// </summary>
    public void getAllMedal()
    {
        ClientDefine.S_Item tempItem = ClientDataManager.CurrNewPlayerData.itemDataFromTableID(809);                 //勇者奖章id809
        if (tempItem != null)
        {
            m_GuildMedal = tempItem.m_num;
        }
        else
        {
            m_GuildMedal = 0;
        }
        // A player who holds none of this item sees 0.
        m_allMedal.text = m_GuildMedal.ToString();
    }

    public void ShowAllGuildStore()
    {
        getAllMedal();
        MyRefresh();      
    }
  
    private void MyRefresh()
    {
        SimpleDatas.Clear();
        NormalDatas.Clear();
        AdavanceDatas.Clear();
        m_SimpleNum = 0;
        m_NormalNum = 0;
        m_AdvancedNum = 0;

        // Only types 1, 2 and 3 are kept. Any other type appears in no tab.
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_nShopItemNum; ++i)
        {
            ClientDefine.S_CrossShopData item = ClientDataManager.CurrNewPlayerData.m_AllCrossShopData.m_CrossShopData[i]; 
            if (item.m_nType == 1)
            {
                m_SimpleNum++;
                SimpleDatas.Add(item);
            }
            else if (item.m_nType == 2)
            {
                m_NormalNum++;
                NormalDatas.Add(item);
            }
            else if (item.m_nType == 3)
            {
                m_AdvancedNum++;
                AdavanceDatas.Add(item);
            }
        }
        SortDatas();
        InstanceItem();
    }

    /// <summary>
    /// Each list is split into items still purchasable and items whose current count equals the
    /// limit. Both halves are sorted by id, with the purchasable half first. For example, ids 5 and
    /// 4 available and id 2 used up give the order 4, 5, 2.
    /// </summary>
    private void SortDatas()
    {
        List<ClientDefine.S_CrossShopData> DataList1 = new List<ClientDefine.S_CrossShopData>();
        List<ClientDefine.S_CrossShopData> DataList2 = new List<ClientDefine.S_CrossShopData>();
        for (int i = 0; i < m_SimpleNum; i++)
        {
            ClientDefine.S_CrossShopData temp = SimpleDatas[i];
            // Only exact equality counts as used up. A count above the limit stays in the first
            // half.
            if (temp.m_nCurTimes == temp.m_nTimesLimit)
            {
                DataList2.Add(temp);
            }
            else
            {
                DataList1.Add(temp);
            }
        }
        DataList1.Sort((data1, data2) =>
        {
            return data1.m_nID.CompareTo(data2.m_nID);
        });
        DataList2.Sort((data1, data2) =>
        {
            return data1.m_nID.CompareTo(data2.m_nID);
        });
        SimpleDatas.Clear();
        SimpleDatas.AddRange(DataList1);
        SimpleDatas.AddRange(DataList2);
        DataList1.Clear();
        DataList2.Clear();

        for (int i = 0; i < m_NormalNum; i++)
        {
            ClientDefine.S_CrossShopData temp = NormalDatas[i];
            if (temp.m_nCurTimes == temp.m_nTimesLimit)
            {
                DataList2.Add(temp);
            }
            else
            {
                DataList1.Add(temp);
            }
        }
        DataList1.Sort((data1, data2) =>
        {
            return data1.m_nID.CompareTo(data2.m_nID);
        });
        DataList2.Sort((data1, data2) =>
        {
            return data1.m_nID.CompareTo(data2.m_nID);
        });
        NormalDatas.Clear();
        NormalDatas.AddRange(DataList1);
        NormalDatas.AddRange(DataList2);
        DataList1.Clear();
        DataList2.Clear();

        for (int i = 0; i < m_AdvancedNum; i++)
        {
            ClientDefine.S_CrossShopData temp = AdavanceDatas[i];
            if (temp.m_nCurTimes == temp.m_nTimesLimit)
            {
                DataList2.Add(temp);
            }
            else
            {
                DataList1.Add(temp);
            }
        }
        DataList1.Sort((data1, data2) =>
        {
            return data1.m_nID.CompareTo(data2.m_nID);
        });
        DataList2.Sort((data1, data2) =>
        {
            return data1.m_nID.CompareTo(data2.m_nID);
        });
        AdavanceDatas.Clear();
        AdavanceDatas.AddRange(DataList1);
        AdavanceDatas.AddRange(DataList2);
        DataList1.Clear();
        DataList2.Clear();
    }

    private void InstanceItem()
    {
        // Old cells are destroyed and the list is cleared before new cells are made, so a refresh
        // does not stack a second set onto the grids.
        for (int i = 0; i < cells.Count; i++)
        {
            CrossShopItem item = cells[i];
            Destroy(item.gameObject);
        }
        cells.Clear();
        CreateItem(m_GridSimple, m_SimpleNum, 1);
        CreateItem(m_GridNormal, m_NormalNum, 2);
        CreateItem(m_GridAdvanced, m_AdvancedNum,3);
    }

    public void RefreshData(int id, int count)
    {
        getAllMedal();
        
        // Finds the cell whose ItemID equals id, or null when no cell matches.
        CrossShopItem tmp = cells.Find(delegate(CrossShopItem item)
        {
            return item.ItemID == id;
        }); //找到需要设置的
        ClientDefine.S_CrossShopData data = DataTables.GetCrossShopData(id);        
        int residueCount = 0;
        if (data != null)
        {
            // The remaining count is the limit minus count. With a limit of 5 and count 3, the
            // cell receives 2 and 5.
            residueCount = data.m_nTimesLimit - count;
            tmp.ResidueCount(residueCount,data.m_nTimesLimit); 
        }

        // When the table has no entry for id, residueCount stays 0 and the button is hidden as
        // well.
        if (residueCount == 0)
        {
            tmp.MeritBtn.gameObject.SetActive(false);
        }
        
    }

    public void GetAllShopData()
    {
        // Builds the shop request packet, fills its header and sends it.
        CXMjlmCrossCompetShop data = new CXMjlmCrossCompetShop();
        data.SetHeaderData();
        ClientDataManager.SendGamePacket(data);
    }
}
