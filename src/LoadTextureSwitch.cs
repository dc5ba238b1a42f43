/*
 * Cross-fades a loading background between two UITexture slots, PicOld and PicNew, while cycling
 * through PicList. After Time_Max seconds, Update puts the next picture in the hidden slot and
 * moves its logo to the matching LogoPos entry. iTween then drives TextureUpdate from 0 to 1 over
 * 1.5 s. AnimationEnd swaps which slot is current and restarts the timer. FinishChange jumps a
 * running fade straight to its end state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XmlTool;

public class LoadTextureSwitch : MonoBehaviour
{
	public static LoadTextureSwitch Active;
    public List<Texture2D> PicList;
	public float Time_Max = 8;
	public List<Transform> LogoPos;

	public UITexture LogoOld;
	public UITexture LogoNew;

	private int NowTextureIndex = 0;
	private UITexture NowUITexture = null;
	private float m_Time = 0.0f;
	private bool isAnimationPlaying = false;

	public UITexture PicOld;
	public UITexture PicNew;

	void Awake()
	{
		if (Active == null)
		{
			Active = this;
		}

		// NowUITexture marks the slot being shown; both slots start on the first picture.
		if (PicOld != null)
		{
			NowUITexture = PicOld;
		}
		if (PicList.Count >= 1)
		{
			if (PicOld != null)
			{
				PicOld.mainTexture = PicList[0];
			}
			if (PicNew != null)
			{
				PicNew.mainTexture = PicList[0];
			}
		}

		m_Time = 0;
	}


	void Start()
	{
		Texture logoTexture = Resources.Load("LoadingScreen/" + Global.GetLoadingLogoTextureFileName(), typeof(Texture)) as Texture;
		if (LogoOld != null)
		{
			LogoOld.mainTexture = logoTexture;
		}
		if (LogoNew != null)
		{
			LogoNew.mainTexture = logoTexture;
		}

		// LogoNew starts hidden, so only LogoOld shows before the first fade.
		LogoNew.alpha = 0f;

		LoadScene.SetLogoPosDictionary();
	}

	void Update()
	{
		if (m_Time < Time_Max)
		{
			m_Time += Time.deltaTime;
			return;
		}

		// The flag keeps a second fade from starting while one runs; if SetTexture fails, it stays
		// true until FinishChange.
		if (isAnimationPlaying == false)
		{
			isAnimationPlaying = true;
			if (SetTexture())
			{
				var _param = new Hashtable();
				// iTween calls TextureUpdate and AnimationEnd by name on this object, so renaming
				// either method stops the callbacks.
				_param["onupdate"] = "TextureUpdate";
				_param["onupdatetarget"] = this.gameObject;
				_param["from"] = 0f;
				_param["to"] = 1f;
				_param["time"] = 1.5f;
				_param["easetype"] = iTween.EaseType.linear;
				_param["oncompletetarget"] = this.gameObject;
				_param["oncomplete"] = "AnimationEnd";
				 
				iTween.ValueTo(this.gameObject, _param );
			}
		}
	}

	void TextureUpdate(float value)
	{
		// value runs from 0 to 1, and the incoming slot and logo fade in as the current ones fade
		// out, e.g. at 0.25 the new picture has alpha 0.25 and the old one 0.75.
		if (NowUITexture == PicOld && PicNew != null)
		{
			PicNew.color = new Color(PicNew.color.r, PicNew.color.g, PicNew.color.b, value);
			PicOld.color = new Color(PicOld.color.r, PicOld.color.g, PicOld.color.b, 1 - value); 

			LogoNew.alpha = value;
			LogoOld.alpha = 1 - value;
		}
		else if (NowUITexture == PicNew && PicOld != null)
		{
			PicNew.color = new Color(PicNew.color.r, PicNew.color.g, PicNew.color.b, 1 - value);
			PicOld.color = new Color(PicOld.color.r, PicOld.color.g, PicOld.color.b, value);

			LogoOld.alpha = value;
			LogoNew.alpha = 1 - value;
		}
	}

	void AnimationEnd()
	{
		// The current marker flips and the outgoing logo is forced to 0.
		if (NowUITexture == PicOld && PicNew != null && LogoNew != null )
		{
			NowUITexture = PicNew;
			LogoOld.alpha = 0f;
		}
		else if (NowUITexture == PicNew && PicOld != null && LogoOld != null)
		{
			NowUITexture = PicOld;
			LogoNew.alpha = 0f;
		}

		m_Time = 0;
		isAnimationPlaying = false;
	}

    bool SetTexture()
    {
        // The index wraps to 0 after the last picture, e.g. with three pictures it goes 1, 2, 0,
        // 1; an empty list returns false.
        if ((NowTextureIndex + 1 >= PicList.Count) && (PicList.Count >= 1) )
        {
            NowTextureIndex = 0;
        }
        else if (NowTextureIndex + 1 < PicList.Count)
        {
            NowTextureIndex++;
        }
		else
		{
			return false;
		}

        if (NowUITexture == PicOld && PicNew != null && LogoNew != null)
        {
            PicNew.mainTexture = PicList[NowTextureIndex];
			// LogoPos is indexed like PicList, so it needs at least as many entries.
			LogoNew.transform.localPosition = LogoPos[NowTextureIndex].localPosition;
        }
        else if (NowUITexture == PicNew && PicOld != null && LogoOld != null)
        {
            PicOld.mainTexture = PicList[NowTextureIndex];
			LogoOld.transform.localPosition = LogoPos[NowTextureIndex].localPosition;
        }
		else
		{
			return false;
		}

		return true;
    }

	public void FinishChange()
	{
		m_Time = 0;

		if (isAnimationPlaying)
		{
			// iTween.Stop with no arguments stops every running tween, not only this one; the
			// slots are then set as if the fade had completed.
			iTween.Stop();
			
			if (NowUITexture == PicOld && PicNew != null && LogoNew != null)
			{
				PicNew.color = new Color(PicNew.color.r, PicNew.color.g, PicNew.color.b, 1);
				PicOld.color = new Color(PicOld.color.r, PicOld.color.g, PicOld.color.b, 0); 
				
				LogoNew.alpha = 1;
				LogoOld.alpha = 0;
				
				NowUITexture = PicNew;
			}
			else if (NowUITexture == PicNew && PicOld != null && LogoOld != null)
			{
				PicNew.color = new Color(PicNew.color.r, PicNew.color.g, PicNew.color.b, 0);
				PicOld.color = new Color(PicOld.color.r, PicOld.color.g, PicOld.color.b, 1);
				
				LogoNew.alpha = 0;
				LogoOld.alpha = 1;
				
				NowUITexture = PicOld;
			}
			
			isAnimationPlaying = false;
		}
	}
}
