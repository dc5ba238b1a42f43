/*
 * Handles how an actor reacts after being struck. A caller passes a hurt type and a parameter to
 * OnEventHurt, which records the type and starts the matching animation. A stun lasts until a
 * timer, counted down by HurtUpdate, runs out. Hit and BeAttack instead wait for the actor's
 * action-over event to report that the hurt animation finished. HurtOver, BeAttackOver and
 * HurtStop each unhook the action-over handler, raise an event carrying the type being left, clear
 * the type to None and return a living actor to idle.
 */
using UnityEngine;
using System;
/// <summary>
/// Hurt manager.处理游戏内战斗后的打击表现
/// </summary>
public class HurtManager : BaseManager
{
    //-------------------------------------------------------------------------------------------------------
    public string StunAction = "stun";
    public string HitAction = "Hurt";
    
    /// <summary>
    /// Seconds of stun left; it only counts down while the current type is Stun.
    /// </summary>
    private float m_stunTime = 0;
    //-------------------------------------------------------------------------------------------------------
    public enum HurtType
    {
        None = -1,
        Stun,                   //眩晕
        Hit,                    //受击
        BeAttack,               //被攻击
        /// <summary>
        /// MAX_NUM sizes IsAvoidDamage with one flag per real hurt type; None (-1) has no slot.
        /// </summary>
        MAX_NUM,                
    };
    //-------------------------------------------------------------------------------------------------------
    private HurtType m_curType = HurtType.None;
    public HurtType CurType
    {
        get {
            return m_curType;
        }
        set {
            m_curType = value;
        }
    }
    //是否免伤：true为免伤，false反之
    public bool[] IsAvoidDamage = new bool[(int)HurtType.MAX_NUM];
    //-------------------------------------------------------------------------------------------------------
    public void HurtUpdate()
    {
        // Meant to run every frame; Hit needs no per-frame work because it ends through the
        // action-over event.
        switch (m_curType)
        {
            case HurtType.Stun:
                ProcessStun();
                break;

            case HurtType.Hit:

                break;
        }
    }
    
    private void ProcessStun()
    {
        m_stunTime -= Time.deltaTime;

        if (m_stunTime <= 0) {
            HurtOver();
            // Reset after HurtOver to drop any overshoot: 0.1s left minus a 0.3s frame gives -0.2,
            // which becomes 0.
            m_stunTime = 0.0f;
        }
    }

    private void ChangeHurtState(HurtType type, object param)
    {
        // Reads the old type before it is overwritten, so leftover time is kept only when already
        // stunned. With 1.5s left, a new 1s stun keeps 1.5s and a 3s stun raises it to 3s.
        if (m_curType != HurtType.Stun) m_stunTime = 0.0f;
        m_curType = type;

        switch (type)
        {
            case HurtType.Stun:
                EnterStunState(param);
                break;

            case HurtType.Hit:
                EnterHitState();
                break;
            case HurtType.BeAttack:
                EnterBeAttackState();
                break;
        }
    }
    //-------------------------------------------------------------------------------------------------------
    private void EnterStunState(object param)
    {
        // This is an unboxing cast, so param must be a boxed float; a boxed int or null throws.
        float time = (float)param;

        if (time > m_stunTime)
        {
            m_stunTime = time;
        }

        m_actor.m_actionManager.CrossFadeLoop(StunAction, 0.5f);
        // HurtOver, BeAttackOver or HurtStop removes this subscription again.
        m_actor.m_eventManager.ActionOverEvent += new Action<object>(DoActionOver);
    }

    private void EnterHitState()
    {
        m_actor.m_actionManager.CrossFade(HitAction);
        m_actor.m_eventManager.ActionOverEvent += new Action<object>(DoActionOver);
    }

    private void EnterBeAttackState()
    {
        m_actor.m_actionManager.CrossFade(HitAction);
        m_actor.m_eventManager.ActionOverEvent += new Action<object>(DoActionOver);
    }

    private void DoActionOver(object name)
    {
        string action_name = (string)name;

        switch (m_curType)
        {
            case HurtType.Stun:

                // The looping stun animation is ignored here; only the timer in ProcessStun ends a
                // stun.
                break;

            case HurtType.Hit:
                if (action_name == HitAction)
                {
                    HurtOver();
                }
                break;
            case HurtType.BeAttack:
                if (action_name == HitAction)
                {
                    BeAttackOver();
                }
                break;
        }
    }
    //-------------------------------------------------------------------------------------------------------
    public void HurtOver()
    {
        // Removing a new delegate works because delegates with the same target and method compare
        // equal.
        m_actor.m_eventManager.ActionOverEvent -= new Action<object>(DoActionOver);
        // The event reports the type being left, so it must be raised before m_curType is cleared.
        m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.HurtOver, (object)m_curType);
        m_curType = HurtType.None;

        if (!m_actor.IsDead())
        {
            m_actor.StayIdle();
        }
    }

    public void BeAttackOver()
    {
        m_actor.m_eventManager.ActionOverEvent -= new Action<object>(DoActionOver);
        m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.BeAttackOver, (object)m_curType);
        m_curType = HurtType.None;

        if (!m_actor.IsDead())
        {
            m_actor.StayIdle();
        }
    }

    public void HurtStop()
    {
        m_stunTime = 0;
        m_actor.m_eventManager.ActionOverEvent -= new Action<object>(DoActionOver);
        m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.HurtStop, (object)m_curType);
        m_curType = HurtType.None;

        if (!m_actor.IsDead())
        {
            m_actor.StayIdle();
        }
    }

    public bool OnEventHurt(HurtType type, object param)
    {
        ChangeHurtState(type, param);
        return true;
    }

    public bool CurrTypeIsAvoidDamage()
    {
        if (CurType != HurtType.None)
        {
            // Indexed by the enum value: Stun reads slot 0, Hit slot 1, BeAttack slot 2.
            return IsAvoidDamage[(int)CurType];
        }
        else
        {
            return false;
        }
    }

    public override void Reset()
    {

    }

    public override void Suspend()
    {
        
    }

    public override void Resume()
    {
        
    }

    public bool getBeAttackState()
    {
        // The sense is inverted: true means the actor is not in the BeAttack state.
        if (m_curType == HurtType.BeAttack)
            return false;
        else
            return true; 
    }
}
