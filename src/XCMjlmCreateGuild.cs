/*
 * Handles the guild-creation reply. Recv reads the new guild id, the size-prefixed name, an int
 * Result and a diamond count. On Result 0, Execute updates the red-point state and delegation,
 * shows a success text, stores the guild id as the player's guild and redraws Social. Results 1 to
 * 7 show texts.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public  class XCMjlmCreateGuild : MessageStruct
{
    public XCMjlmCreateGuild()
    {

    }
	//回复 
	public ulong m_GuildID;              
	public string m_GuildName;        
	public byte m_GuildNameSize;      
	/// <summary>
	/// This reply's Result is an int, and it comes after the guild id and name rather than first.
	/// </summary>
	public int Result;                   
	public int m_CurDiamond;             
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pt = offset;
        uint count_0 = 0;
        ReadUlong(bytes,pt,ref m_GuildID,out count_0);
        pt += count_0;
        ReadByte(bytes, pt, ref m_GuildNameSize, out count_0);
        pt += count_0;
        // The name is read with whatever size arrived. Result and the diamond count start where
        // this read ends.
        ReadString(bytes, pt, ref m_GuildName, out count_0, m_GuildNameSize);
        pt += count_0;
        ReadInt(bytes, pt, ref Result, out count_0);
        pt += count_0;
        ReadInt(bytes, pt, ref m_CurDiamond, out count_0);
        pt += count_0;
		UnityEngine.Debug.Log("XCMjlmCreateGuild message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes,offset);

        if (Result == 0)
        {
            if (HasSocial.Active != null)
            {
                // The red state is true only when m_GuildCompeteRedPoint is above 0.
                HasSocial.Active.UpdateGuildComeRedState(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GuildCompeteRedPoint > 0 ? true : false);
            }
            SocialDelegation.updateDelegationBySocial(0);
            TextLabel.Active.getTextLabel("27700");
            // The guild id is stored before Social.RefreshUI, so any read of m_nGuildID during
            // that refresh sees the new guild.
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID = m_GuildID;
            if (Social.Active != null)
            {
                Social.Active.RefreshUI();
            }
        }
        else if (Result == 1)
        {
            // Each failure code 1 to 7 shows its own text. Other values show nothing.
            TextLabel.Active.getTextLabel("27701");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27702");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27703");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27704");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("27705");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27706");
        }
        else if (Result == 7)
        {
            TextLabel.Active.getTextLabel("27707");
        }
	}


	public static UnityNetwork.MessageStruct  Clone()
	{
		return new XCMjlmCreateGuild() ;
	}


}
