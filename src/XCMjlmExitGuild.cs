/*
 * Decodes a message holding one short result code and acts on it in Execute. On result 0 the
 * player's guild ID is cleared and each guild panel that is active is closed, hidden or refreshed.
 * On the listed nonzero codes a text label keyed by that code is shown, and any other code does
 * nothing.
 */
using UnityEngine;
using UnityNetwork;
public class XCMjlmExitGuild : MessageStruct
{
    public short Result;
    public XCMjlmExitGuild()
    { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint tmp = offset;
        uint size = 0;
        // ReadShort reports the bytes it consumed through size, and tmp moves forward by that
        // amount so that any later field starts right after this one.
        ReadShort(bytes, tmp, ref Result, out size); tmp += size;
        Debug.Log("XCMjlmExitGuild message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            SocialDelegation.updateDelegationBySocial(1);
            // The ID is set to 0 before the panel calls below, so those calls run after the
            // change.
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID = 0;

            if (SocialRoom.Active)
                SocialRoom.Active.CloseDisSocial(null);
            if (HasSocial.Active)
            HasSocial.Active.m_InitSocialPanel[0].SetActive(false);
            if (Social.Active != null)
            {
                Social.Active.RefreshUI();
            }

            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.UpdateTeamData();
            }
         
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("27781");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27782");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27783");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27784");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27786");
        }
        else if (Result == 12)
        {
            TextLabel.Active.getTextLabel("27788");

        }
        
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmExitGuild();
    }
}
