/*
 * Records the outcome of a tower fight in the player's shared data. Recv reads the result, win
 * flag and floor straight into S_MjlmClimbTowerFightResult rather than into this object's fields.
 * Execute notifies Book_Mine only when that result is 0 and the active battle scene is a
 * BattleSceneMine.
 */
using UnityEngine;

public class XCMjlmClimbTowerFightResult : UnityNetwork.MessageStruct
{
    public short Result;
    public short IsWin;
    public short FloorNum;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadShort(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.S_MjlmClimbTowerFightResult.m_Result, out addLen);
        iRecv += addLen;

        ReadShort(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.S_MjlmClimbTowerFightResult.m_IsWin, out addLen);
        iRecv += addLen;

        ReadShort(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.S_MjlmClimbTowerFightResult.m_FloorNum, out addLen);
        iRecv += addLen;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        // A fought floor's reply shows the battle's result, as the mine's does; a sweep's comes outside a battle.
        if (ClientDataManager.CurrNewPlayerData.S_MjlmClimbTowerFightResult.m_Result == 0 && (BattleScene.Active as BattleSceneMine) != null)
        {
            // By this point Recv has already written the outcome to the shared data.
            Book_Mine.pveResultReceived();
        }
    }
    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmClimbTowerFightResult();
    }
}
