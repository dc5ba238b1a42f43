/*
 * Handles the reply to withdrawing a guild application. Recv reads Result and a guild id. On
 * Result 0, every panel that is active is refreshed. Results 1 and 2 show texts, and other values
 * change nothing.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class XCMjlmCancelGuildApply : MessageStruct
{
    public XCMjlmCancelGuildApply()
    {

    }
	//回复 
	public short Result;                 
	public ulong m_GuildID;              
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		ReadShort(bytes,pt,ref Result,out count_0);
		pt += count_0;
		ReadUlong(bytes, pt, ref m_GuildID, out count_0);
		pt += count_0;
		
		UnityEngine.Debug.Log("XCMjlmCancelGuildApply message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes,offset);
		if (Result == 0)
		{
            // The two panels are checked separately, so either one, both or neither may be
            // refreshed.
            if (Social.Active)
            {
                Social.Active.RefreshCancelSingleCell();
            }
           
            if (SearchSocial.Active)
            {
                SearchSocial.Active.RefreshCancelLabel();
            }
		}
		else if(Result==1)
		{
            TextLabel.Active.getTextLabel("28240");
		}
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("28241");
        }
	}


	public static UnityNetwork.MessageStruct  Clone()
	{
		return new XCMjlmCancelGuildApply() ;
	}


}
