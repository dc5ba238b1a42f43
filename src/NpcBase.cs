/*
 * Base behaviour for NPCs: on Start it instantiates four manager objects (action, movement, event,
 * mesh render), parents them under the NPC and gives each a back reference, then hooks two
 * event-manager events to virtual handlers and enters BORN. Every frame, unless paused, it keeps
 * the shadow under the feet, then runs the subclass state update and then the subclass trigger
 * check, in that order. Subclasses supply behaviour by overriding BeginState, UpdateState,
 * UpdateTrigger, MoveCompleted and DoActionOver, and use the idle and patrol helpers that forward
 * to the movement manager.
 */
using UnityEngine;
using System.Collections.Generic;

//NPC基类
public class NpcBase : MonoBehaviour {
    
    public GameObject m_meshObject;         //mesh物体，一般选取body
    /// <summary>
    /// Private and not serialized, so Start loads it from Resources/Manager/EventManager unless
    /// code here has already set it.
    /// </summary>
    GameObject m_eventManagerPrefab;
    [HideInInspector] public EventManager m_eventManager;
    public GameObject m_actionManagerPrefab;
    [HideInInspector] public ActionManager m_actionManager;
    GameObject m_movementManagerPrefab;
    [HideInInspector] public MovementManager m_movementManager;
    GameObject m_meshRenderPrefab;
    [HideInInspector] public MeshRenderManager m_meshRenderManager;
    [HideInInspector] public NavMeshAgent m_navMeshAgent;
    [HideInInspector] public float m_navRadius;
    /// <summary>
    /// Holds the managers in creation order (action, movement, event, mesh render) so Start can
    /// parent them and set their back reference in one loop.
    /// </summary>
    [HideInInspector] List<BaseManager> m_managerList = new List<BaseManager>();
    public GameObject m_shadow;

    //DEBUG：将box和bindpoint显示在界面上
    public List<BoxAndBindPoint> BoxAndPointList = new List<BoxAndBindPoint>();
    public List<GameObject> BodyMeshList = new List<GameObject>(); 
    public List<GameObject> Weapon1MeshList = new List<GameObject>(); 
    public List<GameObject> Weapon2MeshList = new List<GameObject>(); 
    public List<GameObject> m_PatrolPosList = new List<GameObject>(); 

    //有限状态机
    public enum Npc_State{
        NONE,   //无状态
        BORN,   //出生状态
        MOVE,   //移动状态
        DIE,    //死亡状态
        FLY,    //飞行状态
        FLY_BACK,//飞回来
        IDLE_2,  //发呆状态
    }
    /// <summary>
    /// Pause and Resume also copy this flag into the action manager; while it is true Update skips
    /// the shadow, state and trigger updates.
    /// </summary>
    bool m_isSuspend = false;   //一旦approach NPC的时候会suspend NPC的update，用于减少性能消耗
    /// <summary>
    /// Already BORN before Start calls BeginState(BORN), so a subclass's BeginState sees BORN as
    /// both the current and the requested state on that first call.
    /// </summary>
    public Npc_State m_currState = Npc_State.BORN;


    void Start() {
        // This prefab must be assigned in the inspector; unlike the other three managers there is
        // no Resources fallback.
        GameObject actionManagerObj = Instantiate(m_actionManagerPrefab) as GameObject;
        m_actionManager = actionManagerObj.GetComponent<ActionManager>();
        m_managerList.Add(m_actionManager);

        if (m_movementManagerPrefab == null) {
            m_movementManagerPrefab = Resources.Load<GameObject>("Manager"+"/"+"MovementManager");
        }
        GameObject movementManagerObj = Instantiate(m_movementManagerPrefab) as GameObject;
        m_movementManager = movementManagerObj.GetComponent<MovementManager>();
        m_managerList.Add(m_movementManager);

        if(m_eventManagerPrefab == null)
        {
            m_eventManagerPrefab = Resources.Load<GameObject>("Manager" + "/" + "EventManager");
        }
        GameObject eventManagerObj = Instantiate(m_eventManagerPrefab) as GameObject;
        m_eventManager = eventManagerObj.GetComponent<EventManager>();
        m_managerList.Add(m_eventManager);

        if (m_meshRenderPrefab == null) {
            m_meshRenderPrefab = Resources.Load<GameObject>("Manager"+"/"+"MeshRenderManager");
        }
        GameObject meshRenderObj = Instantiate(m_meshRenderPrefab) as GameObject;
        m_meshRenderManager = meshRenderObj.GetComponent<MeshRenderManager>();
        m_managerList.Add(m_meshRenderManager);

        //NPC统一的shadow material
        m_shadow.GetComponent<Renderer>().sharedMaterial = Resources.Load<Material>("Materials/TextureCombined_Transparent");

        if ( m_navMeshAgent == null ) {
            m_navMeshAgent = GetComponent<NavMeshAgent>();
        }

        // Parenting keeps the managers with the NPC in the hierarchy, and m_npcBase gives each
        // manager its way back to this NPC.
        for (int i = 0; i < m_managerList.Count; i++) {
            m_managerList[i].transform.parent = transform;
            m_managerList[i].m_npcBase = this; 
        }

        // Bound to virtual methods so subclass overrides receive the events.
        m_eventManager.MovementCompletedEvent += MoveCompleted;   //初始化EventManager，见EventManager
        m_eventManager.ActionOverEvent += DoActionOver; 

        // Runs last so the subclass's BORN handling can rely on all managers and the NavMeshAgent
        // being set.
        BeginState( Npc_State.BORN );
    }

