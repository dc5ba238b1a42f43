/*
 * Handles the reply to claiming a red packet. On success it grants the received item through
 * GetItem and refreshes the claimed packet's cell if one is open. Codes 1 to 5 each show a
 * different text label, and other codes show nothing.
 */
using UnityEngine;
using CombatJson;

using UnityNetwork;
using static ClientDefine;
public class XCMjlmRedPacketReceive : UnityNetwork.MessageStruct
{
    public int Result;
    public int ItemID;
    public int ItemNum;
    public ulong m_nPacketID;
    public XCMjlmRedPacketReceive() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint size = 0;
        ReadInt(bytes, pos, ref Result, out size);
        pos += size;

        ReadInt(bytes, pos, ref ItemID, out size);
        pos += size;

        ReadInt(bytes, pos, ref ItemNum, out size);
        pos += size;

        // The packet ID comes last in the payload and is used only to tell RedPacketCell which
        // packet to refresh.
        ReadUlong(bytes, pos, ref m_nPacketID, out size);
        pos += size;
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            GetItem.instance.get(ItemID, ItemNum);
            if (RedPacketCell.Active != null)
            {
                RedPacketCell.Active.RefreshRedPacketInfo(m_nPacketID);
            }
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("27771");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27317");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("28769");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("28770");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("28771");
        }
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmRedPacketReceive();
    }

}
