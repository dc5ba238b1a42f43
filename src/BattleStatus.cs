/// <summary>
/// The battle status the AI compares BattleScene.m_currStatus with.
/// </summary>
public static class BattleStatus
{
    public const BattleScene.Status GAME_RUNNING = BattleScene.Status.Fighting;
}
