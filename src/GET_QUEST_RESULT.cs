/// <summary>
/// Result codes of the server's reply, in the order the handler tests them.
/// </summary>
public enum GET_QUEST_RESULT
{
    E_MJLM_GETQUEST_RESULT_SUCCESS = 0,
}
