using UnityEngine;

/// <summary>
/// Tints the screen with fogColor, mixed in by fogThickness (0 clear, 1 full).
/// </summary>
public class PP_FoggyScreen : PostProcessBase
{
	public Color fogColor = Color.white;
	public float fogThickness = 0.0f;

	void OnEnable()
	{
		shader = Shader.Find("Hidden/Aubergine/FoggyScreen");
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetColor("_FogColor", fogColor);
		material.SetFloat("_FogThickness", fogThickness);
		Graphics.Blit(source, destination, material);
	}
}
