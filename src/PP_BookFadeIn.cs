/*
 * Blends the camera image with an optional fade texture, using _Alpha as the blend amount. In
 * OnEnable it switches the camera on the same object to render a depth texture, which the shader
 * can then read.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Aubergine/BookFadeIn")]
[ExecuteInEditMode]
public class PP_BookFadeIn : PostProcessBase
{

    public float alpha = 0.0f;
    public Texture2D FadeTexture;

    void OnEnable()
    {
        gameObject.GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        shader = Shader.Find("Hidden/Aubergine/BookFadeIn");
    }

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // With no FadeTexture assigned, the material keeps whichever _FadeTex it already had.
        if (FadeTexture != null)
        {
            material.SetTexture("_FadeTex", FadeTexture);
        }
        material.SetFloat("_Alpha", alpha);
        Graphics.Blit(source, destination, material);
    }
}
