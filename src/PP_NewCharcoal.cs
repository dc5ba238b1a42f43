/*
 * Each frame the line colour and four tuning floats are copied onto the inherited material, and
 * the source image is rendered through it into the destination.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Aubergine/NewCharcoal")]
public class PP_NewCharcoal : PostProcessBase
{
	public Color lineColor = Color.black;
	public float LineSet = -0.5f;
	public float ColorSet = 0f;
	public float FadeSet = 0f;
	public float SizeSet = 0.5f;
	
	void OnEnable()
	{
		shader = Shader.Find("Hidden/Aubergine/NewCharcoal");
		// These four floats are reset to these values on every enable, so inspector edits made to
		// them before enabling do not survive.
		LineSet = -0.5f;
		ColorSet = 0f;
		FadeSet = 0f;
		SizeSet = 0.5f;
	}
	
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		material.SetVector("_LineColor", lineColor);
		material.SetFloat("_LineSet", LineSet);
		material.SetFloat("_ColorSet", ColorSet);
		material.SetFloat("_FadeSet", FadeSet);
		material.SetFloat("_SizeSet", SizeSet);
	
		Graphics.Blit (source, destination, material);
	}
}
