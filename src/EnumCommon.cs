/// <summary>
/// Shared item constants.
/// </summary>
public class EnumCommon
{
    /// <summary>
    /// ItemData.m_ClassID: 701, the items used on a hero (RoleLevelUp).
    /// </summary>
    public enum ItemClassID
    {
        Role = 701,
    }
}
