/*
 * Decodes a result code and the ID of a removed member, then applies the removal to the guild data
 * held on the client. On result 0 the member count is lowered, and the code branches on whether
 * the removed ID is the current player's. If it is, the player's guild ID is cleared. If not,
 * entries with that ID are taken out of the member list and the open member views are refreshed.
 * Other listed codes show a label keyed by the code.
 */
using UnityEngine;
using UnityNetwork;
public class XCMjlmExpelMember : MessageStruct
{
    public short Result;
    public ulong PlayerID;
    public XCMjlmExpelMember()
    { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint tmp = offset;
        uint size = 0;
        ReadShort(bytes, tmp, ref Result, out size); tmp += size;
        // PlayerID comes straight after the result in the byte layout, so the order of these two
        // reads must match the message.
        ReadUlong(bytes, tmp, ref PlayerID, out size); tmp += size;
        Debug.Log("XCMjlmExpelMember message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            TextLabel.Active.getTextLabel("27830");
            ClientDefine.S_Player player= ClientDataManager.CurrNewPlayerData.PlayerInfo;

            // The count is lowered only while it is above 1, so it never drops below 1 here; for
            // example, a count of 1 stays 1.
            if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum > 1)
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum--;

            // Comparing the removed ID with the current player's guid separates removal of the
            // player from removal of another member.
            if (player.m_guid == PlayerID)
            {
                ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID = 0;
                if (Social.Active != null)
                {
                    Social.Active.RefreshUI();
                }
            }
            else
            {
                for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count; i++)
                {
                    if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_nPlayerID == PlayerID)
                        ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.RemoveAt(i);
                }
                if (SocialRoom.Active != null)
                {
                    
                    SocialRoom.Active.refreshMemberCell();
                }
                if (SocialManger.Active != null)
                {
                    SocialManger.Active.RefreshMemberSocialUI();
                }
            }
          
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("27831");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27832");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27833");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27836");
        }
        else if (Result == 11)
        {
            TextLabel.Active.getTextLabel("278311");
        }
        
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmExpelMember();
    }
}
