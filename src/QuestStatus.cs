/// <summary>
/// Quest status from the server (Mission.E_MJLM_QUEST_STATUS): 4, reward taken.
/// </summary>
public enum QuestStatus
{
    QS_Rewarded = 4,
}
