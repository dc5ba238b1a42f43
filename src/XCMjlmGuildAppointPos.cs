/*
 * Decodes a result code, a member ID, a new rank type and an optional rank title. On result 0 it
 * copies the rank type and title onto every entry in the guild member list that matches the ID.
 * Listed nonzero codes show a label keyed by the code.
 */
using UnityEngine;
using UnityNetwork;
public class XCMjlmGuildAppointPos : MessageStruct
{
    public short Result;
    public ulong PlayerID;
    public short RankType;
    public string RankName;
    public byte RankNameSize;
    public XCMjlmGuildAppointPos()
    { }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint tmp = offset;
        uint size = 0;
        ReadShort(bytes, tmp, ref Result, out size); tmp += size;
        ReadUlong(bytes, tmp, ref PlayerID, out size); tmp += size;
        ReadShort(bytes, tmp, ref RankType, out size); tmp += size;
        ReadByte(bytes, tmp, ref RankNameSize, out size); tmp += size;
        // With a zero length byte the title is not read, and RankName stays null on a fresh
        // instance. A matched member's m_Position then becomes null.
        if (RankNameSize > 0)
        {
            ReadString(bytes, tmp, ref RankName, out size, RankNameSize); tmp += size;
        }
        Debug.Log("XCMjlmGuildAppointPos message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {
            TextLabel.Active.getTextLabel("27820");
            ClientDefine.S_Player player= ClientDataManager.CurrNewPlayerData.PlayerInfo;
            // Every entry is compared, so if several entries share the ID, each one is updated.
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count; i++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_nPlayerID == PlayerID)
                {
                    // RankType and RankName are copied exactly as decoded; nothing here checks
                    // that the ID was found.
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_RankType = RankType;
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_Position
                      = RankName;
                }
                // These refresh calls are inside the loop. With N members and active panels, each
                // refresh runs N times; with an empty list, none run.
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
            TextLabel.Active.getTextLabel("27821");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27822");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27823");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27824");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("27825");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27826");
        }
        else if (Result == 7)
        {
            TextLabel.Active.getTextLabel("27827");
        }
        else if (Result == 11)
        {
            TextLabel.Active.getTextLabel("27828");
        }
        
        
        
        
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmGuildAppointPos();
    }
}
