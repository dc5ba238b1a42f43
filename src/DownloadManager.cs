using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// Fetches the asset bundles from the download root that the launch server names into the local
/// cache, keeps each file's version, and tracks the loaded bundles so that a scene change unloads
/// the ones nobody keeps.
/// </summary>
public class DownloadManager : MonoBehaviour
{
    /// <summary>
    /// The launch server's address, read from the text asset Resources/launch_server.
    /// </summary>
    public class BMUrl
    {
        public string launchip;
        public int launchport;
    }

    private const string LaunchSettingPath = "launch_server";
    private const string BuildStatesFile = "BM.data";
    private const string VersionKeyPrefix = "bundleVersion_";
    private const string BundleExtension = ".assetBundle";

    private static DownloadManager instance = null;
    public static DownloadManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("DownloadManager").AddComponent<DownloadManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// Resource version from the launch server's reply; BM.data is fetched again when it changes.
    /// </summary>
    public static int version = 0;

    public BMUrl bmUrl;
    public string downloadRootUrl;
    public bool inLoadHeavyCodeSegment = false;

    private bool m_configLoaded = false;
    public bool ConfigLoaded
    {
        get { return m_configLoaded; }
    }

    private List<BundleBuildState> m_buildStates = new List<BundleBuildState>();

    private static readonly HashSet<string> s_keptBundles = new HashSet<string>();
    private static readonly HashSet<string> s_tempBundles = new HashSet<string>();

    private readonly Dictionary<string, AssetBundle> m_loadedBundles = new Dictionary<string, AssetBundle>();
    private readonly Dictionary<string, int> m_bundleRequestCount = new Dictionary<string, int>();

    public void initRootUrl()
    {
        TextAsset ta = Resources.Load<TextAsset>(LaunchSettingPath);
        bmUrl = JsonMapper.ToObject<BMUrl>(ta.text);
    }

    /// <summary>
    /// Reads the build states (bundle name, version, size) from the TextAsset BuildStates inside
    /// BM.data, fetching BM.data first when the cached copy is missing or of another version.
    /// </summary>
    public IEnumerator init()
    {
        m_configLoaded = false;
        if (!File.Exists(CachedLocalPath(BuildStatesFile)) || getVersionOfFile(BuildStatesFile) != version)
        {
            yield return StartCoroutine(WaitDownload(BuildStatesFile, version, false, true));
        }
        if (!File.Exists(CachedLocalPath(BuildStatesFile)))
        {
            yield break;
        }

        using (WWW request = new WWW(CachedLocalUrl(BuildStatesFile)))
        {
            yield return request;
            if (!string.IsNullOrEmpty(request.error) || request.assetBundle == null)
            {
                Debug.LogError("build states request fail: " + request.error);
                yield break;
            }
            TextAsset ta = request.assetBundle.LoadAsset("BuildStates") as TextAsset;
            m_buildStates = JsonMapper.ToObject<List<BundleBuildState>>(ta.text);
            request.assetBundle.Unload(true);
        }
        m_configLoaded = true;
    }

    /// <summary>
    /// Downloads every bundle that needsUpdate names, reporting the share of bytes done.
    /// </summary>
    public IEnumerator checkUpdates()
    {
        List<BundleBuildState> outdated = new List<BundleBuildState>();
        long totalSize = 0;
        foreach (BundleBuildState buildState in m_buildStates)
        {
            if (needsUpdate(buildState))
            {
                outdated.Add(buildState);
                totalSize += buildState.size;
            }
        }

        long doneSize = 0;
        foreach (BundleBuildState buildState in outdated)
        {
            yield return StartCoroutine(WaitDownload(buildState.bundleName + BundleExtension, buildState.version, false, true));
            doneSize += buildState.size;
            UpdateGameResources.updateDownloadPercentage(totalSize > 0 ? (float)doneSize / totalSize : 1f, (int)totalSize);
        }
    }

    /// <summary>
    /// A bundle is fetched when the cache lacks it or holds another version of it.
    /// </summary>
    public static bool needsUpdate(BundleBuildState buildState)
    {
        string fileName = buildState.bundleName + BundleExtension;
        return !File.Exists(CachedLocalPath(fileName)) || getVersionOfFile(fileName) != buildState.version;
    }

