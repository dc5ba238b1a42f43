/*
 * On enable, swaps the UITexture's material for a fresh copy of the Resources material
 * "Shader/UITexReflection". A render hook then copies the original texture into _MainTex on the
 * first render and pushes reflectionSpeed and reflectionWidth on every render. OnDisable clears
 * the material, hook and handlers, so the next enable starts without stacked handlers.
 */
using UnityEngine;

public class UITextureReflectionEffect : MonoBehaviour
{
	UITexture tex;
	delegate void MaterialEvent(Material mat);
	event MaterialEvent PerformOnce;
	event MaterialEvent PerformEachFrame;

    public float reflectionSpeed = 0.5f;
    public float reflectionWidth = 0.15f;

	void OnEnable()
	{
		tex=gameObject.GetComponent<UITexture>();

		if(tex==null)
		{
			return;
		}
			
		// Captured before the material is replaced so the one-time handler can apply it to the new
		// material.
		Texture main =tex.mainTexture;

		tex.material = new Material(Resources.Load<Material>("Shader/UITexReflection"));

		tex.onRender+=(Material mat)=>{
			if(PerformOnce!=null)
			{
				PerformOnce(mat);
				// Cleared after the first call so the texture is assigned only once per enable.
				PerformOnce=null;
			}
			if(PerformEachFrame!=null)
			{
				PerformEachFrame(mat);
			}
		};
		
		PerformOnce+=(Material mat)=>{
			mat.SetTexture("_MainTex",main);
		};
		PerformEachFrame+=(Material mat)=>{
			mat.SetFloat ("_Speed",reflectionSpeed);
			mat.SetFloat ("_EffectRange",reflectionWidth);
		};

	}

	void OnDisable()
	{
		if(tex==null)
		{
			tex=gameObject.GetComponent<UITexture>();
		}
		if(tex==null)
		{
			return;
		}

		tex.material=null;
		tex.onRender=null;
		PerformOnce=null;
		PerformEachFrame=null;
	}
}
