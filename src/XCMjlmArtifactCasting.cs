/*
 * Decodes the server's reply to a casting request and applies it. Recv reads a result code and,
 * only on success, an equipment ID, an object ID, a gold amount and a count-prefixed pair of item
 * lists. Execute calls Recv itself, then grants the gold and each known item through GetItem,
 * refreshes the Casting panel if one exists, and shows a text key chosen by the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class XCMjlmArtifactCasting : UnityNetwork.MessageStruct
{
    public int m_Result;

    // Result == 0
    public ulong m_EquipID;
    public int m_ObjID;
    public int m_GoldNum;

    public int m_ItemIDNum;
    /// <summary>
    /// Parallel lists: entry i of m_ItemID pairs with entry i of m_ItemNum, and after a successful
    /// Recv both hold m_ItemIDNum entries.
    /// </summary>
    public List<int> m_ItemID = new List<int>();
    public List<int> m_ItemNum = new List<int>();

    public override void Recv(byte[] bytes, uint offset)
    {
        uint index = offset;
        uint size = 0;

        ReadInt(bytes, index, ref m_Result, out size);
        index += size;

        // On a non-zero result the payload ends after the result code, so the reward fields keep
        // whatever values this instance held before.
        if (m_Result == 0)
        {
            ReadUlong(bytes, index, ref m_EquipID, out size);
            index += size;

            ReadInt(bytes, index, ref m_ObjID, out size);
            index += size;

            ReadInt(bytes, index, ref m_GoldNum, out size);
            index += size;

            ReadInt(bytes, index, ref m_ItemIDNum, out size);
            index += size;

            // Clearing first keeps entries from an earlier decode of the same instance out of the
            // list. All IDs come before all counts on the wire, so the two loops must run in this
            // order; with a count of 2 the layout is id0, id1, num0, num1.
            m_ItemID.Clear();

            // A zero or negative count reads nothing and leaves both lists empty.
            for (int i = 0; i < m_ItemIDNum; i++)
            {
                int itemID = 0;

                ReadInt(bytes, index, ref itemID, out size);
                index += size;

                m_ItemID.Add(itemID);
            }

            m_ItemNum.Clear();

            for (int i = 0; i < m_ItemIDNum; i++)
            {
                int itemNum = 0;

                ReadInt(bytes, index, ref itemNum, out size);
                index += size;

                m_ItemNum.Add(itemNum);
            }
        }

        Debug.Log("XCMjlmArtifactCasting message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        // Result 0 is success; codes 1 to 6 each show one text key, and any other code shows
        // nothing.
        if (m_Result == 0)
        {
            if (m_GoldNum > 0)
            {
                GetItem.instance.get(801, m_GoldNum);
            }

            // Items whose ID has no DataTables entry are skipped, and their count is not granted.
            for (int i = 0; i < m_ItemIDNum; i++)
            {
                ItemData itemData = DataTables.GetItemData(m_ItemID[i]);

                if (itemData != null)
                {
                    GetItem.instance.get(m_ItemID[i], m_ItemNum[i]);
                }
            }

            // The panel is refreshed only when it exists; otherwise the rewards are still granted,
            // with no redraw.
            if (Casting.Instance != null)
            {
                Casting.Instance.InitData();
                Casting.Instance.ShowCasting();
            }

            TextLabel.Active.getTextLabel("28716");
        }
        else if (m_Result == 1)
        {
            TextLabel.Active.getTextLabel("28717");
        }
        else if (m_Result == 2)
        {
            TextLabel.Active.getTextLabel("28718");
        }
        else if (m_Result == 3)
        {
            TextLabel.Active.getTextLabel("28712");
        }
        else if (m_Result == 4)
        {
            TextLabel.Active.getTextLabel("28719");
        }
        else if (m_Result == 5)
        {
            TextLabel.Active.getTextLabel("28720");
        }
        else if (m_Result == 6)
        {
            TextLabel.Active.getTextLabel("28721");
        }
    }

    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmArtifactCasting();
    }
}
