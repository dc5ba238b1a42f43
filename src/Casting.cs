/*
 * Builds a panel for casting orange-quality equipment (quality DEF_COLOR_ORANGE). It collects such
 * items from the equipment bag and from every role's worn slots, sorts them, and shows one grid
 * cell per item. Clicking cells drives a two-step selection held in m_CurrentType: the first pick
 * sets the item to be cast and fills the product preview, material costs and attribute comparison
 * from the formula table. The second pick sets a material item with the same table ID. The reduce
 * buttons and cell masks undo these picks. SendCasting checks both picks before EquipCasting finds
 * the wearing roles and sends the request packet.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One panel instance is reachable through the static Instance. Every selection field below is
/// shared by the click handlers, so they must stay consistent with what the slots and cell masks
/// show.
/// </summary>
public class Casting : BasePanel
{
    /// <summary>
    /// Selection progress. None means nothing is picked. Casting means the target is picked and the
    /// next click picks the material. Consume means both are picked, and that case in ClickOneEquip
    /// does nothing.
    /// </summary>
    enum SelectType
    {
        None = 0,
        Casting,    // 装备A
        Consume,    // 装备B
    }

    /// <summary>
    /// Inclusive range of worn-equipment positions. It is scanned in EquipCasting, GetOrangeEquip
    /// and FindRoleFromEquip, and checked against m_pos in ClickOneEquip.
    /// </summary>
    private const int DEF_EQUIP_POS_MIN = 301;
    private const int DEF_EQUIP_POS_MAX = 306;
    /// <summary>
    /// Key in m_sItemMap of the bag scanned for orange items.
    /// </summary>
    private const int DEF_BAG_TYPE_BAG_EQUIP = 5;
    /// <summary>
    /// Quality value that admits an item to the list and to the target slot.
    /// </summary>
    private const int DEF_COLOR_ORANGE = 5;
    /// <summary>
    /// Only items whose m_data.m_Type equals this get enchant stars drawn in CreateCell.
    /// </summary>
    private const int DEF_ITEM_TYPE_TYPE_EQUIP = 5;
    /// <summary>
    /// Enchant levels above this are clamped to it when the enchant table row is looked up for
    /// fight values.
    /// </summary>
    private const int DEF_MAX_ENCHANTLEVEL = 10;

    /// <summary>
    /// Position in this list is the grid cell index used by CreateCell. ClickOneEquip and
    /// ClickMengBan use a cell's position in m_EquipObj as the index into this list, so the two
    /// lists must stay aligned.
    /// </summary>
    private List<ClientDefine.S_Item> m_OrangeEquip = new List<ClientDefine.S_Item>();  //橙色装备

    /// <summary>
    /// Set in Awake. CreateCell and ClickOneEquip call RefreshEquipFightValue through it rather
    /// than through this.
    /// </summary>
    public static Casting Instance; 
    public TGScrollView m_ScrollView;
    public TGGrid m_Grid;
    /// <summary>
    /// Loaded once from Resources in RefreshEquipList and reused on later refreshes.
    /// </summary>
    GameObject m_Prefab;

    public GameObject m_CastingEquip;
    public UISprite m_BackColor;
    public UITexture m_Icon;
    public UISprite m_Frame;
    public UILabel m_EquipName;
    public UILabel m_FightValue;
    public UILabel m_Lvl;
    public UILabel m_WearType;

    public GameObject m_CastingReduce;

    public GameObject m_ItemObj1;

    public GameObject m_Consume0;
    public UISprite m_BackColor0;
    public UITexture m_Icon0;
    public UISprite m_Frame0;
    public UILabel m_EquipName0;
    public UILabel m_FightValue0;
    public UILabel m_Lvl0;
    public UILabel m_WearType0;

    public GameObject m_Consumereduce0;

    public GameObject m_GetEquipObj;
    public UISprite m_GetBack;
    public UITexture m_GetIcon;
    public UISprite m_GetFrame;
    public UILabel m_GetEquipName;
    public UILabel m_GetFightValue;
    public UILabel m_GetLvl;
    public UILabel m_GetWearType;
    /// <summary>
    /// Item data of the formula's product, set by SetGetEquip. SendCasting sends nothing while it
    /// is null.
    /// </summary>
    [HideInInspector]
    public ItemData m_GetItemData;

    public GameObject m_CastingStart1;
    public GameObject m_CastingStart2;
    public GameObject m_ConsumeStart0;
    public GameObject m_ConsumeStart1;
    public GameObject m_Get0;
    public GameObject m_Get1;

    /// <summary>
    /// Item chosen to be cast, or null when nothing is chosen. It is compared by reference in
    /// EquipCasting, ClickMengBan and FindRoleFromEquip.
    /// </summary>
    ClientDefine.S_Item m_CastingItem;
    /// <summary>
    /// Item chosen as material. It can only be set after m_CastingItem and must share its
    /// m_data.m_ID.
    /// </summary>
    ClientDefine.S_Item m_StuffEquipItem;   //材料装备信息.
    /// <summary>
    /// Grid cells of the two picks, kept so the undo handlers can hide their masks.
    /// </summary>
    GameObject m_CastingObj;
    GameObject m_ConsumeObj;

    public GameObject m_CastingReduce0;
    public GameObject m_Consumereduce;

    public GameObject m_CostMaterialObj;    //消耗材料隐藏显示总物体
    public GameObject m_BaseAttr;       //基础属性隐藏显示总物体

    /// <summary>
    /// Current selection step. It decides what the next cell click does in ClickOneEquip.
    /// </summary>
    private SelectType m_CurrentType;
    /// <summary>
    /// m_data.m_ID of the chosen target. The second pick is rejected unless its ID matches.
    /// </summary>
    private int m_CastingTabid; //被炼化的装备表ID
    private ulong m_itemGuid; //装备UIDID

    public Material m_CastingMaterialNormal;
    public Material m_CastingMaterialGray;
    public UITexture m_GetBg;

    /// <summary>
    /// Guid of the last clicked item. SelectEffect compares it with cell names, which CreateCell
    /// sets to guid strings.
    /// </summary>
    private ulong m_CurrentItemGuid;
    /// <summary>
    /// The four arrays form three material slots indexed 0 to 2 in CostMaterialI. Each icon's
    /// parent object gets the material table ID as its name, and Hover reads it back.
    /// </summary>
    public UITexture[] m_NeedItemIcon;  //消耗材料
    public UISprite[] m_NeedItemBg;
    public UISprite[] m_NeedItemFram;
    public UILabel[] m_NeedItemNum;

    /// <summary>
    /// Index 0 is the base attribute row and index 1 the extra attribute row. The Next arrays hold
    /// the same rows for the produced item.
    /// </summary>
    public UILabel[] m_BaseAttrName;    //基础属性展示
    public UILabel[] m_BaseAttrValue;
    public UILabel[] m_NextBaseAttrName;    //基础属性提高后的展示
    public UILabel[] m_NextBaseAttrValue;
    public UIGrid m_NextBaseAttrGrid;

    public GameObject m_CastingBtn;

    public GameObject m_GuiZe;
    public GameObject GuiZeObj;
    public GameObject m_CloseGuiZe;

    public UILabel m_Title;
    public UILabel m_chooseLabel;
    public UILabel m_CastingLabel;
    public UILabel m_CastingFigLabel;
    public UILabel m_ConsumeLabel;
    public UILabel m_ConsumeFigLabel;
    public UILabel m_GetLabel;
    public UILabel m_GetFigLabel;
    public UILabel m_BaseAttrLabel;
    public UILabel m_CostMaterialLabel;
    public UILabel m_Button0;
    public UILabel m_Button1;
    public UILabel m_Guize;
    public UILabel m_RuleLabel;
    public UILabel m_Label1;
    public UILabel m_Label2;

    public UILabel m_EnchantLabel;
    public UILabel m_EnchantValue;

    /// <summary>
    /// Paired start objects and sprite lists passed to UIGlobal.SetEquipEnchantStart for the
    /// target, material and product slots.
    /// </summary>
    public List<UISprite> m_CastingSprite1 = new List<UISprite>();
    public List<UISprite> m_CastingSprite2 = new List<UISprite>();
    public List<UISprite> m_ConsumeSprite0 = new List<UISprite>();
    public List<UISprite> m_ConsumeSprite1 = new List<UISprite>();
    public List<UISprite> m_GetSprite0 = new List<UISprite>();
    public List<UISprite> m_GetSprite1 = new List<UISprite>();

    /// <summary>
    /// Cells created by CreateCell during the current refresh, in creation order.
    /// </summary>
    List<GameObject> m_EquipObj = new List<GameObject>();

    private void Awake()
    {
        // Only the first panel to wake becomes Instance; later ones leave it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        UIEventListener.Get(m_CastingReduce0).onClick = CastingReduce;
        UIEventListener.Get(m_Consumereduce).onClick = ConsumeReduce;
        UIEventListener.Get(m_CastingBtn).onClick = SendCasting;
        UIEventListener.Get(m_GuiZe).onClick = ShowGuiZe;
        UIEventListener.Get(m_CloseGuiZe).onClick = CloseGuiZe;

        // Builds the list before the labels are filled, so the grid exists from the first frame of
        // Start.
        RefreshEquipList();

        // Press listeners go on the parent of each material icon because that parent carries the
        // material ID as its name.
        for (int i = 0; i < m_NeedItemIcon.Length; i++)
        {
            UIEventListener buyitem = UIEventListener.Get(m_NeedItemIcon[i].transform.parent.gameObject);
            buyitem.onPress += Hover;
        }

        // Static texts are fetched by string ID once in Start.
        m_Title.text = Global.GetErrorString("28702");
        m_chooseLabel.text = Global.GetErrorString("28706");
        m_CastingLabel.text = Global.GetErrorString("28703");
        m_CastingFigLabel.text = Global.GetErrorString("28536");
        m_ConsumeLabel.text = Global.GetErrorString("28704");
        m_ConsumeFigLabel.text = Global.GetErrorString("28536");
        m_GetLabel.text = Global.GetErrorString("28705");
        m_GetFigLabel.text = Global.GetErrorString("28536");
        m_BaseAttrLabel.text = Global.GetErrorString("28565");
        m_CostMaterialLabel.text = Global.GetErrorString("28707");
        m_Button0.text = Global.GetErrorString("28308");
        m_Button1.text = Global.GetErrorString("28708");
        m_Guize.text = Global.GetErrorString("28709");
        m_RuleLabel.text = Global.GetErrorString("28710");
        m_Label1.text = Global.GetErrorString("28711");
        m_Label2.text = Global.GetErrorString("28712");
        m_EnchantLabel.text = Global.GetErrorString("28724");
        m_EnchantValue.text = "+1";
    }

	public void InitData()
    {
        // Clears the selection state only. Slots, masks and previews keep whatever they currently
        // show.
        m_CurrentType = SelectType.None;
        m_CastingItem = null;
        m_StuffEquipItem = null;
    }

    /// <summary>
    /// 显示装备炼化界面. 
    /// </summary>
    public void ShowCasting()
    {
        // Empties the three slots and rebuilds the cell list from current player data. The
        // selection fields are left as they are; InitData clears them.
        RefreshCastingUI();

        RefreshConsumeUI();

        RefreshGetUI();

        RefreshEquipList();
    }

    /// <summary>
    /// 取消 状态栏中 被炼化的装备.
    /// </summary>
    /// <param name="obj"></param>
    void CastingReduce(GameObject obj)
    {
        // Dropping the target also drops the material, because the material's validity depends on
        // the target's table ID.
        m_CastingItem = null;
        m_StuffEquipItem = null;   //材料装备信息.
        m_CurrentType = SelectType.None;
        // Only the target cell's background is reset to the plain sprite here. SetEquipChooseType
        // below hides the masks of all cells, including the material cell.
        CastingCell ca = null;
        if (m_CastingObj != null)
        {
            ca = m_CastingObj.GetComponent<CastingCell>();
        }
        if (ca != null)
        {
            ca.m_Mengban.SetActive(false);
            ca.m_Selectbg.spriteName = "Item_bg";
        }
        m_ItemObj1.SetActive(true);

        // With both picks cleared, every slot returns to its placeholder state.
        RefreshCastingUI();

        RefreshConsumeUI();

        RefreshGetUI();

        SetEquipChooseType();

        // m_CastingItem is now null, so this hides the cost and attribute panels.
        SetCostMaterial();

        SetGetBgMaterial();
    }

    /// <summary>
    /// 生成物品背景颜色
    /// </summary>
    void SetGetBgMaterial()
    {
        // The product background stays gray until a material is chosen, even when a target is set.
        if (m_StuffEquipItem == null)
        {
            m_GetBg.material = m_CastingMaterialGray;
        }
        else
        {
            m_GetBg.material = m_CastingMaterialNormal;
        }
    }

    /// <summary>
    /// Hides the mask of every current cell, which leaves all items clickable again.
    /// </summary>
    void SetEquipChooseType()
    {
        for (int i = 0; i < m_EquipObj.Count; i++)
        {
            CastingCell ca = m_EquipObj[i].GetComponent<CastingCell>();
            if (ca != null)
            {
                ca.m_Mengban.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 取消 状态栏中 被消耗的装备.
    /// </summary>
    /// <param name="obj"></param>
    void ConsumeReduce(GameObject obj)
    {
        // Steps back to waiting for a material, keeping the target, its preview and its costs.
        m_CurrentType = SelectType.Casting;
        m_StuffEquipItem = null;   //材料装备信息.
        CastingCell ca = null;
        if (m_ConsumeObj != null)
        {
            ca = m_ConsumeObj.GetComponent<CastingCell>();
        }
        if (ca != null)
        {
            ca.m_Mengban.SetActive(false);
        }
        RefreshConsumeUI();
        SetGetBgMaterial();
    }

    /// <summary>
    /// 发送装备炼化协议.
    /// </summary>
    /// <param name="obj"></param>
    void SendCasting(GameObject obj)
    {
        // Checks run in order: target, then material, then product data. Each of the first two
        // shows its own message; the third returns silently.
        if (m_CastingItem == null)
        {
            TextLabel.Active.getTextLabel("28713");
            return;
        }
        if(m_StuffEquipItem == null)
        {
            TextLabel.Active.getTextLabel("28714");
            return;
        }
        if(m_GetItemData == null)
        {
            return;
        }
        EquipCasting();
    }

    void ShowGuiZe(GameObject m_Obj)
    {
        GuiZeObj.SetActive(true);
    }
    void CloseGuiZe(GameObject obj)
    {
        GuiZeObj.SetActive(false);
    }

    /// <summary>
    /// Public, and it dereferences both picks without checking them, so callers must ensure
    /// m_CastingItem and m_StuffEquipItem are non-null, as SendCasting does.
    /// </summary>
    public void EquipCasting()
    {
        List<ClientDefine.S_Role> player = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        uint m_castObjID = 0;
        uint m_castStuffObjID = 0;
        // Finds which role wears each picked item by scanning positions 301 to 306 of every role.
        // An item not worn by any role leaves its object ID at 0.
        for (int i = 0; i < player.Count; i++)
        {
            ClientDefine.S_Role m_rolelist = player[i];
            if (m_rolelist == null)
                continue;
            for (int j = DEF_EQUIP_POS_MIN; j <= DEF_EQUIP_POS_MAX; j++)
            {
                if (m_rolelist.m_ItemMap.ContainsKey(j))
                {
                    ClientDefine.S_Item m_equipitem = m_rolelist.m_ItemMap[j];
                    // Reference comparison with else-if, so one slot item can match only the
                    // target or the material, not both.
                    if (m_equipitem == m_CastingItem)
                    {
                        m_castObjID = (uint)m_rolelist.m_objID;
                    }
                    else if (m_equipitem == m_StuffEquipItem)
                    {
                        m_castStuffObjID = (uint)m_rolelist.m_objID;
                    }

                }
            }
        }
        Debug.Log("m_CastObjID" + (int)m_castObjID);
        Debug.Log("m_CastStuffObjID" + (int)m_castStuffObjID);
        // The request carries both item guids plus the object IDs of the roles wearing them, or 0
        // for bag items.
        CXMjlmArtifactCasting req = new CXMjlmArtifactCasting();
        req.m_CastEquipID = m_CastingItem.m_itemGuid;
        req.m_CastObjID = (int)m_castObjID;
        req.m_StuffEquipID = m_StuffEquipItem.m_itemGuid;
        req.m_CastStuffObjID = (int)m_castStuffObjID;
        req.SetHeaderData();
        ClientDataManager.SendGamePacket(req);
    }

    /// <summary>
    /// 刷新炼化装备图标.
    /// </summary>
    void RefreshCastingUI()
    {
        // Hides the filled target slot and shows its placeholder label.
        m_CastingEquip.SetActive(false);
        m_Label1.gameObject.SetActive(true);
    }

    /// <summary>
    /// 刷新被消耗装备图标.
    /// </summary>
    void RefreshConsumeUI()
    {
        // Hides the filled material slot and shows its placeholder label.
        m_Consume0.SetActive(false);
        m_Label2.gameObject.SetActive(true);
    }

    /// <summary>
    /// 刷新可得到装备图标.
    /// </summary>
    void RefreshGetUI()
    {
        // Hides the product preview. It is shown again only by SetGetEquip.
        m_GetEquipObj.SetActive(false);
    }

    /// <summary>
    /// 刷新橙色装备列表.
    /// </summary>
    void RefreshEquipList()
    {
        // Loads the cell prefab on first use only.
        m_Prefab = m_Prefab ?? (GameObject)Resources.Load("UI/Enchant/CastingCell");
        GetOrangeEquip();
        // Cleared before InitGrid because CreateCell appends to m_EquipObj. This keeps positions
        // aligned with m_OrangeEquip indexes.
        m_EquipObj.Clear();
        m_Grid.InitGrid(m_OrangeEquip.Count, CreateCell);
        // No target is shown after a rebuild, so the cost and attribute panels start hidden.
        m_CostMaterialObj.SetActive(false);
        m_BaseAttr.SetActive(false);
    }

    /// <summary>
    /// Grid callback for one cell. It returns null for an index past the list or a null entry, so
    /// no cell object is made for it.
    /// </summary>
    Transform CreateCell(int index)
    {
        if (index >= m_OrangeEquip.Count)
        {
            return null;
        }
        if (m_OrangeEquip[index] == null)
        {
            return null;
        }
        GameObject goMove = Instantiate(m_Prefab) as GameObject;
        CastingCell cs = goMove.GetComponent<CastingCell>();
        cs.m_BackColor.spriteName = UIGlobal.BGNameFromQuality(m_OrangeEquip[index].m_data.m_Quality);
        ABLoader.setItemIcon(cs.m_Icon, m_OrangeEquip[index].m_data.m_Icon);
        cs.m_Frame.spriteName = UIGlobal.FrameNameFromQuality(m_OrangeEquip[index].m_data.m_Quality, m_OrangeEquip[index].m_data.m_ClassValue1, m_OrangeEquip[index].m_data.m_Type);
        cs.m_IconName.text = Global.GetString(m_OrangeEquip[index].m_data.m_Name);
        cs.m_IconName.color = Global.colorOfQuality(m_OrangeEquip[index].m_data.m_Quality);
        // Shows a label, a colon, then the locally computed fight value, which is already divided
        // by 10.
        cs.m_FightValue.text = Global.GetErrorString("28117") + ":" + Instance.RefreshEquipFightValue(m_OrangeEquip[index]);

        // The advanced marker appears when the summed stack counts of list items sharing this
        // table ID reach 2. For example, two separate items with m_num 1 give 2, while a single
        // item gives 1.
        if (GetEquipNum(m_OrangeEquip, m_OrangeEquip[index].m_tableID) >= 2)
        {
            cs.m_advanced.SetActive(true);
        }
        else
        {
            cs.m_advanced.SetActive(false);
        }

        // Clicking the cell selects it. Clicking its mask, shown once it is picked, undoes the
        // pick through ClickMengBan.
        UIEventListener.Get(goMove).onClick = ClickOneEquip;
        UIEventListener.Get(cs.m_Mengban).onClick = ClickMengBan;
        cs.m_Mengban.SetActive(false);
        // The cell name is the item guid in decimal. SelectEffect parses it back with ulong.Parse.
        goMove.name = m_OrangeEquip[index].m_itemGuid.ToString();
        ItemBagStart starCs1 = cs.m_Start.GetComponent<ItemBagStart>();
        if (m_OrangeEquip[index].m_data.m_Type == DEF_ITEM_TYPE_TYPE_EQUIP)
        {
            CheckStartNum(starCs1, m_OrangeEquip[index].m_equip);
        }
        else
        {
            starCs1.AllStart.SetActive(false);
        }
        m_EquipObj.Add(goMove);
        return goMove.transform;
    }

    /// <summary>
    /// Sums m_num, not the number of entries. For example, entries with m_num 1 and 3 and the same
    /// table ID give 4. It returns 0 for an empty list or no match.
    /// </summary>
    static int GetEquipNum(List<ClientDefine.S_Item> m_EquipList, int m_Tabelid)
    {
        int m_EquipNum = 0;
        for (int i = 0; i < m_EquipList.Count; i++)
        {
            if (m_EquipList[i].m_tableID == m_Tabelid)
            {
                m_EquipNum += m_EquipList[i].m_num;
            }
        }
        return m_EquipNum;
    }

    /// <summary>
    /// 决定五星图标显示颜色.
    /// </summary>
    void CheckStartNum(ItemBagStart itemBagStart, ClientDefine.S_Equip equipData)
    {
        // Counts how many of the three enchant levels are above zero and picks a star layout by
        // that count. A count of 0 hides the whole star group.
        itemBagStart.AllStart.SetActive(true);
        int starNum = 0;
        if (equipData.m_nEnchantLevel1 > 0)
        {
            starNum++;
        }
        if (equipData.m_nEnchantLevel2 > 0)
        {
            starNum++;
        }
        if (equipData.m_nEnchantLevel3 > 0)
        {
            starNum++;
        }
        switch (starNum)
        {
            case 0:
                itemBagStart.AllStart.SetActive(false);
                break;
            case 1:
                // One star: only the first sprite of the Start0 group is shown. Exactly one level
                // is nonzero, so exactly one of the three checks below sets its sprite.
                itemBagStart.Start0.SetActive(true);
                itemBagStart.m_StartSprite[0].SetActive(true);
                itemBagStart.m_StartSprite[1].SetActive(false);
                itemBagStart.m_StartSprite[2].SetActive(false);
                itemBagStart.Start1.SetActive(false);
                
                if(equipData.m_nEnchantLevel1 > 0)
                {
                    itemBagStart.m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
                }
                if(equipData.m_nEnchantLevel2 > 0)
                {
                    itemBagStart.m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2);
                }
                if(equipData.m_nEnchantLevel3 > 0)
                {
                    itemBagStart.m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3);
                }

                break;
            case 2:
                // Two stars use the Start1 group. Nonzero levels fill m_StartSprite1 in slot order
                // through m. For example, levels (3, 0, 5) put level 3 in index 0 and level 5 in
                // index 1.
                itemBagStart.Start0.SetActive(false);
                itemBagStart.Start1.SetActive(true);

                int m = 0;

                if(equipData.m_nEnchantLevel1 > 0)
                {
                    itemBagStart.m_StartSprite1[m].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
                    ++m;
                }
                if(equipData.m_nEnchantLevel2 > 0)
                {
                    itemBagStart.m_StartSprite1[m].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2);
                    ++m;
                }
                if(equipData.m_nEnchantLevel3 > 0)
                {
                    itemBagStart.m_StartSprite1[m].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3);
                }

                break;
            case 3:
                // Three stars show every Start0 sprite. Level 1 goes to sprite index 2, level 2 to
                // index 0 and level 3 to index 1.
                itemBagStart.Start0.SetActive(true);
                for (int i = 0; i < itemBagStart.m_StartSprite.Count; i++)
                {
                    itemBagStart.m_StartSprite[i].SetActive(true);
                }
                itemBagStart.Start1.SetActive(false);

                if(equipData.m_nEnchantLevel1 > 0)
                {
                    itemBagStart.m_StartSprite[2].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel1);
                }
                if(equipData.m_nEnchantLevel2 > 0)
                {
                    itemBagStart.m_StartSprite[0].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel2);
                }
                if(equipData.m_nEnchantLevel3 > 0)
                {
                    itemBagStart.m_StartSprite[1].GetComponent<UISprite>().spriteName = UIGlobal.StarLevel(equipData.m_nEnchantLevel3);
                }

                break;
        }
    }

    void GetOrangeEquip()
    {
        // Collects candidates into a scratch list: first bag items of the orange quality, then
        // orange items in each role's positions 301 to 306.
        m_OrangeEquip.Clear();
        List<ClientDefine.S_Item> m_Item = new List<ClientDefine.S_Item>();
        if (ClientDataManager.CurrNewPlayerData.m_sItemMap.ContainsKey(DEF_BAG_TYPE_BAG_EQUIP))
        {
            foreach (KeyValuePair<int, ClientDefine.S_Item> ss in ClientDataManager.CurrNewPlayerData.m_sItemMap[DEF_BAG_TYPE_BAG_EQUIP].m_itemMapType)
            {
                ClientDefine.S_Item m_newitem = ss.Value;
                if (m_newitem == null)
                    continue;
                if (m_newitem.m_data.m_Quality == DEF_COLOR_ORANGE)
                {
                    m_Item.Add(m_newitem);
                }
            }
        }

        List<ClientDefine.S_Role> player = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        for (int i = 0; i < player.Count; i++)
        {
            ClientDefine.S_Role m_rolelist = player[i];
            if (m_rolelist == null)
                continue;
            for (int j = DEF_EQUIP_POS_MIN; j <= DEF_EQUIP_POS_MAX; j++)
            {
                if (m_rolelist.m_ItemMap.ContainsKey(j))
                {
                    ClientDefine.S_Item m_equipitem = m_rolelist.m_ItemMap[j];
                    if (m_equipitem == null)
                        continue;
                    if(m_equipitem.m_data.m_Quality == DEF_COLOR_ORANGE)
                    {
                        m_Item.Add(m_equipitem);
                    }
                    
                }
            }
        }
        // Copies only non-null entries, so m_OrangeEquip never holds a null from this method.
        for(int i  = 0;i < m_Item.Count;++i)
        {
            if(m_Item[i] == null)
                continue;
            m_OrangeEquip.Add(m_Item[i]);
        }

        //排序.
        SortByID(m_OrangeEquip);
    }

    /// <summary>
    /// 冒泡排序法.
    /// </summary>
    /// <param name="item"></param>
    void SortByID(List<ClientDefine.S_Item> item)
    {
        // Runs Count passes. Each pass walks from the end toward the start, swapping neighbours so
        // that m_data.m_ID ascends. Items with equal IDs are ordered by descending fight value.
        if (item.Count >= 2)
        {
            for (int j = 0; j < item.Count; j++)
            {
                ClientDefine.S_Item m_equip;
                for (int i = item.Count - 1; i > 0; i--)
                {
                    if (item[i].m_data.m_ID == item[i - 1].m_data.m_ID)
                    {
                        // Both fight values are divided by 10 and truncated before comparing. For
                        // example, 123 and 129 both become 12 and keep their order, while 131
                        // against 129 (13 against 12) moves ahead.
                        if ((int)(UIGlobal.CountEquipFightValue(item[i]) / 10.0f) > (int)(UIGlobal.CountEquipFightValue(item[i - 1]) / 10.0f))
                        {
                            m_equip = item[i];
                            item[i] = item[i - 1];
                            item[i - 1] = m_equip;
                        }
                    }
                    else if (item[i].m_data.m_ID < item[i - 1].m_data.m_ID)
                    {
                        m_equip = item[i];
                        item[i] = item[i - 1];
                        item[i - 1] = m_equip;
                    }
                }
            }
        }
    }

    void ClickOneEquip(GameObject m_Equip)
    {
        CastingCell cs = m_Equip.GetComponent<CastingCell>();
        if (cs == null)
            return;

        // Finds the clicked cell's position in m_EquipObj, which is also the item's index in
        // m_OrangeEquip.
        int index = -1;
        for (int i = 0; i < m_EquipObj.Count; i++)
        {
            if (m_EquipObj[i] == m_Equip)
            {
                index = i;
            }
        }
        ClientDefine.S_Item m_sData = m_OrangeEquip[index];
        m_CurrentItemGuid = m_sData.m_itemGuid;
        // With both picks made, any further click only shows a message. With no target yet, the
        // clicked cell gets the selected background first.
        if (m_CastingItem != null)
        {
            if (m_StuffEquipItem != null)
            {
                TextLabel.Active.getTextLabel("28715");
                return;
            }
        }
        else
        {
            SelectEffect();
        }
        switch (m_CurrentType)
        {
            case SelectType.None:
                // Non-orange items are ignored as targets. In that case the state stays None and
                // only SetGetBgMaterial runs.
                if (m_sData.m_data.m_Quality != DEF_COLOR_ORANGE)
                    break;
                m_CastingTabid = m_sData.m_data.m_ID;
                m_itemGuid = m_sData.m_itemGuid;
                m_CurrentType = SelectType.Casting;
                m_CastingEquip.SetActive(true);
                m_Label1.gameObject.SetActive(false);
                m_BackColor.spriteName = UIGlobal.BGNameFromQuality(m_sData.m_data.m_Quality);
                ABLoader.setItemIcon(m_Icon, m_sData.m_data.m_Icon);
                m_Frame.spriteName = UIGlobal.FrameNameFromQuality(m_sData.m_data.m_Quality, m_sData.m_data.m_ClassValue1, m_sData.m_data.m_Type);
                m_EquipName.text = Global.GetString(m_sData.m_data.m_Name);
                m_EquipName.color = Global.colorOfQuality(m_sData.m_data.m_Quality);
                m_FightValue.text = Instance.RefreshEquipFightValue(m_sData).ToString();
                m_Lvl.text = "Lv" + m_sData.m_equip.m_level.ToString();
                ClientDefine.S_Role role = null;
                // Roles are looked up only for items in a worn position. Bag items fall back to a
                // fixed text.
                if (m_sData.m_pos >= DEF_EQUIP_POS_MIN && m_sData.m_pos <= DEF_EQUIP_POS_MAX)
                {
                    role = FindRoleFromEquip(m_sData);
                }
                if (role != null)
                {
                    m_WearType.text = Global.GetString(role.m_data.m_Name);
                }
                else
                {
                    m_WearType.text = Global.GetErrorString("3000118");
                }
                m_CastingObj = m_Equip;
                m_CastingItem = m_sData;
                // The mask covers the picked cell, and a click on it goes to ClickMengBan.
                cs.m_Mengban.SetActive(true);

                // Fills the product preview, material slots and attribute rows from the formula
                // table, then shows the cost and attribute panels.
                SetGetEquip(m_sData, role);
                SetCostMaterial();
                UIGlobal.SetEquipEnchantStart(m_sData, m_CastingStart1, m_CastingStart2, m_CastingSprite1, m_CastingSprite2);
                break;
            case SelectType.Casting:
                // A material must have the same m_data.m_ID as the target. A mismatch shows a
                // message and returns before SetGetBgMaterial.
                if (m_CastingTabid != m_sData.m_data.m_ID)
                {
                    TextLabel.Active.getTextLabel("28712");
                    return;
                }
                m_CurrentType = SelectType.Consume;
                m_Consume0.SetActive(true);
                m_Label2.gameObject.SetActive(false);
                m_BackColor0.spriteName = UIGlobal.BGNameFromQuality(m_sData.m_data.m_Quality);
                ABLoader.setItemIcon(m_Icon0, m_sData.m_data.m_Icon);
                m_Frame0.spriteName = UIGlobal.FrameNameFromQuality(m_sData.m_data.m_Quality, m_sData.m_data.m_ClassValue1, m_sData.m_data.m_Type);
                m_EquipName0.text = Global.GetString(m_sData.m_data.m_Name);
                m_EquipName0.color = Global.colorOfQuality(m_sData.m_data.m_Quality);
                m_FightValue0.text = Instance.RefreshEquipFightValue(m_sData).ToString();
                m_Lvl0.text = "Lv" + m_sData.m_equip.m_level.ToString();
                ClientDefine.S_Role role1 = null;
                if (m_sData.m_pos >= DEF_EQUIP_POS_MIN && m_sData.m_pos <= DEF_EQUIP_POS_MAX)
                {
                    role1 = FindRoleFromEquip(m_sData);
                }
                if (role1 != null)
                {
                    m_WearType0.text = Global.GetString(role1.m_data.m_Name);
                }
                else
                {
                    m_WearType0.text = Global.GetErrorString("3000118");
                }
                m_ConsumeObj = m_Equip;
                m_StuffEquipItem = m_sData;
                // The material cell gets its mask too. ClickMengBan then sends clicks on it to
                // ConsumeReduce.
                cs.m_Mengban.SetActive(true);
                UIGlobal.SetEquipEnchantStart(m_sData, m_ConsumeStart0, m_ConsumeStart1, m_ConsumeSprite0, m_ConsumeSprite1);
                break;
            case SelectType.Consume:
                break;
        }
        SetGetBgMaterial();
    }
    void ClickMengBan(GameObject obj)
    {
        // Finds the cell whose mask was clicked. The index stays 0 if no cell matches.
        int index = 0;
        for (int i = 0; i < m_EquipObj.Count; i++)
        {
            CastingCell cs = m_EquipObj[i].GetComponent<CastingCell>();
            if (cs.m_Mengban == obj)
            {
                index = i;
            }
        }
        if (m_OrangeEquip[index] == null)
        {
            return;
        }
        // Undoing the target clears both picks. Undoing the material keeps the target, and a mask
        // on any other item does nothing but refresh the background.
        if (m_OrangeEquip[index] == m_CastingItem)
        {
            CastingReduce(null);
        }
        else if (m_OrangeEquip[index] == m_StuffEquipItem)
        {
            ConsumeReduce(null);
        }
        SetGetBgMaterial();
    }
    /// <summary>
    /// 选择消耗物品.
    /// </summary>
    void SelectEffect()
    {
        // Gives the selected background to the cell whose guid name matches m_CurrentItemGuid and
        // the plain background to every other cell. Every cell name must therefore parse as ulong.
        for (int i = 0; i < m_EquipObj.Count; i++)
        {
            if (m_CurrentItemGuid == ulong.Parse(m_EquipObj[i].name))
            {
                m_EquipObj[i].transform.FindChild("bg").GetComponent<UISprite>().spriteName = "Item_bg_Selected";
            }
            else
            {
                m_EquipObj[i].transform.FindChild("bg").GetComponent<UISprite>().spriteName = "Item_bg";
            }
        }
    }

    /// <summary>
    /// 获得炼化后装备数值.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="role"></param>
    void SetGetEquip(ClientDefine.S_Item item, ClientDefine.S_Role role)
    {
        if (item == null)
        {
            return;
        }
        // The formula is keyed by the target's m_data.m_ID. With no formula, the preview,
        // m_GetItemData and the material slots keep their previous contents.
        ArtifactFormulaData artifactFormulaData = DataTables.GetArtifactFormulaData(item.m_data.m_ID);
        if(artifactFormulaData == null)
        {
            return;
        }
        int m_GetItemID = artifactFormulaData.m_ProduceItemID;
        ItemData m_Getequip = DataTables.GetItemData(m_GetItemID);
        // Assigned before the null check, so an unknown product item leaves m_GetItemData null and
        // SendCasting refuses to send.
        m_GetItemData = m_Getequip;
        if (m_Getequip == null)
        {
            return;
        }
        m_GetEquipObj.SetActive(true);
        m_GetBack.spriteName = UIGlobal.BGNameFromQuality(m_Getequip.m_Quality);
        ABLoader.setItemIcon(m_GetIcon, m_Getequip.m_Icon);
        m_GetFrame.spriteName = UIGlobal.FrameNameFromQuality(m_Getequip.m_Quality, m_Getequip.m_ClassValue1, m_Getequip.m_Type);
        m_GetEquipName.text = Global.GetString(m_Getequip.m_Name);
        m_GetEquipName.color = Global.colorOfQuality(m_Getequip.m_Quality);
        // Fight value of the product, combining the product's base attributes with the target's
        // level, enchants and gems.
        m_GetFightValue.text = GetEquipFightValue(item, artifactFormulaData.m_ProduceItemID).ToString();
        // The level and enchant stars shown for the product are taken from the target item.
        m_GetLvl.text = "Lv" + item.m_equip.m_level.ToString();
        if (role == null)
        {
            m_GetWearType.text = Global.GetErrorString("3000118");
        }
        else
        {
            m_GetWearType.text = Global.GetString(role.m_data.m_Name);
        }
        UIGlobal.SetEquipEnchantStart(item, m_Get0, m_Get1, m_GetSprite0, m_GetSprite1);


        // The formula's three material IDs and counts are packed into parallel lists in slot order
        // for CostMaterialI.
        List<int> needItemID = new List<int>();
        List<int> needItemNum = new List<int>();
        needItemID.Add(artifactFormulaData.m_MaterialID1);
        needItemID.Add(artifactFormulaData.m_MaterialID2);
        needItemID.Add(artifactFormulaData.m_MaterialID3);
        needItemNum.Add(artifactFormulaData.m_MaterialNum1);
        needItemNum.Add(artifactFormulaData.m_MaterialNum2);
        needItemNum.Add(artifactFormulaData.m_MaterialNum3);
        CostMaterialI(needItemID, needItemNum);
        SetBaseAttr(item, artifactFormulaData.m_ProduceItemID);

    }

    /// <summary>
    /// 消耗材料展示显示隐藏.
    /// </summary>
    void SetCostMaterial()
    {
        if (m_CastingItem == null)
        {
            m_CostMaterialObj.SetActive(false);
            m_BaseAttr.SetActive(false);
        }
        else
        {
            m_CostMaterialObj.SetActive(true);
            m_BaseAttr.SetActive(true);
        }

    }

    void SetBaseAttr(ClientDefine.S_Item m_equip, int ProduceItemID)
    {
        // The left rows show the target's own equip data. The right rows use GetEquipData with the
        // product item ID, so that ID must also exist in the equip table, because the result is
        // dereferenced without a check.
        EquipData m_CastingEquipData = m_equip.m_equip.m_data;
        AttrEnumData m_CastingAttr0 = DataTables.GetAttrEnumData((int)m_CastingEquipData.m_BaseAttrType);  //装备具有附魔基础属性.
        // A row is shown only when its attribute type resolves in the attribute table; otherwise
        // the row's parent is hidden.
        if (m_CastingAttr0 != null)
        {
            m_BaseAttrName[0].transform.parent.gameObject.SetActive(true);
            m_BaseAttrName[0].text = Global.GetString(m_CastingAttr0.m_EnumExplain);
            m_BaseAttrValue[0].text = "+" + m_CastingEquipData.m_BaseAttrValue;
        }
        else
        {
            m_BaseAttrName[0].transform.parent.gameObject.SetActive(false);
        }
        AttrEnumData m_CastingAttr1 = DataTables.GetAttrEnumData((int)m_CastingEquipData.m_ExAttrType1);     //装备具有附魔附加属性.
        if (m_CastingAttr1 != null)
        {
            m_BaseAttrName[1].transform.parent.gameObject.SetActive(true);
            m_BaseAttrName[1].text = Global.GetString(m_CastingAttr1.m_EnumExplain);
            m_BaseAttrValue[1].text = "+" + m_CastingEquipData.m_ExAttrValue1;
        }
        else
        {
            m_BaseAttrName[1].transform.parent.gameObject.SetActive(false);
        }
        EquipData m_NextCastingEquipData = DataTables.GetEquipData(ProduceItemID);
        AttrEnumData m_NextCastingAttr0 = DataTables.GetAttrEnumData((int)m_NextCastingEquipData.m_BaseAttrType);  //装备具有附魔基础属性.
        if (m_NextCastingAttr0 != null)
        {
            m_NextBaseAttrName[0].transform.parent.gameObject.SetActive(true);
            m_NextBaseAttrName[0].text = Global.GetString(m_NextCastingAttr0.m_EnumExplain);
            m_NextBaseAttrValue[0].text = "+" + m_NextCastingEquipData.m_BaseAttrValue;
        }
        else
        {
            m_NextBaseAttrName[0].transform.parent.gameObject.SetActive(false);
        }
        AttrEnumData m_NextCastingAttr1 = DataTables.GetAttrEnumData((int)m_NextCastingEquipData.m_ExAttrType1);     //装备具有附魔附加属性.
        if (m_NextCastingAttr1 != null)
        {
            m_NextBaseAttrName[1].transform.parent.gameObject.SetActive(true);
            m_NextBaseAttrName[1].text = Global.GetString(m_NextCastingAttr1.m_EnumExplain);
            m_NextBaseAttrValue[1].text = "+" + m_NextCastingEquipData.m_ExAttrValue1;
        }
        else
        {
            m_NextBaseAttrName[1].transform.parent.gameObject.SetActive(false);
        }
        // Repositions the comparison grid so that hidden rows leave no gaps.
        m_NextBaseAttrGrid.repositionNow = true;
    }

    /// <summary>
    /// 计算装备战斗力.
    /// </summary>
    public int RefreshEquipFightValue(ClientDefine.S_Item m_Item)
    {
        // Returns 0 for null. Base and extra attribute values are truncated to int, multiplied by
        // a level and quality multiplier and by the attribute's fight parameter, then summed. For
        // example, multiplier 1.5, base value 100 and parameter 2 add 300.
        if (m_Item == null)
        {
            return 0;
        }
        ClientDefine.S_Item m_equip = m_Item;

        float m_promotionLevelUp = DataTables.GetPromotionEquipLevelUp(m_equip.m_equip.m_level, m_equip.m_data.m_Quality);
        float m_EquipFightValue = 0;
        
            AttrEnumData attr0 = DataTables.GetAttrEnumData((int)m_equip.m_equip.m_data.m_BaseAttrType);   //基础属性.
            if (attr0 != null)
            {
                m_EquipFightValue += m_promotionLevelUp * (int)(m_equip.m_equip.m_data.m_BaseAttrValue) * attr0.m_FightValueParam;
            }
            AttrEnumData attr1 = DataTables.GetAttrEnumData((int)m_equip.m_equip.m_data.m_ExAttrType1);    //附加属性1.
            if (attr1 != null)
            {
                m_EquipFightValue += m_promotionLevelUp * (int)(m_equip.m_equip.m_data.m_ExAttrValue1) * attr1.m_FightValueParam;
            }

            // Each enchant slot counts only when its attribute type resolves and its level is
            // above 0. The enchant row is looked up at min(level, 10), so level 12 uses row 10.
            // Slots 1, 2 and 3 use the row's promotion fields 3, 4 and 5.
            AttrEnumData m_CastingAttr0 = DataTables.GetAttrEnumData((int)m_equip.m_equip.m_data.m_EnchantAttrType1);  //装备具有附魔基础属性.
            if (m_CastingAttr0 != null)
            {
                if (m_equip.m_equip.m_nEnchantLevel1 > 0)
                {
                    EquipEnchantData m_EquipEnchantData = null;
                    if(m_equip.m_equip.m_nEnchantLevel1 <= DEF_MAX_ENCHANTLEVEL)
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(m_equip.m_equip.m_nEnchantLevel1);
                    }
                    else
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(DEF_MAX_ENCHANTLEVEL);
                    }
                    m_EquipFightValue += m_EquipEnchantData.m_PropertyPromotion3 * (int)(m_equip.m_equip.m_data.m_EnchantAttrValue1) * m_CastingAttr0.m_FightValueParam;
                }
            }
            AttrEnumData m_CastingAttr1 = DataTables.GetAttrEnumData((int)m_equip.m_equip.m_data.m_EnchantAttrType2);  //装备具有附魔基础属性.
            if (m_CastingAttr1 != null)
            {
                if (m_equip.m_equip.m_nEnchantLevel2 > 0)
                {
                    EquipEnchantData m_EquipEnchantData = null;
                    if(m_equip.m_equip.m_nEnchantLevel2 <= DEF_MAX_ENCHANTLEVEL)
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(m_equip.m_equip.m_nEnchantLevel2);
                    }
                    else
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(DEF_MAX_ENCHANTLEVEL);
                    }
                    m_EquipFightValue += m_EquipEnchantData.m_PropertyPromotion4 * (int)(m_equip.m_equip.m_data.m_EnchantAttrValue2) * m_CastingAttr1.m_FightValueParam;
                }
            }
            AttrEnumData m_CastingAttr2 = DataTables.GetAttrEnumData((int)m_equip.m_equip.m_data.m_EnchantAttrType3);  //装备具有附魔基础属性.
            if (m_CastingAttr2 != null)
            {
                if (m_equip.m_equip.m_nEnchantLevel3 > 0)
                {
                    EquipEnchantData m_EquipEnchantData = null;
                    if(m_equip.m_equip.m_nEnchantLevel3 <= DEF_MAX_ENCHANTLEVEL)
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(m_equip.m_equip.m_nEnchantLevel3);
                    }
                    else
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(DEF_MAX_ENCHANTLEVEL);
                    }
                    m_EquipFightValue += m_EquipEnchantData.m_PropertyPromotion5 *(int)(m_equip.m_equip.m_data.m_EnchantAttrValue3) * m_CastingAttr2.m_FightValueParam;
                }
            }
        
        // Every gem adds the value times the fight parameter for each of its two attributes, with
        // no level multiplier. Gem IDs that are not found add nothing.
        for (int k = 0; k < m_equip.m_equip.m_nGemTableID.Count; ++k)
        {
            GemData m_GemData = DataTables.GetGemData(m_equip.m_equip.m_nGemTableID[k]);
            if (m_GemData != null)
            {
                AttrEnumData attr2 = DataTables.GetAttrEnumData(m_GemData.AttIndex1);
                if (attr2 != null)
                {
                    m_EquipFightValue += m_GemData.AttNum1 * attr2.m_FightValueParam;
                }
                AttrEnumData attr3 = DataTables.GetAttrEnumData(m_GemData.AttIndex2);
                if (attr3 != null)
                {
                    m_EquipFightValue += m_GemData.AttNum2 * attr3.m_FightValueParam;
                }
            }
        }
        // The float sum is divided by 10 and truncated. For example, 305.9 gives 30.
        int m_Value = (int)(m_EquipFightValue / 10);
     

        return m_Value;
    }

    public int GetEquipFightValue(ClientDefine.S_Item m_Item,int m_ProduceItemID)
    {
        // Same formula as RefreshEquipFightValue, except that the base and extra attributes come
        // from the equip data of m_ProduceItemID. The multiplier still uses the source item's
        // level and quality, and enchants and gems come from the source item. An unknown product
        // ID contributes no base or extra part.
        if (m_Item == null)
        {
            return 0;
        }
        ClientDefine.S_Item m_equip = m_Item;

        float m_promotionLevelUp = DataTables.GetPromotionEquipLevelUp(m_equip.m_equip.m_level, m_equip.m_data.m_Quality);
        float m_EquipFightValue = 0;
            EquipData m_EquipData = DataTables.GetEquipData(m_ProduceItemID);
            if (m_EquipData != null)
            {
                AttrEnumData attr0 = DataTables.GetAttrEnumData((int)m_EquipData.m_BaseAttrType);   //基础属性.
                if (attr0 != null)
                {
                    m_EquipFightValue += m_promotionLevelUp * (int)(m_EquipData.m_BaseAttrValue) * attr0.m_FightValueParam;
                }
                AttrEnumData attr1 = DataTables.GetAttrEnumData((int)m_EquipData.m_ExAttrType1);    //附加属性1.
                if (attr1 != null)
                {
                    m_EquipFightValue += m_promotionLevelUp * (int)(m_EquipData.m_ExAttrValue1) * attr1.m_FightValueParam;
                }
            }

            AttrEnumData m_CastingAttr0 = DataTables.GetAttrEnumData((int)m_equip.m_equip.m_data.m_EnchantAttrType1);  //装备具有附魔基础属性.
            if (m_CastingAttr0 != null)
            {
                if (m_equip.m_equip.m_nEnchantLevel1 > 0)
                {
                    EquipEnchantData m_EquipEnchantData = null;
                    if(m_equip.m_equip.m_nEnchantLevel1 <= DEF_MAX_ENCHANTLEVEL)
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(m_equip.m_equip.m_nEnchantLevel1);
                    }
                    else
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(DEF_MAX_ENCHANTLEVEL);
                    }
                    m_EquipFightValue += m_EquipEnchantData.m_PropertyPromotion3 * (int)(m_equip.m_equip.m_data.m_EnchantAttrValue1) * m_CastingAttr0.m_FightValueParam;
                }
            }
            AttrEnumData m_CastingAttr1 = DataTables.GetAttrEnumData((int)m_equip.m_equip.m_data.m_EnchantAttrType2);  //装备具有附魔基础属性.
            if (m_CastingAttr1 != null)
            {
                if (m_equip.m_equip.m_nEnchantLevel2 > 0)
                {
                    EquipEnchantData m_EquipEnchantData = null;
                    if(m_equip.m_equip.m_nEnchantLevel2 <= DEF_MAX_ENCHANTLEVEL)
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(m_equip.m_equip.m_nEnchantLevel2);
                    }
                    else
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(DEF_MAX_ENCHANTLEVEL);
                    }
                    m_EquipFightValue += m_EquipEnchantData.m_PropertyPromotion4 * (int)(m_equip.m_equip.m_data.m_EnchantAttrValue2) * m_CastingAttr1.m_FightValueParam;
                }
            }
            AttrEnumData m_CastingAttr2 = DataTables.GetAttrEnumData((int)m_equip.m_equip.m_data.m_EnchantAttrType3);  //装备具有附魔基础属性.
            if (m_CastingAttr2 != null)
            {
                if (m_equip.m_equip.m_nEnchantLevel3 > 0)
                {
                    EquipEnchantData m_EquipEnchantData = null;
                    if(m_equip.m_equip.m_nEnchantLevel3 <= DEF_MAX_ENCHANTLEVEL)
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(m_equip.m_equip.m_nEnchantLevel3);
                    }
                    else
                    {
                        m_EquipEnchantData = DataTables.GetEquipEnchantData(DEF_MAX_ENCHANTLEVEL);
                    }
                    m_EquipFightValue += m_EquipEnchantData.m_PropertyPromotion5 * (int)(m_equip.m_equip.m_data.m_EnchantAttrValue3) * m_CastingAttr2.m_FightValueParam;
                }
            }
        
        for(int k = 0; k < m_equip.m_equip.m_nGemTableID.Count; ++k)
        {
            GemData m_GemData = DataTables.GetGemData(m_equip.m_equip.m_nGemTableID[k]);
            if(m_GemData != null)
            {
                AttrEnumData attr2 = DataTables.GetAttrEnumData(m_GemData.AttIndex1);
                if(attr2 != null)
                {
                    m_EquipFightValue += m_GemData.AttNum1 * attr2.m_FightValueParam;
                }
                AttrEnumData attr3 = DataTables.GetAttrEnumData(m_GemData.AttIndex2);
                if(attr3 != null)
                {
                    m_EquipFightValue += m_GemData.AttNum2 * attr3.m_FightValueParam;
                }
            }
        }
        int m_Value = (int)(m_EquipFightValue / 10);
        return m_Value;
    }
    ClientDefine.S_Role FindRoleFromEquip(ClientDefine.S_Item item)
    {
        // Returns the first role wearing this exact item in positions 301 to 306, or null. The
        // inner break ends the slot scan and the outer check ends the role scan.
        ClientDefine.S_Role FindedRole = null;
        List<ClientDefine.S_Role> player = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        for (int i = 0; i < player.Count; i++)
        {
            ClientDefine.S_Role m_rolelist = player[i];
            if (m_rolelist == null)
                continue;
            for (int j = DEF_EQUIP_POS_MIN; j <= DEF_EQUIP_POS_MAX; j++)
            {
                if (m_rolelist.m_ItemMap.ContainsKey(j))
                {
                    ClientDefine.S_Item equipItem = m_rolelist.m_ItemMap[j];
                    if (equipItem == item)
                    {
                        FindedRole = m_rolelist;
                        break;
                    }
                }
            }
            if (FindedRole != null)
            {
                break;
            }
        }
        return FindedRole;
    }

    void Hover(GameObject Button, bool IsOver)
    {
        // The pressed object's name must be a material table ID, which CostMaterialI writes. A
        // press shows that item's tooltip and a release closes it.
        int itemtableid = int.Parse(Button.name);
        if (IsOver)
        {
            ItemData m_ItemData = DataTables.GetItemData(itemtableid);
            if (Button.gameObject != null)
            {
                ItemToolTips.Active.ShowTips(Button, m_ItemData);
            }
        }
        //关闭
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    /// <summary>
    /// 消耗材料.
    /// </summary>
    void CostMaterialI(List<int> needItemID, List<int> needItemNum)
    {
        // Fills exactly three slots, so both lists and all four icon arrays need at least three
        // entries.
        for (int i = 0; i < 3; i++)
        {
            ItemData itemData = DataTables.GetItemData(needItemID[i]);
            // A slot is shown only when its material ID resolves and its required count is
            // nonzero.
            if (itemData != null && needItemNum[i] != 0)
            {
                m_NeedItemIcon[i].transform.parent.gameObject.name = needItemID[i].ToString();
                ABLoader.setItemIcon(m_NeedItemIcon[i], itemData.m_Icon);
                m_NeedItemFram[i].spriteName = UIGlobal.FrameNameFromQuality(itemData.m_Quality, (int)itemData.m_ClassValue1, (int)itemData.m_Type);
                m_NeedItemBg[i].spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
                // The owned count comes from the player's item looked up by table ID, or 0 when
                // the player has none.
                ClientDefine.S_Item itemSum = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)itemData.m_ID);
                int iItemNum;
                if(itemSum == null)
                {
                    iItemNum = 0;
                }
                else
                {
                    iItemNum = itemSum.m_num;
                }
                m_NeedItemIcon[i].transform.parent.gameObject.SetActive(true);
                // Showing or hiding a slot changes the layout, so the slot container's grid is
                // told to reposition.
                m_NeedItemIcon[i].transform.parent.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
                // The owned count uses red color tags when it is below the requirement. For
                // example, owning 2 of 5 gives "[ff1111]2[-]/[4DFECE]5". Enough items use the
                // light gray tag.
                if (iItemNum < needItemNum[i])
                {
                    m_NeedItemNum[i].text = "[ff1111]" + iItemNum + "[-]/[4DFECE]" + needItemNum[i];
                }
                else
                {
                    m_NeedItemNum[i].text = "[ECECEC]" + iItemNum + "[-]/[4DFECE]" + needItemNum[i];
                }
            }
            else
            {
                m_NeedItemIcon[i].transform.parent.gameObject.SetActive(false);
                m_NeedItemIcon[i].transform.parent.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
            }
        }
    }
}
