/*
 * Runs a popup that breaks items down, in three modes chosen by the Open methods: one item with a
 * count picked by step buttons, a list of items at once, or a single role. Each Open method sets
 * the mode flags IsAllRole and ISRole, plays the scale tween and fills the labels. Ok reads those
 * flags and either forwards to RoleInfo or builds a CXMjlmItemDecompose packet from the parallel
 * lists m_ItemID and m_ItemNum. In single-item mode the count label m_DecomposeNum is the working
 * state: every step button parses it, clamps the new value, writes it back and rebuilds the lists
 * to one entry. The static Active getter creates the panel on first use, and Awake registers the
 * instance and wires the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleAtlasDecompose : MonoBehaviour {

    public GameObject m_Reduce;
    public GameObject m_ReduceTen;
    public GameObject m_Add;
    public GameObject m_AddTen;
    public GameObject m_Ok;
    public GameObject m_BackBtn;

    public UISprite m_BackColor;
    public UITexture m_Icon;
    public UISprite m_ColorFrame;
    public UILabel m_NameLabel;
    public UILabel m_DecomposeNum;
    public UILabel m_AllItemNum;
    public UISprite m_outputItemBackColor;
    public UITexture m_outputItemIcon;
    public UISprite m_outputItemColorFrame;
    public UILabel m_outputItemNum;
    /// <summary>
    /// Item shown in single-item mode. Only RefreshUI sets it, and only after both lookups succeed;
    /// the step buttons read it, and Ok and Close use it to tell whether an item was ever loaded.
    /// </summary>
    [HideInInspector]
    public ClientDefine.S_Item m_itemData;

    public TweenScale MainScale;

    //单个图鉴分解
    public GameObject BackGround;

    public GameObject m_SingleItem;
    public GameObject m_Des;

    public UILabel m_Title;
    public UILabel m_DecNumLabel;
    public UILabel m_DecOutPutLabel;
    public UILabel m_NumLabel;
    public UILabel m_ButtonLabel;

 
    /// <summary>
    /// 1 while the all-items mode opened by OpenAllRoleAtlasDecompose is active, 0 otherwise; the
    /// value goes into the packet as it is.
    /// </summary>
    public int IsAllRole;
    /// <summary>
    /// True while the role mode from OpenRoleDecompose is active; Ok then hands off to RoleInfo
    /// instead of sending the item packet.
    /// </summary>
    public bool ISRole = false;
    /// <summary>
    /// Parallel to m_ItemNum: index i of each list forms one pair of item GUID and count in the
    /// decompose packet.
    /// </summary>
    public List<ulong> m_ItemID = new List<ulong>();
    public List<int> m_ItemNum = new List<int>();

    static public RoleAtlasDecompose m_Active = null;

    /// <summary>
    /// Lazy accessor: when no instance has registered yet, it asks UIBagFuntionClick to build the
    /// panel from the prefab path, and the new instance's Awake fills m_Active. The getter returns
    /// whatever m_Active holds afterwards.
    /// </summary>
    static public RoleAtlasDecompose Active
    {
        get
        {
            if (m_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/RoleAtlasDecompose");
            }
            return m_Active;
        }
    }

    void Awake()
    {
        // Only the first instance registers, so a second copy of the panel keeps its own buttons
        // but cannot be reached through Active.
        if (m_Active == null)
        {
            m_Active = this;
        }

        UIEventListener.Get(m_Reduce).onClick = Reduce;
        UIEventListener.Get(m_ReduceTen).onClick = ReduceTen;
        UIEventListener.Get(m_Add).onClick = Add;
        UIEventListener.Get(m_AddTen).onClick = AddTen;
        UIEventListener.Get(m_Ok).onClick = Ok;
        UIEventListener.Get(m_BackBtn).onClick = CloseBackBtn;

        m_DecNumLabel.text = Global.GetErrorString("28512");
        m_DecOutPutLabel.text = Global.GetErrorString("28513");
        m_NumLabel.text = Global.GetErrorString("28514");
        m_ButtonLabel.text = Global.GetErrorString("28515");
    }

    //刷新图鉴界面
    public void RefreshUI(ClientDefine.S_Item itemData)
    {
        // The lists are cleared before the null checks, so a failed lookup leaves them empty while
        // m_itemData keeps the previous item.
        m_ItemID.Clear();
        m_ItemNum.Clear();
        m_Des.SetActive(false);
        m_SingleItem.SetActive(true);

        if (itemData == null)
        {
            return;
        }
        ItemData MyItemData = DataTables.GetItemData(itemData.m_tableID);
        if (MyItemData == null)
        {
            return;
        }
        m_itemData = itemData;
        m_BackColor.spriteName = UIGlobal.BGNameFromQuality(MyItemData.m_Quality);
        m_ColorFrame.spriteName = MailCell.frameNameFromQuality(MyItemData.m_Quality, MyItemData.m_ClassValue1, MyItemData.m_Type);
        ABLoader.setItemIcon(m_Icon, MyItemData.m_Icon);
        m_NameLabel.text = Global.GetString(MyItemData.m_Name);
        m_NameLabel.color = Global.colorOfQuality(MyItemData.m_Quality);

        //输出物品显示
        ItemData outputData = DataTables.GetItemData(808);
        // The output preview always shows table item 808, whatever card is being broken down.
        m_outputItemBackColor.spriteName = UIGlobal.BGNameFromQuality(outputData.m_Quality);
        m_outputItemColorFrame.spriteName = MailCell.frameNameFromQuality(outputData.m_Quality, outputData.m_ClassValue1, outputData.m_Type);
        ABLoader.setItemIcon(m_outputItemIcon, outputData.m_Icon);

        // The count starts at 1 when at least one is owned, otherwise at 0; the step buttons move
        // it from here.
        if (itemData.m_num >= 1)
        {
            m_DecomposeNum.text = "1";
        }
        else
        {
            m_DecomposeNum.text = "0";
        }

        // Output is count times the card's m_ClassValue2: a count of 1 with an m_ClassValue2 of 5
        // shows 5.
        int needMaterialNum = int.Parse(m_DecomposeNum.text);
        m_outputItemNum.text = (needMaterialNum * MyItemData.m_ClassValue2).ToString();
        m_AllItemNum.text ="/"+ itemData.m_num.ToString();

        m_ItemID.Add(itemData.m_itemGuid);
        m_ItemNum.Add(needMaterialNum);
    }

    /// <summary>
    /// Lowers the count by one, with a floor of 1, reading the current count from the label; a
    /// count of 0 stays 0. Like the other step buttons, it rebuilds both lists to a single entry
    /// that matches the new label.
    /// </summary>
    void Reduce(GameObject Reduce)
    {
        m_ItemID.Clear();
        m_ItemNum.Clear();
        int decomposeNum = int.Parse(m_DecomposeNum.text);
        if (decomposeNum > 1)
        {
            decomposeNum -= 1;
        }
        m_DecomposeNum.text = decomposeNum.ToString();
        ItemData MyItemData = DataTables.GetItemData(m_itemData.m_tableID);
        m_outputItemNum.text = (decomposeNum * MyItemData.m_ClassValue2).ToString();

        m_ItemID.Add(m_itemData.m_itemGuid);
        m_ItemNum.Add(decomposeNum);

    }

    /// <summary>
    /// Subtracts ten but never goes below 1: 15 becomes 5, 8 becomes 1, and 10 also becomes 1
    /// because 10 - 10 is not above 0. A count of 0 is left alone.
    /// </summary>
    void ReduceTen (GameObject ReduceTen)
    {
        m_ItemID.Clear();
        m_ItemNum.Clear();
        int decomposeNum = int.Parse(m_DecomposeNum.text);
        if (decomposeNum > 0)
        {
            if (decomposeNum - 10 > 0)
            {
                decomposeNum -= 10;
            }
            else
            {
                decomposeNum = 1;
            }

        }
        m_DecomposeNum.text = decomposeNum.ToString();
        ItemData MyItemData = DataTables.GetItemData(m_itemData.m_tableID);
        m_outputItemNum.text = (decomposeNum * MyItemData.m_ClassValue2).ToString();
        m_ItemID.Add(m_itemData.m_itemGuid);
        m_ItemNum.Add(decomposeNum);
    }

    /// <summary>
    /// Raises the count by one, up to the owned amount m_itemData.m_num; at the cap the same value
    /// is written back.
    /// </summary>
    void Add(GameObject Add)
    {
        m_ItemID.Clear();
        m_ItemNum.Clear();
        int decomposeNum = int.Parse(m_DecomposeNum.text);
        if (decomposeNum < m_itemData.m_num)
        {
            decomposeNum += 1;
        }
        m_DecomposeNum.text = decomposeNum.ToString();
        ItemData MyItemData = DataTables.GetItemData(m_itemData.m_tableID);
        m_outputItemNum.text = (decomposeNum * MyItemData.m_ClassValue2).ToString();
        m_ItemID.Add(m_itemData.m_itemGuid);
        m_ItemNum.Add(decomposeNum);
    }

    /// <summary>
    /// Adds ten when more than ten remain below the owned amount, otherwise jumps straight to it.
    /// Owning 30, a count of 5 becomes 15 and a count of 25 becomes 30.
    /// </summary>
    void AddTen(GameObject AddTen)
    {
        m_ItemID.Clear();
        m_ItemNum.Clear();
        int decomposeNum = int.Parse(m_DecomposeNum.text);
        if (m_itemData.m_num - decomposeNum > 10)
        {
            decomposeNum += 10;
        }
        else
        {
            decomposeNum = m_itemData.m_num;
        }

        m_DecomposeNum.text = decomposeNum.ToString();
        ItemData MyItemData = DataTables.GetItemData(m_itemData.m_tableID);
        m_outputItemNum.text = (decomposeNum * MyItemData.m_ClassValue2).ToString();
        m_ItemID.Add(m_itemData.m_itemGuid);
        m_ItemNum.Add(decomposeNum);
    }

    /// <summary>
    /// Dispatch depends on the mode set by the last Open call. Role mode goes to RoleInfo. Item
    /// mode sends only when a single item was loaded or all-items mode is on.
    /// </summary>
    void Ok(GameObject Ok)
    {
        if (ISRole == true)
        {
            if (RoleInfo.Active != null)
            {
              RoleInfo.Active.SendRoleDecompose();
            }
        }
        else
        {
            if (m_itemData != null || IsAllRole == 1)
            {
                SendDecomposeRoleAtlas();
            }    
        }

       
    }

    /// <summary>
    /// Single-item entry point. It clears both mode flags first so Ok and Close follow the
    /// single-item path, shows the shared bag background and the scaled window, then loads the
    /// item.
    /// </summary>
    public void Open(ClientDefine.S_Item itemData)
    {
        m_Title.text = Global.GetErrorString("28506");
        IsAllRole = 0;
        ISRole = false;
        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
        this.MainScale.gameObject.SetActive(true);
        this.BackGround.SetActive(true);
        this.MainScale.enabled = true;
        this.MainScale.PlayForward();
        RefreshUI(itemData);
    }

    /// <summary>
    /// Copies the two parallel lists into the packet in the same order, so each index carries a
    /// matching ID and count. m_ItemIDNum is the number of IDs, which is 1 in single-item mode
    /// after any successful RefreshUI or step button press.
    /// </summary>
    public void SendDecomposeRoleAtlas()
    {
        int Num = m_ItemID.Count;

        CXMjlmItemDecompose pak = new CXMjlmItemDecompose();

        pak.m_ItemType = 1;//1图鉴

        // 1 breaks down every card passed to OpenAllRoleAtlasDecompose, 0 uses the single-card
        // count. In all-cards mode the ID lists hold the cards and counts that
        // AllRoleDecompose.AllDecompose filled in before opening it.
        pak.m_IsAllDecompose = IsAllRole;//0一键分解1
       
        pak.m_ItemIDNum = Num;//分解物品个数

        pak.m_ItemIDlist.Clear();
        for (int i = 0; i < m_ItemID.Count;i++ )
        {
            pak.m_ItemIDlist.Add(m_ItemID[i]);
        }

        pak.m_ItemNumList.Clear();
        for (int i = 0; i < m_ItemNum.Count; i++)
        {
            pak.m_ItemNumList.Add(m_ItemNum[i]);
        }

        // Header data is set after every field is filled and before the packet is sent.
        pak.SetHeaderData();
        ClientDataManager.SendGamePacket(pak);
    }


    /// <summary>
    /// Switches to all-items mode: it hides the single-item controls, shows the description text
    /// instead, and computes the combined output. It does not touch m_ItemID or m_ItemNum, so Ok
    /// sends whatever those lists hold at that moment.
    /// </summary>
    public void OpenAllRoleAtlasDecompose(List<ClientDefine.S_Item> m_BagItemData)
    {
        ISRole = false;
        IsAllRole = 1;
        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
        this.MainScale.gameObject.SetActive(true);
        this.BackGround.SetActive(true);
        this.MainScale.enabled = true;
        this.MainScale.PlayForward();
        m_Title.text = Global.GetErrorString("28506");
        m_Des.GetComponent<UILabel>().text = Global.GetErrorString("28507");
        m_Des.SetActive(true);
        m_SingleItem.SetActive(false);
       
        RefreshAllRoleAtlasDecompose(m_BagItemData);

    }

    /// <summary>
    /// Sums m_ClassValue2 times owned count over every item. Two cards with values 5 and 3, owned 2
    /// and 4, give 10 + 12 = 22, and an empty list gives 0. A null item or an item missing from the
    /// table stops the loop early and leaves the output label as it was.
    /// </summary>
    void RefreshAllRoleAtlasDecompose(List<ClientDefine.S_Item> m_BagItemData)
    {
        int allTotal= 0;
        for (int i = 0; i < m_BagItemData.Count;i++ )
        {
            ClientDefine.S_Item itemData = m_BagItemData[i];
            if (itemData == null)
            {
                return;
            }
            ItemData MyItemData = DataTables.GetItemData(itemData.m_tableID);
            if (MyItemData == null)
            {
                return;
            }
            //输出物品显示
            ItemData outputData = DataTables.GetItemData(808);
            m_outputItemBackColor.spriteName = UIGlobal.BGNameFromQuality(outputData.m_Quality);
            m_outputItemColorFrame.spriteName = MailCell.frameNameFromQuality(outputData.m_Quality, outputData.m_ClassValue1, outputData.m_Type);
            ABLoader.setItemIcon(m_outputItemIcon, outputData.m_Icon);

            allTotal +=  MyItemData.m_ClassValue2 * m_BagItemData[i].m_num;
        }
        m_outputItemNum.text = allTotal.ToString();

    }

    /// <summary>
    /// Role mode: sets ISRole so Ok forwards to RoleInfo, and formats two values from the player's
    /// game info into string 28509 for the description.
    /// </summary>
    public void OpenRoleDecompose(ClientDefine.S_Role roledata)
    {
        ISRole = true;
        IsAllRole = 0;
        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
        this.MainScale.gameObject.SetActive(true);
        this.BackGround.SetActive(true);
        this.MainScale.enabled = true;
        this.MainScale.PlayForward();
        m_Title.text = Global.GetErrorString("28508");
        m_Des.GetComponent<UILabel>().text = string.Format(Global.GetErrorString("28509"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DecHeroPercent, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_DecHeroAllVip);
        m_Des.SetActive(true);
        m_SingleItem.SetActive(false);
        RefreshRoleDecompose(roledata);
    }


    /// <summary>
    /// The growth row key is the role's table ID times 100 plus its train level, with level 1 used
    /// when the level is 0. Table ID 12 gives 1201 at level 0 and 1203 at level 3.
    /// </summary>
    void RefreshRoleDecompose(ClientDefine.S_Role roledata)
    {
        if (roledata == null)
        {
            return;
        }
        int allTotal = 0;

        HeroGrowthData decHero;
        if (roledata.m_trainLevel == 0)
        {
            int guid = (int)roledata.m_tableID * 100 + (short)roledata.m_trainLevel + 1;
            decHero = DataTables.GetHeroGrowthData(guid);
            if (decHero.m_DecomposeItem != -1)
            {
                HeroData curheroData = DataTables.GetHeroData((int)roledata.m_tableID);
                // At train level 0 the output is scaled by the hero's own m_ActiveItemNum against
                // the growth row's, then truncated. An m_ItemNum of 20, a row m_ActiveItemNum of
                // 40 and a hero m_ActiveItemNum of 30 give 20 / 40 * 30 = 15.
                allTotal = (int)((float)decHero.m_ItemNum / (float)decHero.m_ActiveItemNum * curheroData.m_ActiveItemNum);
            }
            
        }
        else
        {
            int guid = (int)roledata.m_tableID * 100 + (short)roledata.m_trainLevel;
            decHero = DataTables.GetHeroGrowthData(guid);
            if (decHero!=null && decHero.m_DecomposeItem != -1)
            {
                // Above level 0 the growth row's m_ItemNum is used directly; an m_DecomposeItem of
                // -1 leaves the total at 0.
                allTotal = decHero.m_ItemNum;
            }
            

            
        }
        // In role mode the output icon comes from the growth row's m_DecomposeItem, not from a
        // fixed item.
        ItemData outputData = DataTables.GetItemData(decHero.m_DecomposeItem);
        m_outputItemBackColor.spriteName = UIGlobal.BGNameFromQuality(outputData.m_Quality);
        m_outputItemColorFrame.spriteName = MailCell.frameNameFromQuality(outputData.m_Quality, outputData.m_ClassValue1, outputData.m_Type);
        ABLoader.setItemIcon(m_outputItemIcon, outputData.m_Icon);

       
        m_outputItemNum.text = allTotal.ToString();
    }


    void CloseBackBtn(GameObject BackObj)
    {

        Close(BackObj);

    }


    public void Close(GameObject closeBtn)
    {
        // In single-card mode this does nothing unless a single card was ever loaded.
        if (m_itemData == null && IsAllRole == 0 && !ISRole)
        {
            return;
        }
        // Hides this window's background and also the shared bag background, which every Open
        // method turns on.
        this.MainScale.PlayReverse();
        this.BackGround.SetActive(false);

        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, false);
        this.MainScale.PlayReverse();
    }
}
