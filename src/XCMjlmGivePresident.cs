/*
 * Decodes a result code and a target player ID, and on result 0 moves the top rank on the client.
 * The target member gets rank type 1 and the title held in m_GuildHuiZhang. The current player's
 * member entry gets rank type 3 and the title in m_GuildHuiYuan. The room and manager panels are
 * then refreshed or closed, depending on whether the target is the current player. Listed nonzero
 * codes show a label keyed by the code.
 */
using UnityEngine;
using UnityNetwork;
public class XCMjlmGivePresident : MessageStruct
{
    public short Result;
    public ulong PlayerID;
    public XCMjlmGivePresident()
    { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint tmp = offset;
        uint size = 0;
        ReadShort(bytes, tmp, ref Result, out size); tmp += size;
        ReadUlong(bytes, tmp, ref PlayerID, out size); tmp += size;
        Debug.Log("XCMjlmExpelMember message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            TextLabel.Active.getTextLabel("27810");
            ClientDefine.S_Player player= ClientDataManager.CurrNewPlayerData.PlayerInfo;
            // The player's own grade changes to 3 only if it was 1; any other grade is left as it
            // is.
            if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildGrade == 1)
            {
                ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildGrade = 3;
            }
            // Both checks run on every entry, so one pass updates both the target and the current
            // player. If the target is the current player, the second check runs last and leaves
            // that entry at rank type 3.
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count; i++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_nPlayerID == PlayerID)
                {
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_RankType = 1;
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_Position
                      = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiZhang;
                }
                if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_nPlayerID == player.m_guid)
                {
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_RankType = 3;
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_Position
                      = ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiYuan;
                }
                
            }
            if (SocialRoom.Active != null)
            {
                // The argument is true only when the target is the current player.
                SocialRoom.Active.RefreshMangerButton(player.m_guid == PlayerID);
                SocialRoom.Active.refreshMemberCell();
                // When the target is someone else and the manager panel exists, both the member
                // dialog and the room dialog are closed.
                if (player.m_guid != PlayerID&&SocialManger.Active)
                {
                    SocialManger.Active.CloseMemberSocial(null);
                    SocialRoom.Active.CloseDisSocial(null);
                }
                
            }

        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("27811");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27812");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27813");
        }
        else if (Result == 13)
        {
            TextLabel.Active.getTextLabel("278113");
        }
        else if (Result == 11)
        {
            TextLabel.Active.getTextLabel("278111");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27816");
        }
        
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmGivePresident();
    }
}
