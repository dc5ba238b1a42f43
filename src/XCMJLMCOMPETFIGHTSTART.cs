/*
 * Handles the reply to a guild-war fight start. Recv reads the result, two scaling floats passed
 * through Global.XorFloat, and a role count. The floats reach m_GuildCompetitionData whatever the
 * result. The enemy roles and the opponent attribute block are read only on RET_SUCC, and they
 * refill the static Arena.enemyList. Execute runs Recv, closes any open MsgBox, and then either
 * starts the battle through GuildPVPRank or shows an error label. A few errors also trigger extra
 * UI calls.
 */
using System;

using UnityEngine;
using UnityNetwork;

/// <summary>
/// 回包 工会战开始战斗
/// </summary>
public class XCMJLMCOMPETFIGHTSTART : MessageStruct
{
    /// <summary>
    /// Holds the result from the last Recv on this instance so that Execute can branch on it after
    /// decoding.
    /// </summary>
    private Int16 m_Result;
    private float m_LifeScaling;

    public XCMJLMCOMPETFIGHTSTART() { }

    public override void Recv(byte[] bytes, UInt32 offset)
    {
        UInt32 idx = offset;
        UInt32 len = 0;

        //结果
        ReadShort(bytes, idx, ref m_Result, out len);
        idx += len;
        float ftmp = 0;
        ReadFloat(bytes, idx, ref ftmp, out len);
        // The value is passed through Global.XorFloat before it is stored, so the player data
        // holds the transformed float, not the raw wire value.
        ftmp = Global.XorFloat(ftmp);
        ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_LifeScaling = ftmp;
        idx += len;

        float ftmp1 = 0;
        ReadFloat(bytes, idx, ref ftmp1, out len);
        ftmp1 = Global.XorFloat(ftmp1);
        ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_EnemyLifeScaling = ftmp1;
        idx += len;

        //角色数目
        int nCount = 0;
        // The count is consumed on every result so idx stays aligned, though only the success path
        // uses it.
        ReadInt(bytes, idx, ref nCount, out len);
        idx += len;

        if (m_Result == Global.RET_SUCC)
        {
            // enemyList is cleared only on success, so a failed reply leaves the previous enemy
            // list in place.
            Arena.enemyList.Clear();

            for (int i = 0; i < nCount; i++)
            {
                ClientDefine.S_Role tmpData = XCRoleList.readRole(this, bytes, idx, out len);
                idx += len;

                // A missing role, or one with table ID 0, becomes a null slot instead of being
                // skipped, so the list keeps one entry per wire record. For example, a count of 3
                // with the middle role at ID 0 gives [role, null, role].
                if (tmpData == null || tmpData.m_tableID == 0)
                {
                    Arena.enemyList.Add(null);
                    continue;
                }

                Arena.enemyList.Add(tmpData);
            }            
            // The opponent attribute data follows the last role and starts at the idx the loop
            // leaves, so it must be read after the loop.
            XCMjlmGuildSkillInfo.readAndSetOppAddAttributeList(this, bytes, idx, len);
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);

        // Any open message box is closed before the result is handled, whatever the outcome.
        if (MsgBox.Active != null)
        {
            MsgBox.Active.CloseOKClick();
        }

        switch (m_Result)
        {
            case Global.RET_SUCC:
                GuildPVPRank.Active.StartGuildBattle();
                break;
            // Besides the label, this code refreshes the GoRecharge UI.
            case Global.RET_ERR_NOZUANSHI:
                TextLabel.Active.getTextLabel("270042");
                GoRecharge.Active.RefreshUI();
                break;
            case Global.RET_ERR_PARAM:
                TextLabel.Active.getTextLabel("3000097");
                // For parameter errors, and below for a closed system, the rank window is switched
                // to LEVEL1 through SendWinState, but only if it currently exists.
                if (null != GuildPVPRank.Active)
                {
                    GuildPVPRank.Active.SendWinState(EGPVPLEVEL.LEVEL1.GetHashCode());
                }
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
                if (null != GuildPVPRank.Active)
                {
                    GuildPVPRank.Active.SendWinState(EGPVPLEVEL.LEVEL1.GetHashCode());
                }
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

    public static MessageStruct Clone()
    {
        return new XCMJLMCOMPETFIGHTSTART();
    }
}
