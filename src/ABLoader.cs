/*
 * Loads assets from Unity asset bundles through cached local URLs, keeping one shared WWW per URL
 * in static tables so loads of the same bundle reuse a single request. The load coroutine waits on
 * that WWW and registers the bundle with DownloadManager. For ordinary bundles it also picks an
 * asset by name and type into loadedObject, which the typed properties and callbacks read
 * afterwards. Icon helpers try Resources first, fall back to a bundle, then call a TextureLoaded
 * callback, while loadTable loads a text asset and XORs its bytes into loadedMyTextAsset. Each
 * instance holds only one result, so the static setters make a fresh loader per request.
 */
using System;
using System.Collections;
using UnityEngine;
using static Utility;
using System.Collections.Generic;

public class ABLoader
{
    /// <summary>
    /// Filled only by loadTable, and only when both the loaded text asset and Launcher.test1 are
    /// non-null; otherwise it keeps its earlier value, starting as null.
    /// </summary>
    public MyTextAsset loadedMyTextAsset;

    public delegate void BundleLoadedDelegate(AssetBundle loadedBundle);

    public string loadedString = string.Empty;
    /// <summary>
    /// Both views cast loadedObject with as, so they are null when it is missing or of another
    /// type.
    /// </summary>
    public TextAsset loadedTextAsset { get { return loadedObject as TextAsset; } }
    public Texture loadedTexture { get { return loadedObject as Texture; } }

    public Dictionary<string, object> info = new Dictionary<string, object>();

    public delegate void TextureLoaded(ABLoader l, UITexture tex);
    public delegate void CharDidLoaded(ABLoader l, object[] parameters);

    private string assetName;

    /// <summary>
    /// load leaves this unchanged when the bundle itself is null, but sets it to null when the
    /// bundle is found and the asset is not.
    /// </summary>
    public UnityEngine.Object loadedObject;

    /// <summary>
    /// Returns the text after the last slash, e.g. "a/b/icon" gives "icon"; with no slash
    /// LastIndexOf gives -1, so the whole string comes back.
    /// </summary>
    public static string stripBundlePath(string bundleNameWithDirectory)
    {
        return bundleNameWithDirectory.Substring(bundleNameWithDirectory.LastIndexOf("/") + 1);
    }

    /// <summary>
    /// Keyed by full URL; entries are added by GetBundleRequestWWW and removed only by
    /// DisposeBundleRequestWWW.
    /// </summary>
    private static readonly Dictionary<string, WWW> WWWRequests = new Dictionary<string, WWW>();
    private static readonly Dictionary<string, int> WWWRequestRefCount = new Dictionary<string, int>();

    /// <summary>
    /// Creates the WWW on the first request for a URL and marks it not disposed; later calls return
    /// that same object, even after it has finished downloading.
    /// </summary>
    public static WWW GetBundleRequestWWW(string url)
    {
        if (!WWWRequests.ContainsKey(url))
        {
            WWWRequests[url] = new WWW(url);
            isWWWDisposed[WWWRequests[url]] = false;
        }
        return WWWRequests[url];
    }

    public static void DisposeBundleRequestWWW(string url)
    {
        if (WWWRequests.ContainsKey(url))
        {
            WWW request = WWWRequests[url];
            if (loadedDelegates.ContainsKey(request))
            {
                isWWWDisposed[request] = true;
                isWWWDisposed.Remove(request);
                loadedDelegates[request] = null;
                loadedDelegates.Remove(request);
                request.Dispose();
            }
            WWWRequests.Remove(url);
        }
    }

    private static readonly Dictionary<string, AssetBundleCreateRequest> _assetBundleCreateRequests = new Dictionary<string, AssetBundleCreateRequest>();
    private static readonly Dictionary<string, int> _assetBundleRequestReferenceCount = new Dictionary<string, int>();

    /// <summary>
    /// Per-WWW listener chains; load stores null here for non-dependency loads, and
    /// DisposeLoadCoroutine counts the listeners before disposing.
    /// </summary>
    public static Dictionary<WWW, BundleLoadedDelegate> loadedDelegates = new Dictionary<WWW, BundleLoadedDelegate>();

    public static Dictionary<WWW, bool> isWWWDisposed = new Dictionary<WWW, bool>();

