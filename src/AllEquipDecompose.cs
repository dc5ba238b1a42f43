/*
 * Lists the items from the item map entry with key 5 that have one quality tier in a grid, lets
 * the player check items, and passes the checked ones to the EquipDecompose confirmation panel.
 * RefreshUI picks the lowest tier present, and a tier button click goes through SelectRefreshUI.
 * Both filter and sort into m_BagItemData, then rebuild the grid through CreateItem. Each built
 * cell adds its check mark to m_DuiGouObj in step with m_BagItemData, and m_DuiGou is a select-all
 * mark kept in sync with them. AllDecompose gathers the checked items into m_ObjID, which
 * SendAllEquipDecompose later turns into a network message.
 */
using UnityEngine;
using System.Collections.Generic;
using Games.GlobeDefine;
using Games.Item;

public class AllEquipDecompose : MonoBehaviour
{
    public TGScrollView m_scrollView;
    public TGGrid m_Grid;
    /// <summary>
    /// Tier buttons. Each name must be "Button" followed by its zero-based index, because
    /// QualityButtonOnClick parses it.
    /// </summary>
    public List<GameObject> m_EquipButton = new List<GameObject>();
    public GameObject m_Close;
    public GameObject m_QuanXuan;
    /// <summary>
    /// Select-all check mark. RefreshUI and SelectRefreshUI turn it on, so newly built cells start
    /// checked.
    /// </summary>
    public GameObject m_DuiGou;
    public GameObject m_Decompose;

    public UILabel m_TitleLabel;
    public UILabel m_ButtonLabel0;
    public UILabel m_ButtonLabel1;
    public UILabel m_ButtonLabel2;
    public UILabel m_ButtonLabel3;
    public UILabel m_ButtonLabel4;
    public UILabel m_ButtonLabel5;
    public UILabel m_QuanXuanLabel;
    public UILabel m_DecomposeLabel;
    /// <summary>
    /// Items of the current tier after filtering and sorting. This is the grid's data source,
    /// indexed the same way as m_DuiGouObj.
    /// </summary>
    List<ClientDefine.S_Item> m_BagItemData = new List<ClientDefine.S_Item> ();
    /// <summary>
    /// Zero-based tier tab. The items shown have quality m_CurrentIndex + 1.
    /// </summary>
    int m_CurrentIndex = -1;
    /// <summary>
    /// Cell prefab, loaded on the first RefreshUI and reused after that.
    /// </summary>
    GameObject itemPrefab;
    /// <summary>
    /// Check mark of each built cell, in creation order. It is cleared before every grid rebuild so
    /// that index i stays matched to m_BagItemData[i].
    /// </summary>
    List<GameObject> m_DuiGouObj = new List<GameObject>();
    /// <summary>
    /// Items picked by the last AllDecompose and read back by SendAllEquipDecompose, so a send must
    /// follow a pick.
    /// </summary>
    List<ClientDefine.S_Item> m_ObjID = new List<ClientDefine.S_Item>();
    public static AllEquipDecompose _Active = null;

