/*
 * Runs a character's movement as a small state machine over a NavMeshAgent. MoveToPoint,
 * MoveToActor, MoveToActor_MainCity, RotateToActor and StayIdle record a target and a state.
 * MovementUpdate, called from outside, advances that state using Time.deltaTime, steers the agent
 * and crossfades the run or idle animation. Arrival is tracked by a distance flag and an angle
 * flag, which the IsClose queries also read and overwrite. Ending a movement hands the transform
 * back from the agent and reports Movement_Completed to the owner's event manager, which is
 * m_actor if set, otherwise m_npcBase.
 */
using UnityEngine;
using System;

public class MovementManager : BaseManager {
	public enum Movement{
		None = 0,
		Idle,						// 停留
		MoveToPoint,				// 移动到某个点
		MoveToActor,				// 移动到某个角色
		MoveToActor_MainCity,
		RotationToActor,			// 旋转到朝向某个角色
	}

    //行走至同一位置的最大的停留时间，达到最大将停止行走
    public const float MaxWalkTimeInSamePosition = 0.3f;

	/// <summary>
	/// Current state; MovementUpdate does no work for None or RotationToActor.
	/// </summary>
	public Movement m_movement;
	
	private NavMeshAgent m_navMeshAgent;				// 自动寻路
	
	/// <summary>
	/// Set by FreezeMovement and cleared only by ActiveMovement.
	/// </summary>
	public bool		m_isFreeze;
	
    /// <summary>
    /// These defaults are replaced in Start by the agent's own values so ActiveMovement can restore
    /// them after FreezeMovement.
    /// </summary>
    public float    m_defineSpeed = 1;
    public float    m_defineAngularSpeed = 7200;

	private GameObject m_target;		// 移动的目标
	private Vector3 m_targetPos = Vector3.zero;		// 移动的目标坐标点

	private float m_timer;								// 计时器
	private float	m_intevalTimer;						// 随机呼吸动作的时间计时器
	private float m_breathIntevalMin = 5f;				// 随机呼吸动作的时间间隔最小值
	private float m_breathIntevalMax = 8f;				// 随机呼吸动作的时间间隔最大值

	[HideInInspector]
	public float m_moveActionSpeed = 1; 				// 移动动作表演速度 

	/// <summary>
	/// Both flags latch: once set they stay true until a Move or Rotate call resets them, or an
	/// IsClose query rewrites the distance flag.
	/// </summary>
	private bool m_isDistanceEnough = false;
	private bool m_isAngleEnough = false;

    //定义计时器，行走至同一位置的时间，达到最大将停止行走
    public float m_lastTimeInSamePosition = 0;
    /// <summary>
    /// Compared with Unity's approximate Vector3 equality to detect that the agent has stopped
    /// advancing in the main city.
    /// </summary>
    public Vector3 m_lastPositionInMaincity = Vector3.zero;

	private float m_lastSpeed;				          //当前的移动速度

	private string m_lastAction = string.Empty;
	
	void Start () {

		if (m_actor != null) {
			// The agent is dereferenced below without a check, so the actor or NPC must carry a
			// NavMeshAgent.
			m_navMeshAgent = m_actor.GetComponent<NavMeshAgent>();
		} else if (m_npcBase != null) {
			m_navMeshAgent = m_npcBase.GetComponent<NavMeshAgent>();
		}

        m_defineSpeed = m_navMeshAgent.speed;
        m_defineAngularSpeed = m_navMeshAgent.angularSpeed;

		// With both updates off, the agent plans paths but does not move or turn the transform
		// until a Move call enables them.
		m_navMeshAgent.updatePosition = false;
		m_navMeshAgent.updateRotation = false;

	}
	
