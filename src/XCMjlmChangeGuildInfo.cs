/*
 * Applies the reply to a guild settings change. Recv builds a new GuildSet from Result, five
 * shorts and four size-prefixed strings. When Result is 0, Execute shows a success text and copies
 * the part named by m_ModifyType into the player's m_SelfSocialAllInfo. Type 1 is the guild name,
 * type 2 the three rank titles, and type 3 the picture, shade, join type and level limit. The open
 * social panels are refreshed afterwards. Results 1 to 9 show texts.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class XCMjlmChangeGuildInfo : MessageStruct
{
    /// <summary>
    /// Holds one decoded change. Each string arrives as a size byte followed by its text.
    /// </summary>
    public class GuildSet
    {
        public short m_ModifyType;           
        public short m_PicID;                
        public short m_ShadeID;              
        public short JoinType;           
        public short LimitLevel;          
        public string m_GuildName;        
        public byte m_GuildNameSize;      
        public string m_ChangeHuiZhang;    
        public byte m_ChangeHuiZhangSize;  
        public string m_ChangeJingYing;    
        public byte m_ChangJingYingSize;  
        public string m_ChangeHuiYuan;     
        public byte m_ChangeHuiYuanSize;  
    }

    /// <summary>
    /// Recreated by every Recv, so Execute only sees values from the message it has just read.
    /// </summary>
    GuildSet m_GuildSet = null;
	public short Result;                 
	//回复 
	public XCMjlmChangeGuildInfo()
	{

	}
	public override void Recv(byte[] bytes, uint offset)
	{
        // Because the object is new, any string whose size is 0 stays null and is copied on as
        // null.
        m_GuildSet = new GuildSet();
		uint pt = offset;
        uint count_0 = 0;
        // Byte order: Result, modify type, picture, shade, join type, level limit, then name,
        // first title, second title and third title, each with its own size byte.
        ReadShort(bytes,pt,ref Result,out count_0);
        pt += count_0;
        ReadShort(bytes, pt, ref m_GuildSet.m_ModifyType, out count_0);
        pt += count_0;
        ReadShort(bytes, pt, ref m_GuildSet.m_PicID, out count_0);
        pt += count_0;
        ReadShort(bytes, pt, ref m_GuildSet.m_ShadeID, out count_0);
        pt += count_0;
        ReadShort(bytes, pt, ref m_GuildSet.JoinType, out count_0);
        pt += count_0;
        ReadShort(bytes, pt, ref m_GuildSet.LimitLevel, out count_0);
        pt += count_0;

        ReadByte(bytes, pt, ref m_GuildSet.m_GuildNameSize, out count_0);
        pt += count_0;
        // A zero size uses up only the size byte. The next size byte is read from the very next
        // position.
        if (m_GuildSet.m_GuildNameSize > 0)
        {
            ReadString(bytes, pt, ref m_GuildSet.m_GuildName, out count_0, m_GuildSet.m_GuildNameSize);
            pt += count_0;
        }

        ReadByte(bytes, pt, ref m_GuildSet.m_ChangeHuiZhangSize, out count_0);
        pt += count_0;
        if (m_GuildSet.m_ChangeHuiZhangSize > 0)
        {
            ReadString(bytes, pt, ref m_GuildSet.m_ChangeHuiZhang, out count_0, m_GuildSet.m_ChangeHuiZhangSize);
            pt += count_0;
        }

        ReadByte(bytes, pt, ref m_GuildSet.m_ChangJingYingSize, out count_0);
        pt += count_0;
        if (m_GuildSet.m_ChangJingYingSize > 0)
        {
            ReadString(bytes, pt, ref m_GuildSet.m_ChangeJingYing, out count_0, m_GuildSet.m_ChangJingYingSize);
            pt += count_0;
        }

        ReadByte(bytes, pt, ref m_GuildSet.m_ChangeHuiYuanSize, out count_0);
        pt += count_0;
        if (m_GuildSet.m_ChangeHuiYuanSize > 0)
        {
            ReadString(bytes, pt, ref m_GuildSet.m_ChangeHuiYuan, out count_0, m_GuildSet.m_ChangeHuiYuanSize);
            pt += count_0;
        }
		UnityEngine.Debug.Log("XCMjlmChangeGuildInfo message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes,offset);
        if (Result == 0)
        {
            TextLabel.Active.getTextLabel("27710");

            // Any modify type other than 1 to 3 applies no data, but the success text and
            // RefreshSocialSet still run.
            if (m_GuildSet.m_ModifyType == 1)
            {
                if (SocialManger.Active != null)
                {
                    SocialManger.Active.m_ChangeNameObj.SetActive(false);
                }
                // The name is stored before SocialRoom refreshes its guild name.
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildName = m_GuildSet.m_GuildName;
              
                if (SocialRoom.Active != null)
                {
                    SocialRoom.Active.refreshGuildName();
                }
            }
            else if (m_GuildSet.m_ModifyType == 2)
            {
                if (SocialManger.Active != null)
                {
                    SocialManger.Active.m_ChangePositionObj.SetActive(false);
                }
                // All three titles are replaced together, including any that came in empty.
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiZhang = m_GuildSet.m_ChangeHuiZhang;
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildJingYing = m_GuildSet.m_ChangeJingYing;
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_GuildHuiYuan = m_GuildSet.m_ChangeHuiYuan;

                // Each member's m_Position follows its m_RankType. A member of rank 2, for
                // example, gets m_ChangeJingYing. Ranks outside 1 to 3 keep their old position
                // text.
                for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember.Count; i++)
                {
                    switch (ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_RankType)
                    {
                        case 1:
                            ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_Position = m_GuildSet.m_ChangeHuiZhang;
                            break;
                        case 2:
                            ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_Position = m_GuildSet.m_ChangeJingYing;
                            break;
                        case 3:
                            ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_SingleMember[i].m_Position = m_GuildSet.m_ChangeHuiYuan;
                            break;
                    }
                }

                if (SocialRoom.Active != null)
                {
                    // Member cells are redrawn only after every member's position has been
                    // updated.
                    SocialRoom.Active.refreshMemberCell();
                }
            }
            else if(m_GuildSet.m_ModifyType == 3)
            {
                // These four values arrive together in every reply but are stored only for modify
                // type 3.
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_PicID = m_GuildSet.m_PicID;
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_ShadeID = m_GuildSet.m_ShadeID;
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_JoinType = m_GuildSet.JoinType;
                ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_LimitLevel = m_GuildSet.LimitLevel;
                if (SocialRoom.Active != null)
                {
                    SocialRoom.Active.RefreshShadeAndPic();
                }
            }
            // Runs once for every Result 0 reply, whatever the modify type.
            if (SocialManger.Active != null)
            {
                SocialManger.Active.RefreshSocialSet();
            }
        }
        else if (Result == 1)
        {
            // Each failure code has its own key, except 2, 8 and 9, which share one key.
            TextLabel.Active.getTextLabel("27711");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("2000040");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("27713");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27714");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("27715");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("27716");
        }
        else if (Result == 7)
        {
            TextLabel.Active.getTextLabel("27707");
        }
        else if (Result == 8)
        {
            TextLabel.Active.getTextLabel("2000040");
        }
        else if (Result == 9)
        {
            TextLabel.Active.getTextLabel("2000040");
        }
	}


	public static UnityNetwork.MessageStruct  Clone()
	{
		return new XCMjlmChangeGuildInfo() ;
	}


}
