/*
 * Exposes three PP_Black references through a static instance; each Awake overwrites it, so the
 * last one awakened wins.
 */
using UnityEngine;

public class TutorialBattleCameras : MonoBehaviour
{
    public static TutorialBattleCameras instance;

    public PP_Black battleCameraBlack;
    public PP_Black animationCamera1Black;
    public PP_Black animationCamera5Black;

	// Use this for initialization
	void Awake ()
    {
        instance = this;
	}
}
