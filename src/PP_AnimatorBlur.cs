/*
 * Blends each frame through a shader with a half-resolution history of earlier output, carried
 * from frame to frame. The history starts as a copy of the first frame, is replaced each frame by
 * the shader result, and is destroyed on disable.
 */
using UnityEngine; 

[ExecuteInEditMode]
public class PP_AnimatorBlur : PostProcessBase
{
    public float Scale = 1f;
    public float Remain = 15f;

    /// <summary>
    /// Half-resolution history texture, which is the shader's _MainTex_1 input.
    /// </summary>
    RenderTexture LastCamera;

    void Awake()
    {
        material.SetFloat("_Scale", Scale);
        material.SetFloat("_Remain", Remain);
    }

    void OnEnable()
    {
        shader = Shader.Find("Hidden/Aubergine/AnimatorBlur");
        material.SetFloat("_Scale", Scale);
        material.SetFloat("_Remain", Remain);
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (LastCamera == null)
        {
            // Half screen size, so 1920x1080 gives 960x540. It is filled with the current frame so
            // the first blend has real history.
            LastCamera = new RenderTexture(Screen.width/2,Screen.height/2,0);
            LastCamera.hideFlags = HideFlags.DontSave;
            Graphics.Blit(source, LastCamera);
        }

        material.SetFloat("_Scale", Scale);
        material.SetFloat("_Remain", Remain);
        material.SetTexture("_MainTex_1", LastCamera);

        // The new history is rendered before the on-screen blit; both use the same history texture as
        // input.
        RenderTexture nextHistory = RenderTexture.GetTemporary(LastCamera.width, LastCamera.height, 0);
        Graphics.Blit(source, nextHistory, material);
        Graphics.Blit(source, destination, material);
        // The history is replaced only after both blits above have read the old one.
        Graphics.Blit(nextHistory, LastCamera);
        RenderTexture.ReleaseTemporary(nextHistory);
    }

    /// <summary>
    /// Destroyed so that the next enable builds a fresh history at the current screen size.
    /// </summary>
    void OnDisable()
    {
        if (LastCamera)
        {
            DestroyImmediate(LastCamera);
            LastCamera = null;
        }
    }
}
