/*
 * Handles the server's answer to a tower-floor fight request. Recv reads a result, a floor number
 * and a monster ID and shows a text key for codes 2 to 6; Execute then acts on the result. A
 * non-zero result resets the player's fight type to None and stops. Success builds the enemy list
 * from the monster ID and the floor's wave level, starts the PVE battle and moves the book menu to
 * the mine page.
 */
using UnityEngine;

public class XCMjlmClimbTowerFight : UnityNetwork.MessageStruct
{
    public short Result;

    // Result == 0
    public short FloorNum;
    public int MonsterID;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadShort(bytes, iRecv, ref Result, out addLen);
        iRecv += addLen;

        // The floor and monster are read every time, failures included.
        ReadShort(bytes, iRecv, ref FloorNum, out addLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref MonsterID, out addLen);
        iRecv += addLen;

        // Results 0 and 1 show nothing here; only Execute reacts, starting the battle on 0 or
        // clearing the fight type on 1.
        if (Result == 0)
        {
        }
        else if (Result == 1)
        {
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("278614");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("278615");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("278616");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("278617");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("278618");
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result != 0)
        {
            ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.None;
            return;
        }

	TowerData towerData = DataTables.GetTowerdata(FloorNum);
        // The enemy list is set before gotoPVEBattle and the menu state change run.
        Book_Mine.mineEnemies = Global.getBattleRoleListByDungeonsId(MonsterID, 0, towerData.m_WaveLevel);
        
	Book_TrialMine.Instance.gotoPVEBattle();        
	BookMenu.Active.SetNextState(BookMenu.BookMenuState.MinePage);
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmClimbTowerFight();
    }
}
