/// <summary>
/// Error codes of the server's reply; 0, success, is tested as a number by the handler.
/// </summary>
public enum MjlmWearResult
{
    E_MJLM_WEAR_RESULT_FAILED = 1,
    E_MJLM_WEAR_RESULT_LEVEL_LESS = 2,
}
