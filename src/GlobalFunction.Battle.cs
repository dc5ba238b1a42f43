using UnityEngine;
using System.Collections;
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
        if (owner.m_roleData != null && owner.m_roleData.m_attrList.Count > (int)Actor.ActorAttribute.MAGIC_ATTACK)
        {
            // A unit attacks with its kind of damage: magic for a magic weapon, else physical.
            float attack = owner.GetAttribute(IsMagic(owner) ? (int)Actor.ActorAttribute.MAGIC_ATTACK : (int)Actor.ActorAttribute.PHY_ATTACK);
            data.m_minAttack = attack;
            data.m_maxAttack = attack;
        }
        data.m_curHp = owner.HP;
        data.m_maxHp = owner.MAX_HP;
        // No unit has mana here: nothing sets or reads a unit's mana.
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
    /// SkillBehaviorPara.m_FunctionId: what a behaviour does to each unit it takes. 44 (freeze) and
    /// 100004 (summon, its six parameters as Actor.SetCreatParam reads them) are the code's own; the
    /// other numbers are guessed, no code names them:
    ///   1 damage: Param1 percent of the attacker's attack (of the attacker's kind), Param3 the seconds
    ///     the hit staggers the target (0: none);
    ///   2 cure: Param1 percent of the attacker's attack;
    ///   3 adds buff Param1; 4 stuns for Param1 seconds; 5 knocks back for Param1 seconds;
    ///   10 missiles: Param1 Missile row, Param2 Bullet.Type, Param3 flight seconds, Param4 speed,
    ///     Param5 the behaviour of a hit, Param6 the behaviour of the explosion, one for each target.
    /// </summary>
    public const int FUNCTION_DAMAGE = 1;
    public const int FUNCTION_CURE = 2;
    public const int FUNCTION_ADD_BUFF = 3;
    public const int FUNCTION_STUN = 4;
    public const int FUNCTION_BE_ATTACK = 5;
    public const int FUNCTION_MISSILE = 10;
    public const int FUNCTION_FREEZE = 44;
    public const int FUNCTION_SUMMON = 100004;

    /// <summary>
    /// SkillBehavior.m_TargetSelectLogicType (guessed): which units a shape's limit keeps.
    /// </summary>
    private const int SELECT_NEAREST = 0;
    private const int SELECT_LOWEST_HP = 1;
    private const int SELECT_RANDOM = 2;

    /// <summary>
    /// SkillShape.m_shapType (guessed): 1 a circle of radius Param1, 2 a sector of radius Param1 and
    /// Param2 degrees ahead of the sender, 3 a box Param1 long ahead of the sender and Param2 wide.
    /// </summary>
    private const int SHAPE_CIRCLE = 1;
    private const int SHAPE_SECTOR = 2;
    private const int SHAPE_BOX = 3;

    /// <summary>
    /// Runs a skill behaviour from sender: its source effect, then its function on each unit it
    /// takes. Without a shape it takes the target it was given; with one, every living unit of the
    /// target layers inside the shape, chosen by the select type, at most m_TargetLimited of them
    /// when that is above 0. ForBoss 1 takes bosses only, 2 all but bosses; RaceSet above 0 takes
    /// only units of that race.
    /// </summary>
    public static void DoSkillBehavior(Actor owner, GameObject sender, ActorData data, int behaviorId, GameObject target)
    {
        SkillBehaviorData behavior = DataTables.GetSkillBehaviorData(behaviorId);
        if (behavior == null || sender == null || data == null)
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
            Actor targetActor = ActorOf(target);
            if (targetActor != null && !targetActor.IsDead() && CheckLayer(checkLayer, targetActor.gameObject.layer) && IsTaken(behavior, targetActor))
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
                if (actor != null && !actor.IsDead() && CheckLayer(checkLayer, actor.gameObject.layer) && IsTaken(behavior, actor)
                    && InShape(shape, centre, sender.transform.forward, actor.transform.position))
                {
                    targets.Add(actor);
                }
            }
            if (behavior.m_TargetSelectLogicType == SELECT_LOWEST_HP)
            {
                targets.Sort((a, b) => a.GetHpPercent().CompareTo(b.GetHpPercent()));
            }
            else if (behavior.m_TargetSelectLogicType == SELECT_RANDOM)
            {
                for (int i = targets.Count - 1; i > 0; i--)
                {
                    int j = Random.Range(0, i + 1);
                    Actor swap = targets[i];
                    targets[i] = targets[j];
                    targets[j] = swap;
                }
            }
            else
            {
                targets.Sort((a, b) => Vector3.Distance(centre, a.transform.position).CompareTo(Vector3.Distance(centre, b.transform.position)));
            }
            if (behavior.m_TargetLimited > 0 && targets.Count > behavior.m_TargetLimited)
            {
                targets.RemoveRange(behavior.m_TargetLimited, targets.Count - behavior.m_TargetLimited);
            }
        }

        SkillBehaviorParaData para = DataTables.GetSkillBehaviorParaData(behavior.m_BehaviorParaId);
        if (para != null && para.m_FunctionId == FUNCTION_MISSILE)
        {
            LaunchMissiles(owner, sender, data, para, targets, target);
        }
        else if (para != null && para.m_FunctionId == FUNCTION_SUMMON)
        {
            Utility.CoroutineContainer.StartCoroutine(Summon(owner, sender, para));
        }

        for (int i = 0; i < targets.Count; i++)
        {
            if (behavior.m_TargetAniEffectId != 0)
            {
                ProductAnimEffectToObj(targets[i].gameObject, behavior.m_TargetAniEffectId, targets[i].transform.localScale.x);
            }
            if (para != null)
            {
                ApplyFunction(owner, sender, data, para, targets[i]);
            }
        }
    }

    /// <summary>
    /// The unit an object is, if it is one (a missile may hit anything it touches).
    /// </summary>
    private static Actor ActorOf(GameObject obj)
    {
        Actor[] actors = obj != null ? obj.GetComponents<Actor>() : new Actor[0];
        return actors.Length > 0 ? actors[0] : null;
    }

    private static bool IsTaken(SkillBehaviorData behavior, Actor actor)
    {
        BaseAttributeData baseData = actor.m_roleData != null ? actor.m_roleData.m_data : null;
        bool isBoss = baseData != null && baseData.m_BossMark == 1;
        if ((behavior.m_ForBoss == 1 && !isBoss) || (behavior.m_ForBoss == 2 && isBoss))
        {
            return false;
        }
        return behavior.m_RaceSet <= 0 || (baseData != null && baseData.m_RaceMark == behavior.m_RaceSet);
    }

    private static bool InShape(SkillShapeData shape, Vector3 centre, Vector3 forward, Vector3 position)
    {
        Vector3 offset = position - centre;
        offset.y = 0f;
        forward.y = 0f;
        if (shape.m_shapType == SHAPE_SECTOR)
        {
            return offset.magnitude <= shape.m_Param1 && (offset.sqrMagnitude < 0.0001f || Vector3.Angle(forward, offset) <= shape.m_Param2 / 2f);
        }
        if (shape.m_shapType == SHAPE_BOX)
        {
            Vector3 ahead = forward.normalized;
            float along = Vector3.Dot(offset, ahead);
            float across = (offset - ahead * along).magnitude;
            return along >= 0f && along <= shape.m_Param1 && across <= shape.m_Param2 / 2f;
        }
        return offset.magnitude <= shape.m_Param1;
    }

    private static float ParaValue(string value)
    {
        float result;
        return float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : 0f;
    }

    /// <summary>
    /// One behaviour function on one unit.
    /// </summary>
    private static void ApplyFunction(Actor owner, GameObject sender, ActorData data, SkillBehaviorParaData para, Actor target)
    {
        Actor attacker = data.m_ownerActor != null ? data.m_ownerActor : owner;
        switch (para.m_FunctionId)
        {
            case FUNCTION_DAMAGE:
            {
                bool isCrit;
                float damage = HitDamage(attacker, sender, data, para, target, out isCrit);
                float dealt = target.OnApplyDamage(damage, attacker, data, isCrit, isCrit);
                addDamageCount(attacker, dealt);
                float hitTime = ParaValue(para.m_Param3);
                // A unit casting a skill that its row marks unbreakable (CanBeBreak 0, as Skill.IsCanBeBreak reads it)
                // takes the damage but is not staggered off it.
                if (hitTime > 0f && !target.IsDead() && !castsUnbreakableSkill(target))
                {
                    target.ApplyHit(attacker, hitTime);
                }
                break;
            }
            case FUNCTION_CURE:
                target.OnApplyCure(Random.Range((float)data.m_minAttack, (float)data.m_maxAttack) * ParaValue(para.m_Param1) / 100f, attacker, false);
                break;
            case FUNCTION_ADD_BUFF:
                target.AddBuffer((int)ParaValue(para.m_Param1), sender, data);
                break;
            case FUNCTION_STUN:
                target.ApplyStun(ParaValue(para.m_Param1), attacker);
                break;
            case FUNCTION_BE_ATTACK:
                target.ApplyBeAttack(attacker, ParaValue(para.m_Param1));
                break;
            case FUNCTION_FREEZE:
                target.FreezeActor(true, ParaValue(para.m_Param1));
                break;
        }
    }

    /// <summary>
    /// Magic weapons (CDefine.DAMAGE_TYPE) deal magic damage, the rest physical.
    /// </summary>
    private static bool IsMagic(Actor actor)
    {
        return actor != null && actor.m_roleData != null && actor.m_roleData.m_data != null
            && actor.m_roleData.m_data.m_WeaponType == (int)CDefine.DAMAGE_TYPE.DAMAGE_TYPE_MAGIC;
    }

    /// <summary>
    /// The levelling curve of the battle's percentages as the role screens show them: a·k1 / (k2 + a·k1).
    /// </summary>
    private static float Curve(float value, float k1, float k2)
    {
        return value <= 0f ? 0f : value * k1 / (k2 + value * k1);
    }

    /// <summary>
    /// A hit's damage, with the battle coefficients (DefineValue) as the role screens and the enemy
    /// display read them: the snapshot's attack times Param1 percent and DamageCoefficient; cut by the
    /// target's armour of the attacker's kind (the display's resist, d·k3 / (k4 + d·k3)); raised by
    /// the attacker's deepen and lowered by the target's absorb of that kind (the same curve); raised
    /// by its side's mage bonus (BattleScene's MageDamageRise); a critical hit (rate BaseCriticalRate
    /// in 1000 plus the crit curve, the two-handed sword's bonus, less the target's crit defence
    /// curve) takes the crit damage ratio (BaseCriticalDamageRatio plus crit damage, over
    /// CriticalDamageMax, the archer's bonus added); then the buffs: the attacker's damage-up, for
    /// a missile the ranged rise and the target's ranged fall, and the target's damage cut. How
    /// the pieces join is guessed; the curves and coefficients are the code's.
    /// </summary>
    private static float HitDamage(Actor attacker, GameObject sender, ActorData data, SkillBehaviorParaData para, Actor target, out bool isCrit)
    {
        NewPlayerData k = ClientDataManager.CurrNewPlayerData;
        bool magic = IsMagic(attacker);
        float damage = Random.Range((float)data.m_minAttack, (float)data.m_maxAttack) * ParaValue(para.m_Param1) / 100f * k.DamageCoefficient;
        float armour = target.GetAttribute(magic ? (int)Actor.ActorAttribute.MAGIC_DEFENCE : (int)Actor.ActorAttribute.PHY_DEFENCE);
        damage *= 1f - Curve(armour, k.DamageCoefficient3, k.DamageCoefficient4);
        isCrit = false;
        if (attacker != null && attacker.m_roleData != null)
        {
            float deepen = attacker.GetAttribute(magic ? (int)Actor.ActorAttribute.MAGIC_DEEPEN : (int)Actor.ActorAttribute.PHY_DEEPEN);
            float absorb = target.GetAttribute(magic ? (int)Actor.ActorAttribute.MAGIC_ABSORB : (int)Actor.ActorAttribute.PHY_ABSORB);
            damage *= Mathf.Max(0f, 1f + Curve(deepen, k.DamageCoefficient3, k.DamageCoefficient4) - Curve(absorb, k.DamageCoefficient3, k.DamageCoefficient4));
            if (BattleScene.Active != null)
            {
                damage *= 1f + (attacker.CompareTag(Global.TAG_MYSELF) ? BattleScene.Active.m_myselfMageDamageRise : BattleScene.Active.m_enemyMageDamageRise);
            }
            int weapon = attacker.m_roleData.m_data.m_WeaponType;
            float critRate = k.BaseCriticalRate / 1000f + (weapon == 4 ? k.TwoHandSwordWorriorCritical : 0f)
                + Curve(attacker.GetAttribute((int)Actor.ActorAttribute.CRITICAL_RATE), k.BaseCriticalCoefficient1, k.BaseCriticalCoefficient2)
                - Curve(target.GetAttribute((int)Actor.ActorAttribute.CRITICAL_DEFENCE), k.BaseCriticalCoefficient1, k.BaseCriticalCoefficient2);
            isCrit = Random.value < critRate;
            if (isCrit)
            {
                damage *= (k.BaseCriticalDamageRatio + attacker.GetAttribute((int)Actor.ActorAttribute.CRITICAL_DAMAGE)) / k.CriticalDamageMax
                    + (weapon == 2 ? k.ArcherCriticalDamage : 0f);
            }
            damage += attacker.ShouldAddDamageByBuff(damage, target);
            if (sender != null && sender.GetComponent<Bullet>() != null)
            {
                damage += attacker.ShouldRemoteAddDamageImpact(damage);
                damage -= target.ShouldRemoteReduceDamageImpact(damage);
            }
        }
        damage -= target.canReduceDamageByBuff(attacker, damage);
        return Mathf.Max(1f, damage);
    }

    /// <summary>
    /// One missile from the sender's node for each unit taken (or the target given when none was
    /// taken), each a Bullet on the Missile row's effect, carrying the snapshot.
    /// </summary>
    private static void LaunchMissiles(Actor owner, GameObject sender, ActorData data, SkillBehaviorParaData para, List<Actor> targets, GameObject target)
    {
        int missileId = (int)ParaValue(para.m_Param1);
        MissileData missile = DataTables.GetMissileData(missileId);
        if (missile == null)
        {
            return;
        }
        List<Actor> aims = new List<Actor>(targets);
        if (aims.Count == 0 && ActorOf(target) != null)
        {
            aims.Add(ActorOf(target));
        }
        GameObject node = owner != null && !string.IsNullOrEmpty(missile.m_targetNode) ? owner.GetNodeListByNameFirst(missile.m_targetNode) : null;
        if (node == null)
        {
            node = sender;
        }
        AnimationEffectData effect = DataTables.GetAnimationEffectData(missile.m_AnimationEffectId);
        for (int i = 0; i < aims.Count; i++)
        {
            GameObject bulletObj = effect != null
                ? CreateEffectObjFromResource(effect.m_EffectPath, node.transform.position, sender.transform.rotation, false)
                : new GameObject("Bullet");
            bulletObj.transform.position = node.transform.position;
            bulletObj.transform.rotation = sender.transform.rotation;
            SphereCollider collider = bulletObj.GetComponent<SphereCollider>() ?? bulletObj.AddComponent<SphereCollider>();
            collider.isTrigger = true;
            collider.radius = missile.m_Radius;
            if (bulletObj.GetComponent<Rigidbody>() == null)
            {
                bulletObj.AddComponent<Rigidbody>().isKinematic = true;
            }
            Bullet bullet = bulletObj.GetComponent<Bullet>() ?? bulletObj.AddComponent<Bullet>();
            bullet.InitBullet(aims, aims[i], missileId, data, (Bullet.Type)(int)ParaValue(para.m_Param2), missile.m_Penetrate,
                ParaValue(para.m_Param3), ParaValue(para.m_Param4), (int)ParaValue(para.m_Param5), (int)ParaValue(para.m_Param6),
                node, i, sender, para.m_FunctionId);
        }
    }

    /// <summary>
    /// Function 100004: a unit of hero Param1 at the owner's level, on the owner's side beside it,
    /// that Actor's born and fight timers bring into the battle; it leaves at the next wave.
    /// </summary>
    private static IEnumerator Summon(Actor owner, GameObject sender, SkillBehaviorParaData para)
    {
        if (owner == null || owner.m_roleData == null)
        {
            yield break;
        }
        int heroId = (int)ParaValue(para.m_Param1);
        bool isEnemy = owner.CompareTag("Enemy");
        ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(heroId, (short)owner.m_roleData.m_level, isEnemy);
        if (roleData == null)
        {
            yield break;
        }
        ABLoader loader = new ABLoader();
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(roleData.m_data.m_Prefab, ABLoader.stripBundlePath(roleData.m_data.m_Prefab), null, false, false));
        GameObject prefab = loader.loadedObject as GameObject;
        if (prefab == null || BattleScene.Active == null || owner == null)
        {
            yield break;
        }
        GameObject roleObj = Object.Instantiate(prefab) as GameObject;
        // Parked 100 above its place until ActorBorn drops it there.
        roleObj.transform.position = owner.transform.position + owner.transform.rotation * new Vector3(1.5f, 100f, 0f);
        roleObj.transform.rotation = owner.transform.rotation;
        roleObj.GetComponent<NavMeshAgent>().enabled = false;
        SetAllLayer(roleObj, owner.gameObject.layer);
        roleObj.tag = owner.gameObject.tag;
        Actor actor = roleObj.GetComponent<Actor>();
        actor.master = owner;
        actor.m_creatBySkill = true;
        actor.Init(roleData);
        actor.SetCreatParam(para);
        actor.m_creatBySkillParam.level = (short)owner.m_roleData.m_level;
        s_createdSkeletons.Add(actor);
        BattleScene.Active.m_battleSkillMonsterList.Add(actor);
    }

    private static bool castsUnbreakableSkill(Actor target)
    {
        SkillData skill = target.m_skillManager == null ? null : DataTables.GetSkillData(target.m_skillManager.GetCurrentSkillId());
        return skill != null && skill.m_CanBeBreak <= 0;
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
