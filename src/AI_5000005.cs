/*
 * Forces the actor's main skill on its current target once, the first time its health drops below
 * 60 percent while that target has an Actor.
 */
using UnityEngine;

public class AI_5000005 : MonoBehaviour
{
    private Actor m_actor;
    private bool isChanged;

    public void SetActor(Actor actor)
    {
        this.m_actor = actor;
    }

    public void OnHpPercentUpdate(float percent)
    {
        if (percent < 0.6f && !isChanged)
        {
            if (m_actor.m_singleAIManager.Target != null)
            {
                Actor target = m_actor.m_singleAIManager.Target.GetComponent<Actor>();

                if (target != null)
                {
                    // Set only after a target is found, so a missing target leaves the trigger
                    // armed for later updates.
                    isChanged = true;
                    m_actor.ForceUseSkill(m_actor.MainSkillData.m_ID, target);
                }
            }
        }
    }


}
