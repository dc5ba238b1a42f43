/*
 * Handles the reply to a guild-war enrolment request. Recv reads a single result short into the
 * instance, and Execute runs Recv before acting on it. Success clears the
 * PlayerInfo.m_SignUpMyName flag and, when the window exists, moves GuildPVPRank to LEVEL1 through
 * SendWinState. Listed error codes show a text label, and unlisted codes do nothing.
 */
using System;

using UnityEngine;
using UnityNetwork;

/// <summary>
/// 回包 报名工会战
/// </summary>
public class XCMJLMGUILDCOMPETENROL : MessageStruct
{
    /// <summary>
    /// Result from the last Recv, read by Execute afterwards.
    /// </summary>
    private Int16 m_Result;
    public XCMJLMGUILDCOMPETENROL() { }

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 idx = offset;
        UInt32 len = 0;

        //结果
        ReadShort(bytes, idx, ref m_Result, out len);
        idx += len;
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);

        // No data beyond the result is decoded, so the switch is the only effect.
        switch (m_Result)
        {
            case Global.RET_SUCC:
                // The flag is cleared before the window call so it is already 0 when GuildPVPRank
                // switches state.
                ClientDataManager.CurrNewPlayerData.PlayerInfo.m_SignUpMyName = 0;
                if (null != GuildPVPRank.Active)
                {
                    GuildPVPRank.Active.SendWinState(EGPVPLEVEL.LEVEL1.GetHashCode());
                }
                break;
            case Global.RET_ERR_PARAM:
                TextLabel.Active.getTextLabel("3000097");
                break;
            case Global.RET_ERR_TYPE:
                TextLabel.Active.getTextLabel("27766");
                break;
            case Global.RET_ERR_MYSTATE:
                TextLabel.Active.getTextLabel("27662");
                break;
            case Global.RET_ERR_NOGUILD:
                TextLabel.Active.getTextLabel("28651");
                break;
            case Global.RET_ERR_NOOPENSYS:
                TextLabel.Active.getTextLabel("28264");
                break;
            case Global.RET_ERR_NOMATCH:
                TextLabel.Active.getTextLabel("28652");
                break;
            case Global.RET_ERR_NOFIND:
                TextLabel.Active.getTextLabel("28653");
                break;
            case Global.RET_ERR_NOSELF:
                TextLabel.Active.getTextLabel("28654");
                break;
            case Global.RET_ERR_ENEMYFIRZADAN:
                TextLabel.Active.getTextLabel("28655");
                break;
            case Global.RET_ERR_WINMAX:
                TextLabel.Active.getTextLabel("28656");
                break;
            case Global.RET_ERR_NOGEM:
                TextLabel.Active.getTextLabel("28659");
                break;
            case Global.RET_ERR_INCD:
                TextLabel.Active.getTextLabel("28660");
                break;
            case Global.RET_ERR_NOENOUGH:
                TextLabel.Active.getTextLabel("28661");
                break;
            case Global.RET_ERR_FIGHTING:
                TextLabel.Active.getTextLabel("28662");
                break;
            case Global.RET_ERR_ISINTEAM:
                TextLabel.Active.getTextLabel("28663");
                break;
        }
    }

    /// <summary>
    /// Each call returns a fresh instance; its result field starts at zero until Recv fills it.
    /// </summary>
    public static MessageStruct Clone()
    {
        return new XCMJLMGUILDCOMPETENROL();
    }
}
