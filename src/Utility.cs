using System.Collections;
using System.Collections.Generic;
using static ClientDefine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;

public class Utility
{
    private class CoroutineStarter : MonoBehaviour { }

    private static MonoBehaviour _starter;
    public static MonoBehaviour CoroutineContainer
    {
        get
        {
            if (_starter == null)
            {
                _starter = new GameObject("starter").AddComponent<CoroutineStarter>();
                GameObject.DontDestroyOnLoad(_starter.gameObject);
            }
            return _starter;
        }
    }

    public static bool jsonDataContainsKey(LitJson.JsonData data, string key)
    {
        if (data == null || string.IsNullOrEmpty(key) || !data.IsObject)
            return false;

		IDictionary idic = data as IDictionary;
		if (idic != null && idic.Contains(key))
			return true;
        return false;
    }

    public static DateTime DateTimeFromUnixTime(long unixTime)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime).ToLocalTime();
    }

    public static long DateTimeToUnixTime(DateTime date)
    {
        DateTime anchor = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return Convert.ToInt64((date.ToUniversalTime() - anchor).TotalSeconds);
    }

    public static void SetLayerRecursively(GameObject obj, int newLayer)
    {
        obj.layer = newLayer;
        foreach (Transform child in obj.transform)
            SetLayerRecursively(child.gameObject, newLayer);
    }

    public static void showGridContentInScrollView(UIScrollView scroll, UIGrid grid, int offset, int total)
    {
        float cellH = grid.cellHeight;
        float scrollH = scroll.panel.baseClipRegion.w;
        if (total * cellH < scrollH)
        {
            scroll.SetPosition(UIWidget.Pivot.Top);
            return;
        }

        float offsetTop = Mathf.Clamp((offset * cellH + cellH / 2f - scrollH / 2f) / (total * cellH - scrollH), 0f, 1f);
        scroll.SetPosition(new Vector2(0.5f, 1 - offsetTop));
    }

    public static void showGridContentInScrollView(UIScrollView scroll, int cellH, int offset, int total)
    {
        float scrollH = scroll.panel.baseClipRegion.w;
        if (total * cellH < scrollH)
        {
            scroll.SetPosition(UIWidget.Pivot.Top);
            return;
        }

        float offsetTop = Mathf.Clamp((offset * cellH + cellH / 2f - scrollH / 2f) / (total * cellH - scrollH), 0f, 1f);
        scroll.SetPosition(new Vector2(0.5f, 1 - offsetTop));
    }

    public static void showPraiseGridContentInScrollView(UIScrollView scroll, UIGrid grid, int offset, int total)
    {
        float cellH = grid.cellHeight;
        float scrollH = scroll.panel.baseClipRegion.w;
        if (total * cellH < scrollH)
        {
            scroll.SetPosition(UIWidget.Pivot.Top);
            return;
        }

        float offsetTop = Mathf.Clamp((offset * cellH + cellH - scrollH / 2f) / (total * cellH - scrollH), 0f, 1f);
        scroll.SetPosition(new Vector2(0.5f, 1 - offsetTop));
    }

    public static T DeepClone<T>(T obj)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, obj);
            ms.Position = 0;

            return (T)formatter.Deserialize(ms);
        }
    }

    //------------------------------------------------------------
    // AssetBunle：输出到StreamingAssets目录下
    private static readonly Dictionary<string, int> streamingBundleVersions = new Dictionary<string, int>();

    public static string localCacheFilePath()
    {
        string Path = Application.streamingAssetsPath + "/AB/";
#if UNITY_IPHONE
		Path+="iPhone/";
#elif UNITY_ANDROID
        Path += "Android/";
#endif
        if (!Path.Contains("://"))
            Path = "file://" + Path;

        return Path;
    }

    public static int versionOfStreamedBundle(string bundleName)
    {
        string realBundleName = bundleName.Replace(".assetBundle", string.Empty);
        if (streamingBundleVersions.ContainsKey(realBundleName))
            return streamingBundleVersions[realBundleName];
        return -1;
    }

    public static IEnumerator moveStreamedAssetBundles()
    {
        string bundleVersionPath = System.IO.Path.Combine(Application.streamingAssetsPath, "BM.data");
        if (!bundleVersionPath.Contains("://"))
            bundleVersionPath = "file://" + bundleVersionPath;
        WWW versionRequest = new WWW(bundleVersionPath);

        yield return versionRequest;

        if (!string.IsNullOrEmpty(versionRequest.error))
        {
            Debug.LogError("list request fail: " + versionRequest.error);
            yield break;
        }

        TextAsset ta = versionRequest.assetBundle.LoadAsset("BuildStates") as TextAsset;
        List<BundleBuildState> buildStates = JsonMapper.ToObject<List<BundleBuildState>>(ta.text);

        for (int i = 0; i < buildStates.Count; ++i)
        {
            BundleBuildState buildState = buildStates[i];
            streamingBundleVersions.Add(buildState.bundleName, buildState.version);
            totalSize += (int)buildState.size;
        }

        string fileListPath = System.IO.Path.Combine(Application.streamingAssetsPath, "Bundles.txt");
        if (!fileListPath.Contains("://"))
            fileListPath = "file://" + fileListPath;
        WWW listRequest = new WWW(fileListPath);

        yield return listRequest;

        if (!string.IsNullOrEmpty(listRequest.error))
        {
            Debug.LogError("list request fail: " + listRequest.error);
            yield break;
        }

        JsonData fileNameList = JsonMapper.ToObject(listRequest.text);
        int count = fileNameList.Count;
        for (int i = 0; i < count; i++)
        {
            //检查文件是否已经存在，如果存在就不进行copy动作
            if (File.Exists(DownloadManager.CachedLocalPath(fileNameList[i].ToString())))
            {
                continue;
            }
            yield return DownloadManager.Instance.StartCoroutine(DownloadManager.Instance.WaitDownload(fileNameList[i].ToString(), -1, true, true));
            Debug.Log(string.Format("{0}/{1}", i, count));
            UpdateGameResources.updateDownloadPercentage((float)(i + 1) / (float)count, totalSize);
        }
    }

    /// <summary>
    /// 根据角色id和等级计算战斗力
    /// </summary>
    /// <param name="id"></param>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public static int strOfCharWithLvl(int id, short lvl)
    {
        int total = 0;
        S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRole(id, lvl, false);
        if (role != null)
        {
            total = UIGlobal.CountActorFightValue(role);
        }
        return total;
    }

    static byte[] kBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
    static byte[] ivBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    public static byte[] EncryptBytes(byte[] raw)
    {
        byte[] ret;
        using (Aes aes = Aes.Create())
        {
            aes.Key = kBytes;
            aes.IV = ivBytes;
            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    csEncrypt.Write(raw, 0, raw.Length);
                    csEncrypt.FlushFinalBlock();
                    ret = msEncrypt.ToArray();
                }
            }
        }
        return ret;
    }

    public static byte[] DecryptBytes(byte[] encrypted)
    {
        byte[] outDatas;
        using (Aes aes = Aes.Create())
        {
            aes.Key = kBytes;
            aes.IV = ivBytes;
            ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
            using (MemoryStream msDecrypt = new MemoryStream())
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                {
                    csDecrypt.Write(encrypted, 0, encrypted.Length);
                    csDecrypt.FlushFinalBlock();
                    outDatas = msDecrypt.ToArray();
                }
            }
        }
        return outDatas;
    }
    static int totalSize = 0;

    public delegate void DialogDelegate();
}
