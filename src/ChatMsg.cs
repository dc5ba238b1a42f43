/*
 * Builds and runs the chat panel, which has a world tab and a guild tab. ShowChatMsg rebuilds
 * every cell from the shared message list in ClientDataManager.CurrNewPlayerData.m_sChatMsgList.
 * ShowChatMsgOne appends a cell for only the newest entry. Each cell fills in placeholders for
 * equipment text, a date and time, a portrait, quality frames, a VIP badge and an add-friend
 * button, and world and system cells can be clicked to open an equipment menu. Outgoing text is
 * sent as a CXSendChatMsg packet on the channel of the current tab. BackChat starts the close:
 * Update then fades the main city's chat background and, after a countdown, destroys the ChatMenu
 * clone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static ClientDefine;

public class ChatMsg : BasePanel
{
    //聊天背景聊天、公会
     public GameObject      m_ChatWordContainer;
     public GameObject      m_ChatGuildContainer;
     public UIGrid          WordGrid;
     public UIGrid          GuildGrid;
     public GameObject      SendMessage;
     public UIInput         InputLabel;
     private GameObject     Message;
     public UIScrollView    WordScrollView;
     public UIScrollView    GuildScrollView;

     public GameObject      ChatBack;
     /// <summary>
     /// Fade duration in seconds, used both for the fade-in and the fade-out of the chat background
     /// alpha in Update, and as an upper bound on the destroy countdown once the fade-out ends.
     /// </summary>
     public float SleepDestroySelfTime = 0.6f;
     public bool DestroySelf = false;
     public UIProgressBar ProgressBar;
    /// <summary>
    /// 提前销毁聊天界面
    /// </summary>
     public float m_DestoryChat = 0.6f;
     /// <summary>
     /// Drives Update: true fades the main city chat background in, and false fades it out and runs
     /// the m_DestoryChat countdown that destroys the chat menu clone, so nothing else is needed to
     /// close the panel once BackChat sets it false.
     /// </summary>
     public bool BackVisiable;

     public UIScrollBar m_WordScrollBar;
     public UIScrollBar m_GuildScrollBar;

     public GameObject WordBtn;
     public GameObject GuildBtn;

     /// <summary>
     /// World cells are appended here together with their message in m_WorldChatMsg by ShowChatMsg
     /// and ShowChatMsgOne, so the same index refers to the same message; ChatMsgCellClick relies
     /// on this pairing, and the scroll coroutines use the counts of these two lists.
     /// </summary>
     private List<GameObject> m_WordChatCellObj = new List<GameObject>();
     private List<GameObject> m_GuildChatCellObj = new List<GameObject>();
     /// <summary>
     /// Rebuilt on each ShowChatMsg so the final pass can set every add-friend button by comparing
     /// the cell's player id with the local player's guid.
     /// </summary>
     private List<ChatMessageCell> chatMsgCells = new List<ChatMessageCell>();
     /// <summary>
     /// Channel of the active tab, starting at 0. It is sent as the message type of outgoing chat
     /// and decides which scroll view is snapped after new cells are added.
     /// </summary>
     private short m_nMsgType = 0;

     public GameObject m_ChatEquipMenu;
     public GameObject m_EquipClose;

     private List<S_ChatMsg> m_WorldChatMsg = new List<S_ChatMsg>();

    /// <summary>
    /// 本地化
    /// </summary>
     public UILabel m_WordBtnLabel;
     public UILabel m_GuildBtnLabel;
     public UILabel m_SendMessage;
     public UILabel m_PromptLabel;

    //下面是UI按钮
     public GameObject m_FaceBook;
     public GameObject m_AddBox;
     public GameObject m_OkBtn;
     public GameObject m_CancelBtn;
     public GameObject m_BoxCloseBtn;

     public UILabel m_BoxDes;
     public UILabel m_OkBtnLabel;
     public UILabel m_CancelBtnLabel;
     public UILabel m_AddressBookLabel;
     public GameObject m_AddressBookRedPoint;

     void Awake()
     {
         // Registers the instance in the static Active before any Start runs, which Start and
         // other panels depend on when they reach the chat through ChatMsg.Active.
         Active = this;
     }

     public static ChatMsg Active = null;

     void Start ()
     {
         // Click handlers are attached here once; the Cancel button and the box close button share
         // CancelBtn, and both only hide the add-friend box.
         UIEventListener.Get(SendMessage).onClick   = SendMessageClick;
         UIEventListener.Get(ChatBack).onClick      = ChatBackClick;
         UIEventListener.Get(WordBtn).onClick       = WordBtnClick;
         UIEventListener.Get(GuildBtn).onClick      = GuildBtnClick;
         UIEventListener.Get(m_EquipClose).onClick  = CloseEquipMenu;

         UIEventListener.Get(m_FaceBook).onClick    = ShowFaceBook;//查看通讯录按钮
         UIEventListener.Get(m_OkBtn).onClick = OkBtn;
         UIEventListener.Get(m_CancelBtn).onClick = CancelBtn;
         UIEventListener.Get(m_BoxCloseBtn).onClick = CancelBtn;

         //如果玩家没有公会 公会按钮隐藏
         thePlayerIsGuild();

         // Labels are filled from the localized string table by key, so changing their text means
         // changing the table entries, not this code.
         m_WordBtnLabel.text = Global.GetErrorString("28054");
         m_GuildBtnLabel.text = Global.GetErrorString("28055");
         m_SendMessage.text = Global.GetErrorString("28056");
         m_PromptLabel.text = Global.GetErrorString("28057");
         // Active was set in Awake, so this shows this panel's own address-book red point; Update
         // then keeps it in step with the main city icon on every frame.
         if (ChatMsg.Active)
         {
             ChatMsg.Active.m_AddressBookRedPoint.SetActive(true);
         }
         m_OkBtnLabel.text = Global.GetErrorString("28017");
         m_CancelBtnLabel.text = Global.GetErrorString("28186");
         m_AddressBookLabel.text = Global.GetErrorString("28598");
         if (NeedUwpInput())
         {
             m_chatLabel = InputLabel.label;
             m_chatFirst = true;
             InputLabel.GetComponent<BoxCollider>().enabled = false;
             InputLabel.GetComponent<UIInput>().enabled = false;
             Transform back = InputLabel.transform.FindChild("Background");
             if (back != null)
             {
                 UIButton btn = back.gameObject.AddComponent<UIButton>();

                 NGUITools.AddWidgetCollider(back.gameObject, true);
                 UIEventListener.Get(btn.gameObject).onClick = pressChat;
             }
         }
     }
    public void pressChat(GameObject button)
    {
    }

    private UILabel m_chatLabel;
    private bool m_chatFirst;
    private bool NeedUwpInput()
    {
        return false;
    }

     void Update ()
     {
         // Fade-out path. The alpha drops by deltaTime / SleepDestroySelfTime per frame, so with
         // 0.6 seconds and 60 frames per second it falls about 0.028 per frame and reaches zero
         // after roughly 36 frames.
         if (BackVisiable == false)
         {
             UIWidget ChatBackWidget = UIMainCity.Active.ChatBackGround.transform.GetComponent<UIWidget>();

             if (ChatBackWidget.alpha>0)
             {
                 ChatBackWidget.alpha -= Time.deltaTime / SleepDestroySelfTime;
             }
             else
             {
                 ChatBackWidget.alpha = 0;
                 UIMainCity.Active.ChatBackGround.SetActive(false);
                 // When the fade has finished, the remaining destroy countdown is clamped to no
                 // more than one fade duration, so destruction follows within SleepDestroySelfTime
                 // seconds even if m_DestoryChat was set larger.
                 m_DestoryChat = Mathf.Min(m_DestoryChat, SleepDestroySelfTime);
             }

             // The countdown runs on every frame while BackVisiable is false, in parallel with the
             // fade, and not only after it; with both values at 0.6 the fade and the countdown end
             // at about the same time.
             m_DestoryChat -= Time.deltaTime;
             if (m_DestoryChat <= 0)
             {                
                 // Removes the instantiated chat menu under the main city's ChatMessageMeau by the
                 // clone name Unity gives to instantiated prefabs.
                 Destroy(UIMainCity.Active.ChatMessageMeau.transform.FindChild("ChatMenu(Clone)").gameObject);
             }

         }

         // Fade-in path: the background is reactivated first so its alpha can climb from wherever
         // the fade-out left it up to 1 over SleepDestroySelfTime seconds.
         if (UIMainCity.Active.ChatBackGround != null && BackVisiable == true)
         {
             UIMainCity.Active.ChatBackGround.SetActive(true);
             UIWidget ChatBackWidget = UIMainCity.Active.ChatBackGround.transform.GetComponent<UIWidget>();

             if (ChatBackWidget.alpha < 1.0f)
                 ChatBackWidget.alpha += Time.deltaTime / SleepDestroySelfTime;
             else
                 ChatBackWidget.alpha = 1.0f;
         }

         //通讯录红点
         if (UIMainCity.Active)
         {
             // Mirrors the main city's address-book icon each frame instead of computing the hint
             // locally.
             m_AddressBookRedPoint.SetActive(UIMainCity.Active.m_addressBookNewIcon.activeSelf);
         }
    }

     public void ShowChatMsg()
     {
         
         // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
         // during this loop and every old cell is visited by index.
         for (int i = 0; i < WordGrid.transform.childCount; ++i )
         {
             GameObject ChatMessageCell = WordGrid.transform.GetChild(i).gameObject;
             Destroy(ChatMessageCell);
             WordGrid.Reposition();
         }

         for (int i = 0; i < GuildGrid.transform.childCount; ++i)
         {
             GameObject ChatMessageCell = GuildGrid.transform.GetChild(i).gameObject;
             Destroy(ChatMessageCell);
             GuildGrid.Reposition();
         }

         // Only the cell list is cleared here; m_WordChatCellObj, m_GuildChatCellObj and
         // m_WorldChatMsg keep their entries and new ones are appended after them.
         chatMsgCells.Clear();
         for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Count; ++i)
         {
             GameObject ChatMessage = null;
             // World and system messages share the world container and are the only cells given a
             // click handler; guild messages go to the guild container and also force the guild
             // tab and button visible, even if thePlayerIsGuild hid them.
             if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nMsgType == (int)ChatMsgType.ChatMsg_World || ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nMsgType == (int)ChatMsgType.ChatMsg_System)
             {
                 ChatMessage = NGUITools.AddChild(m_ChatWordContainer, (GameObject)Resources.Load("UI/UIRoot/chat/ChatMessage"));
                 m_WordChatCellObj.Add(ChatMessage);
                 m_WorldChatMsg.Add(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i]);
                 UIEventListener.Get(ChatMessage).onClick = ChatMsgCellClick;
             }
             else if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nMsgType == (int)ChatMsgType.ChatMsg_Guild)
             {
                 m_ChatGuildContainer.gameObject.SetActive(true);
                 GuildBtn.gameObject.SetActive(true);
                 ChatMessage = NGUITools.AddChild(m_ChatGuildContainer, (GameObject)Resources.Load("UI/UIRoot/chat/ChatMessage"));
                 m_GuildChatCellObj.Add(ChatMessage);
             }                 
             
             int i32Count = ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Count - 1;
             if (ChatMessage.name != null)
             {
                 // The cell is named after its index in the message list, for example the fifth
                 // message becomes "4".
                 ChatMessage.name = i.ToString();
             }

             // For equipment messages, [itemid] becomes the item's name wrapped in its quality
             // colour and closed with [-]. [attrid] and [typeid] are replaced only inside the
             // [itemid] check, so a message without [itemid] keeps those placeholders. The
             // replaced text is written back into the shared list, so a later rebuild finds no
             // placeholders and shows the stored text as it is.
             if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nEquipShow==1)
             {
                 if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Contains("[itemid]"))
                 {
                     if(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Item.m_tableID >0)
                     {
                         ItemData m_Item = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Item.m_tableID);
                         if (m_Item != null)
                         {
                             ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg=ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Replace("[itemid]",Global.colorQuality(m_Item.m_Quality)+Global.GetString(m_Item.m_Name)+"[-]");
                         }
                     }
           
                     // The attribute placeholder becomes the localized explanation of the
                     // attribute enum row chosen by m_attrType.
                     if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Contains("[attrid]"))
                     {
                         AttrEnumData m_Attr = DataTables.GetAttrEnumData((int)ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_attrType);
                         ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Replace("[attrid]", Global.GetString(m_Attr.m_EnumExplain));
                     }
                     if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Contains("[typeid]"))
                     {
                         string des=string.Empty;
                         // [typeid] becomes one of two localized strings: one when m_attrType is
                         // 0, the other for any other value.
                         if ((int)ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_attrType == 0)
                         {
                             des = Global.GetErrorString("3000079");
                         }
                         else
                         {
                             des = Global.GetErrorString("3000080");
                         }
                         ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg.Replace("[typeid]", des);
                     }
                 }
                 ChatMessage.transform.FindChild("ChatDes").GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg;
             }
             else
             {
                 ChatMessage.transform.FindChild("ChatDes").GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_ChatMsg;
             }

             // Builds "month/day" and "hour:minute" with the minute padded to two digits and the
             // hour not padded, so 3 March at 09:05 shows "3/3" and "9:05".
             DateTime d = Utility.DateTimeFromUnixTime(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nTime);
             ChatMessage.transform.FindChild( "Day" ).GetComponent<UILabel>().text = d.Month.ToString() + "/" + d.Day.ToString();          
             ChatMessage.transform.FindChild( "Time" ).GetComponent<UILabel>().text = d.Hour.ToString() + ":" + d.Minute.ToString("00");

             ChatMessageCell msgCell = ChatMessage.GetComponent<ChatMessageCell>();
             BaseAttributeData baseRole = DataTables.GetBaseAttributeData(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_RoleTableID);
             if (null != baseRole)
             {
                 // The portrait is set only when the role table has a row. The quality sprites
                 // below also read baseRole only when it has a row.
                 ABLoader.setPortrait(msgCell.Icon, baseRole.m_HeadIcon);
             }

             msgCell.m_Playerid = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Playerid;
             if (null != baseRole)
                 msgCell.m_RoleQuality.spriteName = UIGlobal.RoleQuality(baseRole.m_Quality);
             // The left quality frame is set from the advance level even when the role table has
             // no row; the block below repeats both sprite assignments only when the role id is
             // positive and the row exists.
             msgCell.m_RoleLeftQuality.spriteName = UIGlobal.RoleQualityLeft(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nAdvanceLevel);
             UIEventListener.Get(msgCell.m_AddFriend).onClick = AddFriend;
            
             if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_RoleTableID > 0 && null != baseRole)
             {
                 msgCell.m_RoleQuality.spriteName = UIGlobal.RoleQuality(baseRole.m_Quality);
                 msgCell.m_RoleLeftQuality.spriteName = UIGlobal.RoleQualityLeft(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nAdvanceLevel);
             }
             if(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nVip>0)
             {
                 msgCell.m_VipObj.SetActive(true);
                 msgCell.m_VIpLevel.text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_nVip.ToString();
             }
             else
             {
                 msgCell.m_VipObj.SetActive(false);
             }
             // Role table id 1 marks a system sender: the name, quality frame and VIP badge are
             // hidden, and a localized system name is shown in a separate label instead.
             if( ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_RoleTableID == 1 )
             {
                 ChatMessage.transform.FindChild( "Name" ).GetComponent<UILabel>().gameObject.SetActive( false );
                 msgCell.m_RoleQuality.gameObject.SetActive( false );
                 msgCell.m_VipObj.SetActive( false );
                 msgCell.m_SystemName.transform.parent.gameObject.SetActive( true );
                 msgCell.m_SystemName.text = Global.GetErrorString( "28251" );
                 msgCell.m_AddFriend.SetActive(false);

             }
             else
             {
                 ChatMessage.transform.FindChild("Name").GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Name;
                 msgCell.m_PlayerName = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[i].m_Name;
                 msgCell.m_AddFriend.SetActive(true);
             }

             chatMsgCells.Add(msgCell);
         }

         // This pass runs after all cells are built and decides add-friend visibility from the
         // player id alone, so it overrides the earlier settings, including the hide for system
         // cells, and only the local player's own messages end up without the button.
         for (int i = 0; i < chatMsgCells.Count; ++i)
         {
             if (chatMsgCells[i].m_Playerid == ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid)
             {
                 chatMsgCells[i].m_AddFriend.SetActive(false);
             }
             else
             {
                 chatMsgCells[i].m_AddFriend.SetActive(true);
             }
         }

         // Asks both grids to lay out again; the scroll coroutine waits half a second so the
         // layout is finished before the view is reset.
         WordGrid.repositionNow = true;
         GuildGrid.repositionNow = true;

         if (m_nMsgType == (int)ChatMsgType.ChatMsg_World)
         {
             Utility.CoroutineContainer.StartCoroutine(SetWordNewChatMessage());
         }
         else
         {
             Utility.CoroutineContainer.StartCoroutine(SetGuildNewChatMessage());
         }
    }

     public void ShowChatMsgOne()
     {
         GameObject ChatMessage = null;
         // Precondition: the message list must be non-empty, since the newest entry is read at
         // Count - 1.
         int currIndex = ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Count - 1;
         // Sorted like ShowChatMsg, except that a guild message does not turn the guild container
         // or button on here.
         if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_nMsgType == (int)ChatMsgType.ChatMsg_World || ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_nMsgType == (int)ChatMsgType.ChatMsg_System)
         {
             ChatMessage = NGUITools.AddChild(m_ChatWordContainer, (GameObject)Resources.Load("UI/UIRoot/chat/ChatMessage"));
             m_WordChatCellObj.Add(ChatMessage);
             m_WorldChatMsg.Add(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex]);
             UIEventListener.Get(ChatMessage).onClick = ChatMsgCellClick;
         }
         else if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_nMsgType == (int)ChatMsgType.ChatMsg_Guild)
         {
             ChatMessage = NGUITools.AddChild(m_ChatGuildContainer, (GameObject)Resources.Load("UI/UIRoot/chat/ChatMessage"));
             m_GuildChatCellObj.Add(ChatMessage);
         } 
         
         int i32Count = ClientDataManager.CurrNewPlayerData.m_sChatMsgList.Count - 1;
         // The name matches the entry's index, the same way ShowChatMsg names cells, so cells made
         // by either path use the same scheme.
         ChatMessage.name = i32Count.ToString();

         //聊天名字
         ChatMessage.transform.FindChild("Name").GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_Name;

         // Same placeholder filling as in ShowChatMsg, applied to the newest entry only and
         // written back into the shared list.
         if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_nEquipShow == 1)
         {
             if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg.Contains("[itemid]"))
             {
                 if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_Item.m_tableID > 0)
                 {
                     ItemData m_Item = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_Item.m_tableID);
                     if (m_Item != null)
                     {
                         ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg.Replace("[itemid]", Global.colorQuality(m_Item.m_Quality) + Global.GetString(m_Item.m_Name) + "[-]");
                     }
                 }

                 if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg.Contains("[attrid]"))
                 {
                     AttrEnumData m_Attr = DataTables.GetAttrEnumData((int)ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_attrType);
                     ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg.Replace("[attrid]", Global.GetString(m_Attr.m_EnumExplain));
                 }
                 if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg.Contains("[typeid]"))
                 {
                     string des = string.Empty;
                     if ((int)ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_attrType == 0)
                     {
                         des = Global.GetErrorString("3000079");
                     }
                     else
                     {
                         des = Global.GetErrorString("3000080");
                     }
                     ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg.Replace("[typeid]", des);
                 }
             }
             ChatMessage.transform.FindChild("ChatDes").GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg;
         }
         else
         {
             ChatMessage.transform.FindChild("ChatDes").GetComponent<UILabel>().text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_ChatMsg;
         }        

         DateTime d = Utility.DateTimeFromUnixTime(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_nTime);
         ChatMessage.transform.FindChild("Day").GetComponent<UILabel>().text = d.Month.ToString() + "/" + d.Day.ToString();
         ChatMessage.transform.FindChild("Time").GetComponent<UILabel>().text = d.Hour.ToString() + ":" + d.Minute.ToString("00");

         ChatMessageCell msgCell = ChatMessage.GetComponent<ChatMessageCell>();
         BaseAttributeData baseRole = DataTables.GetBaseAttributeData(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_RoleTableID);
         if (null != baseRole)
         {
             ABLoader.setPortrait(msgCell.Icon, baseRole.m_HeadIcon);
         }
        
         msgCell.m_Playerid = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_Playerid;
         // Here the add-friend button is decided at once by the sender id, and no system-sender
         // layout is applied for role table id 1, unlike in ShowChatMsg.
         if (msgCell.m_Playerid == ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid)
         {
             msgCell.m_AddFriend.SetActive(false);
         }
         else 
         {
             msgCell.m_AddFriend.SetActive(true);
         }
         msgCell.m_PlayerName = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_Name;
         if (null != baseRole)
             msgCell.m_RoleQuality.spriteName = UIGlobal.RoleQuality(baseRole.m_Quality);
         msgCell.m_RoleLeftQuality.spriteName = UIGlobal.RoleQualityLeft(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_nAdvanceLevel);
         UIEventListener.Get(msgCell.m_AddFriend).onClick = AddFriend;
        
         if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_RoleTableID > 0 && null != baseRole)
         {
             msgCell.m_RoleQuality.spriteName = UIGlobal.RoleQuality(baseRole.m_Quality);
             msgCell.m_RoleLeftQuality.spriteName = UIGlobal.RoleQualityLeft(ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_nAdvanceLevel);
         }

         if (ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_nVip > 0)
         {
             msgCell.m_VipObj.SetActive(true);
             msgCell.m_VIpLevel.text = ClientDataManager.CurrNewPlayerData.m_sChatMsgList[currIndex].m_nVip.ToString();
         }
         else
         {
             msgCell.m_VipObj.SetActive(false);
         }

         WordGrid.repositionNow = true;
         GuildGrid.repositionNow = true;
         // Snaps only the scroll view of the active tab; a message on the other channel is laid
         // out but not scrolled into view.
         if (m_nMsgType == (int)ChatMsgType.ChatMsg_World)
         {
             Utility.CoroutineContainer.StartCoroutine(SetWordNewChatMessage());            
         }
         else
         {
             Utility.CoroutineContainer.StartCoroutine(SetGuildNewChatMessage());            
         }
     }

     private void thePlayerIsGuild()
     {
         // The guild tab and its container are visible only when the player's guild id is
         // positive; ShowChatMsg can show them again for guild messages.
         if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID > 0)
         {
             m_ChatGuildContainer.gameObject.SetActive(true);
             GuildBtn.gameObject.SetActive(true);
         }
         else
         {
             m_ChatGuildContainer.gameObject.SetActive(false);
             GuildBtn.gameObject.SetActive(false);
         }
     }

     private ulong m_playerid;
     private string m_playerName;
     private void AddFriend(GameObject obj)
     {
        // The guard reads the stored m_playerid before this click updates it, so it tests the
        // target left from the previous use of the box.
        if (m_playerid == ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid)
        {
             TextLabel.Active.getTextLabel("28605");
            return;
        }
        m_AddBox.gameObject.SetActive(true);        
        // obj is the add-friend button; its parent holds the ChatMessageCell whose id and name
        // become the target that OkBtn sends.
        m_playerid=obj.transform.parent.GetComponent<ChatMessageCell>().m_Playerid;
        m_playerName = obj.transform.parent.GetComponent<ChatMessageCell>().m_PlayerName;
        // The localized format string takes the player's name as its first argument.
        m_BoxDes.text=string.Format(Global.GetErrorString("28606"),m_playerName);
     }
     IEnumerator SetWordNewChatMessage()
     {
         // The half-second wait gives the grid time to apply repositionNow before the scroll
         // position is reset.
         yield return new WaitForSeconds(0.5f);
         // With more than three world cells the scroll bar is moved to value 1, its far end, so
         // the newest messages are in view; with three or fewer only the position is reset. The
         // count includes cells kept from earlier builds.
         if(m_WordChatCellObj.Count>3)
         {
             WordScrollView.ResetPosition();
             m_WordScrollBar.value = 1;
         }
         else
         {
             WordScrollView.ResetPosition();
         }
     }

     IEnumerator SetGuildNewChatMessage()
     {
         yield return new WaitForSeconds(0.5f);
         if (m_GuildChatCellObj.Count > 3)
         {
             GuildScrollView.ResetPosition();
             m_GuildScrollBar.value = 1;
         }
         else
         {
             GuildScrollView.ResetPosition();
         }
     }
     
     void SendMessageClick(GameObject Btn)
     {
         if (NeedUwpInput())
         {
             if (m_chatLabel.text != string.Empty)
             {
                 // A trailing '\0' is appended before sending, and the size field counts the UTF-8
                 // bytes of the text including it.
                 string s = m_chatLabel.text + '\0';
                 CXSendChatMsg mypacket = new CXSendChatMsg();
                 mypacket.m_ChatMsg = s;
                 // For example "hi" becomes three bytes, while each CJK character takes three. The
                 // cast to byte keeps only the low 8 bits, so a size of 300 is stored as 44.
                 mypacket.m_ChatMsgSize = (byte)System.Text.Encoding.UTF8.GetBytes(s).Length;
                 mypacket.m_ChatMsgType = m_nMsgType;
                 mypacket.SetHeaderData();
                 ClientDataManager.SendGamePacket(mypacket);

                 m_chatLabel.text = string.Empty;
             }
         }
         else
         {
             // Nothing is sent when the input is empty or still holds the localized prompt text;
             // after sending, the input is cleared so the same text is not sent twice.
             if (InputLabel.value != string.Empty && InputLabel.value != Global.GetErrorString("3000054"))
             {
                 string s = InputLabel.value + '\0';
                 CXSendChatMsg mypacket = new CXSendChatMsg();
                 mypacket.m_ChatMsg = s;
                 mypacket.m_ChatMsgSize = (byte)System.Text.Encoding.UTF8.GetBytes(s).Length;
                 mypacket.m_ChatMsgType = m_nMsgType;
                 mypacket.SetHeaderData();
                 ClientDataManager.SendGamePacket(mypacket);

                 InputLabel.value = string.Empty;
             }
         }
     }
     
     void ChatBackClick(GameObject Btn)
     {
         BackChat();
     }
     public void BackChat()
     {
         // Clears the cell object lists but not m_WorldChatMsg or chatMsgCells.
         m_WordChatCellObj.Clear();
         m_GuildChatCellObj.Clear();

         //关闭花名册
         UIMainCity.Active.ChatShow.GetComponent<TweenPosition>().enabled = true;
         UIMainCity.Active.ChatShow.PlayReverse();
         UIMainCity.Active.ChatIcon.GetComponent<TweenPosition>().enabled = true;
         UIMainCity.Active.ChatIcon.PlayForward();
         //开启记录按钮
         UIMainCity.Active.ChatRecord.GetComponent<TweenPosition>().enabled = true;
         UIMainCity.Active.ChatRecord.PlayForward();

         // Setting BackVisiable false hands the close over to Update, which fades out the
         // background and destroys the chat menu clone; SleepDestroySelfTime is reset to 0.6 so
         // the fade always takes 0.6 seconds here.
         DestroySelf = true;
         BackVisiable = false;
         SleepDestroySelfTime = 0.6f;
         // Reading the chat as closed clears the player's chat red point, and the main city
         // indicator is updated from that flag.
         ClientDataManager.CurrNewPlayerData.m_ChatRedPoint = false;
         UIMainCity.Active.chatRedPoint.SetActive(ClientDataManager.CurrNewPlayerData.m_ChatRedPoint);
     }

     void WordBtnClick(GameObject obj)
     {
         // Switching tabs changes only the outgoing channel and the scroll snap; no cells are
         // rebuilt.
         m_nMsgType = (int)ChatMsgType.ChatMsg_World;
         Utility.CoroutineContainer.StartCoroutine(SetWordNewChatMessage());

     }
     void GuildBtnClick(GameObject obj)
     {
         m_nMsgType = (int)ChatMsgType.ChatMsg_Guild;
         Utility.CoroutineContainer.StartCoroutine(SetGuildNewChatMessage());
         
     }

     void ChatMsgCellClick(GameObject m_ChatMsgBtn)
     {
         // Finds the clicked cell's position in m_WordChatCellObj and reads the message at the
         // same index in m_WorldChatMsg; guild cells have no click handler and never get here.
         for (int i = 0; i < m_WordChatCellObj.Count;++i )
         {
             if (m_ChatMsgBtn == m_WordChatCellObj[i])
             {
                 S_ChatMsg m_ChatMsg = m_WorldChatMsg[i];
                 // The equipment menu opens only for equipment messages with an attached item, and
                 // it is refreshed only if its instance already exists.
                 if (m_ChatMsg.m_nEquipShow == 1 && m_ChatMsg.m_Item != null)
                 {
                     if (UIMainCity.Active != null)
                     {
                         UIMainCity.Active.m_ChatEquipMenu.SetActive(true);
                     }
                     if (ChatEquipMenu.Active != null)
                     {
                         ChatEquipMenu.Active.RefreshUI(m_ChatMsg.m_Item);
                     }
                 }
                 break;
             }
         }
     }
     void CloseEquipMenu(GameObject m_click)
     {
         if (UIMainCity.Active != null)
         {
             UIMainCity.Active.m_ChatEquipMenu.SetActive(false);
         }
     }

     void ShowFaceBook(GameObject obj)
     {
         // Closes the chat first so its fade-out and removal start before the main city opens the
         // address book.
         BackChat();
         if (UIMainCity.Active)
         {
             UIMainCity.Active.GetAddressBook();
         }
     }

     void CancelBtn(GameObject obj)
     {
         m_AddBox.gameObject.SetActive(false);
     }

     void OkBtn(GameObject obj)
     {
         // Sends a request to add the chosen player to the address book; the confirmation box is
         // not hidden here.
         CXMjlmAddAddressBook m_mypacket = new CXMjlmAddAddressBook();
         m_mypacket.m_PlayerID = m_playerid;
         m_mypacket.SetHeaderData();
         ClientDataManager.SendGamePacket(m_mypacket);        
     }
     //通讯录红点
     bool CheckAddressNewHint()
     {
         bool result = false;
         // Scans the address-book contacts and returns true at the first one whose chat-to-player
         // entry carries a red hint; it returns false for an empty list, or when no contact has a
         // hinted entry.
         for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData.Count; ++i )
         {
             ClientDefine.MjlmAddressBookData m_data = ClientDataManager.CurrNewPlayerData.m_AddressBookListData.S_MjlmAddressBookData[i];
             if (ClientDefine.m_chattoplayerDic.ContainsKey(m_data.m_nPlayerid))
             {
                 XCMjlmChatToPlayer.ChatToPlayerData WriteinfoData = ClientDefine.m_chattoplayerDic[m_data.m_nPlayerid];
                 if (WriteinfoData != null)
                 {
                     result = WriteinfoData.m_IsHaveRedHint;
                     if (result)
                     {
                         return result;
                     }
                 }
             }             
         }
         return result;
     }

     /// <summary>
     /// 查看玩家信息
     /// </summary>
     /// <param name="m_RankInfo"></param>
     public void ShowSingleInfo(Ranking.SingleRankInfo m_RankInfo)
     {
         // The rank info is passed to the other-role panel and its role index is reset to 0 before
         // anything is opened, whenever that panel exists.
         if (OtherRoleInfo.Active != null)
         {
             OtherRoleInfo.Active.m_RankInfo = m_RankInfo;
             OtherRoleInfo.Active.m_currRoleIndex = 0;
         }

         // Monster entries only show a localized message; other entries close the chat and open
         // the panel after a delay.
         if (m_RankInfo.isMonster)
         {
             TextLabel.Active.getTextLabel("2000015");
         }
         else
         {
             CloseOtherRolePanel();
             StartCoroutine(ShowPanel(0.3f));
         }
     }
     public virtual void CloseOtherRolePanel()
     {
         BackChat();     
         DisBlurScene();
         UIMainCity.Active.NoBtnsList();
         UIMainCity.Active.HideButtonList();
     }

     [HideInInspector]
     public byte m_nRankingType = 0;
     IEnumerator ShowPanel(float Delay)
     {
         // The 0.3 second wait lets the chat close and the scene unblur begin before panel 15 is
         // opened through the panel manager.
         yield return new WaitForSeconds(Delay);
         if (UIPanelManager.Active)
         {
             UIPanelManager.Active.SetIndexPanel();
             UIPanelManager.Active.OpenPanel(15, true);
         }
     }
}
