/// <summary>
/// QuestData.m_Type: 0 main, 1 daily.
/// </summary>
public enum QuestKind
{
    QK_Main = 0,
    QK_Daily = 1,
}
