/*
 * Fills the guild fight star ranking held in the shared player data. Recv writes m_SelfRank,
 * m_SelfGet and m_PlayerNum straight into m_GuildAllFightStarRankInfo, clears the ranking list and
 * then reads one entry for each player. Execute redraws the ranking panel only when it is open.
 */
using UnityEngine;
using GameDefine;
using static ClientDefine;
using UnityEngine.UI;

public class XCMjlmGuildFightStarRankList : UnityNetwork.MessageStruct
{
    public XCMjlmGuildFightStarRankList()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint initOffset = offset;
        uint readlen = 0;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SelfRank, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SelfGet, out readlen); 
        initOffset += readlen;
        ReadInt(bytes, initOffset, ref ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_PlayerNum, out readlen); 
        initOffset += readlen;

        // Cleared before reading, so the new list replaces the old one instead of being appended
        // to it.
        ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SingleRank.Clear();
        // The loop count is the m_PlayerNum value just read; zero or a negative value leaves the
        // list empty.
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_PlayerNum; i++)
        {
            S_GuildSingleFightStarRankInfo Data = new S_GuildSingleFightStarRankInfo();
            ReadUlong(bytes, initOffset, ref Data.m_nPlayerGUIID, out readlen);
            initOffset += readlen;
            ReadInt(bytes, initOffset, ref Data.m_nPlayerLevel, out readlen);
            initOffset += readlen;
            ReadInt(bytes, initOffset, ref Data.m_nPlayerPower, out readlen);
            initOffset += readlen;
            ReadInt(bytes, initOffset, ref Data.m_nPlayerStarNum, out readlen);
            initOffset += readlen;
            ReadInt(bytes, initOffset, ref Data.m_nPlayerRewardNum, out readlen);
            initOffset += readlen;
            // Each string is preceded by one length byte, so a name is at most 255 long. For
            // example, a length byte of 6 passes 6 to ReadString, and the offset then moves by the
            // readlen it returns.
            byte nTmpStrleg = 0;
            ReadByte(bytes, initOffset, ref nTmpStrleg, out readlen);
            initOffset += readlen;
            ReadString(bytes, initOffset, ref Data.m_nPlayerName, out readlen, nTmpStrleg);
            initOffset += readlen;
            byte nTmpStrleg1 = 0;
            ReadByte(bytes, initOffset, ref nTmpStrleg1, out readlen);
            initOffset += readlen;
            ReadString(bytes, initOffset, ref Data.m_nGuildName, out readlen, nTmpStrleg1);
            initOffset += readlen;
            ClientDataManager.CurrNewPlayerData.m_GuildAllFightStarRankInfo.m_SingleRank.Add(Data);
        }

        Debug.Log("XCMjlmGuildFightStarRankList message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        // The ranking data is stored even when the panel is not open; only the redraw is skipped.
        if (ProfessionalChallage.Active != null)
        {
            ProfessionalChallage.Active.RefreshRankingUI();
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmGuildFightStarRankList();
    }
}
