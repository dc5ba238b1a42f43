/*
 * Draws a lens-circle mask whose radii come from radiusX and radiusY. Both are pushed to the
 * material before every blit, so changes show on the next frame.
 */
using UnityEngine;


[AddComponentMenu("Image Effects/Aubergine/LensCircle")]
[ExecuteInEditMode]
public class PP_LensCircle : PostProcessBase
{
    public float radiusY = 0.0f;
    public float radiusX = 1.0f;
    void OnEnable()
    {
        shader = Shader.Find("Hidden/Aubergine/LensCircle");
    }

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_RadiusX", radiusX);
        material.SetFloat("_RadiusY", radiusY);
        Graphics.Blit(source, destination, material);
    }
}