    /// <summary>
    /// Picks a file suffix from the type and returns the first asset name, in GetAllAssetNames
    /// order, that contains the lower-cased object name after a slash plus that suffix; e.g.
    /// TextAsset "Items" matches ".../items.txt" or ".../items.bytes". Returns null when nothing
    /// matches.
    /// </summary>
    private static string findFullPathOfObjectInBundle(AssetBundle bundle, string objectName, Type t = null)
    {
        string suffix = string.Empty;
        string alterSuffix = null;
        if (t == null || t == typeof(GameObject))
        {
            suffix = ".prefab";
        }
        else if (t == typeof(TextAsset))
        {
            suffix = ".txt";
            alterSuffix = ".bytes";
        }
        else if (t == typeof(Texture))
        {
            suffix = ".png";
        }

        foreach (string name in bundle.GetAllAssetNames())
        {
            if (name.Contains("/" + objectName.ToLower() + suffix) || name.Contains("\\" + objectName.ToLower() + suffix))
            {
                return name;
            }
            if ((alterSuffix != null) && name.Contains("/" + objectName.ToLower() + alterSuffix) || name.Contains("\\" + objectName.ToLower() + alterSuffix))
            {
                return name;
            }
        }
        return null;
    }

    /// <summary>
    /// Loads by the found path first; when there is no path, or that load yields null, it retries
    /// with the bare object name, so the result is null only when both attempts fail.
    /// </summary>
    private static UnityEngine.Object loadAssetFromBundle(AssetBundle bundle, string objectName, Type t = null)
    {
        string path = findFullPathOfObjectInBundle(bundle, objectName, t);
        UnityEngine.Object o = null;
        if (!string.IsNullOrEmpty(path))
        {
            o = bundle.LoadAsset(path, t);
        }
        if (o == null)
        {
            o = bundle.LoadAsset(objectName, t);
        }
        return o;
    }

    /// <summary>
    /// Builds the URL the same way load does, so both reach the same cache entry; the shared WWW is
    /// disposed only when it has no listener or exactly one.
    /// </summary>
    public static void DisposeLoadCoroutine(string bundleName, string inputObjectName = "", Type t = null,
        bool sceneBundle = false, bool dependencyBundle = false)
    {
        string bundleFileName = bundleName + ".assetBundle";
        string url = DownloadManager.CachedLocalUrl(bundleFileName);
        if (WWWRequests.ContainsKey(url))
        {
            WWW request = WWWRequests[url];
            if (loadedDelegates.ContainsKey(request))
            {
                // A delegate entry stored as null counts as no other listener, since load stores null
                // before any listener is added.
                if (loadedDelegates[request] == null || loadedDelegates[request].GetInvocationList().Length == 1)
                {
                    DisposeBundleRequestWWW(url);
                }
            }
        }
    }

    /// <summary>
    /// Defaults: type GameObject and object name "loadouter"; an empty bundle name ends at once with
    /// nothing loaded.
    /// </summary>
    public IEnumerator load(string bundleName, string inputObjectName = "", Type t = null,
        bool sceneBundle = false, bool dependencyBundle = false)
    {
        if (t == null)
        {
            t = typeof(GameObject);
        }
        if (string.IsNullOrEmpty(inputObjectName))
        {
            inputObjectName = "loadouter";
        }
        if (string.IsNullOrEmpty(bundleName))
        {
            yield break;
        }

        // The ".assetBundle" suffix and CachedLocalUrl must stay in step with
        // DisposeLoadCoroutine, or disposal would look up a different cache key.
        string bundleFileName = bundleName + ".assetBundle";

        string url = DownloadManager.CachedLocalUrl(bundleFileName);

        WWW www = ABLoader.GetBundleRequestWWW(url);
        // Dependency and scene bundles are only awaited and registered; only the remaining branch
        // extracts an asset into loadedObject.
        if (dependencyBundle)
        {
            // Yielding a WWW suspends the coroutine until the download completes; errors and null
            // bundles are only logged, so callers must check the result themselves.
            yield return www;
            if (www.assetBundle != null)
            {
                Debug.Log("loaded assetbundle:" + bundleFileName);
                DownloadManager.Instance.addBundleRequestCount(bundleName, www.assetBundle);
            }
            else
            {
                if (www.error != null)
                {
                    Debug.Log(string.Format("load bundle {0} via WWW: ERROR {1}", bundleFileName, www.error));
                }
                else
                {
                    Debug.Log(string.Format("load bundle {0} via WWW: ERROR LOAD ASSETBUNDLE NULL", bundleFileName));
                }
            }
            if (isWWWDisposed.ContainsKey(www) && isWWWDisposed[www])
            {
                isWWWDisposed.Remove(www);
            }

        }
        else
        {
            if (!loadedDelegates.ContainsKey(www))
            {
                loadedDelegates[www] = null;
            }

            if (sceneBundle)
            {
                yield return www;
                if (www.assetBundle != null)
                {
                    DownloadManager.Instance.addBundleRequestCount(bundleName, www.assetBundle);
                }
                else
                {
                    if (www.error != null)
                    {
                        Debug.Log(string.Format("load bundle {0} via WWW: ERROR {1}", bundleFileName, www.error));
                    }
                    else
                    {
                        Debug.Log(string.Format("load bundle {0} via WWW: ERROR LOAD ASSETBUNDLE NULL", bundleFileName));
                    }
                }
            }
            else
            {
                yield return www;
                if (www.assetBundle != null)
                {
                    DownloadManager.Instance.addBundleRequestCount(bundleName, www.assetBundle);
                    // Registers the bundle before extracting; the assignment overwrites
                    // loadedObject even when no matching asset is found.
                    loadedObject = loadAssetFromBundle(www.assetBundle, inputObjectName, t);
                }
                else
                {
                    if (www.error != null)
                    {
                        Debug.Log(string.Format("load bundle {0} via WWW: ERROR {1}", bundleFileName, www.error));
                    }
                    else
                    {
                        Debug.Log(string.Format("load bundle {0} via WWW: ERROR LOAD ASSETBUNDLE NULL", bundleFileName));
                    }
                }
            }

            if (isWWWDisposed.ContainsKey(www) && isWWWDisposed[www])
            {
                isWWWDisposed.Remove(www);
            }
        }
    }

