/*
 * Handles the server's reply to a join application. Recv reads Result, the apply type and the
 * guild id. When Result is 0, Execute updates the guild red-point state and the delegation. It
 * then compares the guild id with the entry shown in the guild list panel or the search panel,
 * depending on the apply type. Each other listed Result shows its own fixed text.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class XCMjlmApplyForJoin : MessageStruct
{
    public XCMjlmApplyForJoin()
    {

    }

    //回复 
    public short Result;                 
    public ushort m_ApplyType;           
    public ulong m_GuildID;              
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pt = offset;
        uint count_0 = 0;
        ReadShort(bytes,pt,ref Result,out count_0);
        pt += count_0;
        ReadUshort(bytes, pt, ref m_ApplyType, out count_0);
        pt += count_0;
        ReadUlong(bytes, pt, ref m_GuildID, out count_0);
        pt += count_0;
		UnityEngine.Debug.Log("XCMjlmApplyForJoin message");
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
            // Apply type 1 checks Social's m_SingleGuildApply, and type 2 checks SearchSocial's
            // m_searchGuildInfo. A reply for a guild other than the one shown changes nothing in
            // that panel. Any other apply type does only the red-point and delegation updates.
            if (m_ApplyType == 1)
            {
                if (Social.Active != null && Social.Active.m_SingleGuildApply.m_GuildID == m_GuildID)
                {
                    // Join type 1 records membership at once by storing m_GuildID as the player's
                    // guild id, then redraws Social. Any other join type shows a text and
                    // refreshes only the single cell.
                    if (Social.Active.m_SingleGuildApply.m_JoinType == 1)
                    {
                        ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID = m_GuildID;
                        if (Social.Active != null)
                        {
                            Social.Active.RefreshUI();
                        }
                    }
                    else
                    {
                        TextLabel.Active.getTextLabel("27760");
                        Social.Active.RefreshSingleCell();
                    }
                }
            }
            else if (m_ApplyType == 2)
            {
                // m_searchGuildInfo is checked for null before its m_GuildID is read, so a search
                // panel with no result shown is skipped.
                if (SearchSocial.Active != null && SearchSocial.Active.m_searchGuildInfo != null && SearchSocial.Active.m_searchGuildInfo.m_GuildID == m_GuildID)
                {
                    if (SearchSocial.Active.m_searchGuildInfo.m_JoinType == 1)
                    {
                        // The same path as join type 1 for the list panel: membership is stored
                        // first, then Social redraws.
                        ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID = m_GuildID;
                        if (Social.Active != null)
                        {
                            Social.Active.RefreshUI();
                        }
                    }
                    else
                    {
                        TextLabel.Active.getTextLabel("27760");
                        SearchSocial.Active.RefreshLabel();
                    }
                }
            }
        }
        else if (Result == 1)
        {
            // Results 1 to 10 each show their own text key. Any other non-zero value shows
            // nothing.
            TextLabel.Active.getTextLabel("27761");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27762");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27763");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27764");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("27765");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27766");
        }
        else if (Result == 7)
        {
            TextLabel.Active.getTextLabel("27767");
        }
        else if (Result == 8)
        {
            TextLabel.Active.getTextLabel("27768");
        }
        else if (Result == 9)
        {
            TextLabel.Active.getTextLabel("27769");
        }
        else if (Result == 10)
        {
            TextLabel.Active.getTextLabel("277610");
        }
	}


	public static UnityNetwork.MessageStruct  Clone()
	{
		return new XCMjlmApplyForJoin() ;
	}


}
