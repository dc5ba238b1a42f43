/*
 * Receives the player's guild college skills. Recv reads a result and a count-prefixed list of
 * profession id, skill id and level triples into m_SkillList. On result 0, Execute shares that
 * list with player data and the college screen. A static helper parses the same layout into the
 * opponent attribute list, passing each value through Global.XorInt32.
 */
using UnityEngine;
using System.Collections;
using UnityNetwork;

public class XCMjlmGuildSkillInfo : MessageStruct
{
    public int Result;
	/// <summary>
	/// Recv appends to this list without clearing it.
	/// </summary>
	public System.Collections.ArrayList m_SkillList = new System.Collections.ArrayList();
	
	public XCMjlmGuildSkillInfo()
	{
		
	}
	
	public override void Recv(byte[] bytes,uint offset)
	{
		
		uint offset1 = offset;
        uint outsize;
		
		ReadInt(bytes, offset1, ref Result, out outsize);
        offset1 += outsize;
		
		int skillnum = 0;
		
		ReadInt(bytes, offset1, ref skillnum, out outsize);
        offset1 += outsize;
		
		for(int i=0;i<skillnum;i++)
		{
			SocialCollege.SocialSkillInfo oneskill = new SocialCollege.SocialSkillInfo();
			
			ReadInt(bytes, offset1, ref oneskill.m_nProfessionID, out outsize);
            offset1 += outsize;
			
			ReadInt(bytes, offset1, ref oneskill.m_nSkillID, out outsize);
            offset1 += outsize;
			
			ReadInt(bytes, offset1, ref oneskill.m_nSkillLevel, out outsize);
            offset1 += outsize;
			
			m_SkillList.Add(oneskill);
		}
	}
	
	public override void Execute(byte[] bytes,uint offset)
	{
		Recv(bytes,offset);
		
		if(Result == 0)
		{
			// The player data takes the list first: the screen reads its skills from there.
			ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nCollegeSkill = m_SkillList;
			if(SocialCollege.Active != null)
			{
				// The static list is set only when the screen exists, while player data gets the
				// same ArrayList object in every success case.
				SocialCollege.m_SkillList = m_SkillList;
				SocialCollege.Active.ShowSkillInfo(m_SkillList);
			}
		}
		
	}
	
	/// <summary>
	/// size and outsize are value copies, so the caller's offset does not move and this method does
	/// not report how many bytes were read. A count of zero or less stores an empty list.
	/// </summary>
	public static void readAndSetOppAddAttributeList(MessageStruct reader, byte[] bytes,uint size, uint outsize)
	{
		ArrayList list = new ArrayList();
		int skillnum=0;
		reader.ReadInt(bytes,size,ref skillnum,out outsize);
		size+=outsize;
		for(int i=0;i<skillnum;i++)
		{
			SocialCollege.SocialSkillInfo oneskill=new SocialCollege.SocialSkillInfo();
			reader.ReadInt(bytes,size,ref oneskill.m_nProfessionID,out outsize);
			size+=outsize;
			oneskill.m_nProfessionID = Global.XorInt32(oneskill.m_nProfessionID, true);
			reader.ReadInt(bytes,size,ref oneskill.m_nSkillID,out outsize);
			size+=outsize;
			oneskill.m_nSkillID = Global.XorInt32(oneskill.m_nSkillID, true);
			reader.ReadInt(bytes,size,ref oneskill.m_nSkillLevel,out outsize);
			size+=outsize;
			oneskill.m_nSkillLevel = Global.XorInt32(oneskill.m_nSkillLevel, true);
			
			list.Add(oneskill);
		}
		ClientDataManager.CurrNewPlayerData.m_oppAddAttributeList = list;
    }
	
	public static MessageStruct Clone()
    {
        return new XCMjlmGuildSkillInfo();
    }
}
