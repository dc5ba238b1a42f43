/*
 * Reads the ID of the player's current discovery and, when it is positive, enters that discovery
 * in the UI. Zero or a negative ID only logs, and Execute simply runs Recv.
 */
using UnityEngine;
using UnityNetwork;

public class XCDiscoverySetCur : MessageStruct
{
    public int m_curDiscoveryID;

	public XCDiscoverySetCur()
	{
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint uiOffset = offset, uiSize = 0;

        ReadInt(bytes, uiOffset, ref m_curDiscoveryID, out uiSize);
        uiOffset += uiSize;
        if(m_curDiscoveryID > 0)
        {
            UIDiscovery.Active.EnterDiscovery(m_curDiscoveryID);
        }
        Debug.Log("XCDiscoverySetCur message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCDiscoverySetCur();
	}
}
