/*
 * Drives a boss actor's one-time phase change from callbacks fed by the actor. Once health falls
 * below 60% it sets a one-way flag, makes the actor untargetable and immune, forces its main
 * skill, calls CreatDragonBaby on the scene component and makes the player's team pick new
 * targets. The flag then changes which skill ID the single-actor AI casts, and mesh-change
 * callbacks either scale the new mesh or start the scene's camera paths. SetActor must run first,
 * because three of the callbacks read m_actor without a null check.
 */
using UnityEngine;

public class AI_5000003 : MonoBehaviour
{
    Actor m_actor;
    /// <summary>
    /// One-way latch: it is set only in OnHpPercentUpdate and never cleared here, so the phase
    /// change happens at most once per component.
    /// </summary>
    bool isChanged = false;

    public void SetActor(Actor actor)
    {
        m_actor = actor;
    }

    public void OnGetSkillCastData(int id)
    {
        // Before the change the AI casts fixed ID 9900001; after it, the AI casts the ID equal to
        // HERO_ID. The id argument is not read.
        if (!isChanged)
        {
            m_actor.m_singleAIManager.SkillCastID = 9900001;
        }
        else
        {
            m_actor.m_singleAIManager.SkillCastID = m_actor.HERO_ID;
        }
    }

    public void OnChangeMesh(ChangeMeshEventPara Para)
    {
        if (m_actor == null) return;

        if (m_actor.HERO_ID == 5000003 && (int)Para.roleData.m_tableID != 5900003)
        {
            // For example, a scale of (1,1,1) gives the new mesh (1.5,1.5,1.5).
            Para.Obj.transform.localScale = m_actor.transform.localScale * 1.5f;
        }

        if (m_actor.HERO_ID == 5000003 && (int)Para.roleData.m_tableID == 5900003)
        {
            // GetComponent returns null when the scene has no such component, so the camera setup
            // is skipped.
            var BSS = BattleScene.Active.gameObject.GetComponent<DargonBossScene_1>();
            if (BSS != null)
            {
                BSS.Path1.GetComponent<CameraPathBezierAnimator>().enabled = true;
                BSS.Path2.GetComponent<CameraPathBezierAnimator>().enabled = true;
                BSS.Path1.transform.position = m_actor.gameObject.transform.position;
                BSS.Path2.transform.position = m_actor.gameObject.transform.position;
            }
        }
    }


    public void OnChangeMeshOver(ChangeMeshOverEventPara Para)
    {
        m_actor.BossEffectImmune = false;
    }

    public void OnHpPercentUpdate(float percent)
    {
        if (percent < 0.6f && !isChanged && !m_actor.m_meshRenderManager.IsFrezz() && m_actor.m_baseHeroID < 0 && m_actor.m_finishTransfrom)
        {
            isChanged = true;
            // The actor becomes untargetable before the team is reset at the end, so the new
            // targets are picked without it.
            m_actor.canBeTarget = false;
            m_actor.BossEffectImmune = true;
            m_actor.ForceUseSkill((int)m_actor.MainSkillData.m_ID, m_actor);
            BattleScene.Active.gameObject.GetComponent<DargonBossScene_1>().CreatDragonBaby(m_actor.MainSkillLevel);
            BattleScene.Active.m_myselfTeamAI.ResetWhenNewBattle();
        }
    }

    public void OnSkillOver(int ID)
    {
        if (ID == 50370 && BattleScene.Active.gameObject.GetComponent<DargonBossScene_1>().NowPath != null)
        {
            BattleScene.Active.gameObject.GetComponent<DargonBossScene_1>().NowPath.Play();
        }
    }
}
