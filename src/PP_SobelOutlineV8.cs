/*
 * Each frame the threshold is copied onto the inherited material and the source is rendered
 * through it. On the first frame a screen-sized copy of the source is also kept.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Aubergine/SobelOutlineV8")]
public class PP_SobelOutlineV8 : PostProcessBase
{
	public float threshold = 0.7f;
	[HideInInspector]
	public RenderTexture LastTexture;
	
	void Awake()
	{
		material.SetFloat("_Threshold", threshold);
	}
	
	void OnEnable()
	{
		shader = Shader.Find("Hidden/Aubergine/SobelOutlineV8");
	}
	
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_Threshold", threshold);
	
		// The copy is made once, while LastTexture is still null. Later frames take the else
		// branch and never refresh it.
		if(LastTexture == null)
		{
			LastTexture=new RenderTexture(Screen.width,Screen.height,0);
			Graphics.Blit (source, LastTexture);
			Graphics.Blit (source, destination, material);
		}
		else
		{
			Graphics.Blit (source, destination, material);
		}		
	}
}
