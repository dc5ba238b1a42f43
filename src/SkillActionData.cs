/// <summary>
/// One row of the skill action table: the animation, movement, sound and start effect of an action.
/// </summary>
public class SkillActionData
{
    public int    m_ID;
    public string m_Name;
    public int    m_PlayCount;
    public float  m_PlayRate;
    public int    m_MoveType;
    public int    m_MotionCurveType;
    public float  m_MoveSpeed;
    public int    m_IsNeedSlowInHit;
    public int    m_TargetLock;
    public string m_ActiveTime;
    public string m_SoundName;
    public string m_SoundTime;
    public string m_StartEffect;
    public string m_StartEffectDelayTime;
}
