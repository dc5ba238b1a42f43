/*
 * Defines string key constants for account data and stores a login password in a public field,
 * which a property also reads and writes.
 */
using UnityEngine;

public class AccountManger : MonoBehaviour {
	public const string S_ACCOUNT    = "Account";
    public const string S_PASSWORD   = "Password";
    public const string S_UNIQUECODE = "UniqueCode";
    public const string S_ROLEGUID   = "RoleGUID";
    public const string S_SERVERID   = "ServerID";
    public const string S_SESSIONID  = "SessionID";

    #region 登陆需要的帐号信息
    public string s_Password;
	#endregion

	/// <summary>
	/// The property and the public field share one storage slot, so a change through either is seen
	/// by both.
	/// </summary>
	public string Password
	{
		get { return s_Password;}
		set { s_Password = value;}
	}

	void Start()
	{
	}

	void Awake()
	{
	}

	void Update()
	{
	}


}
