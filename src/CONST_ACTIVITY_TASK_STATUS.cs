/// <summary>
/// Status of an activity task: reached, its reward waiting.
/// </summary>
public enum CONST_ACTIVITY_TASK_STATUS
{
    ReachBody = 0,
}
