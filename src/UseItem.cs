/*
 * A popup for choosing how many of one bag item to use or sell. It works as a singleton: Awake
 * registers the first instance, and the Active getter asks UIBagFuntionClick to build the panel
 * when none is registered. Open plays the scale tween and calls RefreshUI, which picks the layout
 * and the per-unit value from Tips.Active.m_buttonType. The +1, -1, +10 and -10 buttons change the
 * chosen count. That count lives only in the Num label text, which each step parses back, clamps
 * against the owned amount and uses to recompute the total. Holding a ten-step button repeats it
 * from Update, and confirming hands off to Tips.Active.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UseItem : MonoBehaviour
{
    /// <summary>
    /// Compared against ItemData.m_ClassID; Exp is the only value this class checks.
    /// </summary>
    public enum ItemClassType
    {
        None = 0,
        //金额道具
        Gold = 101,
        //金额宝箱
        GoldBox = 102,
        //技能道具
        JiNeng = 401,
        //经验物品
        Exp = 701,
        //图纸碎片
        TuzhiSuipian = 601,
        //宝石
        BaoShi = 901,
        //宝箱
        BaoXiang = 801,
    }
    public GameObject m_AddTen;
    public GameObject m_Add;
    public GameObject m_ReduceTen;
    public GameObject m_Reduce;
    public GameObject m_Ok;
    public UISprite BackColor;
    public UITexture Icon;
    public UISprite ColorFrame;
    public UILabel NameLabel;
    public UILabel Num;
    public UILabel TotalNum;
    public UILabel TotalPrice;
    public TweenPosition MainTween;
    public UILabel TitleLabel;
    public ClientDefine.S_Item m_itemData;
    public GameObject BackGround;
    /// <summary>
    /// When set, Update counts m_CanOpenTime down by frame time and activates BackGround once it
    /// reaches zero, so the background appears with a delay.
    /// </summary>
    bool b_CanOpenBackGround = false;
    float m_CanOpenTime = 0.3f;
    /// <summary>
    /// Open reads and then clears this flag, so it affects only the one opening that follows the
    /// point where it was set.
    /// </summary>
    public bool b_IsUse = false;
    public GameObject BackBtn;
    public TweenScale MainScale;
    public GameObject m_UseItemObj;
    public UILabel m_UseNum;
    public UILabel m_UseTotalNum;
    public UILabel m_NumDesLabel;
    public UILabel m_NumDesLabel1;
    public UILabel m_PriceDesLabel;
    public UILabel m_OkLabel;

    /// <summary>
    /// Rows for count and price: shown in Sell mode and hidden in UseItem mode, where m_UseItemObj
    /// is shown instead.
    /// </summary>
    public List<GameObject> m_ItemNumAndPrice = new List<GameObject>();
    public static UseItem _Active = null;
    /// <summary>
    /// When no instance is registered, createPanel is called with the prefab path, and the new
    /// panel's Awake is expected to set _Active. The getter returns _Active as it stands after that
    /// call.
    /// </summary>
    public static UseItem Active
    {
        get
        {
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/UseItem");
            }
            return _Active;
        }
    }
    void Awake()
    {
        // Only the first instance registers, so a later copy never replaces it.
        if (_Active == null)
        {
            _Active = this;
        }
        // The click handler gives one step per tap, and the press handler added alongside it
        // drives the repeat in Update.
        UIEventListener.Get(m_AddTen).onClick = AddTen;
        UIEventListener.Get(m_AddTen).onPress += AddTenPress;
        UIEventListener.Get(m_Add).onClick = Add;
        UIEventListener.Get(m_ReduceTen).onClick = ReduceTen;
        UIEventListener.Get(m_ReduceTen).onPress += ReduceTenPress;
        UIEventListener.Get(m_Reduce).onClick = Reduce;
        UIEventListener.Get(m_Ok).onClick = Ok;
        UIEventListener.Get(BackGround).onClick = ClickBackGround;
        UIEventListener.Get(BackBtn).onClick = CloseBackBtn;
    }

    //加10是否按下
    private bool m_AddTenIsPress;
    //加10长按计时开始
    private float AddTenitemTime = 0;
    //加10基准计时器
    private float AddTenitemTimebase = 0;

    //减10是否按下
    private bool m_ReduceTenIsPress;
    //减10长按计时开始
    private float ReduceTenitemTime = 0;
    //减10基准计时器
    private float ReduceTenitemTimebase = 0;

    void Start()
    {
        m_NumDesLabel.text = Global.GetErrorString("28014");
        m_NumDesLabel1.text = Global.GetErrorString("28014");
        m_PriceDesLabel.text = Global.GetErrorString("28016");
        m_OkLabel.text = Global.GetErrorString("28017");
    }
    void Update()
    {
        if (b_CanOpenBackGround)
        {
            if (m_CanOpenTime > 0)
            {
                m_CanOpenTime -= Time.deltaTime;
            }
            else
            {
                m_CanOpenTime = 0;
                b_CanOpenBackGround = false;
                BackGround.SetActive(true);
            }
        }
        // A hold first fills the base timer to 0.6 s. After that the repeat timer grows each
        // frame, and Addten fires once it reaches 0.15 s and resets it to 0. A 1.05 s hold
        // therefore steps at about 0.75, 0.9 and 1.05 s.
        if (m_AddTenIsPress)
        {
            if (AddTenitemTimebase >= 0.6f)
            {
                AddTenitemTime += Time.deltaTime;
                if (AddTenitemTime >= 0.15f)
                {
                    Addten();
                }
            }
            else
            {
                AddTenitemTimebase += Time.deltaTime;
            }
        }

        // Same hold-to-repeat timing as above, driving Reduceten.
        if (m_ReduceTenIsPress)
        {
            if (ReduceTenitemTimebase >= 0.6f)
            {
                ReduceTenitemTime += Time.deltaTime;
                if (ReduceTenitemTime >= 0.15f)
                {
                    Reduceten();
                }
            }
            else
            {
                ReduceTenitemTimebase += Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// RefreshUI must run before the table lookup below, because it is what stores itemData into
    /// m_itemData.
    /// </summary>
    public void Open(ClientDefine.S_Item itemData)
    {
        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
        MainScale.gameObject.SetActive(true);
        MainScale.enabled = true;
        MainScale.PlayForward();
        RefreshUI(itemData);
        ItemData Item = DataTables.GetItemData(m_itemData.m_tableID);

        // For an Exp item opened after b_IsUse was set, the panel's background is held back for
        // 0.3 s by the countdown in Update.
        if (Item.m_ClassID == (int)ItemClassType.Exp && b_IsUse)
        {
            b_CanOpenBackGround = true;
            m_CanOpenTime = 0.3f;
            b_IsUse = false;
        }
    }
    /// <summary>
    /// Returns without closing if there is no stored item or no table row for it. An Exp item in
    /// UseItem mode hides only this panel's background. Every other case hides the shared bag
    /// background instead. Both paths reverse the scale tween.
    /// </summary>
    public void Close()
    {
        if (m_itemData == null)
        {
            return;
        }
        ItemData Item = DataTables.GetItemData(m_itemData.m_tableID);
        if (Item == null)
        {
            return;
        }
        if (Item.m_ClassID == (int)ItemClassType.Exp && Tips.Active.m_buttonType == Tips.ButtonType.UseItem)
        {
            MainScale.PlayReverse();
            BackGround.SetActive(false);
        }
        else
        {
            NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, false);
            MainScale.PlayReverse();
        }
    }
    /// <summary>
    /// Resets the count to 1, or to "0" when none are owned, and sets total = count × per-unit
    /// value: ClassValue1 in UseItem mode and Price in Sell mode. Example: sell mode, 5 owned,
    /// price 20 gives Num "1", TotalNum "5" and TotalPrice "20". Any other button type leaves the
    /// layout and the total price unchanged.
    /// </summary>
    public void RefreshUI(ClientDefine.S_Item itemData)
    {
        if (itemData == null)
        {
            return;
        }
        ItemData Item = DataTables.GetItemData(itemData.m_tableID);
        if (Item == null)
        {
            return;
        }
        Tips.Active.SetTitle();
        if (Tips.Active.m_buttonType == Tips.ButtonType.UseItem)
        {
            for (int i = 0; i < m_ItemNumAndPrice.Count; i++)
            {
                m_ItemNumAndPrice[i].SetActive(false);
            }
            m_UseItemObj.SetActive(true);
        }
        else if (Tips.Active.m_buttonType == Tips.ButtonType.Sell)
        {
            for (int i = 0; i < m_ItemNumAndPrice.Count; i++)
            {
                m_ItemNumAndPrice[i].SetActive(true);
            }
            m_UseItemObj.SetActive(false);
        }
        // Stored only after both null checks, so a rejected call keeps the previous item.
        m_itemData = itemData;
        BackColor.spriteName = UIGlobal.BGNameFromQuality(Item.m_Quality);
        ColorFrame.spriteName = MailCell.frameNameFromQuality(Item.m_Quality, Item.m_ClassValue1, Item.m_Type);
        ABLoader.setItemIcon(Icon, Item.m_Icon);
        NameLabel.text = Global.GetString(Item.m_Name);
        NameLabel.color = Global.colorOfQuality(Item.m_Quality);
        if (itemData.m_num >= 1)
        {
            Num.text = "1";
            m_UseNum.text = "1";
        }
        else
        {
            Num.text = "0";
            // m_UseNum shows "1" even when none are owned, while Num, which drives the arithmetic,
            // shows "0".
            m_UseNum.text = "1";
        }
        TotalNum.text = itemData.m_num.ToString();
        m_UseTotalNum.text = itemData.m_num.ToString();
        int m_num = int.Parse(Num.text);
        if (Tips.Active.m_buttonType == Tips.ButtonType.UseItem)
        {
            TotalPrice.text = (m_num * Item.m_ClassValue1).ToString();
        }
        else if (Tips.Active.m_buttonType == Tips.ButtonType.Sell)
        {
            TotalPrice.text = (m_num * Item.m_Price).ToString();
        }
    }
    void AddTen(GameObject AddTen)
    {
        Addten();
    }
    /// <summary>
    /// Adds 10 only while more than 10 remain above the current count; otherwise it jumps straight
    /// to the owned total. With 25 owned, the steps go 1 → 11 → 21 → 25, because 25 - 21 = 4 is not
    /// more than 10. Resetting the repeat timer spaces out held repeats.
    /// </summary>
    void Addten()
    {
        AddTenitemTime = 0;
        int t_num = int.Parse(Num.text);
        if (m_itemData.m_num - t_num > 10)
        {
            t_num += 10;
        }
        else
        {
            t_num = m_itemData.m_num;
        }
        Num.text = t_num.ToString();
        m_UseNum.text = t_num.ToString();
        ItemData Item = DataTables.GetItemData(m_itemData.m_tableID);
        if (Tips.Active.m_buttonType == Tips.ButtonType.UseItem)
        {
            TotalPrice.text = (t_num * Item.m_ClassValue1).ToString();
        }
        else if (Tips.Active.m_buttonType == Tips.ButtonType.Sell)
        {
            TotalPrice.text = (t_num * Item.m_Price).ToString();
        }
    }
    /// <summary>
    /// Releasing clears both timers, so the next hold waits the full 0.6 s again before repeating.
    /// </summary>
    void AddTenPress(GameObject ClickObj, bool IsPress)
    {
        if (IsPress)
        {
            m_AddTenIsPress = true;
        }
        else
        {
            m_AddTenIsPress = false;
            AddTenitemTime = 0;
            AddTenitemTimebase = 0;
        }
    }
    void ReduceTenPress(GameObject ClickObj, bool IsPress)
    {
        if (IsPress)
        {
            m_ReduceTenIsPress = true;
        }
        else
        {
            m_ReduceTenIsPress = false;
            ReduceTenitemTime = 0;
            ReduceTenitemTimebase = 0;
        }
    }
    /// <summary>
    /// Stops at the owned count. At the cap the value stays the same, but the labels and the total
    /// are still rewritten.
    /// </summary>
    void Add(GameObject Add)
    {
        int t_num = int.Parse(Num.text);

        if (t_num < m_itemData.m_num)
        {
            t_num += 1;
        }
        Num.text = t_num.ToString();
        m_UseNum.text = t_num.ToString();
        ItemData Item = DataTables.GetItemData(m_itemData.m_tableID);
        if (Tips.Active.m_buttonType == Tips.ButtonType.UseItem)
        {
            TotalPrice.text = (t_num * Item.m_ClassValue1).ToString();
        }
        else if (Tips.Active.m_buttonType == Tips.ButtonType.Sell)
        {
            TotalPrice.text = (t_num * Item.m_Price).ToString();
        }
    }
    void ReduceTen(GameObject ReduceTen)
    {
        Reduceten();
    }
    /// <summary>
    /// Subtracts 10 but never goes below 1: 15 → 5 → 1, and 10 or 11 both go to 1. A count of 0,
    /// which happens when none are owned, stays 0.
    /// </summary>
    void Reduceten()
    {
        ReduceTenitemTime = 0;
        int t_num = int.Parse(Num.text);
        if (t_num > 0)
        {
            if (t_num - 10 > 0)
            {
                t_num -= 10;
            }
            else
            {
                t_num = 1;
            }
        }
        Num.text = t_num.ToString();
        m_UseNum.text = t_num.ToString();
        ItemData Item = DataTables.GetItemData(m_itemData.m_tableID);
        if (Tips.Active.m_buttonType == Tips.ButtonType.UseItem)
        {
            TotalPrice.text = (t_num * Item.m_ClassValue1).ToString();
        }
        else if (Tips.Active.m_buttonType == Tips.ButtonType.Sell)
        {
            TotalPrice.text = (t_num * Item.m_Price).ToString();
        }
    }
    /// <summary>
    /// Stops at 1. A count of 0 is left unchanged.
    /// </summary>
    void Reduce(GameObject Reduce)
    {
        int t_num = int.Parse(Num.text);
        if (t_num > 1)
        {
            t_num -= 1;
        }
        Num.text = t_num.ToString();
        m_UseNum.text = t_num.ToString();
        ItemData Item = DataTables.GetItemData(m_itemData.m_tableID);
        if (Tips.Active.m_buttonType == Tips.ButtonType.UseItem)
        {
            TotalPrice.text = (t_num * Item.m_ClassValue1).ToString();
        }
        else if (Tips.Active.m_buttonType == Tips.ButtonType.Sell)
        {
            TotalPrice.text = (t_num * Item.m_Price).ToString();
        }
    }
    /// <summary>
    /// Confirmation is delegated to Tips.Active; this panel sends nothing itself.
    /// </summary>
    void Ok(GameObject Ok)
    {
        Tips.Active.SendMessage();
    }

    /// <summary>
    /// Unlike Close, this leaves the shared bag background as it is and hides only this panel's
    /// background and scale.
    /// </summary>
    void ClickBackGround(GameObject BackObj)
    {
        BackGround.SetActive(false);
        MainScale.PlayReverse();
    }
    void CloseBackBtn(GameObject BackObj)
    {
        Close();
    }
    /// <summary>
    /// Same hide sequence as a background click, for callers outside this panel.
    /// </summary>
    public void ItemIsNullClose()
    {
        BackGround.SetActive(false);
        MainScale.PlayReverse();
    }
}
