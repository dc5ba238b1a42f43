/*
 * Reads a single short result for an equipment show request, and in Execute displays one of four
 * text notices for codes 0 to 3. Other codes show nothing.
 */
using System;
using UnityEngine;
using UnityNetwork;

public class XCMjlmEquipShow : MessageStruct
{
	public Int16 Result;

	public XCMjlmEquipShow()
	{
	}
			
	public override void Recv(byte[] bytes, UInt32 offset)
	{
		UInt32 curPos = offset;
		UInt32 dataSize = 0;
		ReadShort(bytes, curPos, ref Result, out dataSize);
		curPos += dataSize;
	}

	public override void Execute(byte[] bytes, UInt32 offset)
	{
		Recv(bytes, offset);
		if (Result == 0)
		{
			TextLabel.Active.getTextLabel ("27970");
		}
		else if (Result == 1)
		{
            TextLabel.Active.getTextLabel("27971");
		}
		else if (Result == 2)
		{
            TextLabel.Active.getTextLabel("27972");
		}
		else if (Result == 3)
		{
            TextLabel.Active.getTextLabel("27973");
		}
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmEquipShow();
	}
}
