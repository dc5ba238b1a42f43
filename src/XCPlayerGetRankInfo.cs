/*
 * Decodes the power ranking list into shared player data: a short Result and an int count, then
 * for each player ranking, guid, team level, fight power, VIP level, a byte-prefixed name and a
 * nested list of roles. The list is cleared and refilled on every reply, and Execute calls
 * Ranking.playerRefresh only when Result is 0 and Ranking has an instance.
 */
using UnityEngine;
using UnityNetwork;



public class XCPlayerGetRankInfo : MessageStruct
{
    public short Result;

    public XCPlayerGetRankInfo()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint outsize = offset;

        uint readsize = 0;

        ReadShort(bytes, outsize, ref Result, out readsize);
        outsize += readsize;

        // The count lands directly in m_nCount and bounds the loop, so zero leaves the player list
        // empty.
        ReadInt(bytes, outsize, ref ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_nCount, out readsize);
        outsize += readsize;
        
        ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_MjlmPowerChartsPlayer.Clear();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_nCount; ++i)
        {
            ClientDefine.SMjlmPowerChartsPlayerData TempData = new ClientDefine.SMjlmPowerChartsPlayerData();
            ReadInt(bytes, outsize, ref TempData.m_nRanking, out readsize);
            outsize += readsize;

            ReadUlong(bytes, outsize, ref TempData.m_nGuid, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nTeamLevel, out readsize);
            outsize += readsize;

            ReadInt(bytes, outsize, ref TempData.m_nFightPower, out readsize);
            outsize += readsize;
			
            ReadInt(bytes, outsize, ref TempData.m_VipLvl, out readsize);
            outsize += readsize;
			
            // The name length is one byte handed to ReadString, which caps a name at 255 bytes.
            byte Size = 0;
            ReadByte(bytes, outsize, ref Size, out readsize);
            outsize += readsize;
            ReadString(bytes, outsize, ref TempData.m_Name, out readsize, Size);
            outsize += readsize;

            // Each entry carries its own role count followed by that many fixed records of an int
            // table id and two shorts; a count that does not match the data misaligns every field
            // read after it.
            ReadInt(bytes, outsize, ref TempData.m_nRoleNum, out readsize);
            outsize += readsize;
            TempData.m_nRankPlayerData.Clear();
            for (int j = 0; j < TempData.m_nRoleNum; ++j)
            {
                ClientDefine.RankRoleData TempRoleData = new ClientDefine.RankRoleData();
                ReadInt(bytes, outsize, ref TempRoleData.m_nTableID, out readsize);
                outsize += readsize;

                ReadShort(bytes, outsize, ref TempRoleData.m_nLevel, out readsize);
                outsize += readsize;

                ReadShort(bytes, outsize, ref TempRoleData.m_nAdvanceLevel, out readsize);
                outsize += readsize;

                TempData.m_nRankPlayerData.Add(TempRoleData);
            }

            ClientDataManager.CurrNewPlayerData.m_PowerChartsListData.m_MjlmPowerChartsPlayer.Add(TempData);
        }

        Debug.Log("XCPlayerGetRankInfo message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);


        if (Result == 0 && Ranking.Instance != null)
            Ranking.Instance.playerRefresh();

    }

    public static MessageStruct Clone()
    {

        return new XCPlayerGetRankInfo();
    }
}
