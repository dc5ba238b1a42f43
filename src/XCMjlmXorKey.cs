/*
 * Reads four XOR keys of 1, 2, 4 and 8 bytes, in that order, into public fields. Execute only
 * decodes them and stores them on this instance.
 */
using UnityEngine;
using UnityNetwork;
using static ClientDefine;

public class XCMjlmXorKey : MessageStruct
{
public byte Xorkey1;
public short Xorkey2;
public int Xorkey4;
public ulong Xorkey8;
	
	
	public XCMjlmXorKey()
	{
	}

	public override  void  Recv(byte[] bytes, uint offset)
	{
		uint currPos = offset;
		uint len = 0;
		
		ReadByte(bytes, currPos, ref Xorkey1, out len);
		currPos += len; //据描述偏移量
		
		ReadShort(bytes, currPos, ref Xorkey2, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref Xorkey4, out len);
		currPos += len; //据描述偏移量
		
		ReadUlong(bytes, currPos, ref Xorkey8, out len);
		currPos += len; //据描述偏移量
	}

	public override void Execute(byte[] bytes, uint offset)
	{
        Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmXorKey();
	}
}
