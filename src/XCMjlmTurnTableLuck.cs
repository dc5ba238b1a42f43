/*
 * Decodes a turntable draw reply made of four consecutive ints (result, slot index, item ID, item
 * count) and acts on it. Execute decodes first. On success it clears the player's free-draw count
 * and passes the slot and prize to the Turn panel if one exists. Each of the other known result
 * codes shows a text label, and an unknown code does nothing.
 */
using UnityEngine;
using UnityNetwork;
using static ClientDefine;
using ClientDefineEnum;

public class XCMjlmTurnTableLuck : MessageStruct
{
	public int m_Result;
	public int m_Index;
	public int m_ItemID;
	public int m_ItemNum;
	
	public XCMjlmTurnTableLuck()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		// Each read reports its byte length in len, so fields must be read in wire order; swapping
		// two reads would shift every later field.
		uint currPos = offset;
		uint len = 0;
		
		ReadInt(bytes, currPos, ref m_Result, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref m_Index, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref m_ItemID, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref m_ItemNum, out len);
		currPos += len; //据描述偏移量
		
		Debug.Log("XCMjlmTurnTableLuck message");
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if(m_Result == (int)EM_TURNTABLELUCK.EM_TURNTABLELUCK_SUCCESS)
		{
			ClientDataManager.CurrNewPlayerData.m_TurnGetItemData.m_FreeNum = 0;
			if(Turn.Instance != null)
			{
				Turn.Instance.TurnTableLuck(m_Index, m_ItemID, m_ItemNum);
			}
		}
		else if(m_Result == (int)EM_TURNTABLELUCK.EM_TURNTABLELUCK_CONSTANTS)
		{
			TextLabel.Active.getTextLabel("3000097");
		}
		else if(m_Result == (int)EM_TURNTABLELUCK.EM_TURNTABLELUCK_TIMEOVER)
		{
			TextLabel.Active.getTextLabel("27192");	
		}
		else if(m_Result == (int)EM_TURNTABLELUCK.EM_TURNTABLELUCK_NEXTDAY)
		{
			TextLabel.Active.getTextLabel ("26993");
		}
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmTurnTableLuck();
	}
}
