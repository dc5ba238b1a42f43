/*
 * Builds and animates an enchant panel for one equipment item. Open picks the item, ReFreshUI
 * creates one, two or three cells by item quality, and EnchantCell3, EnchantCell4 and EnchantCell5
 * fill attribute slots 1, 2 and 3 from the enchant tables. Each cell and its button are named "1"
 * to "3", and the click, press, update and effect handlers parse that name back as the slot index.
 * Clicking a button sends an enchant packet; UpdateEnchant later redraws the cells and ShowTX
 * flashes an effect. Entry and exit animations share one queue drained by InvokeRepeating, and
 * Close ends by fading out and deactivating MainObj.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enchant : MonoBehaviour {

    public GameObject MainObj;                          // 主物件
    public GameObject m_EnChantList;                    // 强化列表
    public GameObject m_BlackBack;                      // 背景遮致
    public TweenAlpha m_Alpha;                          // 透明
    /// <summary>
    /// Cells built by the last ReFreshUI, in slot order, so index 0 is slot 1. Close picks its exit
    /// animation from Count, and UpdateEnchant and ShowTeXiao find cells by their names.
    /// </summary>
    List<GameObject> m_EnchantCell = new List<GameObject>();
   
    /// <summary>
    /// Seconds between queue drains in the animation repeaters, so cells move one after another:
    /// with three entries they start at about 0 s, 0.2 s and 0.4 s, and the repeater stops on the
    /// next tick, when the queue is empty.
    /// </summary>
    public const float SHOW_INTERVAL = 0.2f;            // 间隔时间

    /// <summary>
    /// Cell prefab, loaded from Resources on the first ReFreshUI and reused afterwards.
    /// </summary>
    GameObject Prefab;                          // Cell 物件
    /// <summary>
    /// Set only by Open; EnchantBtnClick and Press read it, and UpdateEnchant does not replace it.
    /// </summary>
    private ClientDefine.S_Item itemData;               // 当前装备
    /// <summary>
    /// Only a starting value, since ReFreshUI overwrites it from DataTables. Every table lookup
    /// clamps a level to it, so levels above the cap reuse the cap row.
    /// </summary>
    private int EquipEnchantLevel = 5;                  // 装备强化次数限制
    /// <summary>
    /// Slot (1 to 3) whose button was clicked last, or 0. ReFreshUI resets it, so opening shows no
    /// floating text, while a later UpdateEnchant lets the matching fill method show the new bonus
    /// as a floating label.
    /// </summary>
    private int m_IsEnchant = 0;                        // 是否手动点击了强化
    /// <summary>
    /// Success effect prefab, loaded on the first ShowTeXiao.
    /// </summary>
    private GameObject m_EnchantSuccess;

    /// <summary>
    /// Set by the first instance's Awake; the Active getter returns it.
    /// </summary>
    public static Enchant _Active = null;
    /// <summary>
    /// When no instance has registered yet, the getter asks createPanel to build the panel. It then
    /// returns _Active, which is non-null only if an Enchant ran Awake during that call.
    /// </summary>
    public static Enchant Active
    {
        get
        {
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/Enchant/EnChant");
            }
            return _Active;
        }
    }

	// Use this for initialization
    void Awake()
    {
        // Only the first instance registers; a later Enchant leaves the existing reference in
        // place.
        if (_Active == null)
        {
            _Active = this;
        }
    }
	
    void Start()
    {
        // Clicking the dim background runs the close animation.
        UIEventListener.Get(m_BlackBack).onClick = Close;
    }
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Opens the panel for an item. It replaces the animation queue, shows MainObj, fades it in and
    /// rebuilds the cells.
    /// </summary>
    public void Open(ClientDefine.S_Item item)
    {

        // A fresh queue drops any entries left over from an earlier open or close that had not
        // drained yet.
        acquireQueue = new Queue<AcquireData>();
        MainObj.SetActive(true);
        m_Alpha.enabled = true;
        m_Alpha.PlayForward();

        // The copy in the player's data with the same guid is preferred, so levels and counts come
        // from there; the passed item is used only when no such copy is found.
        if (ClientDataManager.CurrNewPlayerData.itemDataFromGuid(item.m_itemGuid) != null)
        {
            itemData = ClientDataManager.CurrNewPlayerData.itemDataFromGuid(item.m_itemGuid);

        }
        else
        {
            itemData = item;
        }

        ReFreshUI(itemData);
    }
    /// <summary>
    /// Rebuilds the cells for the item. Quality 3 gives one centred cell, quality 4 gives two cells
    /// at x = -150 and 150, and quality 5 gives three cells at -300, 0 and 300; any other quality
    /// builds none.
    /// </summary>
    void ReFreshUI(ClientDefine.S_Item item)
    {

        // The cap is re-read on every rebuild, before any cell is filled, because the fill methods
        // clamp to it.
        EquipEnchantLevel = DataTables.GetEquipEnchantLevelNum();



        // Cleared before filling so the fill methods show no floating text during a rebuild.
        m_IsEnchant = 0;
        // Destroy takes effect at the end of the frame, so childCount stays the same while this
        // loop runs and every old cell is removed.
        for (int i = 0; i < m_EnChantList.transform.childCount; i++)
        {
            GameObject g = m_EnChantList.transform.GetChild(i).gameObject;

            Destroy(g);
        }

        if (Prefab == null)
        {
            Prefab = Resources.Load("UI/Enchant/EnchantCell") as GameObject;
        }
        // The list is cleared at once, so later code sees only the new cells even though the old
        // objects survive until the end of the frame.
        m_EnchantCell.Clear();

        switch (item.m_data.m_Quality)
        {
            // With one slot, the cell stays at its spawn point and scales in directly without
            // going through the queue.
            case 3:
                m_EnChantList.transform.localPosition = new Vector3(0f, 0f, m_EnChantList.transform.localPosition.z);

                GameObject newObj = NGUITools.AddChild(m_EnChantList, Prefab);
                EnchantCell m_enchantCell = newObj.GetComponent<EnchantCell>();
                EnchantCell3(m_enchantCell, item);
                UIEventListener.Get(m_enchantCell.EnchantBtn).onClick = EnchantBtnClick;
                m_enchantCell.EnchantBtn.name = 1.ToString();
                newObj.name = 1.ToString();
                // += adds the tooltip handler on the item icon; Press reads the slot from the
                // icon's parent name.
                UIEventListener.Get(m_enchantCell.ItemObj).onPress += Press;
                m_enchantCell.MainTweenScale.enabled = true;
                m_enchantCell.MainTweenScale.PlayForward();
                m_EnchantCell.Add(newObj);
                break;
            case 4:
                m_EnChantList.transform.localPosition = new Vector3(0f, 0f, m_EnChantList.transform.localPosition.z);
                // Cells start at the list origin with zero x and y scale, so the queued tween both
                // grows them and slides them out.
                for (int i = 1; i <= 2; i++)
                {

                    newObj = NGUITools.AddChild(m_EnChantList, Prefab);
                    newObj.transform.localPosition = new Vector3(0f, 0f, m_EnChantList.transform.localPosition.z);
                    newObj.transform.localScale = new Vector3(0f, 0f, newObj.transform.localScale.z);
                    m_enchantCell = newObj.GetComponent<EnchantCell>();
                    UIEventListener.Get(m_enchantCell.EnchantBtn).onClick = EnchantBtnClick;
                    m_enchantCell.EnchantBtn.name = i.ToString();
                    UIEventListener.Get(m_enchantCell.ItemObj).onPress += Press;
                    newObj.name = i.ToString();
                    switch (i)
                    {
                        case 1:
                            EnchantCell3(m_enchantCell, item);
                            break;
                        case 2:
                            EnchantCell4(m_enchantCell, item);
                            break;
                    }
                    m_EnchantCell.Add(newObj);

                }
                // Index 0 (slot 1) is sent left and index 1 (slot 2) right; ShowOpenTween moves
                // each one without delay.
                for (int i = 0; i < m_EnchantCell.Count; i++)
                {
                    switch (i)
                    {

                        case 0:
                            Vector3 m_EnchantPos = new Vector3(-150f, 0f, m_EnChantList.transform.localPosition.z);
                            ShowOpenTween(m_EnchantCell[i], m_EnchantPos);
                            break;
                        case 1:
                            m_EnchantPos = new Vector3(150f, 0f, m_EnChantList.transform.localPosition.z);
                            ShowOpenTween(m_EnchantCell[i], m_EnchantPos);
                            break;
                    }
                }
                break;
            case 5:
                m_EnChantList.transform.localPosition = new Vector3(0f, 0f, m_EnChantList.transform.localPosition.z);

                // All three cells start inactive, so none shows until it is queued.
                for (int i = 1; i <= 3; i++)
                {

                    newObj = NGUITools.AddChild(m_EnChantList, Prefab);
                    newObj.transform.localPosition = new Vector3(0f, 0f, m_EnChantList.transform.localPosition.z);
                    newObj.transform.localScale = new Vector3(0f, 0f, newObj.transform.localScale.z);
                    m_enchantCell = newObj.GetComponent<EnchantCell>();
                    UIEventListener.Get(m_enchantCell.EnchantBtn).onClick = EnchantBtnClick;
                    m_enchantCell.EnchantBtn.name = i.ToString();
                    UIEventListener.Get(m_enchantCell.ItemObj).onPress += Press;
                    newObj.name = i.ToString();
                    switch (i)
                    {
                        case 1:
                            EnchantCell3(m_enchantCell, item);
                            break;
                        case 2:
                            EnchantCell4(m_enchantCell, item);
                            break;
                        case 3:
                            EnchantCell5(m_enchantCell, item);
                            break;
                    }
                    m_EnchantCell.Add(newObj);
                    newObj.SetActive(false);
                }
                // Left (index 0) and right (index 2) are queued first, each activated just before;
                // the switch skips index 1.
                for (int i = 0; i < m_EnchantCell.Count; i++)
                {
                    switch (i)
                    {

                        case 0:
                            Vector3 m_EnchantPos = new Vector3(-300f, 0f, m_EnChantList.transform.localPosition.z);
                            m_EnchantCell[i].SetActive(true);
                            ShowOpen(m_EnchantCell[i], m_EnchantPos);
                            break;
                        case 2:
                            m_EnchantPos = new Vector3(300f, 0f, m_EnChantList.transform.localPosition.z);
                            m_EnchantCell[i].SetActive(true);
                            ShowOpen(m_EnchantCell[i], m_EnchantPos);
                            break;
                    }
                }


                // The centre cell (slot 2) is queued last, so it moves about 0.4 s after the left
                // one.
                Vector3 m_CenterPos = new Vector3(0f, 0f, m_EnChantList.transform.localPosition.z);
                m_EnchantCell[1].SetActive(true);
                ShowOpen(m_EnchantCell[1], m_CenterPos);
                break;
            default:
                break;


        }

    }
    /// <summary>
    /// 强化点击事件
    /// </summary>
    /// <param name="enchantbtn">Enchantbtn.</param>
    void EnchantBtnClick(GameObject Enchantbtn)
    {
        // A target role is needed only when the panel was not opened from the bag; it is then the
        // role at RoleInfo's current index.
        ClientDefine.S_Role m_Target_Role = null;

        if (EquipP.Active.IsBagClick == false)
        {
            List<ClientDefine.S_Role> m_Role_List = ClientDataManager.CurrNewPlayerData.m_sRoleList;

            m_Target_Role = m_Role_List[RoleInfo.Active.m_currRoleIndex];
        }

        // The button name set in ReFreshUI is the slot index 1 to 3. It is stored in m_IsEnchant
        // so the next refresh shows the gain for this slot.
        int AttrIndex = int.Parse(Enchantbtn.name);
        m_IsEnchant = AttrIndex;
        CXMjlmEquipEnchant m_Packet = new CXMjlmEquipEnchant();
        m_Packet.m_EquipID = itemData.m_itemGuid;
        m_Packet.m_AttrIndex = AttrIndex;
        // Bag items are sent with object ID 0; equipped items carry the selected role's object ID.
        if (EquipP.Active.IsBagClick == false)
        {
            m_Packet.m_ObjID = (uint)m_Target_Role.m_objID;
        }
        else
        {
            m_Packet.m_ObjID = 0;
        }
        m_Packet.SetHeaderData();

        // Nothing on the panel changes here; the cells change only on a later UpdateEnchant.
        ClientDataManager.SendGamePacket(m_Packet);
    }

    /// <summary>
    /// Fills the cell for slot 1 from the first enchant attribute: name, level, current and next
    /// bonus, and the material needed for the next level. Each bonus is the level row's
    /// m_PropertyPromotion3 times the base m_EnchantAttrValue1, cast to int; promotion 2 with base
    /// 10 shows "+20".
    /// </summary>
    void EnchantCell3(EnchantCell m_enchantCell3, ClientDefine.S_Item item)
    {
       
        m_enchantCell3.m_BigFrame.spriteName = UIGlobal.GetEnchantFrame(3);
        AttrEnumData m_AttrEnum = DataTables.GetAttrEnumData((int)item.m_equip.m_data.m_EnchantAttrType1);

		// The name is set only for a non-negative attribute type; otherwise the label keeps
		// whatever text it had.
		if ( (int)item.m_equip.m_data.m_EnchantAttrType1 >= 0 )
		{
        	m_enchantCell3.m_AttrName.text = Global.GetString(m_AttrEnum.m_EnumExplain);
		}

        m_enchantCell3.m_Level.text = item.m_equip.m_nEnchantLevel1.ToString();

        // At level 0 or below, the current bonus is "+0" and the next value comes from row 1.
        if (item.m_equip.m_nEnchantLevel1 <= 0)
        {
            m_enchantCell3.CurrentAttrNum.text = "+0";

            EquipEnchantData m_Enchant = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel1 + 1);
            int BaseAttrValue = (int)(m_Enchant.m_PropertyPromotion3 * (int)item.m_equip.m_data.m_EnchantAttrValue1);
            m_enchantCell3.EnchantAttrNum.text = "+" + BaseAttrValue.ToString();
        }
        else
        {
            

            int BaseAttrValue = 0;
            EquipEnchantData m_Current_Enchant = null;
            // Levels above the cap reuse the cap row.
            if (item.m_equip.m_nEnchantLevel1 <= EquipEnchantLevel)
            {
                m_Current_Enchant = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel1);
            }
            else
            {
                m_Current_Enchant = DataTables.GetEquipEnchantData(EquipEnchantLevel);
            }
            BaseAttrValue = (int)(m_Current_Enchant.m_PropertyPromotion3 * (int)item.m_equip.m_data.m_EnchantAttrValue1);
            m_enchantCell3.CurrentAttrNum.text = "+" + BaseAttrValue.ToString();
            // A floating text with the current bonus appears only when this slot's button was the
            // last one clicked.
            if (m_IsEnchant == 1)
            {
                string m_AttrString = Global.GetString(m_AttrEnum.m_EnumExplain);
                m_AttrString += "+";
                m_AttrString += BaseAttrValue.ToString();

                TextLabel.Active.NewFastTextLabel(m_AttrString);
            }
            EquipEnchantData m_Next_Enchant = null;
            // At the cap the next row is the cap row again: with cap 5 and level 5, both labels
            // show the same value.
            if (item.m_equip.m_nEnchantLevel1 + 1 <= EquipEnchantLevel)
            {
                m_Next_Enchant = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel1 + 1);
            }
            else
            {
                m_Next_Enchant = DataTables.GetEquipEnchantData(EquipEnchantLevel);
            }

            int NextAttrValue = (int)(m_Next_Enchant.m_PropertyPromotion3 * (int)item.m_equip.m_data.m_EnchantAttrValue1);
            m_enchantCell3.EnchantAttrNum.text = "+" + NextAttrValue.ToString();
        }


        // The material row for the next level is clamped the same way; its quality, frame and icon
        // come from the item table.
        EquipEnchantData m_Next_Enchant_Equip = null;
        if(item.m_equip.m_nEnchantLevel1 + 1 <= EquipEnchantLevel)
        {
            m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel1 + 1);
        }else{
            m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(EquipEnchantLevel);
        }

        ItemData item_data = DataTables.GetItemData(m_Next_Enchant_Equip.m_ItemID3);
        m_enchantCell3.ColorBack.spriteName = UIGlobal.BGNameFromQuality(item_data.m_Quality);
        m_enchantCell3.Frame.spriteName = MailCell.frameNameFromQuality(item_data.m_Quality, item_data.m_ClassValue1, item_data.m_Type);
        ABLoader.setItemIcon(m_enchantCell3.Icon, item_data.m_Icon);

        // The owned count comes from the player's items by table ID and is 0 when none is held;
        // NeedNum is the row's m_ItemNum3.
        ClientDefine.S_Item item_data1 = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_Next_Enchant_Equip.m_ItemID3);
        if (item_data1 == null)
        {
            m_enchantCell3.TotalNum.text = "0";
        }
        else
        {
            m_enchantCell3.TotalNum.text = item_data1.m_num.ToString();
        }
        m_enchantCell3.NeedNum.text = m_Next_Enchant_Equip.m_ItemNum3.ToString();
    }

    /// <summary>
    /// Works like EnchantCell3, but for slot 2: it uses attribute type and value 2,
    /// m_nEnchantLevel2, m_PropertyPromotion4, m_ItemID4 and m_ItemNum4. Floating text shows when
    /// m_IsEnchant is 2.
    /// </summary>
    void EnchantCell4(EnchantCell m_enchantCell4, ClientDefine.S_Item item)
    {
        m_enchantCell4.m_BigFrame.spriteName = UIGlobal.GetEnchantFrame(4);
        AttrEnumData m_AttrEnum = DataTables.GetAttrEnumData((int)item.m_equip.m_data.m_EnchantAttrType2);
        
        if ( (int)item.m_equip.m_data.m_EnchantAttrType2 >= 0 )
		{
        	m_enchantCell4.m_AttrName.text = Global.GetString(m_AttrEnum.m_EnumExplain);
		}

        m_enchantCell4.m_Level.text = item.m_equip.m_nEnchantLevel2.ToString();

        // At level 0 or below, the current bonus is "+0" and the next value uses row 1.
        if (item.m_equip.m_nEnchantLevel2 <= 0)
        {
            m_enchantCell4.CurrentAttrNum.text = "+0";
            EquipEnchantData m_Current_Enchant = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel2 + 1);
            int BaseAttrValue = (int)(m_Current_Enchant.m_PropertyPromotion4 * (int)item.m_equip.m_data.m_EnchantAttrValue2);
            m_enchantCell4.EnchantAttrNum.text = "+" + BaseAttrValue.ToString();
        }
        else
        {
            int BaseAttrValue = 0;
            EquipEnchantData m_Current_Enchant = null;
            if (item.m_equip.m_nEnchantLevel2 <= EquipEnchantLevel)
            {
                m_Current_Enchant = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel2);
            }
            else
            {
                m_Current_Enchant = DataTables.GetEquipEnchantData(EquipEnchantLevel);
            }
            BaseAttrValue = (int)(m_Current_Enchant.m_PropertyPromotion4 * (int)item.m_equip.m_data.m_EnchantAttrValue2);
            m_enchantCell4.CurrentAttrNum.text = "+" + BaseAttrValue.ToString();
            if (m_IsEnchant == 2)
            {
                string m_AttrString = Global.GetString(m_AttrEnum.m_EnumExplain);
                m_AttrString += "+";
                m_AttrString += BaseAttrValue.ToString();

                TextLabel.Active.NewFastTextLabel(m_AttrString);
            }
            EquipEnchantData m_Next_Enchant = null;
            if (item.m_equip.m_nEnchantLevel2 + 1 <= EquipEnchantLevel)
            {
                m_Next_Enchant = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel2 + 1);
            }
            else
            {
                m_Next_Enchant = DataTables.GetEquipEnchantData(EquipEnchantLevel);
            }

            int NextAttrValue = (int)(m_Next_Enchant.m_PropertyPromotion4 * (int)item.m_equip.m_data.m_EnchantAttrValue2);
            m_enchantCell4.EnchantAttrNum.text = "+" + NextAttrValue.ToString();
        }

        // Material row for the next level, clamped to the cap.
        EquipEnchantData m_Next_Enchant_Equip = null;
        if (item.m_equip.m_nEnchantLevel2 + 1 <= EquipEnchantLevel)
        {
            m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel2 + 1);
        }
        else
        {
            m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(EquipEnchantLevel);
        }
        ItemData item_data = DataTables.GetItemData(m_Next_Enchant_Equip.m_ItemID4);
        m_enchantCell4.ColorBack.spriteName = UIGlobal.BGNameFromQuality(item_data.m_Quality);
        m_enchantCell4.Frame.spriteName = MailCell.frameNameFromQuality(item_data.m_Quality, item_data.m_ClassValue1, item_data.m_Type);
        ABLoader.setItemIcon(m_enchantCell4.Icon, item_data.m_Icon);

        ClientDefine.S_Item item_data1 = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_Next_Enchant_Equip.m_ItemID4);
        if (item_data1 == null)
        {
            m_enchantCell4.TotalNum.text = "0";
        }
        else
        {
            m_enchantCell4.TotalNum.text = item_data1.m_num.ToString();
        }
        m_enchantCell4.NeedNum.text = m_Next_Enchant_Equip.m_ItemNum4.ToString();
    }

    /// <summary>
    /// Works like EnchantCell3, but for slot 3: it uses attribute type and value 3,
    /// m_nEnchantLevel3, m_PropertyPromotion5, m_ItemID5 and m_ItemNum5. Floating text shows when
    /// m_IsEnchant is 3.
    /// </summary>
    void EnchantCell5(EnchantCell m_enchantCell5, ClientDefine.S_Item item)
    {
        m_enchantCell5.m_BigFrame.spriteName = UIGlobal.GetEnchantFrame(5);
        AttrEnumData m_AttrEnum = DataTables.GetAttrEnumData((int)item.m_equip.m_data.m_EnchantAttrType3);

		if ( (int)item.m_equip.m_data.m_EnchantAttrType3 >= 0 )
		{
        	m_enchantCell5.m_AttrName.text = Global.GetString(m_AttrEnum.m_EnumExplain);
		}

        m_enchantCell5.m_Level.text = item.m_equip.m_nEnchantLevel3.ToString();

        if (item.m_equip.m_nEnchantLevel3 <= 0)
        {
            m_enchantCell5.CurrentAttrNum.text = "+0";
            EquipEnchantData m_Current_Enchant = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel3 + 1);
            int BaseAttrValue = (int)(m_Current_Enchant.m_PropertyPromotion5 * (int)item.m_equip.m_data.m_EnchantAttrValue3);
            m_enchantCell5.EnchantAttrNum.text = "+" + BaseAttrValue.ToString();
        }
        else
        {
            int BaseAttrValue = 0;
            EquipEnchantData m_Current_Enchant = null;
            if (item.m_equip.m_nEnchantLevel3 <= EquipEnchantLevel)
            {
                m_Current_Enchant = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel3);
            }
            else
            {
                m_Current_Enchant = DataTables.GetEquipEnchantData(EquipEnchantLevel);
            }
            BaseAttrValue = (int)(m_Current_Enchant.m_PropertyPromotion5 * (int)item.m_equip.m_data.m_EnchantAttrValue3);
            m_enchantCell5.CurrentAttrNum.text = "+" + BaseAttrValue.ToString();
            if (m_IsEnchant == 3)
            {
                string m_AttrString = Global.GetString(m_AttrEnum.m_EnumExplain);
                m_AttrString += "+";
                m_AttrString += BaseAttrValue.ToString();

                TextLabel.Active.NewFastTextLabel(m_AttrString);
            }
            EquipEnchantData m_Next_Enchant = null;
            if (item.m_equip.m_nEnchantLevel3 + 1 <= EquipEnchantLevel)
            {
                m_Next_Enchant = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel3 + 1);
            }
            else
            {
                m_Next_Enchant = DataTables.GetEquipEnchantData(EquipEnchantLevel);
            }

            int NextAttrValue = (int)(m_Next_Enchant.m_PropertyPromotion5 * (int)item.m_equip.m_data.m_EnchantAttrValue3);
            m_enchantCell5.EnchantAttrNum.text = "+" + NextAttrValue.ToString();
        }

        // Material row for the next level, clamped to the cap.
        EquipEnchantData m_Next_Enchant_Equip = null;
        if (item.m_equip.m_nEnchantLevel3 + 1 <= EquipEnchantLevel)
        {
            m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(item.m_equip.m_nEnchantLevel3 + 1);
        }
        else
        {
            m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(EquipEnchantLevel);
        }
        ItemData item_data = DataTables.GetItemData(m_Next_Enchant_Equip.m_ItemID5);
        m_enchantCell5.ColorBack.spriteName = UIGlobal.BGNameFromQuality(item_data.m_Quality);
        m_enchantCell5.Frame.spriteName = MailCell.frameNameFromQuality(item_data.m_Quality, item_data.m_ClassValue1, item_data.m_Type);
        ABLoader.setItemIcon(m_enchantCell5.Icon, item_data.m_Icon);
        ClientDefine.S_Item item_data1 = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_Next_Enchant_Equip.m_ItemID5);
        // Both branches set NeedNum; only the owned count depends on whether the material is held.
        if (item_data1 == null)
        {
            m_enchantCell5.TotalNum.text = "0";
            m_enchantCell5.NeedNum.text = m_Next_Enchant_Equip.m_ItemNum5.ToString();
        }
        else
        {
            m_enchantCell5.TotalNum.text = item_data1.m_num.ToString();
            m_enchantCell5.NeedNum.text = m_Next_Enchant_Equip.m_ItemNum5.ToString();
        }
    }

    /// <summary>
    /// 更新返回的属性
    /// </summary>
    /// <param name="item">Item.</param>
    public void UpdateEnchant(ClientDefine.S_Item item)
    {
        // Redraws each existing cell with the returned item, choosing the fill method from the
        // cell name; a name outside 1 to 3 matches no case.
        foreach (GameObject g in m_EnchantCell)
        {
            EnchantCell m_enchantCell = g.GetComponent<EnchantCell>();
            int Attrindex = int.Parse(g.name);
            switch (Attrindex)
            {
                
                case 1:
                    EnchantCell3(m_enchantCell, item);
                    break;
                case 2:
                    EnchantCell4(m_enchantCell, item);
                    break;
                case 3:
                    EnchantCell5(m_enchantCell, item);
                    break;
            }
        }
    }
    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="AttrIndex">Attr index.</param>
    public void ShowTX(int AttrIndex)
    {
        // Runs as a coroutine so the effect can be removed after a delay.
        StartCoroutine(ShowTeXiao(AttrIndex));
    }

    IEnumerator ShowTeXiao(int AttrIndex)
    {
        if (m_EnchantSuccess == null)
        {
            m_EnchantSuccess = Resources.Load("Effect/Particles/EnchantSuccess") as GameObject;
        }
        EnchantCell m_enchantCell = null;
        GameObject m_Tx = null;
        // The effect goes under the icon of the cell whose name equals the slot; the first match
        // ends the search.
        foreach (GameObject obj in m_EnchantCell)
        {
            m_enchantCell = obj.GetComponent<EnchantCell>();
            int index = int.Parse(obj.name);
            if (index == AttrIndex)
            {
                m_Tx = NGUITools.AddChild(m_enchantCell.ItemObj, m_EnchantSuccess);

                break;
            }
        }
        // With no matching cell the coroutine only waits; otherwise the effect is destroyed after
        // 0.5 s.
        yield return new WaitForSeconds(0.5f);
        if (m_Tx != null)
        {
            Destroy(m_Tx);
        }
    }

    /// <summary>
    /// Finds the role with the given object ID and, under its item map keys 301 to 306, the item
    /// with the given guid. Returns true when that item's level for the slot is 0 or below. Returns
    /// false when no item matches or the slot is not 1 to 3; if several keys match, the last one
    /// wins.
    /// </summary>
    public bool IsFirstEnchant(ulong m_EquipID, uint m_ObjID, int m_AttrIndex)
    {
        List<ClientDefine.S_Role> m_Role_List = ClientDataManager.CurrNewPlayerData.m_sRoleList;

        ClientDefine.S_Item m_item = null;
        for (int i = 0; i < m_Role_List.Count; i++)
        {
            if ((uint)m_Role_List[i].m_objID != m_ObjID)
            {
                continue;
            }
            for (int mapindex = 301; mapindex <= 306; mapindex++)
            {
                if (m_Role_List[i].m_ItemMap.ContainsKey(mapindex) && m_Role_List[i].m_ItemMap[mapindex].m_itemGuid == m_EquipID)
                {
                    m_item = m_Role_List[i].m_ItemMap[mapindex];
                }
            }
        }

        if (m_item == null)
        {
            return false;
        }
        switch (m_AttrIndex)
        {
            case 1:
                if (m_item.m_equip.m_nEnchantLevel1 <= 0)
                {
                    return true;
                }
                return false;
            case 2:
                if (m_item.m_equip.m_nEnchantLevel2 <= 0)
                {
                    return true;
                }
                return false;
            case 3:
                if (m_item.m_equip.m_nEnchantLevel3 <= 0)
                {
                    return true;
                }

                return false;
            default:
                return false;
        }
    }
    /// <summary>
    /// 物品说明
    /// </summary>
    /// <param name="itemObj">Item object.</param>
    /// <param name="IsOver">If set to <c>true</c> is over.</param>
    void Press(GameObject itemObj, bool IsOver)
    {
        // The slot comes from the icon's parent, the cell named in ReFreshUI. A press shows a
        // tooltip for the material of the next level, clamped to the cap; a release closes it.
        int Attrindex = int.Parse(itemObj.transform.parent.name);
        if (IsOver)
        {
            EquipEnchantData m_Next_Enchant_Equip = null;
            ItemData item_data = null;

            if (Attrindex == 1)
            {
                if (itemData.m_equip.m_nEnchantLevel1 + 1 <= EquipEnchantLevel)
                {
                    m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel1 + 1);
                }
                else
                {
                    m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(EquipEnchantLevel);
                }
                item_data = DataTables.GetItemData(m_Next_Enchant_Equip.m_ItemID3);
            }
            else if (Attrindex == 2)
            {
                if (itemData.m_equip.m_nEnchantLevel2 + 1 <= EquipEnchantLevel)
                {
                    m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel2 + 1);
                }
                else
                {
                    m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(EquipEnchantLevel);
                }
                item_data = DataTables.GetItemData(m_Next_Enchant_Equip.m_ItemID4);
            }
            else if (Attrindex == 3)
            {
                if (itemData.m_equip.m_nEnchantLevel3 + 1 <= EquipEnchantLevel)
                {
                    m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(itemData.m_equip.m_nEnchantLevel3 + 1);
                }
                else
                {
                    m_Next_Enchant_Equip = DataTables.GetEquipEnchantData(EquipEnchantLevel);
                }
                item_data = DataTables.GetItemData(m_Next_Enchant_Equip.m_ItemID5);
            }

            // A slot outside 1 to 3 leaves item_data null, so no tooltip opens.
            if (item_data != null)
            {
                ItemToolTips.Active.ShowTips(itemObj, item_data);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    /// <summary>
    /// Queue entry that pairs a cell with the local position it moves to.
    /// </summary>
    public class AcquireData
    {
        public GameObject EnchantObj;
        public Vector3 m_Postion = Vector3.zero;

        public AcquireData(GameObject Obj, Vector3 Pos)
        {
            this.EnchantObj = Obj;
            this.m_Postion = Pos;
        }
    }
    /// <summary>
    /// One queue shared by all four open and close paths; Open replaces it.
    /// </summary>
    Queue<AcquireData> acquireQueue = new Queue<AcquireData>();
    /// <summary>
    /// True while a repeater runs. The Show method that starts the repeater decides which Animate
    /// method drains the queue, so entries added while another repeater runs are handled by that
    /// one.
    /// </summary>
    bool invoking = false;

    /// <summary>
    /// 出场动画
    /// </summary>
    /// <param name="Pos">Position.</param>
    public void ShowOpen(GameObject Obj, Vector3 Pos)
    {
        // Queues the cell and starts the repeater if none is running: the first tick comes after
        // 0.001 s, then one every SHOW_INTERVAL.
        acquireQueue.Enqueue(new AcquireData(Obj, Pos));
        if (!invoking)
        {
            // The method name is passed as a string, so renaming ShowOpenAnimate breaks both this
            // call and CancelInvoke.
            InvokeRepeating("ShowOpenAnimate", 0.001f, SHOW_INTERVAL);
            invoking = true;
        }
    }

    void ShowOpenAnimate()
    {
        // An empty queue stops the repeater and clears the flag, so the next Show call starts a
        // new one.
        if (acquireQueue.Count <= 0)
        {
            CancelInvoke("ShowOpenAnimate");
            invoking = false;
            return;
        }

        AcquireData AcquirePostion = acquireQueue.Dequeue();
        EnchantCell m_enchantCell = AcquirePostion.EnchantObj.GetComponent<EnchantCell>();
        // An entry without an EnchantCell is dropped and the repeater keeps going.
        if (m_enchantCell == null)
        {
            return;
        }
        m_enchantCell.MainTweenScale.enabled = true;
        m_enchantCell.MainTweenScale.PlayForward();
        // The move waits 0.1 s, then takes 0.1 s with ease-out, while the scale tween plays
        // forward.
        float m_Time = 0.1f;
        Hashtable h = new Hashtable();
        h["delay"] = m_Time;
        h["position"] = AcquirePostion.m_Postion;
        h["islocal"] = true;
        h["easetype"] = iTween.EaseType.easeOutExpo;
        h["time"] = 0.1f;

        iTween.MoveTo(AcquirePostion.EnchantObj, h);
    }

    /// <summary>
    /// 出场动画带缩放值
    /// </summary>
    /// <param name="Pos">Position.</param>
    public void ShowOpenTween(GameObject Obj, Vector3 Pos)
    {

        // Same as ShowOpen, but the queue is drained by ShowOpenTweenAnimate, which moves without
        // delay.
        acquireQueue.Enqueue(new AcquireData(Obj, Pos));
        if (!invoking)
        {
            InvokeRepeating("ShowOpenTweenAnimate", 0.001f, SHOW_INTERVAL);
            invoking = true;
        }
    }

    void ShowOpenTweenAnimate()
    {
        if (acquireQueue.Count <= 0)
        {
            CancelInvoke("ShowOpenTweenAnimate");
            invoking = false;
            return;
        }

        AcquireData AcquirePostion = acquireQueue.Dequeue();
        EnchantCell m_enchantCell = AcquirePostion.EnchantObj.GetComponent<EnchantCell>();

        // The scale tween and the move start together.
        m_enchantCell.MainTweenScale.enabled = true;
        m_enchantCell.MainTweenScale.PlayForward();
        Hashtable h = new Hashtable();

        h["position"] = AcquirePostion.m_Postion;
        h["islocal"] = true;
        h["easetype"] = iTween.EaseType.easeOutExpo;
        h["time"] = 0.1f;

        iTween.MoveTo(AcquirePostion.EnchantObj, h);
    }


    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="CloseBtn">Close button.</param>
    void Close(GameObject CloseBtn)
    {
        // The exit animation depends on how many cells exist, and the wait passed to
        // waitShowCloseAnimate grows by 0.3 s per cell.
        switch (m_EnchantCell.Count)
        {
            case 1:
                EnchantCell m_SingleCell = m_EnchantCell[0].GetComponent<EnchantCell>();
                m_SingleCell.MainTweenScale.enabled = true;
                m_SingleCell.MainTweenScale.PlayReverse();
                StartCoroutine(waitShowCloseAnimate(0.3f));
                break;
            case 2:

                // With two cells, the right one (index 1) is queued first, then the left, and both
                // shrink while moving back to the origin.
                for (int i = 1; i >= 0; i--)
                {
                    ShowCloseTween(m_EnchantCell[i], Vector3.zero);
                }
                StartCoroutine(waitShowCloseAnimate(0.6f));
                
                break;
            case 3:

                // With three cells, the centre is queued first, then right, then left; ShowClose
                // slides each to the origin and shrinks it after the move.
                ShowClose(m_EnchantCell[1], Vector3.zero);
                for (int i = 2; i >= 0; i--)
                {
                    switch (i)
                    {

                        case 0:
                            ShowClose(m_EnchantCell[i], Vector3.zero);
                            break;
                        case 2:
                            ShowClose(m_EnchantCell[i], Vector3.zero);
                            break;
                    }
                }
                StartCoroutine(waitShowCloseAnimate(0.9f));
                break;
        }
    }

    /// <summary>
    /// 退出动画带缩放值
    /// </summary>
    /// <param name="Pos">Position.</param>
    public void ShowCloseTween(GameObject Obj, Vector3 Pos)
    {
        // Queues an exit entry; its drain plays the scale tween in reverse while moving.
        acquireQueue.Enqueue(new AcquireData(Obj, Pos));
        if (!invoking)
        {
            InvokeRepeating("ShowCloseTweenAnimate", 0.001f, SHOW_INTERVAL);
            invoking = true;
        }
        
    }

    void ShowCloseTweenAnimate()
    {
        if (acquireQueue.Count <= 0)
        {
            CancelInvoke("ShowCloseTweenAnimate");
            invoking = false;
            return;
        }

        AcquireData AcquirePostion = acquireQueue.Dequeue();
        EnchantCell m_enchantCell = AcquirePostion.EnchantObj.GetComponent<EnchantCell>();

        m_enchantCell.MainTweenScale.enabled = true;
        m_enchantCell.MainTweenScale.PlayReverse();
        Hashtable h = new Hashtable();

        h["position"] = AcquirePostion.m_Postion;
        h["islocal"] = true;
        h["easetype"] = iTween.EaseType.easeOutExpo;
        h["time"] = 0.1f;

        iTween.MoveTo(AcquirePostion.EnchantObj, h);
    }

    /// <summary>
    /// 退出动画
    /// </summary>
    /// <param name="Pos">Position.</param>
    public void ShowClose(GameObject Obj, Vector3 Pos)
    {

        // Queues an exit entry; ShowCloseAnimate moves the cell first and shrinks it only when the
        // move completes.
        acquireQueue.Enqueue(new AcquireData(Obj, Pos));
        if (!invoking)
        {
            InvokeRepeating("ShowCloseAnimate", 0.001f, SHOW_INTERVAL);
            invoking = true;
        }
    }
    void ShowCloseAnimate()
    {
        if (acquireQueue.Count <= 0)
        {
            CancelInvoke("ShowCloseAnimate");
            invoking = false;
            return;
        }
        AcquireData AcquirePostion = acquireQueue.Dequeue();
        EnchantCell m_enchantCell = AcquirePostion.EnchantObj.GetComponent<EnchantCell>();

        Hashtable h = new Hashtable();
        h["position"] = AcquirePostion.m_Postion;
        h["islocal"] = true;
        h["easetype"] = iTween.EaseType.easeOutExpo;
        h["time"] = 0.1f;
        // iTween calls WaitMoveAnimate on this panel's object with the cell as argument, so the
        // string must match the method name.
        h["oncomplete"] = "WaitMoveAnimate";
        h["oncompletetarget"] = gameObject;
        h["oncompleteparams"] = AcquirePostion.EnchantObj;


        iTween.MoveTo(AcquirePostion.EnchantObj, h);
    }

    /// <summary>
    /// Move-complete callback that plays the cell's scale tween in reverse.
    /// </summary>
    void WaitMoveAnimate(GameObject obj)
    {
        EnchantCell m_enchantCell = obj.GetComponent<EnchantCell>();

        m_enchantCell.MainTweenScale.enabled = true;
        m_enchantCell.MainTweenScale.PlayReverse();
    }
    /// <summary>
    /// Fades out after time - 0.3 s and deactivates MainObj time seconds after that, 2 × time - 0.3
    /// s in all. For 0.9 the fade starts at 0.6 s and the panel hides at 1.5 s; for 0.3 the fade
    /// starts at once.
    /// </summary>
    IEnumerator waitShowCloseAnimate(float time)
    {
        yield return new WaitForSeconds(time - 0.3f);

        m_Alpha.enabled = true;
        m_Alpha.PlayReverse();

        yield return new WaitForSeconds(time);
        MainObj.SetActive(false);
    }
}
