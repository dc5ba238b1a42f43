using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle side of GlobalFunction: attack data, target layers and skill behaviours.
/// </summary>
public partial class GlobalFunction
{
    /// <summary>
    /// SkillBehavior.m_TargetLayout: the side a behaviour acts on, seen from its owner.
    /// </summary>
    private const int TARGET_LAYOUT_ENEMY = 0;
    private const int TARGET_LAYOUT_FRIEND = 1;
    private const int TARGET_LAYOUT_ALL = 2;

    /// <summary>
    /// Units that skill behaviours summoned in the current battle.
    /// </summary>
    private static readonly List<Actor> s_createdSkeletons = new List<Actor>();

    public static void ResetCreatedSkeleton()
    {
        s_createdSkeletons.Clear();
    }

    /// <summary>
    /// Snapshot of the owner's side, attack and health that a skill behaviour or missile carries.
    /// </summary>
    public static ActorData CreateActorData(Actor owner, Actor target, int skillId)
    {
        ActorData data = new ActorData();
        data.m_layer = owner.gameObject.layer;
        data.m_tag = owner.gameObject.tag;
        if (owner.m_roleData != null && owner.m_roleData.m_attrList.Count > (int)Actor.ActorAttribute.PHY_ATTACK)
        {
            float attack = owner.GetAttribute((int)Actor.ActorAttribute.PHY_ATTACK);
            data.m_minAttack = attack;
            data.m_maxAttack = attack;
        }
        data.m_curHp = owner.HP;
        data.m_maxHp = owner.MAX_HP;
        data.m_curMp = 0f;
        data.m_maxMp = 0f;
        data.m_skillId = skillId;
        data.m_curTarget = target;
        data.m_ownerActor = owner;
        return data;
    }

    /// <summary>
    /// Sets checkLayer to the mask of the layers a behaviour with this target layout hits, for an
    /// owner on ownerLayer; isFriend tells whether that includes the owner's own side.
    /// </summary>
    public static void FindCheckLayer(int ownerLayer, ref bool isFriend, ref int checkLayer, int targetLayout)
    {
        int ownSide = ownerLayer == Global.LAYER_ENEMY ? Global.LAYER_ENEMY : Global.LAYER_MYSELF;
        int otherSide = ownSide == Global.LAYER_ENEMY ? Global.LAYER_MYSELF : Global.LAYER_ENEMY;
        isFriend = targetLayout == TARGET_LAYOUT_FRIEND || targetLayout == TARGET_LAYOUT_ALL;
        checkLayer = 0;
        if (targetLayout != TARGET_LAYOUT_FRIEND)
        {
            checkLayer |= 1 << otherSide;
        }
        if (isFriend)
        {
            checkLayer |= 1 << ownSide;
        }
    }

    public static bool CheckLayer(int checkLayer, int layer)
    {
        return (checkLayer & (1 << layer)) != 0;
    }

    /// <summary>
    /// Runs a skill behaviour from sender: its source effect, then its target effect on each unit it
    /// takes. Without a shape it takes the target it was given; with one, every living unit of the
    /// target layers within the shape's radius (Param1) of the shape's centre, nearest first, at most
    /// m_TargetLimited of them when that is above 0.
    /// </summary>
    public static void DoSkillBehavior(Actor owner, GameObject sender, ActorData data, int behaviorId, GameObject target)
    {
        SkillBehaviorData behavior = DataTables.GetSkillBehaviorData(behaviorId);
        if (behavior == null || sender == null)
        {
            return;
        }
        float scale = sender.transform.localScale.x;
        if (behavior.m_SourceAniEffectId != 0)
        {
            ProductAnimEffectToObj(sender, behavior.m_SourceAniEffectId, scale);
        }

        bool isFriend = false;
        int checkLayer = 0;
        FindCheckLayer(data.m_layer, ref isFriend, ref checkLayer, behavior.m_TargetLayout);

        List<Actor> targets = new List<Actor>();
        SkillShapeData shape = DataTables.GetSkillShapeData(behavior.m_ShapeId);
        if (shape == null)
        {
            Actor targetActor = target != null ? target.GetComponent<Actor>() : null;
            if (targetActor != null && !targetActor.IsDead() && CheckLayer(checkLayer, targetActor.gameObject.layer))
            {
                targets.Add(targetActor);
            }
        }
        else
        {
            Vector3 centre = sender.transform.position + sender.transform.rotation * new Vector3(shape.m_OffsetX, shape.m_OffsetY, shape.m_OffsetZ);
            AnimationEffectData shapeEffect = DataTables.GetAnimationEffectData(behavior.m_ShapeAniEffectId);
            if (shapeEffect != null)
            {
                ChangeParticleScale(CreateEffectObjFromResource(shapeEffect.m_EffectPath, centre, sender.transform.rotation), scale);
            }
            foreach (Actor actor in battleActors())
            {
                if (actor != null && !actor.IsDead() && CheckLayer(checkLayer, actor.gameObject.layer)
                    && Vector3.Distance(centre, actor.transform.position) <= shape.m_Param1)
                {
                    targets.Add(actor);
                }
            }
            targets.Sort((a, b) => Vector3.Distance(centre, a.transform.position).CompareTo(Vector3.Distance(centre, b.transform.position)));
            if (behavior.m_TargetLimited > 0 && targets.Count > behavior.m_TargetLimited)
            {
                targets.RemoveRange(behavior.m_TargetLimited, targets.Count - behavior.m_TargetLimited);
            }
        }

        if (behavior.m_TargetAniEffectId != 0)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                ProductAnimEffectToObj(targets[i].gameObject, behavior.m_TargetAniEffectId, targets[i].transform.localScale.x);
            }
        }
    }

    private static IEnumerable<Actor> battleActors()
    {
        if (BattleScene.Active != null)
        {
            foreach (Actor actor in BattleScene.Active.m_myselfActorList)
            {
                yield return actor;
            }
            foreach (Actor actor in BattleScene.Active.m_enemyActorList)
            {
                yield return actor;
            }
        }
    }
}
