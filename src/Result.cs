/// <summary>
/// Result byte of the character replies (XCRetChar).
/// </summary>
public enum Result
{
    Result_OK = 0,
}
