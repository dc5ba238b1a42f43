/*
 * Loads the tower state sent by the server into the player's shared m_MjlmClimbTowerInfo and
 * refreshes the views. Recv reads the floor, monster ID, a byte-length-prefixed name, team level,
 * fight power and refresh time, then two fixed-size int arrays and a final clear value. Execute
 * redraws the trial-mine page for the stored floor and asks the book menu to recheck its hint.
 */
using UnityEngine;

public class XCMjlmClimbTowerInfo : UnityNetwork.MessageStruct
{
    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadInt(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nFloorNum, out addLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonsterID, out addLen);
        iRecv += addLen;

        // The name length is one byte (0 to 255) and is used only to size the string read.
        byte nameLen = 0;
        ReadByte(bytes, iRecv, ref nameLen, out addLen);
        iRecv += addLen;

        ReadString(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.Name, out addLen, nameLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nTeamLevel, out addLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nFightPower, out addLen);
        iRecv += addLen;

        ReadUint(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nRefreshTime, out addLen);
        iRecv += addLen;

        // Clearing first means each message replaces the previous IDs. The loop always reads
        // exactly MAX_MJLM_MONSTERTID_MAXNUM ints, zeros included, which fixes where the next
        // array starts.
        ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonsterTID.Clear();
        for (int i = 0; i < ClientDefine.MAX_MJLM_MONSTERTID_MAXNUM; i++)
        {
            int monsterTID = 0;
            ReadInt(bytes, iRecv, ref monsterTID, out addLen);
            iRecv += addLen;

            ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonsterTID.Add(monsterTID);
        }

        ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonConsumedHP.Clear();
        // The same fixed-count pattern applies: with a maximum of 3 this list always ends with 3
        // entries, and m_nClear is read right after them.
        for (int i = 0; i < ClientDefine.MAX_MJLM_MONCONSUMEDPH_MAXNUM; i++)
        {
            int monsterConsumedHP = 0;
            ReadInt(bytes, iRecv, ref monsterConsumedHP, out addLen);
            iRecv += addLen;

            ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonConsumedHP.Add(monsterConsumedHP);
        }

        ReadInt(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nClear, out addLen);
        iRecv += addLen;

        Debug.Log("XCMjlmClimbTowerInfo message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        //界面刷新
        if (Book_TrialMine.Instance != null)
        {
            Book_TrialMine.Active.ShowRightData(ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nFloorNum);
        }
        if (BookMenu.Active != null)
        {
            BookMenu.Active.CheckArenaNewHint();
        }
    }
    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmClimbTowerInfo();
    }
}
