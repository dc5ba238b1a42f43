/// <summary>
/// Open status of an activity.
/// </summary>
public enum CONST_ACTIVITY_STATUS
{
    Start = 0,
}
