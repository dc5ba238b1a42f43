/*
 * Handles the reply to redeeming a gift code. Recv reads a result code and two fixed-size arrays
 * of item IDs and counts, then grants the items or shows a text key, and Execute only calls Recv.
 * Both arrays are read even on failure, because their size comes from
 * ClientDefine.MJLM_CODE_GIFT_ITEMMAX rather than from the message.
 */
using UnityEngine;
using System.Collections.Generic;

public class XCMjlmCodeGift : UnityNetwork.MessageStruct
{
    public int m_Result;
    public List<int> m_ItemID = new List<int>();
    public List<int> m_Num = new List<int>();

    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadInt(bytes, iRecv, ref m_Result, out addLen);
        iRecv += addLen;

        // All IDs precede all counts on the wire; with a maximum of 2 the layout is id0, id1,
        // num0, num1. Entries are appended without clearing, so index i pairs this message's ID
        // and count only when the lists start empty, as on a fresh instance.
        for (int i = 0; i < ClientDefine.MJLM_CODE_GIFT_ITEMMAX; i++)
        {
            int itemID = 0;

            ReadInt(bytes, iRecv, ref itemID, out addLen);
            iRecv += addLen;

            m_ItemID.Add(itemID);
        }

        for (int i = 0; i < ClientDefine.MJLM_CODE_GIFT_ITEMMAX; i++)
        {
            int itemNum = 0;

            ReadInt(bytes, iRecv, ref itemNum, out addLen);
            iRecv += addLen;

            m_Num.Add(itemNum);
        }

        if (m_Result == 0)//成功
        {
            for (int i = 0; i < ClientDefine.MJLM_CODE_GIFT_ITEMMAX; i++)
            {
                // Slots with an ID of 0 or below are empty and skipped; IDs [5, 0] grant only the
                // first slot's count.
                if (m_ItemID[i] > 0)
                {
                    GetItem.instance.get(m_ItemID[i], m_Num[i]);
                }
            }
        }
        else if (m_Result == 1)//兑换码无效
        {
            TextLabel.Active.getTextLabel("27371");
        }
        else if (m_Result == 2)//兑换码已经不被允许使用
        {
            TextLabel.Active.getTextLabel("27372");
        }
        else if (m_Result == 3)//此账号没有资格使用该兑换码
        {
            TextLabel.Active.getTextLabel("27373");
        }
        else if (m_Result == 4)//兑换码已经被谁谁谁用
        {
            TextLabel.Active.getTextLabel("27374");
        }
        else if (m_Result == 5)//此账号已经使用过兑换码
        {
            TextLabel.Active.getTextLabel("27372");
        }
        else
        {
            // Any code not listed, negatives included, falls back to one generic text; codes 2 and
            // 5 share a text key.
            TextLabel.Active.getTextLabel("27375");
        }

        Debug.Log("XCMjlmCodeGift message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCodeGift();
    }
}
