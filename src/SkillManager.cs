/*
 * Owns one actor's skills. InitSkillManager rebuilds them from role data into three lists: all
 * non-passive skills, a manual list holding the main skill, and a passive list. Update ticks
 * cooldowns and frees the active slot once that skill reports OVER. At most one skill is active at
 * a time: UseSkill refuses while one runs, whereas ForceUseSkill stops a different running skill
 * and takes its place. The owner must call SkillUpdate to advance the active skill, because Update
 * only watches for it to finish. ID lookups scan m_SkillList; getters and casts act on the first
 * match, while SetSkillCDTime and RefreshSkillCDTime touch every match.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SkillManager : BaseManager
{
    public enum UseSkillResult
    {
        SKILL_CAN_USE = 0,
        SKILL_CD,
        SKILL_EXECUTING,
        SKILL_DISABLE,
        SKILL_CONDITION_FAILED,
        SKILL_CAN_NOT_FIND,
        OTHER_SKILL_ACTIVE,
        SKILL_USE_OK,
        SKILL_MP_NOT_ENOUGH,
        SKILL_RANGE_NOT_ENOUGH,
        SKILL_HERO_CD,
        SKILL_NOT_LEARN
    } ;

    /// <summary>
    /// The single running skill, or null. It is set by UseSkill and ForceUseSkill, and cleared by
    /// Update on OVER, by Reset and by ResetSkillManager.
    /// </summary>
    private Skill m_CurActiveSkill;

    /// <summary>
    /// Every non-passive skill, with the main skill appended after the role-data skills. The
    /// index-based getters and SetMainSkillSpeed address this list by position.
    /// </summary>
    private List<Skill> m_SkillList = new List<Skill>();

    /// <summary>
    /// Holds only the main skill, and every reader uses slot 0.
    /// </summary>
    private List<Skill> m_ManualSkillList = new List<Skill>();

    private List<Skill> m_PassiveSkillList = new List<Skill>();

    private bool UseForceSkill = false;


    private void Start()
    {
        if (m_actor == null)
        {
            Debug.LogError("Can not find a actor !!!" + gameObject.name);
        }

        m_CurActiveSkill = null;
    }

    public override void Reset()
    {
        m_CurActiveSkill = null;
    }

    public override void Suspend()
    {
    }

    public override void Resume()
    {
    }

    void Update()
    {
        // Cooldowns tick every frame, whether or not a skill is active.
        for (int i = 0; i < m_SkillList.Count; i++)
        {
            if (m_SkillList[i].IsPassiveSkill() == false)
            {
                m_SkillList[i].SkillUpdateCd();
            }
        }

        m_actor.ControlSkillCDTime();


        // This check runs after the cooldown ticks, so a skill that ends this frame frees the slot
        // for the next UseSkill call.
        if (m_CurActiveSkill != null)
        {
            Skill.STATE state = m_CurActiveSkill.GetSkillState();
            if (state == Skill.STATE.OVER)
            {
                m_CurActiveSkill = null;
            }
        }
    }

    public void SetMainSkillSpeed(float speed)
    {
        // With an empty list it only logs an error.
        if (m_SkillList.Count > 0)
            m_SkillList[0].ChangeSkillSpeed(speed);
        else
            Debug.LogError(" main skill is missing " + m_actor.name);
    }

    public void SkillUpdate()
    {
        if (m_CurActiveSkill != null)
        {
            m_CurActiveSkill.SkillUpdate();
        }
    }

    //类属性初始化
    public void InitSkillManager()
    {
        // Without role data the method returns before ClearSkillManager, so the current skills
        // stay as they are.
        if (m_actor.m_roleData == null)
        {
            return;
        }

        ClearSkillManager();

        if (m_actor.m_roleData != null && m_actor.m_roleData.m_skillDataList != null)
        {
            for (int i = 0; i < m_actor.m_roleData.m_skillDataList.Count; i++)
            {
                ClientDefine.S_Skill skill = m_actor.m_roleData.m_skillDataList[i];
                if (skill == null || skill.m_data == null)
                {
                    continue;
                }
                Skill tmpSkill = new Skill();
                bool isInit = tmpSkill.SkillInit(m_actor, (int) skill.m_data.m_ID);
                if (isInit)
                {
                    if (tmpSkill.GetSkillState() == Skill.STATE.PASSIVE)
                    {
                        // Passive skills are added and activated only once m_finishTransfrom is
                        // set; otherwise they are dropped for this rebuild.
                        if (m_actor.m_finishTransfrom)
                        {
                            AddPassiveSkill(tmpSkill);
                        }
                    }
                    else
                    {
                        AddSkill(tmpSkill);
                    }
                }
            }
        }

        // The main skill gets its own Skill instance. That one instance goes into both m_SkillList
        // and m_ManualSkillList, so Update ticks it and AddSManualSkill resets its cooldown.
        if (m_actor.m_roleData.m_mainSkillData != null && m_actor.MainSkillData != null)
        {
            Skill tmpSkill = new Skill();
            bool isInit = tmpSkill.SkillInit(m_actor, (int) m_actor.MainSkillData.m_ID);
            if (isInit)
            {
                AddSkill(tmpSkill);
                AddSManualSkill(tmpSkill);
            }
        }
    }

    void AddSkill(Skill skill)
    {
        m_SkillList.Add(skill);
    }

    void AddSManualSkill(Skill skill)
    {
        m_ManualSkillList.Add(skill);
        skill.resetCooldown();
    }

    void AddPassiveSkill(Skill skill)
    {
        m_PassiveSkillList.Add(skill);
        skill.PassiveSkillActive();
    }    

    public List<Skill> GetPassiveSkillByType(Skill.PASSIVE_TYPE type)
    {
        // Returns a new list on every call, which is empty when no passive skill has that type.
        List<Skill> list = new List<Skill>();
        for (int i = 0; i < m_PassiveSkillList.Count; i++)
        {
            Skill skill = m_PassiveSkillList[i];
            if (skill.GetPassiveType() == type)
            {
                list.Add(skill);
            }
        }

        return list;
    }

    /// <summary>
    /// Clears all three lists, the passive one too, so a rebuild holds each passive skill once
    /// instead of adding it again beside the old one.
    /// </summary>
    public void ClearSkillManager()
    {
        for (int i = 0; i < m_SkillList.Count; i++)
        {
            m_SkillList[i].SkillDestroy();
        }

        // Runs after the destroy loop, so every skill is destroyed before its reference is
        // dropped.
        ClearSkillList();

        for (int i = 0; i < m_ManualSkillList.Count; i++)
        {
            m_ManualSkillList[i].SkillDestroy();
        }
        m_ManualSkillList.Clear();
        m_PassiveSkillList.Clear();
    }

    public float GetSkillCDTimeRate(int index)
    {
        // An index past the end gives 0 instead of throwing. The index must not be negative.
        if (index < m_SkillList.Count)
        {
            return m_SkillList[index].GetSkillCdTimeRate();
        }
        return 0f;
    }

    public float GetManualSkillCDTimeRate()
    {
        // Returns 0 when there is no manual skill.
        if (m_ManualSkillList.Count <= 0)
        {
            return 0f;
        }
        else
        {
            return m_ManualSkillList[0].GetSkillCdTimeRate();
        }
    }
    
    public bool GetManualSkillRangeEnough()
    {
        Actor curEnemyActor = m_actor.m_singleAIManager.GetCurrTarget();
        if (curEnemyActor == null)
        {
            return false;
        }
        else
        {
            float dis = Vector3.Distance(m_actor.gameObject.transform.position, curEnemyActor.transform.position);

            if (curEnemyActor.IsDead())
            {
                return false;
            }

            // A missing or empty manual slot means the range cannot be enough.
            if (m_ManualSkillList.Count <= 0 || m_ManualSkillList[0] == null)
            {
                return false;
            }

            // Range is measured edge to edge. With skill range 3 and nav radii 0.5 and 1,
            // needRange is 4.5, so a target 4.4 away counts as in range.
            float needRange = m_ManualSkillList[0].SkillRange + m_actor.m_navRadius + curEnemyActor.m_navRadius;

            if (dis <= needRange)
            {
                return true;
            }

            return false;
        }
    }

    public float GetSkillCDTimeByIndex(int index)
    {
        if (index < m_SkillList.Count)
        {
            return m_SkillList[index].GetSkillCdTime();
        }
        return 0f;
    }

    public float GetControlSkillCDTimeByIndex(int index)
    {
        if (index < m_SkillList.Count)
        {
            return m_SkillList[index].GetContrlSkillCDTime();
        }
        return 0f;
    }

    public float GetSkillCDTime(int Id)
    {
        for (int i = 0; i < m_SkillList.Count; i++)
        {
            Skill skill = m_SkillList[i];
            if (skill == null)
            {
                continue;
            }
            if (skill.GetSkillId() == Id )
            {
                return skill.GetSkillCdTime();
            }
        }
        return 0f;
    }

    public void SetSkillCDTime(int Id, float CDTime)
    {
        for (int i = 0; i < m_SkillList.Count; i++)
        {
            Skill skill = m_SkillList[i];
            if (skill == null)
            {
                continue;
            }
            if (skill.GetSkillId() == Id)
            {
                skill.SetSkillCdTime(CDTime);
            }
        }
    }

    public float GetControlSkillCDTime(int Id)
    {
        for (int i = 0; i < m_SkillList.Count; i++)
        {
            Skill skill = m_SkillList[i];
            if (skill == null)
            {
                continue;
            }
            if (skill.GetSkillId() == Id)
            {
                return skill.GetContrlSkillCDTime();
            }
        }
        return 0f;
    }

    public UseSkillResult UseSkill(int Id, Actor skillTarget)
    {
        // A running skill blocks every new use, even of the same ID.
        if (m_CurActiveSkill != null)
        {
            return UseSkillResult.OTHER_SKILL_ACTIVE;
        }

        for (int i = 0; i < m_SkillList.Count; i++)
        {
            Skill skill = m_SkillList[i];
            if (skill == null)
            {
                continue;
            }
            if (skill.GetSkillId() == Id)
            {
                UseSkillResult ret = skill.CanUseSkill();
                if (ret == UseSkillResult.SKILL_CAN_USE)
                {
                    SkillBehaviorParaData data = DataTables.GetSkillBehaviorParaData(Id);
                    skill.StartUseSkill(skillTarget);
                    m_CurActiveSkill = skill;

                    return UseSkillResult.SKILL_USE_OK;
                }
                else
                {
                    return ret;
                }
            }
        }

        return UseSkillResult.SKILL_CAN_NOT_FIND;
    }

    public UseSkillResult ForceUseSkill(int Id, Actor skillTarget)
    {
        // Unlike UseSkill, the learned level is checked first, so an unlearned skill fails with
        // SKILL_NOT_LEARN before the list is searched.
        int skillLevel = ClientDataManager.CurrNewPlayerData.GetSkillLevel(m_actor, Id);
        if (skillLevel <= 0)
        {
            return UseSkillResult.SKILL_NOT_LEARN;
        }

        for (int i = 0; i < m_SkillList.Count; i++)
        {
            Skill skill = m_SkillList[i];
            if (skill == null)
            {
                continue;
            }
            if (skill.GetSkillId() == Id)
            {
                UseSkillResult ret = skill.ForceCanUseSkill(m_actor, skillTarget);
                // SKILL_HERO_CD is accepted alongside SKILL_CAN_USE. Any other result from
                // ForceCanUseSkill is returned unchanged.
                if (ret == UseSkillResult.SKILL_CAN_USE || ret == UseSkillResult.SKILL_HERO_CD)
                {
                    // A different active skill is stopped first. Recasting the ID that is already
                    // active restarts it without calling StopSkill.
                    if (m_CurActiveSkill != null && m_CurActiveSkill.GetSkillId() != Id)
                    {
                        m_CurActiveSkill.StopSkill();
                    }

                    skill.StartUseSkill(skillTarget);
                    m_CurActiveSkill = skill;
                    return UseSkillResult.SKILL_USE_OK;
                }
                else
                {
                    return ret;
                }
            }
        }

        return UseSkillResult.SKILL_CAN_NOT_FIND;
    }

    public void RefreshSkillCDTime(int Id)
    {
        for (int i = 0; i < m_SkillList.Count; i++)
        {
            Skill skill = m_SkillList[i];
            if (skill == null)
            {
                continue;
            }
            if (skill.GetSkillId() == Id)
            {
                skill.RefreshCoolDown();
            }
        }
    }

    public UseSkillResult CanUseSkill(int Id)
    {
        // Combines UseSkill's busy check with ForceUseSkill's learned check, then reports the
        // skill's own CanUseSkill result without starting anything.
        if (m_CurActiveSkill != null)
        {
            return UseSkillResult.OTHER_SKILL_ACTIVE;
        }

        int skillLevel = ClientDataManager.CurrNewPlayerData.GetSkillLevel(m_actor, Id);
        if (skillLevel <= 0)
        {
            return UseSkillResult.SKILL_NOT_LEARN;
        }

        for (int i = 0; i < m_SkillList.Count; i++)
        {
            Skill skill = m_SkillList[i];
            if (skill == null)
            {
                continue;
            }
            if (skill.GetSkillId() == Id)
            {
                UseSkillResult ret = skill.CanUseSkill();
                return ret;
            }
        }

        return UseSkillResult.SKILL_CAN_NOT_FIND;
    }

    public bool HasActiveSkill()
    {
        if (m_CurActiveSkill != null)
            return true;
        else
            return false;
    }
    public void StopCurrentSkill()
    {
        if (m_CurActiveSkill != null)
        {
            m_CurActiveSkill.StopSkill();
        }
    }


    public int GetCurrentSkillId()
    {
        if (m_CurActiveSkill != null)
        {
            return m_CurActiveSkill.GetSkillId();
        }
        else
        {
            // -1 means no skill is active.
            return -1;
        }
    }
	
	void ClearSkillList()
    {
        m_SkillList.Clear();
    }

    public void ResetSkillManager()
    {
        // Events are removed before the slot is nulled, because they are looked up by the active
        // skill object.
        m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillHit, m_CurActiveSkill);
        m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillActive, m_CurActiveSkill);
        m_CurActiveSkill = null;
    }

    public bool IsManualSkillNow()
    {
        // True only while the running skill has the manual skill's ID.
        if (m_CurActiveSkill != null && m_ManualSkillList.Count > 0 && m_ManualSkillList[0] != null &&
            m_CurActiveSkill.GetSkillId() == m_ManualSkillList[0].GetSkillId())
        {
            return true;
        }
        return false;
    }

    public void RecudeMainSkillCdByBuff(float time)
    {
        if (m_ManualSkillList.Count > 0 && m_ManualSkillList[0] != null)
        {
            m_ManualSkillList[0].RecudeMainSkillCdByBuff(time);
        }
    }

    /// <summary>
    /// Returns 0 when the manual list is empty or its slot holds null.
    /// </summary>
    public int GetManualSkillID()
    {
        if (m_ManualSkillList.Count > 0 && m_ManualSkillList[0] != null)
        {
            return m_ManualSkillList[0].GetSkillId();
        }
        return 0;
    }

    /// <summary>
    /// Guards against a missing manual skill before reducing its cooldown.
    /// </summary>
    public void ReduceManualSkillCD(float time)
    {
        if (m_ManualSkillList != null && m_ManualSkillList.Count > 0 && m_ManualSkillList[0] != null)
        {
            ReduceSkillCD(m_ManualSkillList[0], time);
        }
    }

    void ReduceSkillCD(Skill Skill,float time)
    {
        m_ManualSkillList[0].SkillReduceCd(time);
    }

    public void UnRegisterSkillEvent()
    {
        // Only the active skill's events are unregistered.
        if (m_CurActiveSkill != null)
        {
            m_CurActiveSkill.UnRegisterEvent();
        }
    }
}
