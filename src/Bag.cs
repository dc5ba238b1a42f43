using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bag panel: lists the player's items of one type, or of every type with filter 0, in slot
/// order. Tapping an item opens its pop-up (EquipP for equipment, Tips otherwise); the item
/// handlers call UpdateFilter with m_currFilter to redraw the list after a change.
/// </summary>
public class Bag : BasePanel
{
    public static new Bag Active = null;

    public UIGrid m_Grid;
    /// <summary>
    /// A cell with an ItemIcon and a child "Select" shown on the item that the pop-up shows.
    /// </summary>
    public GameObject m_ItemCellPrefab;
    /// <summary>
    /// One button per filter; the button at index n shows filter n.
    /// </summary>
    public List<GameObject> m_FilterBtnList = new List<GameObject>();
    /// <summary>
    /// Opens the pop-up that breaks down every piece of one quality at once (AllEquipDecompose, a bag pop-up).
    /// </summary>
    public GameObject m_DecomposeBtn;

    /// <summary>
    /// 0 for every item, otherwise an item type (ClientDefine.ITEM_TYPE_*), the key of
    /// NewPlayerData.m_sItemMap.
    /// </summary>
    [HideInInspector]
    public int m_currFilter = 0;

    private List<GameObject> m_CellList = new List<GameObject>();
    private List<ClientDefine.S_Item> m_ItemList = new List<ClientDefine.S_Item>();

    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
    }

    void OnDestroy()
    {
        if (Active == this)
        {
            Active = null;
        }
    }

    void Start()
    {
        for (int i = 0; i < m_FilterBtnList.Count; i++)
        {
            UIEventListener.Get(m_FilterBtnList[i]).onClick = FilterClick;
        }
        UIEventListener.Get(m_DecomposeBtn).onClick = DecomposeClick;
        UpdateFilter(m_currFilter);
    }

    void FilterClick(GameObject button)
    {
        UpdateFilter(m_FilterBtnList.IndexOf(button));
    }

    void DecomposeClick(GameObject button)
    {
        if (MainCityScene.Active != null)
        {
            MainCityScene.Active.setBagObjActive(true);
        }
        AllEquipDecompose.Active.RefreshUI();
    }

    public void UpdateFilter(int filter)
    {
        m_currFilter = filter;

        m_ItemList.Clear();
        foreach (KeyValuePair<int, ClientDefine.S_ItemsType> type in ClientDataManager.CurrNewPlayerData.m_sItemMap)
        {
            if (filter == 0 || type.Key == filter)
            {
                m_ItemList.AddRange(type.Value.m_itemMapType.Values);
            }
        }
        m_ItemList.Sort((a, b) => a.m_data.m_Type != b.m_data.m_Type ? a.m_data.m_Type.CompareTo(b.m_data.m_Type) : a.m_pos.CompareTo(b.m_pos));

        for (int i = 0; i < m_CellList.Count; i++)
        {
            // Hidden at once, so the layout below leaves out the cells that go at the end of the frame.
            m_CellList[i].SetActive(false);
            Destroy(m_CellList[i]);
        }
        m_CellList.Clear();
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            GameObject cell = NGUITools.AddChild(m_Grid.gameObject, m_ItemCellPrefab);
            cell.name = "Item" + i;
            cell.GetComponent<ItemIcon>().showItemOfID(m_ItemList[i].m_tableID, m_ItemList[i].m_num);
            UIEventListener.Get(cell).onClick = ItemClick;
            m_CellList.Add(cell);
        }
        m_Grid.Reposition();
        SelectButton();
    }

    void ItemClick(GameObject cell)
    {
        ClientDefine.S_Item item = m_ItemList[m_CellList.IndexOf(cell)];
        if (item.m_data.m_Type == ClientDefine.ITEM_TYPE_EQUIP)
        {
            EquipP.Active.Open(item);
        }
        else
        {
            Tips.Active.Open(item);
        }
    }

    /// <summary>
    /// Marks the cell of the item that the Tips pop-up shows.
    /// </summary>
    public void SelectButton()
    {
        ClientDefine.S_Item shown = Tips._Active != null ? Tips._Active.m_itemData : null;
        for (int i = 0; i < m_CellList.Count; i++)
        {
            Transform select = m_CellList[i].transform.Find("Select");
            if (select != null)
            {
                select.gameObject.SetActive(shown != null && m_ItemList[i].m_itemGuid == shown.m_itemGuid);
            }
        }
    }
}
