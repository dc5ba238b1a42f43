/// <summary>
/// Status of an activity task: reached, its reward waiting (ActivitiesAwardsCell's
/// E_MJLM_ACTIVITY_TASK_STATUS_OVER, the status 1 that the main city's event icon looks for).
/// </summary>
public enum CONST_ACTIVITY_TASK_STATUS
{
    ReachBody = 1,
}
