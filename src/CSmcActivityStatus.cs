/// <summary>
/// Status of a single activity once a task of it is finished: its reward waits (status 2, as
/// XCMjlmAllActivity.SortActivities marks such an activity and ActivitiesTem shows it).
/// </summary>
public enum CSmcActivityStatus
{
    Status_Finish = 2,
}
