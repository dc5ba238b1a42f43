/*
 * Routes gameplay notifications through C# events. Listeners subscribe to the events, other
 * managers raise one by passing an Event_Type to RespondEvent, and RemoveObjEventFromType detaches
 * handlers by the object they belong to. Each Event_Type maps to at most one event. The two
 * RespondEvent overloads split the types by whether their event takes an object argument, and
 * ActionManager, for instance, raises Action_Over with an action name.
 */
using UnityEngine;

public class EventManager : BaseManager {



	/// <summary>
	/// Members after NONE_TYPE take consecutive values from 1 in declaration order, so inserting a
	/// member changes the number of every later one.
	/// </summary>
	public enum Event_Type
	{
		NONE_TYPE = 0,

		/// <summary>
		/// ActorDie, like Animation_Start, is raised only through the two-argument RespondEvent.
		/// </summary>
		ActorDie,

		//---动画---

		Animation_Start,		//动画开始

		Animation_End,			//动画结束

		Animation_PlayNext,		//动画播放下一个

		Animation_Over,			//动画结束

		//---动作---

		SoundPlaySFX,			//动作播音

		Action_Over,			//动作播放结束	

		//---运动---

		Movement_Completed,		//目标运动至位置

		Movement_Interrupted,	//运动中断

		Movement_Suspended,	//运动暂停

		Movement_Resumed,		//运动恢复

		//---战斗---

		SkillActive,			//技能作用时

		SkillActiveOnce,			//技能作用时

		SkillHit,				//技能击中

		SkillStop,				//技能中断

		SkillOver,				//技能结束

		BeHit,					//被攻击

		BeCure,					//被治疗

		BeStun,					//残留眩晕效果

		HurtStop,				//受击动作中断(直接进入受击动画，不播吐血动画与受击前后摇)

		HurtOver,				//受击动画结束(吐血动画结束，不播受击前后摇)

		/// <summary>
		/// BeAttackOver has no matching event, so removing or raising it changes nothing.
		/// </summary>
		BeAttackOver,			//一次完整受击结束(经过受击动画、吐血动画、受击后摇)

		ActorOnUseSkill,			//单位施法

		ActorOnApplyDamage,			//单位伤害

		ActorOnBorn,			//单位出生

		/// <summary>
		/// ActorOnBornFight is paired with the event named ActorOnStartFight in both the remove and
		/// the raise switches.
		/// </summary>
		ActorOnBornFight,		//单位进入战斗

		ActorOnTransfromFight,	//单位战斗状态转换

		ActorOnCauseCrit,		//单位造成暴击

		ActorOnBeDeathDamage,		//单位被致死
	}


	//角色相关事件
	public event System.Action<object> ActorDieEvent;

	//[[动画]]
	public event System.Action<object> AnimationStartEvent;

	/// <summary>
	/// Parameterless events can be raised only by RespondEvent(Event_Type), and those with an
	/// object argument only by the two-argument overload.
	/// </summary>
	public event System.Action AnimationEndEvent;

	public event System.Action AnimationPlayNextEvent;

	public event System.Action AnimationOverEvent;

	//[[动作]]

	public event System.Action<object> SoundPlaySFXEvent;

	/// <summary>
	/// ActionManager raises this with the action name as the argument, both when an action ends and
	/// when a new action replaces one still playing.
	/// </summary>
	public event System.Action<object> ActionOverEvent;


	//[[运动]]
	public event System.Action<object> MovementCompletedEvent;

	public event System.Action<object> MovementInterruptedEvent;

	public event System.Action<object> MovementSuspendedEvent;

	public event System.Action<object> MovementResumedEvent;


	//[[技能]]

	public event System.Action SkillActiveEvent;

	/// <summary>
	/// Handled in the same switches as SkillActiveEvent but kept as a separate event, so each has
	/// its own subscribers.
	/// </summary>
	public event System.Action SkillActiveOnceEvent;

	public event System.Action<object> SkillHitEvent;

	public event System.Action<object> SkillStopEvent;

	public event System.Action<object> SkillOverEvent;

	//[[伤害]]
	public event System.Action<object> BeHitEvent;

	public event System.Action<object> BeCureEvent;

	public event System.Action<object> BeStunEvent;


	public event System.Action<object> HurtStopEvent;

	public event System.Action<object> HurtOverEvent;

	//[[战斗流程]]


	public event System.Action<object> ActorOnUseSkill;

	public event System.Action<object> ActorOnApplyDamage;

	public event System.Action<object> ActorOnBorn;

	/// <summary>
	/// Raised for Event_Type.ActorOnBornFight, not for a type with its own name.
	/// </summary>
	public event System.Action<object> ActorOnStartFight;

	public event System.Action<object> ActorOnTransfromFight;

	public event System.Action<object> ActorOnCauseCrit;

	public event System.Action<object> ActorOnBeDeathDamage;


