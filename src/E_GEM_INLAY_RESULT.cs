/// <summary>
/// Result codes of the server's reply, in the order the handler tests them.
/// </summary>
public enum E_GEM_INLAY_RESULT
{
    E_GEM_INLAY_RESULT_SUCCESS = 0,
    E_GEM_INLAY_RESULT_POSERROR = 1,
    E_GEM_INLAY_RESULT_ALREADYHAVE = 2,
    E_GEM_INLAY_RESULT_KNAPISFULL = 3,
    E_GEM_INLAY_RESULT_EQUIPERROR = 4,
    E_GEM_INLAY_RESULT_GEMPOSERROR = 5,
    E_GEM_INLAY_RESULT_NOSILVER = 6,
    E_GEM_INLAY_RESULT_VIPLEVEL = 7,
}
