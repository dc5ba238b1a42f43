/*
 * Ground NPC that waits a random time after birth, then patrols between random patrol points,
 * pausing a random time at each and sometimes playing an eat animation. When the player comes
 * within 2.25 units while it is BORN or MOVE, it swaps to a separate flying mesh, disables its
 * NavMeshAgent and plays a bezier path animation. Once the path reports point 2 a random fly-back
 * delay starts; when it has passed and the player is at least 2.25 units away, the path is played
 * again in FLY_BACK, and its finish event restores the ground mesh, re-enables the agent and
 * returns to MOVE standing idle. m_timer is shared by all states.
 */
using UnityEngine;

public class NpcGeZi : NpcBase {
    public GameObject m_FlyMeshObject;
    public GameObject m_FLyPath;
    public float m_bornDelayTime = 1.0f;
    public float m_timer = 0;

    //移动状态变量
    protected bool m_isMoveEnd = false;
    public float MoveDelayTime = 5.0f;
    /// <summary>
    /// Random wait in [0, MoveDelayTime], rolled on each arrival in MoveCompleted; the patrol goes
    /// on once m_timer reaches it.
    /// </summary>
    protected float m_moveDelayTime = 0.0f;  

    //飞行状态变量
    public float FlyBackDelayTime = 5.0f;
    /// <summary>
    /// Rolled in [1, FlyBackDelayTime] when the fly path reaches point 2.
    /// </summary>
    protected float m_flyBackDelayTime = 0.0f;
    /// <summary>
    /// True from the path reaching point 2 until FLY_BACK starts; it gates both the FLY timer and
    /// the fly-back check.
    /// </summary>
    bool m_isFlyAway = false;
    
    public override void BeginState(Npc_State state) {
        // Leaving MOVE suspends the movement manager; the MOVE branch below resumes it on the way
        // back.
        if (m_currState == Npc_State.MOVE) {
            m_movementManager.Suspend();
        }
        else if (m_currState == Npc_State.FLY) {

        }
        if (state == Npc_State.BORN) {
            m_timer = 0.0f;
            // Example: with MoveDelayTime 5 the first patrol starts between 1 and 5 seconds after
            // birth.
            m_bornDelayTime = Random.Range(1.0f, MoveDelayTime);
        }
        else if (state == Npc_State.MOVE) {
            m_timer = 0.0f;
            if (m_movementManager.m_isSuspended) {
                m_movementManager.Resume();
            }
        }
        else if (state == Npc_State.FLY) {
            m_timer = 0.0f;
            m_meshObject.SetActive(false);
            m_shadow.SetActive( false );
            m_FlyMeshObject.SetActive(true);
            // Points the action manager at the fly mesh alone, so fly_1 plays on it instead of the
            // hidden ground mesh.
            m_actionManager.m_meshObjectList.Clear();
            m_actionManager.m_meshObjectList.Add(m_FlyMeshObject);
            m_actionManager.CrossFadeLoop("fly_1");

            m_FLyPath.SetActive(true);
            CameraPathBezierAnimator anim = m_FLyPath.GetComponent<CameraPathBezierAnimator>();
            anim.Play();

            //RootMotion不是使用NavMesh进行移动，需要取消NavMeshAgent
            if (gameObject.GetComponent<NavMeshAgent>() != null) {
                gameObject.GetComponent<NavMeshAgent>().enabled = false;
            }

            // This handler is added on each entry into FLY.
            anim.AnimationPointReachedWithNumber += new CameraPathBezierAnimator.AnimationPointReachedWithNumberEventHandler(ReachedWithNumber);
        }
        else if (state == Npc_State.FLY_BACK) {
            m_timer = 0.0f;
            m_isFlyAway = false;
            CameraPathBezierAnimator anim = m_FLyPath.GetComponent<CameraPathBezierAnimator>();
            anim.Play();
            // FlyAnimFinish removes this subscription when it runs.
            anim.AnimationFinished += new CameraPathBezierAnimator.AnimationFinishedEventHandler(FlyAnimFinish);
        }
        // Assigned after the branches so they can still test the state being left.
        m_currState = state;
    }

    private void ReachedWithNumber(int number)
    {
        //标志NPC从当前镜头角度正式飞走，开始倒计时以便反向起飞
        if (number == 2)
        {
            // Only point number 2 starts the countdown; other points are ignored.
            m_isFlyAway = true;
            m_flyBackDelayTime = Random.Range(1.0f, FlyBackDelayTime);
        }
    }

