/// <summary>
/// QuestData.m_Type: 0 main, 1 branch.
/// </summary>
public enum MissionType
{
    Main = 0,
    Branch = 1,
}
