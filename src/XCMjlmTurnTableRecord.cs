/*
 * Decodes turntable draw records into shared player data and asks the Turn panel to redraw them.
 * The header is a full-list flag and a record count. When the flag marks a full list, the stored
 * records are cleared before filling; otherwise the new records are appended. The count is written
 * straight into shared data and then bounds the loop, so a count of 0 or less adds nothing.
 */
using UnityEngine;
using UnityNetwork;
using static ClientDefine;
using ClientDefineEnum;

public class XCMjlmTurnTableRecord : MessageStruct
{
	public int m_IsAll;
	
	public XCMjlmTurnTableRecord()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		uint currPos = offset;
		uint len = 0;
		
		ReadInt(bytes, currPos, ref m_IsAll, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref ClientDataManager.CurrNewPlayerData.m_TurnTableRecrodData.m_nRecordCount, out len);
		currPos += len; //据描述偏移量

		if(m_IsAll == (int)EM_TURNTABLERECORD_ALL.EM_TURNTABLERECORD_ALL)
		{
			ClientDataManager.CurrNewPlayerData.m_TurnTableRecrodData.m_m_sRecordList.Clear();
		}
		for(int i = 0; i < ClientDataManager.CurrNewPlayerData.m_TurnTableRecrodData.m_nRecordCount; ++i)
		{
			ClientDefine.SMjlmTurnTableRecrod l_data = new ClientDefine.SMjlmTurnTableRecrod();

			ReadInt(bytes, currPos, ref l_data.m_nLuckTime, out len);
			currPos += len; //据描述偏移量
			
			ReadInt(bytes, currPos, ref l_data.m_nItemID, out len);
			currPos += len; //据描述偏移量
			
			ReadInt(bytes, currPos, ref l_data.m_nItemNum, out len);
			currPos += len; //据描述偏移量
			
			// The name size read here is passed to ReadString, so it fixes how many bytes the name
			// takes; a wrong size misaligns every record after it.
			ReadInt(bytes, currPos, ref l_data.m_nNameSize, out len);
			currPos += len; //据描述偏移量
			
			ReadString(bytes, currPos, ref l_data.m_cPlayerName, out len, l_data.m_nNameSize);
			currPos += len; //据描述偏移量
			
			ClientDataManager.CurrNewPlayerData.m_TurnTableRecrodData.m_m_sRecordList.Add(l_data);
		}
		
		Debug.Log("XCMjlmTurnTableRecord message");
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if(Turn.Instance != null)
		{
			Turn.Instance.TurnTableRecord();
		}
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmTurnTableRecord();
	}
}
