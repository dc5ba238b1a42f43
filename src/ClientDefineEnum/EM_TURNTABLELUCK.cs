namespace ClientDefineEnum
{
    /// <summary>
    /// Result codes of the prize-wheel spin reply, in the order the handler tests them.
    /// </summary>
    public enum EM_TURNTABLELUCK
    {
        EM_TURNTABLELUCK_SUCCESS = 0,
        EM_TURNTABLELUCK_CONSTANTS = 1,
        EM_TURNTABLELUCK_TIMEOVER = 2,
        EM_TURNTABLELUCK_NEXTDAY = 3,
    }
}
