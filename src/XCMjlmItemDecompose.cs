/*
 * Decodes the result of an item decomposition. On success it grants each returned item and
 * refreshes the open decomposition, bag and shop panels. The payload is four ints (result, item
 * type, all-decompose flag, count N), then N item IDs, then N amounts, as two separate runs rather
 * than interleaved pairs.
 */
using UnityEngine;
using CombatJson;

using UnityNetwork;
using static ClientDefine;
public class XCMjlmItemDecompose : UnityNetwork.MessageStruct
{
    public int m_Result;
    public int m_ItemType;
    public int m_IsAllDecompose;
    public int m_ItemIDNum;
    public System.Collections.Generic.List<int> m_ItemIDList = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<int> m_ItemNumList = new System.Collections.Generic.List<int>();
    public XCMjlmItemDecompose() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint size = 0;

        ReadInt(bytes, pos, ref m_Result, out size);
        pos += size;

        ReadInt(bytes, pos, ref m_ItemType, out size);
        pos += size;
        ReadInt(bytes, pos, ref m_IsAllDecompose, out size);
        pos += size;
        ReadInt(bytes, pos, ref m_ItemIDNum, out size);
        pos += size;

        // Both lists are cleared before filling, so they hold only this message's entries. For N =
        // 2 the wire reads id0, id1, num0, num1, and item i pairs m_ItemIDList[i] with
        // m_ItemNumList[i].
        m_ItemIDList.Clear();

        for (int i = 0; i < m_ItemIDNum; ++i)
        {
            int itemid = 0;
            ReadInt(bytes, pos, ref itemid, out size);
            pos += size;
            m_ItemIDList.Add(itemid);
        }
        m_ItemNumList.Clear();
        for (int i = 0; i < m_ItemIDNum; ++i)
        {
            int itemnum = 0;
            ReadInt(bytes, pos, ref itemnum, out size);
            pos += size;
            m_ItemNumList.Add(itemnum);
        }
        Debug.Log("XCMjlmItemDecompose message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        // Result 0 is success. Codes 1 to 3 each show a different text label, and any other value
        // gives no feedback.
        if (m_Result == 0)
        {
            for (int i = 0; i < m_ItemIDNum; i++)
            {
                GetItem.instance.get(m_ItemIDList[i], m_ItemNumList[i]);
            }
            if(AllRoleDecompose.Active != null)
                AllRoleDecompose.Active.SelectRefreshUI();
            if(RoleAtlasDecompose.Active!=null)
                RoleAtlasDecompose.Active.Close(null);
            if(Bag.Active!=null)
                Bag.Active.UpdateFilter(Bag.Active.m_currFilter);
            if (SecretShop.Active)
            {
                SecretShop.Active.RefreshUI();
            }

        }
        else if (m_Result == 1)
        {
            TextLabel.Active.getTextLabel("27661");
        }
        else if (m_Result == 2)
        {
            TextLabel.Active.getTextLabel("28525");
        }
        else if (m_Result == 3)
        {
            TextLabel.Active.getTextLabel("28526");
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmItemDecompose();
    }

}
