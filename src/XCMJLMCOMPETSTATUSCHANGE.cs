/*
 * Reacts to a guild-war status-change notice. It reads one short and, when that value is 1 or 2,
 * asks an open GuildPVPRank to switch to LEVEL1 through SendWinState.
 */
using System;

using UnityEngine;
using UnityNetwork;

/// <summary>
/// 回包 工会战状态发生变化
/// </summary>
public class XCMJLMCOMPETSTATUSCHANGE : MessageStruct
{
    private Int16 m_Result;
    public XCMJLMCOMPETSTATUSCHANGE() { }

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 idx = offset;
        UInt32 len = 0;

        //变化类型
        ReadShort(bytes, idx, ref m_Result, out len);
        idx += len;
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);

        // Any other value is read but causes no action.
        if (m_Result == 1 || m_Result == 2)
        {
            if (null != GuildPVPRank.Active)
            {
                GuildPVPRank.Active.SendWinState(EGPVPLEVEL.LEVEL1.GetHashCode());
            } 
        }
    }

    public static MessageStruct Clone()
    {
        return new XCMJLMCOMPETSTATUSCHANGE();
    }
}