	public void MovementUpdate () {
		//判断NavMesh是否在NavMesh上
		if (!m_navMeshAgent.isOnNavMesh)
			return;

		if (m_movement == Movement.Idle) {
				
			// StayIdle(Mathf.Infinity) never expires here, because infinity minus deltaTime stays
			// infinity.
			m_timer -= Time.deltaTime;
			if (m_timer < 0) {
				End();
			} else {
				m_intevalTimer -= Time.deltaTime;
				if (m_intevalTimer < 0) {
					// The breath timer is redrawn from the interval, 5 to 8 seconds by default.
					m_intevalTimer = UnityEngine.Random.Range(m_breathIntevalMin, m_breathIntevalMax);
				}
			}
		} else if (m_movement == Movement.MoveToPoint) {
		
			// Stall detection: if the position stays the same for more than 0.3 s in total, the
			// move counts as arrived.
			if(Application.loadedLevelName.Contains("MainCity"))
			{
				if(m_navMeshAgent.transform.position == m_lastPositionInMaincity)
				{
					m_lastTimeInSamePosition += Time.deltaTime;
					
					if(m_lastTimeInSamePosition > MaxWalkTimeInSamePosition)
					{
						m_isDistanceEnough = true;
						m_isAngleEnough    = true;
						
						// The state is still MoveToPoint, so SetMovement inside StayIdle calls
						// End, which reports Movement_Completed for MoveToPoint.
						StayIdle(Mathf.Infinity); 
						
						m_lastPositionInMaincity = Vector3.zero;
						m_lastTimeInSamePosition = 0;
						
						return;
					}   
				}
				else
				{
					m_lastPositionInMaincity = m_navMeshAgent.transform.position;
					m_lastTimeInSamePosition = 0;
				}
			}
			
			m_navMeshAgent.stoppingDistance = 0.01f;
			if(m_actor != null)
			{
				m_actor.m_actionManager.CrossFadeLoop("run");
			}
			else if(m_npcBase != null)
			{
				m_npcBase.m_actionManager.CrossFadeLoop("run");
			}
			
			// The destination is re-sent every frame, which also rebuilds a path cleared by
			// Suspend.
			m_navMeshAgent.SetDestination(m_targetPos);
			
			Vector3 myPos = Vector3.zero;
			if(m_actor != null)
			{
				myPos = m_actor.transform.position;
			}
			else if(m_npcBase != null)
			{
				myPos = m_npcBase.transform.position;
			}
			// Height is dropped, so only XZ distance counts; target (3,5,4) and position
			// (3,0,4.005) are 0.005 apart, which is within 0.01, so the move arrives.
			Vector3 _targetPos = new Vector3(m_targetPos.x, 0, m_targetPos.z);
			Vector3 _myPos = new Vector3(myPos.x, 0, myPos.z);
			if (Vector3.Distance(_targetPos, _myPos) <= m_navMeshAgent.stoppingDistance) {
				m_isDistanceEnough = true;
				// Reports completion and sets None, but leaves the agent's path in place.
				StopCurrMovement();
			}
			else if (m_actor != null) {
				m_actor.m_actionManager.CrossFadeLoop("run");
			}
			else if (m_npcBase != null) {
				m_npcBase.m_actionManager.CrossFadeLoop("run");
			}
		} else if (m_movement == Movement.MoveToActor) {
			
			// 判断目标是否已经死亡
			if (m_target == null || (m_target.GetComponent<Actor>() != null && m_target.GetComponent<Actor>().IsDead())) {
				// After StopCurrMovement sets None, StayIdle enters Idle without calling End, then
				// EndMovement resets the path and sets None again, leaving None with the idle
				// animation playing.
				StopCurrMovement();
				StayIdle(Mathf.Infinity);
				EndMovement();
				return;
			}

			// This branch uses m_actor without a null check and requires the target to have an
			// Actor component.
			m_navMeshAgent.stoppingDistance = m_actor.m_stoppingDistance;
			
			// 每帧定位目标位置
			// 设置目标位置
			m_navMeshAgent.SetDestination(m_target.transform.position);
			
			//计算偏移量之后的距离
			float myRadius = m_actor.m_navRadius;
			float targetRadius = m_target.GetComponent<Actor>().m_navRadius;

			// Example: stopping distance 0.5, own radius 0.4 and target radius 0.6 give 1.5,
			// compared against the agent's remaining path length.
			float moveRadius = m_navMeshAgent.stoppingDistance + myRadius + targetRadius;

			if (m_navMeshAgent.remainingDistance <= moveRadius) {
				m_isDistanceEnough = true;
			}
			
			// 判断Actor的角度
			// 先旋转
			Vector3 targetPos = m_target.transform.position;
			Vector3 actorPos = m_actor.transform.position;
			
			// Degrees allowed this frame; for example, 7200 °/s at 0.02 s gives 144°.
			float rotationVal = m_navMeshAgent.angularSpeed * Time.deltaTime;
			float angle = Vector3.Angle(m_actor.transform.forward, targetPos - actorPos);
				
			// If the step covers the remaining angle, snap with LookAt; otherwise slerp the
			// forward direction by step/angle, for example a 30° step toward a 90° offset uses t =
			// 1/3.
			if (rotationVal > angle) {
				m_actor.transform.LookAt(targetPos);
				m_isAngleEnough = true;
			}
			else {
				m_actor.transform.rotation = Quaternion.LookRotation(Vector3.Slerp(m_actor.transform.forward, targetPos - actorPos, rotationVal/angle));
			}
			
			if (m_isDistanceEnough && m_isAngleEnough) {
				StopCurrMovement();
			}
			else {
				m_actor.m_actionManager.CrossFadeLoop("run");
			}
			
		} else if (m_movement == Movement.MoveToActor_MainCity) {


			// With a null target the state changes to Idle, so End reports Movement_Completed for
			// MoveToActor_MainCity.
			if (m_target == null) {
				StayIdle(Mathf.Infinity);
				return;
			}

			m_navMeshAgent.stoppingDistance = 0.15f;
			
			// 每帧定位目标位置
			// 设置目标位置
			m_navMeshAgent.SetDestination(m_target.transform.position);

			//计算偏移量之后的距离
			float myRadius = m_actor.m_navRadius;
			// Stays 0 when the target has neither an Actor nor an NpcNormal component.
			float targetRadius = 0;
			
			if(m_target.GetComponent<Actor>() != null)
			{
				targetRadius = m_target.GetComponent<Actor>().m_navRadius;
			}
			else if(m_target.GetComponent<NpcNormal>() != null)
			{
				targetRadius = m_target.GetComponent<NpcNormal>().m_navRadius;
			}


			
			float moveRadius = m_navMeshAgent.stoppingDistance + myRadius + targetRadius;
			// Unlike MoveToActor, this uses the straight-line distance, not the path's remaining
			// distance.
			float distance = Vector3.Distance(m_navMeshAgent.transform.position, m_target.transform.position);
			if (distance <= moveRadius) {
				m_isDistanceEnough = true;
			}
			
			// 判断Actor的角度
			// 先旋转
			Vector3 targetPos = m_target.transform.position;
			Vector3 actorPos = m_actor.transform.position;
			
			float rotationVal = m_navMeshAgent.angularSpeed * Time.deltaTime;
			float angle = Vector3.Angle(m_actor.transform.forward, targetPos - actorPos);
			
			if (rotationVal > angle) {
				m_actor.transform.LookAt(targetPos);
				m_isAngleEnough = true;
			}
			else {
				m_actor.transform.rotation = Quaternion.LookRotation(Vector3.Slerp(m_actor.transform.forward, targetPos - actorPos, rotationVal/angle));
			}
			
			if (m_isDistanceEnough && m_isAngleEnough) {
				// Arrival goes through StayIdle, so completion is reported by End inside
				// SetMovement, not by StopCurrMovement.
				StayIdle(Mathf.Infinity);
			}
			else {
				m_actor.m_actionManager.CrossFadeLoop("run");
			}
			
		} else if (m_movement == Movement.RotationToActor) {
		}
	}

