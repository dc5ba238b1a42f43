using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Static helpers shared by the scenes: the sound manager, effects, layers, screen ratios, the
/// battle's skill behaviours and the damage chart they fill.
/// </summary>
public partial class GlobalFunction
{
    /// <summary>
    /// Design resolution the UI was laid out for.
    /// </summary>
    private const float DesignWidth = 1136f;
    private const float DesignHeight = 640f;

    private const string BackgroundMusicListPath = "Sound/BackgroundMusicList";
    private const string SoundClipListPath = "Sound/SoundClipList";
    private const string SoundPath = "Sound/";

    /// <summary>
    /// An effect made with autoDestroy goes away after this many seconds.
    /// </summary>
    private const float EffectLifeTime = 3f;

    #region sound
    /// <summary>
    /// Builds the sound manager at the call, so a caller that does not run the returned coroutine
    /// (PlayBGMLogin.Awake) finds it as well. The clip lists are text assets of clip names; each
    /// clip is Resources/Sound/name.
    /// </summary>
    public static IEnumerator InitSoundManager()
    {
        if (SoundManager.Active == null)
        {
            GameObject go = new GameObject("SoundManager");
            // Inactive until the lists are set, because Awake builds its dictionaries from them.
            go.SetActive(false);
            SoundManager soundManager = go.AddComponent<SoundManager>();
            soundManager.backgroundMusicList = loadSoundClipList(BackgroundMusicListPath);
            soundManager.soundClipList = loadSoundClipList(SoundClipListPath);
            go.SetActive(true);
        }
        return soundManagerReady();
    }

    private static IEnumerator soundManagerReady()
    {
        yield break;
    }

    private static SoundClipList loadSoundClipList(string path)
    {
        SoundClipList list = ScriptableObject.CreateInstance<SoundClipList>();
        TextAsset ta = Resources.Load<TextAsset>(path);
        string[] names = JsonMapper.ToObject<string[]>(ta.text);
        list.soundList = new SoundClip[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            SoundClip clip = new SoundClip();
            clip._name = names[i];
            clip._clip = Resources.Load<AudioClip>(SoundPath + names[i]);
            list.soundList[i] = clip;
        }
        return list;
    }

    public static SoundManager GetSoundManager()
    {
        return SoundManager.Active;
    }
    #endregion

    #region effects and layers
    /// <summary>
    /// Instances of effects made by CreateEffectObjFromResource that are still alive; ClearAllPools
    /// destroys them before a scene change.
    /// </summary>
    private static readonly List<GameObject> s_effectObjects = new List<GameObject>();

    /// <summary>
    /// Makes an instance of an effect prefab that FxPool loaded ("Skill/HitGround" is
    /// Effect/Skill/HitGround). With autoDestroy it is destroyed after EffectLifeTime; without, the
    /// caller owns it.
    /// </summary>
    public static GameObject CreateEffectObjFromResource(string path, Vector3 position, Quaternion rotation, bool autoDestroy = true)
    {
        GameObject effect = Object.Instantiate(FxPool.getEffectPrefab(path), position, rotation) as GameObject;
        if (autoDestroy)
        {
            Object.Destroy(effect, EffectLifeTime);
        }
        s_effectObjects.Add(effect);
        return effect;
    }

    public static void ClearAllPools()
    {
        for (int i = 0; i < s_effectObjects.Count; i++)
        {
            if (s_effectObjects[i] != null)
            {
                Object.Destroy(s_effectObjects[i]);
            }
        }
        s_effectObjects.Clear();
    }

    /// <summary>
    /// Shows the AnimationEffect row's effect at its node of the object (the object itself when the
    /// node is missing). Follow mode 1 keeps it on the node, 2 parents it to the node; direction
    /// mode 1 takes the node's rotation.
    /// </summary>
    public static GameObject ProductAnimEffectToObj(GameObject obj, int effectId, float scale)
    {
        AnimationEffectData effectData = DataTables.GetAnimationEffectData(effectId);
        if (effectData == null)
        {
            Debug.LogWarning("no animation effect " + effectId);
            return null;
        }

        GameObject node = null;
        Actor actor = obj.GetComponent<Actor>();
        if (actor != null && !string.IsNullOrEmpty(effectData.m_NodeName))
        {
            node = actor.GetNodeListByNameFirst(effectData.m_NodeName);
        }
        if (node == null)
        {
            node = obj;
        }

        Quaternion rotation = effectData.m_DirectionMode == 1 ? node.transform.rotation : obj.transform.rotation;
        GameObject effect = CreateEffectObjFromResource(effectData.m_EffectPath, node.transform.position, rotation);
        ChangeParticleScale(effect, scale);
        if (effectData.m_FollowMode == 1 && actor != null)
        {
            actor.AddEffectToActor(effect, node);
        }
        else if (effectData.m_FollowMode == 2)
        {
            effect.transform.parent = node.transform;
        }
        return effect;
    }

