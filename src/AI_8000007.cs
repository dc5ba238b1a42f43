/*
 * Drives a goblin in the Goblin battle scene: when it goes idle on a started route it is sent to
 * its end point and a random timer is armed, whose expiry while moving makes it cast its main
 * skill on itself. On death its gold is added to the scene total and shown.
 */
using UnityEngine;

public class AI_8000007 : MonoBehaviour
{
    private Actor m_actor;
    private float IdleTimer = 0f;
    private float IdleCycleBase = 3;

    public void SetActor(Actor actor)
    {
        this.m_actor = actor;
    }

    void Update()
    {
        // IdleTimer is tested first, so m_actor is not read until the timer is armed; the
        // countdown pauses whenever the actor is not in MOVE.
        if (IdleTimer > 0 && m_actor.ActorState == Actor.Actor_State.MOVE)
        {
            IdleTimer -= Time.deltaTime;
            if (IdleTimer <= 0)
            {
                // Zeroing the timer makes the skill fire once per arming.
                IdleTimer = 0;
                m_actor.ForceUseSkill(m_actor.MainSkillData.m_ID, m_actor);
            }
        }
    }

    public void OnDie(Actor Attacker)
    {
        if (BattleScene.Active != null && BattleScene.Active is BattleSceneGoblin)
        {
            BattleSceneGoblin BaseBattleScene = BattleScene.Active as BattleSceneGoblin;
            var list = BaseBattleScene.GoblinInfoList;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Goblin != null && m_actor == list[i].Goblin)
                {
                    BaseBattleScene.GoldPoint += list[i].GoldPoint;//掉落的金币存入
                    list[i].ThrowGold.GetComponent<ThrowGold>().splash(list[i].GoldPoint, m_actor.gameObject.transform.position);//金币数量显示
                    break;
                }
            }
        }
    }

    public void OnChangeMovementState(MovementManager.Movement MoveState)
    {
        if (MoveState == MovementManager.Movement.Idle)
        {
            BattleSceneGoblin BaseBattleScene = BattleScene.Active as BattleSceneGoblin;
            var list = BaseBattleScene.GoblinInfoList;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Goblin != null && m_actor == list[i].Goblin && list[i].BegineMove == true)
                {
                    list[i].Goblin.MoveToPointWithoutChangeState(list[i].EndPos);
                    // Integer Random.Range excludes 30, so Amplitude runs from 15 down to -14 and
                    // the timer from 4.5 to 1.6 seconds; a roll of 0 gives 3 + 1.5 = 4.5.
                    int Amplitude = 15 - Random.Range(0, 30);
                    IdleTimer = IdleCycleBase + 0.1f * Amplitude;
                    break;
                }
            }
        }
    }
}
