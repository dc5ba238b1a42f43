/*
 * Handles three JSON replies from the web service. Each is a static class whose Execute takes an
 * already parsed LitJson object and writes its fields into shared singletons and statics. receipt
 * passes a payment id to the launcher. version marks the check as done, then either stores server
 * addresses, download settings and two derived byte arrays, or flags that an app update is needed.
 * login stores the account and cookie, builds the server list and reports success or a failure
 * message to the login window. None of them return a value, so callers see the outcome only
 * through that shared state.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using LitJson;
using UnityEngine;
using static ClientDefine;
using FenriVio;

public static class receipt
{
    /// <summary>
    /// Reads payid as a string and hands it to the launcher. If the field is missing or not a
    /// string, the lookup or cast throws before finishReceipt runs.
    /// </summary>
    public static void Execute(JsonData data)
    {
        string payid = (string)data["payid"];
        Debug.Log("recv receipt payid: " + payid);
        Launcher.Instance.finishReceipt(payid);

    }
}
public static class version
{
    public static void Execute(JsonData data)
    {
        // m_bcheck is set before the code is read, so the launcher sees the check as done on both
        // branches, and even if a later field read throws.
        Launcher.Instance.m_bcheck = true;

        // Code 0 lets the installed build continue; any other value takes the update branch.
        int code = (int)data["code"];
        if (code == 0)
        {
            Launcher.Instance.m_bupdate = false;
            UILogin.LoginServerIp = (string)data["ip"];
            UILogin.LoginServerPort = (int)data["port"];
            DownloadManager.Instance.downloadRootUrl = (string)data["url"];
            // server_type must be assigned before updatestr is built below, because the prefix
            // length comes from it.
            SDK.current.server_type = (int)data["v1"];
            DownloadManager.version = (int)data["v2"];

            // v4 and v5 each start with text as long as the decimal form of server_type; Substring
            // drops that many characters and parses the rest. Only the length is used; the
            // characters are not compared. For example, with server_type 12 and v4 "12345",
            // updatestr is "12", test1str is "345", and test1 becomes the 8 bytes of 345L in
            // machine byte order. A shorter string throws ArgumentOutOfRangeException, and
            // non-digits make Parse throw FormatException.
            string updatestr = SDK.current.server_type.ToString();
            string test1str = ((string)data["v4"]).Substring(updatestr.Length);
            string test2str = ((string)data["v5"]).Substring(updatestr.Length);
            Launcher.test1 = System.BitConverter.GetBytes(long.Parse(test1str));
            // test2 is built from a uint, so it holds 4 bytes where test1 holds 8.
            Launcher.test2 = System.BitConverter.GetBytes(uint.Parse(test2str));
            Launcher.conf = data["conf"];
            SDK.current.SetConfig();
            Debug.Log("no need update!");
        }
        else
        {
            // On this branch only the app URL is stored. Server address, download settings, test1
            // and test2 keep whatever values they had.
            Launcher.Instance.m_bupdate = true;
            Launcher.Instance.m_updateurl = (string)data["appurl"];
            Debug.Log("need update!");
        }
    }
}

//UserCenter直接交互消息
public static class login
{
    public static void Execute(JsonData data)
    {
        // Code 0 is success; every other code goes to the failure branch, which may pick a
        // message.
        int code = (int)data["code"];
        if (code == 0)
        {
            Debug.Log((string)data["account"] + " login OK!");

            ClientDataManager.NetManager.LoginSuccess();

            ClientDataManager.CurrNewPlayerData.m_LoginAccount = (string)data["account"];
            ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount = (string)data["prefix_account"];
            ClientDataManager.CurrNewPlayerData.m_LoginCookie = (string)data["cookie"];

            // Each serverlist entry is a positional JSON array read in the order id, name, ip,
            // port, status, rand, position. i is declared outside the loop so that afterwards it
            // equals the number of entries, which is logged.
            JsonData servers = data["serverlist"];
            List<S_SERVER_LIST> serverList = new List<S_SERVER_LIST>();
            int i = 0;
            for (; i < servers.Count; i++)
            {
                JsonData server = servers[i];
                S_SERVER_LIST s = new S_SERVER_LIST();
                s.id = (int)server[0];
                s.name = (string)server[1];
                s.ip = (string)server[2];
                s.port = (int)server[3];
                s.status = (int)server[4];
                s.rand = (long)server[5];
                s.position = (int)server[6];
                serverList.Add(s);
            }

            Debug.Log("server list count : " + i);

            // Credentials are stored and a register or welcome text shown only for the two
            // platform types checked here; PlayerPrefs.Save then persists pending preference
            // changes.
            if (SDK.current.type == SDK.Platform.None || SDK.current.type == SDK.Platform.Talrilix2)
            {
                UILogin.storeAccount = SDK.current.m_account;
                UILogin.storePassword = SDK.current.m_token;
                PlayerPrefs.Save();

                // new equal to 1 picks the register text; any other value, including 0, picks the
                // welcome text.
                int newserver = (int)data["new"];
                if (newserver == 1)
                {
                    #region Text Content

                    if (TextLabel.Active)
                        TextLabel.Active.SetTextLabel(UpdateGameResources.downloadTextOfKey("register"));

                    #endregion
                }
                else
                {
                    #region Text COntent

                    if (TextLabel.Active)
                        TextLabel.Active.SetTextLabel(UpdateGameResources.downloadTextOfKey("welcome"));

                    #endregion
                }
            }

            // The server list and notice reach the UI only if the login window is open; otherwise
            // the parsed list is dropped.
            if (UILogin.Active != null)
                UILogin.Active.LoginResult(true, serverList, (string)data["notice"], true);
            //success
        }
        else
        {
            Debug.Log("login failed ! : " + code);

            // alert starts true and is cleared only when a listed code's message is actually shown
            // through TextLabel. Unlisted codes, other platform types or an inactive TextLabel
            // leave it true, so LoginResult is asked to alert.
            bool alert = true;
            if (SDK.current.type == SDK.Platform.None || SDK.current.type == SDK.Platform.Talrilix2)
            {
                #region Error Information Content

                if (code == 2)
                {
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("28324");
                        alert = false;
                    }
                }
                else if (code == 1)
                {
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("28755");
                        alert = false;
                    }
                }
                else if (code == 16)
                {
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("28322");
                        alert = false;
                    }
                }
                else if (code == 17)
                {
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("28323");
                        alert = false;
                    }
                }
                else if (code == 222)
                {
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("28752");
                        alert = false;
                    }
                }
                else if (code == 223)
                {
                    // Code 223 is the only failure that reads an extra field. mail is read even
                    // when no TextLabel is active, and is appended after two spaces to the error
                    // text.
                    string mail = (string)data["mail"];

                    if (TextLabel.Active)
                    {
                        TextLabel.Active.SetTextLabel(
                            Global.GetErrorString("28754") + "  " + mail);
                        alert = false;
                    }
                }
                else if (code == 224)
                {
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("28757");
                        alert = false;
                    }
                }
                else if (code == 225)
                {
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("28753");
                        alert = false;
                    }
                }
                else if (code == 226)
                {
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("28756");
                        alert = false;
                    }
                }
                
                #endregion
            }

            // On failure no server list or notice is passed.
            if (UILogin.Active != null)
                UILogin.Active.LoginResult(false, null, null, alert);
            //failed
        }
    }
}
