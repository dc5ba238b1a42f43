/// <summary>
/// Carries a fixed message id and two ints, TypeID then BuyNum, written back to back; Send returns
/// the offset after BuyNum.
/// </summary>
public class CXMjlmBuy : UnityNetwork.MessageStruct
{
	public int TypeID;
	public int BuyNum;
	
	public CXMjlmBuy()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1589;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, TypeID, out result); start += result;
        WriteInt(bytes, start, BuyNum, out result); start += result;

		return start;
	}
}