    /// <summary>
    /// Copies one file into the cache, from the download root or from StreamingAssets. A version
    /// below 0 takes the StreamingAssets build state's version for the file; without overwrite, a
    /// file already cached is left as it is.
    /// </summary>
    public IEnumerator WaitDownload(string fileName, int fileVersion, bool fromStreamingAssets, bool overwrite)
    {
        string path = CachedLocalPath(fileName);
        if (!overwrite && File.Exists(path))
        {
            yield break;
        }

        string url = fromStreamingAssets ? Utility.localCacheFilePath() + fileName : downloadRootUrl.TrimEnd('/') + "/" + fileName;
        using (WWW request = new WWW(url))
        {
            yield return request;
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.LogError("download " + url + " fail: " + request.error);
                yield break;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, request.bytes);
        }

        if (fileVersion < 0 && fromStreamingAssets)
        {
            fileVersion = Utility.versionOfStreamedBundle(fileName);
        }
        setVersionOfFile(fileName, fileVersion);
    }

    public static string CachedLocalPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public static string CachedLocalUrl(string fileName)
    {
        return "file://" + CachedLocalPath(fileName);
    }

    public static int getVersionOfFile(string fileName)
    {
        return PlayerPrefs.GetInt(VersionKeyPrefix + fileName, -1);
    }

    public static void setVersionOfFile(string fileName, int fileVersion)
    {
        PlayerPrefs.SetInt(VersionKeyPrefix + fileName, fileVersion);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Kept bundles stay loaded across scenes until unkept or reset.
    /// </summary>
    public static void keepBundle(string bundleName)
    {
        s_keptBundles.Add(bundleName);
    }

    public static void unkeepBundle(string bundleName)
    {
        s_keptBundles.Remove(bundleName);
    }

    public static void resetKeepBundle()
    {
        s_keptBundles.Clear();
    }

    /// <summary>
    /// Temp bundles stay loaded until the next scene load releases them.
    /// </summary>
    public static void keepTempBundle(string bundleName)
    {
        s_tempBundles.Add(bundleName);
    }

    public static void releaseTempBundles()
    {
        s_tempBundles.Clear();
    }

    private static bool isKept(string bundleName)
    {
        return s_keptBundles.Contains(bundleName) || s_tempBundles.Contains(bundleName);
    }

    /// <summary>
    /// Counts one more load of the bundle; delayedUnloadBundle gives one back.
    /// </summary>
    public void addBundleRequestCount(string bundleName, AssetBundle bundle)
    {
        m_loadedBundles[bundleName] = bundle;
        int count;
        m_bundleRequestCount.TryGetValue(bundleName, out count);
        m_bundleRequestCount[bundleName] = count + 1;
    }

    public void unloadAllBundles()
    {
        foreach (string bundleName in new List<string>(m_loadedBundles.Keys))
        {
            if (!isKept(bundleName))
            {
                unloadBundle(bundleName);
            }
        }
    }

    /// <summary>
    /// Gives back one load of the bundle once no heavy load runs, and unloads it when it was the
    /// last one and the bundle is not kept.
    /// </summary>
    public void delayedUnloadBundle(string bundleName)
    {
        StartCoroutine(delayedRelease(bundleName));
    }

    /// <summary>
    /// Each bundle is a zip of its own assets (BuildStates lists no dependencies), so a bundle has
    /// no dependencies to unload.
    /// </summary>
    public void delayedUnloadDependencies(string bundleName)
    {
    }

    /// <summary>
    /// Opens the kept bundles that are cached but not loaded yet, so the next scene finds them
    /// loaded.
    /// </summary>
    public void beginPreloading()
    {
        foreach (string bundleName in s_keptBundles)
        {
            if (!m_loadedBundles.ContainsKey(bundleName) && File.Exists(CachedLocalPath(bundleName + BundleExtension)))
            {
                ABLoader loader = new ABLoader();
                StartCoroutine(loader.load(bundleName, string.Empty, null, false, true));
            }
        }
    }

    private IEnumerator delayedRelease(string bundleName)
    {
        yield return null;
        while (inLoadHeavyCodeSegment)
        {
            yield return null;
        }

        int count;
        if (!m_bundleRequestCount.TryGetValue(bundleName, out count))
        {
            yield break;
        }
        m_bundleRequestCount[bundleName] = count - 1;
        if (count <= 1 && !isKept(bundleName))
        {
            unloadBundle(bundleName);
        }
    }

    private void unloadBundle(string bundleName)
    {
        AssetBundle bundle;
        if (m_loadedBundles.TryGetValue(bundleName, out bundle) && bundle != null)
        {
            bundle.Unload(false);
        }
        m_loadedBundles.Remove(bundleName);
        m_bundleRequestCount.Remove(bundleName);
        // The shared request still holds the unloaded bundle; the next load must open it anew.
        ABLoader.DisposeBundleRequestWWW(CachedLocalUrl(bundleName + BundleExtension));
    }
}
