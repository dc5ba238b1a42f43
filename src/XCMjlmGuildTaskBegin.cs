/*
 * Handles the reply to starting a guild task. Recv reads a short result and four ints and writes
 * the finish time into SocialDelegation.m_resultData. On success, Execute marks the job as working
 * and starts the countdown; otherwise it shows the label for the error code.
 */
using UnityEngine;
using UnityNetwork;

public class XCMjlmGuildTaskBegin : MessageStruct
{
	
	/// <summary>
	/// The result is read with ReadShort, unlike the int fields that follow it.
	/// </summary>
	private short Result;
    private int TaskID;
    private int TaskCount;
    private int MaxTaskCount;
    private int FinishTime;
	
	public XCMjlmGuildTaskBegin()
	{
		
	}
	
	public override void Recv(byte[] bytes,uint offset)
	{
		uint offset1 = offset;
        uint outsize;
		
		ReadShort(bytes, offset1, ref Result, out outsize);
        offset1 += outsize;
		
		// The task id and counts are read so the offset reaches FinishTime, and this code keeps
		// them only in private fields.
		ReadInt(bytes, offset1, ref TaskID, out outsize);
        offset1 += outsize;
        
		ReadInt(bytes, offset1, ref TaskCount, out outsize);
        offset1 += outsize;
        
		ReadInt(bytes, offset1, ref MaxTaskCount, out outsize);
        offset1 += outsize;
        
		ReadInt(bytes, offset1, ref FinishTime, out outsize);
        offset1 += outsize;
		
        // The finish time is stored before the result is checked, so an error reply also
        // overwrites it.
        SocialDelegation.m_resultData.m_FinishTime = FinishTime;
	}
	
	public override void Execute(byte[] bytes,uint offset)
	{
		Recv(bytes,offset);
		
		if(Result == (short)ClientDefine.E_MJLM_GUILD_TASKERROR.E_MJLM_GUILD_TASKERROR_NOERROR)
		{
			SocialDelegation.m_resultData.m_Working = (byte)ClientDefine.E_JOB_TYPE.E_JOB_WORKING;
			
			// SocialDelegation.Active is called with no null check, so this path expects the
			// delegation screen to exist.
			SocialDelegation.Active.StartCountDown();
		}
		else if(Result == (short)ClientDefine.E_MJLM_GUILD_TASKERROR.E_GUILD_TASK_PLAYER_BUSY)
		{
			TextLabel.Active.getTextLabel("28260");
		}
		else if(Result == (short)ClientDefine.E_MJLM_GUILD_TASKERROR.E_GUILD_TASK_EXPIRED)
		{
			TextLabel.Active.getTextLabel("28267");
		}
		else if(Result == (short)ClientDefine.E_MJLM_GUILD_TASKERROR.E_GUILD_TASK_FORBIDDEN)
		{
			TextLabel.Active.getTextLabel("28262");
		}
		else if(Result == (short)ClientDefine.E_MJLM_GUILD_TASKERROR.E_GUILD_TASK_INVALIDITY)
		{
			TextLabel.Active.getTextLabel("28263");
		}
		else if(Result == (short)ClientDefine.E_MJLM_GUILD_TASKERROR.E_GUILD_TASK_LACK_CONTRIBUTION)
		{
			TextLabel.Active.getTextLabel("28264");
		}
		else if(Result == (short)ClientDefine.E_MJLM_GUILD_TASKERROR.E_GUILD_TASK_LACK_TASK)
		{
			TextLabel.Active.getTextLabel("28265");
		}
		else if(Result == (short)ClientDefine.E_MJLM_GUILD_TASKERROR.E_GUILD_TASK_YESTERDAY_UNFINISHED)
		{
			TextLabel.Active.getTextLabel("28266");
		}
	}
	
	public static MessageStruct Clone()
    {
        return new XCMjlmGuildTaskBegin();
    }
}
