/*
 * Decodes the reply to using a choice item, then either opens the chooser or grants the chosen
 * items. Body fields follow only when the result is 0: a choose flag, a count, and then two
 * parallel lists of item table IDs and amounts. Both lists are cleared before filling. Flag 0
 * passes the lists to the chooser panel. Flag 1 shows each item that has a table row, closes the
 * chooser and refreshes the bag filter. Result codes 1, 5 and 7 show a label.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityNetwork;
using static ClientDefine;

public class XCMjlmUseItemChoose : MessageStruct
{
	private int m_Result;
	/// <summary>
	/// Static, so the item GUID from the latest successful reply is shared by all instances and
	/// stays readable after this one.
	/// </summary>
	public static ulong m_ItemID;
	private int m_IsChoose;
	public int m_ItemIDNum;
	public List<int> m_ItemTabID = new List<int>();
	public List<int> m_ItemNum = new List<int>();
		
	public XCMjlmUseItemChoose()
	{
	}

	public override  void  Recv(byte[] bytes, uint offset)
	{
		uint currPos = offset;
		uint len = 0;
		
		ReadInt(bytes, currPos, ref m_Result, out len);
		currPos += len; //据描述偏移量

		if(m_Result == 0)
		{
			ReadUlong(bytes, currPos, ref m_ItemID, out len);
			currPos += len; //据描述偏移量
			
			ReadInt(bytes, currPos, ref m_IsChoose, out len);
			currPos += len; //据描述偏移量
			
			ReadInt(bytes, currPos, ref m_ItemIDNum, out len);
			currPos += len; //据描述偏移量
			
			m_ItemTabID.Clear();
			// A count of 0 or less leaves both lists empty, and the offset moves no further.
			for(int i = 0;i < m_ItemIDNum;i++)
			{
				int id = 0;
				ReadInt(bytes, currPos, ref id, out len);
				currPos += len; //据描述偏移量
				m_ItemTabID.Add(id);
			}
			
			m_ItemNum.Clear();
			for(int i = 0;i < m_ItemIDNum;i++)
			{
				int num = 0;
				ReadInt(bytes, currPos, ref num, out len);
				currPos += len; //据描述偏移量
				m_ItemNum.Add(num);
			}
		}
		Debug.Log("XCMjlmUseItemChoose message");
	}

	public override  void  Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if(m_Result == 0)
		{
			if (m_IsChoose == 0)
			{
				UseItemChoose.Active.Open(m_ItemTabID, m_ItemNum);
			}
			else if (m_IsChoose == 1)
			{
				for(int i = 0; i < m_ItemTabID.Count; i++)
				{
					ItemData l_tableData = DataTables.GetItemData(m_ItemTabID[i]);
					if (l_tableData != null)
					{
						GetItem.instance.get(m_ItemTabID[i], m_ItemNum[i]);
					}
				}

				if(UseItemChoose.Active != null)
				{
					UseItemChoose.Active.Close();
				}

				if (Bag.Active != null)
				{
					Bag.Active.UpdateFilter(Bag.Active.m_currFilter);
				}
			}

		}
		else if(m_Result == 1)
		{
			TextLabel.Active.getTextLabel("27081");
		}
		else if(m_Result == 5)
		{
			TextLabel.Active.getTextLabel("27085");
		}
		else if(m_Result == 7)
		{
			TextLabel.Active.getTextLabel("27087");
		}
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmUseItemChoose();
	}
}
