/*
 * Handles the reply to fetching the current bounty task. Recv reads a short result. Only on
 * success does it go on to read the task's table id, done count, max count, a working flag byte
 * and a finish time into m_resultData. Failure codes show their text labels during decoding.
 * Execute then copies the record into the shared SocialDelegation state and shows it if the
 * delegation panel is open.
 */
using UnityEngine;

using static ClientDefine;
using UnityNetwork;

public class XCMjlmGetBountyTask : MessageStruct
{
    public short Result;
    public SocialDelegation.SocialDelegateResult m_resultData;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint bytesRead = 0;

        ReadShort(bytes, pos, ref Result, out bytesRead);
        pos += bytesRead;

        if (Result == (short)E_GET_BOUNTYTASK_RESULT.E_GET_BOUNTYTASK_RESULT_SUCCESS)
        {
            m_resultData = new SocialDelegation.SocialDelegateResult();

            int tableID = 0;
            byte working = 0;
            int finishTime = 0;
            int taskCount = 0;
            int maxTaskCount = 0;
            // The wire order is table id, done count, max count, working byte, finish time. The
            // reads must keep this order, even though the assignments below use a different one.
            ReadInt(bytes, pos, ref tableID, out bytesRead);
            pos += bytesRead;
            
            //完成度
            ReadInt(bytes, pos, ref taskCount, out bytesRead);
            pos += bytesRead;

            //最大完成度
            ReadInt(bytes, pos, ref maxTaskCount, out bytesRead);
            pos += bytesRead;

            ReadByte(bytes, pos, ref working, out bytesRead);
            pos += bytesRead;

            ReadInt(bytes, pos, ref finishTime, out bytesRead);
            pos += bytesRead;

            m_resultData.m_TaskID = tableID;
            m_resultData.m_Working = working;
            m_resultData.m_FinishTime = finishTime;
            m_resultData.m_TaskCount = taskCount;
            m_resultData.m_MaxTaskCount = maxTaskCount;
        }
        else if (Result == (short)E_GET_BOUNTYTASK_RESULT.E_GET_BOUNTYTASK_RESULT_FAILD)
        {
            TextLabel.Active.getTextLabel("28260");
        }
        else if (Result == (short)E_GET_BOUNTYTASK_RESULT.E_GET_BOUNTYTASK_RESULT_NOTVIP)
        {
            TextLabel.Active.getTextLabel("28267");
        }
        else if (Result == (short)E_GET_BOUNTYTASK_RESULT.E_GET_BOUNTYTASK_RESULT_NOTVIP2)
        {
            TextLabel.Active.getTextLabel("28262");
        }
        else if (Result == (short)E_GET_BOUNTYTASK_RESULT.E_GET_BOUNTYTASK_RESULT_NOGUILD)
        {
            TextLabel.Active.getTextLabel("28263");
        }
        else if (Result == (short)E_GET_BOUNTYTASK_RESULT.E_GET_BOUNTYTASK_RESULT_LEVEL)
        {
            TextLabel.Active.getTextLabel("28264");
        }
        else if (Result == (short)E_GET_BOUNTYTASK_RESULT.E_GET_BOUNTYTASK_RESULT_NOTWORKING)
        {
            TextLabel.Active.getTextLabel("28265");
        }
        else if (Result == (short)E_GET_BOUNTYTASK_RESULT.E_GET_BOUNTYTASK_RESULT_NOTFINISH)
        {
            TextLabel.Active.getTextLabel("28266");
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == (short)E_GET_BOUNTYTASK_RESULT.E_GET_BOUNTYTASK_RESULT_SUCCESS)
        {
            // This is set before the panel check, so the shared record, which the finish-task
            // handler reads its task id from, is updated even when the panel is closed.
            SocialDelegation.m_resultData = m_resultData;
            if (SocialDelegation.Active != null)
            {
                SocialDelegation.Active.ShowDelegation(m_resultData);
            }
        }      
    }

    public static MessageStruct Clone()
    {
        return new XCMjlmGetBountyTask();
    }
}
