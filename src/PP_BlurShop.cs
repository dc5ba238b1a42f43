/*
 * Blurs the camera image like PP_Blur, but both the downsample divisor and the tap spread come
 * from fields. setOffset lets other code change both blur offsets at once. The offsets are pushed
 * on Awake, on enable and before every render.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PP_BlurShop : PostProcessBase
{
    public float OffsetX = 1.0F / 1000.0F;
    public float OffsetY = 1.0F / 1000.0F;
	public float blurLevel = 2.0f;
	public float innerBlurLevel = 0.5f;
    public void setOffset(float val)
    {
        OffsetX = val;
        OffsetY = val;
    }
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
        // blurLevel divides the screen size, e.g. 1920/2.0 gives a 960-pixel-wide buffer; the
        // result is truncated to int.
        RenderTexture rt = RenderTexture.GetTemporary((int)(source.width / blurLevel), (int)(source.height / blurLevel), 0);
        Graphics.Blit(source, rt, material);
        for (int i = 0; i < 2; i++)
        {
            RenderTexture rt2 = RenderTexture.GetTemporary((int)(source.width / blurLevel), (int)(source.height / blurLevel), 0);
            // With innerBlurLevel 0.5 this gives off=-0.5 on the first pass and 0 on the second; a
            // larger innerBlurLevel spreads the first pass's taps further.
            float off = -innerBlurLevel + (float)i * innerBlurLevel;
            Graphics.BlitMultiTap(rt, rt2, material,
                new Vector2(-off, -off),
                new Vector2(-off, off),
                new Vector2(off, off),
                new Vector2(off, -off)
                );
            // Only the newest buffer is kept after each pass; the last one is released after the
            // final copy to destination.
            RenderTexture.ReleaseTemporary(rt);
            rt = rt2;
        }

        Graphics.Blit(rt, destination);
        RenderTexture.ReleaseTemporary(rt);
    }
}
