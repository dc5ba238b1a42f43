/*
 * Shows the address book and the private chat with one contact. ShowAddressBookList builds one
 * cell per contact from ClientDataManager's list, highlights the current contact and sends a
 * request for that contact's chat history. The chat area is filled by ShowAddressBookChatList,
 * which rebuilds every bubble, or by ShowChatOne, which adds a single bubble. Both then resync the
 * red points and scroll to the end after a short delay. Click handlers share m_CurrentPlayerid,
 * used for sending and history, and m_RemovePlayerid, used for removal. Update polls the red-point
 * state every frame and copies it to other panels.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AddressBookPanel : BasePanel
{
    /// <summary>
    /// Set by the first instance to run Awake and never cleared here. CheckAddressBooksRed and
    /// CheckNewHint read the cell cache through this field rather than through the current
    /// instance.
    /// </summary>
    public static AddressBookPanel Active = null;

    public TGGrid m_AddressBookGrid;                                // 通讯录toggle panel
    public TGScrollView m_scrollView;
    public UITable m_ChatRecordTable;                               // 聊天消息列表
    /// <summary>
    /// Loaded from Resources the first time ShowAddressBookList runs, then reused for every later
    /// rebuild.
    /// </summary>
    private GameObject m_Prefab;                                    // 通讯录cell对象

    public UIScrollView ChatScrollView;                             // 聊天列表scollview
    public UIScrollBar m_ChatScrollBar;                             // 聊天列表scollbar
    public UITable ChatTable;                                       // 聊天列表
    public GameObject m_ChatContainer;                              // 聊天父节点

    public GameObject m_CloseBoxObj;                                // 删除好友弹出框
    public UILabel m_removeHint;                                    // 删除提示lable
    public GameObject m_OkBtn;                                      // 删除确定按钮
    public GameObject m_CancelBtn;                                  // 删除取消按钮
    public GameObject m_Checkobj;                                   // 不被好友添加选项
    public GameObject m_BoxCloseBtn;                                // 关闭弹出框按钮
    public GameObject m_SelectIsRemove;                             // 不被好友添加按钮
    /// <summary>
    /// Target of SendMsgBtn and GetPrivateChatRecord. Start and ShowAddressBookList set it to the
    /// first contact, and ShowSelectChatList sets it on a click. While it is zero, SendMsgBtn shows
    /// a hint instead of sending.
    /// </summary>
    public ulong m_CurrentPlayerid;                                 // 当前玩家所选中的右边聊天记录 玩家id         
    /// <summary>
    /// Set by ShowCloseBox from the clicked cell and read by OkBtn when the removal is confirmed.
    /// </summary>
    public ulong m_RemovePlayerid;                                  // 当前玩家所选中的左边通讯录 玩家id
    public GameObject m_SendMsgBtn;                                 // 发送消息按钮
    public UIInput InputLabel;                                      // 输入文字消息
    public GameObject m_AddressBookBtn;                             // 通讯录按钮
    public GameObject m_AddBtn;                                     // 添加按钮
    public GameObject m_AddressBookNewHint;                         // 通讯录中有新消息提醒
    /// <summary>
    /// Bubbles built since the last full rebuild. ShowAddressBookChatList clears it and ShowChatOne
    /// appends to it. SetChatMessage uses its count to decide whether to move the scrollbar to the
    /// end.
    /// </summary>
    public List<GameObject> m_ChatCellObj = new List<GameObject>(); // 聊天条目缓存

    /// <summary>
    /// Holds one entry per cell that CreateItem built. Each cell's GameObject is named with the
    /// contact's player id in decimal, and the selection code parses that name back.
    /// </summary>
    [HideInInspector]
    public List<AddressBookCell> m_AddressItemObj = new List<AddressBookCell>();          // 通讯录每个条目的表现缓存

    /// <summary>
    /// Points to the data manager's list, assigned in ShowAddressBookList. CreateItem indexes it,
    /// so it must be assigned before InitGrid is called.
    /// </summary>
    private List<ClientDefine.MjlmAddressBookData> myAddressBookdata;                     // 通讯录人物数据
    #region 多语言
    public UILabel m_TitleName; // 标题
    public UILabel m_AddressBookLabel; // 标题

    public UILabel m_m_AddLabel;// 按钮标题
    public UILabel m_InputLabel;// 按钮标题
    public UILabel m_SendMsgLabel;// 按钮标题

    public UILabel m_Label1; // 提示1
    public UILabel m_Label2; // 提示2

    public UILabel m_InputLabel1;// 输入提示1
    public UILabel m_InputLabel2;// 输入提示2

    public UILabel m_FindBtn1;// 查找按钮提示1
    public UILabel m_FindBtn2;// 查找按钮提示2

    public UILabel m_AddBtnLabel; // 添加按钮
    public UILabel m_TipLabel1; // 添加提示1
    public UILabel m_TipLabel2;// 添加提示2

    public UILabel m_Oklabel;// 确定按钮提示
    public UILabel m_CancelLabel;// 取消按钮提示
    #endregion
    /// <summary>
    /// Only the first instance becomes Active. Any later instance still runs, but it cannot be
    /// reached through Active.
    /// </summary>
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
    }

    void Start()
	{
        // Handlers are attached once. The box's close button shares CancelBtn, so both simply hide
        // the removal box.
        UIEventListener.Get(m_OkBtn).onClick = OkBtn;
        UIEventListener.Get(m_CancelBtn).onClick = CancelBtn;
        UIEventListener.Get(m_BoxCloseBtn).onClick = CancelBtn;
        UIEventListener.Get(m_SelectIsRemove).onClick = SelectIsRemove;
        UIEventListener.Get(m_SendMsgBtn).onClick = SendMsgBtn;
        UIEventListener.Get(m_AddressBookBtn).onClick = AddressBookBtnClick;

        /* 默认选择第一个聊天好友 */
        if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Count > 0)
        {
            m_CurrentPlayerid = ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData[0].m_nPlayerid;
        }

        // Labels get localized text by id. Several labels share an id, so each pair always shows
        // the same text: the two titles, the two add labels, the label and input hints, and the
        // two find buttons.
        m_TitleName.text = Global.GetErrorString("28598");
        m_AddressBookLabel.text = Global.GetErrorString("28598");

        m_m_AddLabel.text = Global.GetErrorString("28599"); ;
        // SendMsgBtn compares the input with this same placeholder id, so unchanged placeholder
        // text is never sent as a message.
        m_InputLabel.text = Global.GetErrorString("3000054"); ;
        m_SendMsgLabel.text = Global.GetErrorString("28056"); ;


        m_Label1.text = Global.GetErrorString("28600"); ;
        m_InputLabel1.text = Global.GetErrorString("28600"); ;

        m_Label2.text = Global.GetErrorString("28601"); ;
        m_InputLabel2.text = Global.GetErrorString("28601"); ;

        m_FindBtn1.text = Global.GetErrorString("28602"); ;

        m_FindBtn2.text = Global.GetErrorString("28602"); ;

        m_AddBtnLabel.text = Global.GetErrorString("28599"); ;

        m_TipLabel1.text = Global.GetErrorString("28603"); ;
        m_TipLabel2.text = Global.GetErrorString("28604"); ;

        m_Oklabel.text = Global.GetErrorString("28017"); ;
        m_CancelLabel.text = Global.GetErrorString("28186"); ;


        
	}
	
	/// <summary>
	/// Runs every frame. CheckNewHint scans every contact cell, and the result is copied to the
	/// main city icon and the chat window red point whenever those panels exist. Those indicators
	/// therefore switch off as soon as this one does.
	/// </summary>
	void Update()
	{
        // 检测是否有没看的消息 主界面显示红点提示
        m_AddressBookNewHint.SetActive(CheckNewHint());

        if (UIMainCity.Active)
        {
            UIMainCity.Active.m_addressBookNewIcon.SetActive(m_AddressBookNewHint.activeSelf);
        }
        if (ChatMsg.Active)
        {
            ChatMsg.Active.m_AddressBookRedPoint.SetActive(m_AddressBookNewHint.activeSelf);
        }
	}

    // 显示通讯录列表 头像、昵称、等级、最后在线时间
    public void ShowAddressBookList()
    {
        // 清空原先显示列表 重新生成cell
        for (int i = 0; i < m_AddressBookGrid.transform.childCount; ++i )
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // the loop and every old child is visited once.
            GameObject obj = m_AddressBookGrid.transform.GetChild(i).gameObject;
            GameObject.Destroy(obj);
        }
        // Only a reference to the manager's list is stored here; the panel reads it and does not
        // change it.
        myAddressBookdata = ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData;          // 仅仅用于表现 数据直接在数据管理器中处理

        m_Prefab = m_Prefab ?? Resources.Load("UI/UIRoot/AddressBook/AddressBookItem") as GameObject;
        // Emptied before InitGrid so that CreateItem refills the cache with the new cells only.
        m_AddressItemObj.Clear();

        if (myAddressBookdata.Count > 0)
        {
            // Every rebuild resets the selection to the first contact and drops any earlier click
            // choice. With an empty list the old id is kept, but no cells exist to match it.
            m_CurrentPlayerid = myAddressBookdata[0].m_nPlayerid;
            // CreateItem is given to InitGrid as the builder for each index. Any index for which
            // it returns null adds nothing to m_AddressItemObj.
            m_AddressBookGrid.InitGrid(myAddressBookdata.Count, CreateItem);
        }
        /* 根据玩家id 选中玩家聊天条目 */
        for (int i = 0; i < m_AddressItemObj.Count; ++i)
        {
            // Cell names are player ids, so parsing the name matches a cell to the selection. The
            // matching contact's history is requested here. Nothing is requested if the list is
            // empty or the first contact got no cell.
            if (m_CurrentPlayerid == ulong.Parse(m_AddressItemObj[i].gameObject.name))
            {
                m_AddressItemObj[i].m_SelectBg.spriteName = "Infor_bg_picked";
                GetPrivateChatRecord();
            }
            else
            {
                m_AddressItemObj[i].m_SelectBg.spriteName = "Infor_bg";
            }
        }
    }

    /// <summary>
    /// 通讯录显示功能
    /// </summary>
    /// <param name="index">通讯录数据索引</param>
    Transform CreateItem(int index)
    {
        // 是否存在该数据
        if (myAddressBookdata.Count <= index)
        {
            // An index past the end of the data returns no cell rather than throwing.
            return null;
        }
        // 获得表现数据
        if (myAddressBookdata[index] == null)
        {
            return null;
        }
        ClientDefine.MjlmAddressBookData addressbookdata = myAddressBookdata[index];
        GameObject obj = GameObject.Instantiate(m_Prefab) as GameObject;
        // The player id is stored in the object name. ShowAddressBookList, ShowSelectChatList and
        // ShowCloseBox read it back with ulong.Parse, so it must stay a plain decimal number.
        obj.name = addressbookdata.m_nPlayerid.ToString();
        AddressBookCell itemView = obj.GetComponent<AddressBookCell>();

        // A contact whose m_nTabid has no attribute row gets no cell. The new object is destroyed
        // and null is returned, so the cache never holds a half-filled cell.
        BaseAttributeData role = DataTables.GetBaseAttributeData(addressbookdata.m_nTabid);
        if (role == null)
        {
            GameObject.Destroy(obj);
            return null;
        }
        itemView.m_PlayerID = addressbookdata.m_nPlayerid;

        ABLoader.setPortrait(itemView.m_HeadIcon, role.m_HeadIcon);
        itemView.m_HeroName.text = addressbookdata.m_PlayerName;
        itemView.m_Quality.spriteName = UIGlobal.RoleQuality(role.m_Quality);
        itemView.m_LeftQuality.spriteName = UIGlobal.RoleQualityLeft(addressbookdata.m_Advancelvl);
        // The last login time goes through UIGlobal.CaculateTimeDelay rather than being shown raw.
        itemView.m_LoginTime.text = UIGlobal.CaculateTimeDelay(addressbookdata.m_nLoginTime);
        itemView.m_Level.text = addressbookdata.m_nPlayerLvl.ToString();

        m_AddressItemObj.Add(itemView);

        // The child named Close opens the removal box. ShowCloseBox takes the id from the name of
        // Close's parent, so Close must be a direct child of the cell root.
        UIEventListener.Get(obj.transform.FindChild("Close").gameObject).onClick = ShowCloseBox;
        // A click elsewhere on the cell selects that contact and requests its history.
        UIEventListener.Get(obj.gameObject).onClick = ShowSelectChatList;

        return obj.transform;
    }

    /// <summary>
    /// Sends the input text to the selected contact. Empty input and the unchanged placeholder are
    /// never sent, and the input is cleared only after a packet has gone out.
    /// </summary>
    void SendMsgBtn(GameObject obj)
    {
        if (m_CurrentPlayerid != 0&&m_CurrentPlayerid>0)
        {
            if (InputLabel.value != string.Empty && InputLabel.value != Global.GetErrorString("3000054"))
            {
                // A trailing NUL is appended, and the size field holds the UTF-8 byte count
                // including it. For example, "hi" gives 3 bytes, and each Chinese character adds 3
                // bytes.
                string newStr = InputLabel.value + "\0";
                CXMjlmChatToPlayer chattomsg = new CXMjlmChatToPlayer();
                chattomsg.m_PlayerID = m_CurrentPlayerid;
                chattomsg.m_ChatMsg = newStr;
                chattomsg.m_ChatMsgSize = (byte)System.Text.Encoding.UTF8.GetBytes(newStr).Length;

                chattomsg.SetHeaderData();
                ClientDataManager.SendGamePacket(chattomsg);

                InputLabel.value = string.Empty;
            }
        }
        else
        {
            // With no contact selected, a hint is shown and nothing is sent.
            TextLabel.Active.getTextLabel("28595");
        }
    }

    /// <summary>
    /// Shows or hides the checkbox mark. OkBtn reads its state only when the removal is confirmed.
    /// </summary>
    void SelectIsRemove(GameObject obj)
    {
        if (m_Checkobj.gameObject.activeInHierarchy)
        {
            m_Checkobj.SetActive(false);
        }
        else
        {
            m_Checkobj.SetActive(true);
        }
    }

    void AddressBookBtnClick(GameObject obj)
    {
        // Acts only when the toggle is on after the click and the address book is empty. It shows
        // a hint and does not block the toggle.
        if (m_AddressBookBtn.GetComponent<UIToggle>().value)
        {
            if (ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Count == 0)
            {
                TextLabel.Active.getTextLabel("28595");
            }
        }
    }

    /// <summary>
    /// 确定删除好友按钮
    /// </summary>
    /// <param name="obj"></param>
    public void OkBtn(GameObject obj)
    {
        // A visible check mark is sent as m_IsPullBlack 0; a hidden one is sent as 1.
        byte type;
        if (m_Checkobj.gameObject.activeInHierarchy)
        {
            type = 0;
        }
        else
        {
            type = 1;
        }

        // The box hides before the request goes out. This method does not touch the contact list
        // or its cells.
        m_CloseBoxObj.gameObject.SetActive(false);

        CXMjlmRemoveAddressBook removefriend = new CXMjlmRemoveAddressBook();
        removefriend.m_PlayerID = m_RemovePlayerid;
        removefriend.m_IsPullBlack = type;
        removefriend.SetHeaderData();
        ClientDataManager.SendGamePacket(removefriend);
    }

    /// <summary>
    /// 取消关闭删除好友弹出框
    /// </summary>
    /// <param name="obj"></param>
    public void CancelBtn(GameObject obj)
    {
        m_CloseBoxObj.gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示删除好友弹出框
    /// </summary>
    /// <param name="obj"></param>
    public void ShowCloseBox(GameObject obj)
    {
        // obj is the Close child, so its parent's name is the contact's player id.
        m_RemovePlayerid = ulong.Parse(obj.transform.parent.name);

        ClientDefine.MjlmAddressBookData mydata = DataTables.GetAddressBookData(m_RemovePlayerid);
        // The contact's name fills the localized confirmation template through string.Format.
        m_removeHint.text = string.Format(Global.GetErrorString("28607"), mydata.m_PlayerName);

        m_CloseBoxObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示当通讯录中某个人时，显示与该人对话区域 头像、昵称、最后在线时间、与该人的对话列表
    /// </summary>
    /// <param name="m_PlyerID"></param>
    public void ShowAddressBookChatList(ulong m_PlyerID)
    {
        /* 清空原列表 */
        for (int i = 0; i < ChatTable.transform.childCount; ++i)
        {
            // Old bubbles are destroyed at the end of the frame; the new ones are added to
            // m_ChatContainer.
            GameObject obj = ChatTable.transform.GetChild(i).gameObject;
            GameObject.Destroy(obj);
        }

        // The records all come from the manager's single private-chat list. The parameter only
        // chooses whose address-book data styles the friend-side bubbles.
        List<ClientDefine.MjlmAddressBookChatData> chatrecord = ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.S_MjlmAddrBookChatData;
        ClientDefine.MjlmAddressBookData mdata = null;
        m_ChatCellObj.Clear();

        for (int i = 0; i < chatrecord.Count; i++)
        {
            GameObject chatobj = null;
            // m_nBelong 1 builds a player bubble styled with the player's own address-book entry.
            // Value 2 builds a friend bubble styled with m_PlyerID's entry. Any other value skips
            // the record.
            if (chatrecord[i].m_nBelong == 1)
            {
                chatobj = NGUITools.AddChild(m_ChatContainer, Resources.Load("UI/UIRoot/AddressBook/PlayerChatRecord") as GameObject);//玩家 
                mdata = DataTables.GetAddressBookData(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid);
            }
            else if (chatrecord[i].m_nBelong == 2)
            {
                chatobj = NGUITools.AddChild(m_ChatContainer, Resources.Load("UI/UIRoot/AddressBook/FriendsChatRecord") as GameObject);//好友
                mdata = DataTables.GetAddressBookData(m_PlyerID);
            }
            if (chatobj == null)
            {
                continue;
            }
            m_ChatCellObj.Add(chatobj);


            if (chatobj.name != null)
            {
                // Each bubble is renamed to its record index, e.g. "0", "1", "2".
                chatobj.name = i.ToString();
            }

            AddressBookChatCell chatcell = chatobj.GetComponent<AddressBookChatCell>();
            System.DateTime sendtime = Utility.DateTimeFromUnixTime(chatrecord[i].m_nSendTime);
            // The clock shows the hour unpadded and the minute padded, e.g. 9:05.
            chatcell.m_SendTime.text = sendtime.Hour.ToString() + ":" + sendtime.Minute.ToString("00");
            chatcell.m_Des.text = chatrecord[i].m_CharMsg;

            //判断消息发送时间 是否显示时间

            if (i > 0)
            {
                // The full date line appears only when a record comes more than 3600 seconds after
                // the one before it. For example, sends at 1000 and 4700 differ by 3700, so the
                // second record shows the line. The first record is left as the prefab has it.
                int timeinterval = (int)chatrecord[i].m_nSendTime - (int)chatrecord[i - 1].m_nSendTime;
                if (timeinterval > 3600)
                {
                    chatcell.m_TimeInterval.gameObject.SetActive(true);
                    chatcell.m_TimeInterval.text = sendtime.Year + "-" + sendtime.Month.ToString("00")
                        + "-" + sendtime.Day.ToString("00") + "    " +
                        sendtime.Hour.ToString() + ":" + sendtime.Minute.ToString("00");
                }
                else
                {
                    chatcell.m_TimeInterval.gameObject.SetActive(false);
                }
            }

            // 玩家的对话内容与朋友的对话内容区分显示
            if (chatrecord[i].m_nBelong == 1)
            {
                // true selects the player-side bubble background; false selects the friend side.
                Global.UpdateChatPlayerSprite(chatobj.transform.FindChild("ChatDes").transform.FindChild("chatbg").GetComponent<UISprite>(), true);
            }
            else if (chatrecord[i].m_nBelong == 2)
            {
                Global.UpdateChatPlayerSprite(chatobj.transform.FindChild("ChatDes").transform.FindChild("chatbg").GetComponent<UISprite>(), false);
            }


            // Address-book data is used when found. Without it, only the player's own bubbles fall
            // back to PlayerInfo, and friend bubbles keep the prefab's text.
            if (mdata != null)
            {
                chatcell.m_HeroName.text = mdata.m_PlayerName;
                chatcell.m_Level.text = mdata.m_nPlayerLvl.ToString();
                BaseAttributeData roled = DataTables.GetBaseAttributeData(mdata.m_nTabid);

                if (roled != null)
                {
                    ABLoader.setPortrait(chatcell.m_HeadIcon, roled.m_HeadIcon);
                    chatcell.m_Quality.spriteName = UIGlobal.RoleQuality(roled.m_Quality);
                    chatcell.m_LeftQuality.spriteName = UIGlobal.RoleQualityLeft((int)mdata.m_Advancelvl);
                }
                chatcell.m_VipLvl.text = "VIP" + mdata.m_Viplvl.ToString();
            }
            // 通讯录中没有自己的数据时 使用玩家自身信息
            else if (chatrecord[i].m_nBelong == 1)
            {
                ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
                chatcell.m_HeroName.text = player.m_charName;
                chatcell.m_Level.text = player.m_teamLevel.ToString();
                BaseAttributeData roled = DataTables.GetBaseAttributeData(player.m_HeaderTabID);
                // The left quality frame uses the advance level of the player's own role that
                // matches the header table id. Without such a role the frame is left unchanged.
                ClientDefine.S_Role rl = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(player.m_HeaderTabID);
                if (roled != null)
                {
                    ABLoader.setPortrait(chatcell.m_HeadIcon, roled.m_HeadIcon);
                    chatcell.m_Quality.spriteName = UIGlobal.RoleQuality(roled.m_Quality);
                    if (rl != null)
                    {
                        chatcell.m_LeftQuality.spriteName = UIGlobal.RoleQualityLeft((int)rl.m_nAdvanceLevel);
                    }
                }
                chatcell.m_VipLvl.text = "VIP" + player.m_vip.ToString();
            }
        }
        //检查聊天人物红点显示问题
        CheckAddressBooksRed();

        // 默认选中最后一条聊天记录
        ChatTable.repositionNow = true;

        // repositionNow asks the table to lay out again. SetChatMessage waits 0.1 s before
        // scrolling, so the new layout is in place first.
        Utility.CoroutineContainer.StartCoroutine(SetChatMessage());
    }
    // 处理聊天人物红点显示问题
    void CheckAddressBooksRed()
    {
        // m_AddressItemObj为本界面显示的通讯录人物表现缓存
        for (int i = 0; i < Active.m_AddressItemObj.Count; i++)
        {
            // 检测该人物是否存在记录中
            if (ClientDefine.m_chattoplayerDic.ContainsKey(Active.m_AddressItemObj[i].m_PlayerID))
            {
                // m_chattoplayerDic holds chat state keyed by player id. A cell whose id has no
                // entry, or whose entry is null, keeps its current red point.
                XCMjlmChatToPlayer.ChatToPlayerData a = ClientDefine.m_chattoplayerDic[Active.m_AddressItemObj[i].m_PlayerID];
                if (a != null)
                {
                    // 显示或关闭红点 并赋给通讯录该人物的item
                    Active.m_AddressItemObj[i].m_RedPoint.gameObject.SetActive(a.m_IsHaveRedHint);
                }
            }
        }
    }

    /// <summary>
    /// Adds one bubble without rebuilding the list. Whether it is a player or friend bubble depends
    /// on comparing m_Playerid with the local player's guid, not on a belong flag. The new bubble
    /// is not renamed.
    /// </summary>
    public void ShowChatOne(XCMjlmChatToPlayer.ChatToPlayerData chattoplayerdata, ulong m_Playerid)
    {
        GameObject chatobj = null;
        ClientDefine.MjlmAddressBookData mdata = null;
        List<ClientDefine.MjlmAddressBookChatData> chatrecord = ClientDataManager.CurrNewPlayerData.m_PrivateChatRecord.S_MjlmAddrBookChatData;
        if (m_Playerid == ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid)
        {
            chatobj = NGUITools.AddChild(m_ChatContainer, Resources.Load("UI/UIRoot/AddressBook/PlayerChatRecord") as GameObject);//玩家 
            mdata = DataTables.GetAddressBookData(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid);
        }
        else
        {
            chatobj = NGUITools.AddChild(m_ChatContainer, Resources.Load("UI/UIRoot/AddressBook/FriendsChatRecord") as GameObject);//好友
            mdata = DataTables.GetAddressBookData(m_Playerid);
        }
        m_ChatCellObj.Add(chatobj);

        AddressBookChatCell chatcell = chatobj.GetComponent<AddressBookChatCell>();
        System.DateTime sendtime = Utility.DateTimeFromUnixTime(chattoplayerdata.m_SendTime);
        chatcell.m_SendTime.text = sendtime.Hour.ToString() + ":" + sendtime.Minute.ToString("00");
        chatcell.m_Des.text = chattoplayerdata.m_ChatMsg;

        if (chatrecord.Count > 1)
        {
            // The gap is measured against the record before the last one in chatrecord. That
            // record is the previous message only if the new message is already stored as the last
            // entry. With one record or none, no date line is set.
            int timeinterval = (int)chattoplayerdata.m_SendTime - (int)chatrecord[chatrecord.Count - 2].m_nSendTime;
            if (timeinterval > 3600)
            {
                chatcell.m_TimeInterval.gameObject.SetActive(true);

                chatcell.m_TimeInterval.text = sendtime.Year + "-" + sendtime.Month.ToString("00")
                    + "-" + sendtime.Day.ToString("00") + "    " +
                    sendtime.Hour.ToString() + ":" + sendtime.Minute.ToString("00");
            }
            else
            {
                chatcell.m_TimeInterval.gameObject.SetActive(false);
            }
        }
        if (m_Playerid == ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid)
        {
            Global.UpdateChatPlayerSprite(chatobj.transform.FindChild("ChatDes").transform.FindChild("chatbg").GetComponent<UISprite>(), true);           
        }
        else
        {
            Global.UpdateChatPlayerSprite(chatobj.transform.FindChild("ChatDes").transform.FindChild("chatbg").GetComponent<UISprite>(), false);           
        }

        // The display data falls back in the same order as in ShowAddressBookChatList.
        if (mdata != null)
        {
            chatcell.m_HeroName.text = mdata.m_PlayerName;
            chatcell.m_Level.text = mdata.m_nPlayerLvl.ToString();
            BaseAttributeData roled = DataTables.GetBaseAttributeData(mdata.m_nTabid);

            if (roled != null)
            {
                ABLoader.setPortrait(chatcell.m_HeadIcon, roled.m_HeadIcon);
                chatcell.m_Quality.spriteName = UIGlobal.RoleQuality(roled.m_Quality);
                chatcell.m_LeftQuality.spriteName = UIGlobal.RoleQualityLeft((int)mdata.m_Advancelvl);
            }
            chatcell.m_VipLvl.text = "VIP" + mdata.m_Viplvl.ToString();
        }
        // 通讯录中没有自己的数据时 使用玩家自身信息
        else if (m_Playerid == ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid)
        {
            ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            chatcell.m_HeroName.text = player.m_charName;
            chatcell.m_Level.text = player.m_teamLevel.ToString();
            BaseAttributeData roled = DataTables.GetBaseAttributeData(player.m_HeaderTabID);
            ClientDefine.S_Role rl = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(player.m_HeaderTabID);
            if (roled != null)
            {
                ABLoader.setPortrait(chatcell.m_HeadIcon, roled.m_HeadIcon);
                chatcell.m_Quality.spriteName = UIGlobal.RoleQuality(roled.m_Quality);
                if (rl != null)
                {
                    chatcell.m_LeftQuality.spriteName = UIGlobal.RoleQualityLeft((int)rl.m_nAdvanceLevel);
                }
            }
            chatcell.m_VipLvl.text = "VIP" + player.m_vip.ToString();
        }
        CheckAddressBooksRed();

        // 默认选中最后一天聊天记录
        ChatTable.repositionNow = true;
        Utility.CoroutineContainer.StartCoroutine(SetChatMessage());
    }
    /// <summary>
    /// 点击通讯录列表条目 显示该聊天界面
    /// </summary>
    /// <param name="obj"></param>
    public void ShowSelectChatList(GameObject obj)
    {
        // The clicked cell's name is the player id. That cell gets the picked background, every
        // other cell gets the normal one, and then the history is requested.
        m_CurrentPlayerid = ulong.Parse(obj.name);

        for (int i = 0; i < m_AddressItemObj.Count; ++i)
        {
            if (ulong.Parse(m_AddressItemObj[i].gameObject.name) == ulong.Parse(obj.name))
            {
                m_AddressItemObj[i].m_SelectBg.spriteName = "Infor_bg_picked";
            }
            else
            {
                m_AddressItemObj[i].m_SelectBg.spriteName = "Infor_bg";
            }
        }
        GetPrivateChatRecord();//获得当前用户的历史记录
    }
    public void GetPrivateChatRecord()
    {
        // Only sends the request; the chat area is not changed here.
        CXMjlmPrivateChatRecord packet = new CXMjlmPrivateChatRecord();
        packet.m_PlayerID = m_CurrentPlayerid;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    IEnumerator SetChatMessage()
    {
        // Waits 0.1 s so the table's reposition has run. ResetPosition always runs. With more than
        // two bubbles the scrollbar is also set to 1 so the latest message is in view.
        yield return new WaitForSeconds(0.1f);

        if (m_ChatCellObj.Count > 2)
        {
            ChatScrollView.ResetPosition();
            m_ChatScrollBar.value = 1;
        }
        else
        {
            ChatScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// 检查其他人物是否有红点
    /// </summary>
    /// <returns>是否有其他人物红点</returns>
    bool CheckNewHint()
    {
        // Returns true at the first contact, other than the selected one, whose entry has a red
        // hint. The selected contact's hint is ignored. For example, with A selected and hinted
        // and B not hinted, the result is false.
        bool flag = false;
        for (int i = 0; i < Active.m_AddressItemObj.Count; i++)
        {
            if (ClientDefine.m_chattoplayerDic.ContainsKey(Active.m_AddressItemObj[i].m_PlayerID))
            {
                XCMjlmChatToPlayer.ChatToPlayerData a = ClientDefine.m_chattoplayerDic[Active.m_AddressItemObj[i].m_PlayerID];
                if (a != null)
                {
                    // 检测除正在检查人物外还有无红点
                    if (a.m_Playerid != m_CurrentPlayerid)
                    {
                        flag = a.m_IsHaveRedHint;
                        if (flag)
                        {
                            return flag;
                        }
                    }
                }
            }
        }
        return flag;
    }
}
