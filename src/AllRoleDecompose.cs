/*
 * Lists lock-card items of one quality tier from the item map entry with key 1 in a grid, lets the
 * player check them, and hands the checked ones to the RoleAtlasDecompose panel. RefreshUI picks
 * the lowest tier present, and a tier button goes through SelectRefreshUI. Both filter, sort by ID
 * into m_BagItemData and rebuild the grid with CreateItem. Each cell adds its check mark to
 * m_DuiGouObj in step with m_BagItemData, with m_DuiGou as the select-all mark. AllDecompose fills
 * m_AllItemID and RoleAtlasDecompose's GUID and count lists before opening that panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Games.GlobeDefine;
using Games.Item;

public class AllRoleDecompose : MonoBehaviour {
    public TGScrollView m_scrollView;
    public TGGrid m_Grid;
    
    public GameObject m_Close;
    public GameObject m_QuanXuan;
    public GameObject m_DuiGou;
    public GameObject m_Decompose;

    public UILabel m_TitleName;
    public UILabel m_Button2;
    public UILabel m_Button3;
    public UILabel m_Button4;
    public UILabel m_QuanXuanLabel;
    public UILabel m_ButtonLabel;
    GameObject itemPrefab;
    /// <summary>
    /// Tier buttons, each named "Button" plus its zero-based index for QualityButtonOnClick.
    /// </summary>
    public List<GameObject> m_ItemButton = new List<GameObject>();

    /// <summary>
    /// Grid data source, indexed the same way as m_DuiGouObj.
    /// </summary>
    List<ClientDefine.S_Item> m_BagItemData = new List<ClientDefine.S_Item>();
    /// <summary>
    /// Zero-based tier. The items shown have quality m_CurrentIndex + 1.
    /// </summary>
    int m_CurrentIndex = -1;
    List<GameObject> m_DuiGouObj = new List<GameObject>();
    /// <summary>
    /// Items picked by the last AllDecompose, in the same order as RoleAtlasDecompose's GUID and
    /// count lists.
    /// </summary>
    List<ClientDefine.S_Item> m_AllItemID = new List<ClientDefine.S_Item>();
    public static AllRoleDecompose _Active = null;

    /// <summary>
    /// Creates the panel when no instance has registered. It returns null unless the new panel's
    /// Awake ran before createPanel returned.
    /// </summary>
    public static AllRoleDecompose Active
    {
        get
        {
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/AllRoleDecompose");
            }
            return _Active;
        }
    }

    void Awake()
    {
        // The first instance to wake stays registered.
        if (_Active == null)
            _Active = this;

        // Labels are filled here in Awake, before Start wires the buttons.
        m_TitleName.text = Global.GetErrorString("28516");
        m_Button2.text = Global.GetErrorString("28517");
        m_Button3.text = Global.GetErrorString("28518");
        m_Button4.text = Global.GetErrorString("28519");
        m_QuanXuanLabel.text = Global.GetErrorString("28214");
        m_ButtonLabel.text = Global.GetErrorString("28515");
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < m_ItemButton.Count; ++i)
        {
            UIEventListener.Get(m_ItemButton[i]).onClick = QualityButtonOnClick;
        }

        UIEventListener.Get(m_Close).onClick = Close;
        UIEventListener.Get(m_QuanXuan).onClick = QuanXuanClick;
        UIEventListener.Get(m_Decompose).onClick = AllDecompose;
    }

    /// <summary>
    /// Opens on the lowest tier that has lock cards: the tab starts at 4 and SetIndex can only
    /// lower it.
    /// </summary>
    public void RefreshUI()
    {
        this.gameObject.SetActive(true);
        // Turning select-all on first makes every new cell start checked.
        m_DuiGou.SetActive(true);
        itemPrefab = itemPrefab ?? Resources.Load("UI/UIControl/ItemNew") as GameObject;
        m_CurrentIndex = 4;
        SetIndex();
        SortRoleAtlas();
        m_DuiGouObj.Clear();
        m_Grid.InitGrid(m_BagItemData.Count, CreateItem);
    }
    /// <summary>
    /// Lowers m_CurrentIndex to the smallest quality minus one among lock cards, disables that
    /// tier's button and enables the rest.
    /// </summary>
    void SetIndex()
    {
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(1))
        {
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sItemMap[1].m_itemMapType.Count; ++i)
            {
                // Entries are read by key i + 1, so keys 1 to Count are visited and no others.
                ClientDefine.S_Item itemData = ClientDataManager.CurrNewPlayerData.m_sItemMap[1].m_itemMapType[i + 1] as ClientDefine.S_Item;
                if (itemData == null)
                    continue;
                if (itemData.m_data.m_ClassID == (int)ITEM_CLASS_VALUE.ITEM_CLASS_LOCKCARD)
                {
                    int Index = itemData.m_data.m_Quality - 1;
                    if (Index < m_CurrentIndex)
                    {
                        m_CurrentIndex = Index;
                    }
                }
            }
        }
        for (int i = 0; i < m_ItemButton.Count; ++i)
        {
            if (m_CurrentIndex==i)
            {
                UIButton btn = m_ItemButton[m_CurrentIndex].GetComponent<UIButton>();
                btn.isEnabled = false;
            }
            else
            {
                UIButton btn = m_ItemButton[i].GetComponent<UIButton>();
                btn.isEnabled = true;
            }     
        }
    }
    /// <summary>
    /// Builds one cell the same way as the bag list, but names the cell object after the item ID
    /// and always hides the stars. The check mark starts matching select-all and is appended to
    /// m_DuiGouObj, which pairs it with m_BagItemData by creation order.
    /// </summary>
    Transform CreateItem(int index)
    { 
        ClientDefine.S_Item itemData = m_BagItemData[index];
        if (itemData == null)
        {
            return null;
        }
        ItemData data = itemData.m_data;
        UIItem it = new UIItem();
        it.itemData = itemData;
        it.item = Instantiate(itemPrefab) as GameObject;
        it.item.name = data.m_ID.ToString();
        it.icon = it.item.transform.FindChild("Item/Icon").GetComponent<UITexture>();
        ABLoader.setItemIcon (it.item.transform.FindChild("Item/Icon").GetComponent<UITexture>(), data.m_Icon);
        it.item.transform.FindChild("Item/ItemNameLabel").GetComponent<UILabel>().text = Global.GetString(data.m_Name);
        it.item.transform.FindChild("Item/ItemNameLabel").GetComponent<UILabel>().color = Global.colorOfQuality(data.m_Quality);
        it.item.transform.FindChild("Item/IconBG").GetComponent<UISprite>().spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);;
        it.item.transform.FindChild("Item/Frame").GetComponent<UISprite>().spriteName = MailCell.frameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);
        it.item.transform.FindChild("Item/Num").GetComponent<UILabel>().text = Global.GetErrorString("3000052") + itemData.m_num.ToString();
        UIEventListener.Get(it.icon.gameObject).onClick = OnClickItem;
        if (m_DuiGou.activeSelf == true)
        {
            it.item.transform.FindChild("Item/DuiGou").GetComponent<UISprite>().gameObject.SetActive(true);
        }
        else
        {
            it.item.transform.FindChild("Item/DuiGou").GetComponent<UISprite>().gameObject.SetActive(false);
        }
        it.item.transform.FindChild("Item/UseBtn").gameObject.SetActive(false);
        ItemBagStart itemBagStart1 = it.item.GetComponent<ItemBagStart>();
        itemBagStart1.AllStart.SetActive(false);
        m_DuiGouObj.Add(it.item.transform.FindChild("Item/DuiGou").GetComponent<UISprite>().gameObject);

        return it.item.transform;
    }
    /// <summary>
    /// Toggles the check mark under the same parent as the clicked icon, then turns select-all on
    /// only if all marks are on.
    /// </summary>
    void OnClickItem(GameObject btn)
    {
        for (int i = 0; i < m_DuiGouObj.Count; ++i)
        {
            if (m_DuiGouObj[i].transform.parent == btn.transform.parent)
            {
                if (m_DuiGouObj[i].activeSelf == true)
                {
                    m_DuiGouObj[i].SetActive(false);
                }
                else
                {
                    m_DuiGouObj[i].SetActive(true);
                }  
            }
        }
        bool isTrue = true;
        for (int i = 0; i < m_DuiGouObj.Count; ++i)
        {
            if (m_DuiGouObj[i].activeSelf == false)
            {
                isTrue = false;
                break;
            }
        }
        m_DuiGou.SetActive(isTrue);
    }
    /// <summary>
    /// The tier comes from the button name, so "Button2" gives 2. It then marks that button as the
    /// selected tab and rebuilds.
    /// </summary>
    void QualityButtonOnClick(GameObject btn)
    {
        int index = int.Parse(btn.name.Replace("Button", string.Empty));
        m_CurrentIndex = index;
        for (int i = 0; i < m_ItemButton.Count;++i)
        {
            if(index == i)
            {
                UIButton btn_1 = m_ItemButton[index].GetComponent<UIButton>();
                btn_1.isEnabled = false;
            }
            else
            {
                UIButton btn_1 = m_ItemButton[i].GetComponent<UIButton>();
                btn_1.isEnabled = true;
            }
        }
        SelectRefreshUI();
    }
    /// <summary>
    /// Rebuilds for the chosen tier and resets select-all so new cells start checked.
    /// </summary>
    public void SelectRefreshUI()
    {
        m_QuanXuan.SetActive(true);
        m_DuiGou.SetActive(true);
        SortRoleAtlas();
        m_DuiGouObj.Clear();
        m_Grid.InitGrid(m_BagItemData.Count, CreateItem);
    }
    /// <summary>
    /// Refills m_BagItemData with lock cards of quality m_CurrentIndex + 1 in ascending ID order.
    /// It stays empty when key 1 is missing.
    /// </summary>
    void SortRoleAtlas()
    {
        m_BagItemData.Clear();
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(1))
        {
            List<ClientDefine.S_Item> SortItemBag = new List<ClientDefine.S_Item>();
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sItemMap[1].m_itemMapType.Count; ++i)
            {
                ClientDefine.S_Item itemData = ClientDataManager.CurrNewPlayerData.m_sItemMap[1].m_itemMapType[i + 1] as ClientDefine.S_Item;
                if (itemData == null)
                    continue;
                ItemData item = itemData.m_data;
                if (itemData.m_data.m_ClassID == (int)ITEM_CLASS_VALUE.ITEM_CLASS_LOCKCARD)
                {
                    if (item.m_Quality == m_CurrentIndex + 1)
                    {
                        SortItemBag.Add(itemData); 
                    }
                }
            }
            SortByID(SortItemBag);
            for (int i = 0; i < SortItemBag.Count; ++i)
            {
                m_BagItemData.Add(SortItemBag[i]);
            }           
        }
    }
    /// <summary>
    /// Sorts ascending by ID in place with Count backward passes of neighbour swaps. Example: 30,
    /// 10, 20 becomes 10, 30, 20 after the first pass and 10, 20, 30 after the second.
    /// </summary>
    void SortByID(List<ClientDefine.S_Item> item)
    {
        if (item.Count >= 2)
        {
            for (int i = 0; i < item.Count; ++i)
            {
                for (int j = item.Count - 1; j > 0; --j)
                {
                        if (item[j].m_data.m_ID < item[j - 1].m_data.m_ID)
                        {
                            ClientDefine.S_Item temp = item[j];
                            item[j] = item[j - 1];
                            item[j - 1] = temp;
                        }
                    
                }
            }
        }
    }
    /// <summary>
    /// Hides the panel and, when the main city scene exists, the bag.
    /// </summary>
    public void Close(GameObject btn)
    {
        this.gameObject.SetActive(false);
        if (MainCityScene.Active != null)
        {
            MainCityScene.Active.setBagObjActive(false);
        }
    }
    /// <summary>
    /// Flips select-all and sets every cell's mark to match.
    /// </summary>
    void QuanXuanClick(GameObject btn)
    {
        if (m_DuiGou.activeSelf == true)
        {
            m_DuiGou.SetActive(false);
            for (int i = 0; i < m_DuiGouObj.Count; ++i)
            {
                m_DuiGouObj[i].SetActive(false);
            }
        }
        else if (m_DuiGou.activeSelf == false)
        {
            m_DuiGou.SetActive(true);
            for (int i = 0; i < m_DuiGouObj.Count; ++i)
            {
                m_DuiGouObj[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Clears RoleAtlasDecompose's lists first so they hold only this pick, then adds each checked
    /// item's GUID and count in the same order as m_AllItemID. If nothing is picked, it shows a
    /// message and stops.
    /// </summary>
    void AllDecompose(GameObject btn)
    {
        m_AllItemID.Clear();
        RoleAtlasDecompose.Active.m_ItemID.Clear();
        RoleAtlasDecompose.Active.m_ItemNum.Clear();
        if (m_DuiGouObj.Count > 0)
        {
            for(int i =0;i< m_DuiGouObj.Count;++i)
            {
                if (m_DuiGouObj[i].activeSelf == true)
                {
                    m_AllItemID.Add(m_BagItemData[i]);
                    RoleAtlasDecompose.Active.m_ItemID.Add(m_BagItemData[i].m_itemGuid);
                    RoleAtlasDecompose.Active.m_ItemNum.Add(m_BagItemData[i].m_num); 
                }
            }
            if (m_DuiGou.activeSelf == true)
            {
                // Entries past the built cells have no mark, so they are taken when select-all is
                // on.
                for (int i = m_DuiGouObj.Count; i < m_BagItemData.Count; ++i)
                {
                    m_AllItemID.Add(m_BagItemData[i]);
                    RoleAtlasDecompose.Active.m_ItemID.Add(m_BagItemData[i].m_itemGuid);
                    RoleAtlasDecompose.Active.m_ItemNum.Add(m_BagItemData[i].m_num); 
                }
            }  
        }
        else
        {
            TextLabel.Active.getTextLabel("28528");
            return;
        }
        if (m_AllItemID.Count < 1)
        {
            TextLabel.Active.getTextLabel("28528");
            return;
        }
        if (m_AllItemID.Count > 0)
        {
            RoleAtlasDecompose.Active.OpenAllRoleAtlasDecompose(m_AllItemID);
        }
    }
    /// <summary>
    /// Holds one cell's references while CreateItem builds it. The object is not kept afterwards.
    /// </summary>
    [System.Serializable]
    public class UIItem
    {
        public GameObject item;
        public UITexture icon;
        public UISprite quality;
        public UISprite iconBG;
        public ClientDefine.S_Item itemData;
    }

}
