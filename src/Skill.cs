/*
 * Drives one actor's skill from data tables. SkillInit loads the skill row, StartUseSkill loads
 * its command and switches to EXECUTE, and SkillUpdate, called each frame, walks the command
 * through its READY, SPELL and END actions, then LOOP and LINK, until the skill ends in OVER.
 * During each action it plays the animation, moves the actor for dash-type actions, and spawns
 * effects and sounds at their scaled times. When an active time is crossed it raises SkillActive,
 * which starts both the skill cooldown and the actor's shared public cooldown. PlayActionOver,
 * hooked to the actor's action-over event, forces the current action to finish, and SkillUpdateCd
 * must be called separately to count the cooldown down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class Skill {
	/// <summary>
	/// Outer state that SkillUpdate dispatches on. OVER has no case there, so an ended skill does
	/// nothing until StartUseSkill sets EXECUTE again.
	/// </summary>
	public enum STATE
	{
		ENABLE = 0,
		DISABLE,
		EXECUTE,
		PASSIVE,
		OVER,
	};
	
	/// <summary>
	/// READY, SPELL and END are 0 to 2 and double as indices into m_CurExecute_ActionId and
	/// m_CurExecute_EventId. Phases are advanced with +1, so the order of these members is relied
	/// on.
	/// </summary>
	public enum EXECUTE_STATE
	{
		NONE = -1,
		READY,
		SPELL,
		END,
		LOOP,
		LINK,
		MAX_NUM,
	};
	
	/// <summary>
	/// Sub-state within READY, SPELL or END: STAR starts the action and moves on to UPDATE, while
	/// END has no handling.
	/// </summary>
	public enum EXECUTE_SUB_STATE
	{
		STAR = 0,
		UPDATE,
		END,
	};

	public enum PASSIVE_TYPE
	{
		NONE = 0,
		ATTACK_EFFECT,
		BE_ATTACK_EFFECT,
		BUFF_EFFECT,
	};

	private STATE m_state = STATE.DISABLE;
	private EXECUTE_STATE m_executeState = EXECUTE_STATE.NONE;
	private EXECUTE_SUB_STATE m_executeSubState;
	private PASSIVE_TYPE m_passiveType;
	private SkillData m_skillData;

	/// <summary>
	/// Seconds left until the skill can be used again; zero or less means ready.
	/// </summary>
	private float m_coolDownTime;
	private Actor m_actor;
	private Actor m_skillTarget;
	private float m_activeTime;
	private float m_activeTimeJump;
	private float m_soundTime;
	/// <summary>
	/// Divisor for the attribute-based cooldown speed-up in SkillUpdateCd.
	/// </summary>
	private float BaseSkillCDParam = 500.0f;
	
	private float m_skillSpeed = 1.0f;
	private float m_agileSpeed;
	
	public void InitAgileSpeed() {
		m_agileSpeed = 0.0f;
	}
	
	public float AgileSpeed {
		get { return m_agileSpeed; }
	}

	public float SkillRange {
		get { return m_skillData.m_MaxDistance; }
	}
	
	/// <summary>
	/// Effective speed. Table times are divided by it and the animation play rate is multiplied by
	/// it, e.g. a speed of 1.25 turns an active time of 1.0 into 0.8 s.
	/// </summary>
	public float SkillSpeed {
		get { return m_skillSpeed + AgileSpeed; }
		set { m_skillSpeed = value; }
	}
	private int m_lastHitBehaviorId;
	private int m_lastSkillActiveBehaviorId;
	private int m_SkillStartHitBehaviorId;
	private int m_SkillStartSkillActiveBehaviorId;

	/// <summary>
	/// Binds the skill to its actor and table row, and returns false if the actor is null or no row
	/// exists for Id. Passive skills get STATE.PASSIVE and never subscribe to action-over events.
	/// Active ones start in ENABLE and subscribe, so PlayActionOver can close each animation phase.
	/// </summary>
	public bool SkillInit(Actor actor, int Id)
	{
		m_actor = actor;
		if (m_actor == null) {
			Debug.LogError ("SkillInit m_actor Error!!!");
			return false;
		}
		
		m_skillData = DataTables.GetSkillData (Id);
		if (m_skillData == null) {
			return false;
		}
		
		if (IsPassiveSkill ()) {
			m_state = STATE.PASSIVE;
			m_passiveType = (PASSIVE_TYPE)m_skillData.m_PassiveType;
		}
		else {
			m_state = STATE.ENABLE;
			m_actor.m_eventManager.ActionOverEvent += PlayActionOver;
			InitAgileSpeed();
		}
		m_executeState = EXECUTE_STATE.NONE;

		return true;
	}
	
	public void ResetSkillActor(Actor actor) {
		m_actor = actor;
	}

	/// <summary>
	/// Per-frame entry point; only EXECUTE does work, because the other handlers are empty.
	/// </summary>
	public void SkillUpdate()
	{
		switch (m_state)
		{
			case STATE.ENABLE:
				SkillEnableUpdate();
				break;
			case STATE.DISABLE:
				SkillDisableUpdate();
				break;
			case STATE.EXECUTE:
				SkillExecuteUpdate();
				break;
			case STATE.PASSIVE:
				SkillPassiveUpdate();
				break;
		}
	}
	
	/// <summary>
	/// For skill IDs 30390 and 10290, a reduction stored in a static field is subtracted, and the
	/// field is cleared so it applies only once.
	/// </summary>
	public void SkillUpdateCd() {
		if (m_skillData.m_ID == 30390 && BattleSceneTutorial.GandaofuSkillCDReduce > 0f)
		{
			m_coolDownTime -= BattleSceneTutorial.GandaofuSkillCDReduce;
			BattleSceneTutorial.GandaofuSkillCDReduce = 0;
		}
		if (m_skillData.m_ID == 30390 && NewBattle_CunZhuang2Animation.GandaofuSkillCDReduce > 0f && Application.loadedLevelName.Contains("NewBattle_Boss_CunZhuang"))
		{
			m_coolDownTime -= NewBattle_CunZhuang2Animation.GandaofuSkillCDReduce;
			NewBattle_CunZhuang2Animation.GandaofuSkillCDReduce = 0;
		}
		if (m_skillData.m_ID == 10290 && BattleSceneTutorial.FuluoduoSkillCDReduce > 0f)
		{
			m_coolDownTime -= BattleSceneTutorial.FuluoduoSkillCDReduce;
			BattleSceneTutorial.FuluoduoSkillCDReduce = 0;
		}
		
		// Counts down only while shouldReduceRoleCD is set and either a BattleScene is fighting or
		// a ShowScene is active; otherwise the cooldown holds still.
		if (m_coolDownTime > 0f && Actor.shouldReduceRoleCD) {
			if (BattleScene.Active && BattleScene.Active.m_currStatus == BattleScene.Status.Fighting) {
				if(m_actor != null && m_actor.m_roleData != null && m_actor.m_roleData.m_attrList.Count > 13) {
					// Attribute 13 speeds up the cooldown: with a value of 250, each second
					// removes (250 + 500) / 500 = 1.5 s. The attribute count check guards the
					// index.
					float tempCD = Time.deltaTime * (m_actor.GetAttribute(13) + BaseSkillCDParam) / BaseSkillCDParam;
					m_coolDownTime -= tempCD;
				}
				else {
					m_coolDownTime -= Time.deltaTime;
				}
			}
			else if (ShowScene.Active) {
				m_coolDownTime -= Time.deltaTime;
			}
		}
		else if (m_coolDownTime <= 0f) {
			m_coolDownTime = 0f;
			if (BattleScene.Active is BattleSceneTutorial) {
				BattleSceneTutorial scene = BattleScene.Active as BattleSceneTutorial;
				if (m_skillData.m_ID == scene.skill1ID && scene.skill1Status == 0) {
					TutorialManager.showStep(0);
					scene.skill1Status = 1;
				}
				else if (m_skillData.m_ID == scene.skill2ID && scene.skill2Status == 0) {
					TutorialManager.showingTutorialTargetSelection = true;
					TutorialManager.showStep(1);
					scene.skill2Status = 1;
				}
			}
		}
	}

	/// <summary>
	/// Subtracts without a floor, so the value may be negative until the next SkillUpdateCd clamps
	/// it.
	/// </summary>
	public void RecudeMainSkillCdByBuff(float time) {
		m_coolDownTime -= time;
	}
	
	/// <summary>
	/// Subtracts only while cooling down. A negative value is clamped on the following call, e.g.
	/// 0.5 minus 2 gives -1.5, and the next call makes it 0.
	/// </summary>
	public void SkillReduceCd(float time) {
		if (m_coolDownTime > 0f) {
			m_coolDownTime -= time;
		}
		else if (m_coolDownTime < 0f) {
			m_coolDownTime = 0f;
		}
	}
	
	public int GetSkillId() {
		return m_skillData.m_ID;
	}
	
	public float GetSkillCdTime() {
		return m_coolDownTime;
	}
	
	/// <summary>
	/// Negative input is clamped to zero.
	/// </summary>
	public void SetSkillCdTime(float CDTime) {
        if (CDTime < 0)
        {
            CDTime = 0f;
        }
		m_coolDownTime = CDTime;
	}

	/// <summary>
	/// The public cooldown is held on the actor and checked by every skill of that actor.
	/// </summary>
	public float GetContrlSkillCDTime() {
		return m_actor.m_ContrlSkillCDTime;
	}
	
	/// <summary>
	/// Fraction of the cooldown remaining, e.g. 3 s left of 10 gives 0.3. A zero table cooldown
	/// returns 0 to avoid dividing by zero.
	/// </summary>
	public float GetSkillCdTimeRate() {
		if (m_skillData.m_CDTime == 0)
		{
			return 0f;
		}
		return m_coolDownTime / m_skillData.m_CDTime;
	}
	
	public STATE GetSkillState()
	{
		return m_state;
	}
	
	public PASSIVE_TYPE GetPassiveType()
	{
		return m_passiveType;
	}
	
	/// <summary>
	/// Checks run in a fixed order and the first failing reason is reported: disabled or passive,
	/// own cooldown, public cooldown, then already executing.
	/// </summary>
	public SkillManager.UseSkillResult CanUseSkill()
	{
		if (m_state == STATE.PASSIVE)
		{
			return SkillManager.UseSkillResult.SKILL_DISABLE;
		}
		
		if (m_state == STATE.DISABLE)
		{
			return SkillManager.UseSkillResult.SKILL_DISABLE;
		}
		
		if (m_coolDownTime > 0)
		{
			return SkillManager.UseSkillResult.SKILL_CD;
		}
		
		if (m_actor.m_ContrlSkillCDTime > 0)
		{
			return SkillManager.UseSkillResult.SKILL_HERO_CD;
		}
		
		if (m_state == STATE.EXECUTE)
		{
			return SkillManager.UseSkillResult.SKILL_EXECUTING;
		}
		
		return SkillManager.UseSkillResult.SKILL_CAN_USE;
	}

	/// <summary>
	/// Checks disabled, cooldown and executing first, then range between the two given actors, then
	/// the public cooldown last. The reach is the table's maximum distance plus both actors' nav
	/// radii, e.g. 3 + 0.5 + 0.5 allows 4 units.
	/// </summary>
	public SkillManager.UseSkillResult ForceCanUseSkill(Actor Self, Actor Taget)
	{
		if (m_state == STATE.PASSIVE)
		{
			return SkillManager.UseSkillResult.SKILL_DISABLE;
		}
		
		if (m_state == STATE.DISABLE)
		{
			return SkillManager.UseSkillResult.SKILL_DISABLE;
		}
		
		if (m_coolDownTime > 0)
		{
			return SkillManager.UseSkillResult.SKILL_CD;
		}
		
		if (m_state == STATE.EXECUTE)
		{
			return SkillManager.UseSkillResult.SKILL_EXECUTING;
		}
		
		if (Vector3.Distance(Self.gameObject.transform.position, Taget.gameObject.transform.position) 
			> m_skillData.m_MaxDistance + Self.gameObject.GetComponent<Actor>().m_navRadius + Taget.gameObject.GetComponent<Actor>().m_navRadius) 
		{
				return SkillManager.UseSkillResult.SKILL_RANGE_NOT_ENOUGH;
		}
		
		if (m_actor.m_ContrlSkillCDTime > 0)
		{
			return SkillManager.UseSkillResult.SKILL_HERO_CD;
		}
		
		return SkillManager.UseSkillResult.SKILL_CAN_USE;
	}

	/// <summary>
	/// PassiveSkillActive also uses this m_IsPassive value, as its behavior ID.
	/// </summary>
	public bool IsPassiveSkill()
	{
		if (m_skillData != null && m_skillData.m_IsPassive > 0) {
			return true;
		}
		return false;
	}

	public bool IsCanBeBreak() {
		if (m_skillData.m_CanBeBreak > 0) {
			return true;
		}
		
		return false;
	}

	public int GetMpCost()
	{
		return m_skillData.m_MPCost;
	}
	
	/// <summary>
	/// Starts a cast: it stores the target, clears the dash flag so UpdateProgramMove recaptures
	/// its start point, and loads the command. It then applies the command's scene darkening, which
	/// needs both amount and duration above 0.001, and its freeze.
	/// </summary>
	public void StartUseSkill(Actor target)
	{
		m_skillTarget = target;
		basePosUpdateBegin = false;

		m_state = STATE.EXECUTE;
		InitSkillExecute(m_skillData.m_CommandID);

		if (m_CurExecuteCommandBlack > 0.001f && m_CurExecuteCommandBlackTime > 0.001f) {
			if (BattleScene.Active) {
				BattleScene.Active.SkillColorChangeBegin(m_CurExecuteCommandBlack, m_CurExecuteCommandBlackTime);
			}
			else if (ShowScene.Active) {
				ShowScene.Active.SkillColorChangeBegin(m_CurExecuteCommandBlack, m_CurExecuteCommandBlackTime);
			}
		}

		if (m_CurExecuteCommandFreezeTime > 0.001f) {
			// In a BattleScene, the freeze is skipped for actors tagged Enemy.
			if (BattleScene.Active && m_actor.m_tag != "Enemy") {
				BattleScene.Active.SkillSuspend(m_actor, m_CurExecuteCommandFreezeTime);
			}
			else if (ShowScene.Active) {
				ShowScene.Active.SkillSuspend(m_actor, m_CurExecuteCommandFreezeTime);
			}
		}

		// When this is the actor's manual skill and it darkens the scene, the caster flashes
		// unless it is stone. For the Myself side, every friendly actor also gets
		// Base_SkillColorChange.
		if (m_actor.m_skillManager.GetManualSkillID() != 0 && m_actor.m_skillManager.GetManualSkillID() == m_skillData.m_ID 
			&& m_CurExecuteCommandBlack > 0.001f) {
			if (!m_actor.m_meshRenderManager.IsStone()) {
				showSkillLight();
				m_actor.m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.SKILLFLASH);
			}
			
			if (m_actor.m_tag == "Myself") {
				if (BattleScene.Active) {
					for(int i=0; i<BattleScene.Active.m_myselfActorList.Count; i++)
					{
						BattleScene.Active.m_myselfActorList[i].m_meshRenderManager.Base_SkillColorChange();
					}
				}
				else if (ShowScene.Active) {
					for(int i=0; i <ShowScene.Active.m_currSceneInfo.myselfList.Count; i++)
					{
						ShowScene.Active.m_currSceneInfo.myselfList[i].m_meshRenderManager.Base_SkillColorChange();
					}
				}
			}
		}
	}
	
	void showSkillLight() {
	}
	
	public void SkillDisableUpdate()
	{
	}

	public void SkillEnableUpdate()
	{
	}
	
	public void SkillPassiveUpdate()
	{
	}
	
	public void SkillDestroy()
	{
	}
	
		
	/// <summary>
	/// Ends the cast at once by resetting the phase, dropping handlers and setting OVER. For
	/// anim-move spell actions it places AnimPosition at the first Toe node and returns to idle, as
	/// ExecuteLinkUpdate does.
	/// </summary>
	public void StopSkill()
	{
		ResetSkillExecute();
		UnRegisterEvent();

		m_state = STATE.OVER;
		
		if (m_CurExecuteCommandData != null && IsAnimMoveType(m_CurExecuteCommandData.m_SpellActionID))
		{
                      
			m_actor.AnimPosition = m_actor.GetNodeListByNameFirst("Toe").transform.position;
			m_actor.m_actionManager.Play(Global.ActionIdle);

		}
	}
	
	/// <summary>
	/// Subscribes handlers for the event row of the phase just started, where a negative ID means
	/// no handler. The stored behavior IDs are what HandleHitEvent and HandleSkillActiveEvent run,
	/// and only IDs above zero do anything there.
	/// </summary>
	private void RegistereEvent(int SkillEventId)
	{
		SkillEventData skillEventData = DataTables.GetSkillEventData(SkillEventId);
		if (skillEventData != null)
		{
			if (skillEventData.m_HitBehaviorId >= 0)
			{
				m_actor.m_eventManager.SkillHitEvent += HandleHitEvent;
				
				m_lastHitBehaviorId = skillEventData.m_HitBehaviorId;
			}
			
			if (skillEventData.m_SkillActiveBehaviorId >= 0)
			{
				m_actor.m_eventManager.SkillActiveEvent += HandleSkillActiveEvent;
				
				m_lastSkillActiveBehaviorId = skillEventData.m_SkillActiveBehaviorId;
			}
		}
	}
	
	/// <summary>
	/// Called when each phase starts and when the skill ends, so handlers from an earlier phase
	/// don't fire in the next one.
	/// </summary>
	public void UnRegisterEvent()
	{
		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillHit, this);
		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillActive, this);
	}

	/// <summary>
	/// Indexed by EXECUTE_STATE; InitSkillExecute fills only slots 0 to 2, so slots 3 and 4 stay
	/// zero.
	/// </summary>
	private int[] m_CurExecute_ActionId = new int[5];
	private int[] m_CurExecute_EventId = new int[5];
	private SkillCommandData m_CurExecuteCommandData;
	/// <summary>
	/// Remaining passes through READY-SPELL-END, decremented in ExecuteLoopUpdate.
	/// </summary>
	private int m_CurExecuteCommandLoopTime;
	private int m_CurExecuteCommandLink;
	private float m_CurExecuteCommandBlack;
	private float m_CurExecuteCommandBlackTime;
    private float m_CurExecuteCommandFreezeTime;
	/// <summary>
	/// Reused in each UPDATE frame and cleared before being refilled.
	/// </summary>
	private List<string> soundNameList = new List<string>();
	private List<float> soundTimeList = new List<float>();
	private List<int> effectIdList = new List<int>();
	private List<float> delayTimeList = new List<float>();
	// 初始化技能
	public void InitSkillExecute(int Id)
	{
		m_CurExecuteCommandData = DataTables.GetSkillCommandData(Id);
		
		if (m_CurExecuteCommandData != null)
		{
			m_CurExecuteCommandLoopTime = m_CurExecuteCommandData.m_ExecuteTime;
			m_CurExecuteCommandLink = m_CurExecuteCommandData.m_LinkCommand;
			
			m_CurExecute_ActionId[0] = m_CurExecuteCommandData.m_ReadyActionID;
			m_CurExecute_ActionId[1] = m_CurExecuteCommandData.m_SpellActionID;
			m_CurExecute_ActionId[2] = m_CurExecuteCommandData.m_EndActionID;
			
			m_CurExecute_EventId[0] = m_CurExecuteCommandData.m_ReadySkillEventID;
			m_CurExecute_EventId[1] = m_CurExecuteCommandData.m_SpellSkillEventID;
			m_CurExecute_EventId[2] = m_CurExecuteCommandData.m_EndSkillEventID;

			m_executeState = EXECUTE_STATE.READY;
			m_executeSubState = EXECUTE_SUB_STATE.STAR;

			m_CurExecuteCommandBlack = m_CurExecuteCommandData.m_SceneBlack;
			m_CurExecuteCommandBlackTime = m_CurExecuteCommandData.m_BlackTime;

            m_CurExecuteCommandFreezeTime = m_CurExecuteCommandData.m_FreezeTime;
		}
	}
	
	/// <summary>
	/// Leaves m_state alone; callers set it themselves.
	/// </summary>
	public void ResetSkillExecute()
	{
		m_executeState = EXECUTE_STATE.NONE;
		m_executeSubState = EXECUTE_SUB_STATE.STAR;	
	}
	
	/// <summary>
	/// Dispatches on the execute phase; NONE and MAX_NUM do nothing.
	/// </summary>
	private void SkillExecuteUpdate()
	{
		switch (m_executeState)
		{
		case EXECUTE_STATE.READY:
			ExecuteActionUpdate();
			break;
		case EXECUTE_STATE.SPELL:
			ExecuteActionUpdate();
			break;
		case EXECUTE_STATE.END:	
			ExecuteActionUpdate();
			break;
		case EXECUTE_STATE.LOOP:
			ExecuteLoopUpdate();
			break;
		case EXECUTE_STATE.LINK:
			ExecuteLinkUpdate();
			break;
		}
	}
	
	/// <summary>
	/// Runs one frame of the current READY, SPELL or END phase. PlayActionOver also calls it with a
	/// large time jump.
	/// </summary>
	public void ExecuteActionUpdate()
	{
		switch (m_executeSubState)
		{
		case EXECUTE_SUB_STATE.STAR:
			// A phase whose action ID is zero or less is skipped by advancing to the next phase.
			// Otherwise the caster turns toward the target on the flat plane, the sub-state moves
			// to UPDATE, the animation plays, the event handlers are registered, and the timers
			// restart.
			int executeIndex = (int)m_executeState;
			if (executeIndex >= 0 && m_CurExecute_ActionId.Length > executeIndex && m_CurExecute_ActionId[executeIndex] > 0)
			{
				UnRegisterEvent();

				if (m_skillTarget != null && m_skillTarget != m_actor) {
					Vector3 dir = m_skillTarget.m_shadow.transform.position - m_actor.m_shadow.transform.position;
					dir.y = 0f;
					m_actor.LookAtObject(dir.normalized);
				}

                m_executeSubState = m_executeSubState + 1;

                executeIndex = (int)m_executeState;
                if (executeIndex >= 0 && m_CurExecute_ActionId.Length > executeIndex)
				    PlayAction(m_CurExecute_ActionId[executeIndex]);

                executeIndex = (int)m_executeState;
                if (executeIndex >= 0 && m_CurExecute_EventId.Length > executeIndex)
                    RegistereEvent(m_CurExecute_EventId[executeIndex]);
				
				m_activeTime = 0f;
				m_soundTime = 0f;
			}
			else
			{
				m_executeState = m_executeState + 1;
			}

			break;
		case EXECUTE_SUB_STATE.UPDATE:
			// A dead target ends the phase early only when the command's TargetDeadIfStop is 1.
			if (m_skillTarget.IsDead() && m_CurExecuteCommandData.m_TargetDeadIfStop == 1)
			{
				m_executeState = m_executeState + 1;
			}
			else
			{
				UpdateProgramMove(m_CurExecute_ActionId[(int)m_executeState], Time.deltaTime);
				
				List<float> activeTimeList = new List<float>();
				executeIndex = (int)m_executeState;
				if (executeIndex >= 0 && m_CurExecute_ActionId.Length > executeIndex)
				    GetActionActiveTime(m_CurExecute_ActionId[executeIndex], ref activeTimeList);

				// The target time is the first listed time still ahead of m_activeTime, e.g. with
				// times 0.2 and 0.6 and m_activeTime at 0.3 it is 0.6. When no time remains it
				// stays infinite, so nothing fires.
				float curActiveTime = float.PositiveInfinity;
				for (int i = 0; i < activeTimeList.Count; ++i)
				{
					if (m_activeTime < activeTimeList[i])
					{
						curActiveTime = activeTimeList[i];
						break;
					}
				}
				
				// m_activeTimeJump is 100 only during PlayActionOver, which pushes the clock past
				// every remaining activation time so they fire before the phase closes.
				m_activeTime += Time.deltaTime + m_activeTimeJump;

				effectIdList.Clear();
				delayTimeList.Clear();

				executeIndex = (int)m_executeState;
				if(executeIndex >= 0 && m_CurExecute_ActionId.Length > executeIndex)
					GetActionStartEffect(m_CurExecute_ActionId[executeIndex], ref effectIdList, ref delayTimeList);

				for (int i = 0; i < delayTimeList.Count; i++)
				{
					if (i >= effectIdList.Count)
					{
						break;
					}
					
					if (effectIdList[i] <= 0)
					{
						continue;
					}
					
					// An effect spawns in the frame whose interval reaches its delay, e.g. a delay
					// of 0.5 fires when m_activeTime goes from 0.48 to 0.513.
					if (m_activeTime - Time.deltaTime < delayTimeList[i] && m_activeTime >= delayTimeList[i])
					{
						GlobalFunction.ProductAnimEffectToObj(m_actor.gameObject, effectIdList[i], m_actor.gameObject.transform.localScale.x);
					}
				}
				
				if (m_activeTime >= curActiveTime)
				{
					m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SkillActive);

					// Cooldowns start only if they are not already running, so several activations
					// in one cast don't restart them.
					if (m_coolDownTime <= 0f)
					{
						m_coolDownTime = m_skillData.m_CDTime;
					}
					
           			if (m_actor.m_ContrlSkillCDTime <= 0f)
					{
						BaseAttributeData tempData = DataTables.GetBaseAttributeData(m_actor.HERO_ID);
						
						m_actor.m_ContrlSkillCDTime = tempData.m_PublicCD;
					}
				}

				soundNameList.Clear();
				soundTimeList.Clear();
				executeIndex = (int)m_executeState;
				if (executeIndex >= 0 && m_CurExecute_ActionId.Length > executeIndex)
                	GetActionSoundTime(m_CurExecute_ActionId[executeIndex], ref soundNameList, ref soundTimeList);
				
				float curSoundTime = float.PositiveInfinity;
				float targetTime = m_soundTime;
				// A sound plays when its time lies in [m_soundTime, m_soundTime + deltaTime), e.g.
				// with m_soundTime at 0.48 and deltaTime at 0.033, a sound at 0.5 plays.
				for (int i = 0; i < soundTimeList.Count; ++i)
				{
					int index = -1;
					if (m_soundTime <= soundTimeList[i])
					{
						curSoundTime = soundTimeList[i];
						index = i;
					    targetTime = m_soundTime + Time.deltaTime;
					}

					if (targetTime > curSoundTime && index >= 0 && index < soundNameList.Count && soundNameList[index] != null)
					{
						m_actor.PlaySFX(soundNameList[index]);
					}
				}
				
				m_soundTime += Time.deltaTime;
			
				break;
			}
			break;

		case EXECUTE_SUB_STATE.END:
			break;
		}
	}

	/// <summary>
	/// Runs once after each END. With m_ExecuteTime 3, the READY-SPELL-END sequence runs three
	/// times and then moves to LINK.
	/// </summary>
	private void ExecuteLoopUpdate()
	{
		m_CurExecuteCommandLoopTime--;
		
		if (m_CurExecuteCommandLoopTime > 0)
		{
			m_executeState = EXECUTE_STATE.READY;
			m_executeSubState = EXECUTE_SUB_STATE.STAR;
		}
		else
		{
			m_executeState = m_executeState + 1;
		}
	}

	/// <summary>
	/// Chains to the linked command unless the target is dead and the command stops on target
	/// death. In that case, or when there is no link, it raises SkillOver with the skill ID and
	/// ends the skill.
	/// </summary>
	private void ExecuteLinkUpdate()
	{
		if (IsAnimMoveType(m_CurExecuteCommandData.m_SpellActionID))
		{
			m_actor.AnimPosition = m_actor.GetNodeListByNameFirst("Toe").transform.position;
			
			m_actor.m_actionManager.Play(Global.ActionIdle);
		}
		
		if (m_CurExecuteCommandData != null && m_CurExecuteCommandData.m_LinkCommand > 0)
		{
			if (!m_skillTarget.IsDead() || ((m_skillTarget.IsDead() && m_CurExecuteCommandData.m_TargetDeadIfStop == 0)))
			{
				InitSkillExecute(m_CurExecuteCommandData.m_LinkCommand);
			}
			else
			{
				UnRegisterEvent();
				
				m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SkillOver, GetSkillId());
				m_state = STATE.OVER;
			}
		}	
		else
		{
			UnRegisterEvent();
			
			m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SkillOver, GetSkillId());
			m_state = STATE.OVER;
		}
	}
	
	private Vector3 basePos;
	private float basePosUpdateTime;
	bool basePosUpdateBegin = false;
	/// <summary>
	/// Handles dash actions (move type 1, curve 0) by moving the actor in a straight flat line
	/// toward the target at m_MoveSpeed, starting from the position captured on the first call.
	/// When the next step would pass the stop point, which is the two radii plus 0.8 short of the
	/// target, the actor snaps there, fires SkillActive, starts the cooldowns and advances the
	/// phase.
	/// </summary>
	void UpdateProgramMove(int actionId, float time)
	{
		SkillActionData skillActionData = DataTables.GetSkillActionData(actionId);
		if (skillActionData == null)
		{
			return;
		}
		
		if(skillActionData.m_MoveType == 1)
		{
			if (skillActionData.m_MotionCurveType == 0)
			{
				if (!basePosUpdateBegin)
				{
					basePos = m_actor.transform.position;
					basePosUpdateTime = 0f;
					basePosUpdateBegin = true;
				}

				Vector3 targetDir = m_skillTarget.transform.position - basePos;
                targetDir.y = 0;
                targetDir = targetDir.normalized;
                // Compares squared lengths. With speed 10, a target 6 away and radii of 0.5 each,
                // the stop point is 6 - 1.8 = 4.2 away and is reached after about 0.42 s.
                if ((targetDir * (skillActionData.m_MoveSpeed * (basePosUpdateTime + time)))
                    .sqrMagnitude
                    > (m_skillTarget.transform.position - basePos - targetDir * (m_actor.m_navRadius + m_skillTarget.GetComponent<Actor>().m_navRadius+0.8f)).sqrMagnitude)
                {
                    m_actor.transform.position = m_skillTarget.transform.position - targetDir * (m_actor.m_navRadius + m_skillTarget.GetComponent<Actor>().m_navRadius+0.8f);
                    basePosUpdateBegin = false;

                    m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SkillActive);

                    if (m_coolDownTime <= 0f)
                    {
                        m_coolDownTime = m_skillData.m_CDTime;
                    }

                    if (m_actor.m_ContrlSkillCDTime <= 0f)
                    {
                        BaseAttributeData tempData = DataTables.GetBaseAttributeData(m_actor.HERO_ID);

                        m_actor.m_ContrlSkillCDTime = tempData.m_PublicCD;
                    }

                    ++m_executeState;
                    m_executeSubState = EXECUTE_SUB_STATE.STAR;
                }
                else
                {
                    basePosUpdateTime += time;
                    m_actor.transform.position = basePos + targetDir * skillActionData.m_MoveSpeed * basePosUpdateTime;
                }
                
            }
            else if (skillActionData.m_MotionCurveType == 1)
            {
            }
		}
	}
	
	/// <summary>
	/// Move type 2 marks actions whose animation moves the actor; a missing row counts as not
	/// moving.
	/// </summary>
	bool IsAnimMoveType(int actionId)
	{
		SkillActionData skillActionData = DataTables.GetSkillActionData(actionId);
		if (skillActionData == null)
		{
			return false;
		}
		
		if(skillActionData.m_MoveType == 2)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Parses the '*'-separated active times and divides each by SkillSpeed. A missing row leaves
	/// the list untouched.
	/// </summary>
	void GetActionActiveTime(int actionId, ref List<float> activeTimeList)
	{
		SkillActionData skillActionData = DataTables.GetSkillActionData(actionId);
		if (skillActionData == null)
		{
			return;
		}
		
		activeTimeList.Clear();
		foreach (string str in getSplitedList(skillActionData.m_ActiveTime))
		{
			float f = float.Parse(str, CultureInfo.InvariantCulture);
            f /= SkillSpeed;
			activeTimeList.Add(f);
		}
	}
	
	/// <summary>
	/// Effect IDs and delays are parsed from two separate '*'-separated strings and paired by
	/// index; the delays are scaled by SkillSpeed.
	/// </summary>
	void GetActionStartEffect(int actionId, ref List<int> effectIdList, ref List<float> startTimeList)
	{
		SkillActionData skillActionData = DataTables.GetSkillActionData(actionId);
		if (skillActionData == null)
		{
			return;
		}
		
		effectIdList.Clear();
		foreach (string str in getSplitedList(skillActionData.m_StartEffect))
		{
			int i = int.Parse(str);
			effectIdList.Add(i);
		}
		
		startTimeList.Clear();
		foreach (string str in getSplitedList(skillActionData.m_StartEffectDelayTime))
		{
			float i = float.Parse(str, CultureInfo.InvariantCulture);
			i /= SkillSpeed;
			startTimeList.Add(i);
		}
	}

	/// <summary>
	/// Caches split results keyed by the source string, so each distinct table string is split only
	/// once. Callers receive the cached array itself and must not change it.
	/// </summary>
	Dictionary<string,string[]> tempNameDict = new Dictionary<string, string[]>();
	string[] getSplitedList(string soundName) {
		if (!tempNameDict.ContainsKey(soundName)) {
			tempNameDict[soundName] = soundName.Split('*');
		}
		return tempNameDict[soundName];
	}

	/// <summary>
	/// Sound names and times are paired by index, and the times are scaled by SkillSpeed.
	/// </summary>
	void GetActionSoundTime(int actionId, ref List<string> soundNameList, ref List<float> soundTimeList)
	{
		SkillActionData skillActionData = DataTables.GetSkillActionData(actionId);
		if (skillActionData == null)
		{
			return;
		}
		
		soundNameList.Clear();
		foreach (string str in getSplitedList(skillActionData.m_SoundName))
		{
			soundNameList.Add(str);
		}
		
		soundTimeList.Clear();
		foreach (string str in getSplitedList(skillActionData.m_SoundTime))
		{
			float f = float.Parse(str, CultureInfo.InvariantCulture);
			f /= SkillSpeed;
			soundTimeList.Add(f);
		}
	}
		
	/// <summary>
	/// Returns the literal "null" for a missing row; PlayActionOver compares this result against
	/// the ended action's name.
	/// </summary>
	string GetActionName(int actionId)
	{
		SkillActionData skillActionData = DataTables.GetSkillActionData(actionId);
		if (skillActionData == null)
		{
			return "null";
		}
		
		return skillActionData.m_Name;
	}
	
	public void ChangeSkillSpeed(float speed)
	{
		SkillSpeed = speed;
	}
	
	/// <summary>
	/// Crossfades to the action's animation, with the play rate multiplied by SkillSpeed.
	/// </summary>
	void PlayAction(int actionId)
	{
		SkillActionData skillActionData = DataTables.GetSkillActionData(actionId);
		if (skillActionData == null)
		{
			Debug.LogError("Skill Action Data Can not Find By:Skill ID:" + m_skillData.m_ID);
			return;
		}

		m_actor.m_actionManager.CrossFade(skillActionData.m_Name, skillActionData.m_PlayRate * SkillSpeed, skillActionData.m_PlayCount);
	}

	/// <summary>
	/// When the ended animation's name matches the current phase's action, runs one last update
	/// with the time jump so pending activations fire. It then advances to the next phase at STAR.
	/// </summary>
	private void PlayActionOver(object actionName)
	{
        if (m_executeState != EXECUTE_STATE.NONE)
        {
            int executeIndex = (int)m_executeState;
            if (GetActionName(m_CurExecute_ActionId[executeIndex]).Equals(actionName))
            {
                m_activeTimeJump = 100;
                ExecuteActionUpdate();
                m_activeTimeJump = 0f;

                m_executeState = m_executeState + 1;
                m_executeSubState = EXECUTE_SUB_STATE.STAR;
            }
        }
	}
	
	/// <summary>
	/// Runs the stored hit behavior against the object that was hit; the argument is cast to
	/// GameObject.
	/// </summary>
	void HandleHitEvent(object hitObject)
	{
		if (m_lastHitBehaviorId > 0)
		{
			ActorData actorData = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.m_ID);
			GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, actorData, m_lastHitBehaviorId, (GameObject)hitObject);
			
		}
	}

	/// <summary>
	/// Runs the stored active behavior on the skill target. For common attacks it also applies the
	/// actor's buff, stun and skill cooldown reduction.
	/// </summary>
	void HandleSkillActiveEvent()
	{
		if (m_actor == null || m_skillTarget == null)
		{
			return;
		}
		
		if (m_lastSkillActiveBehaviorId > 0)
		{
			ActorData actorData = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.m_ID);
			GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, actorData, m_lastSkillActiveBehaviorId, m_skillTarget.gameObject);
			
			if (Global.isCommonAttack(m_actor, m_skillData.m_ID))
			{
				m_actor.CommonAttackAddBuff(actorData);

				m_actor.CommonAttackAddStun(actorData);
				m_actor.CommonAttackReduceSkillCD();

				m_actor.CommonAttackAddBuff_Self();	//自己加狂暴、暗杀等
			}
		}
	}
	
	/// <summary>
	/// Runs the behavior whose ID is the skill's m_IsPassive value, with the actor itself as the
	/// target.
	/// </summary>
	public void PassiveSkillActive()
	{
		ActorData actorData = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.m_ID);
		GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, actorData, m_skillData.m_IsPassive, m_actor.gameObject);
	}
	

	/// <summary>
	/// Starts a full cooldown from the table value.
	/// </summary>
	public void resetCooldown()
	{
		m_coolDownTime = m_skillData.m_CDTime;
	}

	/// <summary>
	/// Makes the skill ready at once.
	/// </summary>
	public void RefreshCoolDown()
	{
		m_coolDownTime = 0;
	}

}
