/*
 * Picks attack targets for a team and passes each member its order through that member's
 * single-actor AI. ExecutiveCommand chooses at most one target per member by a fixed priority and
 * sends it as a list, which is empty when nothing is found. The reset methods run it again either
 * for every member plus the protected member, or only for members whose target is gone or has just
 * died. Start gives an attack order to whatever members are registered by then.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TeamAIManager : MonoBehaviour
{
    public GameObject m_protectMember;
    public GameObject m_baseTarget;
    public List<GameObject> m_controlMemberList = new List<GameObject>();
    public List<GameObject> m_dpsMemberList = new List<GameObject>();
    public List<GameObject> m_healMemberList = new List<GameObject>();
    public List<GameObject> m_memberList = new List<GameObject>();
    public List<GameObject> m_targetList = new List<GameObject>();

    public void InitMemberList(List<GameObject> memberList)
    {
        for(int i = 0; i < memberList.Count; i++)
        {
            GameObject actorObj = memberList[i];

            Actor actor = actorObj.GetComponent<Actor>();
            // Each member gets a back-reference to this manager. The caller's list is stored
            // rather than copied, so later edits to it change the team.
            actor.m_teamAIManager = this;
        }
        m_memberList = memberList;
    }

    private void ExecutiveKillDefault()
    {
        List<GameObject> memberList = new List<GameObject>();
        memberList.AddRange(m_memberList);
        // The protected member is appended to a copy, so m_memberList stays unchanged; a null
        // protected member is skipped by the loop check.
        memberList.Add(m_protectMember);
        for (int i = 0; i < memberList.Count; i++)
        {
            GameObject memberObj = memberList[i];
            if (memberObj != null)
            {
                Actor memberActor = memberObj.GetComponent<Actor>();
                ExecutiveCommand(memberActor, TeamCommand.Attack);
            }
        }
    }

    public void ExecutiveCommand(Actor selfActor, TeamCommand command)
    {
        if (selfActor == null || selfActor.IsDead())
            return;

        List<GameObject> enemyObjList = new List<GameObject>();
        // enemyObjList is used only by the nearest-enemy search below.
        BattleScene.Active.GetOpposeObj(this, Actor.RoleType.ALL, ref enemyObjList);
        GameObject baseObj = m_baseTarget;
        Actor selectEnemy = BattleScene.Active.GetSelectEnemy();

        List<GameObject> actionTarget = new List<GameObject>();

        Actor curActiveAttacker = selfActor.m_singleAIManager.GetCurrTarget();
        // Priority order: the current target for a manual-skill order; then the living base for
        // SIEGE members; then the player's selected enemy if it is on another tag, alive and
        // targetable; and last the nearest live, targetable enemy.
        if(command == TeamCommand.UseManualSkill && curActiveAttacker != null)
        {
            actionTarget.Add(curActiveAttacker.gameObject);
        }
        else if (selfActor.m_roleType == Actor.RoleType.SIEGE && m_baseTarget != null && !m_baseTarget.GetComponent<Actor>().IsDead())
        {
            actionTarget.Add(m_baseTarget);
        }
        else if (selectEnemy != null && !selfActor.CompareTag(selectEnemy.m_tag) &&
                    !selectEnemy.IsDead() && selectEnemy.canBeTarget)
        {
            actionTarget.Add(selectEnemy.gameObject);
        }
        else
        {
            GameObject nearestEnemyObj = null;
            float nearestDis = 0;
            for (int i = 0; i < enemyObjList.Count; i++)
            {
                GameObject enemyObj = enemyObjList[i];
                Actor enemyActor = enemyObj != null ? enemyObj.GetComponent<Actor>() : null;
                // enemyActor is read only when enemyObj is not null, so a destroyed entry is
                // skipped by the check below.
                if (enemyObj == null || enemyActor.IsDead() || !enemyActor.canBeTarget)
                {
                    continue;
                }
                float selfToEnemyDis = Vector3.Distance((selfActor).transform.position, enemyObj.transform.position);
                // The first valid enemy sets nearestDis, so its starting 0 is never compared. Ties
                // keep the earlier enemy: distances 5, 3, 3 pick the second.
                if (nearestEnemyObj == null || selfToEnemyDis < nearestDis)
                {
                    nearestDis = selfToEnemyDis;
                    nearestEnemyObj = enemyObj;
                }
            }

            if (nearestEnemyObj != null)
            {
                actionTarget.Add(nearestEnemyObj);
            }
        }

        // When nothing was found, the living base is used as a fallback. If the base is missing or
        // dead, an empty list is still sent.
        if (actionTarget.Count <= 0 && m_baseTarget != null && !m_baseTarget.GetComponent<Actor>().IsDead())
        {
            actionTarget.Add(m_baseTarget);
        }


        SendRoleRequest(selfActor, command, actionTarget);
    }

    private void SendRoleRequest(Actor actor, TeamCommand tCommand, object param)
    {
        actor.m_singleAIManager.ReceiveTeamRequest(tCommand, param);
    }

    void Start()
    {
        ExecutiveKillDefault();
    }

    // Update is called once per frame
    void Update ()
    {

    }

    public void ResetTeamSkillCastList()
    {
        for (int i = 0; i < m_memberList.Count; i++)
        {
            Actor memberActor = m_memberList[i].GetComponent<Actor>();
            // Dead members are skipped, so only live members have their cast lists reset.
            if (!memberActor.IsDead())
            {
                memberActor.m_singleAIManager.ResetSkillCastList();
            }
        }
        // The protected actor here comes from the battle scene, not from m_protectMember.
        if (BattleScene.Active != null && BattleScene.Active.m_ProtectActor != null && !BattleScene.Active.m_ProtectActor.IsDead())
        {
            BattleScene.Active.m_ProtectActor.m_singleAIManager.ResetSkillCastList();
        }
    }

    public void ResetAllMemberTarget()
    {
        ExecutiveKillDefault();
    }

    public void ResetWhenActorDie(Actor deadActor)
    {
        for (int i = 0; i < m_memberList.Count; i++)
        {
            GameObject memberObj = m_memberList[i];
            Actor memberActor = memberObj.GetComponent<Actor>();
            Actor curActiveAttacker = memberActor.m_singleAIManager.GetCurrTarget();
            // Only members with no target, or whose target is the actor that just died, get a new
            // order; the others keep their current target.
            if (curActiveAttacker == null || curActiveAttacker == deadActor)
            {
                ExecutiveCommand(memberActor, TeamCommand.Attack);
            }
        }

        if (m_protectMember != null)
        {
            Actor memberProtectActor = m_protectMember.GetComponent<Actor>();
            Actor curActiveAttacker = memberProtectActor.m_singleAIManager.GetCurrTarget();
            if (curActiveAttacker == null || curActiveAttacker == deadActor)
            {
                ExecutiveCommand(memberProtectActor, TeamCommand.Attack);
            }
        }
    }

    public void ResetWhenNewBattle()
    {
        ExecutiveKillDefault();
    }

    public void ResetWhenSelectEnemy()
    {
        // Gives everyone a new order, so the player's fresh selection is picked up through the
        // selected-enemy rule.
        List<GameObject> memberList = new List<GameObject>();
        memberList.AddRange(m_memberList);
        memberList.Add(m_protectMember);
        for (int i = 0; i < memberList.Count; i++)
        {
            GameObject memberObj = memberList[i];
            if (memberObj != null)
            {
                Actor memberActor = memberObj.GetComponent<Actor>();
                ExecutiveCommand(memberActor, TeamCommand.Attack);
            }
        }
    }
}