    /// <summary>
    /// The reset runs before unloadAllBundles, so its effect applies to that unload; temporary
    /// bundles are released first of all.
    /// </summary>
    public IEnumerator loadScene(string bundleName)
    {
        DownloadManager.releaseTempBundles();
        if (bundleName == "RecruitScene" && !NPCSpawner.cacheNPC)
        {
            DownloadManager.resetKeepBundle();
        }

        DownloadManager.Instance.unloadAllBundles();

        // Passes sceneBundle as true, so the bundle is only awaited and registered, and no asset
        // is extracted.
        yield return CoroutineContainer.StartCoroutine(load(bundleName, string.Empty, null, true));
    }

    /// <summary>
    /// Both unloads are delayed calls on DownloadManager; the static WWW cache is not touched here.
    /// </summary>
    public static void unloadScene(string bundleName)
    {
        DownloadManager.Instance.delayedUnloadBundle(bundleName);
        DownloadManager.Instance.delayedUnloadDependencies(bundleName);
    }

    /// <summary>
    /// Tries Resources at "bundleName/strippedName" first and loads the texture from the bundle of
    /// the same name only when that is null. The callback runs in both cases, even when nothing
    /// loaded, so loadedTexture may be null or an earlier value.
    /// </summary>
    private IEnumerator loadIconFromBundle(string bundleName, string iconName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        string strippedObjectName = iconName.Substring(iconName.LastIndexOf("/") + 1);
        Texture t = Resources.Load<Texture>(string.Format("{0}/{1}", bundleName, strippedObjectName));

        if (t != null) { loadedObject = t; }
        else
        {
            yield return CoroutineContainer.StartCoroutine(load(bundleName, strippedObjectName, typeof(Texture)));
        }

        if (callback != null)
            callback(this, targetTex);
    }

    /// <summary>
    /// Looks only in Resources, never in a bundle; the callback still runs when nothing is found.
    /// </summary>
    private IEnumerator loadIconFromLocation(string bundleName, string iconName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        string strippedObjectName = iconName.Substring(iconName.LastIndexOf("/") + 1);
        Texture t = Resources.Load<Texture>(string.Format("{0}/{1}", bundleName, strippedObjectName));

        if (t != null) { loadedObject =  t; }
        
        if (callback != null)
            callback(this, targetTex);
        yield break;
    }

    /// <summary>
    /// Each wrapper fixes the bundle or folder name; every one except loadGuildIcon goes through
    /// loadIconFromBundle.
    /// </summary>
    public IEnumerator loadLoadingTexture(string texName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        yield return CoroutineContainer.StartCoroutine(loadIconFromBundle("LoadingScreen", texName, callback, targetTex));
    }

    public IEnumerator loadSkillIcon(string iconName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        yield return CoroutineContainer.StartCoroutine(loadIconFromBundle("SkillIcons", iconName, callback, targetTex));
    }

