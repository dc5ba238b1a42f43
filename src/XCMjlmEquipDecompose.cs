/*
 * Handles the reply to an equipment decompose request. Recv reads the result, equipment id and
 * gold amount, then two fixed arrays of ten item ids and ten counts. On success it closes the
 * decompose panel and shows each reward; other codes show a text notice. Execute only forwards to
 * Recv.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCMjlmEquipDecompose : MessageStruct
{
	public int Result;
	public UInt64 m_EquipID;
	public int m_GoldNum;
	public List<int> m_ItemID = new List<int>();
	public List<int> m_ItemNum = new List<int>();

	public XCMjlmEquipDecompose()
	{
	}
			
	public override void Recv(byte[] bytes, UInt32 offset)
	{
		UInt32 curPos = offset;
		UInt32 dataSize = 0;
		ReadInt(bytes, curPos, ref Result, out dataSize);
		curPos += dataSize;
		ReadUlong(bytes, curPos, ref m_EquipID, out dataSize);
		curPos += dataSize;
		ReadInt(bytes, curPos, ref m_GoldNum, out dataSize);
		curPos += dataSize;
		// Ten ids come first, then ten counts. Entries pair by index, so m_ItemNum[i] is the count
		// for m_ItemID[i].
		for (int i = 0; i < 10; i++)
		{
			int num = 0;
			ReadInt(bytes, curPos, ref num, out dataSize);
			curPos += dataSize;
			m_ItemID.Add(num);
		}
		
		for (int i = 0; i < 10; i++)
		{
			int num = 0;
			ReadInt(bytes, curPos, ref num, out dataSize);
			curPos += dataSize;
			m_ItemNum.Add(num);
		}

		if (Result == 0)
		{
            if(UIMainCity.Active != null)
            {
                UIMainCity.Active.CheckEquipRed();
                UIMainCity.Active.CheckGemRed();
            }
			EquipDecompose.Active.Close(null);
			Debug.Log("E_MJLM_EQUIP_DECOMPOSE_RESULT_SUCCESS = 0");
			TextLabel.Active.getTextLabel ("27310");
			// Ids of zero or less mark empty slots and are skipped. For example, ids {3001, 0,
			// ...} with counts {2, 0, ...} show a single reward of 2.
			for(int i=0; i<m_ItemID.Count; i++)
			{
				if(m_ItemID[i]>0)
				{
					GetItem.instance.get(m_ItemID[i], m_ItemNum[i]);
				}
			}
			// The gold amount is shown under the fixed id 801 after the items, including when it
			// is zero.
			GetItem.instance.get(801, m_GoldNum);
		}
		else if (Result == 1)
		{
			TextLabel.Active.getTextLabel ("27311");
			Debug.Log("E_MJLM_EQUIP_DECOMPOSE_RESULT_FAILED");
		}
		else if (Result == 2)
		{
			TextLabel.Active.getTextLabel ("27312");
			Debug.Log("E_MJLM_EQUIP_DECOMPOSE_RESULT_WEAR");
		}
		else if (Result == 3)
		{
			TextLabel.Active.getTextLabel ("27313");
			Debug.Log("E_MJLM_EQUIP_DECOMPOSE_RESULT_NOTEXIT");
		}
		else if (Result == 4)
		{
			TextLabel.Active.getTextLabel ("27314");
			Debug.Log("E_MJLM_EQUIP_DECOMPOSE_RESULT_STUFFCREATE");
		}
		else
		{
			Debug.Log("E_MJLM_EQUIP_DECOMPOSE_RESULT_MAX");
		}
	}

	public override void Execute(byte[] bytes, UInt32 offset)
	{
		Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmEquipDecompose();
	}
}
