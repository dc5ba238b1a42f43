/*
 * Draws a distortion mesh over the camera image. OnRenderImage copies the frame through unchanged
 * and leaves the source texture active. OnPostRender then uses the active texture as the
 * material's main texture and draws the Mash mesh with the wave settings and normal texture.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Aubergine/ScreenNew")]
[ExecuteInEditMode]
public class PP_ScreenWaveNew : PostProcessBase
{
    public float _Strength = 1.0f;
    public float _Speed = 0.5f;
    public float _EdgeFade = 1.0f;
    public GameObject Mash;
    public Texture2D NormalTex;
    private bool SetFinish;

    private void Awake()
    {
        material.SetFloat("_Strength", _Strength);
        material.SetFloat("_Speed", _Speed);
        material.SetFloat("_EdgeFade", _EdgeFade);
        material.SetTexture("_NormalTex", NormalTex);
    }

    void OnEnable()
    {
        shader = Shader.Find("Own Mobile/Texture/ScreenNew");
    }

    void OnPostRender()
    {
        // This assignment happens even when the active texture is null; only the draw is guarded.
        material.mainTexture = RenderTexture.active;

        // SetFinish only becomes true after OnRenderImage has run, so no mesh is drawn before
        // that. Mash must have a MeshFilter.
        if (RenderTexture.active != null && SetFinish)
        {

            material.SetFloat("_Strength", _Strength);
            material.SetFloat("_Speed", _Speed);
            material.SetFloat("_EdgeFade", _EdgeFade);
            material.SetTexture("_NormalTex", NormalTex);
            // SetPass binds pass 0 so that DrawMeshNow renders the mesh with this material
            // immediately.
            material.SetPass(0);
            Graphics.DrawMeshNow(Mash.GetComponent<MeshFilter>().sharedMesh, Mash.transform.localToWorldMatrix);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        RenderTexture.active = source;
        
        SetFinish = true;
        Graphics.Blit(source, destination);
    }
}
