/*
 * Handles the reply to dismissing a guild. Recv reads a short Result, a self flag and a guild id.
 * On Result 0, Execute sets the player's guild id to 0 and then updates whichever social panels
 * are open. Other listed codes show a text.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public  class XCMjlmDismissGuild : MessageStruct
{
    public XCMjlmDismissGuild()
    {

    }
	//回复 
	public short Result;                 
	public short m_IsSelf;               
	public ulong m_GuildID;              
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pt = offset;
		uint count_0 = 0;
		ReadShort(bytes,pt,ref Result,out count_0);
		pt += count_0;
		ReadShort(bytes, pt, ref m_IsSelf, out count_0);
		pt += count_0;
		ReadUlong(bytes, pt, ref m_GuildID, out count_0);
		pt += count_0;
		
		UnityEngine.Debug.Log("XCMjlmDismissGuild message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes,offset);

        if (Result == 0)
        {
            // The guild id is reset before any panel updates, so the refreshes below already see
            // 0.
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID = 0;
            if (SocialRoom.Active)
            {
                // Closes the room panel if one is open, passing null as the argument.
                SocialRoom.Active.CloseDisSocial(null);
            }
            if (HasSocial.Active)
            {
                // Hides only element 0 of m_InitSocialPanel.
                HasSocial.Active.m_InitSocialPanel[0].SetActive(false);
            }
            if (Social.Active != null)
            {
                Social.Active.RefreshUI();
            }
        }
        else if (Result == 1)
        {
            // Results 1 to 4, 6 and 11 each show a text. Result 5 and any unlisted value leave the
            // UI unchanged.
            TextLabel.Active.getTextLabel("27791");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27792");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27793");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27794");
        }
        else if (Result == 5)
        {

        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27796");
        }
        else if (Result == 11)
        {
            TextLabel.Active.getTextLabel("27795");
        }
	}


	public static UnityNetwork.MessageStruct  Clone()
	{
		return new XCMjlmDismissGuild() ;
	}


}