	public void MoveToPoint (Vector3 targetPos) {
		if (m_navMeshAgent) {
			// Does not call SetMovement, so the previous state is not ended or broadcast, and
			// m_isAngleEnough keeps its old value.
			m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			m_navMeshAgent.updatePosition = true;
			m_navMeshAgent.updateRotation = true;
		}
		
		if (m_actor != null) {
			m_actor.m_isNeedLookDirection = false;
		}

		m_movement = Movement.MoveToPoint;
		m_targetPos = targetPos;
		m_isDistanceEnough = false;
	}
	
	public void MoveToActor_MainCity(GameObject target)
	{
		if (m_navMeshAgent) {
			m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
			m_navMeshAgent.updatePosition = true;
			m_navMeshAgent.updateRotation = true;
		}
		
		m_movement = Movement.MoveToActor_MainCity;
		m_target = target;
		m_isAngleEnough = false;
		m_isDistanceEnough = false;
	}

	public void MoveToActor(GameObject target) {
		if (m_navMeshAgent) {
            // A nonzero value on the actor disables avoidance; zero selects high quality
            // avoidance. This dereferences m_actor, so only actor owners can use this path.
            if(m_actor.m_navObstacleAvoidanceType != 0)
            {
                m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            }
            else
            {
                m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
            }
			m_navMeshAgent.updatePosition = true;
			m_navMeshAgent.updateRotation = true;
		}

		if (m_actor != null) {
			m_actor.m_isNeedLookDirection = false;
		}

		m_movement = Movement.MoveToActor;
		m_target = target;
		m_isAngleEnough = false;
		m_isDistanceEnough = false;
	}
	
	/// <summary>
	/// Only records the target; MovementUpdate has no handling for this state.
	/// </summary>
	public void RotateToActor(GameObject target) {
		if (m_navMeshAgent) {
			m_navMeshAgent.updateRotation = true;
		}
		
		m_movement = Movement.RotationToActor;
		m_target = target;
		m_isAngleEnough = false;
	}

