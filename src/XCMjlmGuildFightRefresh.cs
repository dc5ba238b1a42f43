/*
 * Handles the reply to refreshing the guild fight instances. Recv reads a result code and three
 * instance values in that fixed order. On code 0 Execute shows a success label, copies the three
 * values into the player's guild info and redraws the ProfessionalChallage panel. Codes 1 to 4
 * each show a label and leave the stored instances unchanged.
 */
using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

public class XCMjlmGuildFightRefresh : UnityNetwork.MessageStruct
{
    public int Result;
    public int FightInstance1;
    public int FightInstance2;
    public int FightInstance3;

    public XCMjlmGuildFightRefresh()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadInt(bytes, initOffset, ref Result, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref FightInstance1, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref FightInstance2, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref FightInstance3, out readlen); 
        initOffset += readlen;

        Debug.Log("XCMjlmGuildFightRefresh message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == 0)
        {
            // 成功
            TextLabel.Active.getTextLabel("27680");
            // The values are stored only on success; on any other code the ones just read are
            // dropped.
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance1 = FightInstance1;
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance2 = FightInstance2;
            ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance3 = FightInstance3;
            // Called after all three values are stored, so the panel draws the new set together.
            ProfessionalChallage.Active.RefreshUI();
        }
        else if (Result == 1)
        {
            // 不是军团成员
            TextLabel.Active.getTextLabel("27681");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("27682");
        }
        else if (Result == 3)
        {
            // 次数用光
            TextLabel.Active.getTextLabel("27683");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("27663");
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmGuildFightRefresh();
    }
}
