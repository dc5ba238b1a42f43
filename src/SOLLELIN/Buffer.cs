using System.Collections.Generic;
using UnityEngine;

namespace SOLLELIN
{
    /// <summary>
    /// A buff on a battle unit, added as a component by Actor.AddBuffer/addTalentBuffToActor and
    /// listed in Actor.m_buffList. Its Buffer table row (BufferData) sets how long it lasts (m_Time
    /// seconds, 0 for the whole fight), how it stacks (m_BuffEffectType: 1 adds time, 2 adds layers
    /// up to m_OtCount, 0 and 3 add layers), the skill behaviours run when it is added or refreshed
    /// (m_BuffAddSuceefullEffect) and when it ends (m_BuffDestroySuceefullEffect), its looping
    /// effects (the end behaviour on the carrier, or on the sender for m_destroyType 2), whether it
    /// stays on a dead carrier (m_ActiveIfDead; its kind, m_SubType, is read by no code), and what it
    /// does (m_Type, with the numbers Param1 to Param3):
    ///   1 attribute Param1 changes by Param2 for each layer, a percentage of it when Param3 is 1;
    ///   2 only its behaviours act (a stun or a freeze); 3 changes a skill elsewhere;
    ///   4 damage over time: m_OtCount ticks over m_Time, each Param1 (Param2 1: percent of attack);
    ///   5 a shield that takes up to Param1 damage, then ends;
    ///   6 fires its behaviour once Param1 damage has been taken; 7 fires with a chance of Param1 in
    ///   100 on each hit (both with Param2 as the skill of the fired attack);
    ///   8 takes Param1 percent off each hit; 9 heals Param1 percent of the damage the unit deals;
    ///   10 raises healing received, 11 ranged damage dealt and 13 all damage dealt by Param1
    ///   percent; 12 lowers splash damage taken by Param1 percent;
    ///   14 the unit takes no damage; 15 a hit that would kill leaves 1 HP once and adds buff Param1;
    ///   16 each normal attack adds buff Param1 to the target, 17 to the unit itself; 18 stuns the
    ///   target for Param1 seconds with a chance of Param2 in 100; 19 cuts the main skill's
    ///   cooldown by Param1;
    ///   20 on death, adds buff Param1 to the killer; 21 on a kill, adds buff Param1 to the unit;
    ///   22, 23 and 24 are type 1 attributes that gain a layer when the unit starts an attack, loses
    ///   HP, or takes a critical hit;
    ///   25 at the start of a fight, attribute Param1 gains Param2 percent of attribute Param3;
    ///   26 at the start of a fight, attribute Param1 gains Param2.
    /// </summary>
    public class Buffer : MonoBehaviour
    {
        const int TYPE_ATTRIBUTE = 1;
        const int TYPE_DAMAGE_OVER_TIME = 4;
        const int TYPE_SHIELD = 5;
        const int TYPE_HURT_NUM = 6;
        const int TYPE_HURT_RATE = 7;
        const int TYPE_REDUCE_DAMAGE = 8;
        const int TYPE_VAMPIRE = 9;
        const int TYPE_CURE_UP = 10;
        const int TYPE_REMOTE_DAMAGE_UP = 11;
        const int TYPE_REMOTE_DAMAGE_DOWN = 12;
        const int TYPE_DAMAGE_UP = 13;
        const int TYPE_WUDI = 14;
        const int TYPE_NOT_DEAD = 15;
        const int TYPE_ATTACK_ADD_BUFF = 16;
        const int TYPE_ATTACK_ADD_BUFF_SELF = 17;
        const int TYPE_ATTACK_STUN = 18;
        const int TYPE_ATTACK_REDUCE_CD = 19;
        const int TYPE_DIE_ADD_BUFF = 20;
        const int TYPE_KILL_ADD_BUFF = 21;
        const int TYPE_ATTACK_LAYER = 22;
        const int TYPE_BLOOD_LAYER = 23;
        const int TYPE_CRITED_LAYER = 24;
        const int TYPE_ATTRIBUTE_BY_ATTRIBUTE = 25;
        const int TYPE_PRE_ATTRIBUTE = 26;

