/// <summary>
/// Result codes of the server's reply, in the order the handler tests them.
/// </summary>
public enum GET_EXPEDITION_RESULT
{
    E_GET_EXPEDITION_SUCCESS = 0,
    E_GET_EXPEDITION_FAILD = 1,
    E_GET_EXPEDITION_ROLE = 2,
    E_GET_EXPEDITION_DAILY = 3,
    E_GET_EXPEDITION_LEVEL = 4,
    E_GET_EXPEDITION_PRE_LEVEL = 5,
    E_GET_EXPEDITION_SAME_LEVEL = 6,
    E_GET_EXPEDITION_PRE_SAME_LEVEL = 7,
}
