/*
 * Plays background music on one dedicated AudioSource and sound effects on a fixed pool of ten
 * AudioSources, all added to this object in Awake. Clips are looked up by trimmed name in two
 * dictionaries built from the inspector lists. Music changes go through PlayBGMWithFade, which
 * either starts the clip at once or records a fade that UpdateBGMusic advances each frame; the
 * fade timers and m_nextSoundClip are shared between those two methods. Effects are gated by
 * enableSFX and a per-clip play chance, then placed by a channel search that reuses a channel,
 * fills a free one or takes over the least important one. The static Active is set by the first
 * instance, which also survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public SoundClipList backgroundMusicList;
    public SoundClipList soundClipList;

    [HideInInspector]
    public Dictionary<string, SoundClip> bgSoundClipMap; //<clipname, SoundClip>
    private Dictionary<string, SoundClip> effectSoundClipMap; //<clipname, SoundClip>

    private AudioSource bgmSource;                             //BGM channel
    private AudioSource[] sfxChannel;                          //sfx channel
    private string lastMusicName;
    public static SoundManager Active = null;

    public float sfxVolume = 1f;
    public float bgmVolume = 1f;

    /// <summary>
    /// Fixed pool size; after Awake, sfxChannel always holds this many sources.
    /// </summary>
    private int sfxChannelsNumber = 10;

    private string loadingMusicName;
    /// <summary>
    /// When true, PlayBGMWithFade records the requested name and returns before touching the
    /// source.
    /// </summary>
    private bool isLoadingBGMusic;

    //=======Music Fade
    private enum FadeMode
    {
        None,
        FadeIn,
        FadeOut,
    }

    /// <summary>
    /// UpdateBGMusic changes the music volume only while this is FadeOut or FadeIn.
    /// </summary>
    private FadeMode m_fadeMode = FadeMode.None;
    private float m_fadeOutTime;
    private float m_fadeOutTimer;
    private float m_fadeInTime;
    private float m_fadeInTimer;
    private bool m_isLoop;
    /// <summary>
    /// Clip to start once a fade-out finishes.
    /// </summary>
    private AudioClip m_nextSoundClip = null;
    //=======Music Fade

    public static bool enableBGM = true;
    /// <summary>
    /// Both flags are static, so every instance shares them; the properties below wrap them.
    /// </summary>
    public static bool enableSFX = true;
    public bool EnableSFX
    {
        set { enableSFX = value; }
        get { return enableSFX; }
    }

    public bool EnableBGM
    {
        set
        {
            // Turning music off stops the current track at once; turning it back on restarts
            // lastMusicName with a 0.1 second fade-in and no fade-out.
            if (enableBGM == true && value == false)
            {
                if (bgmSource != null && bgmSource.isPlaying)
                {
                    bgmSource.Stop();
                }
            }
            else if (enableBGM == false && value == true && bgmSource != null)
            {
                PlayBGMWithFade(lastMusicName, 0.1f, 0);
            }
            // The flag is assigned last because the branches above compare its old value with the
            // new one.
            enableBGM = value;
        }
        get
        {
            return enableBGM;
        }
    }

    private void PlayBGMWithFade(string clipName, float fadeInTime, float fadeOutTime)
    {
        if (bgSoundClipMap == null)
        {
            BuildDictionary();
        }

        string soundName = null;

        SoundClip backgroundClip = null;
        SoundClipList clipList = this.backgroundMusicList;
        soundName = clipName;
        if (clipList != null)
        {
            int _scListLength = clipList.soundList.Length;
            if (_scListLength > 0)
            {
                // When the music list has entries, an empty or unknown name logs an error and
                // aborts; map keys were trimmed when built, but clipName is looked up exactly as
                // given.
                if (string.IsNullOrEmpty(soundName) || !bgSoundClipMap.ContainsKey(soundName))
                {
                    Debug.LogError("the error music name is : " + soundName);
                    return;
                }
                backgroundClip = bgSoundClipMap[soundName];
            }
        }
        if (soundName == null)
        {
            Debug.Log("[BG Music] Music not found: " + clipName);
            return;
        }

        // The requested name is recorded even when the loading flag then causes an early return.
        loadingMusicName = soundName;
        if (isLoadingBGMusic)
        {
            return;
        }

        // Recreates the music source with the same settings as Awake if it is missing.
        if (bgmSource == null)
        {
            bgmSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            bgmSource.loop = false;
            bgmSource.volume = bgmVolume;
            bgmSource.playOnAwake = false;
            bgmSource.priority = 100;

        }     
        
        if (bgmSource)
        {
            // While a track is playing, a zero fade-out switches clips at once; otherwise the new
            // clip waits in m_nextSoundClip until UpdateBGMusic finishes the fade-out.
            if (bgmSource.isPlaying)
            {
                m_fadeOutTime = fadeOutTime;
                m_fadeInTime = fadeInTime;
                m_fadeOutTimer = 0;
                m_fadeInTimer = 0;
                if (m_fadeOutTime <= 0)
                {
                    bgmSource.clip = backgroundClip.Clip;
                    if (m_fadeInTime <= 0)
                    {
                        bgmSource.volume = bgmVolume;
                        bgmSource.loop = m_isLoop;
                        bgmSource.Play();
                        m_fadeMode = FadeMode.None;
                    }
                    else
                    {
                        // Starting at volume 0 in FadeIn mode lets UpdateBGMusic raise it to
                        // bgmVolume over m_fadeInTime.
                        bgmSource.volume = 0;
                        bgmSource.loop = m_isLoop;
                        bgmSource.Play();
                        m_fadeMode = FadeMode.FadeIn;
                    }
                }
                else
                {
                    m_nextSoundClip = backgroundClip.Clip;
                    m_fadeMode = FadeMode.FadeOut;
                }
            }
            else
            {
                // With nothing playing there is no fade-out: the clip starts now, either at full
                // volume or from silence for a fade-in.
                m_fadeInTime = fadeInTime;
                m_fadeInTimer = 0;
                bgmSource.clip = backgroundClip.Clip;
                if (m_fadeInTime <= 0)
                {
                    bgmSource.volume = bgmVolume;
                    bgmSource.loop = m_isLoop;
                    bgmSource.Play();
                    m_fadeMode = FadeMode.None;
                }
                else
                {
                    bgmSource.volume = 0;
                    bgmSource.loop = m_isLoop;
                    bgmSource.Play();
                    m_fadeMode = FadeMode.FadeIn;
                }
            }
        }
    }

    void Awake()
    {
        // Only the first instance becomes Active and is kept across scene loads; a later instance
        // still builds its own channels and dictionaries.
        if (Active == null)
        {
            Active = this;
            DontDestroyOnLoad(transform.gameObject);
        }

        sfxChannel = new AudioSource[sfxChannelsNumber];

        for (int i = 0; i < sfxChannelsNumber; i++)
        {
            sfxChannel[i] = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            sfxChannel[i].volume = sfxVolume;
            // Pool sources start at priority 128 and take each clip's _priority when assigned,
            // while the music source uses 100; in Unity a lower number means more important.
            sfxChannel[i].priority = 128;
        }


        if (bgmSource == null)
        {
            bgmSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            bgmSource.loop = false;
            bgmSource.volume = bgmVolume;
            bgmSource.playOnAwake = false;
            bgmSource.priority = 100;

        }

        BuildDictionary();
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        // Clears Active so callers that check it find no manager once this object is gone.
        Active = null;
    }


    void BuildDictionary()
    {
        effectSoundClipMap = new Dictionary<string, SoundClip>();
        foreach (SoundClip _clip in soundClipList.soundList)
        {
            // Clips without a name are skipped; when two names are equal after trimming, the first
            // entry wins, since Dictionary.Add throws on a repeated key and the catch logs it and
            // moves on.
            if (_clip._name == null)
            {
                Debug.LogError("sound clip list");
                continue;
            }
            try
            {
                effectSoundClipMap.Add(_clip._name.Trim(), _clip);
            }
            catch
            {
                Debug.LogError("Duplicated sound name: " + _clip._name);
                continue;
            }
        }

        bgSoundClipMap = new Dictionary<string, SoundClip>();
        foreach (SoundClip _clip in backgroundMusicList.soundList)
        {
            // Same rules for music, except that unnamed entries are skipped without a log.
            if (_clip._name == null)
            {
                continue;
            }
            try
            {
                bgSoundClipMap.Add(_clip._name.Trim(), _clip);
            }
            catch
            {
                Debug.LogError("Duplicated sound name: " + _clip._name);
                continue;
            }
        }

    }

    /// <summary>
    /// 播放后台音乐
    /// </summary>
    /// <param name="clipName">播放背景音乐名称</param>
    /// <param name="fadeOutTime">淡出时间,这首背景音乐在另一首即将播放时的淡出时间,放最常用值0.3。值范围最好在0~1</param>
    /// <param name="fadeInTime">淡入时间,即将播放背景音乐时这首背景音乐的淡入时间,放最常用值1.5。值范围最好在0~1</param>
    /// <param name="isLoop">是否循环播放</param>
    public void PlayBGM(string clipName, float fadeOutTime = 1f, float fadeInTime = 0.5f, bool isLoop = true)
    {
        // A request for the track already recorded as last is ignored, so repeated calls don't
        // restart it.
        if (lastMusicName == clipName)
        {
            return;
        }
        // The loop flag and name are stored even while music is disabled, so turning EnableBGM on
        // later starts this track.
        m_isLoop = isLoop;
        lastMusicName = clipName;
        if (clipName == null)
        {
            Debug.LogError("PlayBGM name is null");
            return;
        }
        if (enableBGM)
        {
            // The argument order changes here: PlayBGMWithFade takes the fade-in time before the
            // fade-out time.
            PlayBGMWithFade(clipName, fadeInTime, fadeOutTime);
        }
        else
        {
            // With music disabled nothing starts; the source's clip and the loading state are
            // cleared.
            bgmSource.clip = null;
            loadingMusicName = null;
            isLoadingBGMusic = false;
        }
    }

    /// <summary>
    /// 停止后台音乐
    /// </summary>
    /// <param name="_fadeTime">淡出时间</param>
    public void StopBGM(float _fadeTime)
    {
        // Clearing lastMusicName lets PlayBGM start the same track again later.
        lastMusicName = string.Empty;
        if (enableBGM)
        {
            StartCoroutine(StopBGMWithFade(_fadeTime));
        }
    }

    private IEnumerator StopBGMWithFade(float _fadeTime)
    {
        if (bgmSource && bgmSource.isPlaying)
        {
            // Volume falls linearly from bgmVolume to 0; for example, with 2 seconds and bgmVolume
            // 1 the volume is 0.75 after 0.5 s. A fade time of 0 or less skips the loop and stops
            // at once.
            float _time = _fadeTime;
            while (_time > 0.0f)
            {
                bgmSource.volume = _time / _fadeTime * bgmVolume;
                _time -= Time.deltaTime;
                yield return null;
            }
            bgmSource.Stop();
        }
        loadingMusicName = null;
    }

    public void StopSoundEffect(string name)
    {
        SoundClip audio;
        // An unknown name leaves audio null, so the same log branch covers missing names and null
        // entries.
        effectSoundClipMap.TryGetValue(name, out audio);
        if (audio == null)
        {
            Debug.LogError("StopSoundEffect clip is null");
            return;
        }
        StopSoundEffect(audio);
    }

    private void StopSoundEffect(SoundClip audioToStop)
    {
        for (int i = 0; i < sfxChannelsNumber; i++)
        {
            // Every channel holding that clip is stopped, not just the first one found.
            if (sfxChannel[i].clip == audioToStop.Clip)
            {
                sfxChannel[i].Stop();
            }
        }
    }

    public AudioSource PlaySoundEffect(string name, Vector3 pos)
    {
        float vol = 1f;

        if (name == null || name == string.Empty)
        {
            return null;
        }
        //probably need some code to be more efficient but this will do as a precaution
        GameObject camera = Camera.main.gameObject;

        // Distance is measured on the horizontal plane only, with both heights set to zero.
        Vector3 posCam = camera.transform.position;
        posCam.y = 0;
        pos.y = 0;

        float distance = Vector3.Distance(posCam, pos);

        // Volume drops by 1/30 per unit of distance and is clamped to 0.1..1; for example, 15
        // units away gives 0.5, and 40 units gives the floor of 0.1.
        vol = 1f - distance / 30f;

        if (vol < 0.1f)
        {
            vol = 0.1f;
        }
        else if (vol > 1f)
        {
            vol = 1f;
        }

        return PlaySoundEffect(name, false, vol * sfxVolume);
    }

    public AudioSource PlaySoundEffect(string name)
    {
        return PlaySoundEffect(name, false, sfxVolume);
    }

    public AudioSource PlaySoundEffect(string name, bool loop)
    {
        // This overload passes volume 1 and does not scale by sfxVolume.
        return PlaySoundEffect(name, loop, 1);
    }

    public AudioSource PlaySoundEffect(string name, bool loop, float volume)
    {
        if (!enableSFX)
        {
            return null;
        }
        if (name == null)
        {
            return null;
        }
        if (name == string.Empty)
        {
            return null;
        }

        // Names are trimmed to match the trimmed dictionary keys.
        name = name.Trim();

        if (effectSoundClipMap == null)
        {
            BuildDictionary();
        }
        if (!effectSoundClipMap.ContainsKey(name))
        {
            return null;
        }

        SoundClip _audio = effectSoundClipMap[name];

        // _rate acts as a percent chance: below 100, a roll of 0..99 above _rate skips the sound,
        // so _rate 30 plays on rolls 0..30, which is 31 out of 100.
        if (_audio._rate < 100)
        {
            int _rate = UnityEngine.Random.Range(0, 100);
            if (_rate > _audio._rate)
            {
                return null;
            }
        }
        // The final volume is the caller's volume times the clip's own _clipVolume.
        return PlaySoundEffect(_audio, loop, volume * _audio._clipVolume);
    }

    private AudioSource PlaySoundEffect(SoundClip soundClip, bool loop, float volume)
    {
        if (enableSFX)
        {
            if (soundClip.Clip)
            {
                int i = 0;
                int less_priority = 0;
                // The first pass looks for a channel already holding this clip by name. With
                // _repeate 0 that channel is reused (restarted only if idle) and returned even
                // while playing, so the clip never overlaps itself; otherwise only an idle holder
                // is reused, and a busy one lets the search go on.
                while (i < sfxChannelsNumber)
                {
                    // Empty channels are passed over here; the second pass fills them.
                    if (sfxChannel[i].clip == null)
                    {

                    }
                    else if (sfxChannel[i].clip.name == soundClip.Clip.name)
                    {
                        if (soundClip._repeate == 0)
                        {
                            if (!sfxChannel[i].isPlaying)
                            {
                                sfxChannel[i].volume = volume;
                                sfxChannel[i].Play();
                            }
                            return sfxChannel[i];
                        }
                        else
                        {
                            if (!sfxChannel[i].isPlaying)
                            {
                                sfxChannel[i].volume = volume;
                                sfxChannel[i].Play();
                                return sfxChannel[i];
                            }
                        }
                    }

                    i++;
                }
                i = 0;
                // The second pass takes the first idle channel and sets its clip, loop, priority
                // and volume; along the way it tracks the channel with the highest priority
                // number.
                while (i < sfxChannelsNumber)
                {
                    if (!sfxChannel[i].isPlaying)
                    {

                        sfxChannel[i].clip = soundClip.Clip;
                        sfxChannel[i].loop = loop;
                        sfxChannel[i].priority = soundClip._priority;
                        sfxChannel[i].volume = volume;
                        sfxChannel[i].Play();
                        return sfxChannel[i];

                    }

                    if (sfxChannel[less_priority].priority < sfxChannel[i].priority)
                    {
                        less_priority = i;
                    }

                    i++;
                }

                // The loop ends without returning only when every channel was busy, so the tracked
                // channel is stopped and taken over.
                if (i == sfxChannelsNumber)
                {
                    sfxChannel[less_priority].Stop();
                    sfxChannel[less_priority].clip = soundClip.Clip;
                    sfxChannel[less_priority].loop = loop;
                    sfxChannel[less_priority].priority = soundClip._priority;
                    sfxChannel[less_priority].volume = volume;
                    sfxChannel[less_priority].Play();
                    return sfxChannel[less_priority];
                }
            }
        }
        return null;
    }
    #region update
    void Update()
    {
        UpdateBGMusic();
    }
    private void UpdateBGMusic()
    {
        if (m_fadeMode == FadeMode.FadeOut)
        {
            m_fadeOutTimer += Time.deltaTime;
            // Volume ramps from bgmVolume down to 0 over m_fadeOutTime; for example, a 1 s
            // fade-out with bgmVolume 0.8 gives 0.4 at 0.5 s.
            bgmSource.volume = (1 - (m_fadeOutTimer / m_fadeOutTime)) * bgmVolume;
            if (m_fadeOutTimer >= m_fadeOutTime)
            {
                bgmSource.clip = m_nextSoundClip;
                bgmSource.loop = m_isLoop;
                bgmSource.Play();
                // Once faded out, the queued clip starts, either from silence for a fade-in or
                // directly at bgmVolume.
                if (m_fadeInTime > 0)
                {
                    m_fadeMode = FadeMode.FadeIn;
                    m_fadeOutTimer = 0;
                    bgmSource.volume = 0;
                }
                else
                {
                    m_fadeMode = FadeMode.None;
                    bgmSource.volume = bgmVolume;
                }
            }
        }
        else if (m_fadeMode == FadeMode.FadeIn)
        {
            m_fadeInTimer += Time.deltaTime;
            // For example, a 0.5 s fade-in reaches half of bgmVolume at 0.25 s; at or past the end
            // the volume is set to exactly bgmVolume.
            bgmSource.volume = (m_fadeInTimer / m_fadeInTime) * bgmVolume;
            if (m_fadeInTimer >= m_fadeInTime)
            {
                m_fadeMode = FadeMode.None;
                m_fadeInTimer = 0;
                bgmSource.volume = bgmVolume;
            }
        }
    }
    #endregion
}