        /// <summary>
        /// The end behaviour of a freeze buff. No Buffer row names one, so a changed model keeps
        /// its freeze until FreezeActor's own time runs out.
        /// </summary>
        public const int FreezeOverBehaviorID = -1;

        const int DESTROY_ON_TARGET = 2;

        public BufferData m_BufferData;
        public bool m_isRemove = false;
        /// <summary>
        /// Seconds left; counts only when m_BufferData.m_Time is above 0.
        /// </summary>
        public float m_BufferLifeTime;
        public int m_BufferAddSuceefullEffectId;

        public int BUFFER_ID;
        public int BUFFER_GROUP_ID;
        public int PRIORITY;
        public int BUFFER_DESTROY_EFFECT;

        private Actor m_Owner;
        private GameObject m_Sender;
        private ActorData m_ActorData;
        private int m_LayerNum = 1;
        private float m_ShieldLeft;
        private float m_HpAtLastLayer;
        private int m_TicksDone;
        private List<GameObject> m_LoopEffects = new List<GameObject>();

        public void InitBuffer(int bufferId, Actor owner, GameObject sender, ActorData actorData, GameObject accepter)
        {
            m_BufferData = DataTables.GetBufferData(bufferId);
            m_Owner = owner;
            m_Sender = sender;
            m_ActorData = actorData;
            BUFFER_ID = m_BufferData.m_ID;
            BUFFER_GROUP_ID = m_BufferData.m_buffGroupId;
            PRIORITY = m_BufferData.m_Priority;
            BUFFER_DESTROY_EFFECT = m_BufferData.m_BuffDestroySuceefullEffect;
            m_BufferAddSuceefullEffectId = m_BufferData.m_BuffAddSuceefullEffect;
            m_BufferLifeTime = m_BufferData.m_Time;
            m_ShieldLeft = Param(m_BufferData.m_Param1);
            m_HpAtLastLayer = owner.HP;

            AddLoopEffect(m_BufferData.m_LoopEffectId1, accepter);
            AddLoopEffect(m_BufferData.m_LoopEffectId2, accepter);
        }

        void AddLoopEffect(int effectId, GameObject accepter)
        {
            if (effectId != 0)
            {
                GameObject effect = GlobalFunction.ProductAnimEffectToObj(accepter, effectId, accepter.transform.localScale.x);
                if (effect != null)
                {
                    m_LoopEffects.Add(effect);
                }
            }
        }

        /// <summary>
        /// Runs the behaviour of the buff's arrival (or of its firing) on the unit that carries it.
        /// </summary>
        public void AddBufferSuceefull()
        {
            if (m_BufferAddSuceefullEffectId != 0)
            {
                DoBehavior(m_BufferAddSuceefullEffectId);
            }
        }

        void DoBehavior(int behaviorId)
        {
            DoBehavior(behaviorId, gameObject);
        }

        void DoBehavior(int behaviorId, GameObject target)
        {
            ActorData data = m_ActorData != null ? m_ActorData : GlobalFunction.CreateActorData(m_Owner, m_Owner, 0);
            GlobalFunction.DoSkillBehavior(m_Owner, m_Sender != null ? m_Sender : gameObject, data, behaviorId, target);
        }

        public void RefreshBuffer(GameObject sender, GameObject accepter, ActorData actorData)
        {
            m_Sender = sender;
            if (actorData != null)
            {
                m_ActorData = actorData;
            }
            if (m_BufferData.m_BuffEffectType != 1)
            {
                m_BufferLifeTime = m_BufferData.m_Time;
            }
            m_ShieldLeft = Param(m_BufferData.m_Param1);
            AddBufferSuceefull();
        }

