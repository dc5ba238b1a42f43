/*
 * Builds request message 1641, whose body is the int m_TabID. Send returns the end position. It
 * has the same layout as CXBuyGuildShopItem and differs only in the message id.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXBuyGuildDonateItem : MessageStruct
{
    public int m_TabID;                           //要购买的物品的ID

    public CXBuyGuildDonateItem()
	{ 
	}

    public override void SetHeaderData()
	{
        m_Msgid = 1641;
	}

    public override uint Send(byte[] bytes, uint offset)
	{
        var bodySize = offset;
        {//4
            uint pos = 0;
            WriteInt(bytes, bodySize, m_TabID, out pos);
            bodySize += pos;
        }
        return bodySize;
	}
}
