/*
 * Blurs the camera image on a quarter-size buffer. It runs one material pass and then two four-tap
 * passes, and copies the result back to full size. The offsets are pushed to the material on
 * Awake, on enable and again before every render, so inspector edits take effect on the next
 * frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PP_Blur : PostProcessBase
{
    public float OffsetX = 1.0F / 1000.0F;
    public float OffsetY = 1.0F / 1000.0F;
    private void Awake()
    {
        material.SetFloat("_OffsetX", OffsetX);
        material.SetFloat("_OffsetY", OffsetY);
    }

    void OnEnable() 
    {
        shader = Shader.Find("Hidden/Aubergine/Blur");

        material.SetFloat("_OffsetX", OffsetX);
        material.SetFloat("_OffsetY", OffsetY);
    }
 
    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_OffsetX", OffsetX);
        material.SetFloat("_OffsetY", OffsetY);
        // Quarter size in each axis, e.g. 1920x1080 becomes 480x270; the final Blit stretches it
        // back to the destination.
        RenderTexture rt = RenderTexture.GetTemporary(source.width / 4, source.height / 4, 0);
        Graphics.Blit(source, rt, material);
        for (int i = 0; i < 2; i++)
        {
            RenderTexture rt2 = RenderTexture.GetTemporary(source.width / 4, source.height / 4, 0);
            // i=0 gives off=-0.5, so the taps sit at ±0.5 around each texel; i=1 gives off=0, so
            // all four taps sample the same point.
            float off = -0.5f + (float)i * 0.5f;
            Graphics.BlitMultiTap(rt, rt2, material, 
                new Vector2(-off, -off), 
                new Vector2( -off,  off),
                new Vector2( off,  off),
                new Vector2( off, -off)
                );
            RenderTexture.ReleaseTemporary(rt);
            rt = rt2;
        }
 
        Graphics.Blit(rt, destination);
        RenderTexture.ReleaseTemporary(rt);
    }
}
