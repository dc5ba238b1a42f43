/// <summary>
/// Result codes of the server's reply, in the order the handler tests them.
/// </summary>
public enum E_GEM_DISMANTLE_RESULT
{
    E_GEM_DISMANTLE_RESULT_SUCCESS = 0,
    E_GEM_DISMANTLE_RESULT_POSERROR = 1,
    E_GEM_DISMANTLE_RESULT_NOCONTAINTER = 2,
    E_GEM_DISMANTLE_RESULT_NOSILVER = 3,
}
