/*
 * Plays a short white flash over the camera image. Strength rises from StrongthBegin to
 * StrongthMax over MaxTime, falls toward StrongthEnd over EndTime, and is handed to the shader on
 * each render.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PP_LoginWhite : PostProcessBase
{
	float Strongth;
	public float StrongthEnd;
	public float StrongthBegin = 3;
	public float StrongthMax = 5;

	public float MaxTime = 0.1f;
	public float EndTime = 0.2f;

	int Part;//1First 2Second
	float time;//done 0
	private RenderTo169Center center;
	void OnEnable()
	{
		shader = Shader.Find("Hidden/Aubergine/LoginWhite");
		Strongth=StrongthBegin;
		time=MaxTime;
		Part=1;
		// The cached field keeps re-enabling from adding a second RenderTo169Center; it is turned
		// off when the flash ends.
		if(center == null){
			center = gameObject.AddComponent<RenderTo169Center>();
		}


	}
	void Update()
	{
		if(time>0)//没有结束
		{
			time -= Time.deltaTime;
			if(time<0)
			{//结束
				if(Part == 1){//结束第一段
					Part = 2;
					time = EndTime;
				}
				else if(Part == 2){//结束第二段
					enabled = false;
					center.enabled = false;
				}
			}
			else
				if(Part==1)//第一段
				{
					// The defaults give (5 − 3) / 0.1 = 20 per second.
					Strongth+=(StrongthMax-StrongthBegin)/MaxTime*Time.deltaTime;
				}
				else if(Part==2)//第二段
				{
					Strongth-=(StrongthMax - StrongthEnd)/EndTime*Time.deltaTime;
				}
		}	
	}
	
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("Strongth", Strongth);
		Graphics.Blit(source,destination,material);
	}
}
