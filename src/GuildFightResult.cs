/// <summary>
/// Result passed to UIFightResult.WinUI after a guild member fight.
/// </summary>
public enum GuildFightResult
{
    Success = 0,
}
