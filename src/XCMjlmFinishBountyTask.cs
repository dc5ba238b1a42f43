/*
 * Handles the reply to finishing a bounty task. Recv reads a short result code and three ints: the
 * next task id, the done count and the max count. Execute acts on the code. On success it first
 * grants the item rewards of the task currently stored in SocialDelegation, then overwrites that
 * shared state with a new record for the next task and refreshes the delegation UI. Each listed
 * failure code shows its own text label, and unlisted codes do nothing.
 */
using UnityEngine;

using static ClientDefine;
using UnityNetwork;

public class XCMjlmFinishBountyTask : MessageStruct
{
    short Result;
    int NewTaskID;
    int TaskCount;
    int MaxTaskCount;
    public SocialDelegation.SocialDelegateResult m_resultData;
    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint bytesRead = 0;
        // All four fields are read before the result is checked, whatever its value.
        ReadShort(bytes, pos, ref Result, out bytesRead);
        pos += bytesRead;
        ReadInt(bytes, pos, ref NewTaskID, out bytesRead);
        pos += bytesRead;
        ReadInt(bytes, pos, ref TaskCount, out bytesRead);
        pos += bytesRead;
        ReadInt(bytes, pos, ref MaxTaskCount, out bytesRead);
        pos += bytesRead;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == (short)E_FINISH_BOUNTYTASK_RESULT.E_FINISH_BOUNTYTASK_RESULT_SUCCESS)
        {
            // The reward lookup has to use the task id still held in
            // SocialDelegation.m_resultData. Once that record is replaced below, the id would
            // belong to the new task instead.
            GuildBountyTaskData data = DataTables.GetGuildBountyTaskData(SocialDelegation.m_resultData.m_TaskID);
            // Only the second and third reward slots of the table row are granted on this path.
            GetItem.instance.get(data.m_ItemID2, data.m_ItemNum2);
            GetItem.instance.get(data.m_ItemID3, data.m_ItemNum3);

            // The new task starts idle, with finish time 0 and working flag 0, and takes its
            // counts from the reply.
            m_resultData = new SocialDelegation.SocialDelegateResult();
            m_resultData.m_FinishTime = 0.0f;
            m_resultData.m_Working = 0;
            m_resultData.m_TaskID = NewTaskID;
            m_resultData.m_TaskCount = TaskCount;
            m_resultData.m_MaxTaskCount = MaxTaskCount;
            SocialDelegation.m_resultData = m_resultData;
            // This is called without a null check, so the success path expects the delegation
            // panel to be open.
            SocialDelegation.Active.RefreshUI();
        }
        else if (Result == (short)E_FINISH_BOUNTYTASK_RESULT.E_FINISH_BOUNTYTASK_RESULT_FAILD)
        {
            TextLabel.Active.getTextLabel("28260");
        }
        else if (Result == (short)E_FINISH_BOUNTYTASK_RESULT.E_FINISH_BOUNTYTASK_RESULT_NOTVIP)
        {
            TextLabel.Active.getTextLabel("28267");
        }
        else if (Result == (short)E_FINISH_BOUNTYTASK_RESULT.E_FINISH_BOUNTYTASK_RESULT_NOTVIP2)
        {
            TextLabel.Active.getTextLabel("28262");
        }
        else if (Result == (short)E_FINISH_BOUNTYTASK_RESULT.E_FINISH_BOUNTYTASK_RESULT_NOGUILD)
        {
            TextLabel.Active.getTextLabel("28263");
        }
        else if (Result == (short)E_FINISH_BOUNTYTASK_RESULT.E_FINISH_BOUNTYTASK_RESULT_LEVEL)
        {
            TextLabel.Active.getTextLabel("28264");
        }
        else if (Result == (short)E_FINISH_BOUNTYTASK_RESULT.E_FINISH_BOUNTYTASK_RESULT_NOTWORKING)
        {
            TextLabel.Active.getTextLabel("28265");
        }
        else if (Result == (short)E_FINISH_BOUNTYTASK_RESULT.E_FINISH_BOUNTYTASK_RESULT_NOTFINISH)
        {
            TextLabel.Active.getTextLabel("28266");
        }
    }

    public static MessageStruct Clone() {
        return new XCMjlmFinishBountyTask(); 
    }
}
