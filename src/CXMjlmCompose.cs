/// <summary>
/// Carries a fixed message id and seven ulongs: ComposeID, then ComposeMaterial0 through
/// ComposeMaterial5 in index order. The material slots are fixed fields rather than a list, so
/// every message carries all six. Slots the caller leaves unset go out as zero on a new instance.
/// Send returns the offset after the last material.
/// </summary>
public class CXMjlmCompose : UnityNetwork.MessageStruct
{
	public ulong ComposeID;
	public ulong ComposeMaterial0;
	public ulong ComposeMaterial1;
	public ulong ComposeMaterial2;
	public ulong ComposeMaterial3;
	public ulong ComposeMaterial4;
	public ulong ComposeMaterial5;
	
	public CXMjlmCompose()
	{
	}
	
		public override void SetHeaderData() 
		{
			m_Msgid = 1540;
		}
	
	public override uint Send(byte[] bytes, uint offset)
	{
        uint start = offset;
        uint result = 0;
        WriteUlong(bytes, start, ComposeID, out result); start += result;
        WriteUlong(bytes, start, ComposeMaterial0, out result); start += result;
        WriteUlong(bytes, start, ComposeMaterial1, out result); start += result;
        WriteUlong(bytes, start, ComposeMaterial2, out result); start += result;
        WriteUlong(bytes, start, ComposeMaterial3, out result); start += result;
        WriteUlong(bytes, start, ComposeMaterial4, out result); start += result;
        WriteUlong(bytes, start, ComposeMaterial5, out result); start += result;

		return start;
	}
}
