/*
 * Receives the player's guild record and reacts to whether the player still has a guild. Recv
 * reads twenty-two fields in a fixed order straight into m_GuildplayerInfo, so the order of reads
 * must match the layout the server sends. Execute copies the total activity into the social info.
 * When the guild ID is 0 it closes or hides the open guild panels; otherwise it loads the task ID
 * and count into the delegation result data and redraws the delegation panel.
 */
using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

public class XCMjlmGuildPlayerInfo : UnityNetwork.MessageStruct
{
    public XCMjlmGuildPlayerInfo()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        // The record starts with two ulongs and two uints, followed by eighteen ints; a change in
        // any width or position shifts every later field.
        ReadUlong(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nPlayerGUID, out readlen); 
        initOffset += readlen;
        ReadUlong(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID, out readlen); 
        initOffset += readlen;
        ReadUint(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nJoinTime, out readlen); 
        initOffset += readlen;
        ReadUint(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nOutTime, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildGrade, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nEnliven, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nAllEnliven, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nTaskTimes, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightTimes, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightStar, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightStarRankNum, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightAttrHP, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightAttrAttack, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightAttrDefence, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance1, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance2, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightInstance3, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nFightRefreshTimes, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nTaskID, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nTaskRefreshTimes, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nLaunchCollectionNum, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nDonateMedalNum, out readlen); 
        initOffset += readlen;

        Debug.Log("XCMjlmGuildPlayerInfo message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        // 工会活跃度
        ClientDataManager.CurrNewPlayerData.m_SelfSocialAllInfo.m_nSelfEnliven = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nAllEnliven;

        // m_nGuildID is a ulong, so this test is true only for 0, the case where the player has no
        // guild.
        if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID <= 0)
        {
            // Each panel is handled only when its Active instance is present.
            if (SocialRoom.Active)
            {
                SocialRoom.Active.CloseDisSocial(null);
            }
            if (HasSocial.Active)
            {
                HasSocial.Active.m_InitSocialPanel[0].SetActive(false);
            }
            if (Social.Active)
            {
                Social.Active.RefreshUI();
            }
        }
        else
        {
            // 设置任务信息
            if (SocialDelegation.m_resultData != null)
            {
                SocialDelegation.m_resultData.m_TaskID = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nTaskID;
                SocialDelegation.m_resultData.m_TaskCount = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nTaskTimes;
                // m_Working is reset to 0 together with the new task ID and count.
                SocialDelegation.m_resultData.m_Working = 0;
            }
            // The redraw runs even when m_resultData is null, in which case the task values are
            // not copied.
            if (SocialDelegation.Active)
            {
                SocialDelegation.Active.RefreshUI();
            }
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmGuildPlayerInfo();
    }
}
