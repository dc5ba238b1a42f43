/*
 * Drives one row of a red-packet list and, through the static Active cell, the shared red-packet
 * detail panel. RefreshData copies a packet record into the row and fills its labels, reward icon
 * and button caption, and Update then counts the packet's remaining time down each frame. The
 * row's button either sends a receive request or, when the packet is already received, looks the
 * packet up in the player's packet list and fills the detail panel with its totals and one child
 * row per receiving player. Each cell's GameObject name must hold its packet ID in decimal, since
 * the button handler parses it from there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class RedPacketCell : MonoBehaviour {

    public UILabel m_RewardsName = null;
    public UILabel m_RewardsDes = null;
    public UILabel m_Time = null;
    public UITexture m_Icon = null;
    public UISprite m_IconBg = null;
    public UISprite m_Frame = null;
    public GameObject m_Button = null;
    public UILabel m_Des = null;
    public UILabel m_BtnLabel = null;
    public UILabel m_PlayerName = null;
    public UILabel m_RedPacketCount = null;

    GameObject PlayerInfoPrefab = null;
    public float myTime;
    private bool isCountdown;
    protected float m_Countdown;

    /// <summary>
    /// Every Awake overwrites this, so it points at whichever cell woke last; GetButton routes
    /// detail requests through that cell.
    /// </summary>
    static public RedPacketCell Active = null;

    /// <summary>
    /// Record shown by this row; RefreshTime counts its m_nTime down in place, and GetButton and
    /// Hover read it.
    /// </summary>
    private ClientDefine.SMjlmRedPacket m_nRedPacketInfo;
	
	void Awake(){
        Active = this;
        UIEventListener.Get(m_Button).onClick = GetButton;
        // The icon uses onPress, so pressing shows the reward tooltip and releasing closes it (see
        // Hover).
        UIEventListener.Get(m_Icon.gameObject).onPress += Hover;
	}
    // Use this for initialization
    void Start() 
    {        
        if (m_Des != null && m_BtnLabel != null )
        {
            if (Global.CurrLanguage == Global.Language.English)
            {
                m_Des.text = Global.GetErrorString("28778");
            }
            else
            {
                m_Des.text = Global.GetErrorString("28253");
            }
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        RefreshTime();
	}

    public void RefreshData(ClientDefine.SMjlmRedPacket m_RedPacketInfo)
    {
        m_nRedPacketInfo = m_RedPacketInfo;
        m_PlayerName.text = m_RedPacketInfo.m_PlayerName;
        // The NGUI color tag tints only the maximum, e.g. 3 of 10 claimed shows "3/10" with 10
        // colored.
        m_RedPacketCount.text = m_RedPacketInfo.m_nRecTimes + "/" + "[4BF5C9]" + m_RedPacketInfo.m_nMaxTimes;

        ItemData data = DataTables.GetItemData(m_RedPacketInfo.m_itemID);
        if (data != null)
        {
            m_RewardsName.text = String.Format("{0}", Global.GetString(data.m_Name));
            m_RewardsName.color = Global.colorOfQuality((int)data.m_Quality);
            ABLoader.setItemIcon(m_Icon, data.m_Icon);
            m_IconBg.spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);
            m_Frame.spriteName = MailCell.frameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);
        }

        // Zero means this player has not received the packet yet; the caption then offers
        // receiving, and GetButton sends the receive request.
        if (m_RedPacketInfo.m_nSelfReceive == 0)
        {
            m_BtnLabel.text = Global.GetErrorString("28041");
        }
        else
        {
            m_BtnLabel.text = Global.GetErrorString("28768");
        }

        RefreshTime();
    }

    public void RefreshRedPacketInfo(UInt64 m_PacketID)
    {
        if (OnlinerewardsManager.Active != null)
        {
            OnlinerewardsManager.Active.m_RedPacketInfoObj.SetActive(true);
        }
        
        // Scans only the first m_nCount entries; with no matching ID the panel is shown with its
        // previous contents, and with several matches the last one shown stays on screen.
        ClientDefine.SMjlmRedPacketList m_RedPacketListData = ClientDataManager.CurrNewPlayerData.m_RedPacketListData;

        for (int i = 0; i < m_RedPacketListData.m_nCount; i++)
        {
            if (m_RedPacketListData.m_sMjlmRedPacketInfo[i].m_nPacketID == m_PacketID)
            {
                ShowRedPacketInfo(m_RedPacketListData.m_sMjlmRedPacketInfo[i]);
            }
        }      
    }
    public void ShowRedPacketInfo(ClientDefine.SMjlmRedPacket m_RedPacketInfo)
    {
        if (OnlinerewardsManager.Active != null)
        {
            OnlinerewardsManager.Active.m_RedPacketInfoTitle.text = m_RedPacketInfo.m_PlayerName + Global.GetErrorString("28767");
            OnlinerewardsManager.Active.m_ReceiveLabel.text = "[A1723A]" + Global.GetErrorString("3000043") + ":[-]";
            OnlinerewardsManager.Active.m_ResidualLabel.text = "[A1723A]" + Global.GetErrorString("28766") + ":[-]";

            OnlinerewardsManager.Active.m_Receive.text = m_RedPacketInfo.m_nRecTimes + "/" + "[49F7C8]" + m_RedPacketInfo.m_nMaxTimes;
            // Remaining diamonds are the maximum minus what was taken, e.g. max 100 and 30
            // received shows "70/100".
            OnlinerewardsManager.Active.m_Residual.text = (m_RedPacketInfo.m_nMaxDiamond - m_RedPacketInfo.m_nRecDiamond) + "/" + "[49F7C8]" + m_RedPacketInfo.m_nMaxDiamond;

            UIGrid m_Grid = OnlinerewardsManager.Active.m_PlayerInfoGrid.GetComponent<UIGrid>() as UIGrid;
            // Clears the old player rows; Destroy only takes effect later in the frame, which is
            // why the grid is repositioned after the end of the frame rather than now.
            for (int i = 0; i < m_Grid.transform.childCount; i++)
            {
                GameObject m_Obj = m_Grid.transform.GetChild(i).gameObject;
                Destroy(m_Obj);
            }

            for (int i = 0; i < m_RedPacketInfo.m_nCount; i++)
            {
                // Empty player slots are skipped, so row names (the index i) can have gaps.
                if (m_RedPacketInfo.m_sMjlmPlayerInfo[i] != null)
                {
                    // The row prefab is loaded on first use and cached on this cell.
                    if (PlayerInfoPrefab == null) PlayerInfoPrefab = Resources.Load("UI/UIRoot/RedPacketInfoItem") as GameObject;
                    GameObject RedPacketInfo = NGUITools.AddChild(OnlinerewardsManager.Active.m_PlayerInfoGrid, PlayerInfoPrefab);

                    RedPacketInfo.name = i.ToString();
                    RedPacketInfoCell playerInfoCell = RedPacketInfo.GetComponent<RedPacketInfoCell>();
                    playerInfoCell.ShowPlayerInfo(m_RedPacketInfo.m_sMjlmPlayerInfo[i], m_RedPacketInfo.m_sMjlmPlayerInfo[i].m_nRank);
                }         
            }
            reposition();
        }
    }
    IEnumerator delayedReposition()
    {
        yield return new WaitForEndOfFrame();
        OnlinerewardsManager.Active.m_PlayerInfoGrid.GetComponent<UIGrid>().repositionNow = true;
        OnlinerewardsManager.Active.m_ScrollView.ResetPosition();
    }

    /// <summary>
    /// StartCoroutine needs an active GameObject, so an inactive cell skips the reposition
    /// entirely.
    /// </summary>
    void reposition()
    {
        if (this.gameObject.activeInHierarchy == false) return;
        StartCoroutine(delayedReposition());
    }

    private void RefreshTime()
    {
        if (m_nRedPacketInfo.m_nTime > 0)
        {
            // Unscaled time keeps the countdown running even when Time.timeScale is 0; a value
            // that overshoots below zero is clamped to 0 on the next frame.
            m_nRedPacketInfo.m_nTime -= Time.unscaledDeltaTime;
        }
        else if (m_nRedPacketInfo.m_nTime < 0)
        {
            m_nRedPacketInfo.m_nTime = 0;
        }
        m_Countdown = m_nRedPacketInfo.m_nTime;

        
        if (m_Countdown > 0)
        {
            // Example: 3725.4 s truncates to 3725, giving 1 h, 125 % 60 ... (3725 % 3600) / 60 = 2
            // min and 3725 % 60 = 5 s, shown as "01:02:05"; 100 hours or more prints three hour
            // digits.
            int hours = (int)m_Countdown / 3600;										// 时
            int minutes = ((int)m_Countdown % 3600) / 60;						// 分
            int seconds = (int)m_Countdown % 60;										// 秒

            string str_Minute = minutes.ToString();
            string str_Hours = hours.ToString();
            string str_Seconds = seconds.ToString();
            if (hours < 10)
            {
                str_Hours = "0" + str_Hours;
            }

            if (minutes < 10)
            {
                str_Minute = "0" + str_Minute;
            }

            if (seconds < 10)
            {
                str_Seconds = "0" + str_Seconds;
            }

            m_Time.text =  str_Hours + ":" + str_Minute + ":" + str_Seconds;
        }
        else
        {
            m_Time.text = "00:00:00";
        }
    }

    private void Hover(GameObject Button, bool IsOver)
    {
        if (IsOver)
        {
            if (m_nRedPacketInfo != null)
            {
                ItemData data = DataTables.GetItemData(m_nRedPacketInfo.m_itemID);
                if (data != null)
                {
                    ItemToolTips.Active.ShowTips(Button, data);
                }
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    void GetButton(GameObject btn)
    {
        // Unreceived: ask the server to receive this packet; otherwise show its details in the
        // shared panel.
        if (m_nRedPacketInfo.m_nSelfReceive == 0)
        {
            CXMjlmRedPacketReceive m = new CXMjlmRedPacketReceive();
            m.PacketID = UInt64.Parse(gameObject.name);
            m.SetHeaderData();
            ClientDataManager.SendGamePacket(m);
        }
        else
        {
            RedPacketCell.Active.RefreshRedPacketInfo(UInt64.Parse(this.gameObject.name));
           
        }
    }
}
