/*
 * Handles the reply to a bulk equipment decompose. When the result is 0, Recv reads a gold amount
 * and up to 200 item rewards. Execute then grants the gold and items through GetItem, refreshes
 * the decompose panels and closes the single-decompose panel if it is open. On any other result
 * nothing further is read or done.
 */
using UnityEngine;
using System.Collections.Generic;
using static ClientDefine;

public class XCMjlmAllEquipDecompose : UnityNetwork.MessageStruct
{
    public int m_Result;
    public int m_GoldNum;
    public int m_Num;
    public List<int> m_ItemID = new List<int>();
    public List<int> m_ItemNum = new List<int>();
    public XCMjlmAllEquipDecompose() { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint uiOffSet = offset;
        uint MoveStep = 0;
        ReadInt(bytes, uiOffSet, ref m_Result, out MoveStep);
        uiOffSet += MoveStep;

        // For a non-zero result no payload follows, and Execute skips all handling.
        if (m_Result == 0)
        {
            ReadInt(bytes, uiOffSet, ref m_GoldNum, out MoveStep);
            uiOffSet += MoveStep;

            ReadInt(bytes, uiOffSet, ref m_Num, out MoveStep);
            uiOffSet += MoveStep;

            // The lists are instance fields, so they are cleared before each fill.
            m_ItemID.Clear();
            // The wire always carries 200 item IDs and then 200 counts. All of them are read to
            // keep the offset aligned, but only the first m_Num of each are kept. For example,
            // m_Num 3 keeps indexes 0 to 2.
            for (int i = 0; i < 200; i++)
            {
                int ItemID = 0;
                ReadInt(bytes, uiOffSet, ref ItemID, out MoveStep);
                uiOffSet += MoveStep;

                if (i < m_Num)
                {
                    m_ItemID.Add(ItemID);
                }
            }

            m_ItemNum.Clear();
            for (int i = 0; i < 200; i++)
            {
                int Num = 0;
                ReadInt(bytes, uiOffSet, ref Num, out MoveStep);
                uiOffSet += MoveStep;

                if (i < m_Num)
                {
                    m_ItemNum.Add(Num);
                }
            }
        }
        Debug.Log("XCMjlmAllEquipDecompose message");
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        this.Recv(bytes, offset);
        if (m_Result == 0)
        {
            // Gold is granted first under the GOLD_P attribute ID. After that, each item ID is
            // granted with the count at the same index.
            GetItem.instance.get((int)CONST_PLAYER_ATTR.GOLD_P, m_GoldNum);
            for (int i = 0; i < m_Num; i++)
            {
                GetItem.instance.get(m_ItemID[i], m_ItemNum[i]);
            }

            if (AllEquipDecompose.Active != null)
            {
                AllEquipDecompose.Active.SelectRefreshUI();
            }

            if (EquipDecompose.Active != null)
            {  
                EquipDecompose.Active.Close(null); 
            }

            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.CheckEquipRed();
                UIMainCity.Active.CheckGemRed();
            }

        }
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmAllEquipDecompose();
    }
}