    /// <summary>
    /// Creates the panel on first use when no instance has registered. The result depends on the
    /// new panel's Awake having set _Active before createPanel returns; otherwise null comes back.
    /// </summary>
    public static AllEquipDecompose Active
    {
        get
        {
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/AllEquipDecompose");
            }
            return _Active;
        }
    }

    void Awake()
    {
        // The first instance to wake stays registered, and later ones do not replace it.
        if (_Active == null)
            _Active = this;    
    }

    // Use this for initialization
    void Start()
    {
        // Every tier button gets the same handler, which tells them apart by name.
        for (int i = 0; i < m_EquipButton.Count; ++i )
        {
            UIEventListener.Get(m_EquipButton[i]).onClick = QualityButtonOnClick;
        }

        UIEventListener.Get(m_Close).onClick = Close;
        UIEventListener.Get(m_QuanXuan).onClick = QuanXuanClick;
        UIEventListener.Get(m_Decompose).onClick = AllDecompose;

        // Fills the static labels from the string table by key.
        m_TitleLabel.text = Global.GetErrorString("28018");
        m_ButtonLabel0.text = Global.GetErrorString("28209");
        m_ButtonLabel1.text = Global.GetErrorString("28210");
        m_ButtonLabel2.text = Global.GetErrorString("28211");
        m_ButtonLabel3.text = Global.GetErrorString("28212");
        m_ButtonLabel4.text = Global.GetErrorString("28213");
        m_ButtonLabel5.text = Global.GetErrorString("28723");
        m_QuanXuanLabel.text = Global.GetErrorString("28214");
        m_DecomposeLabel.text = Global.GetErrorString("3000077");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Opens the panel on the lowest tier that has items: m_CurrentIndex starts at 4 and SetIndex
    /// can only lower it. Example: items of quality 2 and 3 give tier index 1, while with no items
    /// the tab stays at 4.
    /// </summary>
    public void RefreshUI()
    {
        this.gameObject.SetActive(true);
        m_DuiGou.SetActive(true);
        // The ?? keeps the prefab from being loaded again on later refreshes.
        itemPrefab = itemPrefab ?? Resources.Load("UI/UIControl/ItemNew") as GameObject;
        m_CurrentIndex = 4;
        SetIndex();
        SortEquip();
        // Clearing before InitGrid keeps m_DuiGouObj aligned with the rebuilt cells.
        m_DuiGouObj.Clear();
        m_Grid.InitGrid(m_BagItemData.Count, CreateItem);
    }
    /// <summary>
    /// Lowers m_CurrentIndex to the smallest quality minus one among the items. It then disables
    /// that tier's button, so it reads as the selected tab, and enables the rest.
    /// </summary>
    void SetIndex()
    {
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
        {
            foreach (var iter in ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType)
            {
                ClientDefine.S_Item itemData = iter.Value as ClientDefine.S_Item;
                if (itemData == null)
                    continue;
                // Quality is 1-based and tabs are 0-based.
                int Index = itemData.m_data.m_Quality - 1;
                if (Index < m_CurrentIndex)
                {
                    m_CurrentIndex = Index;
                }
            }
        }
        for (int i = 0; i < m_EquipButton.Count; ++i)
        {
            if (m_CurrentIndex == i)
            {
                UIButton btn = m_EquipButton[i].GetComponent<UIButton>();
                btn.isEnabled = false;
            }
            else
            {
                UIButton btn = m_EquipButton[i].GetComponent<UIButton>();
                btn.isEnabled = true;
            }
        }
    }
    /// <summary>
    /// Holds one cell's references while CreateItem builds it. The object is not kept after
    /// CreateItem returns.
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
    /// <summary>
    /// Builds one grid cell for m_BagItemData[index]: icon, name coloured by quality, background
    /// and frame sprites, count, and a check mark that starts in the same state as the select-all
    /// mark. Stars are shown only for equipment. A null entry returns null, and then no check mark
    /// is added.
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
        it.icon = it.item.transform.FindChild("Item/Icon").GetComponent<UITexture>();
        ABLoader.setItemIcon (it.item.transform.FindChild("Item/Icon").GetComponent<UITexture>(), data.m_Icon);
        it.item.transform.FindChild("Item/ItemNameLabel").GetComponent<UILabel>().text = Global.GetString(data.m_Name);
        it.item.transform.FindChild("Item/ItemNameLabel").GetComponent<UILabel>().color = Global.colorOfQuality(data.m_Quality);
        it.item.transform.FindChild("Item/IconBG").GetComponent<UISprite>().spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);
        it.item.transform.FindChild("Item/Frame").GetComponent<UISprite>().spriteName = MailCell.frameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);
        it.item.transform.FindChild("Item/Num").GetComponent<UILabel>().text = Global.GetErrorString("3000052") + itemData.m_num.ToString();
        // Clicking the icon toggles this cell's check mark through OnClickItem.
        UIEventListener.Get(it.icon.gameObject).onClick = OnClickItem;
        if (m_DuiGou.activeSelf == true)
        {
            it.item.transform.FindChild("Item/DuiGou").GetComponent<UISprite>().gameObject.SetActive(true);
        }
        else
        {
            it.item.transform.FindChild("Item/DuiGou").GetComponent<UISprite>().gameObject.SetActive(false);
        }
        // The prefab's use button is hidden in this panel.
        it.item.transform.FindChild("Item/UseBtn").gameObject.SetActive(false);
        ItemBagStart itemBagStart1 = it.item.GetComponent<ItemBagStart>();
        if (data.m_Type == (int)ITEM_TYPE.ITEM_TYPE_EQUIPMENT)
        {
            CheckStartNum(itemBagStart1, itemData.m_equip);
        }
        else
        {
            itemBagStart1.AllStart.SetActive(false);
        }
        // Appended in creation order. AllDecompose pairs this mark with m_BagItemData by position,
        // so cells need to be created from index 0 upward.
        m_DuiGouObj.Add(it.item.transform.FindChild("Item/DuiGou").GetComponent<UISprite>().gameObject);

        return it.item.transform;
    }

    /// <summary>
    /// Hides the panel and, when the main city scene exists, the bag too.
    /// </summary>
    void Close(GameObject btn)
    {
        this.gameObject.SetActive(false);
        if (MainCityScene.Active != null)
        {
            MainCityScene.Active.setBagObjActive(false);
        }
    }

    /// <summary>
    /// Reads the tier from the button name, so "Button3" gives 3; int.Parse throws if anything else
    /// remains. It disables the chosen button, enables the others, and rebuilds the list.
    /// </summary>
    void QualityButtonOnClick(GameObject btn)
    {
        int index = int.Parse(btn.name.Replace("Button", string.Empty));
        m_CurrentIndex = index;
        for (int i = 0; i < m_EquipButton.Count; ++i)
        {
            if (index == i)
            {
                UIButton btn_1 = m_EquipButton[index].GetComponent<UIButton>();
                btn_1.isEnabled = false;
            }
            else
            {
                UIButton btn_1 = m_EquipButton[i].GetComponent<UIButton>();
                btn_1.isEnabled = true;
            }
        }
        SelectRefreshUI();
    }

    /// <summary>
    /// Rebuilds the grid for m_CurrentIndex without recomputing it, and resets the select-all mark
    /// so new cells start checked.
    /// </summary>
    public void SelectRefreshUI()
    {
        m_QuanXuan.SetActive(true);
        m_DuiGou.SetActive(true);
        SortEquip();
        m_DuiGouObj.Clear();
        m_Grid.InitGrid(m_BagItemData.Count, CreateItem);
    }

    /// <summary>
    /// Refills m_BagItemData with the items whose quality equals m_CurrentIndex + 1, in
    /// SortByFightValue order. It stays empty when key 5 is missing.
    /// </summary>
    void SortEquip()
    {
        m_BagItemData.Clear();
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(5))
        {
            List<ClientDefine.S_Item> SortItemBag = new List<ClientDefine.S_Item>();
            foreach (var iter in ClientDataManager.CurrNewPlayerData.m_sItemMap[5].m_itemMapType)
            {
                ClientDefine.S_Item itemData = iter.Value as ClientDefine.S_Item;
                if (itemData == null)
                    continue;
                ItemData item = itemData.m_data;
                if (item.m_Quality == m_CurrentIndex + 1)
                {
                    SortItemBag.Add(itemData);
                }
            }
            SortByFightValue(SortItemBag);
            for (int i = 0; i < SortItemBag.Count; ++i)
            {
                m_BagItemData.Add(SortItemBag[i]);
            }
        }
    }

    /// <summary>
    /// Orders the list in place by fight value in buckets of ten, highest first, then by ID within
    /// a bucket.
    /// </summary>
    void SortByFightValue(List<ClientDefine.S_Item> item)
    {
        if (item.Count >= 2)
        {
            //先按战力进行排序；
            for (int i = 0; i < item.Count; ++i)
            {
                // Bubble sort on the truncated fight value divided by 10; the strict < leaves
                // equal buckets in their order. Example: 45, 121, 128 become buckets 4, 12, 12 and
                // end as 121, 128, 45.
                for (int j = 0; j < item.Count - 1 - i; ++j)
                {
                    if ((int)(UIGlobal.CountEquipFightValue(item[j]) / 10f) < (int)(UIGlobal.CountEquipFightValue(item[j + 1]) / 10f))
                    {
                        ClientDefine.S_Item temp = item[j];
                        item[j] = item[j + 1];
                        item[j + 1] = temp;
                    }
                }
            }

            // Backward passes swap neighbours in the same bucket when the later one has the
            // smaller ID, so IDs end ascending within a bucket. Count passes are enough to carry
            // any entry to its place.
            for (int i = 0; i < item.Count; ++i)
            {
                for (int j = item.Count - 1; j > 0; --j)
                {
                    if ((int)(UIGlobal.CountEquipFightValue(item[j]) / 10f) == (int)(UIGlobal.CountEquipFightValue(item[j - 1]) / 10f))
                    {
                        if (item[j].m_data.m_ID < item[j - 1].m_data.m_ID)
                        {
                            ClientDefine.S_Item temp= item[j];
                            item[j] = item[j - 1];
                            item[j - 1] = temp;
                        }
                    } 
                }
            }
        }
    }

    /// <summary>
    /// Toggles the check mark that shares a parent with the clicked icon. The select-all mark is
    /// then on only when every cell's mark is on, and off if any is off.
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
    /// Flips the select-all mark and sets every cell's mark to the new state.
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
    /// Collects the checked items into m_ObjID and opens the confirmation panel with them. With no
    /// cells, or nothing checked, it shows a message and stops.
    /// </summary>
    void AllDecompose(GameObject m_Object)
    {
        m_ObjID.Clear();
        if (m_DuiGouObj.Count > 0)
        {
            for (int i = 0; i < m_DuiGouObj.Count; ++i)
            {
                if (m_DuiGouObj[i].activeSelf == true)
                {
                    // Mark i matches m_BagItemData[i] through creation order.
                    m_ObjID.Add(m_BagItemData[i]);    
                }
            }
            // Entries past the built cells have no mark of their own, so they are taken too when
            // select-all is on.
            if (m_DuiGou.activeSelf==true)
            {
                for (int i = m_DuiGouObj.Count; i < m_BagItemData.Count; ++i )
                {
                    m_ObjID.Add(m_BagItemData[i]); 
                }
            }
        }
        else
        {
            TextLabel.Active.getTextLabel("278619");
            return;
        }

        if (m_ObjID.Count < 1)
        {
            TextLabel.Active.getTextLabel("278619");
            return;
        }

        if (m_ObjID.Count > 0)
        {
            EquipDecompose.Active.OpenAllEquipDecompose(m_ObjID);
        }
    }

    /// <summary>
    /// Sends the count and then the GUIDs of the items in m_ObjID, which holds what the last
    /// AllDecompose picked.
    /// </summary>
    public void SendAllEquipDecompose()
    {
        CXMjlmAllEquipDecompose nwMsg = new CXMjlmAllEquipDecompose();
        nwMsg.m_num = m_ObjID.Count;
        nwMsg.m_ObjID.Clear();
        for (int i = 0; i < m_ObjID.Count; ++i)
        {
            nwMsg.m_ObjID.Add(m_ObjID[i].m_itemGuid);
        }
        nwMsg.SetHeaderData();
        ClientDataManager.SendGamePacket(nwMsg);
    }
    /// <summary>
    /// Counts the three enchant levels above zero and picks a star layout. One star uses Start0
    /// with its first sprite, and two use Start1 in level order. Three use Start0 with all sprites:
    /// level 1 goes to sprite 2, level 2 to sprite 0 and level 3 to sprite 1. Zero hides all stars.
    /// </summary>
    void CheckStartNum(ItemBagStart itemBagStart,ClientDefine.S_Equip equipData)
    {
        itemBagStart.AllStart.SetActive(true);
        int m_Num = 0;
        if (equipData.m_nEnchantLevel1 > 0)
        {
            ++m_Num;
        }
        if (equipData.m_nEnchantLevel2 > 0)
        {
            ++m_Num;
        }
        if (equipData.m_nEnchantLevel3 > 0)
        {
            ++m_Num;
        }

        switch(m_Num)
        {
            case 0:
                itemBagStart.AllStart.SetActive(false);
                break;
            case 1:
                itemBagStart.Start0.SetActive(true);
                itemBagStart.m_StartSprite[0].SetActive(true);
                itemBagStart.m_StartSprite[1].SetActive(false);
                itemBagStart.m_StartSprite[2].SetActive(false);
                itemBagStart.Start1.SetActive(false);
                // Only one level is above zero here, so exactly one of these three sets the
                // sprite.
                if (equipData.m_nEnchantLevel1 > 0)
                {
                    itemBagStart.m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
                }
                if (equipData.m_nEnchantLevel2 > 0)
                {
                    itemBagStart.m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2);
                }
                if (equipData.m_nEnchantLevel3 > 0)
                {
                    itemBagStart.m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3);
                }
                break;
            case 2:
                itemBagStart.Start0.SetActive(false);
                itemBagStart.Start1.SetActive(true);
                // Num moves to the next Start1 slot after each one is filled, so the two set
                // levels land in slots 0 and 1.
                int Num = 0;
                if (equipData.m_nEnchantLevel1 > 0)
                {
                    itemBagStart.m_StartSprite1[Num].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
                    ++Num;
                }
                if (equipData.m_nEnchantLevel2 > 0)
                {
                    itemBagStart.m_StartSprite1[Num].GetComponent<UISprite>().spriteName =  UIGlobal.StarLevel(equipData.m_nEnchantLevel2);
                    ++Num;
                }
                if (equipData.m_nEnchantLevel3 > 0)
                {
                    itemBagStart.m_StartSprite1[Num].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3);
                }
                break;
            case 3:
                itemBagStart.Start0.SetActive(true);
                for (int i = 0; i < itemBagStart.m_StartSprite.Count; ++i )
                {
                    itemBagStart.m_StartSprite[i].SetActive(true);
                }
                
                itemBagStart.Start1.SetActive(false);
                if (equipData.m_nEnchantLevel1 > 0)
                {
                    itemBagStart.m_StartSprite[2].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
                }
                if (equipData.m_nEnchantLevel2 > 0)
                {
                    itemBagStart.m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2);
                }
                if (equipData.m_nEnchantLevel3 > 0)
                {
                    itemBagStart.m_StartSprite[1].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3);
                }
                break;
        }
    }
}
