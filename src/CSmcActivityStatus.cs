/// <summary>
/// Status of a single activity once its reward is taken.
/// </summary>
public enum CSmcActivityStatus
{
    Status_Finish = 0,
}
