/*
 * A simpler login screen. It connects to a login server and a game server at start and wires Quick
 * Register and Login buttons, whose handlers send nothing. It also exposes steps for other code to
 * call. ShowLogin reveals the server list and buttons. CreateChar sends a create-character packet
 * whose role name is the account plus "_NEW". Welcome sends a role login for a character GUID, and
 * LoginSuccess loads MainCity.
 */
using UnityEngine;

public class LoginMenuNew : MonoBehaviour 
{
	public static LoginMenuNew Active;
	public GameObject m_ServerList;
	public GameObject m_QuickRegister;
	public GameObject m_Login;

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
		UIEventListener.Get (m_QuickRegister).onClick = QuickRegister;
		UIEventListener.Get (m_Login).onClick = Login;
		// Opens the login connection on port 20002 before the game connection on port 17711.
		ClientDataManager.NetManager.ConnectLogin("192.168.1.177", 20002);
		ClientDataManager.NetManager.ConnectGame("192.168.1.177", 17711);
		Debug.Log("ClientDataManager.NetManager.Init3");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void QuickRegister(GameObject clickObj)
	{
	}

	void Login(GameObject clickObj)
	{
		string account = PlayerPrefs.GetString("Acount", "-1");
		string password = PlayerPrefs.GetString("Password", "-1");
	}

	public void LoginSuccess()
	{
		LoadScene.GotoScene("MainCity", false);
	}
	
	public void ShowLogin()
	{
		m_ServerList.SetActive(true);
		m_QuickRegister.SetActive(true);
		m_Login.SetActive(true);
	}

	public void CreateChar(string account)
	{
		CXCreateChar pk = new CXCreateChar();
		pk.m_Account = account;
		pk.m_AccountSize = (byte)pk.m_Account.Length;
		// For example, account "abc" gives role name "abc_NEW" with size 7. Both sizes are byte
		// casts, so lengths above 255 wrap.
		pk.m_RoleName = account + "_NEW";
		pk.m_RoleNameSize = (byte)pk.m_RoleName.Length;
		pk.m_Sex = 0;
		pk.m_Profession = 0;
		pk.m_platform = (int)FenriVio.SDK.current.type;
		pk.SetHeaderData();
		ClientDataManager.SendGamePacket(pk);
	}

	public void Welcome(long charGuid)
	{
		CXLogin pk = new CXLogin();
		pk.m_RoleGUID = charGuid;
		pk.SetHeaderData();
		ClientDataManager.SendGamePacket(pk);
	}
}
