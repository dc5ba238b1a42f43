/*
 * Each death adds one to DieCount on the active scene's DargonBossScene_1, and does nothing if the
 * scene has no such component.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// boss小怪死亡后触发相应事件
/// </summary>
public class AI_7000003 : MonoBehaviour
{
    private Actor m_actor;

    public void SetActor(Actor actor)
    {
        this.m_actor = actor;
    }

    public void OnDie(Actor Attacker)
    {   
        DargonBossScene_1 DargonBossS1 = BattleScene.Active.gameObject.GetComponent<DargonBossScene_1>();

        if (DargonBossS1 != null)
            DargonBossS1.DieCount++;

        return;
    }
}
