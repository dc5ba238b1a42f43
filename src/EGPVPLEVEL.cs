/// <summary>
/// Guild battle window: 1 inspire, 2 sign-up, 3 competition (GuildPVPRank.RecvWinState).
/// </summary>
public enum EGPVPLEVEL
{
    LEVEL1 = 1,
    LEVEL2 = 2,
    LEVEL3 = 3,
}
