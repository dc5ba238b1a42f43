/// <summary>
/// ItemData.m_Type of the activity props, which show no count.
/// </summary>
public static class ItemType
{
    public const int IssueActivityProp = 6;
}
