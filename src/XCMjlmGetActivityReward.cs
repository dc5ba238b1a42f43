/*
 * Handles the reply to claiming an activity reward. All the work is done inside Recv, and Execute
 * only calls it. The payload is the result, activity id, task index, task id and an item count N,
 * then N item ids followed by N amounts as two separate runs, not as id/amount pairs. On success
 * each id and amount at the same index are granted and the activity panel's right side is redrawn.
 * Each listed failure code logs and/or shows a label, except one that refreshes the recharge panel
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;

using static ClientDefine;
using UnityNetwork;

public class XCMjlmGetActivityReward : MessageStruct
{
    public int Result;
    public int ActivityID;
    public int TaskIndex;
    public int TaskID;
    public int ItemCount;
    /// <summary>
    /// These are parallel lists, so entry i of m_ItemID goes with entry i of m_itemNum. Both are
    /// cleared at the start of each decode, so they never carry items over from an earlier reply.
    /// </summary>
    public List<int> m_ItemID = new List<int>();
    public List<int> m_itemNum = new List<int>();

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint bytesRead = 0;

        ReadInt(bytes, pos, ref Result, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref ActivityID, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref TaskIndex, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref TaskID, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref ItemCount, out bytesRead);
        pos += bytesRead;

        // For example, ItemCount 2 with ids 101, 102 followed by amounts 5, 1 gives m_ItemID [101,
        // 102] and m_itemNum [5, 1].
        m_ItemID.Clear();
        // A count of zero or less skips both loops and leaves both lists empty.
        for (int i = 0; i < ItemCount; i++)
        {
            int itemID = 0;
            ReadInt(bytes, pos, ref itemID, out bytesRead);
            pos += bytesRead;

            m_ItemID.Add(itemID);
        }

        m_itemNum.Clear();
        for (int i = 0; i < ItemCount; i++)
        {
            int itemCount = 0;
            ReadInt(bytes, pos, ref itemCount, out bytesRead);
            pos += bytesRead;
            m_itemNum.Add(itemCount);
        }

        // UI side effects run here, during decoding, so calling Recv on its own also grants items
        // and updates screens.
        if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_SUCCESS)
        {
            for (int i = 0; i < ItemCount; i++)
            {
                GetItem.instance.get(m_ItemID[i], m_itemNum[i]);
            }

            // The redraw uses the activity index the panel itself has selected, not the ActivityID
            // from the reply, and this path expects the activities panel to be open.
            Activities.Active.RefreshRightUI(Activities.Active.m_CurrentActivityIndex);
            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.CheckGemRed();  //检查宝石红点
            }
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_FAILED)
        {
            Debug.Log("E_ACTIVITY_REWARD_RESULT_FAILED");
            TextLabel.Active.getTextLabel("27191");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_NOTEXIT)
        {
            Debug.Log("E_ACTIVITY_REWARD_RESULT_NOTEXIT");
            TextLabel.Active.getTextLabel("27192");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_NOTTASK)
        {
            Debug.Log("E_ACTIVITY_REWARD_RESULT_NOTTASK");
            TextLabel.Active.getTextLabel("27193");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_NOTOVER)
        {
            Debug.Log("E_ACTIVITY_REWARD_RESULT_NOTOVER");
            TextLabel.Active.getTextLabel("27194");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_NOREWARD)
        {
            Debug.Log("E_ACTIVITY_REWARD_RESULT_NOREWARD");
            TextLabel.Active.getTextLabel("27195");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_RECEIVE)
        {
            Debug.Log("E_ACTIVITY_REWARD_RESULT_RECEIVE");
            TextLabel.Active.getTextLabel("27196");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_BAGFULL)
        {
            Debug.Log("E_ACTIVITY_REWARD_RESULT_BAGFULL");
            TextLabel.Active.getTextLabel("27197");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_NOTQUALIFIED)
        {
            // This code refreshes the recharge panel instead of showing a text label.
            GoRecharge.Active.RefreshUI();
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_QUOTA_NOT_ENOUGH)
        {
            TextLabel.Active.getTextLabel("28288");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_LOW_ACHIEVE)
        {
            TextLabel.Active.getTextLabel("27309");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_MAIL_FULL)
        {
            TextLabel.Active.getTextLabel("28498");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_GAMEOVER)
        {
            TextLabel.Active.getTextLabel("28552");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_LOWSCORE)
        {
            TextLabel.Active.getTextLabel("27307");
        }
        else if (Result == (int)ACTIVITY_REWARD_RESULT.E_ACTIVITY_REWARD_RESULT_UP_TO_MAX_TIMES)
        {
            TextLabel.Active.getTextLabel("28742");
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    public static MessageStruct Clone()
    {
        return new XCMjlmGetActivityReward();
    }
}
