/*
 * Runs scene changes behind a loading screen. GotoScene stores the target in the static
 * toWhichMenu and either loads it directly or first picks a tip and background from LoadSceneData
 * and instantiates the loading-camera prefab. The LoadScene instance on that prefab then loads the
 * scene in Start and shows progress. Static fields carry the chosen texture, logo and tip from the
 * static coroutine into that instance. Loading screens survive the scene load and are removed only
 * by hideLoadingMask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CoroutineTool;

public class LoadScene : MonoBehaviour
{
	const string LoadAnimationPrefabPath = "UI/Util/LoadTextureGroup";
	const string loadCameraPrefabPath = "UI/UIRoot/UI Root LoadScene (2D)";
	
	public static string fromWhichMenu = "MainMenuScene";
	public static string toWhichMenu = string.Empty;
	public static Dictionary<string, float> LogoPosDictionary = new Dictionary<string, float>();
	
	private static GameObject _loadCameraPrefab = null;
	private static GameObject _loadAnimationPrefab;

	private static Texture loadingTexture = null;
	private static Texture logoTexture = null;
	private static float logoPosX = 0;
	private AsyncOperation async;

	public UIProgressBar loadProgress;
	public UILabel LoadProgressLabel;

	private float m_timer = 0.0f;
	public UILabel m_Tips;
	public UITexture LoadingUITexture;
	public UITexture LoadingLogo;
	public GameObject ProGress;

	private bool isload = true;
	
	public static AudioListener listener = null;
	public static List<LoadScene> InstancesList = new List<LoadScene>();

	void Start()
	{
		isload = true;
		
		m_Tips.text = LoadScene.tipsText;
		LoadingUITexture.mainTexture = LoadScene.loadingTexture;
		setProgressDisplay(0);
		
		StartCoroutine(loadScene());
		
		LoadingLogo.mainTexture = logoTexture;
		LoadingLogo.transform.localPosition = new Vector3(logoPosX, LoadingLogo.transform.localPosition.y, 0);
	}
	
	public static void SetLogoPosDictionary()
	{
		// Filled only once; keys are loading picture names and values are the logo x positions
		// read by loadSceneCoroutine.
		if (LogoPosDictionary.Count <= 0)
		{
			LogoPosDictionary.Add("1", -480);
			LogoPosDictionary.Add("2", 475);
			LogoPosDictionary.Add("3", -480);
			LogoPosDictionary.Add("4", -480);
			LogoPosDictionary.Add("5", -480);
		}
	}
	
	public static GameObject LoadCameraPrefab
	{
		get
		{
			if (_loadCameraPrefab == null)
			{
				_loadCameraPrefab = Resources.Load<GameObject>(loadCameraPrefabPath);
			}
			return _loadCameraPrefab;
		}
	}
	
	public static void GotoScene(string sceneName, bool directLoad = false)
	{
		// An empty name does nothing; otherwise the heavy-load flag set below stays on until
		// hideLoadingMask clears it.
		if (sceneName.Length == 0)
		{
			return;
		}
		DownloadManager.Instance.inLoadHeavyCodeSegment = true;
		toWhichMenu = sceneName;
		
		DownloadManager.Instance.beginPreloading();
		if (directLoad)
		{
			Utility.CoroutineContainer.StartCoroutine(loadSceneDirect());
		}
		else
		{
			Utility.CoroutineContainer.StartCoroutine(loadSceneCoroutine());
		}
	}
	
	public static void disableLoadingListener()
	{
		if (listener != null)
		{
			listener.enabled = false;
			listener = null; 
		}
	}
	
	public static void hideLoadingMask()
	{
		if (InstancesList != null)
		{
			foreach (LoadScene loadScene in InstancesList)
			{
				if (loadScene != null && loadScene.gameObject != null)
				{
					Destroy(loadScene.gameObject);
				}
			}
			InstancesList.Clear();
		}
		
		DownloadManager.Instance.inLoadHeavyCodeSegment = false;
	}
	
	static IEnumerator loadSceneCoroutine()
	{
		getLoadSceneData(toWhichMenu); //获取场景载入界面的相关数据
		
		ABLoader loader = new ABLoader();
		Texture t = Resources.Load<Texture>("LoadingScreen/" + loadTexName);

		logoTexture = Resources.Load<Texture>("LoadingScreen/" + Global.GetLoadingLogoTextureFileName());
		// A picture with no entry gets x = -999.
		if (LogoPosDictionary.ContainsKey(loadTexName))
		{
			logoPosX = LogoPosDictionary[loadTexName];
		}
		else
		{
			logoPosX = -999.0f;
		}
		
		// Resources is tried first, and only a null result falls back to loading the texture from
		// the asset bundle.
		if (t == null)
		{
			yield return Utility.CoroutineContainer.StartCoroutine(loader.load("LoadingScreen", loadTexName, typeof(Texture)));
			loadingTexture = loader.loadedTexture;
		}
		else
			loadingTexture = t;
		// The prefab's LoadScene.Start reads loadingTexture, logoTexture and logoPosX, so they
		// must be set before this instantiation.
		GameObject loadScene = Instantiate(LoadCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		DontDestroyOnLoad(loadScene);
		
		listener = loadScene.GetComponentInChildren<AudioListener>();
		listener.enabled = false;
		InstancesList.Add(loadScene.GetComponent<LoadScene>());;
	}
	
	public static string tipsText;
	public static string loadTexName;
	
	private static void getLoadSceneData(string sceneName, bool isRetry = false)
	{
		// An unknown scene falls back once to the Default row; if that is missing too, tipsText
		// and loadTexName keep their previous values.
		if (LoadSceneData.LoadSceneDatas.ContainsKey(sceneName))
		{
			LoadSceneData NowData = LoadSceneData.LoadSceneDatas[sceneName];
			// Random.Range with int arguments excludes the upper bound, so any index of tips can
			// be picked.
			tipsText = Global.GetString(NowData.tips[Random.Range(0, NowData.tips.Count)]);
			loadTexName = NowData.loadingPicName;
		}
		else if (!isRetry)
		{
			getLoadSceneData("Default", true);
		}
	}
	
	public static IEnumerator loadSceneDirect()
	{
		ABLoader loader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(loader.loadScene(toWhichMenu));

		// Pooled objects are destroyed and a collection forced before the level loads; the scene
		// bundle is unloaded only after the load finishes.
		PoolMananger.Instance.DestroyAllCommonObject();
		System.GC.Collect();
		yield return Application.LoadLevelAsync(toWhichMenu);

		ABLoader.unloadScene(toWhichMenu);
	}

	IEnumerator loadScene()
	{
		// In skill-test mode no scene bundle is loaded and SkillTest loads instead, but
		// unloadScene is still called with toWhichMenu.
		if (!UpdateGameResources.shouldEnterSkillTest)
		{
			ABLoader loader = new ABLoader();
			yield return Utility.CoroutineContainer.StartCoroutine(loader.loadScene(toWhichMenu));
		}

		PoolMananger.Instance.DestroyAllCommonObject();
		
		GlobalFunction.ClearAllPools();
		FxPool.unloadAllFx();
		
		async = Application.LoadLevelAsync(UpdateGameResources.shouldEnterSkillTest ? "SkillTest" : toWhichMenu);
		// updateLoadProgress reads async, so async is assigned before it starts.
		StartCoroutine(updateLoadProgress());
		yield return async;
		
		ABLoader.unloadScene(toWhichMenu);
		
		setProgressDisplay(1.0f);
	}
	
	void setProgressDisplay(float progress)
	{
		if (loadProgress != null && LoadProgressLabel !=null)
		{
			loadProgress.value = progress;
			// The 0 to 1 value is put into a localised format string.
			LoadProgressLabel.text = (string.Format( Global.GetErrorString("28415"), progress ));
		}
	}
	
	IEnumerator updateLoadProgress()
	{
		// Stops once the operation reports done or progress reaches 1, then shows full progress.
		while (this.async != null && async.progress < 1 && !async.isDone)
		{
			setProgressDisplay(this.async.progress);
			yield return new WaitForEndOfFrame();
		}
		setProgressDisplay(1.0f);
	}
}
