/*
 * Models one battle unit as a state machine driven by per-frame updates. Start spawns the unit's
 * helper managers (action, movement, event, mesh render, battle-event AI, plus hurt, skill and
 * single AI when in battle), parents them under the actor and points them back at it. Update then
 * dispatches on m_state to the movement, skill or hurt manager. Init copies and buffs the role
 * data that holds HP, attributes and skills. Damage, cure, stun and hit requests pass through
 * m_buffList hooks before touching HP. CopyActor swaps in the mesh and managers of a temporary
 * actor. Skill-created actors need SetCreatParam and Init before Start runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using SOLLELIN;
using static ClientDefine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Fields are public or HideInInspector so they can be set in the inspector or by spawning code.
/// Most behaviour is handed to the manager components created in Start, and every manager reaches
/// back to this actor through its m_actor field.
/// </summary>
public class Actor : MonoBehaviour
{
    /// <summary>
    /// Attribute indices as GetAttribute takes them.
    /// </summary>
    public static class AttrType
    {
        /// <summary>
        /// Resolves to slot 0 of the attribute list, the MAX_HP slot, so GetAttribute(AttrType.HP)
        /// returns the buffed maximum HP, not the current HP.
        /// </summary>
        public const int HP = (int)ActorAttribute.MAX_HP;
    }

    /// <summary>
    /// The order of these members matters: each value is cast to int and used as an index into
    /// m_roleData.m_attrList, for example in GetAttribute and in Start's owner bonus. Inserting or
    /// reordering members would change which stored value each index reads.
    /// </summary>
    public enum ActorAttribute : int
    {
        MAX_HP,
        ARMOR,
        PHY_ATTACK,
        MAGIC_ATTACK,
        PHY_DEFENCE,
        MAGIC_DEFENCE,
        CRITICAL_RATE,
        CRITICAL_DEFENCE,
        CRITICAL_DAMAGE,
        PHY_DEEPEN,
        PHY_ABSORB,
        MAGIC_DEEPEN,
        MAGIC_ABSORB,
        ENERGY_SPEED,
        SKILL_FORCE,
    };
    /// <summary>
    /// Update dispatches on MOVE, SKILL, HURT and DIE each frame. BORN and WIN have no per-frame
    /// work here and leave only through ChangeState, for example when DoActionOver sees the born,
    /// win or show action end.
    /// </summary>
    public enum Actor_State
    {
        BORN,
        MOVE,
        SKILL,
        HURT,
        DIE,
        WIN
    };

    /// <summary>
    /// A Box actor in MOVE state never calls MovementUpdate, so it stays in place even while its
    /// state is MOVE.
    /// </summary>
    public enum ActorType
    {
        NONE,
        Box
    }

    public GameObject m_meshObject;
    public List<GameObject> m_BaseMeshObjList = new List<GameObject>();

    /// <summary>
    /// The prefab caches are static, so the first actor to run Start loads each prefab from
    /// Resources and every later actor reuses the cached object.
    /// </summary>
    private static GameObject m_eventManagerPrefab = null;
    [HideInInspector]
    public EventManager m_eventManager = null;

    /// <summary>
    /// Unlike the static caches, this prefab has no Resources fallback, and Start instantiates it
    /// unconditionally, so it must be assigned before Start runs.
    /// </summary>
    public GameObject m_actionManagerPrefab = null;
    [HideInInspector]
    public ActionManager m_actionManager = null;

    private static GameObject m_movementManagerPrefab = null;
    [HideInInspector]
    public MovementManager m_movementManager = null;

    private static GameObject m_hurtManagerPrefab = null;
    [HideInInspector]
    public HurtManager m_hurtManager = null;

    private static GameObject m_skillManagerPrefab = null;
    [HideInInspector]
    public SkillManager m_skillManager = null;

    private static GameObject m_singleAIPrefab = null;
    [HideInInspector]
    public SingleAIManager m_singleAIManager = null;

    [HideInInspector]
    public TeamAIManager m_teamAIManager = null;

    private static GameObject m_meshRenderPrefab = null;
    [HideInInspector]
    public MeshRenderManager m_meshRenderManager = null;

    /// <summary>
    /// Filled in Start with every manager instantiated there. The loop that follows uses it to
    /// parent each manager under this actor and set its m_actor back-reference.
    /// </summary>
    [HideInInspector]
    private List<BaseManager> m_managerList = new List<BaseManager>();

    [HideInInspector]
    public UnityEngine.NavMeshAgent m_navMeshAgent = null;

    [HideInInspector]
    public float m_navRadius;

    [HideInInspector]
    public float m_WarriorDamageReduce;

    public int m_navObstacleAvoidanceType = 0;

    /// <summary>
    /// Per-instance prefab. When it is left empty, Start loads the default from Resources and
    /// stores it back into this field on this actor only.
    /// </summary>
    public GameObject m_battleEventAIPrefab = null;      //战斗中的AI事件
    [HideInInspector]
    public MonsterAIBase m_battleEventAIManager = null;
    public List<BoxAndBindPoint> BoxAndPointList = new List<BoxAndBindPoint>();
    public List<GameObject> BodyMeshList = new List<GameObject>();
    public List<GameObject> Weapon1MeshList = new List<GameObject>();
    public List<GameObject> Weapon2MeshList = new List<GameObject>();
    /// <summary>
    /// When true, GotoHurt refuses every hurt type, so stun, hit and be-attack requests neither
    /// enter HURT nor stop the AI.
    /// </summary>
    protected bool m_BossEffectImmune = false;//是否免疫exbuffereffect
    [HideInInspector]
    public WeaponInfo m_weapon;
    /// <summary>
    /// Holds Buffer components added to this GameObject. Every loop in this class walks it from
    /// back to front and skips null entries, so a buff that destroys itself during a pass does not
    /// shift the entries still to visit.
    /// </summary>
    public List<Buffer> m_buffList = new List<Buffer>();
    /// <summary>
    /// Snapshot list for buff event passes. A pass copies m_buffList into it and clears it at the
    /// end. While it is non-empty, any other snapshot pass that starts, including one set off by a
    /// buff inside the current pass, returns at once and does nothing.
    /// </summary>
    private List<Buffer> m_tmpList = new List<Buffer>();
    /// <summary>
    /// Pairs an effect object with the node it follows. UpdateEffect moves each effect onto its
    /// node every frame and drops pairs whose effect or node is gone. Entering DIE destroys every
    /// listed effect.
    /// </summary>
    private List<EffectData> m_effectList = new List<EffectData>();
    /// <summary>
    /// Running total of final damage taken, capped at current HP after each hit.
    /// HandleTriggerByHitBuff compares it with a hurt-count buff's threshold and resets it to 0
    /// when that buff fires.
    /// </summary>
    private float m_DamageCount = 0;
    protected bool m_canBeTarget = true;
    [HideInInspector]
    public Renderer[] Renderers; //外部带粒子的渲染
    public string m_deadSound = string.Empty;
    public string m_bgSoundInReview = string.Empty;
    public GameObject m_shadow;
    protected GameObject m_select;
    public ObscuredString m_tag;
    /// <summary>
    /// Sum of positive final damage. UpdateHp drains it in chunks of LifePecentByDamage percent of
    /// MAX_HP and cuts manual skill cooldown once per chunk drained.
    /// </summary>
    protected float AccumulativeDamage = 0;
    [HideInInspector]
    public bool m_creatBySkill;
    /// <summary>
    /// Filled by SetCreatParam. Start reads it when m_creatBySkill is true to schedule the born and
    /// fight timers and to add the owner's stat share, so it must be set first.
    /// </summary>
    public CreatBySkillParam m_creatBySkillParam;
    public class CreatBySkillParam
    {
        public ObscuredInt HeroID;//生成的怪物ID
        public ObscuredShort level;
        public string BornEffect;
        public ObscuredFloat BornDelayTime;
        public ObscuredFloat FightDelayTime;
        public string DestroyEffect;
        public ObscuredFloat OwnerAttAddition;
    }
    /// <summary>
    /// Pairs the real actor with a temporary replacement. The temporary actor's Start sets
    /// m_baseActor.m_tempActor to itself, and the base actor's Update calls CopyActor once the
    /// temporary actor's mesh list is filled; CopyActor then destroys the temporary object and
    /// clears the link.
    /// </summary>
    [HideInInspector]
    public Actor m_baseActor;
    [HideInInspector]
    public Actor m_tempActor;
    public Actor master;
    public enum RoleType
    {
        NONE,
        CONTROL,
        DPS,
        HEAL,
        SIEGE,
        ALL
    };
    public RoleType m_roleType;
    public ActorType m_actorType;
    public static bool shouldReduceRoleCD = true;
    protected Actor_State m_state;
    public int battleSkillStatus;
    private ObscuredFloat m_maxHp;
    private ObscuredFloat m_maxMp;
    private ObscuredFloat m_minAttack;
    private ObscuredFloat m_maxAttack;
    private ObscuredFloat m_armor;
    public Actor_State ActorState
    {
        get { return m_state; }
    }
    /// <summary>
    /// Only the DIE state counts as dead, so an actor at 0 HP that has not yet gone through
    /// ChangeState(DIE) is still reported alive.
    /// </summary>
    public bool IsDead()
    {
        if (ActorState == Actor_State.DIE)
        {
            return true;
        }
        return false;
    }
    [HideInInspector]
    public List<S_Skill> m_baseSkillDataList;
    [HideInInspector]
    public float m_transfromReadyTime;
    [HideInInspector]
    public float m_resetReadyTime;
    [HideInInspector]
    public S_Role m_roleData = null;
    public bool m_isInEditStatus;
    /// <summary>
    /// Returns 0 when the role data or its table row is missing, so callers comparing against
    /// specific IDs never match an actor that has no role data.
    /// </summary>
    public int HERO_ID
    {
        get
        {
            if (m_roleData == null || m_roleData.m_data == null)
            {
                return 0;
            }
            return (int)m_roleData.m_data.m_ID;
        }
    }
    [HideInInspector]
    public ObscuredInt m_nUseSkillNum = 0;
    [HideInInspector]
    public ObscuredInt m_nCanUsePreSkillNum = 0;
    [HideInInspector]
    public ObscuredFloat m_ContrlSkillCDTime = 0.0f;
    /// <summary>
    /// The getter and setter dereference m_roleData without a null check, so they need Init to have
    /// run. The setter clamps only the lower end: writing -25 stores -10, while writing 500 stores
    /// 500.
    /// </summary>
    public float ARMOR
    {
        get
        {
            return (float)m_roleData.m_rData.m_armor;
        }
        set
        {
            m_roleData.m_rData.m_armor = value;
            if ((float)m_roleData.m_rData.m_armor < -10)
            {
                m_roleData.m_rData.m_armor = -10;
            }
        }
    }
    [HideInInspector]
    public ObscuredInt m_nYingZhi = 0;
    /// <summary>
    /// The getter returns 0 when the role data is missing, and GetHpPercent relies on that to
    /// return 0 instead of dividing by zero. The setter does not re-clamp current HP, so lowering
    /// the maximum leaves HP above it until the next HP write.
    /// </summary>
    public float MAX_HP
    {
        get
        {
            if (m_roleData == null || m_roleData.m_rData == null)
            {
                return 0;
            }
            return m_roleData.m_rData.m_maxHp;
        }
        set
        {
            m_roleData.m_rData.m_maxHp = value;
        }
    }

    /// <summary>
    /// The setter clamps to [0, max HP]: with a maximum of 1000, writing 1200 stores 1000 and
    /// writing -50 stores 0. Every HP change in this class goes through this setter.
    /// </summary>
    public float HP
    {
        get
        {
            if (m_roleData == null || m_roleData.m_rData == null)
            {
                return 0;
            }
            return m_roleData.m_rData.m_currHp;
        }
        set
        {

            m_roleData.m_rData.m_currHp = value;

            if ((float)m_roleData.m_rData.m_currHp < 0)
            {
                m_roleData.m_rData.m_currHp = 0;
            }
            if ((float)m_roleData.m_rData.m_currHp > m_roleData.m_rData.m_maxHp)
            {
                m_roleData.m_rData.m_currHp = m_roleData.m_rData.m_maxHp;
            }
        }
    }
    /// <summary>
    /// Returns 0 when max HP is 0. Otherwise it returns HP / MAX_HP, clamped to 0..1; for example
    /// 250 / 1000 gives 0.25.
    /// </summary>
    public float GetHpPercent()
    {
        if (MAX_HP == 0)
        {
            return 0.0f;
        }
        return Mathf.Clamp(HP / MAX_HP, 0.0f, 1.0f);
    }

    /// <summary>
    /// Default 2.5. Init and CopyAtt push this value into the NavMeshAgent's speed.
    /// </summary>
    private ObscuredFloat m_speed = 2.5f;
    public float SPEED
    {
        get
        {
            return (float)m_speed;
        }
        set
        {
            m_speed = value;
        }
    }

    /// <summary>
    /// Default 8. Start copies it into the NavMeshAgent's acceleration when it finds the agent.
    /// </summary>
    private ObscuredFloat m_acceleration = 8.0f;
    public float ACCELERATION
    {
        get
        {
            return (float)m_acceleration;
        }
        set
        {
            m_acceleration = value;
        }
    }

    /// <summary>
    /// Default 240. Start copies it into the NavMeshAgent's angularSpeed.
    /// </summary>
    private ObscuredFloat m_angularSpeed = 240.0f;
    public float ANGULARSPEED
    {
        get
        {
            return (float)m_angularSpeed;
        }
        set
        {
            m_acceleration = value;
        }
    }

    //作为指示标志
    private ObscuredFloat m_attackRadius = 5.0f;
    private ObscuredFloat m_attackRadiusMin = 5.0f;
    //最人作用距离
    public float MAX_ATTACK_RADIUS
    {
        get
        {
            if (m_roleData == null || m_roleData.m_data == null)
            {
                return 0;
            }
            return m_roleData.m_data.m_AttackRange;
        }
    }
    public float MIN_ATTACK
    {
        get
        {
            return (float)m_roleData.m_rData.m_attack;
        }
        set
        {
            m_roleData.m_rData.m_attack = value;
        }
    }
    public float MAX_ATTACK
    {
        get
        {
            return (float)m_roleData.m_rData.m_attack;
        }
        set
        {
            m_roleData.m_rData.m_attack = value;
        }
    }
    
    public bool BossEffectImmune
    {
        get { return m_BossEffectImmune; }
        set { m_BossEffectImmune = value; }
    }

    public bool canBeTarget
    {
        get { return m_canBeTarget; }
        set { m_canBeTarget = value; }
    }

    /// <summary>
    /// The MainSkill properties dereference m_roleData.m_mainSkillData without checks, so they can
    /// only be used on actors whose role has a main skill.
    /// </summary>
    public short MainSkillLevel
    {
        get
        {
            return m_roleData.m_mainSkillData.m_level;
        }
    }

    public SkillData MainSkillData
    {
        get
        {
            return m_roleData.m_mainSkillData.m_data;
        }
    }

    public SkillValueData MainSkillValueData
    {
        get
        {
            return m_roleData.m_mainSkillData.m_valueData;
        }
    }

    /// <summary>
    /// Indexes m_skillDataList directly, so index must lie within that list or the indexer throws.
    /// </summary>
    public int GetSkillLevel( int index )
    {
        return m_roleData.m_skillDataList[index].m_level;
    }

    public SkillData GetSkillData( int index )
    {
        return m_roleData.m_skillDataList[index].m_data;
    }

    public SkillValueData GetSkillValueData( int index )
    {
        return m_roleData.m_skillDataList[index].m_valueData;
    }

    /// <summary>
    /// When above 0, CopyActor subscribes ActorTransfromFight and schedules a timer of
    /// m_transfromReadyTime seconds after the mesh swap.
    /// </summary>
    [HideInInspector]
    public int m_baseHeroID = -1;
    /// <summary>
    /// CopyActor reads this flag: false together with m_baseHeroID &lt;= 0 schedules the reset
    /// timer. ActorTransfromFight sets it back to true when the timer fires.
    /// </summary>
    [HideInInspector]
    public bool m_finishTransfrom = true;
    /// <summary>
    /// Position of this actor in the BattleScene's side lists. ActorStartFight sets it on
    /// insertion, and DestroyActor uses it to remove the entry and shift later actors' indices
    /// down.
    /// </summary>
    [HideInInspector]
    public int m_indexInStorage = -1;
    [HideInInspector]
    public int m_indexInFormation = -1;


    /// <summary>
    /// Re-runs setup on managers that may be missing: the skill and single AI managers exist only
    /// when Start ran in battle, hence the null checks. The HP bar is destroyed so UpdateHp
    /// rebuilds it from the prefab on its next call.
    /// </summary>
    public void initManagers()
    {
        if (m_skillManager != null)
        {
            m_skillManager.InitSkillManager();
        }
        if (m_singleAIManager != null)
        {
            m_singleAIManager.init();
        }
        if (m_meshRenderManager != null)
        {
            StartCoroutine(m_meshRenderManager.init());
        }
        destroyHpObject();
    }
    /// <summary>
    /// Read once in Start: when false, the hurt, skill and single AI managers are never created,
    /// and Update skips UpdateHp. Changing it after Start does not create or remove managers.
    /// </summary>
    private bool m_isInBattle = true;
    public bool isInBattle
    {
        get
        {
            return m_isInBattle;
        }
        set
        {
            m_isInBattle = value;
        }
    }
    /// <summary>
    /// Steps must run in this order. The managers are instantiated first, then parented and given
    /// m_actor. Only after that are the skill manager initialised and the event handlers
    /// subscribed, because those steps use managers that already know their actor. Out of battle,
    /// m_hurtManager, m_skillManager and m_singleAIManager stay null.
    /// </summary>
    void Start()
    {
        //actionmanager
        GameObject actionobj = Instantiate(m_actionManagerPrefab) as GameObject;
        m_actionManager = actionobj.GetComponent<ActionManager>();
        m_managerList.Add(m_actionManager);

        //movement prefab
        if (m_movementManagerPrefab == null)
        {
            m_movementManagerPrefab = Resources.Load("Manager/MovementManager") as GameObject;
        }
        GameObject movementobj = Instantiate(m_movementManagerPrefab) as GameObject;
        m_movementManager = movementobj.GetComponent<MovementManager>();
        m_managerList.Add(m_movementManager);

        //event prefab
        if (m_eventManagerPrefab == null)
        {
            m_eventManagerPrefab = Resources.Load("Manager/EventManager") as GameObject;
        }
        GameObject eventobj = Instantiate(m_eventManagerPrefab) as GameObject;
        m_eventManager = eventobj.GetComponent<EventManager>();
        m_managerList.Add(m_eventManager);

        //meshRender prefab
        if (m_meshRenderPrefab == null)
        {
            m_meshRenderPrefab = Resources.Load("Manager/MeshRenderManager") as GameObject;
        }
        GameObject meshrenderobj = Instantiate(m_meshRenderPrefab) as GameObject;
        m_meshRenderManager = meshrenderobj.GetComponent<MeshRenderManager>();
        m_managerList.Add(m_meshRenderManager);

        //battle event prefab
        if (m_battleEventAIPrefab == null)
        {
            m_battleEventAIPrefab = Resources.Load("Manager/MonsterAI/MonsterAIBase") as GameObject;
        }
        GameObject AIobj = Instantiate(m_battleEventAIPrefab) as GameObject;
        m_battleEventAIManager = AIobj.GetComponent<MonsterAIBase>();
        m_managerList.Add(m_battleEventAIManager);

        if (m_isInBattle)
        {
            //hurt
            if (m_hurtManagerPrefab == null)
            {
                m_hurtManagerPrefab = Resources.Load("Manager/HurtManager") as GameObject;
            }
            GameObject hurtobj = Instantiate(m_hurtManagerPrefab) as GameObject;
            m_hurtManager = hurtobj.GetComponent<HurtManager>();
            m_managerList.Add(m_hurtManager);

            //skill
            if (m_skillManagerPrefab == null)
            {
                m_skillManagerPrefab = Resources.Load("Manager/SkillManager") as GameObject;
            }
            GameObject skillobj = Instantiate(m_skillManagerPrefab) as GameObject;
            m_skillManager = skillobj.GetComponent<SkillManager>();
            m_managerList.Add(m_skillManager);

            //singleAI
            if (m_singleAIPrefab == null)
            {
                m_singleAIPrefab = Resources.Load("Manager/SingleAIManager") as GameObject;
            }
            GameObject singleAIobj = Instantiate(m_singleAIPrefab) as GameObject;
            m_singleAIManager = singleAIobj.GetComponent<SingleAIManager>();
            m_managerList.Add(m_singleAIManager);

        }
        // m_shadow must be assigned, because its Renderer is fetched here without a check; the
        // shadow's material is replaced for every actor.
        m_shadow.GetComponent<Renderer>().sharedMaterial = Resources.Load<Material>("Materials/TextureCombined_Transparent");

        for (int i = 0; i < m_managerList.Count; i++)
        {
            m_managerList[i].transform.parent = transform;
            m_managerList[i].m_actor = this;
        }

        // The agent is looked up only when nothing assigned one earlier. The nav radius is scaled
        // by local X: radius 0.5 at scale 2 gives 1.0. The stopping distance becomes the attack
        // range.
        if (m_navMeshAgent == null)
        {
            m_navMeshAgent = GetComponent<UnityEngine.NavMeshAgent>();

            if (m_navMeshAgent != null)
            {
                m_navRadius = m_navMeshAgent.radius * gameObject.transform.localScale.x;
                m_navMeshAgent.angularSpeed = ANGULARSPEED;
                m_navMeshAgent.acceleration = ACCELERATION;
                m_stoppingDistance = MAX_ATTACK_RADIUS;
                m_navMeshAgent.stoppingDistance = m_stoppingDistance;
            }
        }

        // Runs after the manager loop so the skill manager already has its m_actor. It is skipped
        // out of battle, where no skill manager exists.
        if (m_skillManager != null)
        {
            m_skillManager.InitSkillManager();
        }

        // DoActionOver turns the end of the born, win or show action into StayIdle.
        m_eventManager.ActionOverEvent += DoActionOver;


        // Skill-created actors get born and fight handlers plus timers, and take a share of the
        // master's stats. With a master MAX_HP of 10000 and OwnerAttAddition 0.2, MAX_HP gains
        // (int)2000. MAX_HP and HP are then reset to the new raw value, which does not pass
        // through the buff sum in GetAttribute.
        if (m_creatBySkill)
        {
            m_eventManager.ActorOnBorn += ActorBorn;
            m_eventManager.ActorOnStartFight += ActorStartFight;
            SetMonsterBornTimer();
            //owner att addition
            if (master != null && master.m_roleData != null)
            {
                m_roleData.m_attrList[(int)Actor.ActorAttribute.MAX_HP] += (int)(master.m_roleData.m_attrList[(int)Actor.ActorAttribute.MAX_HP] * m_creatBySkillParam.OwnerAttAddition);
                m_roleData.m_attrList[(int)Actor.ActorAttribute.PHY_ATTACK] += (int)(master.m_roleData.m_attrList[(int)Actor.ActorAttribute.PHY_ATTACK] * m_creatBySkillParam.OwnerAttAddition);
                m_roleData.m_attrList[(int)Actor.ActorAttribute.MAGIC_ATTACK] += (int)(master.m_roleData.m_attrList[(int)Actor.ActorAttribute.MAGIC_ATTACK] * m_creatBySkillParam.OwnerAttAddition);
                m_roleData.m_attrList[(int)Actor.ActorAttribute.PHY_DEFENCE] += (int)(master.m_roleData.m_attrList[(int)Actor.ActorAttribute.PHY_DEFENCE] * m_creatBySkillParam.OwnerAttAddition);
                m_roleData.m_attrList[(int)Actor.ActorAttribute.MAGIC_DEFENCE] += (int)(master.m_roleData.m_attrList[(int)Actor.ActorAttribute.MAGIC_DEFENCE] * m_creatBySkillParam.OwnerAttAddition);
                MAX_HP = (int)m_roleData.m_attrList[(int)Actor.ActorAttribute.MAX_HP];
                HP = (int)m_roleData.m_attrList[(int)Actor.ActorAttribute.MAX_HP];
            }
        }

        // m_LocalScale is captured after Init's table scale has been applied; UpdateActorScale
        // uses it as the base for all later size changes.
        Renderers = gameObject.GetComponentsInChildren<Renderer>();
        m_LocalScale = gameObject.transform.localScale;

        // Registers this actor as the replacement of its base actor. The base actor's Update calls
        // CopyActor once this actor's action manager reports meshes.
        if (m_baseActor != null)
        {
            m_baseActor.m_tempActor = this;
        }
    }

    /// <summary>
    /// Takes over the mesh, shadow, action, mesh render and single AI managers of another actor,
    /// destroying this actor's own. This actor keeps its skill manager but reinitialises it. The
    /// main skill cooldown is read before CopyAtt replaces the skill data and is written back under
    /// the new main skill's ID afterwards, so the remaining cooldown carries over.
    /// </summary>
    public void CopyActor(Actor actor)
    {
        float skillCdTime = 0.0f;

        if (m_roleData.m_mainSkillData != null)
        {
            skillCdTime = m_skillManager.GetSkillCDTime((int)m_roleData.m_mainSkillData.m_data.m_ID);
        }
        //copyAtt
        CopyAtt(actor);

        // If this actor is the selected enemy, the incoming mesh render manager is told to show
        // the selection before it replaces the current one.
        if (BattleScene.Active != null && BattleScene.Active.GetSelectEnemy() != null && BattleScene.Active.GetSelectEnemy() == this)
        {
            actor.m_meshRenderManager.SelectMonstor();
        }

        // The incoming mesh and base mesh objects are reparented under this transform. They
        // therefore survive the destruction of the temporary actor's GameObject at the end of this
        // method.
        Destroy(m_meshObject);
        m_meshObject = actor.m_meshObject;
        m_meshObject.transform.parent = transform;
        
        for (int i = 0; i < m_BaseMeshObjList.Count; i++)
        {
            Destroy(m_BaseMeshObjList[i]);
        }
        
        m_BaseMeshObjList.Clear();
        
        for (int i = 0; i < actor.m_BaseMeshObjList.Count; i++)
        {
            m_BaseMeshObjList.Add(actor.m_BaseMeshObjList[i]);
            actor.m_BaseMeshObjList[i].transform.parent = transform;
        }
        
        // Bind-point entries that referenced the old shadow are pointed at the incoming shadow
        // before the old shadow is destroyed.
        for (int i = 0; i < BoxAndPointList.Count; i++)
        {
            if (BoxAndPointList[i].go == m_shadow )
            {
                BoxAndPointList[i].go = actor.m_shadow;
            }
        }
        
        Destroy(m_shadow);
        m_shadow = actor.m_shadow;
        m_shadow.transform.parent = transform;

        Destroy(m_actionManager.gameObject);
        m_actionManager = actor.m_actionManager;
        m_actionManager.transform.parent = transform;
        m_actionManager.m_actor = this;

        Destroy(m_meshRenderManager.gameObject);
        m_meshRenderManager = actor.m_meshRenderManager;
        m_meshRenderManager.transform.parent = transform;
        m_meshRenderManager.m_actor = this;

        // The skill manager is reset before the AI manager swap and initialised after it.
        // Initialisation therefore sees both the new skill data from CopyAtt and the new single AI
        // manager.
        m_skillManager.ResetSkillManager();

        Destroy(m_singleAIManager.gameObject);
        m_singleAIManager = actor.m_singleAIManager;
        m_singleAIManager.transform.parent = transform;
        m_singleAIManager.m_actor = this;

        m_skillManager.InitSkillManager();
        m_skillManager.SetSkillCDTime((int)m_roleData.m_mainSkillData.m_data.m_ID, skillCdTime);

        BoxAndPointList = actor.BoxAndPointList;
        BodyMeshList = actor.BodyMeshList;
        Weapon1MeshList = actor.Weapon1MeshList;
        Weapon2MeshList = actor.Weapon2MeshList;

        if (m_baseHeroID > 0)
        {
            m_eventManager.ActorOnTransfromFight += ActorTransfromFight;
            SetHeroTransfromTimer();
        }
        if (!m_finishTransfrom && m_baseHeroID <= 0)
        {
            m_eventManager.ActorOnTransfromFight += ActorTransfromFight;
            ResetSetHeroMeshTimer();
        }
        Renderers = gameObject.GetComponentsInChildren<Renderer>();
        // Every component taken over above has already been reparented to this actor, so
        // destroying the temporary GameObject removes only what was left on it.
        Destroy(m_tempActor.gameObject);
        m_tempActor = null;

        // The born action is replayed only while a battle or show scene is fighting; DoActionOver
        // switches to idle once that action ends.
        if (BattleScene.Active && BattleScene.Active.m_currStatus == BattleScene.Status.Fighting)
        {
            ChangeState(Actor_State.BORN);
            m_actionManager.Play(Global.ActionBorn);
        }
        else if (ShowScene.Active && ShowScene.Active.m_currStatus == ShowScene.Status.Fighting)
        {
            ChangeState(Actor_State.BORN);
            m_actionManager.Play(Global.ActionBorn);
        }
    }
    /// <summary>
    /// Copies the incoming role data into a new S_Role, applies the table scale, adds user
    /// attributes by tag and applies talent and mode buffs. It then sets both max and current HP to
    /// the buffed maximum. m_tag is read from the GameObject tag first, so the tag must be set
    /// before calling.
    /// </summary>
    public void Init(S_Role roleData)
    {
        m_tag = gameObject.tag;
        if (roleData != null && roleData.m_tableID > 0)
        {
            BaseAttributeData baseAttData = DataTables.GetBaseAttributeData(roleData.m_tableID);
            // Only a positive table scale is applied, multiplying the current local scale: a scale
            // of 1.5 on (1,1,1) gives (1.5,1.5,1.5).
            if (baseAttData.m_Scale > 0)
            {
                gameObject.transform.localScale *= baseAttData.m_Scale;
            }
        }
        m_roleData = new S_Role(roleData, true);
        
        // Enemies receive user attributes with mode 2 only in the five listed fight types; in any
        // other fight type they receive none. Myself actors always receive mode 1.
        if (m_tag == "Enemy")//用战报的爆属性
        {
            if (ClientDataManager.CurrNewPlayerData.m_FightType == FightType.Arena)
            {
                ClientDataManager.CurrNewPlayerData.AddUserAttribute(m_roleData, 2);
            }
            else if (ClientDataManager.CurrNewPlayerData.m_FightType == FightType.WarExpedition)
            {
                ClientDataManager.CurrNewPlayerData.AddUserAttribute(m_roleData, 2);
            }
            else if (ClientDataManager.CurrNewPlayerData.m_FightType == FightType.None)
            {
                ClientDataManager.CurrNewPlayerData.AddUserAttribute(m_roleData, 2);
            }
            else if (ClientDataManager.CurrNewPlayerData.m_FightType == FightType.SocialMember)
            {
                ClientDataManager.CurrNewPlayerData.AddUserAttribute(m_roleData, 2);	
            }
	        else if (ClientDataManager.CurrNewPlayerData.m_FightType == FightType.CrossCompet)
			{
				ClientDataManager.CurrNewPlayerData.AddUserAttribute(m_roleData, 2);
            }
		}
        else if (m_tag == "Myself")//用自己的爆属性
        {
            ClientDataManager.CurrNewPlayerData.AddUserAttribute(m_roleData, 1);
        }
        //WarExpedition:用缓存的随机的BUFFID
        if (m_tag == "Myself" && ClientDataManager.CurrNewPlayerData.m_FightType == FightType.WarExpedition)
        {
            int buffId = ClientDataManager.CurrNewPlayerData.m_WarExpeditionBuffId;
            if (buffId > 0)
            {
                addTalentBuffToActor(buffId);
            }
        }
        //魔域遭遇战：用传进来的BuffId
        if (m_tag == "Myself" && ClientDataManager.CurrNewPlayerData.m_FightType == FightType.WarComeing)
        {
            int buffId = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffID;
            if (buffId>0)
            {
                addTalentBuffToActor(buffId);
            }
        }

        // Each activated talent maps through its talent group row to a buff ID, which is added
        // like any other talent buff.
        List<ObscuredInt> talentID = m_roleData.m_ActivatedTalentID;
        if (talentID != null && talentID.Count > 0)
        {
            for (int i = 0; i < talentID.Count; i++)
            {
                int buffID = DataTables.GetTalentGroupData(talentID[i]).m_BuffID;
                addTalentBuffToActor(buffID);
            }
        } 
        // Lets every current buff write its attribute changes into the copied role data before HP
        // is derived from it.
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                buff.addAttributeByAttributeBuff(m_roleData);
                buff.addPreAttributeBuff(m_roleData);
            }
        }
        // Both values come from GetAttribute, so buff bonuses on max HP count and the actor starts
        // at full buffed HP.
        m_roleData.m_rData.m_maxHp = GetAttribute((int)ActorAttribute.MAX_HP);
        m_roleData.m_rData.m_currHp = GetAttribute((int)ActorAttribute.MAX_HP);

        // Only runs when an agent is already assigned. Start looks the agent up later, so on a
        // first Init this block may be skipped.
        if (m_navMeshAgent !=null)
        {
            m_navMeshAgent.speed = SPEED;
            m_navMeshAgent.stoppingDistance = m_stoppingDistance;
        }
    }
    /// <summary>
    /// Assigns the other actor's skill list and main skill references to this actor's role data. It
    /// also takes that actor's speed and stopping distance; m_navMeshAgent must not be null.
    /// </summary>
    public void CopyAtt(Actor actor)
    {
        m_roleData.m_skillDataList = actor.m_roleData.m_skillDataList;
        m_roleData.m_mainSkillData = actor.m_roleData.m_mainSkillData;
        m_navMeshAgent.speed = actor.SPEED;
        m_stoppingDistance = actor.m_stoppingDistance;
        m_navMeshAgent.stoppingDistance = actor.m_stoppingDistance;
    }

    /// <summary>
    /// The HP bar, shadow, selection ring, mesh render and look-at update every frame, even while
    /// frozen. Freezing returns before the state dispatch, so a frozen actor's effects stop
    /// following their nodes and its scale animation pauses.
    /// </summary>
    void Update()
    {
        if (m_isInBattle)
        {
            UpdateHp();
        }
        UpdateShadow();
        UpdateSelectFlag();
        UpdateMeshRender();
        UpdateLookAt();
        
        // The temporary actor counts as ready only once its action manager has loaded at least one
        // mesh object.
        if (m_tempActor != null && m_tempActor.m_actionManager.m_meshObjectList.Count > 0)
        {
            CopyActor(m_tempActor);
        }
        // Freeze can come from FreezeActor or from the mesh render manager's own frozen flag;
        // either one halts the state logic.
        if (m_actorFreeze || m_meshRenderManager.IsFrezz())
        {
            return;
        }
       
        switch (m_state)
        {
            case Actor_State.BORN:
                break;
            case Actor_State.MOVE:
                if (m_actorType != ActorType.Box)
                {
                    m_movementManager.MovementUpdate();
                }
                break;
            case Actor_State.SKILL:
                m_skillManager.SkillUpdate();
                break;
            case Actor_State.HURT:
                m_hurtManager.HurtUpdate();
                break;
            case Actor_State.DIE:
                DieUpdate();
                break;
        }
        UpdateEffect();
        UpdateActorScale();
    }

    [HideInInspector]
    public ObscuredBool m_actorFreeze = false;//单位暂停
    [HideInInspector]
    public ObscuredBool m_bulletFreeze = false;//子弹暂停
    /// <summary>
    /// Sets freeze flags and suspends actions and movement. FreezeTime is passed only to the
    /// particle pause calls; the actor stays frozen until ActiveActor is called. With bulletFreeze,
    /// each non-null bullet is suspended and its particles paused as well.
    /// </summary>
    public void FreezeActor(bool bulletFreeze,float FreezeTime)
    {
        if (bulletFreeze)
        {
            m_bulletFreeze = true;
            for (int i = 0; i < m_bulletList.Count; i++)
            {
                if (m_bulletList[i] == null)
                {
                    continue;
                }
                m_bulletList[i].Suspend();
                if (m_bulletList[i].gameObject != null)
                {
                    GlobalFunction.ShurikenSystemsPause(m_bulletList[i].gameObject, FreezeTime);
                }
            }
            GlobalFunction.ShurikenSystemsPause(gameObject, FreezeTime);
        }
        m_actorFreeze = true;
        m_actionManager.Suspend();
        m_movementManager.FreezeMovement();
    }
    /// <summary>
    /// Returns true when any buff with time left has a success-effect behavior whose function ID is
    /// 44; buffs with no success effect, marked by ID 0, never count.
    /// </summary>
    public bool isOtherFrezzBuff()
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                int skillBehaviorParaId = buff.m_BufferAddSuceefullEffectId;
                SkillBehaviorParaData data = DataTables.GetSkillBehaviorParaData(skillBehaviorParaId);
                if (skillBehaviorParaId != 0 && (int)data.m_FunctionId == 44 && buff.m_BufferLifeTime>0.0f)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Undoes FreezeActor: bullets and particles resume only if the bullet flag was set, then the
    /// actor flag clears and actions and movement resume.
    /// </summary>
    public void ActiveActor()
    {
        if (m_bulletFreeze)
        {
            m_bulletFreeze = false;
            for (int i = 0; i < m_bulletList.Count; i++)
            {
                if (m_bulletList[i] == null)
                {
                    continue;
                }
                m_bulletList[i].Resume();
                if (m_bulletList[i].gameObject != null)
                {
                    GlobalFunction.ShurikenSystemsPlay(m_bulletList[i].gameObject);
                }
            }
            GlobalFunction.ShurikenSystemsPlay(gameObject);
        }
        m_actorFreeze = false;
        m_actionManager.Resume();
        m_movementManager.ActiveMovement();
    }


    /// <summary>
    /// Default 0.2. Start overwrites it with MAX_ATTACK_RADIUS when it finds a NavMeshAgent.
    /// </summary>
    [HideInInspector]
    public float m_stoppingDistance = 0.2f;

    protected bool m_updateAnimPosition = false;
    protected Vector3 m_animPosition = Vector3.zero;
    /// <summary>
    /// Setting this only records the target and raises m_updateAnimPosition. The transform moves in
    /// the next UpdateActorPos.
    /// </summary>
    public Vector3 AnimPosition
    {
        get { return m_animPosition; }
        set 
        {
            m_updateAnimPosition = true;
            m_animPosition = value;
        }
    }
    /// <summary>
    /// Applying the position in LateUpdate runs it after this frame's Update calls have set
    /// AnimPosition.
    /// </summary>
    void LateUpdate()
    {
        UpdateActorPos();
    }
    protected int m_delayFrame = 0;
    /// <summary>
    /// Moves the actor to the pending animation position once, then refreshes the shadow, selection
    /// ring and HP bar so they match the new position in the same frame. The flag is cleared, so a
    /// second call in the same frame does nothing.
    /// </summary>
    public void UpdateActorPos()
    {
        if (m_updateAnimPosition)
        {
            transform.position = m_animPosition;
            m_updateAnimPosition = false;

            UpdateShadow();
            UpdateSelectFlag();
            UpdateHp();
        }
    }

    /// <summary>
    /// Runs the exit step of the old state and then the entry step of the new one. Staying in MOVE
    /// or SKILL does not suspend movement or stop the skill. Every call, including one into the
    /// same state, is broadcast to the battle event AI.
    /// </summary>
    protected void ChangeState(Actor_State state)
    {
        switch (m_state)
        {
            case Actor_State.BORN:
                break;
            case Actor_State.MOVE:
                if (state != Actor_State.MOVE)
                {
                    m_movementManager.Suspend();
                }
                break;
            case Actor_State.SKILL:
                if (state != Actor_State.SKILL)
                {
                    m_skillManager.StopCurrentSkill();
                }
                break;
            case Actor_State.HURT:
                break;
            case Actor_State.DIE:
                break;
            case Actor_State.WIN:
                break;
        }

        m_state = state;
        switch (state)
        {
            case Actor_State.BORN:
                break;
            case Actor_State.MOVE:
                m_movementManager.Resume();
                break;
            case Actor_State.SKILL:
                break;
            case Actor_State.HURT:
                m_movementManager.Suspend();
                break;
            case Actor_State.DIE:
                EnterDieState();
                break;
            case Actor_State.WIN:
                EnterWinState();
                break;
        }
        m_battleEventAIManager.BroadcastOnChangeState(m_state);
    }
    /// <summary>
    /// Seconds the overhead HP bar stays visible after each hit or cure.
    /// </summary>
    protected float m_hpBarTime = 3.0f;                                       // 头顶的血条显示多长时间

    private void EnterWinState()
    {
        destroyBuffer();
    }
    /// <summary>
    /// Destroys every tracked effect object and every buff, leaving both lists empty.
    /// </summary>
    public void ClearEffectBelongActor()
    {
        for (int i = 0; i < m_effectList.Count; i++)
        {
            Destroy(m_effectList[i].effect);
        }
        m_effectList.Clear();
        destroyBuffer();
    }
    /// <summary>
    /// Stops movement, tells the battle scene, plays the dead animation and sound, and destroys
    /// tracked effects and buffs. The nav radius drops to 0 so the body no longer pushes other
    /// agents away.
    /// </summary>
    private void EnterDieState()
    {
        m_movementManager.StopCurrMovement();

        if (BattleScene.Active)
        {
            BattleScene.Active.ResetWhenActorDie(this);
        }

        m_actionManager.CrossFade("dead");
        GlobalFunction.GetSoundManager().PlaySoundEffect(m_deadSound);

        for (int i = 0; i < m_effectList.Count; i++)
        {
            Destroy(m_effectList[i].effect);
        }
        m_effectList.Clear();

        m_navMeshAgent.radius = 0.0f;
        destroyBuffer();
    }
    protected GameObject m_hpObject;
    protected Vector3 m_hpScale;

    /// <summary>
    /// After this call, UpdateHp creates a fresh bar from the prefab the next time it runs.
    /// </summary>
    public void destroyHpObject()
    {
        Destroy(m_hpObject);
        m_hpObject = null;
    }
    /// <summary>
    /// Countdown in seconds for the HP bar; non-lethal damage and direct cures reset it to
    /// m_hpBarTime, and the bar is shown while it is above 0.
    /// </summary>
    protected float m_lastBeHurtTime = 0;
    protected bool m_isShowHp = true;

    /// <summary>
    /// DieUpdate counts this down, 5 seconds, only after the dead animation has been seen playing;
    /// at 0, non-Myself actors fade out.
    /// </summary>
    private float m_deadTime = 5;
    private bool IsPlayDeadAnim = false;

    /// <summary>
    /// Creates the overhead bar on first use, chosen by tag, and shows it while the hurt countdown
    /// runs. It rotates the bar toward the camera, scales it with distance and places it above the
    /// toes' midpoint. It also drains AccumulativeDamage into manual skill cooldown cuts and
    /// broadcasts the HP percent on every call that has a bar.
    /// </summary>
    private void UpdateHp()
    {
        if (Camera.main == null)
        {
            return;
        }
        if (m_hpObject == null)
        {
            if (gameObject.CompareTag("Myself"))
            {
                m_hpObject = Instantiate(Resources.Load("Effect/DynamicEffect/HPAndMP_Myself")) as GameObject;
            }
            else
            {
                m_hpObject = Instantiate(Resources.Load("Effect/DynamicEffect/HPAndMP_Enemy")) as GameObject;
            }
            if (m_hpObject)
            {
                m_hpObject.transform.parent = transform;
                m_hpScale = m_hpObject.transform.localScale;
                if (BattleScene.Active is BattleSceneTutorial )
                {
                    Utility.SetLayerRecursively(m_hpObject, LayerMask.NameToLayer("Myself"));
                }
            }
        }
        if (m_hpObject)
        {
            if(m_isShowHp && m_lastBeHurtTime > 0)
            {
                m_lastBeHurtTime -= Time.deltaTime;
                if (m_hpObject.activeSelf == false)
                {
                    m_hpObject.SetActive(true);
                }

                m_hpObject.transform.rotation = Camera.main.transform.rotation;
                
                Transform hpTransform = m_hpObject.transform.FindChild("Hp");
                Transform hpBarTransform = m_hpObject.transform.FindChild("HpBar");
                Transform mpTransform = m_hpObject.transform.FindChild("Mp");
                Transform mpBarTransform = m_hpObject.transform.FindChild("MpBar");

                // The Head bind point is checked first; without one, the method logs an error and
                // returns before positioning or sizing the bar or draining damage.
                List<GameObject> Head = GetNodeListByName("Head");
                if (Head.Count < 1)
                {
                    Debug.LogError(m_meshObject.name + " Head Node is missing ");
                    return;
                }

                float npcHeight = (m_navMeshAgent.height) * gameObject.transform.localScale.x;

                float distance = Vector3.Distance(Camera.main.transform.position, transform.position);
                // Beyond 5 units the bar grows by 10 percent per extra unit: at distance 15 it
                // becomes 1 + 10 * 0.1 = 2 times its prefab scale.
                float bili = 1;
                if (distance > 5)
                {
                    bili = 1 + (distance - 5) * 0.1f;
                }

                m_hpObject.transform.localScale = m_hpScale * bili;

                GameObject hpObject = hpTransform.gameObject;
                GameObject mpObject = mpTransform.gameObject;

                float hpRatio = GetHpPercent();
                // The fill width is half the HP ratio: 40 percent HP gives an X scale of 0.2.
                hpObject.transform.localScale = new Vector3(0.5f * hpRatio,
                                                            0.5f,
                                                            0.5f);
                GameObject leftGo = GetNodeListByNameFirst("Toe1");
                GameObject rightGo = GetNodeListByNameFirst("Toe2");
                Vector3 barPos = Vector3.zero;
                if (leftGo && rightGo)
                {
                    Vector3 leftpos = leftGo.transform.position;
                    Vector3 rightpos = rightGo.transform.position;

                    barPos = (leftpos + rightpos) / 2.0f;
                    // The bar height is the agent height times the actor's X scale, added to the
                    // actor's Y, so taller or scaled-up actors get higher bars.
                    barPos.y = npcHeight + transform.position.y;
                }

                if (hpBarTransform)
                {
                    hpBarTransform.transform.position = new Vector3(barPos.x, barPos.y + 0.15f * transform.localScale.x, barPos.z);
                    // Shifts the fill left by half the width difference so its left edge stays on
                    // the bar's left edge: a bar scale of 0.5 and a fill scale of 0.2 give an
                    // offset of 0.15.
                    float width = (hpBarTransform.localScale.x - hpTransform.localScale.x) / 2.0f;
                    hpTransform.localPosition = new Vector3(hpBarTransform.localPosition.x - width, hpBarTransform.localPosition.y, hpBarTransform.localPosition.z);
                }
                else
                {
                    Debug.LogError("HpBar is missing");
                }
                if (mpBarTransform)
                {
                    mpBarTransform.transform.position = new Vector3(barPos.x, barPos.y + 0.07f, barPos.z);
                    float spWidth = (mpBarTransform.localScale.x - mpTransform.localScale.x) / 2.0f;
                    mpTransform.localPosition = new Vector3(mpBarTransform.localPosition.x - spWidth, mpBarTransform.localPosition.y, mpBarTransform.localPosition.z);
                }
                else
                {
                    Debug.LogError("MpBar is missing");
                }
            }
            else
            {
                if (m_hpObject.activeSelf == true)
                {
                    m_hpObject.SetActive(false);
                }
            }
            // A dead or empty bar is hidden. Otherwise the loop below turns accumulated damage
            // into skill cooldown cuts.
            if (GetHpPercent() <= 0.0f)
            {
                m_hpObject.SetActive(false);
            }
            else
            {
                // Each LifePecentByDamage percent of MAX_HP in accumulated damage cuts manual
                // skill cooldown once and is subtracted. With MAX_HP 1000, 10 percent and 350
                // accumulated, three cuts happen and 50 carries over. At most 19 cuts happen per
                // call, and the rest waits for the next frame. Without a skill manager, the damage
                // only accumulates.
                float hpRatio = AccumulativeDamage / MAX_HP;
                if (m_skillManager != null)
                {
                    int forCount = 1;
                    while (hpRatio >= ClientDataManager.CurrNewPlayerData.LifePecentByDamage * 0.01f)
                    {
                        AccumulativeDamage = AccumulativeDamage - MAX_HP * ClientDataManager.CurrNewPlayerData.LifePecentByDamage * 0.01f;
                        m_skillManager.ReduceManualSkillCD(ClientDataManager.CurrNewPlayerData.ReduceSkillCDTime);
                        hpRatio = AccumulativeDamage / MAX_HP;
                        forCount++;
                        if (forCount > 19)
                        {
                            break;
                        }
                    }
                }
            }
            m_battleEventAIManager.BroadcastOnHpPercentUpdate(GetHpPercent());
        }
    }
    
    /// <summary>
    /// Places the shadow at the midpoint of the two toe bind points, at the actor's own height. If
    /// either toe is missing, the shadow stays where it is.
    /// </summary>
    private void UpdateShadow()
    {
        if (m_shadow != null)
        {
            GameObject leftGo = GetNodeListByNameFirst("Toe1");
            GameObject rightGo = GetNodeListByNameFirst("Toe2");

            if (leftGo && rightGo)
            {
                Vector3 leftpos = leftGo.transform.position;
                Vector3 rightpos = rightGo.transform.position;

                Vector3 spPos = (leftpos + rightpos) / 2.0f;
                spPos.y = transform.position.y;

                m_shadow.transform.position = spPos;
            }
        }
    }

    /// <summary>
    /// Clears the battle scene's enemy selection if it points at this actor and no fade is running.
    /// It waits until the dead animation is seen playing, then counts m_deadTime down and fades out
    /// non-Myself actors. Weapons are destroyed on every call.
    /// </summary>
    private void DieUpdate()
    {
        if (BattleScene.Active && BattleScene.Active.GetSelectEnemy() != null && BattleScene.Active.GetSelectEnemy() == this )
        {
            if (!m_meshRenderManager.IsFadeOut())
            {
                m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.BASE);
                BattleScene.Active.ClearSelectEnemyData();
            }
        }
        if (IsPlayDeadAnim)
        {
            m_deadTime -= Time.deltaTime;
            if (m_deadTime <= 0 )
            {
                if (!gameObject.CompareTag("Myself"))
                    ActorDieFadeOut();
            }
        }
        else
        {
            if (m_actionManager.IsPlaying("dead"))
            {
                IsPlayDeadAnim = true;	
            }	
        }
        m_meshRenderManager.DestroyActorAllWeapon();
    }

    [HideInInspector]
    public List<Bullet> m_bulletList = new List<Bullet>();
    
    /// <summary>
    /// Calls Destroy on each non-null buff from back to front, then empties the list.
    /// </summary>
    public void destroyBuffer()
    {
        for (int i = m_buffList.Count - 1; i >= 0 ; i--)
        {
            if (m_buffList[i]!= null)
            {
				m_buffList[i].Destroy();
			}
        }
        m_buffList.Clear();
    }

    /// <summary>
    /// Adds each buff's contribution to the stored attribute. The stored value is cast to int
    /// first, so 123.7 becomes 123. Every buff receives that same base value, so two buffs add
    /// their contributions side by side rather than one applying on top of the other.
    /// </summary>
    public float GetAttribute(int type)
    {
        float buffValue = 0;
        float currentAttribute = (int)m_roleData.m_attrList[type];
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            if (m_buffList[i] != null)
            {
                buffValue += m_buffList[i].ProcessBufferCareAttribute(currentAttribute, type);
            }
        }
        float finalResult = buffValue + currentAttribute;
        return finalResult;
    }
    /// <summary>
    /// Same sum as above, but over a caller-supplied base value instead of the stored attribute.
    /// </summary>
    public float GetAttribute(float baseValue,int type)
    {
        float buffValue = 0;
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            if (m_buffList[i] != null)
            {
                buffValue += m_buffList[i].ProcessBufferCareAttribute(baseValue, type);
            }
        }
        float finalResult = buffValue + baseValue;
        return finalResult;
    }
    /// <summary>
    /// Passes the damage through each buff's shield handler from back to front, each taking the
    /// amount left by the previous one. Once the amount reaches 0 or below, the remaining buffs are
    /// not asked.
    /// </summary>
    public float FixByShield(float damage)
    {
        float tDamage = damage;
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            if (m_buffList[i] != null)
            {
                tDamage = m_buffList[i].ProcessBufferCareShield(tDamage);
                if (tDamage <= 0)
                {
                    break;
                }
            }
        }
        return tDamage;
    }

    /// <summary>
    /// Snapshots the buffs and fires those bound to being hurt. A hurt-count buff fires once
    /// m_DamageCount exceeds Param1, and the counter is then reset. A hurt-rate buff rolls
    /// Random.Range(0, 100), which gives 0 to 99, and fires when the roll is at most Param1, so
    /// Param1 30 fires for 31 of the 100 outcomes. Param2 picks the behavior data.
    /// </summary>
    public void HandleTriggerByHitBuff(Actor attacker)
    {
        if (m_tmpList.Count > 0)
        {
            return;
        }
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_tmpList.Add(m_buffList[i]);
        }
        for (int i = m_tmpList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_tmpList[i];
            if (buff == null)
            {
                continue;
            }
            if (buff.m_isRemove)
            {
                continue;
            }
            //受伤累计伤害达到
            if (buff.isHurtNumBound())
            {
                // int.Parse throws if Param1 or Param2 is not an integer, which would abort the
                // pass before m_tmpList is cleared.
                if (m_DamageCount > int.Parse(buff.m_BufferData.m_Param1))
                {
                    m_DamageCount = 0;
                    ActorData actorData = GlobalFunction.CreateActorData(this, attacker, int.Parse(buff.m_BufferData.m_Param2));
                    buff.RefreshBuffer(attacker != null ? attacker.gameObject : null, gameObject, actorData);
                }
            }          
            else if (buff.isHurtRateBound())
            {
                int rateToTriggerSkill = Random.Range(0, 100);
                if (rateToTriggerSkill <= int.Parse(buff.m_BufferData.m_Param1))
                {
                    ActorData actorData = GlobalFunction.CreateActorData(this, attacker, int.Parse(buff.m_BufferData.m_Param2));
                    buff.RefreshBuffer(attacker != null ? attacker.gameObject : null, gameObject, actorData);
                }
            }
        }
        m_tmpList.Clear();
    }

    /// <summary>
    /// Runs the damage pipeline: scene and invincibility checks, the crit buff hook, hurt-state
    /// avoidance, shields, the damage share with stone actors, then HP loss. Afterwards come hit
    /// buffs, the floating number, the damage event and the death sequence. It returns the damage
    /// after shields and share; HP is not reduced inside RecruitScene, but the other steps still
    /// run.
    /// </summary>
    public float OnApplyDamage(float damage, Actor attacker,ActorData data,bool isCrit,bool isShake = false)
    {
        if(!Application.loadedLevelName.Contains("RecruitScene") )
        {
            // Outside RecruitScene, damage arriving while a battle scene exists but is not
            // fighting is ignored and reported as 0.
            if (BattleScene.Active != null && BattleScene.Active.m_currStatus != BattleScene.Status.Fighting)
            {
                return 0;
            }
        }
        if (IsWudiBuff())
        {
            return 0;
        }
        if (isCrit)
        {
            shouldAddCritWhenCrited();
        }
        // While hurt, the hurt manager may declare the current hurt type damage-avoiding, which
        // cancels the whole hit.
        if (m_hurtManager && m_state == Actor_State.HURT)
        {
            bool isAvoid = m_hurtManager.CurrTypeIsAvoidDamage();
            if (isAvoid)
            {
                return 0;
            }
        }
        float finalDamage = FixByShield(damage);
        // A living stone actor with the same tag, other than this actor, takes a share of the hit:
        // with a reduce value of 0.3 and 100 damage, the stone takes 30 through its own
        // OnApplyDamage and this actor keeps 70. The check on this != stone stops the stone from
        // splitting its own share. The enemy stone below applies to the reduced amount.
        if (BattleScene.Active != null && BattleScene.Active.MyselfStoneActor != null &&
            BattleScene.Active.MyselfStoneActor != this &&
            !BattleScene.Active.MyselfStoneActor.IsDead() &&
            BattleScene.Active.MyselfStoneActor.CompareTag(m_tag)
            && BattleScene.Active.MyselfStoneDamageReduce > 0.0f &&
            damage > 0.0f
            && BattleScene.Active.MyselfStoneDamageReduce <= 1.0f
            )
        {
            float oldValue = finalDamage;
            float reduce_damage = BattleScene.Active.MyselfStoneDamageReduce * oldValue;
            finalDamage = (1.0f - BattleScene.Active.MyselfStoneDamageReduce) * oldValue;
            BattleScene.Active.MyselfStoneActor.OnApplyDamage(reduce_damage, attacker, data, isCrit, false);
        }
        if (BattleScene.Active != null && BattleScene.Active.EnemyStoneActor != null && 
            BattleScene.Active.EnemyStoneActor != this && 
            !BattleScene.Active.EnemyStoneActor.IsDead() &&
            BattleScene.Active.EnemyStoneActor.CompareTag(m_tag)
            && BattleScene.Active.EnemyStoneDamageReduce > 0.0f &&
            damage > 0.0f
            && BattleScene.Active.EnemyStoneDamageReduce <= 1.0f
            )
        {
            float oldValue = finalDamage;
            float reduce_damage = BattleScene.Active.EnemyStoneDamageReduce * oldValue;
            finalDamage = (1.0f - BattleScene.Active.EnemyStoneDamageReduce) * oldValue;
            BattleScene.Active.EnemyStoneActor.OnApplyDamage(reduce_damage, attacker, data, isCrit,false);
        }
        if (finalDamage > 0)
        {
            AccumulativeDamage += finalDamage;
        }
        if (isCrit && finalDamage > 0)
        {
            // attacker.gameObject is read without a null check, so a critical hit with positive
            // damage needs an attacker.
            m_eventManager.RespondEvent(EventManager.Event_Type.ActorOnCauseCrit, attacker.gameObject);
        }
        // A not-dead buff caps lethal damage so one HP remains: with HP 50 and damage 80, the
        // final damage becomes 49, and the death-damage event below no longer fires.
        if (HP - finalDamage < 0 && IsNotDeadAddBuff())
        {
            finalDamage = HP - 1.0f;
        }
        if (HP - finalDamage < 0)
        {
            m_eventManager.RespondEvent(EventManager.Event_Type.ActorOnBeDeathDamage, gameObject);
        }
        //招募演示期间最后伤害
        if (!Application.loadedLevelName.Contains("RecruitScene"))
        {
            HP -= finalDamage;
        }
        
        // After the HP deduction, the counter is capped at the remaining HP, so it never exceeds
        // what the actor still has.
        m_DamageCount += finalDamage;
        if (m_DamageCount >= HP)
        {
            m_DamageCount = HP;
        }
        HandleTriggerByHitBuff(attacker);
        if (BattleScene.Active)
        {
            if (BattleScene.Active.m_showHPChangeAnimation && attacker != null)
            {
                // The floating number is skipped only for positive damage from an attacker with
                // the same tag. In a battle scene, a null attacker also skips it.
                if ((finalDamage > 0 && gameObject.CompareTag(attacker.m_tag)) == false)
                {
                    HPChangeAnimation(finalDamage, isCrit,isShake);
                }
            }
        }
        else if (ShowScene.Active)
        {
            HPChangeAnimation(finalDamage, isCrit, isShake);
        }
        m_eventManager.RespondEvent(EventManager.Event_Type.ActorOnApplyDamage, (object)finalDamage);
        // At 0 HP, a dying stone actor is cleared from the battle scene so it stops sharing
        // damage. The rest of the death sequence runs only if the actor is not already dead, so
        // later hits on a corpse cannot repeat it.
        if (HP <= 0)
        {
            if (BattleScene.Active != null)
            {
                if ( gameObject.CompareTag("Myself") &&
                    BattleScene.Active.MyselfStoneActor != null && 
                    BattleScene.Active.MyselfStoneActor == this)
                {
                    BattleScene.Active.MyselfStoneActor = null;
                    BattleScene.Active.MyselfStoneDamageReduce = 0.0f;
                }
                else if ( gameObject.CompareTag("Enemy") &&
                    BattleScene.Active.EnemyStoneActor != null &&
                    BattleScene.Active.EnemyStoneActor == this )
                {
                    BattleScene.Active.EnemyStoneActor = null;
                    BattleScene.Active.EnemyStoneDamageReduce = 0.0f;
                }
            }
            if (!IsDead())
            {
                // Die buffs run before the state change to DIE, because EnterDieState destroys
                // every buff.
                ActorDieBuffEvent(attacker);
                ChangeState(Actor_State.DIE);
                if (attacker != null)
                {
                    attacker.KillActorEvent();
                }
                m_battleEventAIManager.BroadcastOnDie(attacker);
                if (attacker != null && attacker.CompareTag("Myself"))
                {
                    ActorData actorData = GlobalFunction.CreateActorData(this, null, 0);
                    // A kill by a Myself attacker runs skill behavior 2000024 on this actor.
                    GlobalFunction.DoSkillBehavior(this, this.gameObject, actorData, 2000024, attacker.gameObject);
                }
                // A frozen actor that can shatter spawns effect 50003 facing the attacker, drops
                // its selection and is deactivated. Otherwise it returns to the base material and
                // unfreezes so the dead animation can play.
                if (m_meshRenderManager.IsFrezz())        
                {
                    if (m_meshRenderManager.CanBeshatter())//冰冻而立刻死亡才立即碎掉
                    {
                        GameObject obj = GlobalFunction.ProductAnimEffectToObj(this.gameObject, 50003, this.gameObject.transform.localScale.x);
                        if ( attacker != null )
						{
							obj.transform.LookAt(new Vector3(attacker.gameObject.transform.position.x,obj.transform.position.y,attacker.gameObject.transform.position.z));
						}

                        if (BattleScene.Active.GetSelectEnemy() != null && BattleScene.Active.GetSelectEnemy() == this && !m_meshRenderManager.IsFadeOut())
                        {
                            BattleScene.Active.ClearSelectEnemyData();
                        }
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.BASE);
                        ActiveActor();
                    }
                    
                }                
            }
        }
        else
        {
            // Only non-lethal hits restart the HP bar countdown.
            m_lastBeHurtTime = m_hpBarTime;
        }
        shouldReduceBloodToIncreaseAttribute();
        // Skipped when there is no attacker, such as buff or environment damage.
        if (attacker != null)
        {
            attacker.shouldAttackVampire((int)finalDamage);
        }
        return finalDamage;
    }

    /// <summary>
    /// Spawns a floating damage or heal number for Enemy and Myself actors only. Heals arrive as
    /// negative values. The value is cast to int first, so 0.7 damage rounds to 0 and shows
    /// nothing. The prefab depends on tag, sign, crit and shake.
    /// </summary>
    public void HPChangeAnimation(float damage, bool isCrit,bool isShake = false) // 玩家受到攻击时的的
    {
        int deleteBlood = (int)damage;
        GameObject objectHPLabel = null;
        if (m_tag == "Enemy")
        {
            if (deleteBlood < 0)
            {
                objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPEnemyAnimation+") as GameObject;
            }
            else if (deleteBlood > 0)
            {
                if (isShake && !isCrit)
                {
                    objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPEnemyAnimationUltimate-") as GameObject;
                }
                else if (isCrit)
                {
                    if (isShake)
                    {
                        objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPEnemyCritUltimate-") as GameObject;
                    }
                    else
                    {
                        objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPEnemyCrit-") as GameObject;
                    }
                }
                else
                {
                    objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPEnemyAnimation-") as GameObject;
                }
            }
        }
        else if (m_tag == "Myself")
        {
            if (deleteBlood < 0)
            {
                objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPMfyselAnimation+") as GameObject;
            }
            else if (deleteBlood > 0)
            {
                if (isShake && !isCrit)
                {
                    objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPMfyselAnimationUltimate-") as GameObject;
                }
                else if (isCrit)
                {
                    if (isShake)
                    {
                        objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPMyselfCritUltimate-") as GameObject;
                    }
                    else
                    {
                        objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPMyselfCrit-") as GameObject;
                    }
                }
                else
                {
                    objectHPLabel = Resources.Load("UI/Text/TextAnimation/HPMfyselAnimation-") as GameObject;
                }

            }
        }

        if (objectHPLabel != null)
        {
            GameObject HPLabel = Instantiate(objectHPLabel) as GameObject;

            float height = m_navMeshAgent.height; 

            GameObject emptyParticle = new GameObject();
            float distance = Vector3.Distance(Camera.main.transform.position, gameObject.transform.position);
            float multiplier = 1.0f;
            float multiplier1 = 1.0f;
            // Beyond 8 units, the offset spread grows 25 percent and the label scale 10 percent
            // per extra unit: at distance 12, multiplier1 is 2 and multiplier is 1.4.
            if (distance > 8)
            {
                multiplier1 = 1 + (distance - 8) * 0.25f;
                multiplier = 1 + (distance - 8) * 0.1f;
            }
            // Random.Range with ints excludes the top value, so X ranges from 0.3 down to -0.29
            // and Z from 0.5 to -0.49, both times multiplier1. Y sits at half the agent height
            // plus up to 0.24 times multiplier1.
            Vector3 offset = new Vector3((0.3f - UnityEngine.Random.Range(0, 60) * 0.01f) * multiplier1, height * 0.5f + UnityEngine.Random.Range(0, 25) * 0.01f * multiplier1, (0.5f - UnityEngine.Random.Range(0, 100) * 0.01f) * multiplier1);

            emptyParticle.transform.position = transform.position + offset;
            emptyParticle.transform.rotation = transform.rotation;
            // The label is a child of this temporary holder, so destroying the holder after 3
            // seconds removes the label too.
            Destroy(emptyParticle, 3.0f);
            HPLabel.transform.parent = emptyParticle.transform;
            HPLabel.transform.rotation = Camera.main.transform.rotation;
            emptyParticle.transform.localScale *= multiplier;
            TextAnimation ta = HPLabel.GetComponent<TextAnimation>();
            if (ta != null)
            {
                // Damage on Myself is shown with a minus sign, damage on Enemy as a plain number,
                // and heals as the absolute value with a plus sign.
                string showTxt = deleteBlood.ToString();
                if (m_tag == "Myself" && deleteBlood > 0)
                {
                    //HP掉血为红<小怪受伤
                    showTxt = "-" + showTxt;

                }
                else if (deleteBlood < 0)
                {
                    //HP加血为绿
                    showTxt = (-deleteBlood).ToString();
                    showTxt = "+" + showTxt;
                }
                ta.SetText(showTxt);
            }

            // 绑在自己的身上的
            emptyParticle.transform.parent = gameObject.transform;
        }
    }

    /// <summary>
    /// Adds each buff's cure bonus, then raises HP, which the setter clamps at the maximum. It
    /// shows a heal number by passing the negated amount and restarts the HP bar countdown.
    /// attacker must be non-null when an event manager exists.
    /// </summary>
    public void OnApplyCure(float cure, Actor attacker, bool isCrit)
    {
        if (m_eventManager)
        {
            m_eventManager.RespondEvent(EventManager.Event_Type.BeCure, attacker.gameObject);
        }
       
        float strengthAdd = ShouldStrengthCureByBuff(cure);
        cure = cure + strengthAdd;
        HP += cure;

        if (HP > MAX_HP)
        {
            HP = MAX_HP;
        }

        //血量变化动画
        if (BattleScene.Active && BattleScene.Active.m_showHPChangeAnimation)
        {
            HPChangeAnimation(-cure, isCrit,false);
        }
        else if (ShowScene.Active)
        {
            HPChangeAnimation(-cure, isCrit, false);
        }
        m_lastBeHurtTime = m_hpBarTime;
    }
    /// <summary>
    /// Buff-driven heal: the same bonus and clamp as OnApplyCure, but with no cure event, no crit
    /// styling and no HP bar countdown.
    /// </summary>
    public void OnApplyCureByBuff(float cure)
    {
        float strengthAdd = ShouldStrengthCureByBuff(cure);
        cure = cure + strengthAdd;
        HP += cure;

        if (HP > MAX_HP)
        {
            HP = MAX_HP;
        }

        //血量变化动画
        if (BattleScene.Active && BattleScene.Active.m_showHPChangeAnimation)
        {
            HPChangeAnimation(-cure, false, false);
        }
        else if (ShowScene.Active)
        {
            HPChangeAnimation(-cure, false, false);
        }
    }

    /// <summary>
    /// Ignored once dead. Without a hurt manager, that is out of battle, nothing happens. On
    /// success the single AI stops and a stun event is sent, which needs a non-null attacker.
    /// </summary>
    public void ApplyStun(float stunTime, Actor attacker)
    {
        if (m_state == Actor_State.DIE)
        {
            return;
        }

        if (m_hurtManager && GotoHurt(HurtManager.HurtType.Stun, stunTime) == true)
        {
            m_singleAIManager.Stop();
            if (m_eventManager)
            {
                m_eventManager.RespondEvent(EventManager.Event_Type.BeStun, attacker.gameObject);
            }
        }       
    }

    /// <summary>
    /// Same flow as ApplyStun with the Hit hurt type and the SkillHit event.
    /// </summary>
    public void ApplyHit(Actor attacker, float HitTime)
    {
        if (m_state == Actor_State.DIE)
        {
            return;
        }

        if (m_hurtManager && GotoHurt(HurtManager.HurtType.Hit, HitTime) == true)
        {
            m_singleAIManager.Stop();
            if (m_eventManager)
            {
                m_eventManager.RespondEvent(EventManager.Event_Type.SkillHit, attacker.gameObject);
            }
        }
    }

    /// <summary>
    /// Skipped for dead actors and for attackers whose role row has boss mark 1, race mark 3 or an
    /// ID below 5000000. Otherwise it follows the ApplyStun flow with the BeAttack hurt type.
    /// </summary>
    public void ApplyBeAttack(Actor attacker, float BeAttackTime)
    {
        if (m_state == Actor_State.DIE || attacker.m_roleData.m_data.m_BossMark == 1 || attacker.m_roleData.m_data.m_RaceMark == 3 || attacker.m_roleData.m_data.m_ID < 5000000)
        {
            return;
        }

        if (m_hurtManager && GotoHurt(HurtManager.HurtType.BeAttack, BeAttackTime) == true)
        {
            m_singleAIManager.Stop();
            if (m_eventManager)
            {
                m_eventManager.RespondEvent(EventManager.Event_Type.SkillHit, attacker.gameObject);
            }
        }
    }

    public void ApplyStunOver()
    {
        if (m_hurtManager)
        {
            m_hurtManager.HurtStop();
        }
    }

    /// <summary>
    /// Boss-immune actors never get hurt. Otherwise the hurt manager decides, and on acceptance the
    /// state changes to HURT, which suspends movement.
    /// </summary>
    private bool GotoHurt(HurtManager.HurtType type, object param)
    {
        if (BossEffectImmune)
        {
            return false;
        }
        if (m_hurtManager.OnEventHurt(type, param))
        {
            ChangeState(Actor_State.HURT);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds a buff without a sender. A buff with the same ID is refreshed and returned. A buff in
    /// the same group is replaced when its priority is at most the new one, otherwise the new buff
    /// is refused and null returned. For example, existing priority 3 against new priority 3
    /// replaces it; against new priority 2 it is refused. The first match from the back decides.
    /// </summary>
    public Buffer addTalentBuffToActor(int bufferId, GameObject Sender = null, ActorData actorData = null) // BUFFER(技能释放者，施加目标，buffer编号)
    {
        BufferData bufferdata = DataTables.GetBufferData(bufferId);
        if (bufferdata == null)
        {
            return null;
        }
        GameObject Accepter = gameObject;
        int buffGroup = bufferdata.m_buffGroupId;
        int priority = bufferdata.m_Priority;
        Buffer newBuff = null;
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                //相同BUFF
                if (buffer.BUFFER_ID == bufferdata.m_ID)
                {
                    //刷新BUFF
                    buffer.RefreshBuffer(null, Accepter, actorData);
                    return m_buffList[i];
                }
                //  相同组策
                else if (buffer.BUFFER_GROUP_ID == buffGroup)
                {
                    //删除原有的BUFF
                    if (buffer.PRIORITY <= priority)
                    {
                        buffer.Destroy();
                        newBuff = Accepter.AddComponent<Buffer>();
                        newBuff.InitBuffer(bufferId, this, null, actorData, Accepter);
                        m_buffList.Add(newBuff);
                        //加持成巧BUFF
                        newBuff.AddBufferSuceefull();
                        return newBuff;
                    }
                    //不能增加BUFF
                    else
                    {
                        return null;
                    }
                }
            }
        }
        //增加新的BUFF
        newBuff = Accepter.AddComponent<Buffer>();
        newBuff.InitBuffer(bufferId, this, null, actorData, Accepter);

        m_buffList.Add(newBuff);
        //加持成巧BUFF
        newBuff.AddBufferSuceefull();

        return newBuff;
    }
    /// <summary>
    /// Removes every buff with this ID. When a buff's Destroy returns false, the entry is taken out
    /// of the list here.
    /// </summary>
    public void removeBuff(int buffId)
    {
        for (int i = m_buffList.Count -1; i >=0; i--)
        {
            SOLLELIN.Buffer b = m_buffList[i];
            if (b != null)
            {
                if (b.BUFFER_ID == buffId)
                {
                    if (!b.Destroy())
                    {
                        DelBufferFromList(b);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Like addTalentBuffToActor, but it needs a sender carrying an Actor or Bullet component and
    /// returns null otherwise. A buff with the same ID gains a layer before it is refreshed, and
    /// the refresh passes null actor data.
    /// </summary>
    public Buffer AddBuffer(int bufferId, GameObject Sender, ActorData actorData)                           // BUFFER(技能释放者，施加目标，buffer编号)
    {
        BufferData bufferdata = DataTables.GetBufferData(bufferId);
        if (bufferdata == null)
        {
            return null;
        }

        if (Sender == null)
        {
            return null;
        }
        Actor actor = Sender.GetComponent<Actor>();
        Bullet bullet = Sender.GetComponent<Bullet>();

        if (actor == null && bullet == null)
        {
            return null;
        }
        GameObject Accepter = gameObject;
        int buffGroup = bufferdata.m_buffGroupId;
        int priority = bufferdata.m_Priority;
        Buffer newBuff = null;
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                //相同BUFF
                if (buffer.BUFFER_ID == bufferdata.m_ID)
                {
                    //刷新BUFF
                    buffer.AddBuffLayerNum(Sender, Accepter, null);
                    buffer.RefreshBuffer(Sender, Accepter, null);
                    return m_buffList[i];
                }
                //  相同组策
                else if (buffer.BUFFER_GROUP_ID == buffGroup)
                {
                    //删除原有的BUFF
                    if (buffer.PRIORITY <= priority)
                    {
                        buffer.Destroy();
                        newBuff = Accepter.AddComponent<Buffer>();
                        newBuff.InitBuffer(bufferId, this, Sender, actorData, Accepter);
                        m_buffList.Add(newBuff);
                        //加持成巧BUFF
                        newBuff.AddBufferSuceefull();
                        return newBuff;
                    }
                    //不能增加BUFF
                    else
                    {
                        return null;
                    }
                }
            }
        }
        //增加新的BUFF
        newBuff = Accepter.AddComponent<Buffer>();
        newBuff.InitBuffer(bufferId, this, Sender, actorData, Accepter);
        m_buffList.Add(newBuff);
        //加持成巧BUFF
        newBuff.AddBufferSuceefull();

        return newBuff;
    }

    /// <summary>
    /// Acts only on buffs whose destroy effect is the freeze-over behavior. The material goes back
    /// to selected or base depending on targeting, and the actor unfreezes. The buff is then
    /// destroyed without running its behavior and removed from the list.
    /// </summary>
    public void RemoveFreezeEffectWhenChangeMesh(Buffer buff)
    {
        if (buff == null)
        {
            return;
        }
        if (buff.BUFFER_DESTROY_EFFECT == Buffer.FreezeOverBehaviorID)
        {
            if (BattleScene.Active && BattleScene.Active.IsTarget(this))
            {
                m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.SELECTED);
            }
            else
            {
                m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.BASE);
            }
            ActiveActor();
            buff.DestroyWithoutDoBehavior();
            DelBufferFromList(buff);
        }
    }
    /// <summary>
    /// Setting m_isRemove makes the snapshot passes skip this buff if it is still in their copy.
    /// </summary>
    public void DelBufferFromList(Buffer delBuffer)
    {
        m_buffList.Remove(delBuffer);
        delBuffer.m_isRemove = true;
    }
    /// <summary>
    /// "Root" returns the actor itself. Otherwise the name may list several bind-point names
    /// separated by '|', and every matching POINT entry with a live object is returned, in
    /// BoxAndPointList order. An empty result means no such node.
    /// </summary>
    public List<GameObject> GetNodeListByName(string name)
    {
        List<GameObject> objNodeList = new List<GameObject>();
        if (name == "Root")//角色节点
        {
            objNodeList.Add(gameObject);
            return objNodeList;
        }
        string[] arr;
        if (name.Contains("|"))
        {
            arr = name.Split('|');
        }
        else
        {
            arr = new string[] { name };
        }
        for (int i = 0; i < BoxAndPointList.Count; i++)
        {
            //查找骨骼
            BoxAndBindPoint node = BoxAndPointList[i];
            if (node.type == BoxAndBindPoint.TYPE.POINT)
            {
                for (int p = 0; p < arr.Length; p++)
                {
                    string pName = arr[p];
                    if (node.Name == pName && node.go)
                    {
                        objNodeList.Add(node.go);
                    }
                }
            }
        }
        return objNodeList;
    }

    /// <summary>
    /// Returns the first POINT entry in BoxAndPointList order whose name matches any listed name:
    /// for "A|B", whichever node comes first in the list wins, not the first name. Returns null
    /// when nothing matches.
    /// </summary>
    public GameObject GetNodeListByNameFirst(string name)
    {
        if (name == "Root")//角色节点
        {
            return gameObject;
        }
        string[] arr;
        if (name.Contains("|"))
        {
            arr = name.Split('|');
        }
        else
        {
            arr = new string[] { name };
        }
        for (int i = 0; i < BoxAndPointList.Count; i++)
        {
            //查找骨骼
            BoxAndBindPoint node = BoxAndPointList[i];
            if (node.type == BoxAndBindPoint.TYPE.POINT)
            {
                for (int p = 0; p < arr.Length; p++)
                {
                    string pName = arr[p];
                    if (node.Name == pName && node.go)
                    {
                        return node.go;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Refused while hurt or frozen. The state switches to SKILL only when the skill manager
    /// reports success.
    /// </summary>
    public SkillManager.UseSkillResult UseSkill(int id, Actor target)
    {
        if (m_state == Actor_State.HURT || m_meshRenderManager.IsFrezz())
        {
            return SkillManager.UseSkillResult.SKILL_DISABLE;
        }

        SkillManager.UseSkillResult result = m_skillManager.UseSkill(id, target);
        if (result == SkillManager.UseSkillResult.SKILL_USE_OK)
        {
            ChangeState(Actor_State.SKILL);
        }

        return result;
    }
    /// <summary>
    /// Stops the current hurt unless the hurt manager reports a be-attack state, then applies the
    /// same hurt and freeze check. It also enters SKILL on SKILL_HERO_CD, and a Myself success
    /// notifies UIMountain. It needs a hurt manager, so it only works in battle.
    /// </summary>
    public SkillManager.UseSkillResult ForceUseSkill(int id, Actor target)
    {
        if (!m_hurtManager.getBeAttackState())
        { 
          m_hurtManager.HurtStop();
        }
        if (m_state == Actor_State.HURT || m_meshRenderManager.IsFrezz())
        {
            return SkillManager.UseSkillResult.SKILL_DISABLE;
        }
        
        SkillManager.UseSkillResult result = m_skillManager.ForceUseSkill(id, target);
        if (result == SkillManager.UseSkillResult.SKILL_USE_OK && gameObject.CompareTag("Myself"))
        {
            UIMountain.Active.CanRotaionSkill();
        }
        if (result == SkillManager.UseSkillResult.SKILL_USE_OK || result == SkillManager.UseSkillResult.SKILL_HERO_CD)
        {
            ChangeState(Actor_State.SKILL);
        }
        return result;
    }

    public bool HurtYingZhi() 
    {
        if (m_state == Actor_State.HURT)
        {
            return false;
        }
        return true;
    }
    public void MoveCompleted(object param)
    {
        StayIdle();
    }

    /// <summary>
    /// Does nothing once dead. Otherwise it enters MOVE, which resumes movement, and idles for an
    /// unbounded time.
    /// </summary>
    public void StayIdle()
    {
        if (m_state == Actor_State.DIE)
        {
            return;
        }
        ChangeState(Actor_State.MOVE);
        m_movementManager.StayIdle(Mathf.Infinity);
    }

    /// <summary>
    /// Enters WIN, which destroys buffs, and crossfades the show action. DoActionOver returns to
    /// idle when that action ends. A second call while already in WIN does nothing.
    /// </summary>
    public void StayShow()
    {
        if (m_state == Actor_State.WIN || m_actionManager == null)
        {
            return;
        }
        ChangeState(Actor_State.WIN);        
        m_actionManager.CrossFade(Global.ActionShow, 1.0f, 1);
    }
    /// <summary>
    /// Same as StayShow but plays the win action.
    /// </summary>
    public void StayWin()
    {
        if (m_state == Actor_State.WIN || m_actionManager == null)
        {
            return;
        }
        ChangeState(Actor_State.WIN);
        m_actionManager.CrossFade(Global.ActionWin, 1.0f, 1);
    }    
    public void MoveToAvoidObj()
    {
        if (m_state == Actor_State.HURT || m_state == Actor_State.DIE )
        {
            return;
        }
        if (m_movementManager.IsCloseToObj())
        {
        }
    }
    public void MoveToBattleSelfPoint(Vector3 targetPos,Actor targetActor)
    {
        if (m_state == Actor_State.HURT || m_state == Actor_State.DIE )
        {
            return;
        }
        if (targetActor is Tower)
        {
            return;
        }

        ChangeState(Actor_State.MOVE);

        Vector3 prevTargetPos = targetActor.transform.position;
        targetActor.m_movementManager.MoveToPoint(targetPos);
    }
    public void MoveToAnimationPoint(Vector3 targetPos)
    {
        ChangeState(Actor_State.MOVE);
        m_movementManager.MoveToPoint(targetPos);
    }

    /// <summary>
    /// Leaves m_state alone; Update only calls MovementUpdate in MOVE state, so outside MOVE the
    /// request waits until MOVE is entered.
    /// </summary>
    public void MoveToPointWithoutChangeState(Vector3 targetPos)
    {
        m_movementManager.MoveToPoint(targetPos);
    }

    /// <summary>
    /// In the main city, arriving near the target while a selected object other than
    /// "BatteleEnterPos" exists stops the move. At tutorial step 605 it also calls
    /// setSelectedObjBook and ends the movement; otherwise it idles. Any other case keeps moving
    /// toward the point.
    /// </summary>
    public void MoveToMainCityPoint(Vector3 targetPos)
    {
        ChangeState(Actor_State.MOVE);

        if (m_movementManager.IsCloseToPos(targetPos) && MainCityScene.Active.selectedObjName != null && MainCityScene.Active.selectedObjName != "BatteleEnterPos")
        {
            if (TutorialManager.currentStep == 605)
            {
                MainCityScene.Active.setSelectedObjBook();
                m_movementManager.End();
            }
            else
            {
                StayIdle();
            }
        }
        else
        {
            m_movementManager.MoveToPoint(targetPos);
        }
    }

    /// <summary>
    /// Only BORN is switched to MOVE; other states keep their value while movement is requested.
    /// </summary>
    public void MoveToActor_MainCity(GameObject target)
    {
        if (target != null)
        {
            if (m_state == Actor_State.BORN)
            {
                ChangeState(Actor_State.MOVE);
            }
            m_movementManager.MoveToActor_MainCity(target);
        }
    }
    /// <summary>
    /// Ignored while hurt or dead, or when the target's Actor is dead; the target must carry an
    /// Actor component. Both branches request the same movement, but only when the target is not
    /// close does a BORN actor switch to MOVE first.
    /// </summary>
    public virtual void MoveToActor(GameObject target)
    {
        if (m_state == Actor_State.HURT || m_state == Actor_State.DIE )
        {
            return;
        }

        if (target != null)
        {
            if (target.GetComponent<Actor>().IsDead())
            {
                return;
            }
            
            if (m_movementManager.IsCloseToObj(target))
            {
                m_movementManager.MoveToActor(target);
            }
            else
            {
                if (m_state == Actor_State.BORN)
                {
                    ChangeState(Actor_State.MOVE);
                }
                m_movementManager.MoveToActor(target);                
            }
        }
    }
    public virtual void StopMove()
    {
        m_movementManager.StopCurrMovement();
    }

    public void PlaySFX(string soundName)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect(soundName, transform.position);
    }
    public class EffectData
    {
        public GameObject effect;
        public GameObject node;
    }

    /// <summary>
    /// The effect follows the node each frame until either object is destroyed, and is destroyed
    /// when the actor dies.
    /// </summary>
    public void AddEffectToActor(GameObject effect, GameObject node)
    {
        EffectData effectData = new EffectData();
        effectData.effect = effect;
        effectData.node = node;
        m_effectList.Add(effectData);
    }

    private List<int> overTimeEffectList = new List<int>();

    /// <summary>
    /// Indices of broken pairs are collected in ascending order and removed in descending order, so
    /// earlier removals do not shift later ones: with indices 1 and 3, index 3 goes first.
    /// </summary>
    private void UpdateEffect()
    {
        overTimeEffectList.Clear();
        for (int i = 0; i < m_effectList.Count; i++)
        {
            if (m_effectList[i].effect == null || m_effectList[i].node == null)
            {
                overTimeEffectList.Add(i);
            }
            else
            {
                m_effectList[i].effect.transform.position = m_effectList[i].node.transform.position;
            }
        }

        for (int i = overTimeEffectList.Count - 1; i >= 0; i--)
        {
            m_effectList.RemoveAt(overTimeEffectList[i]);
        }
    }
    private void UpdateMeshRender()
    {
        m_meshRenderManager.MeshRenderUpdate();
    }

    /// <summary>
    /// The end of the win or show action while in WIN, or of the born action while in BORN, returns
    /// the actor to idle; other actions are ignored.
    /// </summary>
    private void DoActionOver(object actionName)
    {
        if (m_state == Actor_State.WIN)
        {
            if (actionName.Equals(Global.ActionWin) || actionName.Equals(Global.ActionShow))
            {
                StayIdle();
            }
        }
        if (m_state == Actor_State.BORN && actionName.Equals(Global.ActionBorn))
        {
            StayIdle();
        }
    }
    /// <summary>
    /// Param1 is an integer ID, Param2 and Param5 are effect names, and Param3, Param4 and Param6
    /// are floats parsed with the invariant culture so a '.' decimal point works in every locale. A
    /// malformed number throws. This must run before Start, which reads the result.
    /// </summary>
    public void SetCreatParam(SkillBehaviorParaData behaviorParaData)
    {
        //召唤 = 100004, 诨号ID（ActorPath_PartnerPath表ID值），开始显示时的特效ID（SkillBehaviorPara_Object），开始显示延时时间，离开斗技场延次时间，离开斗技场特效ID（SkillBehaviorPara_Object）
        m_creatBySkillParam = new CreatBySkillParam();
        m_creatBySkillParam.HeroID = int.Parse(behaviorParaData.m_Param1);
        m_creatBySkillParam.BornEffect = behaviorParaData.m_Param2;
        m_creatBySkillParam.BornDelayTime = float.Parse(behaviorParaData.m_Param3, CultureInfo.InvariantCulture);
        m_creatBySkillParam.FightDelayTime = float.Parse(behaviorParaData.m_Param4, CultureInfo.InvariantCulture);
        m_creatBySkillParam.DestroyEffect = behaviorParaData.m_Param5;
        m_creatBySkillParam.OwnerAttAddition = float.Parse(behaviorParaData.m_Param6, CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Queues the born timer and the fight timer on whichever scene is active, battle first. With
    /// neither scene active, no timer is queued and the born and fight handlers never run.
    /// </summary>
    void SetMonsterBornTimer()
    {
        //wait bornDelayTime
        BattleTimer bornTimer = new BattleTimer();
        bornTimer.SetTimer(m_creatBySkillParam.BornDelayTime, BattleTimer.Timer_Type.Actor_Born, gameObject);
        if (BattleScene.Active)
        {
            BattleScene.Active.m_TimerList.Add(bornTimer);
        }
        else if (ShowScene.Active)
        {
            ShowScene.Active.m_TimerList.Add(bornTimer);
        }
        //wait fightDelayTime
        BattleTimer fightTimer = new BattleTimer();
        fightTimer.SetTimer(m_creatBySkillParam.FightDelayTime, BattleTimer.Timer_Type.Actor_Born_Fight, gameObject);
        if (BattleScene.Active)
        {
            BattleScene.Active.m_TimerList.Add(fightTimer);
        }
        else if (ShowScene.Active)
        {
            ShowScene.Active.m_TimerList.Add(fightTimer);
        }
    }
    /// <summary>
    /// Queues a transform-fight timer of m_transfromReadyTime seconds; ActorTransfromFight handles
    /// it when it fires.
    /// </summary>
    void SetHeroTransfromTimer()
    {
        //wait fightDelayTime
        BattleTimer fightTimer = new BattleTimer();
        fightTimer.SetTimer(m_transfromReadyTime, BattleTimer.Timer_Type.Actor_Transform_Fight, gameObject);
        if (BattleScene.Active)
        {
            BattleScene.Active.m_TimerList.Add(fightTimer);
        }
        else if (ShowScene.Active)
        {
            ShowScene.Active.m_TimerList.Add(fightTimer);
        }
    }

    /// <summary>
    /// Same timer with m_resetReadyTime. An actor that already has no HP starts fading out at once.
    /// </summary>
    void ResetSetHeroMeshTimer()
    {
        //wait fightDelayTime
        BattleTimer fightTimer = new BattleTimer();
        fightTimer.SetTimer(m_resetReadyTime, BattleTimer.Timer_Type.Actor_Transform_Fight, gameObject);
        if (BattleScene.Active)
        {
            BattleScene.Active.m_TimerList.Add(fightTimer);
        }
        else if (ShowScene.Active)
        {
            ShowScene.Active.m_TimerList.Add(fightTimer);
        }
        if (HP <= 0)
        {
            ActorDieFadeOut();
        }
    }

    /// <summary>
    /// Timer callback whose param is the actor's GameObject. While a scene is fighting, it lowers
    /// the object by 100 units, warps the agent there, plays the born action and enables the agent.
    /// The battle scene does this in that order; the show scene enables the agent first.
    /// </summary>
    void ActorBorn(object param)
    {
        if (BattleScene.Active && BattleScene.Active.m_currStatus == BattleScene.Status.Fighting)
        {
            GameObject actor = (GameObject)param;
            actor.transform.position = actor.transform.position - new Vector3(0, 100, 0);
            actor.GetComponent<NavMeshAgent>().Warp(actor.transform.position);//在navmesh不可行走的节点，会出现问题

            Actor _actor = actor.GetComponent<Actor>();
            //play born action
            actor.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
            //enter
            actor.gameObject.GetComponent<NavMeshAgent>().enabled = true;
            Debug.Log(string.Format("ActorBorn name={0} pos[ {1},{2},{3} ]", name, actor.transform.position.x, actor.transform.position.y, actor.transform.position.z));
        }
        else if (ShowScene.Active && ShowScene.Active.m_currStatus == ShowScene.Status.Fighting)
        {
            GameObject actor = (GameObject)param;
            actor.gameObject.GetComponent<NavMeshAgent>().enabled = true;
            actor.transform.position = actor.transform.position - new Vector3(0, 100, 0);
            actor.GetComponent<NavMeshAgent>().Warp(actor.transform.position);//在navmesh不可行走的节点，会出现问题
            actor.GetComponent<Actor>().m_actionManager.Play(Global.ActionBorn);
        }
    }

    /// <summary>
    /// Registers the actor with its side in the active scene. In battle it joins the object and
    /// actor lists, records its index, takes the team AI and makes the opposing team re-pick
    /// targets. The agent is then turned off and on again, and an attack command is issued when a
    /// team AI is set; in the show scene none is assigned here.
    /// </summary>
    void ActorStartFight(object param)
    {
        GameObject actorObj = (GameObject)param;
        Actor actor = actorObj.GetComponent<Actor>();
        if (actorObj.CompareTag("Myself"))
        {
            if (BattleScene.Active)
            {
                BattleScene.Active.m_myselfObjList.Add(actorObj);
                BattleScene.Active.m_myselfActorList.Add(actor);
                actor.m_indexInStorage = BattleScene.Active.m_myselfActorList.Count - 1;
                actor.m_teamAIManager = BattleScene.Active.m_myselfTeamAI;
                BattleScene.Active.m_enemyTeamAI.ResetAllMemberTarget();
            }
            else if (ShowScene.Active)
            {
                actor.m_singleAIManager.ReceiveTeamRequest(TeamCommand.Show, ShowScene.Active.m_currSceneInfo.enemyList);
                ShowScene.Active.m_currSceneInfo.myselfList.Add(actor);
            }
        }
        else if (actorObj.CompareTag("Enemy"))
        {
            if (BattleScene.Active)
            {
                BattleScene.Active.m_enemyObjList.Add(actorObj);
                BattleScene.Active.m_enemyActorList.Add(actor);
                actor.m_indexInStorage = BattleScene.Active.m_enemyActorList.Count - 1;
                actor.m_teamAIManager = BattleScene.Active.m_enemyTeamAI;
                BattleScene.Active.m_myselfTeamAI.ResetAllMemberTarget();
            }
            else if (ShowScene.Active)
            {
                actor.m_singleAIManager.ReceiveTeamRequest(TeamCommand.Show, ShowScene.Active.m_currSceneInfo.myselfList);
                ShowScene.Active.m_currSceneInfo.enemyList.Add(actor);
            }
        }
        //enter
        actor.m_navMeshAgent.enabled = false;
        actor.m_navMeshAgent.enabled = true;
        if (actor.m_teamAIManager != null)
        {
            actor.m_teamAIManager.ExecutiveCommand(actor, TeamCommand.Attack);
        }
    }

    /// <summary>
    /// Sends the attack command, clears both transform timers, marks the transform finished and
    /// unsubscribes itself, so a later CopyActor must subscribe it again.
    /// </summary>
    void ActorTransfromFight(object param)
    {
        GameObject actorObj = (GameObject)param;
        Actor actor = actorObj.GetComponent<Actor>();
        if (actor.m_teamAIManager)
        {
            actor.m_teamAIManager.ExecutiveCommand(actor, TeamCommand.Attack);
        }
        m_transfromReadyTime = 0;
        m_finishTransfrom = true;
        m_resetReadyTime = 0;
        m_eventManager.ActorOnTransfromFight -= ActorTransfromFight;
    }
    /// <summary>
    /// Only actors with boss mark 0 and a hero ID other than 5000003 or 5000002 are affected. An
    /// active object fades out through its material; an inactive one is destroyed at once.
    /// </summary>
    public void ActorDieFadeOut()
    {
        if (gameObject.activeSelf && m_roleData.m_data.m_BossMark == 0 )// 除了登仙的脚本
        {
            if (HERO_ID != 5000003 && HERO_ID != 5000002)
            {
                m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.FADEOUT);
            }
        }
        else if (m_roleData.m_data.m_BossMark == 0 )
        {
            if (HERO_ID != 5000003 && HERO_ID != 5000002)
            {
                DestroyActor();
            }
        }
    }
    /// <summary>
    /// Removes this actor from its side's lists only if the stored index still points at this
    /// GameObject, then decrements the index of every actor after it. For example, removing index 1
    /// from [a, b, c] leaves [a, c], and c's index goes from 2 to 1. The GameObject is destroyed in
    /// every case.
    /// </summary>
    public void DestroyActor()
    {
        if (gameObject.CompareTag("Myself") &&
            BattleScene.Active &&
            BattleScene.Active.m_myselfObjList.Count > m_indexInStorage && 
            BattleScene.Active.m_myselfObjList[m_indexInStorage] != null && BattleScene.Active.m_myselfObjList[m_indexInStorage] == gameObject)
        {
            BattleScene.Active.m_myselfObjList.RemoveAt(m_indexInStorage);
            BattleScene.Active.m_myselfActorList.RemoveAt(m_indexInStorage);
            //刷新后续的索引值
            for (int i = 0; i < BattleScene.Active.m_myselfObjList.Count; i++)
            {
                if (i >= m_indexInStorage)
                {
                    BattleScene.Active.m_myselfActorList[i].m_indexInStorage--;
                }
            }
        }
        else if (gameObject.CompareTag("Enemy") &&
            BattleScene.Active && 
            BattleScene.Active.m_enemyObjList.Count > m_indexInStorage && 
            BattleScene.Active.m_enemyObjList[m_indexInStorage] != null && BattleScene.Active.m_enemyObjList[m_indexInStorage] == gameObject)
        {
            BattleScene.Active.m_enemyObjList.RemoveAt(m_indexInStorage);
            BattleScene.Active.m_enemyActorList.RemoveAt(m_indexInStorage);
            for (int i = 0; i < BattleScene.Active.m_enemyObjList.Count; i++)
            {
                if (i >= m_indexInStorage)
                {
                    BattleScene.Active.m_enemyActorList[i].m_indexInStorage--;
                }
            }
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// True only when the given actor, not this one, is in MOVE state.
    /// </summary>
    public bool IsBeAttack(Actor Accepter)
    {
        if (Accepter.ActorState == Actor_State.MOVE)
        {
            return true;
        }
        return false;
    }

    public bool changeActorState() 
    {
        if (m_state == Actor_State.MOVE)
        {
            return true;
        }
        return false;
    }

    //冷却ing
    public void ControlSkillCDTime() 
    {
        if (m_ContrlSkillCDTime > 0)
        {
            m_ContrlSkillCDTime -= Time.deltaTime;
        }
        else
        {
            m_ContrlSkillCDTime = 0;
        }
    }

    /// <summary>
    /// Base scale captured in Start; scale animations grow relative to it and snap to it times (1 +
    /// total change).
    /// </summary>
    protected ObscuredVector3 m_LocalScale = new Vector3(1.0f, 1.0f, 1.0f);
    protected ObscuredFloat m_TotalChangeScale = 0.0f;

    protected ObscuredFloat m_ChangeScaleTime = 0.0f;
    public ObscuredFloat m_TotalChangeScaleTime = 1.0f;
    protected ObscuredFloat m_deltaScale = 0.0f;


    /// <summary>
    /// Adds Scale to the total change and spreads it over m_TotalChangeScaleTime seconds: Scale 0.5
    /// over 1 second grows 0.5 per second. A new call restarts the timer. A ParticleScaler
    /// component is required.
    /// </summary>
    public void ChangeScale(float Scale)
    {
        m_TotalChangeScale = Scale + m_TotalChangeScale;
        m_deltaScale = Scale / m_TotalChangeScaleTime;
        m_ChangeScaleTime = m_TotalChangeScaleTime;

        gameObject.GetComponent<ParticleScaler>().alsoScaleGameobject = false;
    }

    /// <summary>
    /// Grows the scale each frame by the per-second rate times the base scale. When the timer ends
    /// it snaps to base times (1 + total), so a base of 1 with a total of 0.5 ends at exactly 1.5
    /// whatever frame times occurred.
    /// </summary>
    public void UpdateActorScale()
    {
        if (m_ChangeScaleTime > 0.0f)
        {
            m_ChangeScaleTime -= Time.deltaTime;
            gameObject.transform.localScale += m_deltaScale * Time.deltaTime * m_LocalScale;
            gameObject.GetComponent<ParticleScaler>().prevScale += m_deltaScale * Time.deltaTime;
            if (m_ChangeScaleTime <= 0.0f)
            {
                gameObject.transform.localScale = m_LocalScale * (1.0f + m_TotalChangeScale);
                gameObject.GetComponent<ParticleScaler>().prevScale = 1.0f;
                m_deltaScale = 0.0f;
                m_ChangeScaleTime = 0.0f;
            }
        }
    }

    /// <summary>
    /// Spawns the side's selection effect just above the shadow, scaled by the actor's world X
    /// scale and parented to the actor. UpdateSelectFlag keeps it on the shadow. Nothing is spawned
    /// without a shadow.
    /// </summary>
    public void AddSelectAnimation()
    {
        if (m_shadow == null)
        {
            return;
        }

        if (gameObject.CompareTag("Myself"))
        {
            GameObject obj = GlobalFunction.CreateEffectObjFromResource("DynamicEffect/SelfSelect", m_shadow.transform.position + new Vector3(0.0f, 0.001f, 0.0f), Quaternion.Euler(0, 0, 0), false);
            GlobalFunction.ChangeParticleScale(obj, gameObject.transform.lossyScale.x);
            obj.transform.parent = gameObject.transform;
            m_select = obj;
        }
        else
        {
            GameObject obj = GlobalFunction.CreateEffectObjFromResource("DynamicEffect/EnemySelect", m_shadow.transform.position + new Vector3(0.0f, 0.001f, 0.0f), Quaternion.Euler(0, 0, 0), false);
            GlobalFunction.ChangeParticleScale(obj, gameObject.transform.lossyScale.x);
            obj.transform.parent = gameObject.transform;
            m_select = obj;
        }
    }

    public void PetAddSelectAnimation(Actor actor)
    {
    }

    private void UpdateSelectFlag()
    {
        if (m_select != null && m_shadow != null)
        {
            m_select.transform.position = m_shadow.transform.position + new Vector3(0.0f, 0.001f, 0.0f); 
        }
    }

    /// <summary>
    /// When the main skill cooldown is at most 0.01 seconds, asks the Myself team AI to use the
    /// manual skill; it needs an active battle scene.
    /// </summary>
    private void protectorCheckManualSkill()
    {
        if (m_skillManager == null || m_roleData == null || m_roleData.m_mainSkillData == null)
            return;
        float skillCDTime = m_skillManager.GetSkillCDTime((int)m_roleData.m_mainSkillData.m_data.m_ID);
        if (skillCDTime <= 0.01f)
        {
            BattleScene.Active.m_myselfTeamAI.ExecutiveCommand(this, TeamCommand.UseManualSkill);
        }
    }

    /// <summary>
    /// Same check as protectorCheckManualSkill, but the command goes to the enemy team AI.
    /// </summary>
    private void arenaEnemyCheckSkill()
    {
        if (m_skillManager == null || m_roleData == null || m_roleData.m_mainSkillData == null)
            return;
        float skillCDTime = m_skillManager.GetSkillCDTime((int)m_roleData.m_mainSkillData.m_data.m_ID);
        if (skillCDTime <= 0.01f)
        {
            BattleScene.Active.m_enemyTeamAI.ExecutiveCommand(this, TeamCommand.UseManualSkill);
        }
    }

    public bool m_isNeedLookDirection = false;
    public Vector3 m_lookDirection = new Vector3();

    /// <summary>
    /// Stores a direction, not a point: UpdateLookAt passes it straight to Quaternion.LookRotation.
    /// </summary>
    public virtual void LookAtObject(Vector3 target)
    {
        m_isNeedLookDirection = true;
        m_lookDirection = target;
    }

    /// <summary>
    /// Turns toward the stored direction a fraction of the way each frame. It stops once Unity's
    /// approximate quaternion equality treats the rotations as equal.
    /// </summary>
    public virtual void UpdateLookAt()
    {
        if (m_isNeedLookDirection)
        {
            Quaternion rotation = Quaternion.LookRotation(m_lookDirection);
            transform.rotation = Quaternion.Slerp(transform.rotation,
                                                  rotation,
                                                  Global.RotationSpeed * 2.0f * Time.deltaTime);
            if (transform.rotation == rotation)
            {
                m_isNeedLookDirection = false;
            }
        }
    }

    /// <summary>
    /// Sets BORN directly, without ChangeState's exit and entry steps or the AI broadcast.
    /// </summary>
    public void SetActorState()
    {
        m_state = Actor_State.BORN;
    }
    
    /// <summary>
    /// Sums the damage reduction of every buff for this attacker and damage; the caller applies the
    /// total.
    /// </summary>
    public float canReduceDamageByBuff(Actor actor, float damage)
    {
        float reduceDamageValue = 0.0f;
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                reduceDamageValue += buff.reduceDamage(actor, damage);
            }
        }

        return reduceDamageValue;
    }

    /// <summary>
    /// Snapshot pass: skipped when another pass is running, and buffs marked removed during the
    /// pass are skipped.
    /// </summary>
    public void addAttributeByBuffWhenStartAttack()
    {
        if (m_tmpList.Count > 0)
        {
            return;
        }
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_tmpList.Add(m_buffList[i]);
        }
        for (int i = m_tmpList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_tmpList[i];
            if (buff != null && !buff.m_isRemove)
            {
                buff.addAttackAttributeByBuff();
            }
        }
        m_tmpList.Clear();
    }
    public void shouldReduceBloodToIncreaseAttribute()
    {
        if (m_tmpList.Count > 0)
        {
            return;
        }
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_tmpList.Add(m_buffList[i]);
        }
        for (int i = m_tmpList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_tmpList[i];
            if (buff != null && !buff.m_isRemove)
            {
                buff.reduceBloodToIncreaseAttribute();
            }
        }
        m_tmpList.Clear();
    }
    public void shouldAddCritWhenCrited()
    {
        if (m_tmpList.Count > 0)
        {
            return;
        }
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_tmpList.Add(m_buffList[i]);
        }
        for (int i = m_tmpList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_tmpList[i];
            if (buff != null && !buff.m_isRemove)
            {
                buff.addCritWhenCrited();
            }
        }
        m_tmpList.Clear();
    }
    /// <summary>
    /// Called on the attacker after it deals damage, with the final damage cast to int; each buff
    /// decides how much to heal.
    /// </summary>
    public void shouldAttackVampire(int damage)
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                buff.AttackVampire(damage);
            }
        }
    }
    //治疗获得
    public float ShouldStrengthCureByBuff(float cure)
    {
        float strengthValue = 0.0f;
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                strengthValue += buff.StrengthCure(cure);
            }
        }

        return strengthValue;
    }

    //远程伤害获得
    public float ShouldRemoteAddDamageImpact(float damage)
    {
        float strengthvalue = 0;
        for (int i = m_buffList.Count - 1; i >= 0 ; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                strengthvalue += buff.RemoteAddDamageImpact(damage);
            }
        }
        return strengthvalue;
    }

    //减溅射伤害
    public float ShouldRemoteReduceDamageImpact(float damage)
    {
        float reducevalue = 0;
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                reducevalue += buff.RemoteReduceDamageImpact(damage);
            }
        }
        return reducevalue;
    }


    //伤害加成
    public float ShouldAddDamageByBuff(float damage,Actor defenders)
    {
        float addValue = 0.0f;
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                addValue += buff.DifferenceDamage(damage, defenders);
            }
        }

        return addValue;
    }
    
    //自身BUFF添加
    public void CommonAttackAddBuff_Self()
    {
        if (m_tmpList.Count > 0)
        {
            return;
        }
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_tmpList.Add(m_buffList[i]);
        }
        for (int i = m_tmpList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_tmpList[i];
            if (buff != null && !buff.m_isRemove)
            {
                buff.CommonAttackAddBuff_Self(this);
            }
        }
        m_tmpList.Clear();
    }
    //普通攻击添加特殊的伤害加成
    public void CommonAttackAddBuff(ActorData actorData)
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                buff.CommonAttackAddBuff(actorData);
            }
        }
    }
    
    public void CommonAttackAddStun(ActorData actorData)
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                buff.CommonAttackAddStun(actorData);
            }
        }
    }
    /// <summary>
    /// Runs before ChangeState(DIE), while the buffs still exist.
    /// </summary>
    public void ActorDieBuffEvent(Actor attacker)
    {
        if (m_tmpList.Count > 0)
        {
            return;
        }
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_tmpList.Add(m_buffList[i]);
        }
        for (int i = m_tmpList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_tmpList[i];
            if (buff != null && !buff.m_isRemove)
            {
                buff.ActorDieBuffEvent(attacker);
            }
        }
        m_tmpList.Clear();
    }

    public void KillActorEvent()
    {
        if (m_tmpList.Count > 0)
        {
            return;
        }
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_tmpList.Add(m_buffList[i]);
        }
        for (int i = m_tmpList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_tmpList[i];
            if (buff != null && !buff.m_isRemove)
            {
                buff.KillActorEvent();
            }
        }
        m_tmpList.Clear();
    }

    public void CommonAttackReduceSkillCD()
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                buff.CommonAttackReduceSkillCD();
            }
        }
    }

    /// <summary>
    /// True as soon as any buff reports invincibility; OnApplyDamage then returns 0 before any
    /// other step.
    /// </summary>
    public bool IsWudiBuff()
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff != null)
            {
                bool mBool = buff.IsWudiBuff();
                if (mBool)
                {
                    return mBool;
                }
            }
        }
        return false;
    }

    public void ReduceSkillCdByBuff(int time)
    {
        m_skillManager.RecudeMainSkillCdByBuff(time);
    }
    /// <summary>
    /// True when any buff keeps the actor alive; OnApplyDamage then caps lethal damage so 1 HP
    /// remains.
    /// </summary>
    public bool IsNotDeadAddBuff()
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            Buffer buff = m_buffList[i];
            if (buff == null)
            {
                continue;
            }
            else if (buff.IsNotDeadAddBuff())
            {
                return true;                
            }
        }
        return false;
    }
}
