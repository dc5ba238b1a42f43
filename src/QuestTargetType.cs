/// <summary>
/// QuestData.m_TargetType.
/// </summary>
public enum QuestTargetType
{
    QTT_COLLECT_ITEM = 0,
    QTT_EQUIP_LEVEL = 1,
}
