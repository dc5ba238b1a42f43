/*
 * Arena scene variant that inherits all arena behaviour unchanged.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJson;
using DG.Tweening;

public class BattleSceneArenaNew : BattleSceneArena
{
    public BattleSceneArenaNew():base()
    {
            
    }
}
