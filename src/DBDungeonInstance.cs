/// <summary>
/// Constants for dungeon instances.
/// </summary>
public class DBDungeonInstance
{
    /// <summary>
    /// Values of MainPlotData.m_BattleType. A conditional stage is the hidden boss that opens once
    /// its chapter and discovery are complete.
    /// </summary>
    public static class BATTLE_TYPE
    {
        public const int BTY_CONDITIONAL = 4;
    }
}
