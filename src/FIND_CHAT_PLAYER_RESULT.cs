/// <summary>
/// Result codes of the server's reply, in the order the handler tests them.
/// </summary>
public enum FIND_CHAT_PLAYER_RESULT
{
    E_FIND_CHAT_PLAYER_RESULT_SUCCESS = 0,
    E_FIND_CHAT_PLAYER_RESULT_NULL = 1,
    E_FIND_CHAT_PLAYER_RESULT_FRIEND = 2,
}