    /// <summary>
    /// Hook for EventManager.MovementCompletedEvent; empty here, subclasses decide how to read
    /// param.
    /// </summary>
    public virtual void MoveCompleted(object param) {

    }
    public virtual void DoActionOver(object actionName) {

    }

    //停留idle状态，会持续一段时间直到有指令
    public void StayIdle() {
        // PositiveInfinity makes the idle last until another movement order replaces it.
        m_movementManager.StayIdle(float.PositiveInfinity);
    }

    //路径巡航
    public void StartPatrol() {
        BeginState( Npc_State.MOVE );
        // Integer Random.Range excludes its maximum, so pos is a valid index from 0 to Count-1;
        // the list must hold at least one patrol point.
        int pos = Random.Range( 0, m_PatrolPosList.Count );
        m_movementManager.MoveToPoint( m_PatrolPosList[pos].transform.position );
    }
    /// <summary>
    /// Same random pick as StartPatrol without re-entering MOVE, for use while already patrolling;
    /// the same point can be chosen twice in a row.
    /// </summary>
    public void ContinuePatrol() {
        int pos = Random.Range( 0, m_PatrolPosList.Count );
        m_movementManager.MoveToPoint( m_PatrolPosList[pos].transform.position );
    }

    //Manager内置状态机相关函数
    public void Pause() {
        // The guards make repeated Pause or Resume calls no-ops.
        if (m_isSuspend == false) {
            m_isSuspend = true;
            m_actionManager.m_isSuspended = m_isSuspend;
        }
    }
    public void Resume() {
        if (m_isSuspend == true) {
            m_isSuspend = false;
            m_actionManager.m_isSuspended = m_isSuspend;
        }
    }

    void Update() {
        if (m_isSuspend) {
            return;
        }

        // The trigger check runs after the state update, so a state change made in UpdateTrigger
        // is first handled by the next frame's UpdateState.
        UpdateShadow();
        UpdateState();
        UpdateTrigger();
    }

    void UpdateShadow() {
        if (m_shadow != null) {
            // Looked up by name every frame; the shadow stays where it is if either toe point is
            // missing.
            GameObject toe1 = GetNodeListByNameFirst("Toe1");
            GameObject toe2 = GetNodeListByNameFirst("Toe2");
            if (toe1 && toe2) {
                Vector3 t1 = toe1.transform.position;
                Vector3 t2 = toe2.transform.position;
                // Example: toes at (0, 0.1, 0) and (0.4, 0.3, 0) put the shadow at (0.2, root y,
                // 0), level with the NPC's root.
                Vector3 pos = (t1 + t2) / 2;
                pos.y = transform.position.y;
                m_shadow.transform.position = pos;

            }
        }
    }
    //虚函数，可以在子类中改写各状态的具体行为
    public virtual void BeginState(Npc_State state) {

    }
    /// <summary>
    /// Called every unsuspended frame between the shadow update and the trigger check; empty by
    /// default.
    /// </summary>
    public virtual void UpdateState() {

    }

    /// <summary>
    /// Returns the GameObject of the first POINT entry in BoxAndPointList whose name matches,
    /// skipping entries that have no GameObject; "Root" returns the NPC itself and no match returns
    /// null. A name containing '|' lists alternatives, and list order, not alternative order,
    /// decides: for "A|B" with B's entry listed before A's, B's object is returned.
    /// </summary>
    public GameObject GetNodeListByNameFirst(string name) {
        if (name == "Root") {
            return this.gameObject;
        }
        if (name.Contains("|")) {
            string[] names = name.Split('|');
            for (int i = 0; i < BoxAndPointList.Count; i++) {
                BoxAndBindPoint bp = BoxAndPointList[i];
                if (bp.type == BoxAndBindPoint.TYPE.POINT) {
                    for (int j = 0; j < names.Length; j++) {
                        string pointName = names[j];
                        if (bp.Name == pointName && bp.go) {
                            return bp.go;
                        }
                    }
                }
            }
        }
        else {
            for (int i = 0; i < BoxAndPointList.Count; i++) {
                BoxAndBindPoint bp = BoxAndPointList[i];
                if (bp.type == BoxAndBindPoint.TYPE.POINT) {
                    if (bp.Name == name && bp.go) {
                        return bp.go;
                    }
                }
            }
        }
        return null;
    }

    //虚函数，可以用来进行单按钮触发
    public virtual void UpdateTrigger() {
    }
}
