/*
 * A projectile component. InitBullet reads the missile row for the bullet id, picks a layer mask
 * from the hit or explode skill behavior, sets per-type state (target actor, aim point, turn rate,
 * line renderers) and registers the bullet with the sending actor. FixedUpdate dispatches on
 * m_type to a motion routine, and flight ends through Hit (trigger contact or reaching a tracked
 * target), Explode, or the fly-time countdown in Update. Destroy clears m_data so later Hit and
 * Explode calls do nothing, hides the mesh and starts a removal countdown, after which Update
 * destroys the GameObject. Suspend halts both update loops until Resume.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bullet : MonoBehaviour 
{
	public string prefabPath = string.Empty;
	/// <summary>
	/// Sound names: BornSound plays at init and on each jump hop, HitSound in Hit, DestoySound in
	/// Explode.
	/// </summary>
	public string BornSound = string.Empty;
	public string HitSound = string.Empty;
	public string DestoySound = string.Empty;

	/// <summary>
	/// m_type selects both the InitBullet branch and the FixedUpdate routine;
	/// TARGET_RECTILINEAR_MOTION moves like RECTILINEAR_MOTION, but OnTriggerEnter only calls Hit
	/// for RECTILINEAR_MOTION.
	/// </summary>
	public enum Type
	{
		NO_MOTION = 0,  //无动作
		RECTILINEAR_MOTION,//直线飞行 碰撞时使子弹产生效果 有碰撞体积
		TRACK_NO_INERTIA_MOTION,//直线飞行 碰撞时使子弹产生效果 带有转向
		TRACK_INERTIA_MOTION,//直线飞行 碰撞时使子弹产生效果 带有转向惯性
		PARABOLA_MOTION,//抛物线
		TARGET_RECTILINEAR_MOTION, //直线飞行 碰撞时使子弹产生效果 带有转向 碰撞对象是指定目标
		PARABOLA_MOTION_NO_TARGET, //抛物线
		RAY_MOTION, //射线
		RAY_MOTION_NO_TARGET, //无目标射线
		JUMP_MOTION, //跳线
		TRACK_NO_INERTIA_MOTION_PLUS,//直线飞行 碰撞时使子弹产生效果 带有转向
        ENEGY_BALL_FLY, //能量球直线飞行
	}
	private Type m_type;
	private int m_skillBulletId;
	private MissileData m_bulletData;
	/// <summary>
	/// A value of 2 keeps the bullet alive after Hit; any other value destroys it.
	/// </summary>
	private int m_Penetrate;//穿甲
	/// <summary>
	/// Counts down in UpdateFlyTime; m_initFlyTime restores it on each jump hop, and m_maxFlyTime
	/// is only reported through GetMaxFlyTime.
	/// </summary>
	private float m_flyTime;
	private float m_initFlyTime;
	private float m_maxFlyTime = 1.0f;
	private float m_Speed;
    [HideInInspector]
	public Actor m_creatActor;
	private int m_hitBehaviorId;
	private int m_explodeBehaviorId;
	private ActorData m_data;
	/// <summary>
	/// Both flags are cleared by InitBullet and set by BulletStartMove / BulletCanExplod; they gate
	/// movement and explosion of the energy ball.
	/// </summary>
	private bool m_moveStart = false;
	private bool m_canExplod = false;
    private Actor m_targetActor;
    private Vector3 m_targetPos;
    /// <summary>
    /// For parabolas, the starting distance used to scale the pitch; for ray and jump bullets, the
    /// beam length taken from m_param1.
    /// </summary>
    private float m_targetDistance;

	/// <summary>
	/// Filled by FindCheckLayer in InitBullet and tested in OnTriggerEnter; if neither behavior id
	/// yields data, it keeps its previous value.
	/// </summary>
	private int checkLayer;
	/// <summary>
	/// Set at the end of InitBullet; OnTriggerEnter ignores contacts until then, including when
	/// InitBullet returns early.
	/// </summary>
	private bool isInit=false;
	private bool m_isSuspended =false;

	/// <summary>
	/// Jump-chain candidates, with the accepter first; hit targets move out of it into
	/// m_explodedTargetList.
	/// </summary>
	List<Actor> m_targetList = new List<Actor>();

    private float m_rotationSpeed;
    
    bool m_isRemove = false;
    /// <summary>
    /// Delay in seconds between Destroy and removal of the GameObject; InitBullet overrides it to
    /// 0.1.
    /// </summary>
    public float m_removeTime = 0.5f;

	List<Actor> m_explodedTargetList = new List<Actor>();//已经爆炸的目标对象

	bool m_isExplode=false;

	LineRenderer m_LineRender;
	/// <summary>
	/// One renderer per chain segment; index 0 is the bullet's own child LineRenderer.
	/// </summary>
	List<LineRenderer> m_LineList=new List<LineRenderer>();
	GameObject m_sendObj=null;

	GameObject m_sendNode = null;   //攻击点

    /// <summary>
    /// NO_MOTION repeats m_dotSkillBehaviorId every m_dotInterval seconds, both read from the
    /// missile row.
    /// </summary>
    private float m_dotInterval;  //会伤
    private float m_dotTimer;
    private int m_dotSkillBehaviorId;

	/// <summary>
	/// Maximum nose-up pitch in degrees for parabolas, read from m_param1.
	/// </summary>
	private float m_ParabolaAngle=45f;

	private Transform bulletMesh = null;
	float m_checkGroundCd = 0.5f;

	/// <summary>
	/// Must run before the bullet moves. Tracking and targeted-parabola types with no usable target
	/// call Destroy and return early, and so do a missing missile row, skipping the birth sound,
	/// isInit and the registration with the sender. sendObj must be non-null and m_sendNode must be
	/// set for the ray, jump and energy-ball branches that aim from it.
	/// </summary>
	public void InitBullet(List<Actor> targetList, Actor accepter, int bulletId, ActorData actorData, Type type, int Penetrate, float flyTime, float speed,
	                       int hitSkillBehaviorId,int explodeSkillBehaviorId,GameObject sendNode,int indexInGroup,GameObject sendObj,int functionId)
	{
		// The mesh child is looked up once and cached; it is re-shown here because Destroy hides
		// it.
		if (bulletMesh == null)
		{
			bulletMesh = transform.FindChild(Global.BulletMesh);
		}
		if(bulletMesh!=null){
			bulletMesh.gameObject.SetActive(true);
		}

		m_moveStart = false;
		m_canExplod = false;
		
		m_isExplode=false;
		// Destroy disabled the collider and may have put the rigidbody to sleep, so both are
		// restored.
		GetComponent<Collider>().enabled = true;
		GetComponent<Rigidbody>().WakeUp();
		m_skillBulletId = bulletId;
		m_type = type;
		m_Penetrate = Penetrate;
		m_flyTime = flyTime;
		m_initFlyTime = m_flyTime;
		m_maxFlyTime = flyTime;
		m_Speed = speed;
		m_hitBehaviorId = hitSkillBehaviorId;
		m_explodeBehaviorId = explodeSkillBehaviorId;
		m_data = actorData;

		m_sendNode = sendNode;
		m_sendObj = sendObj;
		// Overrides the inspector default, so removal happens 0.1 seconds after Destroy.
		m_removeTime=0.1f;
		m_bulletData = DataTables.GetMissileData(bulletId);
        gameObject.tag = "Bullet";
		//获取检测的Layer
		if (m_bulletData == null)
			return;

		// The hit behavior's target layout wins; the explode behavior is consulted only when no
		// hit behavior id is set.
		if (m_hitBehaviorId > 0)
		{
			SkillBehaviorData _SBData = DataTables.GetSkillBehaviorData(m_hitBehaviorId);
			if (_SBData != null)
			{
				bool _isFirend = false;
				GlobalFunction.FindCheckLayer((int)actorData.m_layer, ref _isFirend, ref checkLayer, (int)_SBData.m_TargetLayout);
			}
		}
		else if (m_explodeBehaviorId > 0)
		{
			SkillBehaviorData _SBData = DataTables.GetSkillBehaviorData(m_explodeBehaviorId);
			if (_SBData != null)
			{
				bool _isFirend = false;
				GlobalFunction.FindCheckLayer((int)actorData.m_layer, ref _isFirend, ref checkLayer, (int)_SBData.m_TargetLayout);
			}
		}
		switch (m_type)
		{
			case Type.NO_MOTION:
			{
                m_dotInterval = (float)m_bulletData.m_param1;
                m_dotTimer = m_dotInterval;
                // Converted through float and truncated toward zero, so a stored 3.7 gives
                // behavior id 3.
                m_dotSkillBehaviorId = (int)(float)m_bulletData.m_param2;
				break;
			}
			case Type.RECTILINEAR_MOTION:
            case Type.TARGET_RECTILINEAR_MOTION:
			{
				break;
			}
            case Type.TRACK_NO_INERTIA_MOTION:
            case Type.TRACK_NO_INERTIA_MOTION_PLUS:
			{
				//根据客户端配置的数据确定是否跟踪对象出错
				if (indexInGroup<targetList.Count && targetList[indexInGroup] != null && !targetList[indexInGroup].IsDead())
				{
					// The slot at indexInGroup overrides the passed accepter only when it exists
					// and is alive; with indexInGroup 2 and two targets, the accepter is kept.
					accepter = targetList[indexInGroup];
				}
				
				if (accepter == null)
				{
					Destroy();
					return;
				}
                m_targetActor = accepter;
				m_rotationSpeed = (float)m_bulletData.m_param1;
				break;
			}
			case Type.TRACK_INERTIA_MOTION:
			{	
				//根据客户端配置的数据确定是否跟踪对象出错
				if (functionId == 10 && indexInGroup < targetList.Count && targetList[indexInGroup] != null && !targetList[indexInGroup].IsDead())
				{
					accepter = targetList[indexInGroup];
				}

				if (accepter == null)
				{
					Destroy();
					return;
				}
				m_targetActor = accepter;
				m_rotationSpeed = (float)m_bulletData.m_param1;
				break;
			}
			case Type.PARABOLA_MOTION://指定目标
			{
				if (accepter == null)
				{
					Destroy();
					return;
				}
				// Aims at the collider's bounds center when there is one, otherwise at the pivot,
				// then raises the point by 0.1.
				if (accepter.transform.GetComponent<Collider>())
				{
					m_targetPos = accepter.transform.GetComponent<Collider>().bounds.center;
				}
				else
				{
					m_targetPos = accepter.transform.position;
				}

				m_targetPos.y += 0.1f;

				m_targetActor = accepter;
				m_targetDistance = Vector3.Distance(transform.position, m_targetPos);

				m_ParabolaAngle = (float)m_bulletData.m_param1;
				break;			
			}
			case Type.PARABOLA_MOTION_NO_TARGET://以自己前方为主
			{
				// Lands m_param2 units straight ahead, at world height -1 whatever the launch
				// height.
				m_targetPos = transform.position + transform.forward * (float)m_bulletData.m_param2;
				m_targetPos.y = -1f;
				m_targetDistance = Vector3.Distance(transform.position, m_targetPos);
				
				m_ParabolaAngle = (float)m_bulletData.m_param1;
				break;			
			}
			case Type.RAY_MOTION://射线
			case Type.RAY_MOTION_NO_TARGET:
			{
				// Without a target, the beam runs m_param1 units along the current forward; with
				// one, it aims from the send node at the target's configured node.
				if (accepter==null)
				{
					m_targetPos = transform.position + transform.forward * (float)m_bulletData.m_param1;
				}
				else
				{
					m_targetActor = accepter;
					m_targetPos = GetSpinePoint(m_targetActor);
					
					Vector3 _dir = (m_targetPos - m_sendNode.transform.position).normalized;
					transform.rotation = Quaternion.LookRotation(_dir);
				}
				
				m_LineRender = gameObject.GetComponentInChildren<LineRenderer>();
				m_targetDistance = (float)m_bulletData.m_param1;
				
				DrawLineRender();
				break;			
			}
			case Type.JUMP_MOTION://跳线
			{
				// The chain starts at the accepter, followed by the other targets in list order,
				// so the accepter is not added twice.
				m_targetActor = accepter;
				m_targetList.Add(accepter);
				for (int i = 0; i < targetList.Count; i++)
				{
					if (targetList[i] == accepter)
					{
						continue;
					}
					m_targetList.Add(targetList[i]);
				}
				
				m_targetPos = GetSpinePoint(m_targetActor);
				
				Vector3 _dir = (m_targetPos - m_sendNode.transform.position).normalized;
				transform.rotation = Quaternion.LookRotation(_dir);
				
				m_LineRender = gameObject.GetComponentInChildren<LineRenderer>();
				m_targetDistance = (float)m_bulletData.m_param1;
				
				// Registers the bullet's own renderer as the first chain segment for
				// DrawJumpLineRender.
				m_LineList.Add(m_LineRender);
				
				DrawLineRender();
				break;					
			}
            case Type.ENEGY_BALL_FLY://能量球直线飞行
            {
                if (accepter != null)
                {
                    m_targetActor = accepter;
                    m_targetPos = GetSpinePoint(m_targetActor);

                    Vector3 _dir = (m_targetPos - m_sendNode.transform.position).normalized;
                    transform.rotation = Quaternion.LookRotation(_dir);
                }
                
                break;
            }
		}



		GlobalFunction.GetSoundManager().PlaySoundEffect(BornSound, transform.position);
		isInit=true;
		m_isRemove = false;
		m_checkGroundCd = 0.5f;

		// When sendObj is another bullet, this bullet joins that bullet's creator's list, but its
		// own m_creatActor is not set on that path.
		Actor _sendActor = sendObj.GetComponent<Actor>();
		Bullet _sendBullet = sendObj.GetComponent<Bullet>();
		if (_sendActor)
		{
			_sendActor.m_bulletList.Add(this);
			m_creatActor = _sendActor;
		}
		else if (_sendBullet && _sendBullet.m_creatActor)
		{
			_sendBullet.m_creatActor.m_bulletList.Add(this);
		}
	}

	public ActorData GetActorData()
	{
		return m_data;
	}

	// Update is called once per frame
	public void Update () 
	{
        // Suspension freezes both the fly timer and the removal countdown.
        if (m_isSuspended)
        {
            return;
        }
		// Once Destroy has run, only the removal countdown advances; the fly timer stops.
		if(m_isRemove)
		{
			m_removeTime -= Time.deltaTime;
			if (m_removeTime < 0.0f)
			{
				DestroyImmediately();
			}
		}
		else
		{
			UpdateFlyTime();
		}

        m_checkGroundCd -= Time.deltaTime;
	}

    public void Suspend()
    {
        m_isSuspended = true;
    }

    public void Resume()
    {
        m_isSuspended = false;
    }

    public float GetFlyTime()
    {
        return m_flyTime;
    }

    public float GetMaxFlyTime()
    {
        return m_maxFlyTime;
    }

	/// <summary>
	/// Physics-step movement; it does nothing once removal has begun or while suspended.
	/// </summary>
	public void FixedUpdate()
	{
        if (m_isRemove || m_isSuspended)
        {
            return;
        }
		switch (m_type)
		{
			case Type.NO_MOTION:
			{
				UpdateNoMotion();
				break;
			}
			case Type.RECTILINEAR_MOTION:
            case Type.TARGET_RECTILINEAR_MOTION:
			{
				UpdateRectilinearMotion();
				break;	
			}
			case Type.TRACK_NO_INERTIA_MOTION:
			{
				UpdateTrackMotionNoInertia();
				break;	
			}
            case Type.TRACK_NO_INERTIA_MOTION_PLUS:
            {
                UpdateTrackMotionPlus();
                break;	
            }
			case Type.TRACK_INERTIA_MOTION:
			{
				UpdateTrackMotion();
				break;	
			}
			case Type.PARABOLA_MOTION:
			case Type.PARABOLA_MOTION_NO_TARGET:
			{
				UpdateParabolaMotion();
				break;	
			}
			case Type.RAY_MOTION:
			case Type.RAY_MOTION_NO_TARGET:
			{
				UpdateRayMotion();
				break;	
			}
			case Type.JUMP_MOTION:
			{
				UpdateJumpMotion();
				break;	
			}
            case Type.ENEGY_BALL_FLY:
            {
                UpdateEnegyBallMotion();
                break;
            }
		}
	}

	/// <summary>
	/// When the timer expires, a non-jump bullet is destroyed. A jump bullet instead hops: the
	/// current target moves to the exploded list, dead candidates are dropped, and the rest are
	/// sorted by distance from the last target. The nearest becomes the new target, a cloned line
	/// joins the two, the timer is restored, and m_isExplode is cleared so the next hop can
	/// explode. Example: after A, with B 3 away and C 1 away, C becomes the target and a line A to
	/// C is added.
	/// </summary>
	void UpdateFlyTime()
	{
		m_flyTime -= Time.deltaTime;
		
		if (m_flyTime <= 0)
		{
			if (m_type == Type.JUMP_MOTION)
			{
				m_explodedTargetList.Add(m_targetActor);
				m_targetList.Remove(m_targetActor);
				if (m_targetList.Count <= 0)
				{
					Destroy();
				}
				else
				{
                    // Dead actors are collected first and removed afterward so that m_targetList
                    // is not changed while it is being iterated.
                    deadList.Clear();
                    for (int i = 0;i < m_targetList.Count; i++)
                    {
                        if (m_targetList[i].IsDead())
                        {
                            deadList.Add(m_targetList[i]);
                        }
                    }

                    for (int j = 0;j < deadList.Count; j ++)
                    {
                        m_targetList.Remove(deadList[j]);
                    }

					SortByDis(ref m_targetList, m_targetActor);
					if (m_targetList.Count <= 0)
					{
						Destroy();
					}
					else
					{
						m_targetActor = m_targetList[0];
					}

					if (m_explodedTargetList.Count >= 1 && m_targetList.Count >= 1)
					{
						LineRenderer _l = gameObject.GetComponentInChildren<LineRenderer>();
						// The clone copies the first child renderer and is parented beside it, so
						// it is one more segment in m_LineList.
						GameObject _go = Object.Instantiate(_l.gameObject)as GameObject;
						_go.transform.parent = _l.gameObject.transform.parent;
						
						_go.GetComponentInChildren<LineRenderer>().SetPosition(0, GetSpinePoint(m_explodedTargetList[m_explodedTargetList.Count -1]));
						_go.GetComponentInChildren<LineRenderer>().SetPosition(1, GetSpinePoint(m_targetList[0]));
						
						m_LineList.Add(_go.GetComponentInChildren<LineRenderer>());
					}
					
					m_flyTime = m_initFlyTime;

					m_isExplode=false;

					if (m_targetActor)
					{
						
						GlobalFunction.GetSoundManager().PlaySoundEffect(BornSound, m_targetActor.transform.position);
					}
				}
			}
			else
			{
				Destroy();
			}
		}
	}

	/// <summary>
	/// In-place bubble sort ascending by squared distance to target; squared distances 9, 1, 4
	/// become 1, 4, 9. target must be non-null.
	/// </summary>
	private void SortByDis(ref List<Actor> actorList, Actor target){
		for (int i = 0; i < actorList.Count; i++)
		{
			for (int j = actorList.Count - 1; j > i; j--)
			{
				if ((actorList[j].transform.position - target.transform.position).sqrMagnitude < (actorList[j - 1].transform.position - target.transform.position).sqrMagnitude)
				{
					Actor temp = actorList[j-1];
					actorList[j-1] = actorList[j];
					actorList[j] = temp;
				}
			}
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		// Only RECTILINEAR_MOTION reacts to contact: it needs a live Actor on a checked layer
		// whose tag differs from the creator's tag.
		if (isInit && !m_isRemove && GlobalFunction.CheckLayer(checkLayer, collider.gameObject.layer))
		{
			if (m_type == Type.RECTILINEAR_MOTION)
			{
				if (collider.gameObject.GetComponent<Actor>() != null)
				{
					if ((m_creatActor == null || !collider.gameObject.CompareTag(m_creatActor.m_tag)) && !collider.gameObject.GetComponent<Actor>().IsDead())
					{
						Hit(collider.gameObject);
					}
				}
			}
		}
	}

    /// <summary>
    /// The timer starts at the full interval, so with 0.5 the behavior fires about 0.5, 1.0, 1.5
    /// seconds after init until the fly time ends.
    /// </summary>
    void UpdateNoMotion()
    {
        if (m_dotSkillBehaviorId > 0)
        {
            m_dotTimer -= Time.deltaTime;
            if (m_dotTimer < 0.0f)
            {
                GlobalFunction.DoSkillBehavior(m_data.m_ownerActor, gameObject, m_data, m_dotSkillBehaviorId, null);
                m_dotTimer = m_dotInterval;
            }
        }
    }

    /// <summary>
    /// Moves straight along forward at m_Speed units per second; it ends only on contact or at
    /// fly-time expiry.
    /// </summary>
    void UpdateRectilinearMotion()
    {
		if (GetComponent<Rigidbody>())
        {
            Vector3 _dir = transform.forward;
            GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + _dir * m_Speed * Time.fixedDeltaTime);
        }
    }

	/// <summary>
	/// Turns and advances toward the target's node; a lost or dead target triggers an explosion and
	/// destruction.
	/// </summary>
	void UpdateTrackMotion()
	{
		if(m_targetActor != null && !m_targetActor.IsDead())
		{
			Vector3 _realTagetPos= GetSpinePoint(m_targetActor);
			MoveTowards(_realTagetPos);
		}
		else
		{
			Explode(true);
		}
	}

	void UpdateTrackMotionNoInertia()
	{
		if(m_targetActor && !m_targetActor.IsDead())
		{
            Vector3 _realTagetPos = GetSpinePoint(m_targetActor);
			MoveTowardsNoInertia(_realTagetPos);
		}
		else
		{
			Explode(true);
		}
	}

    void UpdateTrackMotionPlus()
    {
        if (m_targetActor && !m_targetActor.IsDead())
        {
            Vector3 _realTagetPos = GetSpinePoint(m_targetActor);
            MoveTowardsPlus(_realTagetPos);
        }
        else
        {
            Explode(true);
        }
    }

	/// <summary>
	/// The nose is pitched up in proportion to the distance still to cover. With m_ParabolaAngle 45
	/// and a start distance of 10, the pitch is 45 degrees up at 10, 22.5 at 5 and near 0 on
	/// arrival, so the path arcs down onto m_targetPos. Steps never overshoot, and within 0.5 units
	/// the bullet explodes and is destroyed.
	/// </summary>
	void UpdateParabolaMotion()
	{
        float _distance = Vector3.Distance(transform.position, m_targetPos);
		transform.LookAt(m_targetPos);
		float _angle = Mathf.Min(1f, _distance / m_targetDistance) * m_ParabolaAngle;
		transform.rotation *= Quaternion.Euler(Mathf.Clamp(-_angle, -m_ParabolaAngle, m_ParabolaAngle), 0f, 0f);
		if (_distance > 0.5)
		{
            if (GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + GetComponent<Rigidbody>().transform.forward * Mathf.Min(m_Speed * Time.fixedDeltaTime, _distance));
            }
		}
		else
		{
			Explode(true);
		}
	}

    /// <summary>
    /// Homes on the target's first "Spine" node rather than the configured m_targetNode. While
    /// moving, Explode is reached only once the ball is within 0.01 of the node; before
    /// BulletStartMove it fires as soon as BulletCanExplod was called and the node is within 0.5.
    /// </summary>
    void UpdateEnegyBallMotion()
    {
        if (m_targetActor == null)
        {
            return;
        }
        List<GameObject> _nodeList = m_targetActor.GetNodeListByName("Spine");

        if (_nodeList.Count < 1)
        {
            Debug.LogError(m_targetActor.m_meshObject.name + " Spine Node is missing ");
            return;
        }
        float _distance = Vector3.Distance(transform.position, _nodeList[0].transform.position);
        Vector3 _dir = (_nodeList[0].transform.position - transform.position).normalized;
        if (m_moveStart && _distance > 0.01)
        {
            if (GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + _dir * Mathf.Min(m_Speed * Time.fixedDeltaTime, _distance));
            }
        }
        else if (m_canExplod && _distance < 0.5)
        {
            Explode(true);
        }
    }

	/// <summary>
	/// The no-target ray follows the current forward from the send node each step and never
	/// explodes. The targeted ray re-aims at the target each step, falls back to forward when the
	/// target is gone, and calls Explode each step, which fires once because m_isExplode latches.
	/// </summary>
	void UpdateRayMotion()
	{
		if(m_type == Type.RAY_MOTION_NO_TARGET)
		{
			m_targetPos = m_sendNode.transform.position + transform.forward * m_targetDistance;

			DrawLineRender();
		}
		else if(m_type == Type.RAY_MOTION)
		{
           
			if(m_targetActor && m_sendNode != null)
			{
				if(m_sendNode)
				{
					m_targetPos = GetSpinePoint(m_targetActor);		
					
					Vector3 _dir = (m_targetPos - m_sendNode.transform.position).normalized;
					transform.rotation = Quaternion.LookRotation(_dir);
				}
			}
			else if(m_sendNode)
			{
				m_targetPos = m_sendNode.transform.position + transform.forward * m_targetDistance;
			}

			DrawLineRender();

			Explode(false);
		}
	}

	/// <summary>
	/// Re-aims at the current chain target, redraws every segment and explodes once per hop;
	/// m_isExplode is cleared by each hop in UpdateFlyTime.
	/// </summary>
	void UpdateJumpMotion()
	{
		if(m_sendNode != null)
		{
			m_targetPos = GetSpinePoint(m_targetActor);		
			
			Vector3 _dir = (m_targetPos - m_sendNode.transform.position).normalized;
			transform.rotation = Quaternion.LookRotation(_dir);
			
			m_LineRender = gameObject.GetComponentInChildren<LineRenderer>();
			DrawJumpLineRender();
			Explode(false);


		}
	}

	/// <summary>
	/// Returns the first node named by the missile row's m_targetNode, or Vector3.zero when the
	/// actor or row is missing or the node list is empty.
	/// </summary>
	Vector3 GetSpinePoint(Actor actor)
	{
		if (actor != null&&m_bulletData!=null)
		{
			List<GameObject> _nodeList = actor.GetNodeListByName(m_bulletData.m_targetNode);
            if (_nodeList.Count <= 0)
            {
                return Vector3.zero;
            }

			return _nodeList[0].transform.position;
		}
		return Vector3.zero;
	}

	public void DrawJumpLineRender()
	{
		if (m_explodedTargetList.Count == 0)
		{
			m_LineList[0].SetPosition(0, m_sendNode.transform.position);
			m_LineList[0].SetPosition(1, GetSpinePoint(m_targetActor));
		}
		for (int i = 0; i < m_explodedTargetList.Count; i ++)
		{
			if (i == 0)
			{
				m_LineList[i].SetPosition(0, m_sendNode.transform.position);
				m_LineList[i].SetPosition(1, GetSpinePoint(m_explodedTargetList[i]));
			}
			else 
			{
				m_LineList[i].SetPosition(0, GetSpinePoint(m_explodedTargetList[i - 1]));
				m_LineList[i].SetPosition(1, GetSpinePoint(m_explodedTargetList[i]));
			}
			
			if (i == m_explodedTargetList.Count - 1)
			{
				m_LineList[i + 1].SetPosition(0, GetSpinePoint(m_explodedTargetList[i]));
				m_LineList[i + 1].SetPosition(1, GetSpinePoint(m_targetActor));
			}
		}
		
		for (int i = m_LineList.Count - 1; i > m_explodedTargetList.Count; i --)
		{
			Object.Destroy(m_LineList[i]);
			m_LineList.RemoveAt(i);
		}
	}
	
	/// <summary>
	/// Stretches the BoxCollider along z to the beam length, with its center at half that length; a
	/// beam of 8 gives size.z 8 and center.z 4.
	/// </summary>
	public void DrawLineRender()
	{
		if (m_LineRender&&m_sendNode)
		{
			m_LineRender.SetPosition(0, m_sendNode.transform.position);
			m_LineRender.SetPosition(1, m_targetPos);
			
			BoxCollider _box = gameObject.GetComponent<BoxCollider>();
			if (_box)
			{
				Vector3 _size = _box.size;
				_size.z = Vector3.Distance(m_sendNode.transform.position, m_targetPos);
				_box.size = _size;

				Vector3 _c = _box.center;
				_c.z = _size.z / 2f;
				_box.center = _c;
			}
		}
	}
	
	/// <summary>
	/// Slerps the facing by m_rotationSpeed times the step time toward the target, then moves along
	/// the new forward. Both sides of the test are squared: with speed 10 and a step of 0.02, the
	/// step squared is 0.04, so the 0.2 threshold (about 0.45 units) decides when Hit fires.
	/// </summary>
	public void MoveTowards(Vector3 position)
	{
		Vector3 _dir = (position - transform.position).normalized;
		var _distance = (position - transform.position).sqrMagnitude;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(_dir), m_rotationSpeed * Time.fixedDeltaTime);

		Vector3 _direction = transform.forward;
		_dir= _direction;
		var _delta = (_dir * m_Speed * Time.fixedDeltaTime).sqrMagnitude;
		if( _delta >= _distance || _distance <= 0.2f)
		{
			Hit(m_targetActor.gameObject);
		}
		else if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + transform.forward * m_Speed * Time.fixedDeltaTime);
		}
	}

    /// <summary>
    /// Same turn, hit test and forward step as MoveTowards.
    /// </summary>
    public void MoveTowardsPlus(Vector3 position)
    {
        Vector3 _dir = (position - transform.position).normalized;
        var _distance = (position - transform.position).sqrMagnitude;
        var _q = Quaternion.LookRotation(_dir);
        transform.rotation = Quaternion.Slerp(transform.rotation, _q, m_rotationSpeed * Time.fixedDeltaTime);

        Vector3 _direction = transform.forward;
        _dir = _direction;
        var _delta = (_dir * m_Speed * Time.fixedDeltaTime).sqrMagnitude;
        if (_delta >= _distance || _distance <= 0.2f)
        {
            Hit(m_targetActor.gameObject);
        }
        else if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + _dir * m_Speed * Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// The facing is turned with yaw forced to 180 degrees, but the movement ignores the facing and
    /// goes straight along the direction to the target.
    /// </summary>
    public void MoveTowardsNoInertia(Vector3 position)
    {
        Vector3 _dir = (position - transform.position).normalized;
        var _distance = (position - transform.position).sqrMagnitude;
        var _q = Quaternion.LookRotation(_dir);
        _q = Quaternion.Euler(_q.eulerAngles.x, 180, _q.eulerAngles.z);
        transform.rotation = Quaternion.Slerp(transform.rotation, _q, m_rotationSpeed * Time.fixedDeltaTime);

        Vector3 _direction = _dir;
        var dot = Vector3.Dot(_direction, _dir);
        dot = Mathf.Clamp01(dot);
        // _direction equals _dir here, so dot is 1 and the step is speed times fixedDeltaTime.
        _dir = _direction * dot * dot;
        var _delta = (_dir * m_Speed * Time.fixedDeltaTime).sqrMagnitude;
        if (_delta >= _distance || _distance <= 0.2f)
        {
            Hit(m_targetActor.gameObject);
        }
        else if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + _dir * m_Speed * Time.fixedDeltaTime);
        }
    }

	/// <summary>
	/// Passes the target's GameObject, or null for the no-target parabola. With destroyRightNow
	/// false the bullet stays alive, as rays and jump chains need. After Destroy, m_data is null,
	/// so nothing happens.
	/// </summary>
	public void Explode(bool destroyRightNow){
		// Fires at most once per target; only the no-target parabola fires without a target actor.
		if (m_isExplode || (m_targetActor == null && m_type != Type.PARABOLA_MOTION_NO_TARGET))
			return;
		if (m_data != null)
		{
			m_isExplode = true;
			GlobalFunction.DoSkillBehavior(m_data.m_ownerActor, m_sendObj, m_data, m_explodeBehaviorId, m_targetActor != null ? m_targetActor.gameObject : null);

			GlobalFunction.GetSoundManager().PlaySoundEffect(DestoySound, transform.position);
			
			
			if (destroyRightNow)
			{
				Destroy();
			}
		}
	}

	/// <summary>
	/// Applies the hit behavior to obj and destroys the bullet unless m_Penetrate is 2.
	/// </summary>
	void Hit(GameObject obj)
	{
		if (m_data != null)
		{
			GlobalFunction.DoSkillBehavior(m_data.m_ownerActor, m_sendObj, m_data, m_hitBehaviorId, obj);
			GlobalFunction.GetSoundManager().PlaySoundEffect(HitSound, transform.position);

			if (m_Penetrate != 2)
			{
					Destroy();
			}
		}
	}

    /// <summary>
    /// Scratch list reused by UpdateFlyTime to collect dead chain candidates.
    /// </summary>
    private List<Actor> deadList = new List<Actor>();
	/// <summary>
	/// Begins removal rather than destroying at once: clearing m_data turns later Hit and Explode
	/// calls into no-ops, and m_isRemove starts the countdown in Update. Kinematic bodies are not
	/// put to sleep. Every entry of this bullet is removed from the creator's list, walking
	/// backward so the indices stay valid.
	/// </summary>
	public void Destroy()
	{
		m_data = null;
        m_isRemove = true;
        if (GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = false;
        }
		Rigidbody _rgd = GetComponent<Rigidbody>();
		if (_rgd != null && !_rgd.isKinematic)
		{
			GetComponent<Rigidbody>().Sleep();
		}

		if (m_creatActor)
		{
			for (int i = m_creatActor.m_bulletList.Count-1; i >=0 ; i--)
			{
				if (m_creatActor.m_bulletList[i] == this)
				{
					//清理m_creatActor.m_bulletList中多余的bullet(因为有些接收逻辑没有走Bullet类)
					m_creatActor.m_bulletList.RemoveAt(i);
				}
			}
		}

		if(bulletMesh!=null){
			bulletMesh.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Called by Update once m_removeTime runs out; Unity carries out Object.Destroy at the end of
	/// the frame.
	/// </summary>
	public void DestroyImmediately()
	{
		Object.Destroy(gameObject);
	}
	
	/// <summary>
	/// Until this is called, UpdateEnegyBallMotion holds the energy ball in place.
	/// </summary>
	public void BulletStartMove(){
		m_moveStart=true;
	}
	/// <summary>
	/// Allows UpdateEnegyBallMotion to explode the energy ball once it is close to its target node.
	/// </summary>
	public void BulletCanExplod(){
		m_canExplod=true;
	}
}
