/// <summary>
/// Source of a guild donation record.
/// </summary>
public enum DonateType
{
    DT_SYSTEM = 0,
    DT_PLAYER = 1,
}
