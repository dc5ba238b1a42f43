/*
 * Decodes the full list of red packets pushed by the server into the player's shared red-packet
 * data. It then refreshes the online-rewards panel and the main-city red-packet hint if they are
 * open. Each packet is a fixed run of IDs, counters and a length-prefixed sender name, followed by
 * its own count and list of claiming players.
 */
using UnityEngine;
using CombatJson;
using UnityNetwork;
using static ClientDefine;

public class XCMjlmRedPacket : UnityNetwork.MessageStruct
{//服务器推送的红包数据
    /// <summary>
    /// This field captures the shared list object when the message is constructed, so parsing
    /// writes straight into the player data.
    /// </summary>
    ClientDefine.SMjlmRedPacketList m_RedPacketList = ClientDataManager.CurrNewPlayerData.m_RedPacketListData;
    ClientDefine.SMjlmRedPacket m_RedPacket = ClientDataManager.CurrNewPlayerData.m_RedPacket;
    
    public XCMjlmRedPacket() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint size = 0;

        // The packet count is read into the shared list and the previous packets are cleared, so
        // this message replaces the list entirely; a count of 0 leaves it empty.
        ReadUint(bytes, pos, ref m_RedPacketList.m_nCount, out size);
        pos += size;
        m_RedPacketList.m_sMjlmRedPacketInfo.Clear();
        for (long i = 0; i < m_RedPacketList.m_nCount; i++)
        {
            // This local hides the field of the same name, so each packet is a fresh object and
            // Recv does not change the field itself.
            ClientDefine.SMjlmRedPacket m_RedPacket = new ClientDefine.SMjlmRedPacket();
            ReadUlong(bytes, pos, ref m_RedPacket.m_nPacketID, out size);
            pos += size;
            ReadInt(bytes, pos, ref m_RedPacket.m_nRecTimes, out size);
            pos += size;
            ReadInt(bytes, pos, ref m_RedPacket.m_nMaxTimes, out size);
            pos += size;
            ReadInt(bytes, pos, ref m_RedPacket.m_nRecDiamond, out size);
            pos += size;
            ReadInt(bytes, pos, ref m_RedPacket.m_nMaxDiamond, out size);
            pos += size;
            int timenow = 0;
            ReadInt(bytes, pos, ref timenow, out size);
            pos += size;
            m_RedPacket.m_nTime = timenow;
            ReadInt(bytes, pos, ref m_RedPacket.m_nSelfReceive, out size);
            pos += size;
            ReadInt(bytes, pos, ref m_RedPacket.m_itemID, out size);
            pos += size;
            byte handleLength = 0;
            ReadByte(bytes, pos, ref handleLength, out size);
            pos += size;
            ReadString(bytes, pos, ref m_RedPacket.m_PlayerName, out size, handleLength);
            pos += size;

            // Each packet carries its own player count and list, cleared before refilling. Player
            // names use the same one-byte length prefix as the sender name.
            ReadInt(bytes, pos, ref m_RedPacket.m_nCount, out size);
            pos += size;
            m_RedPacket.m_sMjlmPlayerInfo.Clear();
            for (int j = 0; j < m_RedPacket.m_nCount; ++j)
            {
                ClientDefine.SMjlmRedPacketPlayer m_RedPacketPlayer = new ClientDefine.SMjlmRedPacketPlayer();
                ReadInt(bytes, pos, ref m_RedPacketPlayer.m_nTabID, out size);
                pos += size;
                ReadInt(bytes, pos, ref m_RedPacketPlayer.m_nAdvanceLevel, out size);
                pos += size;
                ReadInt(bytes, pos, ref m_RedPacketPlayer.m_nTeamLevel, out size);
                pos += size;
                ReadInt(bytes, pos, ref m_RedPacketPlayer.m_nRank, out size);
                pos += size;
                ReadInt(bytes, pos, ref m_RedPacketPlayer.m_nDiamondNum, out size);
                pos += size;
                // The player ID is read as a signed long, unlike the unsigned packet ID.
                ReadLong(bytes, pos, ref m_RedPacketPlayer.m_PlayerID, out size);
                pos += size;
                byte handleLength2 = 0;

                ReadByte(bytes, pos, ref handleLength2, out size);
                pos += size;
                ReadString(bytes, pos, ref m_RedPacketPlayer.m_PlayerName, out size, handleLength2);
                pos += size;
                m_RedPacket.m_sMjlmPlayerInfo.Add(m_RedPacketPlayer);
            }
            m_RedPacketList.m_sMjlmRedPacketInfo.Add(m_RedPacket);
        }
        Debug.Log("XCMjlmRedPacket message");
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (OnlinerewardsManager.Active != null)
        {
            OnlinerewardsManager.Active.ShowOnlineRewardInfo();
        }
        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.updateRedPacketRed();
        }
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmRedPacket();
    }

}
