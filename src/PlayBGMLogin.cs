/*
 * Sets up the sound manager in Awake, then starts the looping login background music in Start.
 */
using UnityEngine;
using Assets.Script.Common;

public class PlayBGMLogin : MonoBehaviour
{
    // Use this for initialization

    void Awake()
    {
        // Runs in Awake, so the manager exists before any Start in the scene calls
        // GetSoundManager.
        GlobalFunction.InitSoundManager();
    }
    void Start()
    {
        GlobalFunction.GetSoundManager().PlayBGM("MJLM_Login", 0.5f, 0.5f, true);
    }
}
