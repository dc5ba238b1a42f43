/*
 * A login screen run as a state machine. EnterState hides the widgets of the state being left,
 * then sets up the new state's widgets or sends its packet, and records the state. Start opens
 * SelectServer with a filled server popup. When Global.WindowsEve is true, the login button does
 * the following: from SelectServer it connects, from InputAccount it sends an account login, and
 * from InputCharName it sends a create-character packet. Other code advances the screen through
 * EnterInputeNameState and EnterWelcomeState; Welcome sends the role login and Success loads
 * MainCity.
 */
using UnityEngine;

public class LoginMenu : MonoBehaviour 
{
	public static LoginMenu Active = null;
	public UIInput InputAccount;
	public UIInput InputPassword;
	
	public UIInput m_InputName;

	public UILabel m_LabelTeamName;
	public UIPopupList m_ServerPopupList;
	public GameObject m_SelectServer;
	public UIButton m_Login;

	string m_account;
	string m_teamName;
	long m_charGuid;

	int m_IsGuestLogin;

    public enum State
    {
        None,
		SelectServer,
		ConnectServer,
        InputAccount,
        Welcome,
        InputCharName,
        Success
    }

	public State m_currState = State.None;

    /// <summary>
    /// The exit switch only does work when leaving InputAccount, where it hides the account and
    /// password fields.
    /// </summary>
    public void EnterState(State state)
    {
        //exit
        switch (m_currState)
        {
            case State.None:
                break;
            case State.InputAccount:
            {
                InputAccount.gameObject.SetActive(false);
				InputPassword.gameObject.SetActive(false);
            } 
				break;
            case State.InputCharName:
                break;
            case State.Welcome:
                break;
        }

        //enter
        switch (state)
        {
            case State.None:
                break;
            case State.SelectServer:
				m_SelectServer.SetActive(false);
                InputAccount.gameObject.SetActive(false);
				InputPassword.gameObject.SetActive(false);
                m_InputName.gameObject.SetActive(false);
				m_ServerPopupList.enabled  = true;
				m_LabelTeamName.gameObject.SetActive(true);
				m_LabelTeamName.text = Global.GetErrorString("3000094");
				m_ServerPopupList.Clear();
				m_ServerPopupList.AddItem("192.168.1.150");
				m_ServerPopupList.AddItem("192.168.1.20");
				m_ServerPopupList.AddItem("203.0.113.15");
                break;
			case State.ConnectServer:
			{
				// The third popup entry uses port 17777; the other two entries use 17711. Either
				// way the chosen address and port are stored in the player data before connecting.
				if(m_ServerPopupList.value == "203.0.113.15")
				{
					ClientDataManager.CurrNewPlayerData.m_serverIP = m_ServerPopupList.value;
					ClientDataManager.CurrNewPlayerData.m_serverPort = 17777;
					ClientDataManager.NetManager.ConnectGame(m_ServerPopupList.value, ClientDataManager.CurrNewPlayerData.m_serverPort);
					Debug.Log("ClientDataManager.NetManager.Init1");
				}
				else
				{
					ClientDataManager.CurrNewPlayerData.m_serverIP = m_ServerPopupList.value;
					ClientDataManager.CurrNewPlayerData.m_serverPort = 17711;
					ClientDataManager.NetManager.ConnectGame(m_ServerPopupList.value, ClientDataManager.CurrNewPlayerData.m_serverPort);
					Debug.Log("ClientDataManager.NetManager.Init2");
				}
			}
				break;
            case State.InputAccount:
            {
				m_SelectServer.SetActive(true);
				m_ServerPopupList.enabled = false;
                m_InputName.gameObject.SetActive(false);
				m_LabelTeamName.gameObject.SetActive(false);
                InputAccount.gameObject.SetActive(true);
				InputPassword.gameObject.SetActive(true);
				// "Acount" is the key written in LoginButtonClick and read by
				// CreateRoleButtonClick; it must stay spelled the same in all three places. The
				// defaults are prompt text shown when nothing has been saved.
				InputAccount.value = PlayerPrefs.GetString("Acount", "Please Input Account");
				InputPassword.value = PlayerPrefs.GetString("Password", "Please Input Password");
            }
				break;
            case State.InputCharName:
				m_InputName.gameObject.SetActive(true);
				m_LabelTeamName.gameObject.SetActive(false);
           		// Sets the label text rather than value; create-character packets read
           		// m_InputName.label.text.
           		m_InputName.label.text = "please input team name";
                break;
            case State.Welcome:
			{
				m_InputName.gameObject.SetActive(false);
				m_LabelTeamName.gameObject.SetActive(true);
				m_LabelTeamName.text = m_teamName + " welcome to 魔戒思密达！";

				// m_charGuid must already be set, as EnterWelcomeState does; entering Welcome any
				// other way sends the previous or default GUID.
				CXLogin pk = new CXLogin();
				pk.m_RoleGUID = m_charGuid;
				pk.SetHeaderData();
				ClientDataManager.SendGamePacket(pk);
				break;
			}
            case State.Success:
			{
				LoadScene.GotoScene("MainCity", false);
                break ;
			}
        }

        // Recorded only after both switches, so the exit switch sees the old state.
        m_currState = state;
    }

