/// <summary>
/// Error codes of the server's reply; 0, success, is tested as a number by the handler.
/// </summary>
public enum MjlmStrengthResult
{
    E_MJLM_STRENGTH_RESULT_MONEY_NOT_SUFFICIENT = 1,
    E_MJLM_STRENGTH_RESULT_GOLD_NOT_SUFFICIENT = 2,
    E_MJLM_STRENGTH_RESULT_LEVEL = 3,
    E_MJLM_STRENGTH_RESULT_TEAMLEVEL = 4,
}
