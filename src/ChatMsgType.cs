/// <summary>
/// Channel of a chat message (S_ChatMsg.m_nMsgType).
/// </summary>
public enum ChatMsgType
{
    ChatMsg_World = 0,
    ChatMsg_Guild = 1,
    ChatMsg_System = 2,
}