    public void UpdateState()
    {
        switch (m_currState)
        {
            case State.None:
                break;
            case State.InputAccount:
                break;
            case State.InputCharName:
                break;
            case State.Welcome:
                break;
        }
    }

    /// <summary>
    /// The stored account becomes the account in the create-character packet sent from
    /// InputCharName.
    /// </summary>
    public void EnterInputeNameState(string account)
    {
        m_account = account;
        EnterState(State.InputCharName);
    }

	public void EnterWelcomeState(long charGuid, string teamName)
    {
		m_charGuid = charGuid;
		m_teamName = teamName;
		EnterState(State.Welcome);
    }

	void Awake ()
	{
		if(Active == null)
		{
			Active = this;
		}
	}
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get (m_Login.gameObject).onClick = LoginButtonClick;
		UIEventListener.Get (m_SelectServer).onClick = BackSelectServer;
		EnterState(State.SelectServer);
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	void BackSelectServer(GameObject button)
	{
		// Ignored in every other state, including ConnectServer and Welcome.
		if(m_currState == State.InputAccount || m_currState == State.InputCharName)
		{
			EnterState(State.SelectServer);
		}
	}

	void LoginButtonClick(GameObject button)
	{
		// When WindowsEve is false, the button does nothing in any state.
		if(!Global.WindowsEve)
		{

		}
		else
		{
			if(m_currState == State.SelectServer)
			{
				// ConnectServer has no branch here, so further clicks do nothing until other code
				// changes the state.
				EnterState(State.ConnectServer);
			}
			else if(m_currState == State.InputAccount)
			{
				// The typed account is saved for the next visit; only the account goes into the
				// login packet.
				PlayerPrefs.SetString("Acount",InputAccount.value);
				PlayerPrefs.SetString("Password","111111");
				SendLoginServer();

			}
			else if(m_currState == State.InputCharName)
			{
				CXCreateChar pk = new CXCreateChar();
				pk.m_Account = m_account;
				// Lengths are UTF-16 character counts cast to byte, so a 256-character name would
				// be sent with size 0.
				pk.m_AccountSize = (byte)pk.m_Account.Length;
				pk.m_RoleName = m_InputName.label.text;
				pk.m_RoleNameSize = (byte)pk.m_RoleName.Length;
				pk.m_Sex = 0;
				pk.m_Profession = 0;
				pk.m_platform = (int)FenriVio.SDK.current.type;
				pk.SetHeaderData();
				ClientDataManager.SendGamePacket(pk);
			}
			else if(m_currState == State.Welcome)
			{
				
			}
			else if(m_currState == State.Success)
			{
				
			}
		}
	}

	public void SendLoginServer()
	{
		// Sends only the account typed in InputAccount; no password field is set.
		CXLoginServer pk = new CXLoginServer();
		pk.m_Account = InputAccount.value;
		pk.m_AccountSize = (byte)pk.m_Account.Length;
		pk.SetHeaderData();
		ClientDataManager.SendGamePacket(pk);
	}

	///////////////////////////////////////////////////////////
	///
	///	网络模块 

	void CreateRoleButtonClick(GameObject button)
	{
		CXCreateChar pk = new CXCreateChar();
		// Uses the saved account, or "-1" if none has been saved.
		pk.m_Account = PlayerPrefs.GetString("Acount", "-1");
		pk.m_AccountSize = (byte)pk.m_Account.Length;
		pk.m_RoleName = m_InputName.label.text;
		pk.m_RoleNameSize = (byte)pk.m_RoleName.Length;
		pk.m_Sex = 0;
		pk.m_Profession = 0;
		pk.m_platform = (int)FenriVio.SDK.current.type;
		pk.SetHeaderData();
		ClientDataManager.SendGamePacket(pk);
	}

	///选服
	public void SelectServer()
	{
	}
}
