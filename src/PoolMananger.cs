/*
 * A lazily created singleton that caches Resources.Load results in a dictionary keyed by resource
 * path, so each path is loaded once and later requests return the stored object. The two getters
 * share identical logic, and because a null load result is cached too, a missing path keeps
 * returning null without another load. A second dictionary holds objects registered by callers;
 * only removal from it unloads the asset, while removals from the main cache just drop the
 * reference.
 */
using UnityEngine;
using System.Collections;
using System.Resources;
using System;
using System.Collections.Generic;

public class PoolMananger
{
    /// <summary>
    /// Private so that callers go through Instance.
    /// </summary>
    private PoolMananger() { }



    private int poolCount = 300;
    public int PoolCount
    {
        get { return poolCount; }
        set { poolCount = value; }
    }
    public string currentResouceRoot = default(string);
    public string CurrentResouceRoot
    {
        get { return currentResouceRoot; }
        set { currentResouceRoot = value; }
    }


    #region 公共资源

    /// <summary>
    /// 所有公共GameObject,有前缀Prefab
    /// </summary>
    private Dictionary<string, UnityEngine.Object> commonGameObject = new Dictionary<string, UnityEngine.Object>();


    /// <summary>
    /// 所有公共GameObject,有前缀Prefab
    /// </summary>
    private Dictionary<string, UnityEngine.Object> globelObject = new Dictionary<string, UnityEngine.Object>();
    #endregion

    private static PoolMananger instance;

    public static PoolMananger Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PoolMananger();
            }
            return instance;
        }
    }

    /// <summary>
    /// 根据资源名得到公用资源, key '必需'有前缀Prefab
    /// </summary>
    /// <param name="resourcePath"> name-格式(fiolderName/key)</param>
    /// <returns></returns>
    public UnityEngine.Object GetCommonObjectByName(string resourcePath)
    {
        UnityEngine.Object obj = default(UnityEngine.Object);
        //如果有直接返回
        if (commonGameObject.ContainsKey(resourcePath))
        {

            obj = commonGameObject[resourcePath];
        }
        else
        {
            //没有生成一个新的
            UnityEngine.Object temp = Resources.Load(resourcePath);
            // Caches the result even when it is null; AddCommonGameObject keeps the first value
            // for a key.
            AddCommonGameObject(resourcePath, temp);
            obj = temp;
        }
        return obj;
    }
    /// <summary>
    /// 根据资源名得到公用资源,其中可以有前缀(Prefab),Key下有后缀名(结尾不包含.cs)
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public UnityEngine.Object CommonGameObjectByName(string key)
    {
        UnityEngine.Object obj = default(UnityEngine.Object);
        //如果有直接返回
        if (commonGameObject.ContainsKey(key))
        {

            obj = commonGameObject[key];
        }
        else
        {


            //没有生成一个新的

            UnityEngine.Object temp = Resources.Load(key);

            AddCommonGameObject(key, temp);
            obj = temp;
        }

        return obj;
    }

    /// <summary>
    /// 向容器中增加一个公共gameobject
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public void AddCommonGameObject(string name, UnityEngine.Object value)
    {
        // The first value stored for a name wins; later adds with the same name are ignored rather
        // than replacing it.
        if (!commonGameObject.ContainsKey(name))
        {
            commonGameObject.Add(name, value);
        }
    }


    /// <summary>
    /// 向容器中增加一个公共gameobject
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public void AddGlobelObject(string name, UnityEngine.Object value)
    {
        if (!globelObject.ContainsKey(name))
        {
            globelObject.Add(name, value);
        }
    }


    /// <summary>
    /// 删除一个公用变量
    /// </summary>
    public void DestroyGlobelObject(string name)
    {
        // A missing name does nothing; otherwise the asset is unloaded before its entry is
        // removed.
        if (globelObject.ContainsKey(name))
        {
            UnityEngine.Object temp = globelObject[name];
            Resources.UnloadAsset(temp);
            globelObject.Remove(name);
        }
    }

    /// <summary>
    /// 删除所有公共对象
    /// </summary>
    public void DestroyAllCommonObject()
    {
        // Keys are copied first because removing from a Dictionary while enumerating its Keys
        // throws InvalidOperationException.
        ArrayList keys = new ArrayList();
        foreach (string item in commonGameObject.Keys)
        {
            keys.Add(item);

        }
        for (int i = 0; i < keys.Count; i++)
        {
            string key = (string)keys[i];
            if (commonGameObject.ContainsKey(key))
            {
                UnityEngine.Object temp = commonGameObject[key];

                // Only the cache entry goes; unlike DestroyGlobelObject, nothing is unloaded, and
                // the next getter call loads the path again.
                commonGameObject.Remove(key);


            }
        }



    }


    /// <summary>
    /// 根据Key删除公共对象
    /// </summary>
    /// <param name="key"></param>
    public void DestroyOneCommonObject(string key)
    {
        // A missing key does nothing; the object itself is not unloaded.
        if (commonGameObject.ContainsKey(key))
        {
            UnityEngine.Object temp = commonGameObject[key];
            commonGameObject.Remove(key);
        }
    }

    public void LoadResouceByRoot(string name)
    {
    }
    /// <summary>
    /// Logs each progress value and stores it in initialState only when identy is 0.
    /// </summary>
    private void GetAssetLoadProgress(float theProgress, int identy)
    {
        Debug.Log("Resource ==" + theProgress.ToString());
        if (identy == 0)
        {
            initialState = theProgress;
        }
        else
        {

        }
    }

    private float initialState = 0.0f;

    public void UnloadUnsedAsset()
    {
        
    }



    public List<string> usedIds;
}
