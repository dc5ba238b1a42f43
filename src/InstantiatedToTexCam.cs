/*
 * On start and after each level load, hands the attached camera to RenderToTexture.cameraAdded.
 */
using UnityEngine;

public class InstantiatedToTexCam : MonoBehaviour
{
    void Start()
    {
        RenderToTexture.cameraAdded(GetComponent<Camera>());
    }
    void OnLevelWasLoaded(int level)
    {
        RenderToTexture.cameraAdded(GetComponent<Camera>());
    }

}
