/*
 * Drives the equipment breakdown panel. It shows one piece's icon, name, enchant level and fight
 * value, plus the coins and up to two material stacks that a breakdown returns. Open and RefreshUI
 * handle a single piece, while OpenAllEquipDecompose sums the returns over a list. IsAllEquip, set
 * by the two open methods, decides whether the Decompose button sends this piece's packet or hands
 * off to AllEquipDecompose. RefreshUI stores m_itemData for SendDecomposeEquip and the equipment
 * tooltip. Both refresh methods fill m_itemInfo, which the material-slot tooltips read.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipDecompose : MonoBehaviour
{
    public UISprite BackColor;
    public UITexture Icon;
    public UISprite ColorFrame;
    public UILabel Level;
    public UILabel NameLabel;
    public UILabel MoneyLabel;
    public UILabel EnchantLevel;
    public UILabel FightValue;
    public GameObject Decompose;
    public TweenScale MainTween;


    public GameObject CoinMoneyObj;
    public GameObject CloseBtn;

    public GameObject m_SingleItem;
    public UILabel m_Des;

    public GameObject m_BlackBack;


    /// <summary>
    /// Needs at least two entries: slot 0 shows the first material and slot 1 the second. Press
    /// reads the slot index from each object's name.
    /// </summary>
    [SerializeField]
    public List<BagItem> m_BagItem = new List<BagItem>();

    /// <summary>
    /// Set only by RefreshUI after its table lookup succeeds. A failed refresh leaves the previous
    /// piece here.
    /// </summary>
    private ClientDefine.S_Item m_itemData;

    public UILabel m_TitleLabel;//分   解
    public UILabel m_Enchantlevel;//强  化
    public UILabel m_FightValue;//战斗力


    public UILabel m_BagItemNum1;//碎片1
    public UILabel m_BagItemNum2;//碎片2
    public UILabel m_MontyNum;//大圣币

    public UILabel m_FenJie;//分解按钮的
    public UILabel m_OkLabel;//确定按钮的

    /// <summary>
    /// Table rows behind the two material slots, indexed like m_BagItem. A null entry means the
    /// slot is hidden and its tooltip stays closed.
    /// </summary>
    ItemData[] m_itemInfo = new ItemData[2];



    bool IsAllEquip = false; //用来判断是不是全部分解的装备

    /// <summary>
    /// Only Awake assigns this. The Active getter creates the panel from the resource path when it
    /// is still null, then returns whatever this holds afterwards.
    /// </summary>
    public static EquipDecompose _Active = null;
    public static EquipDecompose Active
    {
        get
        {
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/EquipDecompose");
            }
            return _Active;
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (_Active == null)
        {
            _Active = this;
        }

        UIEventListener.Get(Decompose).onClick = DecomposeEquip;

        UIEventListener.Get(CloseBtn).onClick = Close;

        m_Des.text = Global.GetErrorString("28667");


    }





    void Start()
    {
        foreach (BagItem item in m_BagItem)
        {


            // Subscribed in Start, so every listed slot shows or hides its material tooltip on
            // press and release.
            UIEventListener.Get(item.ItemObj).onPress += Press;
        }


        UIEventListener.Get(BackColor.gameObject).onPress += OnPress; //用来弹出装备的Tips

        m_TitleLabel.text = Global.GetErrorString("28018");//分   解
        m_Enchantlevel.text = Global.GetErrorString("28002") + ":";//强  化
        m_FightValue.text = Global.GetErrorString("28003") + "+";//战斗力


        m_BagItemNum1.text = Global.GetErrorString("28014");//碎片1
        m_BagItemNum2.text = Global.GetErrorString("28014");//碎片2
        m_MontyNum.text = Global.GetErrorString("28014");//大圣币

        m_FenJie.text = Global.GetErrorString("28019");//分解按钮的
        m_OkLabel.text = Global.GetErrorString("3000077");//确定按钮的

    }

    // Update is called once per frame
    void Update()
    {

    }

    void DecomposeEquip(GameObject decompose)
    {
        // In the all-equipment mode the request goes to AllEquipDecompose, and this panel's
        // m_itemData is not used.
        if (IsAllEquip)
        {
            AllEquipDecompose.Active.SendAllEquipDecompose();

        }
        else
        {
            if (m_itemData != null)
            {
                // Pieces of quality 4 or higher get a message box of type DeCompose instead of an
                // immediate packet. Lower qualities send at once. With no stored piece, nothing
                // happens.
                if (m_itemData.m_data.m_Quality >= 4)
                {
                    MsgBox.Active.getMsgBox("1000008", MsgBox.MsgBoxType.DeCompose);


                }
                else
                {
                    SendDecomposeEquip();
                }


            }
        }



    }

    /// <summary>
    /// Reads m_itemData without a null check, so RefreshUI must already have stored a piece.
    /// </summary>
    public void SendDecomposeEquip()
    {
        CXMjlmEquipDecompose cSEData = new CXMjlmEquipDecompose();

        //复制属性
        cSEData.m_EquipID = m_itemData.m_itemGuid;

        //设置包头,在最后设置包头不然属性会在新的数值
        cSEData.SetHeaderData();


        ClientDataManager.SendGamePacket(cSEData);

    }



    /// <summary>
    /// 打开装备分解界面
    /// </summary>
    /// <param name="itemData"></param>
    public void Open(ClientDefine.S_Item itemData)
    {
        // Clears the all-equipment mode so that the Decompose button acts on this single piece.
        IsAllEquip = false;

        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);


        MainTween.gameObject.SetActive(true);
        MainTween.enabled = true;
        MainTween.PlayForward();

        RefreshUI(itemData);
    }



    /// <summary>
    /// 关闭装备分解界面
    /// </summary>
    public void Close(GameObject closeBtn)
    {
        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, false);

        NGUITools.SetActive(m_BlackBack, false);

        MainTween.PlayReverse();
    }
    /// <summary>
    /// 刷新装备分解界面
    /// </summary>
    public void RefreshUI(ClientDefine.S_Item itemData)
    {
        // The layout is reset before the null checks, so even a null or unknown item leaves the
        // single-piece layout showing.
        m_Des.transform.localPosition = new Vector3(-208, -150, 0);
        m_SingleItem.SetActive(true);



        if (itemData == null)
        {
            return;


        }
        ItemData EquipItem = DataTables.GetItemData(itemData.m_tableID);

        if (EquipItem == null)
        {
            return;
        }
        m_itemData = itemData;

        //刷新装备信息
        BackColor.spriteName = UIGlobal.BGNameFromQuality(EquipItem.m_Quality);
        ColorFrame.spriteName = MailCell.frameNameFromQuality(EquipItem.m_Quality, EquipItem.m_ClassValue1, EquipItem.m_Type);
        ABLoader.setItemIcon(Icon, EquipItem.m_Icon);
        NameLabel.text = Global.GetString(EquipItem.m_Name);
        NameLabel.color = Global.colorOfQuality(EquipItem.m_Quality);
        EnchantLevel.text = itemData.m_equip.m_level.ToString();

        // Multiplier taken from the piece's upgrade level and quality. Each attribute term below
        // is multiplier × value × FightValueParam, and attributes with no table entry add nothing.
        float iEquipQualityR = DataTables.GetPromotionEquipLevelUp(itemData.m_equip.m_level, itemData.m_data.m_Quality);

        float FightValueCount = 0;
        AttrEnumData attrInfo1 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_BaseAttrType);
        if (attrInfo1 != null)
        {
            FightValueCount += iEquipQualityR * itemData.m_equip.m_data.m_BaseAttrValue * attrInfo1.m_FightValueParam;
        }

        AttrEnumData ExAttrInfo1 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_ExAttrType1);
        if (ExAttrInfo1 != null)
        {
            FightValueCount += iEquipQualityR * itemData.m_equip.m_data.m_ExAttrValue1 * ExAttrInfo1.m_FightValueParam;
        }

        AttrEnumData ExAttrInfo2 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_ExAttrType2);
        if (ExAttrInfo2 != null)
        {
            FightValueCount += iEquipQualityR * itemData.m_equip.m_data.m_ExAttrValue2 * ExAttrInfo2.m_FightValueParam;
        }

        AttrEnumData ExAttrInfo3 = DataTables.GetAttrEnumData((int)itemData.m_equip.m_data.m_ExAttrType3);
        if (ExAttrInfo3 != null)
        {
            FightValueCount += iEquipQualityR * itemData.m_equip.m_data.m_ExAttrValue3 * ExAttrInfo3.m_FightValueParam;
        }



        // The float is truncated before the integer division. For example, a multiplier of 1.2
        // with base value 100 and param 5 gives 600, and with no extra attributes the label shows
        // 60.
        FightValue.text = ((int)FightValueCount / 10).ToString();



        if (itemData == null)
        {
            return;
        }
        //刷新分解物品信息
        EquipDecomposeData DecomposeData = DataTables.GetEquipDecomposeData(EquipItem.m_Quality);

        if (itemData == null)
        {

            return;
        }
        //分解的费用要在之前消耗掉的大圣币上叠加
        int LevelUpNum = 0;
        // Level 0 skips the loop. Example: a base m_Gold of 1000 and level costs of 100, 200 and
        // 300 for a level-3 piece sum to 600, so CoinNum = 1000 + 300 = 1300.
        for (int i = 1; i <= itemData.m_equip.m_level; i++)
        {
            LevelUpNum += DataTables.GetCostEquipLevelUp(i, itemData.m_data.m_Quality);
        }

        int CoinNum = DecomposeData.m_Gold;

        CoinNum += (int)(0.5f * LevelUpNum);

        MoneyLabel.text = CoinNum.ToString();


        //分解的强化部分的材料，暂时只考虑一个碎片
        int ItemNum1 = 0;

        int ItemNum2 = 0;

        // Enchant rows start at level 2, and any level above 10 reuses row 10. Enchant track 1
        // pays in m_ItemID3, track 2 in m_ItemID4 and track 3 in m_ItemID5. A cost counts toward
        // slot 1 or slot 2 only when its item matches that slot's material; anything else is
        // ignored.
        for (int i = 2; i <= itemData.m_equip.m_nEnchantLevel1; i++)
        {
            int level = i > 10 ? 10 : i;
            EquipEnchantData EquipEnchant = DataTables.GetEquipEnchantData(level);

            if (DecomposeData.m_ItemID1 == EquipEnchant.m_ItemID3)
            {
                ItemNum1 += (int)EquipEnchant.m_ItemNum3;
            }
            else if(DecomposeData.m_ItemID2 == EquipEnchant.m_ItemID3)
            {
                ItemNum2 += (int)EquipEnchant.m_ItemNum3;
            }
        }

        // Example: an enchant level of 3 on this track adds rows 2 and 3. If each row costs 4 of
        // the first material, ItemNum1 rises by 8.
        for (int i = 2; i <= itemData.m_equip.m_nEnchantLevel2; i++)
        {
            int level = i > 10 ? 10 : i;
            EquipEnchantData EquipEnchant = DataTables.GetEquipEnchantData(level);

            if (DecomposeData.m_ItemID1 == EquipEnchant.m_ItemID4)
            {
                ItemNum1 += (int)EquipEnchant.m_ItemNum4;
            }
            else if (DecomposeData.m_ItemID2 == EquipEnchant.m_ItemID4)
            {
                ItemNum2 += (int)EquipEnchant.m_ItemNum4;
            }

        }



        for (int i = 2; i <= itemData.m_equip.m_nEnchantLevel3; i++)
        {
            int level = i > 10 ? 10 : i;
            EquipEnchantData EquipEnchant = DataTables.GetEquipEnchantData(level);

            if (DecomposeData.m_ItemID1 == EquipEnchant.m_ItemID5)
            {
                ItemNum1 += (int)EquipEnchant.m_ItemNum5;


            }

            else if (DecomposeData.m_ItemID2 == EquipEnchant.m_ItemID5)
            {
                ItemNum2 += (int)EquipEnchant.m_ItemNum5;
            }

        }



        if (DecomposeData.m_ItemID1 > 0)
        {
            m_BagItem[0].ItemObj.SetActive(true);
            ItemData ItemData1 = DataTables.GetItemData(DecomposeData.m_ItemID1);
            m_BagItem[0].BackColor.spriteName = UIGlobal.BGNameFromQuality(ItemData1.m_Quality);
            m_BagItem[0].ColorFrame.spriteName = MailCell.frameNameFromQuality(ItemData1.m_Quality, ItemData1.m_ClassValue1, ItemData1.m_Type);
            ABLoader.setItemIcon(m_BagItem[0].Icon, ItemData1.m_Icon);
            // Half the enchant materials, truncated, are added to the base amount. With ItemNum1 =
            // 8 and a base of 2, the slot shows 4 + 2 = 6.
            m_BagItem[0].Num.text = ((int)(0.5f * ItemNum1) + DecomposeData.m_ItemNum1).ToString();
            m_itemInfo[0] = ItemData1;
        }
        else
        {
            m_BagItem[0].ItemObj.SetActive(false);
            m_itemInfo[0] = null;
        }

        if (DecomposeData.m_ItemID2 > 0)
        {
            // The coin row moves to y -86 when the second slot is shown, and up to -22 when it is
            // hidden.
            CoinMoneyObj.transform.localPosition = new Vector3(0, -86, CoinMoneyObj.transform.localPosition.z);
            m_BagItem[1].ItemObj.SetActive(true);
            ItemData ItemData2 = DataTables.GetItemData(DecomposeData.m_ItemID2);
            m_BagItem[1].BackColor.spriteName = UIGlobal.BGNameFromQuality(ItemData2.m_Quality);
            m_BagItem[1].ColorFrame.spriteName = MailCell.frameNameFromQuality(ItemData2.m_Quality, ItemData2.m_ClassValue1, ItemData2.m_Type);
            ABLoader.setItemIcon(m_BagItem[1].Icon, ItemData2.m_Icon);

            m_BagItem[1].Num.text = ((int)(0.5f * ItemNum2) + DecomposeData.m_ItemNum2).ToString();
            m_itemInfo[1] = ItemData2;

        }
        else
        {
            CoinMoneyObj.transform.localPosition = new Vector3(0, -22, CoinMoneyObj.transform.localPosition.z);
            m_BagItem[1].ItemObj.SetActive(false);
            m_itemInfo[1] = null;
        }

    }

    void Press(GameObject itemObj, bool IsOver)
    {

        // Slot objects must be named BagItem0 or BagItem1. The suffix is parsed as the m_itemInfo
        // index, and any other name makes int.Parse throw.
        int BagItemNum = int.Parse(itemObj.name.Replace("BagItem", string.Empty));

        // IsOver is true on press and false on release, so the tooltip shows only while the slot
        // is held.
        if (IsOver)
        {

            ItemData itemInfo = m_itemInfo[BagItemNum];
            if (itemInfo != null)
            {
                ItemToolTips.Active.ShowTips(itemObj, itemInfo);
            }
        }
        else
        {



            ItemToolTips.Active.Close();
        }
    }

    void OnPress(GameObject itemObj, bool IsOver)
    {
        if (IsOver)
        {
            // Looks the piece up again by table ID so the tooltip matches the piece that RefreshUI
            // last stored.
            if (m_itemData != null)
            {
                ItemData EquipItem = DataTables.GetItemData(m_itemData.m_tableID);
                if (EquipItem != null)
                {
                    ItemToolTips.Active.ShowTips(itemObj, EquipItem);
                }
            }


        }
        else
        {



            ItemToolTips.Active.Close();
        }



    }

    /// <summary>
    /// 全部分解时打开分解界面
    /// </summary>
    /// <param name="m_BagItemData"></param>
    public void OpenAllEquipDecompose(List<ClientDefine.S_Item> m_BagItemData)
    {
        // Switches the Decompose button to the all-equipment path until Open is called again. It
        // shows the black backdrop instead of the bag background, and Close hides both.
        IsAllEquip = true;

        NGUITools.SetActive(m_BlackBack, true);

        MainTween.gameObject.SetActive(true);
        MainTween.enabled = true;
        MainTween.PlayForward();


        // Moves the description up and hides the single-piece block, because only the summed
        // returns are shown in this mode.
        m_Des.transform.localPosition = new Vector3(-208, 161, 0);
        m_SingleItem.SetActive(false);



        //刷新UI

        RefreshAllEquipDecompose(m_BagItemData);



    }



    /// <summary>
    /// 全部分解时设置UI数据
    /// </summary>
    /// <param name="m_BagItemData"></param>
    void RefreshAllEquipDecompose(List<ClientDefine.S_Item> m_BagItemData)
    {

        int Money = 0;

        int AddItemNum1 =0;
        int AddItemNum2 = 0;

        // Per piece, coins and materials are computed the same way as in RefreshUI and then
        // summed. Any null entry or unknown table ID returns immediately, so no totals are written
        // for that call.
        for (int i = 0; i < m_BagItemData.Count; i++)
        {

            ClientDefine.S_Item itemData = m_BagItemData[i];
            if (itemData == null)
            {
                return;
            }
            ItemData EquipItem = DataTables.GetItemData(itemData.m_tableID);
            if (EquipItem == null)
            {
                return;
            }

            // Enchant materials of this piece, summed below the same way as a single breakdown.
            int ItemNum1 = 0;

            int ItemNum2 = 0;


            //刷新分解物品信息
            if (itemData == null)
            {

                return;
            }

            //刷新分解物品信息
            EquipDecomposeData DecomposeData = DataTables.GetEquipDecomposeData(EquipItem.m_Quality);

            // Enchant track 1 pays in m_ItemID3, checked against this piece's two materials.
            // Levels above 10 reuse row 10.
            for (int k = 2; k <= itemData.m_equip.m_nEnchantLevel1; k++)
            {
                EquipEnchantData EquipEnchant = DataTables.GetEquipEnchantData(k > 10 ? 10 : k);
                if (DecomposeData.m_ItemID1 == EquipEnchant.m_ItemID3)
                {
                    ItemNum1 += (int)EquipEnchant.m_ItemNum3;
                }
                else if (DecomposeData.m_ItemID2 == EquipEnchant.m_ItemID3)
                {
                    ItemNum2 += (int)EquipEnchant.m_ItemNum3;
                }
            }

            // Enchant track 2 pays in m_ItemID4.
            for (int k = 2; k <= itemData.m_equip.m_nEnchantLevel2; k++)
            {
                EquipEnchantData EquipEnchant = DataTables.GetEquipEnchantData(k > 10 ? 10 : k);
                if (DecomposeData.m_ItemID1 == EquipEnchant.m_ItemID4)
                {
                    ItemNum1 += (int)EquipEnchant.m_ItemNum4;
                }
                else if (DecomposeData.m_ItemID2 == EquipEnchant.m_ItemID4)
                {
                    ItemNum2 += (int)EquipEnchant.m_ItemNum4;
                }
            }

            // Enchant track 3 pays in m_ItemID5.
            for (int k = 2; k <= itemData.m_equip.m_nEnchantLevel3; k++)
            {
                EquipEnchantData EquipEnchant = DataTables.GetEquipEnchantData(k > 10 ? 10 : k);
                if (DecomposeData.m_ItemID1 == EquipEnchant.m_ItemID5)
                {
                    ItemNum1 += (int)EquipEnchant.m_ItemNum5;
                }
                else if (DecomposeData.m_ItemID2 == EquipEnchant.m_ItemID5)
                {
                    ItemNum2 += (int)EquipEnchant.m_ItemNum5;
                }
            }

            //分解的费用要在之前消耗掉的大圣币上叠加
            int LevelUpNum = 0;
            for (int j = 1; j <= itemData.m_equip.m_level; j++)
            {
                LevelUpNum += DataTables.GetCostEquipLevelUp(j, itemData.m_data.m_Quality);
            }

            int CoinNum = DecomposeData.m_Gold;

            CoinNum += (int)(0.5f * LevelUpNum);

            // Example: two pieces returning 1300 and 700 coins give a label of 2000.
            Money += CoinNum;



            // Slot sprites and m_itemInfo are rewritten on every pass, so they reflect the last
            // piece's breakdown table. Amounts are added only for pieces whose table lists that
            // material.
            if (DecomposeData.m_ItemID1 > 0)
            {
                m_BagItem[0].ItemObj.SetActive(true);
                ItemData ItemData1 = DataTables.GetItemData(DecomposeData.m_ItemID1);
                m_BagItem[0].BackColor.spriteName = UIGlobal.BGNameFromQuality(ItemData1.m_Quality);
                m_BagItem[0].ColorFrame.spriteName = MailCell.frameNameFromQuality(ItemData1.m_Quality, ItemData1.m_ClassValue1, ItemData1.m_Type);
                ABLoader.setItemIcon(m_BagItem[0].Icon, ItemData1.m_Icon);
                AddItemNum1 += ((int)(0.5f * ItemNum1) + DecomposeData.m_ItemNum1);
                m_itemInfo[0] = ItemData1;
            }
            else
            {
                m_BagItem[0].ItemObj.SetActive(false);
                m_itemInfo[0] = null;
            }

            if (DecomposeData.m_ItemID2 > 0)
            {
                CoinMoneyObj.transform.localPosition = new Vector3(0, -86, CoinMoneyObj.transform.localPosition.z);
                m_BagItem[1].ItemObj.SetActive(true);
                ItemData ItemData2 = DataTables.GetItemData(DecomposeData.m_ItemID2);
                m_BagItem[1].BackColor.spriteName = UIGlobal.BGNameFromQuality(ItemData2.m_Quality);
                m_BagItem[1].ColorFrame.spriteName = MailCell.frameNameFromQuality(ItemData2.m_Quality, ItemData2.m_ClassValue1, ItemData2.m_Type);
                ABLoader.setItemIcon(m_BagItem[1].Icon, ItemData2.m_Icon);

                AddItemNum2 += ((int)(0.5f * ItemNum2) + DecomposeData.m_ItemNum2);
                m_itemInfo[1] = ItemData2;

            }
            else
            {
                CoinMoneyObj.transform.localPosition = new Vector3(0, -22, CoinMoneyObj.transform.localPosition.z);
                m_BagItem[1].ItemObj.SetActive(false);
                m_itemInfo[1] = null;
            }

        }


        // Totals are written only after the loop. An empty list sets the coins to 0 and leaves the
        // slot visibility as it was.
        MoneyLabel.text = Money.ToString();

        // A slot's number is written only if the slot is active, which after the loop depends on
        // the last processed piece.
        if (m_BagItem[0].ItemObj.activeSelf)
        {
            m_BagItem[0].Num.text = AddItemNum1.ToString();
        }

        if (m_BagItem[1].ItemObj.activeSelf)
        {
            m_BagItem[1].Num.text = AddItemNum2.ToString();
        }


    }


    /// <summary>
    /// One material slot: its root object, which Press looks up by name, plus the sprites, icon and
    /// amount label it fills.
    /// </summary>
    [System.Serializable]
    public class BagItem
    {
        public GameObject ItemObj;
        public UISprite BackColor;
        public UITexture Icon;
        public UISprite ColorFrame;
        public UILabel Num;
    }
}