        public void AddBuffLayerNum(GameObject sender, GameObject accepter, ActorData actorData)
        {
            if (m_BufferData.m_BuffEffectType == 1)
            {
                m_BufferLifeTime += m_BufferData.m_Time;
            }
            else
            {
                AddLayer();
            }
        }

        void AddLayer()
        {
            if (m_BufferData.m_BuffEffectType != 2 || m_LayerNum < m_BufferData.m_OtCount)
            {
                m_LayerNum++;
            }
        }

        /// <summary>
        /// Counts the buff down; a damage-over-time buff (type 4) deals its ticks on the way. A
        /// carrier's death ends every buff that does not stay past it (m_ActiveIfDead 0), without its
        /// end behaviour.
        /// </summary>
        void Update()
        {
            if (m_isRemove || m_BufferData == null)
            {
                return;
            }
            if (m_Owner != null && m_Owner.IsDead() && m_BufferData.m_ActiveIfDead == 0)
            {
                DestroyWithoutDoBehavior();
                return;
            }
            if (m_BufferData.m_Time <= 0)
            {
                return;
            }
            m_BufferLifeTime -= Time.deltaTime;
            if (Is(TYPE_DAMAGE_OVER_TIME))
            {
                UpdateDamageOverTime();
            }
            if (m_BufferLifeTime <= 0)
            {
                Destroy();
            }
        }

