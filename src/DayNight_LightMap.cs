/*
 * Blends baked lightmaps between a day set and a night set at runtime. Awake copies one set into
 * editable textures and installs them as the scene's lightmaps. ChangeToDay or ChangeToNight
 * raises a flag, Update turns it into an iTween value tween over TotleTime, and each tween step
 * rewrites every pixel of the editable textures.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class DayNight_LightMap : MonoBehaviour 
{	
	public bool ChangeBegin = false;
	public bool ToDay = false;

	public List<Texture2D > LightMapList_Day = new List<Texture2D>();
	public List<Texture2D > LightMapList_Night = new List<Texture2D>();
	public List<Texture2D > LightMapList_BeUsed = new List<Texture2D>();
	public float TotleTime = 1.0f;


	void Awake ()
	{
		// Day and night maps are paired by index, so on a count mismatch no lightmaps are
		// installed.
		if(LightMapList_Day.Count!= LightMapList_Night.Count)
		{
			Debug.LogError("LightMapList_Day.Count != LightMapList_Night.Count");
			return;
		}
		for(int i=0;i<LightMapList_Day.Count;i++)
		{
			Texture2D t = new Texture2D(LightMapList_Night[i].width,LightMapList_Night[i].height);
			List<Texture2D > SourceList = LightMapList_Day;		
			// Copies the opposite of the target state, so the scene starts from there and blends
			// toward the target.
			if(ToDay == true)
				SourceList = LightMapList_Night;

			for(int m=0;m<SourceList[i].width;m++)
			{
				for(int j=0;j<SourceList[i].height;j++)
				{
					t.SetPixel(m,j,SourceList[i].GetPixel(m,j));
				}
			}
			t.Apply();
			LightMapList_BeUsed.Add(t);
		}

		int mapsCount = LightMapList_BeUsed.Count;
		LightmapData[] newLightMapData = new LightmapData[mapsCount];
		for(int i=0; i<mapsCount; i++)
		{
			LightmapData lmd = new LightmapData();
			lmd.lightmapFar = LightMapList_BeUsed[i];
			newLightMapData[i] = lmd;
		}
		// Installs the copies, not the originals, so later pixel edits change the lighting without
		// touching the day and night assets.
		LightmapSettings.lightmaps = newLightMapData;
	}

	// Use this for initialization
	void Start () 
	{
		if(ToDay)
		{
			ChangeToDay();
		}
		else
		{
			ChangeToNight();
		}
	}

	void Update ()
	{
		if(ChangeBegin == true)
		{
			ChangeBegin = false;
			// Stops any running tween, so a new request restarts the blend from 0.
			iTween.Stop(gameObject);	 

			if(LightMapList_BeUsed.Count>0)
			{
				Hashtable ht=new Hashtable();		
				ht["onupdate"]="LightMapChangeUpdate";
				ht["onupdatetarget"] = gameObject;

				ht["from"]=(float)(0.0f);
				ht["to"]=(float)(1.0f);
				ht["time"]=(float)TotleTime;

				ht["easetype"] = iTween.EaseType.linear;

				ht["oncompletetarget"] = gameObject;
				ht["oncomplete"] = "LightMapChangeEnd";
								
				iTween.ValueTo(gameObject,ht);	
			}	
		}
	}
	
	void LightMapChangeUpdate(float value)
	{
		// The tween always runs from 0 to 1 and value is the night weight; toward day at tween
		// 0.25, value becomes 0.75, giving 0.25 day plus 0.75 night.
		if(ToDay)
			value = 1-value; 

		for(int i=0;i<this.LightMapList_BeUsed.Count;i++)
		{
			for(int m=0;m<LightMapList_BeUsed[i].width;m++)
			{
				for(int j=0;j<LightMapList_BeUsed[i].height;j++)
				{
					Color cDay = LightMapList_Day[i].GetPixel(m,j);
					Color cNight = LightMapList_Night[i].GetPixel(m,j);
					Color c = (1-value)*cDay+value*cNight;

					LightMapList_BeUsed[i].SetPixel(m,j,c);
				}
			}
			LightMapList_BeUsed[i].Apply();
		}
	}	

	/// <summary>
	/// Only sets flags; the blend starts on the next Update.
	/// </summary>
	public void ChangeToDay()
	{	
		ChangeBegin = true;
		ToDay = true;
	}

	public void ChangeToNight()
	{
		ChangeBegin = true;
		ToDay = false;
	}
}