    //CameraPath动画播放结束，随后进行mesh和移动切换
    private void FlyAnimFinish() {

        // Undoes the FLY entry: ground mesh and shadow back on, fly mesh and path off, action
        // manager pointed at the ground mesh again.
        m_FLyPath.SetActive(false);
        m_FlyMeshObject.SetActive(false);
        m_actionManager.m_meshObjectList.Clear();
        m_actionManager.m_meshObjectList.Add(m_meshObject);
        m_meshObject.SetActive(true);
        m_shadow.SetActive( true );

        // m_currState is FLY_BACK here, so BeginState does not suspend movement, and its MOVE
        // branch resumes the manager suspended when MOVE was left for FLY.
        BeginState( Npc_State.MOVE );
        StayIdle();

        CameraPathBezierAnimator anim = m_FLyPath.GetComponent<CameraPathBezierAnimator>();
        anim.Stop();
        // A new delegate over the same target and method compares equal, so this removes the
        // subscription made in FLY_BACK.
        anim.AnimationFinished -= new CameraPathBezierAnimator.AnimationFinishedEventHandler(FlyAnimFinish);

        //飞行状态结束后开启NavMeshAgent进行移动
        if (gameObject.GetComponent<NavMeshAgent>() != null) {
            gameObject.GetComponent<NavMeshAgent>().enabled = true;
        }
    }
    public override void UpdateState() {
        if (m_currState == Npc_State.BORN) {
            m_timer += Time.deltaTime;
            if (m_timer >= m_bornDelayTime) {
                StartPatrol();
            }
        }
        else if (m_currState == Npc_State.MOVE) {
            m_movementManager.MovementUpdate();

            // The wait only counts while standing (None or Idle); during a move m_timer is left
            // alone.
            if (m_movementManager.IsInMoveState(MovementManager.Movement.None) || m_movementManager.IsInMoveState(MovementManager.Movement.Idle)) {
                m_timer += Time.deltaTime;
                if (m_timer >= m_moveDelayTime) {
                    // Resetting m_timer starts the next wait; m_moveDelayTime is only re-rolled
                    // when this move completes.
                    ContinuePatrol();
                    m_timer = 0.0f;
                }
                else if (m_isMoveEnd) {
                    // Integer range 0 to 99, so values 0 to 19 give a 20% chance; m_isMoveEnd is
                    // cleared afterwards so the roll happens once per arrival.
                    int percent = Random.Range(0, 100);
                    if (percent < 20) {
                        m_actionManager.CrossFade("eat"); 
                    }
                    m_isMoveEnd = false;
                }
            }
        }
        else if (m_currState == Npc_State.FLY) {
            // The fly-back countdown only runs after the path has reached point 2.
            if (m_isFlyAway) {
                m_timer += Time.deltaTime;
            }
        }
        else if (m_currState == Npc_State.FLY_BACK) {

        }
    }

    //检查NPC和玩家的距离，如果距离过近则触发飞行状态
    public override void UpdateTrigger()
    {
        if (MainCityScene.Active.PlayerObj != null)
        {
            if (m_currState == Npc_State.BORN || m_currState == Npc_State.MOVE)
            {
                Vector3 playerPos = MainCityScene.Active.PlayerObj.transform.position;
                float dis = Vector3.Distance(transform.position, playerPos);

                // 2.25 is the radius both for taking off and, at or beyond it, for flying back.
                if (dis < 2.25f)
                {
                    BeginState(Npc_State.FLY);
                }
                // Returns whether or not it took off, so in BORN or MOVE the fly-back check below
                // is not reached.
                return;
            }
        }

        // If the player is still within 2.25 units when the delay has passed, the check simply
        // repeats on following frames.
        if (m_currState == Npc_State.FLY && m_isFlyAway && m_timer >= m_flyBackDelayTime)
        {
            Vector3 playerPos = MainCityScene.Active.PlayerObj.transform.position;
            float dis = Vector3.Distance(transform.position, playerPos);

            if (dis >= 2.25f)
            {
                m_timer = 0.0f;
                m_isFlyAway = false;
                BeginState(Npc_State.FLY_BACK);
            }
        }
    }

    public override void MoveCompleted(object param) {
        // param is unboxed as int and then cast to the Movement enum.
        MovementManager.Movement movement = (MovementManager.Movement)(int)param;
        // Only an arrival at a point starts the wait; other completed movements are ignored.
        if (movement == MovementManager.Movement.MoveToPoint) {
            StayIdle();
            m_timer = 0.0f;
            m_isMoveEnd = true;
            // Example: MoveDelayTime 5 gives a pause of 0 to 5 seconds before ContinuePatrol.
            m_moveDelayTime = Random.Range(0.0f, MoveDelayTime);
        }
    }
    public override void DoActionOver(object actionName) {
        // Equals on the boxed name compares it with Global.ActionBorn; other actions, or any
        // action after BORN, do nothing here.
        if (m_currState == Npc_State.BORN && actionName.Equals( Global.ActionBorn ) ) {
            StayIdle();
        }
    }
}
