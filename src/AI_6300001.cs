/*
 * When the actor dies, every particle system on it is stopped with emission turned off, and a
 * one-off effect chosen by the actor's name is spawned at its position.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AI_6300001 : MonoBehaviour
{
    private Actor m_actor;

    public void SetActor(Actor actor)
    {
        this.m_actor = actor;
    }

    public void OnDie(Actor Attacker)
    {
        // GetComponentsInChildren also returns systems on the actor's own object, not only on its
        // children.
        ParticleSystem[] EffectBook = m_actor.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ParticleA in EffectBook)
        {
            ParticleA.enableEmission = false;
            ParticleA.Stop();
        }

        if (this.m_actor.name.Contains("B6300001"))//传送门爆炸特效
        {
            GlobalFunction.CreateEffectObjFromResource("Skill/chuansongmen_baodian", m_actor.transform.position, Quaternion.Euler(0, 0, 0), false);
        }
        else if (this.m_actor.name.Contains("TowerBase"))//防御塔爆炸特效
        {
            GlobalFunction.CreateEffectObjFromResource("Skill/fangyuta_baodian", m_actor.transform.position, Quaternion.Euler(0, 0, 0), false);
        }

        // This test is separate from the chain above, so a name matching it and one of those
        // substrings spawns two effects.
        if (this.m_actor.name.Contains("Boss_5000011"))
        {
            GlobalFunction.CreateEffectObjFromResource("Skill/Boss511/511_shou", m_actor.transform.position, Quaternion.Euler(0, 0, 0), false);
        }
    }
}
