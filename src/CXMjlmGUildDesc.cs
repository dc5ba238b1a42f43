/*
 * Sends a guild description as one size byte followed by m_DesSize bytes from m_Des. Because the
 * size is a byte, at most 255 bytes fit.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class CXMjlmGUildDesc : MessageStruct
{
	//请求
	public byte[] m_Des;                 
	public byte m_DesSize;               
	public CXMjlmGUildDesc()
	{

	}
	public override void SetHeaderData()
	{
		m_Msgid = 1652;
	}
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		WriteByte(bytes, pt, m_DesSize, out count_0);
		pt += count_0;
		// m_Des must hold at least m_DesSize bytes. A size of 0 sends only the size byte.
		for(int i = 0 ; i < m_DesSize; ++i )
		{
			WriteByte(bytes, pt, m_Des[i], out count_0);
			pt += count_0;
		}
		return pt;
	}

	
}