	public void StayIdle (float duration) {
		// Reuses the current breath interval, so values passed to an earlier three-argument call
		// persist.
		StayIdle(m_breathIntevalMin, m_breathIntevalMax, duration);
	}

	/// <summary>
	/// 全新站立处理
	/// </summary>
	/// <param name="breathIntevalMin">Breath interval minimum.</param>
	/// <param name="breathIntevalMax">Breath interval max.</param>
    /// <param name="duration">Duration.</param>
	public void StayIdle (float breathIntevalMin, float breathIntevalMax, float duration) {
		if (m_actor && m_actor.IsDead()) {
			return;
		}

		m_breathIntevalMin = breathIntevalMin;
		m_breathIntevalMax = breathIntevalMax;

		// Seconds until MovementUpdate calls End.
		m_timer = duration;
		
		if (m_navMeshAgent != null) {
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
		}

		m_intevalTimer = UnityEngine.Random.Range(m_breathIntevalMin, m_breathIntevalMax);
		// If the state is already Idle, SetMovement changes nothing, but the timer and animation
		// are still reset.
		SetMovement(Movement.Idle);
		Play(Global.ActionIdle);
	}
	
	/// <summary>
	/// Returns true when no point is set (the zero vector) or when the distance flag is set.
	/// </summary>
	public bool IsCloseToObj()
	{
		if(m_targetPos == Vector3.zero)
		{
			return true;
		}
		
		if(m_isDistanceEnough)
		{
		    return true;
		}

		return false;				
	}

	/// <summary>
	/// Overwrites m_isDistanceEnough as a side effect, which changes IsFinishedMove; the stopping
	/// distance used is whatever the last mode set (0.01, 0.15 or the actor's).
	/// </summary>
	public bool IsCloseToPos(Vector3 pos)
	{
		if(m_navMeshAgent == null)
			return false;

		float distance = Vector3.Distance(m_actor.transform.position, pos);
		
		if(distance <= m_navMeshAgent.stoppingDistance)
		{
			m_isDistanceEnough = true;	
		}
		else
		{
			m_isDistanceEnough = false;
		}
		
		if(m_isDistanceEnough)
		{
		    return true;
		}

		return false;		 
	}

	/// <summary>
	/// Returns false for any object other than the current target, and requires the angle flag set
	/// by MovementUpdate.
	/// </summary>
	public bool IsCloseToObj(GameObject target)
	{	
		if(target != m_target)
		{
			return false;
		}
		
		float myRadius = m_actor.m_navRadius;
		float targetRadius = 0;
		
		if(m_target.GetComponent<Actor>() != null)
		{
			targetRadius = m_target.GetComponent<Actor>().m_navRadius;
		}
		else if(m_target.GetComponent<NpcNormal>() != null)
		{
			targetRadius = m_target.GetComponent<NpcNormal>().m_navRadius;
		}
		
		float moveRadius = m_navMeshAgent.stoppingDistance + myRadius + targetRadius;
		float distance = Vector3.Distance(m_navMeshAgent.transform.position, target.transform.position);
		
		if(distance <= moveRadius)
		{
			m_isDistanceEnough = true;	
		}
		else
		{
			m_isDistanceEnough = false;
		}
		
		if(m_isDistanceEnough&&m_isAngleEnough)
		{
			return true;
		}
		return false;		 
	}

	/// <summary>
	/// Reports completion with the state being stopped, then clears it.
	/// </summary>
	public void StopCurrMovement() {
		if (m_navMeshAgent) {
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
		}

		if (m_actor && m_actor.m_eventManager) {
			m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Movement_Completed, m_movement);
		} else if (m_npcBase && m_npcBase .m_eventManager) {
			m_npcBase.m_eventManager.RespondEvent(EventManager.Event_Type.Movement_Completed, m_movement);
		}

