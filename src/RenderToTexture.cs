/*
 * Redirects cameras into one screen-sized texture, then each frame passes it through clipMat to
 * the screen. Awake makes the textures and points the listed cameras at main. It tags cameras
 * under LoadScene instances so they join when they start, and writes the clip thresholds to the
 * material. Cameras that call cameraAdded before instance is set render straight to the screen.
 */
using UnityEngine;

public class RenderToTexture : MonoBehaviour
{
    public static RenderTexture main;
    static RenderTexture intermediate;
    public Camera finalCam;

    public static RenderToTexture instance;

    [HideInInspector]
    public Vector2 clippedAspect;

    /// <summary>
    /// clippedPercent
    /// </summary>
    float tw = 0;//设定宽度
    float th = 0;//设定高度

    public System.Collections.Generic.List<Camera> allNormalCams = new System.Collections.Generic.List<Camera>();

    [HideInInspector]
    public Material clipMat;

    void Awake()
    {
        // finalCam is not in the listed cameras. It keeps rendering to the screen, and its
        // OnRenderImage pass draws the clipped texture.
        finalCam.enabled = true;

        main = new RenderTexture(Screen.width, Screen.height, 24);
        intermediate = new RenderTexture(Screen.width, Screen.height, 0);

        for (int i = 0; i < allNormalCams.Count; i++)
        {
            if (allNormalCams[i] != null)
            {
                allNormalCams[i].targetTexture = main;
            }
        }

        if (LoadScene.InstancesList != null)
        {
            for(int i = 0; i < LoadScene.InstancesList.Count; ++i)
            {
                LoadScene loadSceneObj = LoadScene.InstancesList[i];
                if(loadSceneObj == null)
                {
                    continue;
                }
                Camera[] cams = loadSceneObj.GetComponentsInChildren<Camera>();

                for (int k = 0; k < cams.Length; k++)
                {
                    // The added component calls cameraAdded from its Start, after this Awake has
                    // set instance.
                    cams[k].gameObject.AddComponent<InstantiatedToTexCam>();
                }
            }
        }

        float screenRatio = (float)Screen.width / (float)Screen.height;
        float targetRatio = clippedAspect.x / clippedAspect.y;

        // Fraction cut from each side. A 16:9 target (1.778) on a 4:3 screen (1.333) gives th = (1
        // - 0.75) / 2 = 0.125 and tw = 0; a wider screen cuts width instead.
        th = (targetRatio > screenRatio) ? (1 - screenRatio / targetRatio) / 2f : 0;
        tw = (targetRatio < screenRatio) ? (1 - targetRatio / screenRatio) / 2f : 0;

        clipMat.SetFloat("_ThresholdH", th);
        clipMat.SetFloat("_ThresholdW", tw);

        instance = this;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The combined image from main goes through the clip material, then to the screen through
        // a null target; the camera's own source image is discarded, not drawn.
        Graphics.Blit(main, intermediate, clipMat);
        main.DiscardContents();

        Graphics.Blit(intermediate, null);


        source.DiscardContents();
        intermediate.DiscardContents();
    }

    public static void cameraAdded(Camera c)
    {
        if (null != instance && null != instance.gameObject)
        {
            Debug.LogWarning(instance.gameObject.name);
            c.targetTexture = main;
        }
        else
        {
            c.targetTexture = null;
        }
        
    }
}
