/*
 * Fills one cross-shop entry from a shop table row and handles buying it. RefreshData looks up the
 * row and its reward item, then caches both in m_data and itemdata. The click and press handlers
 * wired in Awake read those cached values. The buy click checks the stage requirement first, then
 * whether enough of the cost item is owned, and only then sends the purchase packet. RefreshData
 * needs to run before the buy button is clicked, because BuyBtnOnclick and getBuyGuildShopItem
 * read m_data.
 */
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class CrossShopItem : MonoBehaviour
{
    public UILabel m_SaleDesc;
    [HideInInspector]
    public int ItemID = 0;
    public UILabel m_ItemName;
    public UITexture m_Icon;
    public UILabel m_MeritNum;
    public UILabel m_ResidueCount;
    public GameObject MeritBtn;
    public UISprite m_IconBg;
    public UISprite m_IconFrame;
    public UIButton m_BtnBk;
    public UILabel m_Residue;
    public UILabel m_ButtonLabel;
    public GameObject m_IconObj;
    public UISprite m_BuyBtnBK;
    /// <summary>
    /// Shop table row for the current ItemID, set by RefreshData; it is null when the lookup
    /// returns nothing.
    /// </summary>
    ClientDefine.S_CrossShopData m_data;
    /// <summary>
    /// Definition of the row's reward item; Hover shows a tooltip only once this has been set.
    /// </summary>
    ItemData itemdata;

    void Awake()
    {
        // The click handler is assigned with =, which replaces any earlier handler, while the
        // press handler on the icon is appended with +=.
        UIEventListener.Get(MeritBtn).onClick = BuyBtnOnclick;
        UIEventListener.Get(m_IconObj).onPress += Hover;
		if(m_Residue != null)
            m_Residue.text = Global.GetErrorString("28745");
    }

    void Start()
    {
        if(m_SaleDesc!=null)
            m_SaleDesc.text = Global.GetErrorString("28303");
    }

    /// <summary>
    /// id is the shop row id and residueCount is how many have already been bought. For example, a
    /// limit of 5 with 2 bought shows 3/5.
    /// </summary>
    public void RefreshData(int id, int residueCount)
    {
        m_data = DataTables.GetCrossShopData(id);
        ItemID = id;
        if (m_data != null)
        {
            itemdata = DataTables.GetItemData(m_data.m_nItemID);
            // Shown as the localized name, an asterisk, then the quantity per purchase.
            m_ItemName.text = string.Format("{0}*{1}", Global.GetString(itemdata.m_Name), m_data.m_nNumber);
            m_ItemName.color = UIGlobal.colorOfQuality(itemdata.m_Quality);
            ABLoader.setItemIcon(m_Icon, itemdata.m_Icon);
            m_IconBg.spriteName = UIGlobal.BGNameFromQuality(itemdata.m_Quality);
            m_IconFrame.spriteName = MailCell.frameNameFromQuality(itemdata.m_Quality, itemdata.m_ClassValue1, itemdata.m_Type);

            m_MeritNum.text = m_data.m_nCostItemNum.ToString();
            int residue = m_data.m_nTimesLimit - residueCount;
            ResidueCount(residue, m_data.m_nTimesLimit);
            // The button is hidden only when the remaining count equals zero. Nothing in this
            // method activates it again, so it stays hidden on later refreshes.
            if (residue == 0)
            {
                MeritBtn.gameObject.SetActive(false);
            }
            int capacity = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup;
            // A smaller stage number is a higher stage, so a row limit below the player's group
            // means the player has not reached it. That case gets the grey sprite, a fixed 130x54
            // background and a centred label. Otherwise the button gets the shop sprite, a
            // pixel-perfect background and a label lowered by 2.
            if (m_data.m_nStageLimit < capacity)
            {
                if (m_ButtonLabel != null){
                    m_ButtonLabel.text = Global.GetErrorString("3000092");
                    m_ButtonLabel.transform.localPosition = Vector3.zero;         //更改锁标签和按键文字坐标
                }
                if (m_BtnBk != null){
                    m_BtnBk.normalSprite = "ButtonGray";
                }
                if (m_BuyBtnBK != null){
                    m_BuyBtnBK.width = 130;
                    m_BuyBtnBK.height = 54;
                }
            }
            else
            {
                if (m_ButtonLabel != null){
                    m_ButtonLabel.text = Global.GetErrorString("3000093");
                    m_ButtonLabel.transform.localPosition = new Vector3(0f, -2f, 0f);    
                }
                if (m_BtnBk != null){
                    m_BtnBk.normalSprite = "shopButton";
                }
                if (m_BuyBtnBK != null){
                    m_BuyBtnBK.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Writes "remaining/limit" wrapped in an NGUI colour tag, for example 3 and 5 give "3/5".
    /// Positive counts get one colour; zero or negative counts get the other.
    /// </summary>
    public void ResidueCount(int num, int times)          //购买次数统计
    {
        if (num > 0)
        {
            m_ResidueCount.text = "[6EEA85FF]" + num.ToString() + "/" + times.ToString() + "[-]";
        }
        else
        {
            m_ResidueCount.text = "[FB4343FF]" + num.ToString() + "/" + times.ToString() + "[-]";
        }
    }

    /// <summary>
    /// RefreshData already applies the same stage test. Here it blocks the purchase and is checked
    /// before the cost-item count. A cost item the player does not own counts as 0.
    /// </summary>
    public void BuyBtnOnclick(GameObject obj)               //购买按键按下
    {
        //消耗判断
        ClientDefine.S_Item item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_data.m_nCostItemID);
        int have = item == null ? 0 : item.m_num;

        //阶级是否足够
        //级别越小阶级越高
        if (m_data.m_nStageLimit < ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nGroup)
        {
            string stage = string.Empty;             //阶级
            // Stage limits 1 to 5 each combine two localized strings in their own colour tag. Any
            // other value leaves stage empty, so the message is formatted with an empty string.
            switch (m_data.m_nStageLimit)
            {
                case 5: stage = "[BC7A45]" + Global.GetErrorString("28690") + Global.GetErrorString("28691") + "[-]"; break;
                case 4: stage = "[B5B7BB]" + Global.GetErrorString("28688") + Global.GetErrorString("28689") + "[-]"; break;
                case 3: stage = "[C0B264]" + Global.GetErrorString("28686") + Global.GetErrorString("28687") + "[-]"; break;
                case 2: stage = "[A756BB]" + Global.GetErrorString("28684") + Global.GetErrorString("28685") + "[-]"; break;
                case 1: stage = "[CE9F27]" + Global.GetErrorString("28682") + Global.GetErrorString("28683") + "[-]"; break;
                default:
                    break;
            }
            string errorTips = string.Format(Global.GetErrorString("28740"), stage);
            if (TextLabel.Active)
            {
                TextLabel.Active.SetTextLabel(errorTips);   // 阶级不足提示
            }
        }
        else if (have < m_data.m_nCostItemNum)
        {
            TextLabel.Active.getTextLabel("28739");          //物品不足
        }
        else
        {
            getBuyGuildShopItem();
        }
    }

    /// <summary>
    /// Sends the row id, the reward item id and its quantity. The header is set before sending.
    /// Nothing is sent when m_data is null.
    /// </summary>
    public void getBuyGuildShopItem()
    {
        //请求购买物品
        if (m_data != null)
        {
            CXMjlmCrossCompetShopBuy cShopBuy = new CXMjlmCrossCompetShopBuy();
            cShopBuy.m_TopItemIndex = m_data.m_nID;
            cShopBuy.m_TopItemId = m_data.m_nItemID;
            cShopBuy.m_TopItemNum = m_data.m_nNumber;
            cShopBuy.SetHeaderData();
            ClientDataManager.SendGamePacket(cShopBuy);
        }
    }
    /// <summary>
    /// IsOver is true on press down, which shows the tooltip anchored to the pressed object; on
    /// release the tooltip is closed.
    /// </summary>
    void Hover(GameObject Button, bool IsOver)      //物品提示
    {
        if (IsOver)
        {
            if (itemdata != null)
            {
                ItemToolTips.Active.ShowTips(Button, itemdata);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

}
