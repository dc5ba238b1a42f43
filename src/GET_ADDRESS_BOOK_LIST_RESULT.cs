/// <summary>
/// Result codes of the server's reply, in the order the handler tests them.
/// </summary>
public enum GET_ADDRESS_BOOK_LIST_RESULT
{
    E_GET_ADDRESS_BOOK_LIST_RESULT_SUCCESS = 0,
}
