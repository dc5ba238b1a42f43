/*
 * Handles the server's reply to a guild fight request. Recv reads a result code and an index, then
 * rebuilds Arena.enemyList from the dungeon table row for the player's stored guild instance ID,
 * creating one role for each ID in each enemy group. Execute runs Recv first, so the enemy list is
 * rebuilt whatever the code. Only code 0 stores the index, sets the challenge flag, copies the
 * instance ID into m_dungeonID and loads the DynamicArena scene; codes 1 to 4 each show a text
 * label.
 */
using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

public class XCMjlmGuildFight : UnityNetwork.MessageStruct
{
    public int Result;
    public int m_index;

    public XCMjlmGuildFight()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadInt(bytes, initOffset, ref Result, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref m_index, out readlen); 
        initOffset += readlen;

        // 创建怪物
        Arena.enemyList.Clear();
        S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        DungeonsData dungeonData = DataTables.GetDungeonsData((int)(ClientDataManager.CurrNewPlayerData.m_GuildProfessionalInstanceID));
        // Only the first m_GroupCount entries of m_EnemyGroupList are read, and a group ID with no
        // table row is skipped and adds nothing.
        for (int i = 0; i < (int)dungeonData.m_GroupCount; ++i)
        {
            EnemyGroupData groupData = DataTables.GetEnemyGroupData((int)dungeonData.m_EnemyGroupList[i]);
            if (groupData != null)
            {
                for (int j = 0; j < groupData.m_IDList.Count; ++j)
                {
                    S_Role curEnemy = ClientDataManager.CurrNewPlayerData.CreateNewRoleWithoutBattleScene((int)groupData.m_IDList[j], (short)playerInfo.m_teamLevel, true, groupData);
                    // A failed or empty role still adds a null, so every later enemy keeps the
                    // index it would have if every role had been created.
                    if (curEnemy == null || curEnemy.m_tableID == 0)
                    {
                        Arena.enemyList.Add(null);
                    }
                    else
                    {
                        Arena.enemyList.Add(curEnemy);
                    }
                }
            }
        }
        Debug.Log("XCMjlmGuildFight message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        // Codes other than 0 to 4 do nothing beyond the enemy list that Recv has already rebuilt.
        if (Result == 0)
        {
            ClientDataManager.CurrNewPlayerData.m_IsProfessionalChallage = true;
            ClientDataManager.CurrNewPlayerData.m_CurrentIndex = m_index;

            ClientDataManager.CurrNewPlayerData.m_dungeonID = ClientDataManager.CurrNewPlayerData.m_GuildProfessionalInstanceID;
            MainCityScene.Active.MarkLastPosition();
            LoadScene.GotoScene("DynamicArena", false);
        }
        else if (Result == 1)
        {
            // {0}星{1}级别射击战难度不能重复挑战
            TextLabel.Active.getTextLabel("27661");
        }
        else if (Result == 2)
        {
            // 对手信息异常
            TextLabel.Active.getTextLabel("27662");
        }
        else if (Result == 3)
        {
            // 挑战次数已用尽
            TextLabel.Active.getTextLabel("27663");
        }
        else if (Result == 4)
        {
            // 不符合进入条件，无法挑战
            TextLabel.Active.getTextLabel("26842");
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmGuildFight();
    }
}
