/*
 * Keeps a single persistent instance that owns the network manager, the current player data and
 * the data tables, and exposes them through static accessors that log an error and return null
 * when no instance exists. Awake registers the first instance and destroys later copies.
 * Initialisation runs once: it starts the network and player data, then loads tables in a
 * coroutine that sets isInitOK when done. Each frame updates the network and then the player data,
 * and pause, resume and quit are forwarded to the network layer and the FenriVio SDK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using FenriVio;

public class ClientDataManager : MonoBehaviour
{
    /// <summary>
    /// Tiers of the cross-server competition, 1 the highest.
    /// </summary>
    public enum eCrossLevel
    {
        TK_CrossLevel_Level_1 = 1,
        TK_CrossLevel_Level_2 = 2,
        TK_CrossLevel_Level_3 = 3,
        TK_CrossLevel_Level_4 = 4,
        TK_CrossLevel_Level_5 = 5,
    }

    /// <summary>
    /// Set by initOnceKey; the narrower keys are truncations of the same tick count.
    /// </summary>
    public static long Xorkey8 = 0;
    public static int Xorkey4;
    public static short Xorkey2;
    public static byte Xorkey1;

    public static ClientDataManager s_Instance = null;

    public ClientNetworkManager m_netManager = new ClientNetworkManager();

    public NewPlayerData m_currNewPlayerData = new NewPlayerData();
    public static ClientNetworkManager NetManager
    {
        get
        {
            if (s_Instance != null)
                return s_Instance.m_netManager;
            UnityEngine.Debug.LogError("ClientDataManager is null");
            return null;
        }
    }

    private DataTables m_tableData = new DataTables();

    public static NewPlayerData CurrNewPlayerData
    {
        get
        {
            if(s_Instance != null)
                return s_Instance.m_currNewPlayerData;
            UnityEngine.Debug.LogError("ClientDataManager is null");
            return null;
        }
    }

    private float lastInterval;
    private int frames = 0; 
    private float updateInterval = 1;

	private bool _needInit = true;

	/// <summary>
	/// Setting this to true also clears isInitOK, so readers see the data as not ready until the
	/// table coroutine finishes again.
	/// </summary>
	public bool needInit
	{
		get { return _needInit; }

		set
		{
			_needInit = value;
			if (_needInit)
			{
				isInitOK = false;
			}
		}

	}

	/// <summary>
	/// Seeds keys from the current ticks; the int, short and byte keys keep the low 32, 16 and 8
	/// bits, e.g. ticks ending in 0x12345678 give Xorkey2 0x5678 and Xorkey1 0x78. Float shares the
	/// int key and double shares the long key.
	/// </summary>
	public static void initOnceKey()
	{
		Xorkey8 = System.DateTime.Now.Ticks;
		Xorkey4 = (int)Xorkey8;
		Xorkey2 = (short)Xorkey8;
		Xorkey1 = (byte)Xorkey8;
		
		ObscuredBool.SetNewCryptoKey(Xorkey1);
		ObscuredShort.SetNewCryptoKey(Xorkey2);
		ObscuredInt.SetNewCryptoKey(Xorkey4);
		ObscuredFloat.SetNewCryptoKey(Xorkey4);
		ObscuredDouble.SetNewCryptoKey(Xorkey8);
		ObscuredLong.SetNewCryptoKey(Xorkey8);
	}

	[HideInInspector]
	public bool isInitOK;
    IEnumerator initCoroutine()
    {
        yield return StartCoroutine(m_tableData.Init());

        Debug.Log("table load finish...");
		
		isInitOK = true;
    }

    /// <summary>
    /// needInit is cleared first, so repeat calls do nothing until something sets it back to true.
    /// </summary>
    void tryInit()
    {
		if (needInit)
		{
			needInit = false;

			m_netManager.Init();

			m_currNewPlayerData = new NewPlayerData();
			m_currNewPlayerData.Init();

			StartCoroutine(initCoroutine());
		}
    }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            this.gameObject.SetActive(false);
            GameObject.Destroy(this.gameObject);
            UnityEngine.Debug.Log("ClientDataManager is arleady exist!");
        }
		// Runs on s_Instance rather than this, so a duplicate's Awake reaches the existing
		// instance, where needInit is already false and nothing happens.
		s_Instance.tryInit();
    }

	private GUIText gui;

    void Start()
    {

		// A stored value at or above 1 enables and one at or below 0 disables; a stored 0.5 leaves
		// the SoundManager setting unchanged. SFX follows the same rule.
		if (PlayerPrefs.HasKey("EnableBGM"))
		{
			if (PlayerPrefs.GetFloat("EnableBGM") >= 1)
			{
				SoundManager.Active.EnableBGM = true;
			}
			else if (PlayerPrefs.GetFloat("EnableBGM") <= 0)
			{
				SoundManager.Active.EnableBGM = false;
			}
		}
		if (PlayerPrefs.HasKey("EnableSFX"))
		{
			if (PlayerPrefs.GetFloat("EnableSFX") >= 1)
			{
				SoundManager.Active.EnableSFX = true;
			}
			else if (PlayerPrefs.GetFloat("EnableSFX") <= 0)
			{
				SoundManager.Active.EnableSFX = false;
			}
		}

        lastInterval = Time.realtimeSinceStartup;
		frames = 0;
    }

    void Update()
    {
        m_netManager.Update();

        m_currNewPlayerData.Update();
    }

    /// <summary>
    /// Pause records the start time and zeroes the elapsed value; resume stores elapsed unscaled
    /// seconds, e.g. paused at 100 and resumed at 130 gives 30.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        m_netManager.onPause(pauseStatus);

        // pause
        if (pauseStatus)
        {
            CurrNewPlayerData.m_pausedTime = Time.realtimeSinceStartup;
            CurrNewPlayerData.m_pausedLastTime = 0;

            FenriVio.SDK.current.OnPause();
        }
        else // resumed
        {
            // 恢復時，暫停了多久
            CurrNewPlayerData.m_pausedLastTime = Time.realtimeSinceStartup - CurrNewPlayerData.m_pausedTime;

            FenriVio.SDK.current.OnResume();
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("Game Quit");
        m_netManager.Quit();

        FenriVio.SDK.current.OnQuit();
    }

    /////////////////
    /// 外部API
    /// ////////////
    public static void SendGamePacket(MessageStruct sMessage)
    {
        if (s_Instance != null)
            s_Instance.m_netManager.SendGamePacket(sMessage);
        else
            Debug.LogError("ClientDataManager is not init");
    }

    public static void SendLoginPacket(ushort msgid, JsonData msg)
    {
        if (s_Instance != null)
            s_Instance.m_netManager.SendLoginPacket(msgid, msg);
        else
            Debug.LogError("ClientDataManager is not init");
    }
}
