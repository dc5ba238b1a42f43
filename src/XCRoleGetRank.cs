/*
 * Decodes the role ranking list: a short Result and an int count, then per entry ten ints and one
 * ulong player id, plus a byte-prefixed player name. Each entry becomes a new
 * SMjlmRoleChartsInfoData appended to the current player's role chart list after it is cleared.
 * Execute calls Ranking.RoleRefresh only when Result is 0 and Ranking.Instance is not null.
 */
using UnityEngine;
using UnityNetwork;


public class XCRoleGetRank : MessageStruct
{
    public short Result;

    public XCRoleGetRank()
	{
	}

	public override void  Recv(byte[] bytes, uint offset)
	{
	    uint outsize = offset;
			
		uint readsize = 0;

        ReadShort(bytes, outsize, ref Result, out readsize);
        outsize += readsize;

        // m_nCount is shared player data set before the loop; a zero or negative count leaves the
        // list empty after Clear.
        ReadInt(bytes, outsize, ref ClientDataManager.CurrNewPlayerData.m_RoleChartsListData.m_nCount, out readsize);
		outsize += readsize;

        ClientDataManager.CurrNewPlayerData.m_RoleChartsListData.m_sMjlmRoleChartsInfo.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_RoleChartsListData.m_nCount; ++i)
        {
            ClientDefine.SMjlmRoleChartsInfoData TempData = new ClientDefine.SMjlmRoleChartsInfoData();
            ReadInt(bytes, outsize, ref TempData.m_nRanking, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nHeaderTabID, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nHeaderAdvanceLevel, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nTeamLevel, out readsize);
            outsize += readsize;

            // The ulong player id sits fifth, between team level and power, so the read order here
            // has to match the sender field for field.
            ReadUlong(bytes, outsize, ref TempData.m_nPlayerID, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nPower, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_VipLvl, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nTabid, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nLevel, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nAdvanceLevel, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_myRanking, out readsize);
            outsize += readsize;
			
            // The name's byte length comes from a single byte, so a player name spans at most 255
            // bytes.
            byte Size = 0;
            ReadByte(bytes, outsize, ref Size, out readsize);
            outsize += readsize;
            ReadString(bytes, outsize, ref TempData.m_PlayerName, out readsize, Size);
            outsize += readsize;

            ClientDataManager.CurrNewPlayerData.m_RoleChartsListData.m_sMjlmRoleChartsInfo.Add(TempData);
		}

        Debug.Log("XCRoleGetRank message");
	}

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == 0 && Ranking.Instance != null)
			Ranking.Instance.RoleRefresh();

    }
	
    public static MessageStruct Clone()
	{
		
		return new XCRoleGetRank();
	}
		
}
