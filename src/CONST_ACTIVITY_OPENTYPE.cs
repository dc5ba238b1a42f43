/// <summary>
/// How an activity opens: at a team level or at a time.
/// </summary>
public enum CONST_ACTIVITY_OPENTYPE
{
    Level = 0,
    Time = 1,
}
