/*
 * Holds maximum lengths for account, login, profile, chat and team name fields as public static
 * ints that are not readonly, so any code can change them.
 */
using UnityEngine;

public class GlobalDefine
{
	public static int MAX_ACCOUNT = 64;
	public static int MAX_PASSWORD = 64;
	public static int MAX_MAC_ADDRESS = 12;
	public static int MAX_UNIQUECODE_LEN = 64;
	public static int MAX_TOKEN_LEN = 255;
	public static int MAX_REALNAME = 255;
	public static int MAX_IDCARD = 255;
	public static int MAX_CHARACTER_NAME = 30;
	public static int MAX_CHATMSG = 96;
    public static int MAX_TEAM_NAME = 64;
}
