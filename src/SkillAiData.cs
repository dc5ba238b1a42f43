/// <summary>
/// A row of the skill AI table. No reader fills it; DataTables only declares its dictionary.
/// </summary>
public class SkillAiData
{
}
