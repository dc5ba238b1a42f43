/*
 * Loads a scene asynchronously with activation held back while a bar counts displayProgress up one
 * point at a time. It moves toward 85 at a pace set by how long loading stays below 0.85, then
 * goes to 100 at 0.03 s per point. Only after that is the scene allowed to activate.
 */
using System.Collections;
using UnityEngine;

public class LoadSceneNew : MonoBehaviour
{
	public static string toWhichMenu = string.Empty;
	AsyncOperation async;
	public static string LoadName;
	public UISprite sprite;
	public UILabel LoadLabel;

	private float g = 0;
	private float m_timer = 0.0f;
	private UISlider pb;
	public UILabel m_Tips;
	private float displayProgress = 0;
	private Vector3 LoadScale;
	public static LoadSceneNew Active;
	
	private float FirstTime = 0;
	private float EndTime = 0;
	private float time = 1;
	private float currentTime = 1;

	
	void Awake()
	{
		if (Active == null)
		{
			Active = this;
		}
	}
	
	void Start()
	{
		// The full scale is saved and the bar starts at 1% of its width.
		LoadScale = new Vector3(sprite.transform.localScale.x, sprite.transform.localScale.y, sprite.transform.localScale.z);
		sprite.transform.localScale = new Vector3(LoadScale.x * 0.01f, LoadScale.y, LoadScale.z);

		// StartCoroutine runs the coroutine up to its first yield, so async is already assigned on
		// the next line.
		StartCoroutine(loadScene());
		
		async.allowSceneActivation = false;
	}
	
	void Update()
	{
        Debug.Log("ttttttttttttt");
		// While loading has spent one second or less below 0.85, the bar steps every 0.005 s, so
		// in practice once per frame.
		if (displayProgress < 85f)
		{
			if (async.progress < 0.85)
			{
				EndTime += Time.deltaTime;
			}
			if (EndTime <= 1)
			{
				time -= Time.deltaTime;
				if (time < 0)
				{
					time = 0.005f;
					float val = displayProgress / 100;
					sprite.transform.localScale = new Vector3(LoadScale.x * val, LoadScale.y, LoadScale.z);
					LoadLabel.text = displayProgress.ToString() + "%";
					displayProgress++;
				}
				
			}
			else
			{
				if (async.progress >= 0.85)
				{
					currentTime += Time.deltaTime;
				}
				time -= Time.deltaTime;
				if (time < 0 && 85 - displayProgress > 0)
				{
					// Remaining delay is spread over the points left to 85, e.g. EndTime 3,
					// currentTime 1 and displayProgress 40 give max(3 - 1 - 1, 0) / 45, about
					// 0.022 s per point.
					time = Mathf.Max(EndTime - currentTime -1, 0f)/(85f-displayProgress);
                    float val = displayProgress / 100;
					sprite.transform.localScale = new Vector3(LoadScale.x * val, LoadScale.y, LoadScale.z);
					LoadLabel.text = displayProgress.ToString() + "%";
					displayProgress++;
				}
			}
			
		}
		else if (displayProgress <= 100)
		{
			time -= Time.deltaTime;
			if (time < 0)
			{
				time = 0.03f;
				float val = displayProgress / 100;
				sprite.transform.localScale = new Vector3(LoadScale.x * val, LoadScale.y, LoadScale.z);
				LoadLabel.text = displayProgress.ToString() + "%";
				displayProgress++;
			}
		}
		else
		{
			// Activation is allowed only after displayProgress passes 100.
			async.allowSceneActivation = true;
            Debug.Log(async.progress);
		}
	}
	
	IEnumerator loadScene()
	{
		async = Application.LoadLevelAsync(toWhichMenu);

		yield return async;
	}

}
