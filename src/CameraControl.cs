/*
 * Plays short field-of-view pulses on the attached camera for critical hits and shakes, and slides
 * CameraGroup forward to the next battle area. The first instance to wake becomes the static
 * Active. Start saves the camera's field of view. Each pulse is an iTween value tween whose update
 * callback subtracts the tweened value from that saved angle. The shake sequences chain two tweens
 * through their completion callbacks, counting passes in the shared m_shakeTimes, and every
 * sequence ends in CameraActionEnd, which restores the angle. MovetoNextBattleGround gives a
 * NavMeshAgent a destination, and Update copies only the agent's z into the group each frame.
 */
using System.Collections;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public static CameraControl Active = null;
    public GameObject CameraGroup;

    void Awake()
    {
        if(Active == null)
        {
            Active = this;
        }
    }

    /// <summary>
    /// Field of view read in Start; every pulse is measured down from it and restored to it, so it
    /// must be set before any pulse starts.
    /// </summary>
    float m_bakViewField;
    void Start()
    {
        m_bakViewField = GetComponent<Camera>().fieldOfView;
    }


    public enum ActionType
    {
        None,
        Default,
        ManualSkillShake,
        Critical,
        Move,
    }

    ActionType m_currActionType;
    /// <summary>
    /// Restores the saved field of view when leaving None, Critical or ManualSkillShake, then
    /// records the new type; leaving Default or Move changes nothing, so the restore depends on the
    /// action being left, not the one entered.
    /// </summary>
    void EnterAction(ActionType type)
    {
        if (this.m_currActionType == ActionType.None)
        {
            GetComponent<Camera>().fieldOfView = m_bakViewField;
        }
        else if(m_currActionType == ActionType.Default)
        {
        }
        else if (m_currActionType == ActionType.Critical)
        {
            GetComponent<Camera>().fieldOfView = m_bakViewField;
        }
        else if(m_currActionType == ActionType.ManualSkillShake)
        {
            GetComponent<Camera>().fieldOfView = m_bakViewField;
        }
        else if(m_currActionType == ActionType.Move)
        {
        }

        this.m_currActionType = type;
    }

    void CameraActionEnd()
    {
        // Ending any sequence enters None, so a Critical or shake type just being left triggers
        // the restore of the saved angle.
        EnterAction(ActionType.None);
    }
    float m_critShakeMaxTime = 0.06f;
    /// <summary>
    /// Narrows the view by up to 0.6 degrees over 0.06 s, then CameraActionEnd restores it; with a
    /// 60 degree camera the angle eases from 60 to 59.4 and then snaps back to 60.
    /// </summary>
    public void CritStart()
    {
        Hashtable tran = new Hashtable();
        tran["onupdate"] = "CritUpdate";
        tran["onupdatetarget"] = this.gameObject;
        tran["from"] = 0f;
        tran["to"] = 0.6f;
        tran["time"] = this.m_critShakeMaxTime;
        tran["easetype"] = iTween.EaseType.easeInOutQuad;
        tran["oncompletetarget"] = this.gameObject;
        tran["oncomplete"] = "CameraActionEnd";
        iTween.ValueTo(this.gameObject, tran);

        // Called after the tween is started, so whatever action is being left gets its restore
        // before the type becomes Critical.
        EnterAction(ActionType.Critical);
    }
    void CritUpdate(float value)
    {
        GetComponent<Camera>().fieldOfView = m_bakViewField - value;
    }

    int m_shakeTimes;
    float m_ManualShakeMaxTime = 0.06f;
    int ManualShakeTimes = 1;
    public void ManualShakeStart()
    {
        // Resets the shared counter that ManualShake2 checks; the violent shake uses the same
        // counter, so starting one shake restarts the count for both.
        m_shakeTimes = 0;
        ManualShake1();

        EnterAction(ActionType.ManualSkillShake);

    }

    void ManualShake1()
    {
        Hashtable tran = new Hashtable();//实例化一个哈希表
        tran["onupdate"] = "ManualShakeUpdate";
        tran["onupdatetarget"] = this.gameObject;
        tran["from"] = 0f;
        tran["to"] = 0.5f;
        tran["time"] = this.m_ManualShakeMaxTime;

        tran["easetype"] = iTween.EaseType.linear;
        tran["oncompletetarget"] = this.gameObject;
        // The out tween hands over to the elastic return tween, and the pair forms one pass.
        tran["oncomplete"] = "ManualShake2";
        iTween.ValueTo(this.gameObject, tran);
    }

    void ManualShake2()
    {
        Hashtable tran = new Hashtable();//实例化一个哈希表
        tran["onupdate"] = "ManualShakeUpdate";
        tran["onupdatetarget"] = this.gameObject;
        tran["from"] = 0.5f;
        tran["to"] = 0f;
        tran["time"] = this.m_ManualShakeMaxTime;

        tran["easetype"] = iTween.EaseType.easeOutElastic;
        tran["oncompletetarget"] = this.gameObject;
        // The count is checked before it is incremented. With ManualShakeTimes = 1 the first
        // return sees 0 < 1 and loops, and the second sees 1 and ends. That gives two passes, four
        // tweens of 0.06 s each.
        if (this.m_shakeTimes < ManualShakeTimes)
        {
            tran["oncomplete"] = "ManualShake1";
        }
        else
        {
            tran["oncomplete"] = "CameraActionEnd";
        }
        iTween.ValueTo(this.gameObject, tran);

        m_shakeTimes++;
    }

    float m_ViolentShakeMaxTime = 0.06f;
    int ViolentShakeTimes = 1;
    /// <summary>
    /// Same two-pass pattern as the manual shake, but with a 1 degree peak. It reuses
    /// ManualShakeUpdate and the ManualSkillShake type, so its end restores the angle the same way.
    /// </summary>
    public void ViolentShakeStart()
    {
        m_shakeTimes = 0;
        ViolentShake1();

        EnterAction(ActionType.ManualSkillShake);

    }

    void ViolentShake1()
    {
        Hashtable tran = new Hashtable();//实例化一个哈希表
        tran["onupdate"] = "ManualShakeUpdate";
        tran["onupdatetarget"] = this.gameObject;
        tran["from"] = 0f;
        tran["to"] = 1f;
        tran["time"] = this.m_ViolentShakeMaxTime;

        tran["easetype"] = iTween.EaseType.linear;
        tran["oncompletetarget"] = this.gameObject;
        tran["oncomplete"] = "ViolentShake2";
        iTween.ValueTo(this.gameObject, tran);
    }

    void ViolentShake2()
    {
        Hashtable tran = new Hashtable();//实例化一个哈希表
        tran["onupdate"] = "ManualShakeUpdate";
        tran["onupdatetarget"] = this.gameObject;
        tran["from"] = 1f;
        tran["to"] = 0f;
        tran["time"] = this.m_ViolentShakeMaxTime;

        tran["easetype"] = iTween.EaseType.easeOutElastic;
        tran["oncompletetarget"] = this.gameObject;
        if (this.m_shakeTimes < ViolentShakeTimes)
        {
            tran["oncomplete"] = "ViolentShake1";
        }
        else
        {
            tran["oncomplete"] = "CameraActionEnd";
        }
        iTween.ValueTo(this.gameObject, tran);

        m_shakeTimes++;
    }

    void ManualShakeUpdate(float value)
    {
        GetComponent<Camera>().fieldOfView = m_bakViewField - value;
    }

    NavMeshAgent m_navMeshAgent = null;
    Vector3 m_navDst;
    void Update()
    {
        // The agent is created with updatePosition off, so it only simulates; this copies its next
        // z into the group and keeps the group's own x and y.
        if(m_navMeshAgent != null && m_navMeshAgent.enabled)
        {
            var originPos = CameraGroup.transform.position;
            var movedPos = new Vector3(originPos.x, originPos.y, m_navMeshAgent.nextPosition.z);
            CameraGroup.transform.position = movedPos;

            // The destination differs from the start position only in z, so this distance follows
            // the z gap as long as nothing else moves the group in x or y. Within 0.1 the agent is
            // disabled, which stops both the copying and the simulation.
            if(Vector3.Distance(m_navDst, movedPos) <= m_navMeshAgent.stoppingDistance)
            {
                Debug.Log("CameraGroup move finish...");
                m_navMeshAgent.enabled = false;
            }
        }
    }

    public void MovetoNextBattleGround(int nowBattleIndex)
    {
        // Does nothing unless a BattleScene is active.
        if(BattleScene.Active)
        {
            // The first call adds and configures the agent on CameraGroup, and later calls only
            // re-enable the one that Update disabled.
            if(m_navMeshAgent == null)
            {
                m_navMeshAgent = CameraGroup.AddComponent<NavMeshAgent>();
                m_navMeshAgent.speed = 3f;
                m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                m_navMeshAgent.angularSpeed = 240f;
                m_navMeshAgent.stoppingDistance = 0.1f;
                m_navMeshAgent.acceleration = 8f;
                m_navMeshAgent.radius = 0.2f;
                m_navMeshAgent.height = 0.8f;
                m_navMeshAgent.updateRotation = false;
                m_navMeshAgent.updatePosition = false;
            }
            else
            {
                m_navMeshAgent.enabled = true;
            }


            // Target is the group's current position pushed forward by the battle distance; from z
            // = 10 with a distance of 20 the group heads for z = 30.
            m_navDst = CameraGroup.transform.position;
            m_navDst.z += BattleScene.Active.m_battleDistance;
            m_navMeshAgent.SetDestination(m_navDst);

        }
    }
}
