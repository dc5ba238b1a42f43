/*
 * Holds tunable game settings in a ScriptableObject asset. These cover flash colors and durations
 * for hits and status effects, slow-down timings for slash and smash hits, command cooldowns, hero
 * input clearing, and SLG force, timer and raid values. The static Active field starts null and
 * this class never assigns it, so readers get null until other code sets it.
 */
using UnityEngine;

using System.Collections.Generic;  

public class GlobalConst : ScriptableObject
{
    /// <summary>
    /// These initializers are only defaults; values saved in the asset replace them when it loads.
    /// </summary>
    public Color HitFlashColor = Color.white;
    public float HitFlashTime = 0.12f;
    
    public Color FireFlashColor = Color.red;
    public Color PoisionFlashColor = Color.green;
    public Color BleedFlashColor = Color.grey;
    public Color FreezeFlashColor = Color.blue;
    public Color CriticalFlashColor = Color.red;

    //the damp type
    public enum DampType
    {
        SlashDamp = 0,
        SmashDamp,
    }

    /// <summary>
    /// Being static, Active is not serialized with the asset.
    /// </summary>
    public static GlobalConst Active = null;

    /// <summary>
    /// HideInInspector hides this flag in the Inspector, but it stays public and writable from
    /// code.
    /// </summary>
    [HideInInspector]
    public bool IsSlashUiShowFlag = true;
    /// <summary>
    /// Slash and smash each use the same four-value layout, so changes to one group usually need a
    /// matching look at the other.
    /// </summary>
    public float SlashSlowDownTime = 0.03f;
    public float SlashSlowScale = 0.02f;
    public float SlashSlowLastTime = 0.05f;
    public float SlashSlowUpTime = 0.03f;
    
    [HideInInspector]
    public bool IsSmashUiShowFlag = true;
    public float SmashSlowDownTime = 0.03f;
    public float SmashSlowScale = 0.02f;
    public float SmashSlowLastTime = 0.02f;
    public float SmashSlowUpTime = 0.03f;    
    
    //command
    public float publicCoolDownTime = 1.0f;
    public float publicCommandSkillCD = 5.0f;
    
    public float HeroInputClearTime = 0.5f;
    
    //SLG
    public int SLG_StartActionForce = 20;
    public int SLG_MaxActionForce = 40;
    public float SLG_ActionForceRevertTime = 1.0f;
    public float SLG_HurtRevertTime = 1.0f;
    public float SLG_ResouceRevertTime = 5.0f;
    public float SLG_MoveSpeed = 1.0f;
    public int SLG_MoveCost = 1;
    public float SLG_AttackTime = 10.0f;
    public float SLG_MoveTime = 2.0f;
    public float SLG_RaidTimeInMinute = 15.0f;
    public float SLG_WarningRaidTimeInMinute = 2.0f;
    
    /// <summary>
    /// Starts as an empty list; any entries come from the serialized asset.
    /// </summary>
    public List<float> WarningTimeList = new List<float>();
    public float NewUnitMoveLag = 1;
    public float AnimLoopEffectOutTime = 0.2f;
    public float CommandSkillMaxDelay = 2.0f;
    public float SlgReoganizeTime = 30;
    public float SlgRetreatReoganizeTime = 10;//撤退的部队缩减的重组时间
    public float SlgResIconAnimTime = 2;
    /// <summary>
    /// Serialized like the other fields, so the asset value wins over 1111.
    /// </summary>
    public int TownId = 1111;
    public float BattleEndTimeOut = 30f;//战斗部队结束战斗的currentStar->0的时间
    public float RecruitAddNumIntervalMax = 0.5f;
    public float RecruitAddNumIntervalMin = 0.1f;
}
