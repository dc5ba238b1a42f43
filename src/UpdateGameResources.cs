/*
 * Boot screen that prepares the client before login. Awake sets landscape orientation, runs
 * one-time SDK and client setup, and adds a persistent black background camera. Start loads the
 * localized download texts, applies quality settings, checks the version, downloads updates
 * through DownloadManager, loads scene data and sound, waits for the SDK, may play the intro
 * movie, then opens login. A failed check shows a message box and ends Start early, while static
 * helpers let download code report progress on this screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using static ClientDefine;

public class UpdateGameResources : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so the static progress updaters do nothing until Start has run.
    /// </summary>
    public static UpdateGameResources Instance;

    public UILabel deviceModel, DeviceNameLabel, DeviceTypeLabel;

    public UILabel bt1, bt2;

    public bool isShowDeviceInfo = false;

    

    /// <summary>
    /// Static, so the movie plays at most once per run even if this scene loads again.
    /// </summary>
    private static bool introMoviePlayed = false;

    private static LitJson.JsonData downloadTextDict = null;

    /// <summary>
    /// 保存不删除的 assetBundle 
    /// </summary>
    public static List<string> keepBundles = new List<string>{
        "SkillIcon"
    };

    public string toSceneName = "login";

    public static bool shouldEnterSkillTest = false;
    public bool gotoTest =false;

    void showDeviceInfo()
    {
        if (isShowDeviceInfo)
        {
            deviceModel.text = SystemInfo.deviceModel;
            DeviceNameLabel.text = SystemInfo.deviceName;
            DeviceTypeLabel.text = SystemInfo.deviceType.ToString();
        }
    }

    /// <summary>
    /// Returns an empty string before the texts are loaded; after that, the key is expected to
    /// exist in the JSON object.
    /// </summary>
    public static string downloadTextOfKey(string key)
    {
        if(downloadTextDict == null)
        {
            return string.Empty;
        }
        return downloadTextDict[key].ToString();
    }

    /// <summary>
    /// Static, so SDK and client-key setup happens only on the first Awake even when the scene
    /// reloads.
    /// </summary>
    static bool m_bSDKInit = false;
    
    void Awake()
    {
        // Only the two landscape orientations are allowed to autorotate.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        if(m_bSDKInit == false)
        {
            Launcher.Instance.init();
            FenriVio.SDK.g_androidOBB = true;
            FenriVio.SDK.current.Init();
            m_bSDKInit = true;
            ClientDataManager.initOnceKey();
            // Read after Init, because the language comes from the SDK.
            Global.CurrLanguage = FenriVio.SDK.current.m_language;
        }

        downloadProgressLabel.text = string.Empty;

        //用于连在服务器脚本的时候加密后传输用的
        Launcher.test1 = System.Text.Encoding.UTF8.GetBytes(build_key);
        uint value = 123456;
        Launcher.test2 = System.BitConverter.GetBytes(value);

        if (!FenriVio.SDK.current.m_needBt1)
        {
            bt1.gameObject.SetActive(false);
            bt2.gameObject.SetActive(false);  
        }
        // cullingMask 0 makes this camera draw no objects and only clear to black. Depth -100 puts
        // it before other cameras, and DontDestroyOnLoad keeps it across scene changes, so areas
        // no other camera draws stay black.
        GameObject addedObj1 = new GameObject();
        addedObj1.name = "bellow black";
        Camera addedCamera1 = addedObj1.AddComponent<Camera>();
        addedCamera1.clearFlags = CameraClearFlags.SolidColor;
        addedCamera1.backgroundColor = new Color(0, 0, 0, 1f);
        addedCamera1.cullingMask = 0;
        addedCamera1.depth = -100;
        DontDestroyOnLoad(addedCamera1.gameObject);
    }

    /// <summary>
    /// Field initializers run before Awake, so this is already set when Awake encodes it as UTF-8.
    /// </summary>
    string build_key = "BUILD_KEY_PLACEHOLDER";
    // Use this for initialization
    IEnumerator Start()
    {
        // Every later label text on this screen comes from this JSON resource.
        TextAsset ta = Resources.Load<TextAsset>(Global.GetDownloadTextFile());

        downloadTextDict = JsonMapper.ToObject(ta.text);
        downloadProgressLabel.text = downloadTextOfKey("Loading");
        zipFileUrl = Application.temporaryCachePath + "/bundles.zip";

        shouldEnterSkillTest = gotoTest;

        // Set before bootCamp and the downloads so progress callbacks can reach this screen.
        Instance = this;
        bootCamp();

        DownloadManager.Instance.initRootUrl();
        yield return StartCoroutine(Launcher.Instance.checkVersion(DownloadManager.Instance.bmUrl.launchip, DownloadManager.Instance.bmUrl.launchport));

        // m_bcheck false means the version check failed, so a retry message is shown and startup
        // stops. m_bupdate true means a client update is required, which also stops startup.
        if (Launcher.Instance.m_bcheck)
        {
            if (Launcher.Instance.m_bupdate)
            {
                MsgBox.Active.SetMsgBox(downloadTextOfKey("update"), MsgBox.MsgBoxType.VersionControl);
                yield break;
            }
            else
            {
                // Stores the current version in PlayerPrefs so the next launch compares against
                // it.
                if (lastVersion != Global.version)
                {
                    lastVersion = Global.version;
                    Debug.Log("update to version " + lastVersion);
                }
            }
        }
        else
        {
            MsgBox.Active.SetMsgBox(downloadTextOfKey("download_network_error_retry"), MsgBox.MsgBoxType.DownloadInitFailed);
            yield break;
        }

        yield return StartCoroutine(DownloadManager.Instance.init());

        if (!DownloadManager.Instance.ConfigLoaded)
        {
            MsgBox.Active.SetMsgBox(downloadTextOfKey("download_network_error_retry"), MsgBox.MsgBoxType.DownloadInitFailed);
            yield break;
        }

        yield return StartCoroutine(DownloadManager.Instance.checkUpdates());

        yield return StartCoroutine(LoadSceneData.loadAll());

        yield return StartCoroutine(bootCampCoroutines());

        // Marked only after updates and scene data have loaded.
        foreach (string bundle in keepBundles)
        {
            DownloadManager.keepBundle(bundle);
        }

        yield return new WaitForSeconds(1.0f);

        FenriVio.SDK.current.DoSpecial();
        // Polls once per frame until the SDK reports its special step finished.
        while(FenriVio.SDK.current.m_specialFinish == false)
        {
            yield return null;
        }
        // && binds tighter than ||, so the movie plays when voice is needed on any platform but
        // the first one named, and always on the second.
        if (Global.NeedVoice() && FenriVio.SDK.current.type != FenriVio.SDK.Platform.Talrilix2 || FenriVio.SDK.current.type == FenriVio.SDK.Platform.BelviVio)
        {
            if (!introMoviePlayed)
            {
                introMoviePlayed = true;
                Handheld.PlayFullScreenMovie("opening.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            }
        }

        LoadScene.GotoScene("login", true);
	}

    #region zip trunks
    /// <summary>
    /// PlayerPrefs keys whose presence, not their value, marks the zip as downloaded or unpacked.
    /// </summary>
    public static readonly string zipDownloadedKey = "zipFileDownloaded";
    public static readonly string zipUncompressedKey = "zipFileUncompressed";

    private string zipFileUrl;
    private WWW zipWWW;

    private bool downloadZipError = false;
    private bool downloadZipFinished = false;

    private RemoteFile remoteZipFile;
    public UILabel downloadProgressLabel;
    public UIProgressBar progressBar;
    private bool zipFinish;

    static string lastVersion
    {
        get
        {
            return PlayerPrefs.GetString("lastVersion");
        }

        set
        {
            PlayerPrefs.SetString("lastVersion", value);
            PlayerPrefs.Save();
        }
    }

    static bool needDeleteZipFile
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The setter writes the key whatever value is assigned, and the getter only tests that the key
    /// exists, so once set it reads true until the key is removed.
    /// </summary>
    static bool zipFileDownloaded
    {
        set
        {
            PlayerPrefs.SetString(zipDownloadedKey, "Y");
        }

        get
        {
            return PlayerPrefs.HasKey(zipDownloadedKey);
        }
    }

    static bool zipFileUncompressed
    {
        set
        {
            PlayerPrefs.SetString(zipUncompressedKey, "Y");
        }

        get
        {
            return PlayerPrefs.HasKey(zipUncompressedKey);
        }
    }
    #endregion

    /// <summary>
    /// Downloads the archive unless an earlier run already did, and unpacks it into persistent
    /// data. It then raises the recorded version of each cached bundle to the one in the archive's
    /// build state.
    /// </summary>
    IEnumerator DownloadZippedBundles(string url)
    {
        if(!zipFileDownloaded)
            {
                remoteZipFile = new RemoteFile(url, zipFileUrl, 0);

                StartCoroutine(zipProgressCoroutine());

                
                // Repeats the download until it succeeds, with no limit on attempts.
                do
                {
                    yield return StartCoroutine(remoteZipFile.Download());
                } while (!remoteZipFile.downloadSuccess);

                LoadTextureSwitch.Active.FinishChange();

                updateZipDownloadPercentage(1);

                zipFileDownloaded = true;
        }

        // Started before the unzip so the decompress label moves; the 0.2 s wait lets it draw
        // before Unzip runs.
        StartCoroutine(zipCoroutine());


        
        yield return new WaitForSeconds(0.2f);

        string outputPath = Application.persistentDataPath;
        ZipUtil.Unzip(zipFileUrl, outputPath);
        
        // Read build state
        // Now we have to read the build state file
        string bundleVersionPath = System.IO.Path.Combine(outputPath, "BM.data");
        // Add file:// protocol
        if (!bundleVersionPath.Contains("://"))
        {
            bundleVersionPath = "file://" + bundleVersionPath;
        }


        using (WWW versionRequest = new WWW(bundleVersionPath))
        {
            yield return versionRequest;
            if (!string.IsNullOrEmpty(versionRequest.error))
            {
                Debug.LogError("list request fail: " + versionRequest.error);
                yield break;
            }

            // BM.data is opened as an asset bundle holding a BuildStates text asset, which is a
            // JSON list of bundle names and versions.
            TextAsset ta = versionRequest.assetBundle.LoadAsset("BuildStates") as TextAsset;
            List<BundleBuildState> buildStates = JsonMapper.ToObject<List<BundleBuildState>>(ta.text);

            foreach (BundleBuildState buildState in buildStates)
            {
                string fileName = buildState.bundleName + ".assetBundle";

                if (System.IO.File.Exists(DownloadManager.CachedLocalPath(fileName)))
                {
                    // Only raises versions, and only for bundles already cached: a local version 3
                    // against a build state of 5 becomes 5, while a local 6 is kept.
                    if (DownloadManager.getVersionOfFile(fileName) < buildState.version)
                    {
                        DownloadManager.setVersionOfFile(fileName, buildState.version);
                    }
                }
            }

            versionRequest.assetBundle.Unload(true);
        }

        zipFileUncompressed = true;
        // Ends zipCoroutine's loop; the label is then set to the final 100%.
        zipFinish = true;
        downloadProgressLabel.text = downloadTextOfKey("decompress")+"100%";
        progressBar.value = 1;

        if (needDeleteZipFile)
        {
            System.IO.File.Delete(zipFileUrl);
        }
    }

    /// <summary>
    /// 由于 ZipUtil.Unzip 会卡顿，所以把进度显示截出来，不影响视觉效果
    /// </summary>
    /// <returns></returns>
    IEnumerator zipCoroutine()
    {
        // Shows 0, 10, up to 90 percent, one step every 0.5 s, and holds at 90 until zipFinish is
        // set.
        short progresstemp = 0;
        while (!zipFinish)
        {
            if (progresstemp <= 90)
            {
                downloadProgressLabel.text = UpdateGameResources.downloadTextOfKey("decompress") + progresstemp + "%";
                progressBar.value = progresstemp / 100f;
                progresstemp += 10;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator zipProgressCoroutine()
    {
        // Stops once progress reaches 1, the download succeeds, or there is no download.
        while (remoteZipFile != null && (remoteZipFile.progress < 1 && !remoteZipFile.downloadSuccess))
        {
            updateZipDownloadPercentage(remoteZipFile.progress);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public static void updateZipDownloadPercentage(float newPercentage)
    {
        if (Instance != null)
        {
            // The format gets an empty string as {0} and the fraction as {1}.
            Instance.downloadProgressLabel.text = string.Format(downloadTextOfKey("downloading_zip"), string.Empty, newPercentage);
            Instance.progressBar.value = newPercentage;
        }
    }

    public static void updateDownloadPercentage(float newPercentage, int totalSize)
    {
        if (Instance != null)
        {
            string typestring = string.Empty;
            // Picks a label by where the overall fraction falls; for example, 0.5 is not below
            // 0.39 but is below 0.84, so the map text is shown.
            if (newPercentage < 0.19f)
            {
                typestring = downloadTextOfKey("type_char");
            }
            else if (newPercentage < 0.33f)
            {
                typestring = downloadTextOfKey("type_fx");
            }
            else if (newPercentage < 0.39f)
            {
                typestring = downloadTextOfKey("type_weapon");
            }
            else if (newPercentage < 0.84f)
            {
                typestring = downloadTextOfKey("type_map");
            }
            else if (newPercentage < 0.90f)
            {
                typestring = downloadTextOfKey("type_music");
            }
            else
            {
                typestring = downloadTextOfKey("type_misc");
            }

            Instance.downloadProgressLabel.text = string.Format(downloadTextOfKey("downloading_type"), typestring, newPercentage);
            Instance.progressBar.value = newPercentage;
        }
    }

    /// <summary>
    /// 1. 初始化
    /// 2. 检查质量等级
    /// </summary>
    private void bootCamp()
    {
        // Stops the screen from dimming or sleeping from here on.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GameQualityManager.checkQuality();

        showDeviceInfo();
    }

    private IEnumerator bootCampCoroutines()
    {
        yield return StartCoroutine(GlobalFunction.InitSoundManager());
    }

    public static void reLoadDownloadText()
    {
        TextAsset ta = Resources.Load<TextAsset>(Global.GetDownloadTextFile());
        // Reads the same resource path as Start and replaces the dictionary, so texts fetched
        // after this come from the new file.
        downloadTextDict = JsonMapper.ToObject(ta.text);
    }
}