    /// <summary>
    /// Scales the size and speed of every particle system under the object.
    /// </summary>
    public static void ChangeParticleScale(GameObject obj, float scale)
    {
        foreach (ParticleSystem particle in obj.GetComponentsInChildren<ParticleSystem>())
        {
            particle.startSize = particle.startSize * scale;
            particle.startSpeed = particle.startSpeed * scale;
        }
    }

    public static void ChangeScale(GameObject obj, float scale)
    {
        ChangeParticleScale(obj, scale);
    }

    /// <summary>
    /// Pauses every particle system under the object and plays them again after time seconds.
    /// </summary>
    public static void ShurikenSystemsPause(GameObject obj, float time)
    {
        foreach (ParticleSystem particle in obj.GetComponentsInChildren<ParticleSystem>())
        {
            particle.Pause();
        }
        if (time > 0)
        {
            Utility.CoroutineContainer.StartCoroutine(playAfter(obj, time));
        }
    }

    private static IEnumerator playAfter(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        if (obj != null)
        {
            ShurikenSystemsPlay(obj);
        }
    }

    public static void ShurikenSystemsPlay(GameObject obj)
    {
        foreach (ParticleSystem particle in obj.GetComponentsInChildren<ParticleSystem>())
        {
            particle.Play();
        }
    }

    public static void SetAllLayer(GameObject obj, int layer)
    {
        Utility.SetLayerRecursively(obj, layer);
    }
    #endregion

    #region input and screen
    /// <summary>
    /// True while the touch being handled is on an NGUI widget.
    /// </summary>
    public static bool IsMouseOverUI
    {
        get { return UICamera.currentTouch != null && UICamera.currentTouch.current != null; }
    }

    public static bool IsInNguiArea()
    {
        return IsMouseOverUI;
    }

    public static bool CheckInputPosInCamera(Vector3 position, Camera camera)
    {
        return camera.pixelRect.Contains(position);
    }

    public static float GetRealResolutionWidthRatio()
    {
        return Screen.width / DesignWidth;
    }

    public static float GetRealResolutionHightRatio()
    {
        return Screen.height / DesignHeight;
    }
    #endregion

    #region damage chart
    /// <summary>
    /// One hero's (or monster's) line in the battle's damage chart.
    /// </summary>
    public class DamageDealerInfo
    {
        public string IconName;
        public int Quality;
        public int Rank;
        public int Level;
        public float DamageDealt;
    }

    /// <summary>
    /// Damage dealt in the current battle, keyed by hero table id, for each side.
    /// </summary>
    public static Dictionary<int, DamageDealerInfo> allyDamageDictionary = new Dictionary<int, DamageDealerInfo>();
    public static Dictionary<int, DamageDealerInfo> enemyDamageDictionary = new Dictionary<int, DamageDealerInfo>();

    /// <summary>
    /// The chart starts empty at the first fight of a battle and adds up over its later waves.
    /// </summary>
    public static void clearDamageCounts(bool isFirstFight)
    {
        if (isFirstFight)
        {
            allyDamageDictionary.Clear();
            enemyDamageDictionary.Clear();
        }
    }

    public static void addDamageCount(Actor attacker, float damage)
    {
        if (attacker == null || attacker.m_roleData == null || attacker.m_roleData.m_data == null || damage <= 0)
        {
            return;
        }
        Dictionary<int, DamageDealerInfo> dictionary = attacker.CompareTag(Global.TAG_MYSELF) ? allyDamageDictionary : enemyDamageDictionary;
        int key = attacker.m_roleData.m_tableID;
        DamageDealerInfo info;
        if (!dictionary.TryGetValue(key, out info))
        {
            info = new DamageDealerInfo();
            info.IconName = attacker.m_roleData.m_data.m_HeadIcon;
            info.Quality = attacker.m_roleData.m_data.m_Quality;
            info.Rank = attacker.m_roleData.m_nAdvanceLevel;
            info.Level = attacker.m_roleData.m_level;
            dictionary[key] = info;
        }
        info.DamageDealt += damage;
    }
    #endregion
}
