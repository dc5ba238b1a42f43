/*
 * Drives a linear iTween value from -1 to 1 over TimeSet seconds, writing it each update to
 * _Weight on every child skinned mesh whose material uses one named shader, then disables this
 * component when the tween completes.
 */
using UnityEngine;
using System.Collections;

public class ChangeMaterialParam : MonoBehaviour {
	public float TimeSet = 5;
	void Start () 
	{
		Hashtable args = new Hashtable();
		args["onupdate"] = "MaterialUpdate";
		args["onupdatetarget"] = gameObject;
		args ["from"] =-1f;
		args ["to"] =1f;
		args ["time"] = TimeSet;
		args ["easetype"] = iTween.EaseType.linear;
		args ["oncompletetarget"] = gameObject;
		args ["oncomplete"] = "MaterialChangeEnd";
		iTween.ValueTo(gameObject, args);
	}
	
	void MaterialUpdate(float value)
	{
		SkinnedMeshRenderer[] TempSkinArray = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		for(int i=0;i<TempSkinArray.Length;i++)
		{
			// The shader name must match exactly; other meshes are skipped.
			if(TempSkinArray[i].material.shader.name == "Own Mobile/LightDiffuse-StoneToNomal")
			{
				TempSkinArray[i].material.SetFloat("_Weight", value);
			}
		}
	}
	
	void MaterialChangeEnd()
	{
		this.enabled = false;
	}
}
