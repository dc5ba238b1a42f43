/*
 * Feeds a light-shaft shader with the light's screen position, density and weight, recomputing the
 * position on every rendered frame. When the light is off screen or behind the camera, the shafts
 * are centred on the screen at density 0.1 instead.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Aubergine/LightShaftsLogin")]
[ExecuteInEditMode]
public class PP_LightShaftsLogin : PostProcessBase
{

	// LightShaft参数
	public float density = 1.0f;
	public float weight = 1.0f;
	public Transform lightSource;
	private Vector3 lightSPos;

	void Awake()
	{
		// These are starting values only; OnRenderImage overwrites all three on every frame.
		material.SetFloat ("_Density", density);
		material.SetFloat("_Weight", weight);
		lightSPos = this.GetComponent<Camera>().WorldToViewportPoint(lightSource.position);
		material.SetVector("_LightSPos", lightSPos);
	}

	void OnEnable()
	{
		shader = Shader.Find("Hidden/Aubergine/LightShaftsLogin");
	}
	void Update()
	{
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		lightSPos = this.GetComponent<Camera>().WorldToViewportPoint(lightSource.position);
		// Viewport x or y outside 0..1 means off screen, and a negative z means behind the camera.
		if (lightSPos.x<0 || lightSPos.x>1 || lightSPos.y<0 || lightSPos.y>1 || lightSPos.z<0 )
		{
			material.SetVector("_LightSPos", new Vector3(0.5f,0.5f,0.0f));
			material.SetFloat("_Density", density - density + 0.1f);
			material.SetFloat("_Weight", weight);

		}
		else
		{
			material.SetVector("_LightSPos", lightSPos);
			material.SetFloat ("_Density", density);
			material.SetFloat("_Weight", weight);
		}


		Debug.Log (this.GetComponent<Camera>().WorldToViewportPoint(lightSource.position));


		Graphics.Blit(source,destination,material);
	}
}
