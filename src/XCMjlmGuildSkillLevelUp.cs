/*
 * Handles the reply to upgrading a guild college skill. Recv reads a result code and the skill's
 * profession id, skill id and new level into m_updateSkill. On success, Execute stores it in
 * SocialCollege.m_updateSkill and refreshes the college and main city screens if they are open.
 */
using UnityEngine;
using UnityNetwork;

public class XCMjlmGuildSkillLevelUp : MessageStruct
{
    public int Result;
	private System.Collections.Generic.List<byte> nameBytes = new System.Collections.Generic.List<byte>();
	public SocialCollege.SocialSkillInfo m_updateSkill = new SocialCollege.SocialSkillInfo();
	
	public XCMjlmGuildSkillLevelUp()
	{
		
	}
	
	public override void Recv(byte[] bytes,uint offset)
	{
		uint offset1 = offset;
        uint outsize;
		
		ReadInt(bytes, offset1, ref Result, out outsize);
        offset1 += outsize;
        
		int nProfessionID = 0;
		ReadInt(bytes, offset1, ref nProfessionID, out outsize);
        offset1 += outsize;
		
		
		int nSkillID = 0;
		ReadInt(bytes, offset1, ref nSkillID, out outsize);
        offset1 += outsize;
		
		int nSkillLevel = 0;
		ReadInt(bytes, offset1, ref nSkillLevel, out outsize);
        offset1 += outsize;
		
		m_updateSkill.m_nProfessionID = nProfessionID;
		m_updateSkill.m_nSkillID = nSkillID;
		m_updateSkill.m_nSkillLevel = nSkillLevel;
        
	}
	
	public override void Execute(byte[] bytes,uint offset)
	{
		Recv(bytes,offset);
    	if(Result == 0)
		{
			// The static copy is set even with the college screen closed, so it holds the latest
			// upgraded skill.
			SocialCollege.m_updateSkill = m_updateSkill;
			// The college screen is only updated when it is open, like the main city screen
			// below.
			if(SocialCollege.Active != null)
			{
				SocialCollege.Active.updateSkill(m_updateSkill);
			}

            if(UIMainCity.Active != null)
            {
                UIMainCity.Active.UpdateTeamData();
            }
			
		}
		
		else if(Result == 1)
		{
			// Codes 1 to 7 each show a text label, and code 7 shares its label with result 2 of
			// XCMjlmGetQuestAward. Any other code shows nothing.
			TextLabel.Active.getTextLabel("27771");
		}
		else if(Result == 2)
		{
			TextLabel.Active.getTextLabel("27739");
		}
		else if(Result == 3)
		{
			TextLabel.Active.getTextLabel("27773");
		}
		else if(Result == 4)
		{
			TextLabel.Active.getTextLabel("27774");
		}
		else if(Result == 5)
		{
			TextLabel.Active.getTextLabel("27775");
		}
		else if(Result == 6)
		{
			TextLabel.Active.getTextLabel("27776");
		}
		else if(Result == 7)
		{
			TextLabel.Active.getTextLabel("26842");
		}
	}
	
	public static MessageStruct Clone()
    {
        return new XCMjlmGuildSkillLevelUp();
    }
}