        /// <summary>
        /// Type 4 deals m_OtCount ticks spread evenly over m_Time (the first one interval after the
        /// buff arrives): each Param1 damage, or Param1 percent of the sender's attack when Param2 is
        /// 1, taken through OnApplyDamage from the sender, with the DOT effect on the carrier.
        /// </summary>
        void UpdateDamageOverTime()
        {
            int ticks = Mathf.Max(1, (int)m_BufferData.m_OtCount);
            float interval = m_BufferData.m_Time / ticks;
            while (m_TicksDone < ticks && m_BufferData.m_Time - m_BufferLifeTime >= interval * (m_TicksDone + 1))
            {
                m_TicksDone++;
                Actor attacker = m_ActorData != null && m_ActorData.m_ownerActor != null ? m_ActorData.m_ownerActor : m_Owner;
                float damage = Param(m_BufferData.m_Param1);
                if ((int)Param(m_BufferData.m_Param2) == 1 && m_ActorData != null)
                {
                    damage = m_ActorData.m_maxAttack * damage / 100f;
                }
                if (m_BufferData.m_DOTEffect != 0)
                {
                    GlobalFunction.ProductAnimEffectToObj(gameObject, m_BufferData.m_DOTEffect, transform.localScale.x);
                }
                float dealt = m_Owner.OnApplyDamage(damage, attacker, m_ActorData, false);
                GlobalFunction.addDamageCount(attacker, dealt);
                if (m_isRemove || m_Owner.IsDead())
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Ends the buff: runs its end behaviour, takes it off the unit's list and removes the
        /// component. Returns false when it had already ended.
        /// </summary>
        public bool Destroy()
        {
            if (m_isRemove)
            {
                return false;
            }
            if (BUFFER_DESTROY_EFFECT != 0)
            {
                DoBehavior(BUFFER_DESTROY_EFFECT, m_BufferData.m_destroyType == DESTROY_ON_TARGET && m_Sender != null ? m_Sender : gameObject);
            }
            DestroyWithoutDoBehavior();
            return true;
        }

        public void DestroyWithoutDoBehavior()
        {
            Actor carrier = GetComponent<Actor>();
            if (carrier != null && carrier.m_buffList.Contains(this))
            {
                carrier.DelBufferFromList(this);
            }
            m_isRemove = true;
            for (int i = 0; i < m_LoopEffects.Count; i++)
            {
                if (m_LoopEffects[i] != null)
                {
                    Object.Destroy(m_LoopEffects[i]);
                }
            }
            m_LoopEffects.Clear();
            Object.Destroy(this);
        }

        static float Param(string value)
        {
            float result;
            return float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : 0f;
        }

        bool Is(int type)
        {
            return !m_isRemove && m_BufferData != null && m_BufferData.m_Type == type;
        }

        float Percent(float value)
        {
            return value * Param(m_BufferData.m_Param1) / 100f;
        }

        void AddBuffTo(Actor target)
        {
            if (target != null && !target.IsDead())
            {
                target.AddBuffer((int)Param(m_BufferData.m_Param1), gameObject, m_ActorData);
            }
        }

        #region attributes
        public float ProcessBufferCareAttribute(float currentAttribute, int type)
        {
            if (m_isRemove || m_BufferData == null)
            {
                return 0;
            }
            int kind = m_BufferData.m_Type;
            if (kind != TYPE_ATTRIBUTE && kind != TYPE_ATTACK_LAYER && kind != TYPE_BLOOD_LAYER && kind != TYPE_CRITED_LAYER)
            {
                return 0;
            }
            return AttributeChange(m_BufferData, currentAttribute, type) * m_LayerNum;
        }

        static float AttributeChange(BufferData data, float value, int type)
        {
            if ((int)Param(data.m_Param1) != type)
            {
                return 0;
            }
            float change = Param(data.m_Param2);
            return (int)Param(data.m_Param3) == 1 ? value * change / 100f : change;
        }

        /// <summary>
        /// The change an attribute buff makes to one attribute of a role outside a fight (a talent's
        /// buff on the role screen).
        /// </summary>
        public static float ProcessBufferCareAttributeData(int bufferId, float currVaule, int type)
        {
            BufferData data = DataTables.GetBufferData(bufferId);
            if (data == null || data.m_Type != TYPE_ATTRIBUTE)
            {
                return 0;
            }
            return AttributeChange(data, currVaule, type);
        }

        public static float addAttributeByAttributeBuff(int bufferId, ClientDefine.S_Role role, int type)
        {
            BufferData data = DataTables.GetBufferData(bufferId);
            if (data == null || data.m_Type != TYPE_ATTRIBUTE_BY_ATTRIBUTE || (int)Param(data.m_Param1) != type)
            {
                return 0;
            }
            return role.m_attrList[(int)Param(data.m_Param3)] * Param(data.m_Param2) / 100f;
        }

        public static float addPreAttributeBuff(int bufferId, ClientDefine.S_Role role, int type)
        {
            BufferData data = DataTables.GetBufferData(bufferId);
            if (data == null || data.m_Type != TYPE_PRE_ATTRIBUTE || (int)Param(data.m_Param1) != type)
            {
                return 0;
            }
            return Param(data.m_Param2);
        }

        /// <summary>
        /// Writes this buff's start-of-fight change into the role's attributes.
        /// </summary>
        public void addAttributeByAttributeBuff(ClientDefine.S_Role role)
        {
            if (Is(TYPE_ATTRIBUTE_BY_ATTRIBUTE))
            {
                int type = (int)Param(m_BufferData.m_Param1);
                role.m_attrList[type] = (int)(role.m_attrList[type] + addAttributeByAttributeBuff(BUFFER_ID, role, type));
            }
        }

        public void addPreAttributeBuff(ClientDefine.S_Role role)
        {
            if (Is(TYPE_PRE_ATTRIBUTE))
            {
                int type = (int)Param(m_BufferData.m_Param1);
                role.m_attrList[type] = (int)(role.m_attrList[type] + addPreAttributeBuff(BUFFER_ID, role, type));
            }
        }

        public void addAttackAttributeByBuff()
        {
            if (Is(TYPE_ATTACK_LAYER))
            {
                AddLayer();
            }
        }

        public void reduceBloodToIncreaseAttribute()
        {
            if (Is(TYPE_BLOOD_LAYER) && m_Owner.HP < m_HpAtLastLayer)
            {
                m_HpAtLastLayer = m_Owner.HP;
                AddLayer();
            }
        }

        public void addCritWhenCrited()
        {
            if (Is(TYPE_CRITED_LAYER))
            {
                AddLayer();
            }
        }
        #endregion

        #region damage and healing
        /// <summary>
        /// Takes what the shield holds off the damage and returns the rest; an emptied shield ends.
        /// </summary>
        public float ProcessBufferCareShield(float damage)
        {
            if (!Is(TYPE_SHIELD))
            {
                return damage;
            }
            float absorbed = Mathf.Min(damage, m_ShieldLeft);
            m_ShieldLeft -= absorbed;
            if (m_ShieldLeft <= 0)
            {
                Destroy();
            }
            return damage - absorbed;
        }

        public bool isHurtNumBound()
        {
            return Is(TYPE_HURT_NUM);
        }

        public bool isHurtRateBound()
        {
            return Is(TYPE_HURT_RATE);
        }

        public float reduceDamage(Actor actor, float damage)
        {
            return Is(TYPE_REDUCE_DAMAGE) ? Percent(damage) : 0;
        }

        public void AttackVampire(int damage)
        {
            if (Is(TYPE_VAMPIRE) && !m_Owner.IsDead())
            {
                m_Owner.OnApplyCureByBuff(Percent(damage));
            }
        }

        public float StrengthCure(float cure)
        {
            return Is(TYPE_CURE_UP) ? Percent(cure) : 0;
        }

        public float RemoteAddDamageImpact(float damage)
        {
            return Is(TYPE_REMOTE_DAMAGE_UP) ? Percent(damage) : 0;
        }

        public float RemoteReduceDamageImpact(float damage)
        {
            return Is(TYPE_REMOTE_DAMAGE_DOWN) ? Percent(damage) : 0;
        }

        public float DifferenceDamage(float damage, Actor defenders)
        {
            return Is(TYPE_DAMAGE_UP) ? Percent(damage) : 0;
        }

        public bool IsWudiBuff()
        {
            return Is(TYPE_WUDI);
        }

        /// <summary>
        /// Saves the unit from a killing hit once: adds buff Param1 to it and ends.
        /// </summary>
        public bool IsNotDeadAddBuff()
        {
            if (!Is(TYPE_NOT_DEAD))
            {
                return false;
            }
            Destroy();
            m_Owner.addTalentBuffToActor((int)Param(m_BufferData.m_Param1));
            return true;
        }
        #endregion

        #region events
        public void CommonAttackAddBuff(ActorData actorData)
        {
            if (Is(TYPE_ATTACK_ADD_BUFF) && actorData != null)
            {
                AddBuffTo(actorData.m_curTarget);
            }
        }

        public void CommonAttackAddBuff_Self(Actor actor)
        {
            if (Is(TYPE_ATTACK_ADD_BUFF_SELF))
            {
                AddBuffTo(actor);
            }
        }

        public void CommonAttackAddStun(ActorData actorData)
        {
            if (Is(TYPE_ATTACK_STUN) && actorData != null && actorData.m_curTarget != null
                && Random.Range(0, 100) < Param(m_BufferData.m_Param2))
            {
                actorData.m_curTarget.ApplyStun(Param(m_BufferData.m_Param1), m_Owner);
            }
        }

        public void CommonAttackReduceSkillCD()
        {
            if (Is(TYPE_ATTACK_REDUCE_CD))
            {
                m_Owner.ReduceSkillCdByBuff((int)Param(m_BufferData.m_Param1));
            }
        }

        public void ActorDieBuffEvent(Actor attacker)
        {
            if (Is(TYPE_DIE_ADD_BUFF))
            {
                AddBuffTo(attacker);
            }
        }

        public void KillActorEvent()
        {
            if (Is(TYPE_KILL_ADD_BUFF))
            {
                AddBuffTo(m_Owner);
            }
        }
        #endregion
    }
}
