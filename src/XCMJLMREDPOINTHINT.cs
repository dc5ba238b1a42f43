/*
 * Reads three single-byte red-point flags, in wire order, into the expedition-login, guild-compete
 * and cross-war fields of the current player's info. Nothing else is refreshed.
 */
using UnityEngine;

public class XCMJLMREDPOINTHINT : UnityNetwork.MessageStruct
{
	public XCMJLMREDPOINTHINT()
	{
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint byteOffset = offset;
		uint count = 0;

		ClientDefine.S_Player m_Player = ClientDataManager.CurrNewPlayerData.PlayerInfo;

		// These three reads follow the wire order; reordering them would put each flag into the
		// wrong field.
		ReadByte(bytes, byteOffset, ref m_Player.m_ExpeditionLoginRedPointState, out count);
		byteOffset += count;

		ReadByte(bytes, byteOffset, ref m_Player.m_GuildCompeteRedPoint, out count);
		byteOffset += count;
        
		ReadByte(bytes, byteOffset, ref m_Player.m_CrossWarRedPoint, out count);
        byteOffset += count;
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
	}
	
	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMJLMREDPOINTHINT();
	}
}