	/// <summary>
	/// Detaches, from the event that eventType maps to, every handler whose Target equals obj.
	/// Types with no event, such as NONE_TYPE and BeAttackOver, fall through to the default and
	/// change nothing.
	/// </summary>
	public void RemoveObjEventFromType(Event_Type eventType, object obj)
	{
		switch(eventType)
		{
		case Event_Type.ActorDie:
			RemoveEventFromAction(ref ActorDieEvent,obj);
			break;

		case Event_Type.Animation_Start:
			RemoveEventFromAction(ref AnimationStartEvent,obj);
			break;

		case Event_Type.Animation_End:
			RemoveEventFromAction(ref AnimationEndEvent,obj);
			break;

		case Event_Type.Animation_PlayNext:
			RemoveEventFromAction(ref AnimationPlayNextEvent,obj);
			break;
			
		case Event_Type.Animation_Over:
			RemoveEventFromAction(ref AnimationOverEvent,obj);
			break;

		case Event_Type.SoundPlaySFX:
			RemoveEventFromAction(ref SoundPlaySFXEvent,obj);
			break;

		case Event_Type.Action_Over:
			RemoveEventFromAction(ref ActionOverEvent,obj);
			break;

		case Event_Type.SkillHit:
			RemoveEventFromAction(ref SkillHitEvent,obj);
			break;

		case Event_Type.SkillActive:
			RemoveEventFromAction(ref SkillActiveEvent,obj);
			break;

		case Event_Type.SkillActiveOnce:
			RemoveEventFromAction(ref SkillActiveOnceEvent,obj);
			break;

		case Event_Type.SkillStop:
			RemoveEventFromAction(ref SkillStopEvent,obj);
			break;

		case Event_Type.SkillOver:
			RemoveEventFromAction(ref SkillOverEvent,obj);
			break;

		case Event_Type.Movement_Completed:
			RemoveEventFromAction(ref MovementCompletedEvent,obj);
			break;

		case Event_Type.Movement_Interrupted:
			RemoveEventFromAction(ref MovementInterruptedEvent,obj);
			break;

		case Event_Type.Movement_Suspended:
			RemoveEventFromAction(ref MovementSuspendedEvent,obj);
			break;

		case Event_Type.Movement_Resumed:
			RemoveEventFromAction(ref MovementResumedEvent,obj);
			break;
			
		case Event_Type.BeHit:
			RemoveEventFromAction(ref BeHitEvent,obj);
			break;

		case Event_Type.BeCure:
			RemoveEventFromAction(ref BeCureEvent,obj);
			break;

		case Event_Type.BeStun:
			RemoveEventFromAction(ref BeStunEvent,obj);
			break;

		case Event_Type.HurtStop:
			RemoveEventFromAction(ref HurtStopEvent,obj);
			break;

		case Event_Type.HurtOver:
			RemoveEventFromAction(ref HurtOverEvent,obj);
			break;

		case Event_Type.ActorOnUseSkill:
			RemoveEventFromAction(ref ActorOnUseSkill,obj);
			break;

		case Event_Type.ActorOnApplyDamage:
			RemoveEventFromAction(ref ActorOnApplyDamage,obj);
			break;

		case Event_Type.ActorOnBorn:
			RemoveEventFromAction(ref ActorOnBorn,obj);
			break;

		case Event_Type.ActorOnBornFight:
			RemoveEventFromAction(ref ActorOnStartFight,obj);
			break;

		case Event_Type.ActorOnTransfromFight:
			RemoveEventFromAction(ref ActorOnTransfromFight,obj);
			break;

		case Event_Type.ActorOnCauseCrit:
			RemoveEventFromAction(ref ActorOnCauseCrit,obj);
			break;

		case Event_Type.ActorOnBeDeathDamage:
			RemoveEventFromAction(ref ActorOnBeDeathDamage,obj);
			break;

		default:
			break;

		}
	}

	/// <summary>
	/// ref lets the removal write back to the event's delegate field, which a field-like event
	/// exposes inside its own class. GetInvocationList returns a separate array, so removing
	/// handlers while looping over it does not disturb the loop. Every matching entry is removed,
	/// so a handler subscribed twice is removed twice.
	/// </summary>
	private void RemoveEventFromAction(ref System.Action action, object obj)
	{
		//delegate remove
		if(action != null)
		{
			foreach(System.Delegate d in action.GetInvocationList())
			{
				// Target is the instance the handler method is bound to; it is compared with obj
				// through Equals.
				if(d.Target.Equals(obj))
				{
					action -= (System.Action)d;
				}
			}
		}
	}

	/// <summary>
	/// The same removal for the events whose handlers take an object argument.
	/// </summary>
	private void RemoveEventFromAction(ref System.Action<object> action, object obj)
	{
		//delegate remove
		if(action != null)
		{
		
			foreach(System.Delegate d in action.GetInvocationList())
			{
				if(d.Target.Equals(obj))
				{
					action -= (System.Action<object>)d; 
				}
			}
		}
	}

