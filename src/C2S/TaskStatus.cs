namespace C2S
{
    /// <summary>
    /// Quest status from the server, numbered as Mission.E_MJLM_QUEST_STATUS: 0 none, 2 taken,
    /// 3 done, awaiting its reward; FAILED is none of the values that server sends.
    /// </summary>
    public enum TaskStatus
    {
        ABSENT = 0,
        NOT_COMPLETED = 2,
        COMPLETED = 3,
        FAILED = 5,
    }
}
