/*
 * Parses a stage-entry message: a short target stage ID followed by two floats for X and Z, read
 * in that order. Execute only parses and logs, so nothing here acts on the values.
 */
using UnityEngine;
using UnityNetwork;

public class XCEnterStage : MessageStruct
{
	public short m_TargetStageID;
	public float f_fX;
	public float f_fZ;

	public XCEnterStage()
	{
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint uiOffset = offset, uiSize = 0;

		ReadShort(bytes, uiOffset, ref m_TargetStageID, out uiSize);
		uiOffset += uiSize;
		ReadFloat(bytes, uiOffset, ref f_fX, out uiSize);
		uiOffset += uiSize;
		ReadFloat(bytes, uiOffset, ref f_fZ, out uiSize);
		uiOffset += uiSize;
		Debug.Log("XCEnterStage message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCEnterStage();
	}
}