    public IEnumerator loadIllustration(string iconName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        yield return CoroutineContainer.StartCoroutine(loadIconFromBundle("Illustration", iconName, callback, targetTex));
    }

    public IEnumerator loadRecruitHeadIcon(string iconName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        yield return CoroutineContainer.StartCoroutine(loadIconFromBundle("RecruitHeadIcon", iconName, callback, targetTex));
    }

    public IEnumerator loadRolePic(string iconName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        yield return CoroutineContainer.StartCoroutine(loadIconFromBundle("RolePic", iconName, callback, targetTex));
    }

    public IEnumerator loadPortrait(string iconName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        yield return CoroutineContainer.StartCoroutine(loadIconFromBundle("HeadIcon", iconName, callback, targetTex));
    }

    public IEnumerator loadItemIcon(string iconName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        yield return CoroutineContainer.StartCoroutine(loadIconFromBundle("ItemIcon", iconName, callback, targetTex));
    }

    public IEnumerator loadGuildIcon(string iconName, TextureLoaded callback = null, UITexture targetTex = null)
    {
        yield return CoroutineContainer.StartCoroutine(loadIconFromLocation("GuildIcon", iconName, callback, targetTex));
    }

    /// <summary>
    /// Skips the load when the texture already shows an asset with the stripped name, e.g.
    /// "heads/hero01" against a texture named "hero01". A new loader per call keeps concurrent icon
    /// loads from sharing one loadedObject, and the callback assigns even a null texture.
    /// </summary>
    public static void setPortrait(UITexture targetTex, string iconName)
    {
        string strippedObjectName = iconName.Substring(iconName.LastIndexOf("/") + 1);
        if (targetTex.mainTexture != null && targetTex.mainTexture.name.Equals(strippedObjectName))
        {
            return;
        }

        ABLoader loader = new ABLoader();
        CoroutineContainer.StartCoroutine(
        loader.loadPortrait(iconName, delegate(ABLoader l, UITexture tex)
        {
            tex.mainTexture = l.loadedTexture;
        },
        targetTex));
    }

    /// <summary>
    /// Same flow as setPortrait, using the ItemIcon bundle.
    /// </summary>
    public static void setItemIcon(UITexture targetTex, string iconName)
    {
        string strippedObjectName = iconName.Substring(iconName.LastIndexOf("/") + 1);
        if (targetTex.mainTexture != null && targetTex.mainTexture.name.Equals(strippedObjectName))
        {
            return;
        }

        ABLoader loader = new ABLoader();
        CoroutineContainer.StartCoroutine(
        loader.loadItemIcon(iconName, delegate(ABLoader l, UITexture tex)
        {
            tex.mainTexture = l.loadedTexture;
        },
        targetTex));
    }

    /// <summary>
    /// Same flow as setPortrait, but the guild icon comes from Resources only.
    /// </summary>
    public static void setGuildIcon(UITexture targetTex, string iconName)
    {
        string strippedObjectName = iconName.Substring(iconName.LastIndexOf("/") + 1);
        if (targetTex.mainTexture != null && targetTex.mainTexture.name.Equals(strippedObjectName))
        {
            return;
        }

        ABLoader loader = new ABLoader();
        CoroutineContainer.StartCoroutine(
        loader.loadGuildIcon(iconName, delegate (ABLoader l, UITexture tex)
        {
            tex.mainTexture = l.loadedTexture;
        },
        targetTex));
    }

    /// <summary>
    /// Loads the stripped name from the "Tables" bundle as a TextAsset.
    /// </summary>
    public IEnumerator loadTable(string tableName)
    {
        string strippedObjectName = tableName.Substring(tableName.LastIndexOf("/") + 1);
        yield return CoroutineContainer.StartCoroutine(load("Tables", strippedObjectName, typeof(TextAsset)));

        TextAsset ta = loadedObject as TextAsset;

        // decrypt table
        if (ta != null && Launcher.test1 != null)
        {
            // Each byte is XORed with the key byte at i modulo the key length, so the key repeats
            // along the data; the result is decoded as UTF-16 little-endian through
            // Encoding.Unicode.
            byte[] data = ta.bytes;
            byte[] newdata = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                newdata[i] = data[i];
                newdata[i] = (byte)(newdata[i] ^ Launcher.test1[i % Launcher.test1.Length]);
            }

            loadedMyTextAsset = new MyTextAsset();
            loadedMyTextAsset.text = System.Text.Encoding.Unicode.GetString(newdata, 0, newdata.Length);
        }
    }
}
