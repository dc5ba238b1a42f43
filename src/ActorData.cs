/*
 * Per-actor combat state: layer, tag, attack range, health, mana, skill and target and owner
 * actors, with the numbers and tag held in anti-cheat Obscured types.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActorData  
{

    public ObscuredInt m_layer;
    public ObscuredString m_tag;

    public ObscuredFloat m_minAttack;
    public ObscuredFloat m_maxAttack;

    public ObscuredFloat m_curHp;
    public ObscuredFloat m_maxHp;

    public ObscuredFloat m_curMp;
    public ObscuredFloat m_maxMp;

    public ObscuredInt m_skillId;
    public Actor m_curTarget;
    public Actor m_ownerActor;

}
