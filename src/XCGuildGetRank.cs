/*
 * Decodes a guild ranking reply: a short Result, an int count, then that many entries, each built
 * into a new SMjlmGuildChartsInfoData and appended to the current player's guild chart list.
 * Execute runs Recv first, then asks Ranking to refresh its guild view only when Result is 0 and a
 * Ranking instance exists. The list is rewritten whatever Result holds.
 */
using UnityEngine;
using UnityNetwork;


public class XCGuildGetRank : MessageStruct
{
    public short Result;

    public XCGuildGetRank()
	{
	}

	public override void  Recv(byte[] bytes, uint offset)
	{
	    uint outsize = offset;
			
		uint readsize = 0;

        ReadShort(bytes, outsize, ref Result, out readsize);
        outsize += readsize;

        // The count is written directly into shared player data and then bounds the loop; zero
        // leaves the list empty and a negative count runs no iterations.
        ReadInt(bytes, outsize, ref ClientDataManager.CurrNewPlayerData.m_GuildChartsListData.m_nCount, out readsize);
		outsize += readsize;

        // Clearing first makes each reply replace the previous ranking rather than append to it.
        ClientDataManager.CurrNewPlayerData.m_GuildChartsListData.m_sMjlmGuildChartsInfo.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_GuildChartsListData.m_nCount; ++i)
        {
            ClientDefine.SMjlmGuildChartsInfoData TempData = new ClientDefine.SMjlmGuildChartsInfoData();
            ReadInt(bytes, outsize, ref TempData.m_nRanking, out readsize);
            outsize += readsize;

            ReadUlong(bytes, outsize, ref TempData.m_nGuildID, out readsize);
            outsize += readsize;

            ReadShort(bytes, outsize, ref TempData.m_nGuildLevel, out readsize);
            outsize += readsize;

            ReadUlong(bytes, outsize, ref TempData.m_nGuildChiefID, out readsize);
            outsize += readsize;

            ReadShort(bytes, outsize, ref TempData.m_nPicID, out readsize);
            outsize += readsize;

            ReadShort(bytes, outsize, ref TempData.m_nShadeID, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nGuildPower, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nHeaderTabID, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nCurMember, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nMaxMember, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nAdvanceLevel, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_myRanking, out readsize);
            outsize += readsize;

            // Names are prefixed by one length byte that is passed to ReadString, so a guild or
            // chief name spans at most 255 bytes; the two names must be read in this order.
            byte Size = 0;
            ReadByte(bytes, outsize, ref Size, out readsize);
            outsize += readsize;
            ReadString(bytes, outsize, ref TempData.m_GuildName, out readsize, Size);
            outsize += readsize;

            byte chiefSize = 0;
            ReadByte(bytes, outsize, ref chiefSize, out readsize);
            outsize += readsize;
            ReadString(bytes, outsize, ref TempData.m_PlayerName, out readsize, chiefSize);
            outsize += readsize;

            ClientDataManager.CurrNewPlayerData.m_GuildChartsListData.m_sMjlmGuildChartsInfo.Add(TempData);
		}

        Debug.Log("XCGuildGetRank message");
	}

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
		
		if (Result == 0 && Ranking.Instance != null)
			Ranking.Instance.GuildRefresh();

    }

    public static MessageStruct Clone()
	{
		
		return new XCGuildGetRank();
	}

}
