/*
 * Drives a timed god-ray pulse on the camera image. Each frame it tracks the light's viewport
 * position and moves a strength value through two linear phases, and each rendered frame passes
 * both to the shader. Phase 1 climbs from StrongthBegin toward StrongthMax over MaxTime seconds,
 * phase 2 falls toward StrongthEnd over EndTime seconds, then the component disables itself.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Aubergine/GodraysLogin")]
[ExecuteInEditMode]
public class PP_GodraysLogin : PostProcessBase
{
	float Strongth;
	public float StrongthEnd;

	public float StrongthBegin = 2f;
	public float StrongthMax = 5f;

	public float MaxTime = 1;
	public float EndTime = 2;

	int Part;
	float time;

	public Transform lightSource;
	private Vector3 lightSPos;
	public bool shouldDisableAspectRatioFixer=false;

	void OnEnable()
	{
		shader = Shader.Find("Hidden/Aubergine/GodraysLogin");
		Strongth = StrongthBegin;
		time = MaxTime;
		Part = 1;
		// Needs lightSource assigned and a Camera on this object, otherwise OnEnable throws.
		lightSPos = this.GetComponent<Camera>().WorldToViewportPoint(lightSource.position);
	}
	void Update()
	{
		lightSPos = this.GetComponent<Camera>().WorldToViewportPoint(lightSource.position);
		if (time > 0)
		{
			time -= Time.deltaTime;
			if (time < 0)
			{
				if (Part == 1)//First Part Wait
				{
					Part = 2;
					time = EndTime;
				}
				else//Second Part Wait
				{
					if(shouldDisableAspectRatioFixer){
						this.gameObject.GetComponent<RenderTo169Center>().enabled=false;
					}
                    enabled = false;
				}
			}
			else
				if (Part == 1)//First Part
				{
					// With the defaults 2 to 5 over 1 second the rate is 3 per second, about 0.05
					// per frame at 60 fps.
					Strongth += (StrongthMax - StrongthBegin) / MaxTime * Time.deltaTime;
				}
				else if (Part == 2)
				{
					Strongth -= (StrongthMax - StrongthEnd) / EndTime * Time.deltaTime;
				}
		}
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("Strongth", Strongth);
		material.SetVector("_ObjPos", lightSPos);
		Graphics.Blit(source,destination,material);
	}
}
