/*
 * Finds another player by name or by numeric id, shows the result, and sends a request to add that
 * player. Both searches send the same find packet and differ only in m_FindType.
 * RefreshSearchFriendUI stores the found player in myfindchatPlayerinfo, and SendJoinClick later
 * uses it as the add target.
 */
using UnityEngine;

public class SearchFriend : MonoBehaviour {

    /// <summary>
    /// Only the first instance to run Awake becomes Active.
    /// </summary>
    public static SearchFriend Active = null;
    public UIInput m_NameSearch; // 根据名称查找好友
    public UIInput m_IDSearch;  // 根据id查找好友
    public GameObject m_NameSearchBtn;  // 根据名称查找好友按钮
    public GameObject m_IDSearchBtn;    // 根据ID查找好友按钮
    public GameObject m_FindFriendObj;  // 查找到的好友表现对象
    public UITexture m_Icon;    // 头像
    public UISprite m_Quality;  // 品质
    public UISprite m_LeftQuality;
    public UILabel m_FriendLvl; // 等级
    public UILabel m_FriendName;    // 昵称
    public UILabel m_LoginTime; // 最后登录
    public GameObject m_SendJoinObj;    // 发送申请按钮

    /// <summary>
    /// Set only by RefreshSearchFriendUI; SendJoinClick reads it as the player to add.
    /// </summary>
    public XCMjlmFindChatPlayer.FindChatPlayerInfo myfindchatPlayerinfo;    //被查找玩家信息

    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
    }
	void Start () {
        UIEventListener.Get(m_NameSearchBtn).onClick = NameSearchClick;
        UIEventListener.Get(m_IDSearchBtn).onClick = IDSearchClick;
        UIEventListener.Get(m_SendJoinObj).onClick = SendJoinClick;
	}
	
    void NameSearchClick(GameObject btn)
    {
        // An empty name shows a hint and sends nothing.
        if (m_NameSearch.value == string.Empty)
        {
            TextLabel.Active.getTextLabel("28609");		//请输入昵称...
        }
        else
        {
            CXMjlmFindChatPlayer packet = new CXMjlmFindChatPlayer();
            packet.m_FindType = 2;// 名称等于2
            packet.m_PlayerID = 0;
            // The name is sent as UTF-8 with a trailing NUL, and the size field counts that NUL.
            // For example, "Tom" is 4 bytes.
            packet.m_PlayerName = System.Text.Encoding.UTF8.GetBytes(m_NameSearch.value + "\0");
            packet.m_PlayerNameSize = (byte)packet.m_PlayerName.Length;
            packet.SetHeaderData();
            ClientDataManager.SendGamePacket(packet);
        }
    }
    void IDSearchClick(GameObject btn)
    {
        if (m_IDSearch.value == string.Empty)
        {
            TextLabel.Active.getTextLabel("28610");
        }
        else
        {
            try
            {
                CXMjlmFindChatPlayer packet = new CXMjlmFindChatPlayer();
                packet.m_FindType = 1;// ID等于1
                // ulong.Parse throws on letters, a minus sign or a value past the ulong range. The
                // catch then shows the invalid-id hint and nothing is sent.
                packet.m_PlayerID = ulong.Parse(m_IDSearch.value);
                // For an id search the name field is a single NUL byte, so its size is 1.
                packet.m_PlayerName = System.Text.Encoding.UTF8.GetBytes("\0");
                packet.m_PlayerNameSize = (byte)packet.m_PlayerName.Length;
                packet.SetHeaderData();
                ClientDataManager.SendGamePacket(packet);
            }
            catch (System.Exception ex)
            {
                TextLabel.Active.getTextLabel("28285");//输入的id不正确
                UnityEngine.Debug.Log(ex.Message);
            }
        }
    }

    void SendJoinClick(GameObject btn)
    {
        // Adding yourself is refused with a hint before any packet is built.
        if(myfindchatPlayerinfo.m_Playerid == ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid)
        {
            TextLabel.Active.getTextLabel("28605");
            return;
        }
        CXMjlmAddAddressBook packet = new CXMjlmAddAddressBook();
        packet.m_PlayerID = myfindchatPlayerinfo.m_Playerid;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    /// <summary>
    /// 刷新所查找到玩家的表现
    /// </summary>
    /// <param name="m_findchatPlayerinfo"></param>
    public void RefreshSearchFriendUI(XCMjlmFindChatPlayer.FindChatPlayerInfo m_findchatPlayerinfo)
    {
        if (m_findchatPlayerinfo == null)
        {
            return;
        }
        myfindchatPlayerinfo = m_findchatPlayerinfo;
        // The result is stored even when its table id has no row. In that case the result panel
        // hides and a not-found hint shows, but the stored player stays the add target.
        BaseAttributeData data = DataTables.GetBaseAttributeData(m_findchatPlayerinfo.m_Tabid);
        if (data!=null)
        {
            m_FindFriendObj.SetActive(true);

            ABLoader.setPortrait(m_Icon, data.m_HeadIcon);
            m_FriendName.text = m_findchatPlayerinfo.m_PlayerName;
            m_Quality.spriteName = UIGlobal.RoleQuality(data.m_Quality);
            m_LeftQuality.spriteName = UIGlobal.RoleQualityLeft(m_findchatPlayerinfo.m_Advancelvl);
            m_LoginTime.text = UIGlobal.CaculateTimeDelay(m_findchatPlayerinfo.m_LoginTime);
            m_FriendLvl.text = m_findchatPlayerinfo.m_PlayerLvl.ToString();
        }
        else
        {
            m_FindFriendObj.SetActive(false);
            TextLabel.Active.getTextLabel("28596");//没有找到该玩家
        }
    }
}
