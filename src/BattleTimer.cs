/*
 * Counts down one actor timer and, when it runs out or is ended early, raises the event matching
 * its type on the owning Actor's EventManager. SetTimer arms it, and the caller then feeds frame
 * time to UpdateTime.
 */
using UnityEngine;

/********************************************/
/***********战斗计时器(目前只支持Actor)******************/
/********************************************/


public class BattleTimer {
	public enum Timer_Type
	{
		NONE_TYPE = 0,
		Actor_Born,//战士出生时的计时器
		Actor_Born_Fight,//出生之后到进入战斗的计时器
		Actor_Transform_Fight,//变身
		Actor_ResetMesh_Fight,//重置外形为人形
	}

	private float m_maxTime;
	private float m_nowTime;
	private Timer_Type m_type;
	private GameObject m_gameObject;

	public BattleTimer()
	{
		
	}

	public void SetTimer(float time, Timer_Type type, GameObject obj)
	{
		m_maxTime = time;
		m_nowTime = time;
		m_type = type;
		m_gameObject = obj;
	}

	//刷新时间
	public void UpdateTime(float deltaTime)
	{
		// Once expired the timer stays idle, so the event fires at most once per SetTimer; with
		// 0.5 and steps of 0.3, the second step reaches -0.1 and fires.
		if(m_nowTime > 0)
		{
			m_nowTime -= deltaTime;
			if(m_nowTime <= 0)
			{
				DoTimerEvent();
			}
		}
	}

	//结束出生动画
	public bool ActiveBornFightTimer()
	{
		bool returnvalue = false;
		// Only a running Actor_Born_Fight timer can be cut short; zeroing it stops UpdateTime from
		// firing the event again.
		if(m_nowTime>0 && m_type == Timer_Type.Actor_Born_Fight)
		{
			returnvalue = true;
			m_nowTime = 0;//强制把计时器结束
			DoTimerEvent();
		}
		return returnvalue;
	}

	private void DoTimerEvent()
	{
		// Without an Actor component nothing is raised, yet the timer still counts as expired.
		if(m_gameObject == null || m_gameObject.GetComponent<Actor>() == null)
			return;

		EventManager tmp_eventManager = m_gameObject.GetComponent<Actor>().m_eventManager;
		switch(m_type)
		{
		case Timer_Type.NONE_TYPE:

			break;
		case Timer_Type.Actor_Born:
			
			tmp_eventManager.RespondEvent(EventManager.Event_Type.ActorOnBorn,m_gameObject);
			
			break;
		case Timer_Type.Actor_Born_Fight:

			tmp_eventManager.RespondEvent(EventManager.Event_Type.ActorOnBornFight,m_gameObject);
			
			break;
		case Timer_Type.Actor_Transform_Fight:
			
			tmp_eventManager.RespondEvent(EventManager.Event_Type.ActorOnTransfromFight,m_gameObject);
			
			break;
		case Timer_Type.Actor_ResetMesh_Fight:
			
			tmp_eventManager.RespondEvent(EventManager.Event_Type.ActorOnTransfromFight,m_gameObject);
			
			break;
		default:
			
			break;
		}
	}
	
}
