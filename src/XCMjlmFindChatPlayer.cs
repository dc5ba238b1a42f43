/*
 * Decodes the server's reply to a chat-player search and passes it on to the UI. Execute first
 * calls Recv, which reads a short result code and then one player record. Execute then branches on
 * that code. On success the record goes to the open search-friend panel, and the not-found and
 * already-a-friend codes each show a text label. Recv reads the whole record whatever the result
 * code is.
 */
using UnityEngine;

using static ClientDefine;
using UnityNetwork;

public class XCMjlmFindChatPlayer : MessageStruct
{
    public short m_Result;

    /// <summary>
    /// Plain holder for one found player. Recv fills it field by field in wire order, and it is
    /// handed as a whole to the search-friend panel.
    /// </summary>
    public class FindChatPlayerInfo
    {
        public ulong m_Playerid;
        public int m_Tabid;
        public int m_Advancelvl;
        public int m_Viplvl;
        public int m_PlayerLvl;
        public int m_LoginTime;
        public string m_PlayerName;
        /// <summary>
        /// The name's length prefix is a single byte, so a name can be at most 255 of whatever
        /// units ReadString counts.
        /// </summary>
        public byte m_PlayerNameSize;
    }

    /// <summary>
    /// Every Recv assigns a new instance, so a panel that kept an earlier record still holds that
    /// earlier object unchanged.
    /// </summary>
    FindChatPlayerInfo m_FindChatInfo;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint bytesRead = 0;

        //客户端调用协议返回的结果
        ReadShort(bytes, pos, ref m_Result, out bytesRead);
        pos += bytesRead;
        //存放玩家信息
        m_FindChatInfo = new FindChatPlayerInfo();
        ReadUlong(bytes, pos, ref m_FindChatInfo.m_Playerid, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref m_FindChatInfo.m_Tabid, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref m_FindChatInfo.m_Advancelvl, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref m_FindChatInfo.m_Viplvl, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref m_FindChatInfo.m_PlayerLvl, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref m_FindChatInfo.m_LoginTime, out bytesRead);
        pos += bytesRead;

        ReadByte(bytes, pos, ref m_FindChatInfo.m_PlayerNameSize, out bytesRead);
        pos += bytesRead;

        // The name length comes from the byte read just before it, which is why the size field has
        // to be decoded first.
        ReadString(bytes, pos, ref m_FindChatInfo.m_PlayerName, out bytesRead, m_FindChatInfo.m_PlayerNameSize);
        pos += bytesRead;
        Debug.Log("XCMjlmFindChatPlayer message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (m_Result == (short)FIND_CHAT_PLAYER_RESULT.E_FIND_CHAT_PLAYER_RESULT_SUCCESS)
        {
            // When no search panel is active, a successful result changes nothing.
            if (SearchFriend.Active)
            {
                SearchFriend.Active.RefreshSearchFriendUI(m_FindChatInfo);
            }
        }
        else if (m_Result == (short)FIND_CHAT_PLAYER_RESULT.E_FIND_CHAT_PLAYER_RESULT_NULL)
        {//玩家未找到
            TextLabel.Active.getTextLabel("3000097");
        }
        else if (m_Result == (short)FIND_CHAT_PLAYER_RESULT.E_FIND_CHAT_PLAYER_RESULT_FRIEND)
        {//玩家已是好友
            TextLabel.Active.getTextLabel("28596");
        }
    }

    /// <summary>
    /// Factory that returns a fresh instance, so each decoded message starts from default field
    /// values.
    /// </summary>
    public static MessageStruct Clone()
    {
        return new XCMjlmFindChatPlayer();
    }
}
