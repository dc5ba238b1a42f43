/*
 * Caches effect prefabs loaded through ABLoader in one static dictionary keyed by path, so every
 * caller shares the same loads. Scene-entry methods clear the cache and then start coroutines that
 * load a fixed set of effects. Per-actor preloading reads a JSON table that loadDependencyTable
 * must have parsed first. Loads finish asynchronously, so getEffectPrefab returns a shared empty
 * placeholder if it is asked before a load ends or for one that failed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class FxPool {

    /// <summary>
    /// Created on first access; the instance is needed only because the loadResource coroutines are
    /// instance methods, while all cached data is static.
    /// </summary>
    static FxPool _instance;
    public static FxPool Instance
    {
        get {
            if (_instance == null) {
                _instance = new FxPool();
            }
            return _instance;
        }
    }

    private static Dictionary<string, GameObject> loadedEffectPrefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Stays null until loadDependencyTable reads a non-null text asset; maps actor ID strings to
    /// lists of effect names.
    /// </summary>
    private static JsonData actorFXdependencyData;
    public static GameObject dummy;
    
    
    
    /// <summary>
    /// Waits for the loader to finish before parsing; if no text asset came back, any earlier table
    /// is kept.
    /// </summary>
    public static IEnumerator loadDependencyTable() {
        ABLoader loader = new ABLoader();
        yield return Utility.CoroutineContainer.StartCoroutine(
            loader.load("Effects", "fxLib", typeof(TextAsset))
        );
        if(loader.loadedTextAsset != null) {
            actorFXdependencyData = JsonMapper.ToObject(loader.loadedTextAsset.text);
        }
    }
    
    /// <summary>
    /// Drops only the cached references; the main city and battle entries call it first, so their
    /// loads then miss the ContainsKey check and load again.
    /// </summary>
    public static void unloadAllFx() {
        loadedEffectPrefabs.Clear();
    }
    
    public static void enteredMaincity() {
        unloadAllFx();
        Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/HitGround"));
    }
    
    /// <summary>
    /// Example: battle_type 2 starts five loads, the four shared ones plus fangyuta_baodian; the
    /// default -1 starts only the four.
    /// </summary>
    public static void enteredBattle(int battle_type = -1) {
        unloadAllFx();
        
        Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/SoulEffect1"));
        Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/SoulEffect2"));
        Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/SoulEffect3"));
        Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/Skill_Flash"));
        if(battle_type == 2) {
            Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/fangyuta_baodian"));
        } else if(battle_type == 5) {
            Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/chuansongmen_baodian"));
        }
    }
    
    /// <summary>
    /// Unlike the other entry methods this keeps the current cache, so effects already loaded are
    /// not loaded again.
    /// </summary>
    public static void enteredRecruit() {
        Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/Skill_Flash"));
        Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/Juesezhaomu"));
    }
    
    public static void preloadSkeletonKingFx() {
        Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/Skill_5015101"));
    }
    
    public static void preloadDragonBossFx() {
        Utility.CoroutineContainer.StartCoroutine(Instance.loadResource("Effect/Skill/RunEffect_Small"));
    }

    /// <summary>
    /// Example: actorID 42 looks up key "42"; each string entry in its list starts a load from
    /// bundle prefab, cached under the stripped name, and other entries are skipped.
    /// </summary>
    public void preloadFxOfActor(int actorID, string prefab) {
        string actorIDStr = actorID.ToString();
        if(!Utility.jsonDataContainsKey(actorFXdependencyData, actorIDStr)) {
            return;
        }
        JsonData actorFxList = actorFXdependencyData[actorIDStr];
        int theCount = actorFxList.Count;
        for(int i = 0; i < theCount; ++i) {
            if(actorFxList[i].IsString) {
                string fxName = (string)actorFxList[i];
                Utility.CoroutineContainer.StartCoroutine(loadResource(prefab, ABLoader.stripBundlePath(fxName)));
            }
        }
    }

    public static GameObject getEffectPrefab(string prefabName) {
		string ext = "Effect/" + prefabName;
		string ext1 = ABLoader.stripBundlePath(ext);
        GameObject prefab = null;
		// Tries the full key first, as stored by the one-argument loadResource, then the stripped
		// key used by per-actor preloads.
		if(loadedEffectPrefabs.ContainsKey(ext)) {
            prefab = loadedEffectPrefabs[ext];
		} else if(loadedEffectPrefabs.ContainsKey(ext1)) {
            prefab = loadedEffectPrefabs[ext1];
        }
        if( prefab == null ) {
            Debug.LogWarning(string.Format("prefab with name {0} not properly loaded!", prefabName));
            // The placeholder is made once, kept across scene loads, and returned for every miss,
            // so callers must cope with an empty object.
            if( dummy == null ) {
                dummy = new GameObject("emptyEffect");
            }
            GameObject.DontDestroyOnLoad(dummy);
            return dummy;
        }
        return prefab;
    }

    
    private IEnumerator loadResource(string bundleName, string prefabName)
    {
        if(!loadedEffectPrefabs.ContainsKey(prefabName)) {
            ABLoader loader = new ABLoader();
            yield return Utility.CoroutineContainer.StartCoroutine(
                loader.load(bundleName, prefabName, null)
            );
            // Failed or non-GameObject results add nothing, so a later request tries the load
            // again.
            if(loader.loadedObject as GameObject != null) {
                loadedEffectPrefabs[prefabName] = loader.loadedObject as GameObject;
            }
        }
    }
    
    private IEnumerator loadResource(string prefabName)
    {
        if(!loadedEffectPrefabs.ContainsKey(prefabName)) {
            ABLoader loader = new ABLoader();
            yield return Utility.CoroutineContainer.StartCoroutine(
                loader.load(prefabName, string.Empty, null)
            );
            if(loader.loadedObject as GameObject != null) {
                loadedEffectPrefabs[prefabName] = loader.loadedObject as GameObject;
            }
        }
    }
    
    

}
