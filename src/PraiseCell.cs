/*
 * Shows one praise-count reward tier. RefreshUI loads the tier's items into icon slots, attaches
 * press handlers that show item tooltips, and sets the claim button from the player's reward
 * status at the given index. Clicking the button sends a reward request whose tab ID is parsed
 * from this GameObject's name, so that name must be an integer string.
 */
using UnityEngine;

public class PraiseCell : MonoBehaviour
{
    public enum E_MJLM_PRAISE_STATUS
    {
        E_MJLM_PRAISE_STATUS_NULL = 0,
        E_MJLM_PRAISE_STATUS_OVER = 1,
        E_MJLM_PRAISE_STATUS_RECEIVE = 2,
        E_MJLM_PRAISE_STATUS_MAX = 3,
    }

    public UILabel m_NeedPraiseNum;
    public GameObject[] m_ItemObj = new GameObject[4];
    public UISprite[] m_BackColor = new UISprite[4];
    public UITexture[] m_Icon = new UITexture[4];
    public UISprite[] m_ColorFrame = new UISprite[4];
    public UILabel[] m_Num = new UILabel[4];
    public GameObject m_ReceiveButtonbg;
    public GameObject m_ReceiveButton;
    public UILabel m_ReceiveBtnLabel;

    [HideInInspector]
    public int m_temp;
    [HideInInspector]
    public int m_CurrentIndex = -1;

    PraiseData m_Praisedata;

    void Awake()
    {
        UIEventListener.Get(m_ReceiveButton).onClick = ReceiveBtn;
    }

    public void RefreshUI(int m_ID,int Index)
    {
        m_Praisedata = DataTables.GetPraiseData(m_ID);
        if (m_Praisedata != null)
        {
            // One slot per item in the tier's list; the slot arrays start with four entries, so
            // the item list must not be longer than they are.
            for (int i = 0; i < m_Praisedata.m_ItemIDList.Count; i++)
            {
                ItemData data = DataTables.GetItemData(m_Praisedata.m_ItemIDList[i]);
                if (data != null)
                {
                    m_BackColor[i].spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);
                    ABLoader.setItemIcon(m_Icon[i], data.m_Icon);
                    m_ColorFrame[i].spriteName = UIGlobal.FrameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);
                    UIEventListener listener = UIEventListener.Get(m_ItemObj[i]);
                    listener.onPress += Hover;
                }

                // A count of 1 or less hides the number label.
                if (m_Praisedata.m_ItemNumList[i] > 1)
                {
                    m_Num[i].gameObject.SetActive(true);
                    m_Num[i].text = m_Praisedata.m_ItemNumList[i].ToString();
                }
                else
                {
                    m_Num[i].gameObject.SetActive(false);
                }
            }

            // Status 1 uses Button_1 and status 0 uses Button_2, both clickable with the same
            // text. Status 2 uses Button_3, disables the collider and switches the text. Any other
            // value leaves the button as it was.
            if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList[Index] == 1)
            {
                m_ReceiveButtonbg.GetComponent<UISprite>().spriteName = "Button_1";
                m_ReceiveButtonbg.transform.parent.GetComponent<BoxCollider>().enabled =true;
                m_ReceiveBtnLabel.text = Global.GetErrorString("28041");
            }
            else if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList[Index] == 0)
            {
                m_ReceiveButtonbg.GetComponent<UISprite>().spriteName = "Button_2";
                m_ReceiveButtonbg.transform.parent.GetComponent<BoxCollider>().enabled = true;
                m_ReceiveBtnLabel.text = Global.GetErrorString("28041");
            }
            else if(ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList[Index] == 2)
            {
                m_ReceiveButtonbg.GetComponent<UISprite>().spriteName = "Button_3";
                m_ReceiveButtonbg.transform.parent.GetComponent<BoxCollider>().enabled = false;
                m_ReceiveBtnLabel.text = Global.GetErrorString("28590");
            }
            m_NeedPraiseNum.text = string.Format(Global.GetErrorString("28580"), m_Praisedata.m_NeedPraiseNum.ToString());
        }
    }

    void Hover(GameObject ItemObj,bool IsOver)
    {
        // The slot index comes from the object's name with "Item" removed, so Item2 gives 2; any
        // other extra text in the name makes int.Parse throw.
        int temp = int.Parse(ItemObj.name.Replace("Item", string.Empty));
        // onPress passes true on press and false on release, so the tooltip shows while the item
        // is held and closes when it is released.
        if (IsOver)
        {
            if (m_Praisedata != null)
            {
                ItemData data = DataTables.GetItemData(m_Praisedata.m_ItemIDList[temp]);
                if (data != null)
                {
                    ItemToolTips.Active.ShowTips(ItemObj, data);
                }
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    public void ReceiveBtn(GameObject button)
    {
        SendWebInteractionReward();
    }

    public void SendWebInteractionReward()
    {
        CXMjlmWebInteractionReward packet = new CXMjlmWebInteractionReward();
        packet.m_Type = 1;
        // Example: a cell named 3 sends TabID 3.
        packet.m_TabID = int.Parse(gameObject.name);
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }
}
