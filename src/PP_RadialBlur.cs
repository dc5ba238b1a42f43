using UnityEngine;

/// <summary>
/// Blurs the screen outward from its centre by blurStrength; the battle-enter camera turns it on.
/// </summary>
public class PP_RadialBlur : PostProcessBase
{
	public float blurStrength = 1.0f;

	void OnEnable()
	{
		shader = Shader.Find("Hidden/Aubergine/RadialBlur");
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_BlurStrength", blurStrength);
		Graphics.Blit(source, destination, material);
	}
}