		m_movement = Movement.None;
	}

	public void Interrupte () {
		// Only actor owners receive this, and the state is left unchanged.
		if (m_actor && m_actor.m_eventManager) {
			m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Movement_Interrupted, m_movement);
		}
	}

	/// <summary>
	/// Same state: no-op, returns false. Otherwise it halts the agent for any non-Idle target
	/// state, ends the current state through End, which reports completion, and broadcasts the new
	/// state.
	/// </summary>
	private bool SetMovement(Movement movement) {
		if (m_movement == movement) {
			return false;
		}
		
		if (movement != Movement.Idle) {
			m_navMeshAgent.Stop();
		}

		if (m_movement != Movement.None) {
			End();
		}
		
		m_movement = movement;
		
		if (m_actor != null && m_actor.m_battleEventAIManager != null) {
            m_actor.m_battleEventAIManager.BroadcastOnChangeMovementState(m_movement);
		}
		
		return true;
	}

	public void End() {
			// Captured before EndMovement clears it, so the event carries the ended movement; only
			// actor owners receive it.
			Movement temp = m_movement;
			EndMovement();
			
			if (m_actor && m_actor.m_eventManager) {
				m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Movement_Completed, temp);
			}
	}


	private void EndMovement() {
		if (m_navMeshAgent) {
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
		}
		
		Stop();
		
		m_movement = Movement.None;
	}

	private void Stop () {
		// Box actors keep their path.
		if (m_actor != null && m_actor.m_actorType == Actor.ActorType.Box)
			return;

		//停下来
		if (m_navMeshAgent && m_navMeshAgent.enabled) {
			m_navMeshAgent.ResetPath();
		}
	}

	/// <summary>
	/// Like EndMovement but without the Box exception and without any event.
	/// </summary>
	public void FinishShowTime()
	{
		if (m_navMeshAgent) {
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
		}
		m_movement = Movement.None;
		
		if (m_navMeshAgent && m_navMeshAgent.enabled) {
			m_navMeshAgent.ResetPath();
		}
	}

	public override void Suspend () {
		// Repeated calls do nothing; m_movement is kept so Resume can restart the same state.
		if (!m_isSuspended) {
			m_isSuspended = true;
			if (m_navMeshAgent) {
				m_navMeshAgent.updatePosition = false;
				m_navMeshAgent.updateRotation = false;
				Stop();
			}
			
			switch (m_movement) {
				case Movement.Idle:
					if (m_actor != null) {
						// An Idle state only unregisters this object from Action_Over, while
						// MoveToPoint and MoveToActor report an interruption and
						// MoveToActor_MainCity reports nothing.
						m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
					}
					else if (m_npcBase != null) {
						m_npcBase.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
					}
					break;
				case Movement.MoveToPoint:
				case Movement.MoveToActor:
					Interrupte();
					break;
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// Replays the animation and, for move states, returns transform control to the agent; the path
	/// is rebuilt by MovementUpdate's per-frame SetDestination.
	/// </summary>
	public override void Resume () {
		if (m_isSuspended) {
			m_isSuspended = false;
			if (m_navMeshAgent && m_navMeshAgent.enabled) { 
				m_navMeshAgent.Resume();
			}
			
			switch (m_movement) {
				case Movement.Idle:
					Play(Global.ActionIdle);
					break;
				case Movement.MoveToPoint:
				case Movement.MoveToActor:
				case Movement.MoveToActor_MainCity:
					if (m_navMeshAgent) {
						m_navMeshAgent.updatePosition = true;
						m_navMeshAgent.updateRotation = true;
					}
					Play("run");
					break;
				default:
					break;
			}
		}
	}
	
	
	public void FreezeMovement()
	{
		// Uses near-zero values rather than zero.
		m_navMeshAgent.speed = 0.01f;
		m_navMeshAgent.angularSpeed = 0.01f;
		m_isFreeze = true;
	}
	
	public void ActiveMovement()
	{
		// Restores only if frozen and the mesh render manager no longer reports frozen; otherwise
		// it stays frozen until called again.
		if(m_isFreeze && !m_actor.m_meshRenderManager.IsFrezz())
		{
			m_navMeshAgent.speed = m_defineSpeed;
			m_navMeshAgent.angularSpeed = m_defineAngularSpeed;
			m_isFreeze = false;
		}
	}
	
	public bool IsInMoveState(Movement state)
	{
		if(m_movement == state)
		{
			return true;
		}
		
		return false;
	}

	private void Play (string action) {
		Play(action, m_moveActionSpeed);
	}

	private void Play (string action, float speed) {
		if (m_actor != null) {
			m_actor.m_actionManager.CrossFadeLoop(action, speed);	
		}
		else if (m_npcBase != null) {
			m_npcBase.m_actionManager.CrossFadeLoop(action, speed);	
		}
	}

    public bool IsFinishedMove()
    {
        // Reflects the last write to the flag, including writes from IsCloseToPos and
        // IsCloseToObj.
        return m_isDistanceEnough;
    }

	// 强制执行站立动作循环
	public void getIdleAnim () {
		// Does not set m_timer, so whatever value remains from before decides when Idle ends.
		SetMovement(Movement.Idle);
		Play(Global.ActionIdle);
	}

	// 强制改变移动状态
	public void changeMoveMoment () {
		// Switches to Idle only when the actor's changeActorState returns true.
		if (m_actor.changeActorState()) {
			SetMovement(Movement.Idle);
			Play(Global.ActionIdle);
		}
	}
}
