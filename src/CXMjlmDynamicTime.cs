/// <summary>
/// Carries a fixed message id and the int TimeType; Send writes it and returns the next offset. The
/// nested DynamicType enum is bounded by START at zero and MAX at five, and the usable types lie
/// between them.
/// </summary>
public class CXMjlmDynamicTime : UnityNetwork.MessageStruct
{
	public int TimeType;
	
	public CXMjlmDynamicTime()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1620;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteInt(bytes, start, TimeType, out result); start += result;

		return start;
	}
	
	
	public enum DynamicType
	{
		E_MJLM_DYNAMIC_TYPE_START		= 0,
		E_MJLM_DYNAMIC_TYPE_TILI		= 1, 
		E_MJLM_DYNAMIC_TYPE_DISCOVERYTILI = 2,
		E_MJLM_DYNAMIC_TYPE_MINEHOLETILI = 3,
		E_MJLM_DYNAMIC_TYPE_GameRefreshTime = 4,
		E_MJLM_DYNAMIC_TYPE_MAX			= 5,
	};
	
}
