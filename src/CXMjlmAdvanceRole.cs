/// <summary>
/// Carries a fixed message id and the int m_HeroTableID; Send writes it at offset and returns the
/// next offset.
/// </summary>
public class CXMjlmAdvanceRole : UnityNetwork.MessageStruct
{
	public int m_HeroTableID;
	
	public CXMjlmAdvanceRole()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1623;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, m_HeroTableID, out result); start += result;

		return start;
	}
}