	/// <summary>
	/// Raises the parameterless events. Only five types have cases here; any other type, including
	/// those whose events take an argument, just logs a message.
	/// </summary>
	public void RespondEvent(Event_Type type)
	{
		switch(type)
		{
		case Event_Type.Animation_End:
			// The null check is needed because an event with no subscribers is null, and invoking
			// it would throw.
			if(AnimationEndEvent != null)
			{
				AnimationEndEvent();
			}
			break;

		case Event_Type.Animation_Over:
			if(AnimationOverEvent != null)
			{
				AnimationOverEvent();
			}
			break;

		case Event_Type.Animation_PlayNext:
			if(AnimationPlayNextEvent != null)
			{
				AnimationPlayNextEvent();
			}
			break;
			
		case Event_Type.SkillActive:
			if(SkillActiveEvent != null)
			{
				SkillActiveEvent();
			}
			break;

		case Event_Type.SkillActiveOnce:
			if(SkillActiveOnceEvent != null)
			{
				SkillActiveOnceEvent();
			}
			break;

		default:
			Debug.Log("unknow event type");
			break;
		}
	}

	/// <summary>
	/// Raises the events that take param. There is no default, so types without a case here, such
	/// as NONE_TYPE, BeAttackOver and the five handled by the other overload, are ignored silently.
	/// </summary>
	public void RespondEvent(Event_Type type, object param)
	{
		switch(type)
		{
		// param is passed to the handlers unchanged, and its type is whatever the raiser chose.
		case Event_Type.ActorDie:
			if(ActorDieEvent != null)
			{
				ActorDieEvent(param);
			}
			break;

		case Event_Type.Animation_Start:
			if(AnimationStartEvent != null)
			{
				AnimationStartEvent(param);
			}
			break;

		case Event_Type.Movement_Completed:
			if(MovementCompletedEvent != null)
			{
				MovementCompletedEvent(param);
			}
			break;

		case Event_Type.Movement_Interrupted:
			if(MovementInterruptedEvent != null)
			{
				MovementInterruptedEvent(param);
			}
			break;

		case Event_Type.Movement_Suspended:
			if(MovementSuspendedEvent != null)
			{
				MovementSuspendedEvent(param);
			}
			break;

		case Event_Type.Movement_Resumed:
			if(MovementResumedEvent != null)
			{
				MovementResumedEvent(param);
			}
			break;

		// ActionManager raises this case both from PlayOver and from PlayBase.
		case Event_Type.Action_Over:
			if(ActionOverEvent != null)
			{
				ActionOverEvent(param);
			}
			break;

		case Event_Type.SoundPlaySFX:
			if(SoundPlaySFXEvent != null)
			{
				SoundPlaySFXEvent(param);
			}
			break;

		case Event_Type.SkillHit:
			if(SkillHitEvent != null)
			{
				SkillHitEvent(param);
			}
			break;

		case Event_Type.SkillStop:
			if(SkillStopEvent != null)
			{
				SkillStopEvent(param);
			}
			break;

		case Event_Type.SkillOver:
			if(SkillOverEvent != null)
			{
				SkillOverEvent(param);
			}
			break;

		case Event_Type.BeHit:
			if(BeHitEvent != null)
			{
				BeHitEvent(param);
			}
			break;

		case Event_Type.BeCure:
			if(BeCureEvent != null)
			{
				BeCureEvent(param);
			}
			break;

		case Event_Type.HurtStop:
			if(HurtStopEvent != null)
			{
				HurtStopEvent(param);
			}
			break;

		case Event_Type.HurtOver:
			if(HurtOverEvent != null)
			{
				HurtOverEvent(param);
			}
			break;

		case Event_Type.BeStun:
			if(BeStunEvent != null)
			{
				BeStunEvent(param);
			}
			break;

		case Event_Type.ActorOnUseSkill:
			if(ActorOnUseSkill != null)
			{
				ActorOnUseSkill(param);
			}
			break;

		case Event_Type.ActorOnApplyDamage:
			if(ActorOnApplyDamage != null)
			{
				ActorOnApplyDamage(param);
			}
			break;

		case Event_Type.ActorOnBorn:
			if(ActorOnBorn != null)
			{
				ActorOnBorn(param);
			}
			break;

		case Event_Type.ActorOnBornFight:
			if(ActorOnStartFight != null)
			{
				ActorOnStartFight(param);
			}
			break;

		case Event_Type.ActorOnTransfromFight:
			if(ActorOnTransfromFight != null)
			{
				ActorOnTransfromFight(param);
			}
			break;

		case Event_Type.ActorOnCauseCrit:
			if(ActorOnCauseCrit != null)
			{
				ActorOnCauseCrit(param);
			}
			break;

		case Event_Type.ActorOnBeDeathDamage:
			if(ActorOnBeDeathDamage != null)
			{
				ActorOnBeDeathDamage(param);
			}
			break;
		}
	}
}
