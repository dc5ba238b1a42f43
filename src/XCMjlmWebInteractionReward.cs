/*
 * Decodes a reward-claim reply of three ints (result, reward type, table ID). On success it shows
 * the items of the matching table row: type 1 reads the praise table and type 2 the share table,
 * while other types and missing rows show nothing. Failure codes 1 to 3 each show an error string.
 */
using UnityEngine;
using UnityNetwork;
using static ClientDefine;

public class XCMjlmWebInteractionReward : MessageStruct
{
	public int m_Result;
	public int m_Type;
	public int m_TabID;
	
	public XCMjlmWebInteractionReward()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		uint currPos = offset;
		uint len = 0;
		
		ReadInt(bytes, currPos, ref m_Result, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref m_Type, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref m_TabID, out len);
		currPos += len; //据描述偏移量
		
		Debug.Log("XCMjlmWebInteractionReward message");
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if(m_Result == 0)
		{
			if(m_Type == 1)
			{
				PraiseData l_praiseData = DataTables.GetPraiseData(m_TabID);
				if(l_praiseData != null)
				{
					// The ID and count lists are walked by one index, so the count list must be at
					// least as long as the ID list.
					for(int j = 0; j < l_praiseData.m_ItemIDList.Count; j++)
					{
						GetItem.instance.get(l_praiseData.m_ItemIDList[j], l_praiseData.m_ItemNumList[j]);
					}
				}
			}
			else if(m_Type == 2)
			{
				ShareData l_shareData = DataTables.GetShareData(m_TabID);
				if(l_shareData != null)
				{
					for(int j = 0; j < l_shareData.m_ItemIDList.Count; j++)
					{
						GetItem.instance.get(l_shareData.m_ItemIDList[j], l_shareData.m_ItemNumList[j]);
					}
				}
			}
		}
		else if(m_Result == 1)
		{
			TextLabel.Active.SetTextLabel(Global.GetErrorString("3000097"));
		}
		else if(m_Result == 2)
		{
			TextLabel.Active.SetTextLabel(Global.GetErrorString("28584"));
		}
		else if(m_Result == 3)
		{
			TextLabel.Active.SetTextLabel(Global.GetErrorString("28585"));
		}
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmWebInteractionReward();
	}
}
