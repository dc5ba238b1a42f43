/// <summary>
/// One row of the missile table: the effect, flight and hit settings of a missile.
/// </summary>
public class MissileData
{
    public int    m_ID;
    public int    m_AnimationEffectId;
    public int    DirectionMode;
    public float  m_Radius;
    public int    m_MoveType;
    public int    m_Penetrate;
    public float  m_param1;
    public float  m_param2;
    public float  m_param3;
    public string m_targetNode;
}
