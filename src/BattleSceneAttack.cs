/*
 * Battle scene variant adding nothing beyond BattleScene's own behaviour.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJson;

public class BattleSceneAttack : BattleScene
{
    public BattleSceneAttack():base()
    {
    }
}
