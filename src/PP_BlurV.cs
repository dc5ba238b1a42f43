/*
 * Runs each rendered frame through the BlurV shader, which OnEnable looks up; the blur strength,
 * blurMultiplier, is copied to the material's _BlurMulti before every blit.
 */
using UnityEngine;

public class PP_BlurV : PostProcessBase
{
	public float blurMultiplier = 1.0f;

    private void Awake()
    {
		material.SetFloat ("_BlurMulti", blurMultiplier);
    }

	void Update() 
	{
		material.SetFloat("_BlurMulti", blurMultiplier);
	}
	
	void OnEnable() 
	{
        shader = Shader.Find("Hidden/Aubergine/BlurV");
	}
	
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_BlurMulti", blurMultiplier);
		Graphics.Blit(source, destination, material);
	}
}
