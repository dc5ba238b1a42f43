/*
 * Drives the login screen: Start localises labels and asks the SDK to begin login, an optional
 * local account form hands credentials back to the SDK, and SDKLoignOK connects to the login
 * server. LoginResult receives the server list, sorts it, preselects a server and shows the
 * notice, and the server picker pages through m_serverList in groups of SHOWSERVERNUM. Entering a
 * server runs the ConnectGame coroutine, which waits for client data and any table reload before
 * connecting, and EnterGame later picks the first scene from tutorial progress. The two most
 * recent server IDs persist through ObscuredPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections;
using static ClientDefine;
using CodeStage.AntiCheat.ObscuredTypes;
using VersionControl;
using Common;

public class UILogin : MonoBehaviour
{
	
	/// <summary>
	/// Keeps the first instance as the static Active, sets the game speed, and hides the private
	/// button when Launcher.openPrivate has no URL to open.
	/// </summary>
	void Awake() {

		if (Active == null) {
			Active = this;
		}
		Time.timeScale = UIMountain.m_GameBaseSpeed;

        if (Launcher.openPrivate() == null) {
            m_PrivateButton.gameObject.SetActive(false);
        }
    }
	
	// Use this for initialization
	public void Start()
	{
		// Labels and the private-button listener are set only on the first Start; later Start
		// calls just hide the panels again and restart the SDK login.
		if (m_first)
		{
			m_ChangeServer.text = UpdateGameResources.downloadTextOfKey("changeserver");
			m_EnterGame.text = UpdateGameResources.downloadTextOfKey("entergame");
			m_RecentServerLabel.text = UpdateGameResources.downloadTextOfKey("RecentServer");
			m_AllServerLabel.text = UpdateGameResources.downloadTextOfKey("AllServer");
			m_Copyright.text = UpdateGameResources.downloadTextOfKey("Copyright");
            m_Private.text = UpdateGameResources.downloadTextOfKey("private");
            m_Version.text = "Version:" + Global.version;

            UIEventListener.Get(m_PrivateButton.gameObject).onClick = ShowPrivate;
		}
		
		// Every panel starts hidden; LoginResult later opens LoginPanel through selectGameServer.
		ServerListPanel.SetActive(false);
		LoginPanel.SetActive(false);
		m_GongGaoObj.SetActive(false);
        m_MailObj.SetActive(false);
		
        m_localObject.SetActive(false);
		
		
		SetLogoTexture();
		
		// m_first is cleared only after StartLogin returns, so a BeginLocalLogin call made during
		// StartLogin still sees it true and does its one-time setup.
		FenriVio.SDK.current.StartLogin();
		
		m_first = false;

	}


    /// <summary>
    /// Opens the URL from Launcher.openPrivate; a null URL does nothing.
    /// </summary>
    public void ShowPrivate(GameObject button) {
        Debug.Log("show private");
        string url = Launcher.openPrivate();
        if (url != null) {
            Application.OpenURL(url);
        }
    }

	/// <summary>
	/// The size vector packs three values: x and y become the texture's width and height, and z
	/// becomes its local y position while x and z of the position are kept.
	/// </summary>
	public void SetLogoTexture()
	{
#pragma warning disable 0618
        LogoTexture.mainTexture = Resources.Load("UI/UITexture/Other/" + Global.GetLogoTextureFileName(), typeof(Texture)) as Texture;
		Vector3 size = Global.GetLogoTextureSize();
		LogoTexture.width = (int)size.x;
		LogoTexture.height = (int)size.y;	
		LogoTexture.transform.localPosition = new Vector3(LogoTexture.transform.localPosition.x,size.z,LogoTexture.transform.localPosition.z);
	}
	
	#region local login
	/// <summary>
	/// Shows the local account form; labels, button listeners and the prefilled account are set
	/// only while m_first is true, so later calls just reveal the form as it was left.
	/// </summary>
	public void BeginLocalLogin()
	{
		m_localObject.SetActive(true);
		
		if(m_first)
		{
			m_accountLabel.text = UpdateGameResources.downloadTextOfKey("acc");
			m_passwordLabel.text = UpdateGameResources.downloadTextOfKey("pwd");
			m_loginLabel.text = UpdateGameResources.downloadTextOfKey("login");
			m_bindLabel.text = UpdateGameResources.downloadTextOfKey("bind");
			m_forgotLabel.text = UpdateGameResources.downloadTextOfKey("forgot");
			m_showLabel.text = UpdateGameResources.downloadTextOfKey("show");
			UIEventListener.Get(m_loginButton).onClick = LocalLoginClick;
			UIEventListener.Get(m_bindButton).onClick = BindClick;
			UIEventListener.Get(m_forgotButton).onClick = ForgotClick;
			UIEventListener.Get(m_passwordButton).onClick = PasswordClick;

            resetAccount();
		}
	}

    /// <summary>
    /// With no stored account, fills in a random 8-character account and 6-character password, both
    /// inside the lengths LocalLoginClick accepts; otherwise restores the stored pair.
    /// </summary>
    void resetAccount()
    {
        m_InputAccount.label.text = string.Empty;
        m_InputPassword.label.text = string.Empty;

        string lastAccount = storeAccount;
        if (lastAccount.Length == 0) {
            m_InputAccount.value = RandAlphanumeric(8);
            m_InputPassword.value = RandAlphanumeric(6);
        } else {
            m_InputAccount.value = lastAccount;
            m_InputPassword.value = storePassword;
        }
        // UpdateLabel pushes the new values into the visible labels, which were cleared above.
        m_InputAccount.UpdateLabel();
        m_InputPassword.UpdateLabel();
    }

    /// <summary>
    /// Builds len lowercase letters and digits from a cryptographic generator that is created on
    /// first use and reused afterwards.
    /// </summary>
    string RandAlphanumeric(byte len)
    {
        if (m_rand == null) {
            m_rand = System.Security.Cryptography.RandomNumberGenerator.Create();
        }
        string randString = string.Empty;
        byte[] buffer = new byte[4];
        for (int i = 0; i < len; ++i) {
            char c;
            m_rand.GetBytes(buffer);
            // Masking with int.MaxValue clears the sign bit, so num is never negative and the
            // modulo below stays in range.
            int num = System.BitConverter.ToInt32(buffer, 0) & int.MaxValue;
            // The low bit picks digit or letter and the rest picks which one: num 24 is even, 12 %
            // 10 = 2 gives '2'; num 7 is odd, 3 % 26 = 3 gives 'd'. Digits and letters come up
            // with even odds, so any single letter is rarer than any single digit.
            if (num % 2 == 0) {
                c = (char)('0' + (ushort)((num / 2) % ('9'-'0'+1)));
            } else {
                c = (char)('a' + (ushort)((num / 2) % ('z'-'a'+1)));
            }
            randString += c.ToString();
        }        
        return randString;
    }

	/// <summary>
	/// Accepts an account of 3 to 12 characters and a password of 6 to 12, showing text 28322 or
	/// 28323 otherwise when a TextLabel is active; on success hands them to the SDK as account and
	/// token with no extra data and reports a successful login.
	/// </summary>
	void LocalLoginClick(GameObject button)
	{
		string account = m_InputAccount.value;
		string password = m_InputPassword.value;
		
		if(account.Length < 3 || account.Length >12)
		{
			if(TextLabel.Active)
				TextLabel.Active.getTextLabel("28322");
			return;
		}
		
		if(password.Length < 6 || password.Length >12)
		{
			if(TextLabel.Active)
				TextLabel.Active.getTextLabel("28323");
			return ;
		}
		
		FenriVio.SDK.current.m_account = account;
		FenriVio.SDK.current.m_token = password;
		FenriVio.SDK.current.m_other = string.Empty;
		
		FenriVio.SDK.current.LoginCallback(true);
		
		// The form closes only on success, so a rejected entry stays editable.
		m_localObject.SetActive(false);


	}
	
	/// <summary>
	/// Opens the mail dialog in mode 0, which FinishMail treats as bind; the dialog is created
	/// under m_MailObj at 1.2 scale only if none exists yet.
	/// </summary>
	void BindClick(GameObject button)
	{
		m_MailObj.SetActive(true);

        if (AccMail.Active == null) {
			GameObject m_mailinst = NGUITools.AddChild(m_MailObj, mailPrefab) as GameObject;
			m_mailinst.transform.localPosition = Vector3.zero;
            m_mailinst.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        } 
        // Open is called on AccMail.Active right after instantiating, so the new instance must
        // have set Active by then.
        AccMail.Active.Open(0);
	}
	/// <summary>
	/// Same as BindClick but opens mode 1, which FinishMail handles without account or password.
	/// </summary>
	void ForgotClick(GameObject button)
	{
		m_MailObj.SetActive(true);
		if(AccMail.Active == null)
		{
			GameObject m_mailinst = NGUITools.AddChild(m_MailObj, mailPrefab) as GameObject;
			m_mailinst.transform.localPosition = Vector3.zero;
            m_mailinst.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        AccMail.Active.Open(1);
	}
    
    /// <summary>
    /// Receives the mail dialog's result. Type 0 checks the form's account and password with the
    /// same limits as LocalLoginClick; any other type sends an empty account and password, so the
    /// SDK gets only the mail address in its extra field. Either way it reports a successful login
    /// and hides the form.
    /// </summary>
    public void FinishMail(int type, string mail)
    {
        string account = string.Empty;
        string password = string.Empty;
        if(type == 0) {
            // bind
            account = m_InputAccount.value;
            password = m_InputPassword.value;
          
            if(account.Length < 3 || account.Length >12) {
                if(TextLabel.Active)
                    TextLabel.Active.getTextLabel("28322");
                return;
            }
            
            if(password.Length < 6 || password.Length >12) {
                if(TextLabel.Active)
                    TextLabel.Active.getTextLabel("28323");
                return ;
            }
        }

        FenriVio.SDK.current.m_account = account;
        FenriVio.SDK.current.m_token = password;
        FenriVio.SDK.current.m_other = mail;
        
        FenriVio.SDK.current.LoginCallback(true);
        
        m_localObject.SetActive(false);
    }

    /// <summary>
    /// Toggles the password field between masked and plain input and swaps the button text to
    /// match; UpdateLabel redraws the current value in the new mode.
    /// </summary>
    void PasswordClick(GameObject button)
    {
        if (m_InputPassword.inputType == UIInput.InputType.Password) {
            m_InputPassword.inputType = UIInput.InputType.Standard;
            m_showLabel.text = UpdateGameResources.downloadTextOfKey("hide");
        } else {
            m_InputPassword.inputType = UIInput.InputType.Password;
            m_showLabel.text = UpdateGameResources.downloadTextOfKey("show");
        }
        m_InputPassword.UpdateLabel();
    }

    #endregion



	/// <summary>
	/// Runs once the SDK login succeeds and opens the login-server connection using the static
	/// LoginServerIp and LoginServerPort.
	/// </summary>
	public void SDKLoignOK() 
	{
		Debug.Log("Login Server "+LoginServerIp+" :"+LoginServerPort);
		ClientDataManager.NetManager.ConnectLogin(LoginServerIp,LoginServerPort);
		
	}
	
	//登录验证结果回掉

    public void LoginResult(bool ok, List<S_SERVER_LIST> servers, string notice, bool showTips = true)
    {
        // On failure, resets the login connection, shows LoginFail unless showTips is false or no
        // TextLabel is active, and logs out of the SDK.
        if (!ok) {
            ClientDataManager.NetManager.ResetLogin();
            if (showTips && TextLabel.Active) {
                TextLabel.Active.getTextLabel("LoginFail");
            }
            FenriVio.SDK.current.StartLogout(false);
        } else {
            // get server list and notice
            m_bCreateServerlist = false;
            // Clearing m_bCreateServerlist above makes the next showAllGameServers rebuild its
            // grids from this list. The list is sorted in place by descending position, and
            // SelectServer's pages index into this order.
            m_serverList = servers;
            m_serverList.Sort((S_SERVER_LIST a, S_SERVER_LIST b) => {
                return b.position - a.position;                
            });
            
            // find from remembered
            S_SERVER_LIST defServer = m_serverList.Find((S_SERVER_LIST server) => {
                // The preselected server is the most recently remembered ID; when nothing was
                // saved that ID is -1.
                return server.id == rememberedServerIDs()[0];
            });
            // Falls back to the first server after sorting, or to no selection when the list is
            // empty.
            if (defServer != null) {
                selectGameServer(defServer);
            } else if (m_serverList.Count == 0) {
                selectGameServer(null);
            } else {
                // default the first one
                selectGameServer(m_serverList.First());
            }
            ShowGongGao(notice);
            FenriVio.SDK.current.LogEvent(FenriVio.SDK.LogEventType.UserLogin, ClientDataManager.CurrNewPlayerData.m_LoginAccount);
        }
    }

    /// <summary>
    /// Root of the local account form shown by BeginLocalLogin and hidden after a local or mail
    /// login.
    /// </summary>
    [HideInInspector] public GameObject m_localObject;
    public UIInput m_InputAccount;
    public UIInput m_InputPassword;
    public GameObject m_loginButton;
    public GameObject m_passwordButton;
    public GameObject m_bindButton;
    public GameObject m_forgotButton;

    // login
    public UILabel SelectedServerNameLabel;
    //服务器列表面板
    public GameObject ServerListPanel;		
    //登陆界面
    public GameObject LoginPanel;
    //最近使用的服务器列表
    public GameObject RecentServersGrid;
    //全部服务器列表
    public GameObject AllServersGrid;
    //大区列表
    public GameObject SelectServerGrid;
    //公告
    public GameObject m_GongGaoObj;
    /// <summary>
    /// Parent under which the account mail dialog is created.
    /// </summary>
    public GameObject m_MailObj;
   //logo
    public UITexture LogoTexture;

    public UILabel m_ChangeServer;
    public UILabel m_EnterGame;	
    public UILabel m_RecentServerLabel;
    public UILabel m_AllServerLabel;
    public UILabel m_accountLabel;
    public UILabel m_passwordLabel;
    public UILabel m_loginLabel;
    public UILabel m_showLabel;
    public UILabel m_bindLabel;
    public UILabel m_forgotLabel;

    public UILabel m_Copyright;
    public UILabel m_Version;
    public UILabel m_Private;
    public UIButton m_PrivateButton;

    /// <summary>
    /// First instance created; Awake never replaces it.
    /// </summary>
    public static UILogin Active;

	
    //被选中登陆的游戏服务器
    private S_SERVER_LIST m_selectedServer;	
    //游戏服务器详细信息
    public static List<S_SERVER_LIST> m_serverList;

	/// <summary>
	/// True until the first Start finishes; gates the one-time label and listener setup.
	/// </summary>
	bool m_first = true;
    /// <summary>
    /// Whether the picker grids are built for the current m_serverList; set by SelectServer and
    /// cleared by LoginResult.
    /// </summary>
    bool m_bCreateServerlist;
    /// <summary>
    /// Two most recent server IDs, most recent first, loaded lazily by rememberedServerIDs; -1
    /// marks an empty slot.
    /// </summary>
    List<int> m_recentIDList;
    System.Security.Cryptography.RandomNumberGenerator m_rand;
    /// <summary>
    /// Set by QuickLogin and read by LoadGame to skip the first battle.
    /// </summary>
    bool m_quicklogin;

	//服务器地址与端口
	public static string LoginServerIp = "192.168.1.177";
	public static int LoginServerPort = 20002;
  
    // const
    private int SHOWSERVERNUM = 10;
    /// <summary>
    /// Count of table reloads in progress; ConnectGame waits until it is back to zero.
    /// </summary>
    private int m_reloadFinish = 0;
    
    GameObject m_scPrefab = null;
    /// <summary>
    /// Each prefab getter loads from Resources on first use and caches the result; a missing prefab
    /// stays null and is retried on the next access.
    /// </summary>
    private GameObject serverCellPrefab {
        get {
            if (m_scPrefab == null) {
                m_scPrefab = Resources.Load<GameObject>("UI/Login/ServerCell");
            }
            return m_scPrefab;
        }
    }
    GameObject m_selectPrefab = null;
    private GameObject selectserverCellPrefab {
        get {
            if (m_selectPrefab == null) {
                m_selectPrefab = Resources.Load<GameObject>("UI/Login/SelectServerCell");
            }
            return m_selectPrefab;
        }
    }
    GameObject m_ggPrefab = null;
    private GameObject gongGaoPrefab {
        get {
            if (m_ggPrefab == null) {
                m_ggPrefab = Resources.Load<GameObject>("UI/GongGao/GongGao");
            }
            return m_ggPrefab;
        }
    }
    GameObject m_mailPrefab = null;
    private GameObject mailPrefab {
        get {
            if (m_mailPrefab == null) {
                m_mailPrefab = Resources.Load<GameObject>("UI/Login/AccMail");
            }
            return m_mailPrefab;
        }
    }

    /// <summary>
    /// PlayerPrefs.GetString yields an empty string for a missing key, which resetAccount treats as
    /// no stored account.
    /// </summary>
    public static string storeAccount {
        get { return PlayerPrefs.GetString("_Acount"); }
        set {PlayerPrefs.SetString ("_Acount",value);}
    }

    public static string storePassword {
        get {return PlayerPrefs.GetString("_Password");}
        set {PlayerPrefs.SetString ("_Password",value);}
    }
    
    #region login btns
    //快速登录游戏
    public void QuickLogin(GameObject button) 
    {
        // Enters the same way as a normal login, but marks LoadGame to go straight to the main
        // city.
        m_quicklogin = true;

        LoginWithSelectedServer();
    }

    public void LoginWithSelectedServer() 
    {
        // m_pressEnter stops repeated presses from starting more than one ConnectGame; the
        // coroutine clears it once its wait ends.
        if (!m_pressEnter) { // in case client lagging send messge a lot....
            m_pressEnter = true;
            this.StartCoroutine(ConnectGame());
        } else {
            Debug.Log("wait for init...");
        }
    }

    private bool m_pressEnter = false;
    private IEnumerator ConnectGame() 
    {
        // Waits frame by frame until client data is initialised and no table reload is running,
        // then clears the press guard and the tutorial step.
        while (!ClientDataManager.s_Instance.isInitOK || m_reloadFinish != 0) {
            yield return new WaitForEndOfFrame();
        }
        m_pressEnter = false; // need to reset when error or leave 
        TutorialManager.currentStep = -1;

        // With no server selected nothing is sent. The ID is remembered even when the server then
        // turns out to be down (status 0), in which case Serverdown is shown and no connection is
        // made.
        if (m_selectedServer != null) {
            rememberServerID(m_selectedServer.id);
            
            if(m_selectedServer.status == 0) {
                if (TextLabel.Active) {
                    TextLabel.Active.getTextLabel("Serverdown");
                }
                yield break;
            }
            // The chosen server's address, rand value and ID are copied into the current player
            // data before connecting.
            ClientDataManager.CurrNewPlayerData.m_serverIP = m_selectedServer.ip;
            ClientDataManager.CurrNewPlayerData.m_serverPort = m_selectedServer.port;
            ClientDataManager.CurrNewPlayerData.m_serverRand = m_selectedServer.rand;
            ClientDataManager.CurrNewPlayerData.m_serverID = m_selectedServer.id;
            ClientDataManager.NetManager.ConnectGame(m_selectedServer.ip,m_selectedServer.port);
        }
    }

    private void LoadGame() 
    {
        // Step is 0 once the tutorial step has reached T_END. A finished tutorial goes to
        // MainCity; an unfinished one goes to FirstBattle, unless this was a quick login, which
        // goes to MainCity and saves the tutorial as finished.
        int step = TutorialManager.currentStep >= (int)TutorialManager.TutorialStep.T_END ? 0 : 1;
        if (step != 0)
        {
            if (m_quicklogin) {
                LoadScene.GotoScene("MainCity",false);
                TutorialManager.saveStep((int)TutorialManager.TutorialStep.T_END);
            } else {
                LoadScene.GotoScene("FirstBattle",false);
            }
        }
        else 
        {
            LoadScene.GotoScene("MainCity",false);
        }
    }

    public void EnterGame() 
    {
        LoadGame();
    }
    
    #endregion
    
    /// <summary>
    /// Creates the notice panel under m_GongGaoObj only if none exists, then opens it with the text
    /// wrapped in NGUI colour tags and resizes the label's collider to fit.
    /// </summary>
    void ShowGongGao (string text) {
        m_GongGaoObj.SetActive (true);
        if (GongGao.Active == null) {
            GameObject m_gginst = NGUITools.AddChild(m_GongGaoObj, gongGaoPrefab) as GameObject;
            m_gginst.transform.localPosition = Vector3.zero;
        }

        GongGao.Active.Open();
        GongGao.Active.LabelText.text = "[402D16]"+text+"[-]";
        GongGao.Active.LabelText.ResizeCollider();
    }

    /// <summary>
    /// Pushes the ID to the front of the two-slot list and saves both slots; an ID already in front
    /// changes nothing. Example: [5, 7] with 9 gives [9, 5], and with 7 gives [7, 5]. It indexes
    /// m_recentIDList directly, so rememberedServerIDs must have loaded it first.
    /// </summary>
    void rememberServerID(int serverID) {
        if (m_recentIDList[0] != serverID) {
            m_recentIDList[1] = m_recentIDList[0];
            m_recentIDList[0] = serverID;
            ObscuredPrefs.SetInt("remser0", m_recentIDList[0]);
            ObscuredPrefs.SetInt("remser1", m_recentIDList[1]);
        }
    }

    /// <summary>
    /// Loads the list from ObscuredPrefs on the first call, with -1 for slots never saved, and
    /// returns the same cached list afterwards.
    /// </summary>
    List<int> rememberedServerIDs() {
        if (m_recentIDList == null) {
            m_recentIDList = new List<int>(2);
            m_recentIDList.Add(ObscuredPrefs.GetInt("remser0", -1));
            m_recentIDList.Add(ObscuredPrefs.GetInt("remser1", -1));
        }
        return m_recentIDList;
    }

    public int getLastServerID() {
        return rememberedServerIDs()[0];
    }

    #region func btns
    /// <summary>
    /// Closes the picker, shows the login panel and displays the chosen server's name, or an empty
    /// name for null.
    /// </summary>
    public void selectGameServer(S_SERVER_LIST targetServer)
    {
        ServerListPanel.SetActive(false);
        LoginPanel.SetActive(true);
        
        m_selectedServer = targetServer;
        SelectedServerNameLabel.text = (m_selectedServer!=null) ? Global.GetServerName(m_selectedServer) : string.Empty;
    }

    public void CloseGameServerUI()
    {
        ServerListPanel.SetActive(false);
        LoginPanel.SetActive(true);
    }

    public void showAllGameServers()
    {
        // Shows the picker but rebuilds its grids only when m_bCreateServerlist is false, so
        // reopening it with the same server list keeps the existing cells.
        ServerListPanel.SetActive(true);
        LoginPanel.SetActive(false);
	    if(!m_bCreateServerlist)
		{
			List<int> recentlist = rememberedServerIDs();
			
            //创建recentServerslist
            if(RecentServersGrid.GetComponent<UIGrid>() != null)
            {
                // Old cells are destroyed before new ones are added; Destroy takes effect at the
                // end of the frame, which is why repositioning is deferred.
                List<Transform> clist = RecentServersGrid.GetComponent<UIGrid>().GetChildList();
                foreach(Transform t in clist)
                {
                    Destroy(t.gameObject);
                }
            }
			//add from recentServers
            for(int i=0;i < recentlist.Count;i ++)
			{
				// Remembered IDs of -1, or IDs not in the current list, get no cell.
				if(recentlist[i]!=-1)
				{
					S_SERVER_LIST m_checkServer = m_serverList.Find( delegate(S_SERVER_LIST info) {
                        return info.id == recentlist[i];
                    } );
					if(m_checkServer != null)
					{
						GameObject m_inst = NGUITools.AddChild(RecentServersGrid.gameObject, serverCellPrefab) as GameObject;
						if(m_inst != null)
						{
							ServerCell m_cell = m_inst.GetComponent<ServerCell>();
							m_cell.serverInfo =  m_checkServer;
						}
					}
				}
			}
			
			//创建全部服务器列表
            //创建SelectServerGrid
			if(SelectServerGrid.GetComponent<UIGrid>() != null)
            {
                List<Transform> clist = SelectServerGrid.GetComponent<UIGrid>().GetChildList();
                foreach(Transform t in clist)
                {
                    Destroy(t.gameObject);
                }
            }		

			//create page to choose every SHOWSERVERNUM's
			float count = Mathf.Ceil((float)m_serverList.Count/SHOWSERVERNUM);
			// One page button is made for every SHOWSERVERNUM servers, from the highest range
			// down, so Index 0 gets the top label. With 25 servers count is 3, the buttons read
			// 21-30, 11-20 and 1-10 with Index 0, 1 and 2, and SelectServer maps them to list
			// slots 0-4, 5-14 and 15-24.
			int j = -1;
			for(int i = (int) count - 1;i >= 0;i --)
			{
				GameObject m_selectinst = NGUITools.AddChild(SelectServerGrid.gameObject,selectserverCellPrefab) as GameObject;
				if(m_selectinst != null)
				{
					j ++;
					SelectServerCell selectCell = m_selectinst.GetComponent<SelectServerCell>();
					selectCell.name.text = (i*SHOWSERVERNUM +1).ToString() +"-"+((i+1)* SHOWSERVERNUM).ToString();
					selectCell.Index = j;
					// Only the first page's toggle starts on, matching the SelectServer(0) call
					// below.
					if(j == 0)
						m_selectinst.transform.Find("Button").GetComponent<UIToggle>().startsActive = true;
				}
			}
            SelectServer(0);
            StartCoroutine(delayedRepositionAllCells());
		}
	}
	//按区显示服务器
	public void SelectServer(int index)
	{
		if(AllServersGrid.GetComponent<UIGrid>() != null)
		{
			List<Transform> clist = AllServersGrid.GetComponent<UIGrid>().GetChildList();
			foreach(Transform t in clist)
			{
				Destroy(t.gameObject);
			}
		}
		
		// Page 0 holds the remainder (Count % SHOWSERVERNUM, or a full page when that is 0), and
		// page n holds the SHOWSERVERNUM servers after it. With 10 or fewer servers, page 0 shows
		// them all and other pages show nothing.
		int start = 0;
		int end = 0;
		int remainder = m_serverList.Count%SHOWSERVERNUM;
		if(remainder == 0)
			remainder = SHOWSERVERNUM;
		if(index == 0)
		{
			if(m_serverList.Count > SHOWSERVERNUM)
			{
				start = 0 + 0;
				end = remainder;
			}
			else
			{
				start = 0;
				end = m_serverList.Count;
			}
		}
		else if(m_serverList.Count > SHOWSERVERNUM)
		{
			start = (index -1)*SHOWSERVERNUM + remainder;
			end = start + SHOWSERVERNUM;
		}

		for(int i =start;i < end;i ++)
		{
			// The bound check keeps a page past the end of the list from indexing out of range.
			if(i < m_serverList.Count )
			{
				GameObject m_ginst = NGUITools.AddChild(AllServersGrid.gameObject, serverCellPrefab) as GameObject;	
				if(m_ginst != null)
				{
					ServerCell m_cell = m_ginst.GetComponent<ServerCell>();
					m_cell.serverInfo = m_serverList[i];
				}
			}
		}

		// Marks the grids as built, so showAllGameServers won't rebuild them until LoginResult
		// delivers a new list.
		m_bCreateServerlist = true;
		StartCoroutine(delayedRepositionAllCells());
	}

    /// <summary>
    /// Waits for the end of the frame so destroyed cells are gone before the three grids lay out
    /// their children again.
    /// </summary>
    IEnumerator delayedRepositionAllCells()
    {
        yield return new WaitForEndOfFrame();
        RecentServersGrid.GetComponent<UIGrid>().repositionNow = true;
        AllServersGrid.GetComponent<UIGrid>().repositionNow = true;
        SelectServerGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    
    public void CopyrightBtn()
	{
		MsgBox.Active.getMsgBox("28568",MsgBox.MsgBoxType.Copyright);
    }
    #endregion

    /// <summary>
    /// Holds m_reloadFinish raised for the whole of both table reads, run one after the other on
    /// the shared coroutine container, so ConnectGame waits until both finish.
    /// </summary>
    IEnumerator ReloadTables() {
        m_reloadFinish++;
        yield return Utility.CoroutineContainer.StartCoroutine(DataTables.ReadRandomNameTable());
        yield return Utility.CoroutineContainer.StartCoroutine(TutorialManager.readTable());
        m_reloadFinish--;
    }
    /// <summary>
    /// Reapplies downloaded resources: starts the table reload, reloads the text and the logo,
    /// resets every label, then renames existing server cells and refreshes any open message box
    /// and mail dialog without rebuilding the grids.
    /// </summary>
    public void RefreshLogoAndText()
    {
        Utility.CoroutineContainer.StartCoroutine(ReloadTables());
        UpdateGameResources.reLoadDownloadText();
        SetLogoTexture();

        //主界面
        m_ChangeServer.text = UpdateGameResources.downloadTextOfKey("changeserver");
        m_EnterGame.text = UpdateGameResources.downloadTextOfKey("entergame");	
        m_RecentServerLabel.text = UpdateGameResources.downloadTextOfKey("RecentServer");
        m_AllServerLabel.text = UpdateGameResources.downloadTextOfKey("AllServer");
        m_Copyright.text = UpdateGameResources.downloadTextOfKey("Copyright");
        m_Private.text = UpdateGameResources.downloadTextOfKey("private");
        //登陆界面
        m_accountLabel.text = UpdateGameResources.downloadTextOfKey("acc");
        m_passwordLabel.text = UpdateGameResources.downloadTextOfKey("pwd");
        m_loginLabel.text = UpdateGameResources.downloadTextOfKey("login");
        m_bindLabel.text = UpdateGameResources.downloadTextOfKey("bind");
        m_forgotLabel.text = UpdateGameResources.downloadTextOfKey("forgot");
        m_showLabel.text = UpdateGameResources.downloadTextOfKey("show");
        // The show/hide button text follows the password field's current mode.
        if(m_InputPassword.inputType == UIInput.InputType.Password) {
            m_showLabel.text = UpdateGameResources.downloadTextOfKey("show");
        } else {
            m_showLabel.text = UpdateGameResources.downloadTextOfKey("hide");
        }

        SelectedServerNameLabel.text = (m_selectedServer!=null) ? Global.GetServerName(m_selectedServer) : string.Empty;

        if(RecentServersGrid.GetComponent<UIGrid>() != null)
        {
            List<Transform> clist = RecentServersGrid.GetComponent<UIGrid>().GetChildList();
            for(int i = 0;i < clist.Count;i ++)
            {
                    ServerCell m_loginCell = clist[i].GetComponent<ServerCell>();
                    if(m_loginCell != null)
                    {
                        m_loginCell.RefreshName();
                    }
            }
        }
        
        if(AllServersGrid.GetComponent<UIGrid>() != null)
        {
            List<Transform> clist = AllServersGrid.GetComponent<UIGrid>().GetChildList();
            for(int i = 0;i < clist.Count;i ++)
            {
                ServerCell m_loginCell = clist[i].GetComponent<ServerCell>();
                if(m_loginCell != null)
                {
                    m_loginCell.RefreshName();
                }
            }
        }

        if(MsgBox.Active != null)
        {
                MsgBox.Active.RefreshText();
        }
        
		if(AccMail.Active != null)
		{
			AccMail.Active.Refresh();
		}
    }
}
