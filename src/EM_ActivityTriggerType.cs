/// <summary>
/// Trigger types of an activity.
/// </summary>
public enum EM_ActivityTriggerType
{
    EACT_DISCOUNT_SHOP = 0,
}
