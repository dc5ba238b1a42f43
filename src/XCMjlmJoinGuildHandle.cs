/*
 * Handles the result of acting on a guild join application. Recv reads the code, the apply type
 * and the applicant ID, then always reads one full member record with length-prefixed position and
 * team name strings. On code 0 with apply type 1, Execute raises the member count up to the total.
 * If the applicant is the player, it redraws the Social panel; otherwise it adds the record to the
 * member list when no entry has that ID. For type 1 with another player, and for type 2, a member
 * whose guild grade is 1 resends the apply-list request. Other codes show a label.
 */
using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

public class XCMjlmJoinGuildHandle : UnityNetwork.MessageStruct
{
    public short Result;    
    public ushort m_ApplyType;
    public ulong m_ApplyJoinID;
    /// <summary>
    /// Filled anew by each Recv; after a successful type 1 for another player, this same object is
    /// placed in the member list.
    /// </summary>
    private S_MemberData SingleMember;	// Only for m_ApplyType = 1
    public XCMjlmJoinGuildHandle()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadShort(bytes, initOffset, ref Result, out readlen); 
        initOffset += readlen;
        ReadUshort(bytes, initOffset, ref m_ApplyType, out readlen); 
        initOffset += readlen;
        ReadUlong(bytes, initOffset, ref m_ApplyJoinID, out readlen); 
        initOffset += readlen;

        // A new object is created on each read, so a record already added to the member list is
        // not overwritten by a later message.
        SingleMember = new S_MemberData();
        ReadUlong(bytes, initOffset, ref SingleMember.m_nPlayerID, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref SingleMember.m_HeroLevel, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref SingleMember.m_HeroTableID, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref SingleMember.m_nAdvanceLevel, out readlen); 
        initOffset += readlen;
        ReadUint(bytes, initOffset, ref SingleMember.m_nLoginTime, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref SingleMember.m_nTodayEnliven, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref SingleMember.m_nPower, out readlen); 
        initOffset += readlen;
        ReadShort(bytes, initOffset, ref SingleMember.m_RankType, out readlen);
        initOffset += readlen;
        ReadByte(bytes, initOffset, ref SingleMember.m_PositionSize, out readlen); 
        initOffset += readlen;
        // A size byte of 0 skips ReadString and leaves m_Position at the new object's default
        // value; the team name below works the same way.
        if (SingleMember.m_PositionSize > 0)
        {
            ReadString(bytes, initOffset, ref SingleMember.m_Position, out readlen, SingleMember.m_PositionSize);
            initOffset += readlen;
        }
        ReadByte(bytes, initOffset, ref SingleMember.m_TeamNameSize, out readlen); 
        initOffset += readlen;
        if (SingleMember.m_TeamNameSize > 0)
        {
            ReadString(bytes, initOffset, ref SingleMember.m_TeamName, out readlen, SingleMember.m_TeamNameSize);
            initOffset += readlen;
        }

        Debug.Log("XCMjlmJoinGuildHandle message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        S_Player player_info = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        // Codes 7, 8, 10, 12, 13, any value above 14 and negative values match no branch and show
        // nothing.
        if (Result == 0)
        {
            if (m_ApplyType == 1)
            {
                // 已加入军团申请列表，因此他已入军团
                if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_TotalPeopleNum)
                {
                    // The count is capped at m_TotalPeopleNum, so with 30 of 30 members it stays
                    // at 30.
                    ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_CurrentPeopleNum++;
                }

                if (player_info.m_guid == SingleMember.m_nPlayerID)
                {
                    // 申请者为自己
                    if (Social.Active != null)
                    {
                        Social.Active.RefreshUI();
                    }
                }
                else
                {
                    // 申请者为他人

                    // 加入成员列表
                    bool PlayerIsInGuild = true;
                    // PlayerIsInGuild stays true only when no entry has the applicant's ID. A
                    // match sets it to false, so a duplicate record is not added.
                    for (int IndexSocial = 0; IndexSocial < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count; IndexSocial++)
                    {
                        if (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[IndexSocial].m_nPlayerID == SingleMember.m_nPlayerID)
                        {
                            PlayerIsInGuild = false;
                            break;
                        }
                    }
                    if (PlayerIsInGuild)
                    {
                        ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Add(SingleMember);
                        if (SocialRoom.Active != null)
                        {
                            SocialRoom.Active.refreshMemberCell();
                        }
                    }
                    
                    // Builds a fresh CXMJlmApplyJoinList request and calls SetHeaderData before
                    // SendGamePacket, so the request carries its header data.
                    if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildGrade == 1)
                    {
                        // 团长在申请列表中移除申请
                        CXMJlmApplyJoinList command = new CXMJlmApplyJoinList();
                        command.SetHeaderData();
                        ClientDataManager.SendGamePacket(command);
                    }
                }
            }
            else if (m_ApplyType == 2)
            {
                // Type 2 leaves the member count and the member list alone and only resends the
                // apply-list request for grade 1.
                if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildGrade == 1)
                {
                    // 团长在申请列表中移除申请
                    CXMJlmApplyJoinList command = new CXMJlmApplyJoinList();
                    command.SetHeaderData();
                    ClientDataManager.SendGamePacket(command);
                }
            }
        }
        else if(Result == 1)
        {
            // 玩家不存在
            TextLabel.Active.getTextLabel("27738");
        }
        else if(Result == 2)
        {
            // 自己未发出过申请 加入
            TextLabel.Active.getTextLabel("27772");
        }
        else if(Result == 3)
        {
            // 自己未发出过申请 拒绝
            TextLabel.Active.getTextLabel("27773");
        }
        else if(Result == 4)
        {
            // 自己未发出过申请 删除
            TextLabel.Active.getTextLabel("27774");
        }
        else if (Result == 5)
        {
            // 玩家已有军团，自动撤消其申请记录
            TextLabel.Active.getTextLabel("27775");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27776");
        }
        else if (Result == 11)
        {
            TextLabel.Active.getTextLabel("277711");
        }
        else if (Result == 14)
        {
            TextLabel.Active.getTextLabel("277714");
        }
		else if (Result == 9)
		{
			TextLabel.Active.getTextLabel("27779");
		}
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmJoinGuildHandle();
    }
}
