/*
 * Handles the reply to a challenge against another guild member. Recv reads a short code, then an
 * enemy count and that many roles through XCRoleList.readRole into Arena.enemyList. It then passes
 * the remaining bytes to XCMjlmGuildSkillInfo.readAndSetOppAddAttributeList. On code 0 Execute
 * sets a member fight, saves the current instance ID, sets the instance ID to 101 and loads the
 * DynamicArena scene.
 */
using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

public class XCMjlmOrdGuildFight : UnityNetwork.MessageStruct
{
    public short Result;

    public XCMjlmOrdGuildFight()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadShort(bytes, initOffset, ref Result, out readlen); 
        initOffset += readlen;

        // 创建怪物
        int curNum = 0;
        ReadInt(bytes, initOffset, ref curNum, out readlen);
        initOffset += readlen;
        // The list is cleared whatever the code, so even a failed reply empties the previous
        // enemies.
        Arena.enemyList.Clear();
        for (int i = 0; i < curNum; ++i)
        {
            S_Role curEnemy = XCRoleList.readRole(this, bytes, initOffset, out readlen, null, true);
            initOffset += readlen;
            // A null is added for a missing or empty role, so each later enemy keeps its slot
            // index.
            if (curEnemy == null || curEnemy.m_tableID == 0)
            {
                Arena.enemyList.Add(null);
            }
            else
            {
                Arena.enemyList.Add(curEnemy);
            }
        }

        XCMjlmGuildSkillInfo.readAndSetOppAddAttributeList(this, bytes, initOffset, readlen);

        Debug.Log("XCMjlmOrdGuildFight message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == 0)
        {
            ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.SocialMember;
            ClientDataManager.CurrNewPlayerData.m_guildMemberChallage = true;
            // The old value is saved in m_markInstanceID before InstanceID is overwritten, so it
            // is not lost.
            ClientDataManager.CurrNewPlayerData.m_markInstanceID = ClientDataManager.CurrNewPlayerData.InstanceID;
            ClientDataManager.CurrNewPlayerData.InstanceID = 101;

            MainCityScene.Active.MarkLastPosition();
            LoadScene.GotoScene("DynamicArena", false);
        }
        else if (Result == 1)
        {
            // CD时间未到，无法挑战
            TextLabel.Active.getTextLabel("27861");
        }
        else if (Result == 13)
        {
            // 当前军团战状态不允许挑战
            TextLabel.Active.getTextLabel("278613");
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmOrdGuildFight();
    }
}
