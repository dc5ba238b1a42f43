/*
 * Picks, each frame, which skill an actor may cast and carries out the team order it was last
 * given. Update first fills m_canUseSkillList, through UpdateAISkill in a running battle or
 * UpdateAISkill_ShowScene in a show scene. UpdateState then acts on the current Command, casting
 * the listed skills at the order's first target or moving toward it. Skill choice walks the
 * pre-skill and battle-skill sequences of the HeroSkillCastData row for SkillCastID, keeping its
 * place in two counters held on the actor, m_nCanUsePreSkillNum and m_nUseSkillNum.
 * ReceiveTeamRequest replaces the order, while the SkillOver and Stop handlers turn a started
 * manual skill back into Attack.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SingleAIManager : BaseManager
{
	/// <summary>
	/// UpdateState acts only for RightNow and AfterMyAction; AfterMyAction is the default of
	/// m_aiType because it is the first value.
	/// </summary>
	public enum AIType
	{
		AfterMyAction,
		RightNow,
		OutOfControl
	}

	public enum State
	{
		Free,
		Command
	}

	/// <summary>
	/// The shape of param depends on type: a boxed Vector3 for Move, a List&lt;Actor&gt; for Show,
	/// and a List&lt;GameObject&gt; for Attack and UseManualSkill, as UpdateState and GetCurrTarget
	/// cast it. Any other shape throws InvalidCastException at those casts.
	/// </summary>
	public class Command
	{
		public TeamCommand type;

		public object param;

		/// <summary>
		/// Set once a manual skill has been forced out, so UpdateState does not cast it again on
		/// later frames.
		/// </summary>
		public bool isDeal;
	}

	private AIType m_aiType;

	private State m_state;

	private Command m_currCommand;

	private GameObject m_target;

	private int m_nCanUseBattleSkill;

	private int m_nCanUsePreSkill;

	private bool m_bCanUseSkill;

	private float m_nRunCD;

	private bool m_bUsePreSkill = true;

	/// <summary>
	/// True from a successful ForceUseSkill until SkillOver, Stop or a new order clears it.
	/// </summary>
	public bool m_isbeginForceUseSkill;

	/// <summary>
	/// Key for DataTables.GetHeroSkillCastData; init takes it from the role data and leaves it at 0
	/// when that data is missing.
	/// </summary>
	public ObscuredInt SkillCastID = 0;

	/// <summary>
	/// Cleared and refilled by the UpdateAISkill methods every frame with at most one entry, then
	/// cast by UpdateState.
	/// </summary>
	public List<SkillData> m_canUseSkillList = new List<SkillData>();

	public HeroSkillCastData m_canUseBattleSkillList = new HeroSkillCastData();

	public int[] m_ArrayCanUseBattleSkill = new int[50];

	public int[] m_SkillPreArray = new int[50];

	public GameObject Target
	{
		get
		{
			return m_target;
		}
		set
		{
			m_target = value;
		}
	}

	private void Start()
	{
		init();
	}

	public void init()
	{
		// Start calls init, so these handlers are attached when the component starts.
		m_actor.m_eventManager.MovementCompletedEvent += MoveCompleted;
		m_actor.m_eventManager.SkillOverEvent += SkillOver;
		if (m_actor.m_roleData != null && m_actor.m_roleData.m_data != null)
		{
			SkillCastID = m_actor.m_roleData.m_data.m_SkillGroup;
		}
		// Zeroes all 50 entries of the fixed-size array.
		for (int i = 0; i < 50; i++)
		{
			m_ArrayCanUseBattleSkill[i] = 0;
		}
	}

	private void Update()
	{
		// Skill choice runs before UpdateState in both branches, so UpdateState casts what was
		// picked this frame. A paused battle falls through to the show-scene test.
		if (BattleScene.Active != null && !BattleScene.Active.IsPaused())
		{
			UpdateAISkill();
			UpdateState();
		}
		else if (ShowScene.Active != null)
		{
			UpdateAISkill_ShowScene();
			UpdateState();
		}
	}

	public void EnterState(State state)
	{
		// EndState has an empty body, so entering a state only records it in m_state.
		EndState(state);
		m_state = state;
	}

	/// <summary>
	/// Same choice as UpdateAISkill, with show-scene rules. A battle entry of 0 or less is passed
	/// over, and the main skill takes over past the end of the battle list. An unlearned skill or
	/// an out-of-range target only skips the frame without moving any index, there is no
	/// dead-target test, and the near counts read ShowScene.Active's lists.
	/// </summary>
	public void UpdateAISkill_ShowScene()
	{
		m_canUseSkillList.Clear();
		if (m_actor.m_roleData == null || m_actor.m_roleData.m_rData == null)
		{
			return;
		}
		m_actor.m_battleEventAIManager.BroadcastOnGetSkillCastID(SkillCastID);
		HeroSkillCastData heroSkillCastData = DataTables.GetHeroSkillCastData(SkillCastID);
		if (heroSkillCastData == null || heroSkillCastData.m_BattleSkillList == null || m_actor.m_skillManager == null)
		{
			return;
		}
		// SKILL_HERO_CD serves only as a non-zero starting value: when no pre-skill is left to
		// try, it sends control on to the battle sequence.
		SkillManager.UseSkillResult useSkillResult = SkillManager.UseSkillResult.SKILL_HERO_CD;
		SkillData skillData = null;
		if (m_actor.m_nCanUsePreSkillNum < heroSkillCastData.m_PreSkillList.Count)
		{
			int skillID = heroSkillCastData.m_PreSkillList[m_actor.m_nCanUsePreSkillNum];
			useSkillResult = m_actor.m_skillManager.CanUseSkill(skillID);
			if (useSkillResult == SkillManager.UseSkillResult.SKILL_CAN_USE)
			{
				// A pre-skill is marked by setting m_preSkill on the SkillData returned by the
				// table. The row is shared, so each other choice below clears the mark again.
				skillData = DataTables.GetSkillData(skillID);
				skillData.m_preSkill = true;
			}
		}
		// CanUseSkill gives SKILL_CAN_USE (0) for a usable skill, as the "!= 0" tests read it. The
		// battle sequence is only tried when no pre-skill is ready this frame.
		if (useSkillResult != 0)
		{
			if (m_actor.m_nUseSkillNum < heroSkillCastData.m_BattleSkillList.Count)
			{
				int skillID2 = heroSkillCastData.m_BattleSkillList[m_actor.m_nUseSkillNum];
				// An entry of 0 or less leaves the result non-zero, so nothing is picked this
				// frame.
				if (skillID2 > 0)
				{
					useSkillResult = m_actor.m_skillManager.CanUseSkill(skillID2);
					if (useSkillResult == SkillManager.UseSkillResult.SKILL_CAN_USE)
					{
						skillData = DataTables.GetSkillData(skillID2);
						skillData.m_preSkill = false;
					}
				}
			}
			else
			{
				// Once the show-scene index has passed the end of the battle list, the role's main
				// skill is used. If it is only on cooldown, its cooldown is refreshed and the
				// result is treated as SKILL_CAN_USE.
				skillData = m_actor.m_roleData.m_mainSkillData.m_data;
				if (skillData != null)
				{
					skillData.m_preSkill = false;
					useSkillResult = m_actor.m_skillManager.CanUseSkill((int)skillData.m_ID);
					if (useSkillResult == SkillManager.UseSkillResult.SKILL_CAN_USE)
					{
						skillData = m_actor.MainSkillData;
						m_actor.m_ContrlSkillCDTime = 0f;
					}
					else if (useSkillResult == SkillManager.UseSkillResult.SKILL_CD)
					{
						skillData = m_actor.MainSkillData;
						useSkillResult = SkillManager.UseSkillResult.SKILL_CAN_USE;
						m_actor.m_skillManager.RefreshSkillCDTime((int)skillData.m_ID);
						m_actor.m_ContrlSkillCDTime = 0f;
					}
				}
			}
		}
		// A main skill that was only on cooldown has had it refreshed and goes on as usable.
		if (useSkillResult != 0 || skillData == null || m_target == null)
		{
			return;
		}
		Actor component = m_target.GetComponent<Actor>();
		if (component == null)
		{
			return;
		}
		Vector3 position = m_actor.transform.position;
		position.y = 0f;
		Vector3 position2 = m_target.transform.position;
		position2.y = 0f;
		// Gap between the edges of the two actors on the ground plane. For example, centres 5
		// apart with radii 1 and 0.5 give 3.5, which fails a skill whose m_MaxDistance is 3.
		// Overlapping actors are clamped to 0.
		float num = Vector3.Distance(position, position2) - component.m_navRadius - m_actor.m_navRadius;
		if (num < 0f)
		{
			num = 0f;
		}
		if (num < (float)skillData.m_MinDistance || num > (float)skillData.m_MaxDistance)
		{
			return;
		}
		// The index moves before the condition below is tested, so a skill whose condition fails
		// still uses up its turn in the sequence.
		if (skillData.m_preSkill)
		{
			// The pre-skill counter climbs 0, 1, 2 and then stays at 2, so pre-skill entries past
			// the third are never reached.
			if (m_actor.m_nCanUsePreSkillNum < 2)
			{
				Actor actor = m_actor;
				actor.m_nCanUsePreSkillNum = (ObscuredInt)((int)actor.m_nCanUsePreSkillNum + 1);
			}
			else
			{
				m_actor.m_nCanUsePreSkillNum = 2;
			}
		}
		else if (m_actor.m_nUseSkillNum < heroSkillCastData.m_BattleSkillList.Count)
		{
			Actor actor2 = m_actor;
			actor2.m_nUseSkillNum = (ObscuredInt)((int)actor2.m_nUseSkillNum + 1);
		}
		else
		{
			// With a battle list of 3 entries the sequence runs 0, 1, 2, then the main skill at
			// index 3, which resets the index to 0 here.
			m_actor.m_nUseSkillNum = 0;
		}
		// Only the branch for the skill's condition kind is tested. Every kind other than NONE
		// needs its operator string to match exactly, otherwise nothing is added.
		if (skillData.m_ConditionType == SkillData.ConditionType.NONE)
		{
			m_canUseSkillList.Add(skillData);
			return;
		}
		if (skillData.m_ConditionType == SkillData.ConditionType.MYSELF_HP_PER)
		{
			if (skillData.m_Operation == "<=")
			{
				// HP as a percentage: HP 30 of MAX_HP 120 gives 25, which passes an
				// m_OperationData of 30.
				float num2 = m_actor.HP / m_actor.MAX_HP * 100f;
				if (num2 <= (float)(int)skillData.m_OperationData)
				{
					m_canUseSkillList.Add(skillData);
				}
			}
			return;
		}
		if (skillData.m_ConditionType == SkillData.ConditionType.MYSELF_HP_VALUE)
		{
			if (skillData.m_Operation == "<=" && m_actor.HP <= (float)(int)skillData.m_OperationData)
			{
				m_canUseSkillList.Add(skillData);
			}
			return;
		}
		if (skillData.m_ConditionType == SkillData.ConditionType.TARGET_HP_PER)
		{
			if (skillData.m_Operation == "<=")
			{
				float num3 = component.HP / component.MAX_HP * 100f;
				if (num3 <= (float)(int)skillData.m_OperationData)
				{
					m_canUseSkillList.Add(skillData);
				}
			}
			return;
		}
		if (skillData.m_ConditionType == SkillData.ConditionType.TARGET_HP_VALUE)
		{
			if (skillData.m_Operation == "<=" && component.HP <= (float)(int)skillData.m_OperationData)
			{
				m_canUseSkillList.Add(skillData);
			}
			return;
		}
		List<Actor> list;
		if (skillData.m_ConditionType == SkillData.ConditionType.NEAR_ENEMY_COUNT)
		{
			// Distances here run centre to centre, without the nav radii used for the target
			// check.
			int num4 = 0;
			list = null;
			if (m_actor.CompareTag("Myself"))
			{
				list = ShowScene.Active.m_currSceneInfo.enemyList;
			}
			else if (m_actor.CompareTag("Enemy"))
			{
				list = ShowScene.Active.m_currSceneInfo.myselfList;
			}
			// The list is null when the actor is tagged neither "Myself" nor "Enemy". The show
			// scene's own lists are read, as there is no BattleScene here.
			for (int i = 0; i < list.Count; i++)
			{
				Actor actor3 = list[i];
				if (!actor3.IsDead())
				{
					Vector3 position3 = actor3.transform.position;
					position3.y = 0f;
					float num5 = Vector3.Distance(position, position3);
					if (num5 >= (float)skillData.m_MinDistance && num5 <= (float)skillData.m_MaxDistance)
					{
						num4++;
					}
				}
			}
			if (skillData.m_Operation == ">=" && num4 >= (int)skillData.m_OperationData)
			{
				m_canUseSkillList.Add(skillData);
			}
		}
		else
		{
			if (skillData.m_ConditionType != SkillData.ConditionType.ENEMY_INJURED_COUNT)
			{
				return;
			}
			// Counts living actors of the actor's own side, chosen by tag, that are within the
			// skill's range and have at most 80 percent of their maximum HP.
			int num6 = 0;
			list = null;
			if (m_actor.CompareTag("Myself"))
			{
				list = ShowScene.Active.m_currSceneInfo.myselfList;
			}
			else if (m_actor.CompareTag("Enemy"))
			{
				list = ShowScene.Active.m_currSceneInfo.enemyList;
			}
			for (int j = 0; j < list.Count; j++)
			{
				Actor actor4 = list[j];
				if (!actor4.IsDead())
				{
					Vector3 position4 = actor4.transform.position;
					position4.y = 0f;
					float num7 = Vector3.Distance(position, position4);
					if (num7 >= (float)skillData.m_MinDistance && num7 <= (float)skillData.m_MaxDistance)
					{
						float num8 = actor4.HP / actor4.MAX_HP * 100f;
						if (num8 <= 80f)
						{
							num6++;
						}
					}
				}
			}
			if (skillData.m_Operation == ">=" && num6 >= (int)skillData.m_OperationData)
			{
				m_canUseSkillList.Add(skillData);
			}
		}
	}

	/// <summary>
	/// Battle version of the choice. It resets the battle index once it passes the end of the list,
	/// and it advances an index on SKILL_NOT_LEARN or an out-of-range target so the sequence moves
	/// past them. It also skips a dead target and wraps battle picks through skipSkillIndex rather
	/// than by the list's length.
	/// </summary>
	public void UpdateAISkill()
	{
		m_canUseSkillList.Clear();
		if (m_actor.m_roleData == null)
		{
			return;
		}
		m_actor.m_battleEventAIManager.BroadcastOnGetSkillCastID(SkillCastID);
		HeroSkillCastData heroSkillCastData = DataTables.GetHeroSkillCastData(SkillCastID);
		if (heroSkillCastData == null)
		{
			return;
		}
		SkillManager.UseSkillResult useSkillResult = SkillManager.UseSkillResult.SKILL_HERO_CD;
		SkillData skillData = null;
		if (m_actor.m_nCanUsePreSkillNum < heroSkillCastData.m_PreSkillList.Count)
		{
			int skillID = heroSkillCastData.m_PreSkillList[m_actor.m_nCanUsePreSkillNum];
			useSkillResult = m_actor.m_skillManager.CanUseSkill(skillID);
			if (useSkillResult == SkillManager.UseSkillResult.SKILL_CAN_USE)
			{
				skillData = DataTables.GetSkillData(skillID);
				skillData.m_preSkill = true;
			}
		}
		if (useSkillResult != 0)
		{
			if (m_actor.m_nUseSkillNum < heroSkillCastData.m_BattleSkillList.Count)
			{
				int skillID2 = heroSkillCastData.m_BattleSkillList[m_actor.m_nUseSkillNum];
				useSkillResult = m_actor.m_skillManager.CanUseSkill(skillID2);
				if (useSkillResult == SkillManager.UseSkillResult.SKILL_CAN_USE)
				{
					skillData = DataTables.GetSkillData(skillID2);
					skillData.m_preSkill = false;
				}
			}
			else
			{
				// The index restarts at 0, but nothing is picked this frame; the pick comes on a
				// later frame.
				m_actor.m_nUseSkillNum = 0;
			}
		}
		// Only a usable result or SKILL_NOT_LEARN goes on; cooldowns and other failures wait for a
		// later frame with both indexes unchanged.
		if (useSkillResult != 0 && useSkillResult != SkillManager.UseSkillResult.SKILL_NOT_LEARN)
		{
			return;
		}
		if (useSkillResult == SkillManager.UseSkillResult.SKILL_NOT_LEARN)
		{
			// useSkillResult holds whichever check ran last, so this can follow an unlearned
			// battle skill too. The pre-skill counter moves while it is below the pre list's
			// length; otherwise the battle index moves.
			if (m_actor.m_nCanUsePreSkillNum < heroSkillCastData.m_PreSkillList.Count)
			{
				Actor actor = m_actor;
				actor.m_nCanUsePreSkillNum = (ObscuredInt)((int)actor.m_nCanUsePreSkillNum + 1);
			}
			else
			{
				skipSkillIndex();
			}
			return;
		}
		if (skillData == null || m_target == null)
		{
			return;
		}
		Actor component = m_target.GetComponent<Actor>();
		if (component == null)
		{
			return;
		}
		if (component.IsDead())
		{
			return;
		}
		Vector3 position = m_actor.transform.position;
		position.y = 0f;
		Vector3 position2 = m_target.transform.position;
		position2.y = 0f;
		float num = Vector3.Distance(position, position2) - component.m_navRadius - m_actor.m_navRadius;
		if (num < 0f)
		{
			num = 0f;
		}
		if (num < (float)skillData.m_MinDistance || num > (float)skillData.m_MaxDistance)
		{
			skipSkillIndex();
			return;
		}
		if (skillData.m_preSkill)
		{
			if (m_actor.m_nCanUsePreSkillNum < 2)
			{
				Actor actor2 = m_actor;
				actor2.m_nCanUsePreSkillNum = (ObscuredInt)((int)actor2.m_nCanUsePreSkillNum + 1);
			}
			else
			{
				m_actor.m_nCanUsePreSkillNum = 2;
			}
		}
		else
		{
			// A battle pick always moves on through skipSkillIndex, so the next frame tries the
			// next entry.
			skipSkillIndex();
		}
		if (skillData.m_ConditionType == SkillData.ConditionType.NONE)
		{
			m_canUseSkillList.Add(skillData);
			return;
		}
		if (skillData.m_ConditionType == SkillData.ConditionType.MYSELF_HP_PER)
		{
			if (skillData.m_Operation == "<=")
			{
				float num2 = m_actor.HP / m_actor.MAX_HP * 100f;
				if (num2 <= (float)(int)skillData.m_OperationData)
				{
					m_canUseSkillList.Add(skillData);
				}
			}
			return;
		}
		if (skillData.m_ConditionType == SkillData.ConditionType.MYSELF_HP_VALUE)
		{
			if (skillData.m_Operation == "<=" && m_actor.HP <= (float)(int)skillData.m_OperationData)
			{
				m_canUseSkillList.Add(skillData);
			}
			return;
		}
		if (skillData.m_ConditionType == SkillData.ConditionType.TARGET_HP_PER)
		{
			if (skillData.m_Operation == "<=")
			{
				float num3 = component.HP / component.MAX_HP * 100f;
				if (num3 <= (float)(int)skillData.m_OperationData)
				{
					m_canUseSkillList.Add(skillData);
				}
			}
			return;
		}
		if (skillData.m_ConditionType == SkillData.ConditionType.TARGET_HP_VALUE)
		{
			if (skillData.m_Operation == "<=" && component.HP <= (float)(int)skillData.m_OperationData)
			{
				m_canUseSkillList.Add(skillData);
			}
			return;
		}
		List<Actor> list;
		if (skillData.m_ConditionType == SkillData.ConditionType.NEAR_ENEMY_COUNT)
		{
			int num4 = 0;
			list = null;
			if (m_actor.CompareTag("Myself"))
			{
				list = BattleScene.Active.m_enemyActorList;
			}
			else if (m_actor.CompareTag("Enemy"))
			{
				list = BattleScene.Active.m_myselfActorList;
			}
			for (int i = 0; i < list.Count; i++)
			{
				Actor actor3 = list[i];
				if (!actor3.IsDead())
				{
					Vector3 position3 = actor3.transform.position;
					position3.y = 0f;
					float num5 = Vector3.Distance(position, position3);
					if (num5 >= (float)skillData.m_MinDistance && num5 <= (float)skillData.m_MaxDistance)
					{
						num4++;
					}
				}
			}
			if (skillData.m_Operation == ">=" && num4 >= (int)skillData.m_OperationData)
			{
				m_canUseSkillList.Add(skillData);
			}
		}
		else
		{
			if (skillData.m_ConditionType != SkillData.ConditionType.ENEMY_INJURED_COUNT)
			{
				return;
			}
			int num6 = 0;
			list = null;
			if (m_actor.CompareTag("Myself"))
			{
				list = BattleScene.Active.m_myselfActorList;
			}
			else if (m_actor.CompareTag("Enemy"))
			{
				list = BattleScene.Active.m_enemyActorList;
			}
			for (int j = 0; j < list.Count; j++)
			{
				Actor actor4 = list[j];
				if (!actor4.IsDead())
				{
					Vector3 position4 = actor4.transform.position;
					position4.y = 0f;
					float num7 = Vector3.Distance(position, position4);
					if (num7 >= (float)skillData.m_MinDistance && num7 <= (float)skillData.m_MaxDistance)
					{
						float num8 = actor4.HP / actor4.MAX_HP * 100f;
						if (num8 <= 80f)
						{
							num6++;
						}
					}
				}
			}
			if (skillData.m_Operation == ">=" && num6 >= (int)skillData.m_OperationData)
			{
				m_canUseSkillList.Add(skillData);
			}
		}
	}

	/// <summary>
	/// Steps the battle index from 0 up to 9 and then back to 0 (9 becomes 0), whatever the length
	/// of the battle list. An index at or past the list's end makes UpdateAISkill reset it to 0.
	/// </summary>
	private void skipSkillIndex()
	{
		if (m_actor.m_nUseSkillNum < 9)
		{
			Actor actor = m_actor;
			actor.m_nUseSkillNum = (ObscuredInt)((int)actor.m_nUseSkillNum + 1);
		}
		else
		{
			m_actor.m_nUseSkillNum = 0;
		}
	}

	/// <summary>
	/// Both counters live on the actor, so this restarts both sequences from their first entries.
	/// </summary>
	public void ResetSkillCastList()
	{
		m_actor.m_nUseSkillNum = 0;
		m_actor.m_nCanUsePreSkillNum = 0;
	}

	/// <summary>
	/// Runs the current order on every frame until it is replaced or cleared; a dead actor or a
	/// missing order does nothing.
	/// </summary>
	public void UpdateState()
	{
		if (m_actor.IsDead() || m_currCommand == null)
		{
			return;
		}
		// m_aiType starts at AfterMyAction, which passes this test; only OutOfControl keeps the
		// order from running.
		if (m_aiType == AIType.RightNow || m_aiType == AIType.AfterMyAction)
		{
			EnterState(State.Command);
			if (m_currCommand.type == TeamCommand.Move)
			{
				Vector3 point = (Vector3)m_currCommand.param;
				m_actor.m_movementManager.MoveToPoint(point);
			}
			else if (m_currCommand.type == TeamCommand.Show)
			{
				List<Actor> list = (List<Actor>)m_currCommand.param;
				if (list.Count < 1)
				{
					return;
				}
				// A new target drops this frame's picks, since the skill choice measured range and
				// conditions against the old m_target.
				if (m_target != list[0].gameObject)
				{
					m_canUseSkillList.Clear();
				}
				m_target = list[0].gameObject;
				if (m_canUseSkillList.Count > 0)
				{
					// Every picked skill is cast at the first target, and no movement is ordered
					// on this frame.
					for (int i = 0; i < m_canUseSkillList.Count; i++)
					{
						m_actor.UseSkill((int)m_canUseSkillList[i].m_ID, list[0]);
					}
					return;
				}
				// With nothing to cast, the range of the role's first listed skill decides between
				// walking to the target and changeMoveMoment. This branch reads entry 0 without
				// the count test the Attack branch makes, so a shown role needs at least one
				// skill.
				SkillData data = m_actor.m_roleData.m_skillDataList[0].m_data;
				Vector3 position = m_actor.transform.position;
				position.y = 0f;
				Vector3 position2 = new Vector3(0f, 0f, 0f);
				if (m_target != null)
				{
					position2 = m_target.transform.position;
					position2.y = 0f;
					// Same edge-to-edge gap as in skill choice: beyond the skill's m_MaxDistance
					// the actor moves to the target.
					float num = Vector3.Distance(position, position2) - m_target.GetComponent<Actor>().m_navRadius - m_actor.m_navRadius;
					if (num > (float)data.m_MaxDistance)
					{
						m_actor.MoveToActor(m_target);
					}
					else
					{
						m_actor.m_movementManager.changeMoveMoment();
					}
				}
			}
			else if (m_currCommand.type == TeamCommand.Attack)
			{
				List<GameObject> list2 = new List<GameObject>();
				BattleScene.Active.GetOpposeObj((string)m_actor.m_tag, Actor.RoleType.ALL, ref list2);
				List<GameObject> list3 = (List<GameObject>)m_currCommand.param;
				if (list3 == null || list3.Count < 1)
				{
					return;
				}
				if (m_target != list3[0])
				{
					m_canUseSkillList.Clear();
				}
				m_target = list3[0];
				if (m_canUseSkillList.Count > 0)
				{
					for (int j = 0; j < m_canUseSkillList.Count; j++)
					{
						m_actor.UseSkill((int)m_canUseSkillList[j].m_ID, list3[0].GetComponent<Actor>());
					}
					return;
				}
				// A role with no skills only calls changeMoveMoment.
				if (m_actor.m_roleData.m_skillDataList.Count <= 0)
				{
					m_actor.m_movementManager.changeMoveMoment();
					return;
				}
				SkillData data2 = m_actor.m_roleData.m_skillDataList[0].m_data;
				Vector3 position3 = m_actor.transform.position;
				position3.y = 0f;
				Vector3 position4 = new Vector3(0f, 0f, 0f);
				if (m_target != null)
				{
					position4 = m_target.transform.position;
					position4.y = 0f;
					float num2 = Vector3.Distance(position3, position4) - m_target.GetComponent<Actor>().m_navRadius - m_actor.m_navRadius;
					if (num2 > (float)data2.m_MaxDistance)
					{
						m_actor.MoveToActor(m_target);
					}
					else
					{
						m_actor.m_movementManager.changeMoveMoment();
					}
				}
			}
			else if (m_currCommand.type == TeamCommand.Avoid)
			{
				m_actor.MoveToAvoidObj();
			}
			else
			{
				// Only an unhandled UseManualSkill order goes on; once isDeal is set, the order
				// waits for SkillOver or Stop to turn it into Attack.
				if (m_currCommand.type != TeamCommand.UseManualSkill || m_currCommand.isDeal)
				{
					return;
				}
				List<GameObject> list4 = new List<GameObject>();
				BattleScene.Active.GetOpposeObj((string)m_actor.m_tag, Actor.RoleType.ALL, ref list4);
				List<GameObject> list5 = (List<GameObject>)m_currCommand.param;
				if (list5.Count < 1)
				{
					return;
				}
				m_target = list5[0];
				if (m_actor.MainSkillData == null)
				{
					return;
				}
				if (list5[0] == null)
				{
					return;
				}
				// The main skill is forced at the first target. Success marks the order as
				// handled; failure turns it into Attack at once, which works because both orders
				// carry the same List<GameObject> param.
				SkillManager.UseSkillResult useSkillResult = m_actor.ForceUseSkill((int)m_actor.MainSkillData.m_ID, list5[0].GetComponent<Actor>());
				if (useSkillResult == SkillManager.UseSkillResult.SKILL_USE_OK)
				{
					m_isbeginForceUseSkill = true;
					m_currCommand.isDeal = true;
				}
				else
				{
					m_currCommand.type = TeamCommand.Attack;
				}
			}
		}
	}

	public void EndState(State state)
	{
	}

	/// <summary>
	/// Drops the order, so UpdateState does nothing until ReceiveTeamRequest supplies a new one.
	/// </summary>
	public void CommandFinish()
	{
		EnterState(State.Free);
		m_currCommand = null;
	}

	/// <summary>
	/// Each request replaces whatever order was running, including a forced manual skill that is
	/// still in progress.
	/// </summary>
	public void ReceiveTeamRequest(TeamCommand tCommand, object param)
	{
		CommandFinish();
		// The mark of a forced skill goes with its order; left set, a SkillOver or Stop turned the
		// next manual skill into Attack before it was cast.
		m_isbeginForceUseSkill = false;
		m_currCommand = new Command();
		m_currCommand.type = tCommand;
		m_currCommand.param = param;
		m_currCommand.isDeal = false;
	}

	private void MoveCompleted(object param)
	{
		MovementManager.Movement movement = (MovementManager.Movement)param;
		// Only a finished MoveToPoint in a running battle sends the actor to idle at normal
		// animation speed; the Move order itself stays set.
		if (movement == MovementManager.Movement.MoveToPoint && BattleScene.Active != null && BattleScene.Active.m_currStatus == BattleStatus.GAME_RUNNING)
		{
			m_actor.m_actionManager.SetCurrAnimationSpeed(1f);
			m_actor.StayIdle();
		}
	}

	private void SkillOver(object param)
	{
		// param carries the skill id as a boxed int.
		m_actor.m_battleEventAIManager.BroadcastOnSkillOver((int)param);
		m_actor.StayIdle();
		// When the forced main skill ends, the order becomes Attack on the same target list, so
		// the actor goes on fighting.
		if (m_currCommand != null && m_currCommand.type == TeamCommand.UseManualSkill && m_isbeginForceUseSkill)
		{
			m_currCommand.type = TeamCommand.Attack;
			m_isbeginForceUseSkill = false;
		}
	}

	public override void Suspend()
	{
	}

	public override void Resume()
	{
	}

	public void Stop()
	{
		// A Stop during a forced skill switches the order to Attack. With no order at all, a new
		// Command is made with a null param; UpdateState's Attack branch returns on that null, and
		// GetCurrTarget reads it as no target.
		if (m_currCommand == null || m_currCommand.type == TeamCommand.UseManualSkill)
		{
			if (m_isbeginForceUseSkill)
			{
				if (m_currCommand == null)
				{
					m_currCommand = new Command();
				}
				m_currCommand.type = TeamCommand.Attack;
				m_isbeginForceUseSkill = false;
			}
		}
	}

	/// <summary>
	/// Reads the target from the order's param rather than from m_target, so it can differ from the
	/// target UpdateState last set. A destroyed first GameObject in an Attack list gives null
	/// through Unity's overloaded null test.
	/// </summary>
	public Actor GetCurrTarget()
	{
		if (m_currCommand != null)
		{
			if (m_currCommand.type == TeamCommand.Attack || m_currCommand.type == TeamCommand.UseManualSkill)
			{
				List<GameObject> list = (List<GameObject>)m_currCommand.param;
				if (list != null && list.Count >= 1 && list[0] != null)
				{
					return list[0].GetComponent<Actor>();
				}
			}
			else if (m_currCommand.type == TeamCommand.Show)
			{
				List<Actor> list2 = (List<Actor>)m_currCommand.param;
				if (list2 != null && list2.Count >= 1)
				{
					return list2[0];
				}
			}
		}
		return null;
	}
}
