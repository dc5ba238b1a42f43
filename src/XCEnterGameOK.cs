/*
 * Handles the server's confirmation that the game was entered. Recv reads two ints, the last
 * message ID and the message index, and Execute passes both to the network manager's
 * enterGameSuccess.
 */
using static ClientDefine;
using UnityEngine;
using UnityNetwork;

public class XCEnterGameOK : MessageStruct
{
	private int last_msgid;
    private int last_msgindex;

	public XCEnterGameOK()
	{
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
	    uint uiOffset = offset, uiSize = 0;
        ReadInt(bytes, uiOffset, ref last_msgid, out uiSize);
        uiOffset += uiSize;

        ReadInt(bytes, uiOffset, ref last_msgindex, out uiSize);
        uiOffset += uiSize;
    }
	
	public override void Execute(byte[] bytes, uint offset)
	{
	    Recv(bytes, offset);
	    ClientDataManager.NetManager.enterGameSuccess(last_msgid, last_msgindex);
	}

	public static MessageStruct Clone()
	{
		return new XCEnterGameOK();
	}
}
