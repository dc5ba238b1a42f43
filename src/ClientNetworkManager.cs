/*
 * Drives the client's two TCP links, a login server carrying JSON messages and a game server
 * carrying MessageStruct packets, and a small state machine (Disconnected, Login, Game, GameWait)
 * that decides how each disconnect is handled. Init must run first. ConnectLogin or ConnectGame
 * then builds a client, hooks its connect, disconnect and message callbacks, creates a
 * MsgTimeoutChecker and starts a connect coroutine. Update must be called every frame to tick both
 * clients and their checkers. Each checker allows one awaited request at a time, shows the wait UI
 * and closes the link when the reply is late. Once in the game, a lost link moves to GameWait, one
 * request is kept in m_waitmsg and a reconnect starts; enterGameSuccess later resends that
 * request, or runs DoReconnected when the server reports it already handled it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityNetwork;
using static GAME_SERVER_MSG_ID;
using static LOGIN_SERVER_MSG_ID;
using FenriVio;
using LitJson;

/// <summary>
/// Not a MonoBehaviour: coroutines run on ClientDataManager.s_Instance, and per-frame work happens
/// only when an owner calls Update.
/// </summary>
public class ClientNetworkManager
{
    /// <summary>
    /// Disconnected is the start and covers the login-server phase. LoginSuccess moves it to Login,
    /// enterGameSuccess moves Login or GameWait to Game, and a game disconnect in Game moves it to
    /// GameWait.
    /// </summary>
    public enum State
    {
        Disconnected,
        Login,
        Game,		// after enter game,game server should not break the connection.
        GameWait,	// wait rehandle after reconnect to game server.
    }

    /// <summary>
    /// Every callback reads it to choose the disconnect handling. Within this class only Init,
    /// LoginSuccess, disconnectGameDelegate, enterGameSuccess, BackLogin and DelayBack write it.
    /// </summary>
    public State m_currState;
    /// <summary>
    /// Both checkers receive this value and pass it to WaitNetWork.ShowNetworkWait each time a
    /// request starts waiting.
    /// </summary>
    float m_waittime = 1.5f;		// wait 1.5 second hide wait ui.
    /// <summary>
    /// MsgTimeoutChecker.tick compares it against TotalMilliseconds, so the unit is milliseconds
    /// even though the field is a float. A reply later than 6000 ms makes Update drop the
    /// connection.
    /// </summary>
    float m_timeout = 6000f;		// wait 6 second timeout.
    /// <summary>
    /// Checked only in _connectGame while m_inreconnecting is set. A connect attempt that starts
    /// more than 12000 ms after ReconnectGame stops with a reconnect dialog when MsgBox.Active
    /// exists.
    /// </summary>
    float m_reconnect_timeout = 12000f;	// wait 12 second reconnect timeout.
    /// <summary>
    /// Update measures it from m_gamewait_time, and only while no reconnect is running and no
    /// BattleScene is active.
    /// </summary>
    float m_gamewait_timeout = 10000f;	// wait on state GameWait,if over 10 second, just reconnect.

    /// <summary>
    /// In milliseconds; delay_connectLogin and delay_connectGame divide by 1000, so 1000 becomes
    /// WaitForSeconds(1). Used for the retry after a failed login connect and after a failed
    /// connect in GameWait.
    /// </summary>
    int m_delay_connect = 1000;	// reconnect after 1 second

    // login
    NetLoginTCPClient m_login;
    /// <summary>
    /// RegisterAllLoginMessageNeedWait creates a fresh one on every ConnectLogin, and
    /// DisconnectLogin nulls it together with m_login, so the two are set or cleared together.
    /// </summary>
    MsgTimeoutChecker m_loginChecker;

    // game 
    NetGameTCPClient m_game;
    /// <summary>
    /// RegisterAllGameMessageNeedWait creates a fresh one on every ConnectGame, and DisconnectGame
    /// nulls it together with m_game.
    /// </summary>
    MsgTimeoutChecker m_gameChecker;

    // restart app reconnect...
    DateTime m_reconnect_starttime;
    /// <summary>
    /// Set by ReconnectGame and cleared by enterGameSuccess (GameWait branch) or BackLogin. While
    /// set, replies keep the wait UI shown and Update does not start another timed reconnect.
    /// </summary>
    bool m_inreconnecting;
    /// <summary>
    /// The single game request kept for replay after a reconnect. It is either the awaited request
    /// sent while connected, cleared when its reply arrives, or the first packet sent during
    /// GameWait.
    /// </summary>
    MessageStruct m_waitmsg;
    /// <summary>
    /// Message index read from the game client just before the awaited request went out.
    /// enterGameSuccess compares it with the index the server reports.
    /// </summary>
    byte m_needindex;
    /// <summary>
    /// True when m_waitmsg had already been sent before the link dropped, so the server may have
    /// processed it. False when it was only queued during GameWait.
    /// </summary>
    bool m_needcheckid;

    /// <summary>
    /// Game packet IDs that SendGamePacket still sends through the normal path in GameWait instead
    /// of queuing them. Filled by Init.
    /// </summary>
    List<int> m_loginIDList;

    /// <summary>
    /// Start of the GameWait period for Update's m_gamewait_timeout check. DateTime.MinValue means
    /// unset, and the elapsed time from MinValue is huge, so an unset value in GameWait makes the
    /// next Update reconnect at once.
    /// </summary>
    DateTime m_gamewait_time;

    public ClientNetworkManager()
    {
    }

    /// <summary>
    /// Pausing stamps the GameWait clock. disconnectGameDelegate only sets it when it is MinValue,
    /// so a link lost during or after the pause is timed from the pause. Unpausing changes nothing.
    /// </summary>
    public void onPause(bool pause)
    {
        if (pause == true)
        {
            Debug.Log("set wait time when paused");
            m_gamewait_time = DateTime.Now;
        }

    }

    // delegate login
    public void connectLoginDelegate(NetTCPClient client)
    {
        // hide wait msg
        m_loginChecker.recv(0);

        // The recv(0) above ends the wait started by _connectLogin's send(0). The JSON login
        // request goes out only before LoginSuccess; a connect in a later state just clears the
        // wait.
        if (m_currState == State.Disconnected)
        {
            // send login msg
            JsonData jd = new JsonData();

            // Credentials come from the SDK. sid is -1 when no login UI is active.
            jd["account"] = SDK.current.m_account;
            jd["token"] = SDK.current.m_token;
            jd["other"] = SDK.current.m_other;
            jd["server_type"] = SDK.current.server_type;

            // (int)(short) keeps the low 16 bits of the enum value and sign-extends them before
            // the value becomes a JSON number.
            jd["cid"] = (int)(short)SDK.current.type;
            jd["sid"] = UILogin.Active != null ? UILogin.Active.getLastServerID() : -1;
            jd["lang"] = (int)(short)Global.CurrLanguage;
            jd["pid"] = (int)SDK.g_osType;
            ClientDataManager.SendLoginPacket(1, jd);
        }
    }

    /// <summary>
    /// The login client calls this, and so do Update on a checker timeout and _connectLogin when
    /// the network is unreachable. While still Disconnected it retries with no limit: the wait UI
    /// stays up (reset without hiding, then ShowNetworkWait(0)) and a new connect is scheduled
    /// after m_delay_connect. In any other state it only clears the checker and hides the wait UI.
    /// </summary>
    public void disconnectLoginDelegate(NetTCPClient client, string reason)
    {
        Debug.Log("disconnect from login , reason : " + reason);
        if (m_currState == State.Disconnected)
        {
            // hide wait msg
            m_loginChecker.reset(false);
            WaitNetWork.ShowNetworkWait(0);
            if (TextLabel.Active)
            {
                TextLabel.Active.getTextLabel("ConnectionFailed");
            }
            ClientDataManager.s_Instance.StartCoroutine(delay_connectLogin(m_delay_connect));
        }
        else
        {
            m_loginChecker.reset();
        }
    }

    /// <summary>
    /// This delegate only updates the checker: the JSON msgid of each login message is matched
    /// against the pending wait, and a match ends it.
    /// </summary>
    public void msgLoginDelegate(NetTCPClient client, object msg)
    {
        JsonData json = msg as JsonData;

        m_loginChecker.recv((int)json[NetJsonHandler.msgid_key]);
    }

    // delegate game
    public void connectGameDelegate(NetTCPClient client)
    {
        // hide wait msg
        m_gameChecker.recv(0, !m_inreconnecting);
        // send login msg
        CXLoginServer login = new CXLoginServer();
        // The recv(0, !m_inreconnecting) above keeps the wait UI up during a reconnect until
        // enterGameSuccess hides it. The game-server login is built from account, cookie and
        // random value stored in CurrNewPlayerData.
        login.m_Account = ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount;
        login.PlatformType = (int)SDK.current.type;
        // The (byte) cast keeps only the length modulo 256, and the cookie size is likewise cast
        // to short.
        login.m_AccountSize = (byte)login.m_Account.Length;
        login.m_cookieSize = (short)ClientDataManager.CurrNewPlayerData.m_LoginCookie.Length;
        login.m_cookie = ClientDataManager.CurrNewPlayerData.m_LoginCookie;
        login.m_rand = ClientDataManager.CurrNewPlayerData.m_serverRand;
        login.osType = SDK.g_osType;
        Debug.Log("App Version : " + Global.version);
        // The version string is split on dots into exactly four shorts. For example "1.2.3" gives
        // {1,2,3,0}, parts after the fourth are ignored, and a non-numeric part makes short.Parse
        // throw.
        login.version = new short[4];
        string[] vers = Global.version.Split('.');
        for (int i = 0; i < login.version.Length; i++)
        {
            if (i < vers.Length)
            {
                login.version[i] = short.Parse(vers[i]);
            }
            else
            {
                login.version[i] = 0;
            }
        }
        // Called after all fields are set. SendGamePacket would also call it if m_Msgid were still
        // 0.
        login.SetHeaderData();
        ClientDataManager.SendGamePacket(login);
    }
    /// <summary>
    /// The game client calls this, and so do Update on a checker timeout, enterGameFailed and
    /// _connectGame. In Login, before the game session exists, it only clears the checker and shows
    /// a failure text, with no retry.
    /// </summary>
    public void disconnectGameDelegate(NetTCPClient client, string reason)
    {
        Debug.Log("disconnect from game , reason : " + reason);
        if (m_currState == State.Login)
        {
            m_gameChecker.reset();
            if (TextLabel.Active)
            {
                TextLabel.Active.getTextLabel("ConnectionFailed");
            }
        }
        else if (m_currState == State.Game)
        {
            // The session counts as resumable from here: reconnect is tried instead of returning
            // to login.
            m_currState = State.GameWait;

            if (UIMainCity.Active != null)
                UIMainCity.Active.ClearChatMessage();

            // A request was pending or queued when the link dropped, so reconnect right away to
            // replay it, keeping the wait UI shown.
            if (m_waitmsg != null)
            {
                m_gameChecker.reset(false);

                Debug.Log("wait msg trigger reconnect");
                ReconnectGame();
            }
            else
            {
                // reconnect on Update when timeout.
                m_gameChecker.reset();
                // Without a pending request there is no reconnect yet. Update reconnects after
                // m_gamewait_timeout, or SendGamePacket does sooner when a packet is sent in
                // GameWait. The clock starts only if not already set, for example by onPause.
                if (m_gamewait_time == System.DateTime.MinValue)
                {
                    m_gamewait_time = DateTime.Now;
                    Debug.Log("set wait time to now.");
                }
                Debug.Log("wait for next send to reconnect.");
            }
        }
        else if (m_currState == State.GameWait)
        {
            // wait...
            m_gameChecker.reset(false);
            // A connect failure while already in GameWait (a reconnect attempt failed or timed
            // out) is retried after m_delay_connect. _connectGame decides when to stop, using
            // m_reconnect_timeout.
            WaitNetWork.ShowNetworkWait(0);
            ClientDataManager.s_Instance.StartCoroutine(delay_connectGame(m_delay_connect));
        }
        else
        {
            // Disconnected: there is no session to resume, so the checker is only cleared.
            m_gameChecker.reset();
        }
    }

    /// <summary>
    /// Runs for every incoming game packet, not only for replies to awaited requests.
    /// </summary>
    public void msgGameDelegate(NetTCPClient client, object msg)
    {
        MessageStruct theMsg = msg as MessageStruct;
        Debug.Log(DateTime.Now + " RecvGamePacket : " + Enum.GetName(typeof(GAME_SERVER_MSG_ID.ID), theMsg.m_Msgid));
        // A matching reply clears m_waitmsg so it is not replayed. In GameWait the stored message
        // is kept, because it is the one to replay after the reconnect.
        if (m_gameChecker.recv(theMsg.m_Msgid, !m_inreconnecting))
        {
            // reset when recv a reply.
            if (m_currState != State.GameWait)
            {
                m_waitmsg = null;
            }
        }
        if (m_inreconnecting)
        {
            // hide network. (reconnecting)
            WaitNetWork.ShowNetworkWait(0);
        }
    }

    /// <summary>
    /// Tracks at most one outstanding request per connection. registerMsg declares which reply id
    /// ends a send id, send starts a wait only for registered ids and only when idle, recv ends it
    /// only on the expected reply, and tick reports a timeout. Unregistered ids go through without
    /// any wait.
    /// </summary>
    public class MsgTimeoutChecker
    {
        float m_waittime;
        float m_timeout;
        /// <summary>
        /// Maps send id to expected reply id. Several send ids may share one reply; CREATE_CHAR and
        /// REQUEST_CHAR both wait for RET_CHAR.
        /// </summary>
        Dictionary<int, int> m_ids;
        /// <summary>
        /// -1 while idle. recv compares against it only while m_waiting is set.
        /// </summary>
        int m_waitid;

        bool m_waiting;
        /// <summary>
        /// Time of the last send that started a wait; tick measures the timeout from here.
        /// </summary>
        DateTime m_time;

        public MsgTimeoutChecker(float waittime, float timeout)
        {
            m_waittime = waittime;
            m_timeout = timeout;
            m_ids = new Dictionary<int, int>();
            m_waitid = -1;
            m_waiting = false;
        }

        /// <summary>
        /// bhide false leaves the wait UI up. Callers use it when a retry or reconnect follows
        /// straight away.
        /// </summary>
        public void reset(bool bhide = true)
        {
            m_waitid = -1;
            m_waiting = false;
            if (bhide)
            {
                WaitNetWork.HideNetworkWait();
            }
            Debug.Log("checker reset");
        }

        public bool isWaiting()
        {
            return m_waiting;
        }

        /// <summary>
        /// Registering the same send id again replaces its earlier reply id.
        /// </summary>
        public void registerMsg(int sendid, int recvid)
        {
            m_ids[sendid] = recvid;
        }

        /// <summary>
        /// Returns false and changes nothing when a wait is already active or sendid is
        /// unregistered. SendGamePacket stores m_waitmsg only when this returns true.
        /// </summary>
        public bool send(int sendid)
        {
            if (m_waiting == false && m_ids.ContainsKey(sendid))
            {
                m_waitid = m_ids[sendid];
                m_waiting = true;
                m_time = DateTime.Now;
                WaitNetWork.ShowNetworkWait(m_waittime);
                Debug.Log("checker send msg : " + sendid);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Any other id, or a reply while idle, is ignored and returns false. bhide false ends the
        /// wait but keeps the wait UI, which is how reconnects use it.
        /// </summary>
        public bool recv(int recvid, bool bhide = true)
        {
            if (m_waiting == true && recvid == m_waitid)
            {
                m_waitid = -1;
                m_waiting = false;
                if (bhide)
                {
                    WaitNetWork.HideNetworkWait();
                }
                Debug.Log("checker recv msg : " + recvid);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true once a wait has lasted longer than m_timeout milliseconds, and keeps
        /// returning true until reset or recv clears it. Every branch of the disconnect delegates
        /// that Update calls on timeout resets the checker, which stops the repeats.
        /// </summary>
        public bool tick()
        {
            if (m_waiting == true)
            {
                if ((DateTime.Now - m_time).TotalMilliseconds > m_timeout)
                {
                    return true;
                }

                return false;
            }

            return false;
        }
    }

    /// <summary>
    /// Must run before any SendGamePacket, which reads m_loginIDList. It creates no clients or
    /// checkers; ConnectLogin and ConnectGame do.
    /// </summary>
    public void Init()
    {
        m_currState = State.Disconnected;
        m_gamewait_time = System.DateTime.MinValue;

        m_loginIDList = new List<int>();
        m_loginIDList.Add((int)GAME_SERVER_MSG_ID.ID.PACKET_CX_GET_TRIAL_SKILL);
        m_loginIDList.Add((int)GAME_SERVER_MSG_ID.ID.PACKET_CX_LOGIN_ENTER_GAME);
        m_loginIDList.Add((int)GAME_SERVER_MSG_ID.ID.PACKET_CX_CHAR_BASE_INFO);
        m_loginIDList.Add((int)GAME_SERVER_MSG_ID.ID.PACKET_CX_REQUEST_CHAR);
        m_loginIDList.Add((int)GAME_SERVER_MSG_ID.ID.PACKET_CX_CREATE_CHAR);
    }


    /// <summary>
    /// Checks run only for clients that exist. A checker timeout closes the link and goes through
    /// the same delegate as a real disconnect, with a fixed reason.
    /// </summary>
    public void Update()
    {
        // Login...
        if (m_login != null)
        {
            m_login.tick();
            if (m_loginChecker.tick())
            {
                m_login.disconnect();
                disconnectLoginDelegate(m_login, "checker timeout.");
            }
        }

        // Game ...
        if (m_game != null)
        {
            m_game.tick();
            if (m_gameChecker.tick())
            {
                m_game.disconnect();
                disconnectGameDelegate(m_game, "checker timeout.");
            }

            // Timed reconnect in GameWait. Example: the link drops at t=0 with no pending request,
            // so m_gamewait_time is set to t=0. The first Update after 10000 ms resets the clock
            // to MinValue and calls ReconnectGame.
            if (m_currState == State.GameWait)
            {
                if (m_inreconnecting == false && BattleScene.Active == null)
                {
                    if ((DateTime.Now - m_gamewait_time).TotalMilliseconds > m_gamewait_timeout)
                    {
                        Debug.Log("Timeout trigger reconnect");
                        m_gamewait_time = System.DateTime.MinValue;
                        ReconnectGame();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops both clients and both checkers; m_currState is left as it was.
    /// </summary>
    public void Quit()
    {
        DisconnectLogin();
        DisconnectGame();
    }

    /// <summary>
    /// With recvId omitted, the reply is expected to carry the same id as the request.
    /// </summary>
    public void RegisterMessage(LOGIN_SERVER_MSG_ID.ID sendId, LOGIN_SERVER_MSG_ID.ID recvId = LOGIN_SERVER_MSG_ID.ID.NULL)
    {
        if (recvId == LOGIN_SERVER_MSG_ID.ID.NULL)
        {
            recvId = sendId;
        }

        m_loginChecker.registerMsg((int)sendId, (int)recvId);
    }

    public void RegisterMessage(GAME_SERVER_MSG_ID.ID sendId, GAME_SERVER_MSG_ID.ID recvId = GAME_SERVER_MSG_ID.ID.NULL)
    {
        if (recvId == GAME_SERVER_MSG_ID.ID.NULL)
        {
            recvId = sendId;
        }

        m_gameChecker.registerMsg((int)sendId, (int)recvId);
    }

    /// <summary>
    /// Called from ConnectLogin. It replaces any older checker, so earlier pending waits are
    /// discarded.
    /// </summary>
    void RegisterAllLoginMessageNeedWait()
    {
        m_loginChecker = new MsgTimeoutChecker(m_waittime, m_timeout);

        RegisterMessage(LOGIN_SERVER_MSG_ID.ID.SYS_CONNECT);
        RegisterMessage(LOGIN_SERVER_MSG_ID.ID.JM_LOGIN);
    }

    /// <summary>
    /// Each pair is a request id and the reply that ends its wait. Only these requests start the
    /// wait UI and timeout, and only they are stored in m_waitmsg while connected.
    /// </summary>
    void RegisterAllGameMessageNeedWait()
    {
        m_gameChecker = new MsgTimeoutChecker(m_waittime, m_timeout);

        RegisterMessage(GAME_SERVER_MSG_ID.ID.SYS_CONNECT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_GET_QUEST, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_GET_QUEST);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_GET_QUEST_AWARD, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_GET_QUEST_AWARD);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_CHANGE_FORMATION, GAME_SERVER_MSG_ID.ID.PACKET_XC_CHANGE_FORMATION);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_CURR_INDEX_FORMATION, GAME_SERVER_MSG_ID.ID.PACKET_XC_CURR_INDEX_FORMATION);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_WEAR_EQUIP, GAME_SERVER_MSG_ID.ID.PACKET_XC_WEAR_EQUIP);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_EQUIP_DECOMPOSE, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_EQUI_DECOMPOSE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_USE_ITEM, GAME_SERVER_MSG_ID.ID.PACKET_XC_USE_ITEM);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_SALE_ITEM, GAME_SERVER_MSG_ID.ID.PACKET_XC_SALE_ITEM);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_COMPOSE, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_COMPOSE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_STRENGTHEN_ROLE_ALL_EQUIP, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_STRENGTHEN_ROLE_ALL_EQUIP);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_GET_TREASURE, GAME_SERVER_MSG_ID.ID.PACKET_XC_GET_TREASURE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_GET_ACTIVITY_REWARD, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_GET_ACTIVITY_REWARD);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_ACHIEVEMENT_TABEL, GAME_SERVER_MSG_ID.ID.PACKET_XC_ACHIEVEMENT_VAR);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_GET_MAIL_AWARD, GAME_SERVER_MSG_ID.ID.PACKET_XC_GET_MAIL_AWARD);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_DELETE_MAIL, GAME_SERVER_MSG_ID.ID.PACKET_XC_DELETE_MAIL);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_SHOP_INFO, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_SHOP_INFO);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_REFRESH_SHOP_INFO, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_REFRESH_SHOP_INFO);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_SHOP_BUY, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_SHOP_BUY);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_CAN_INSTANCE, GAME_SERVER_MSG_ID.ID.PACKET_XC_CAN_INSTANCE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_CHANGE_INSTANCE_DATA, GAME_SERVER_MSG_ID.ID.PACKET_XC_CHANGE_INSTANCE_DATA);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_BUY, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_BUY);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_CLEAN_INSTANCE, GAME_SERVER_MSG_ID.ID.PACKET_XC_CLEAN_INSTANCE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_ARENA_ROLEINFO, GAME_SERVER_MSG_ID.ID.PACKET_XC_ARENA_RANKINFO);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_ARENA_GET_RANK, GAME_SERVER_MSG_ID.ID.PACKET_XC_ARENA_GET_RANK);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_ARENA_REFRESH_RANK, GAME_SERVER_MSG_ID.ID.PACKET_XC_ARENA_REFRESH_RANK);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_ARENA_START_RANK_FIGHT, GAME_SERVER_MSG_ID.ID.PACKET_XC_ARENA_START_RANK_FIGHT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_ARENA_SET_FORMATION, GAME_SERVER_MSG_ID.ID.PACKET_XC_ARENA_SET_FORMATION);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_ARENA_GET_RANK_AWARD, GAME_SERVER_MSG_ID.ID.PACKET_XC_ARENA_GET_RANK_AWARD);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_ARENA_ADD_RANK_FIGHT_NUM, GAME_SERVER_MSG_ID.ID.PACKET_XC_ARENA_ADD_RANK_FIGHT_NUM);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_DISCOVERY_MOVE, GAME_SERVER_MSG_ID.ID.PACKET_XC_DISCOVERY_MOVE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_DISCOVERY_FIGHT, GAME_SERVER_MSG_ID.ID.PACKET_XC_DISCOVERY_FIGHT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_DISCOVERY_REFRESH, GAME_SERVER_MSG_ID.ID.PACKET_XC_DISCOVERY_REFRESH);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MINE_FIGHT, GAME_SERVER_MSG_ID.ID.PACKET_XC_MINE_FIGHT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MINE_FIGHT_RESULT, GAME_SERVER_MSG_ID.ID.PACKET_XC_MINE_FIGHT_RESULT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MINE_REFRESH_REGION, GAME_SERVER_MSG_ID.ID.PACKET_XC_MINE_REFRESH_REGION);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_CHANGE_TEAM_NAME, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_CHANGE_TEAM_NAME);
        // Requests of the enter-game sequence are registered too, so entering the game also waits
        // under the timeout.
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_CHAR_BASE_INFO, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMENTERGAMEOK);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_LOGIN, GAME_SERVER_MSG_ID.ID.PACKET_XC_ENTER_SCENE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_CREATE_CHAR, GAME_SERVER_MSG_ID.ID.PACKET_XC_RET_CHAR);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_REQUEST_CHAR, GAME_SERVER_MSG_ID.ID.PACKET_XC_RET_CHAR);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_LOGIN_SERVER, GAME_SERVER_MSG_ID.ID.PACKET_XC_LOGIN_SERVER);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_ADVANCE_Role, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_ADVANCE_ROLE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_GET_VIP_REWARD, GAME_SERVER_MSG_ID.ID.PACKET_XC_GET_VIP_REWARD);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_CHECK_FIRST_CHARGE, GAME_SERVER_MSG_ID.ID.PACKET_XC_CHECK_FIRST_CHARGE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_RECRUIT_ROLE, GAME_SERVER_MSG_ID.ID.PACKET_XC_RECRUIT_ROLE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_TRAIN_ROLE, GAME_SERVER_MSG_ID.ID.PACKET_XC_TRAIN_ROLE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_TRIAL_FIGHT, GAME_SERVER_MSG_ID.ID.PACKET_XC_TRIAL_FIGHT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_TRIAL_FIGHT_RESULT, GAME_SERVER_MSG_ID.ID.PACKET_XC_TRIAL_FIGHT_RESULT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_RANK_PLAYER_INFO, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_RANK_PLAYER_INFO);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_GEM_INLAY, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_GEM_INLAY);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_GuildShopALLItem, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_GuildShopALLItem);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_BuyGuildShopItem, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_BuyGuildShopItem);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_GuildDonateAllItem, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_GuildDonateAllItem);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_BuyGuildDonateItem, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_BuyGuildDonateItem);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_APPLY_JOIN_GUILD, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_APPLY_JOIN_GUILD);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_ComposeStuffBuy, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMComposeStuffBuy);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_EQUIP_SHOW, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_EQUIP_SHOW);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MjlmClimbTowerFight, GAME_SERVER_MSG_ID.ID.PACKET_XC_MjlmClimbTowerFight);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MjlmClimbTowerFightResult, GAME_SERVER_MSG_ID.ID.PACKET_XCMjlmClimbTowerFightResult);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_ARENA_RANK_FIGHT_RESULT, GAME_SERVER_MSG_ID.ID.PACKET_XC_ARENA_RANK_FIGHT_RESULT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_ORD_GUILD_FIGHT_RESULT, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_ORD_GUILD_FIGHT_RESULT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMFINISHBOUNTYTASK, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMFINISHBOUNTYTASK);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_GUILD_FIGHT_RESULT, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_GUILD_FIGHT_RESULT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_GUILD_FIGHT, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_GUILD_FIGHT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_WEAR_EQUIP, GAME_SERVER_MSG_ID.ID.PACKET_XC_WEAR_EQUIP);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMCDPACKAGEINFO, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMCDPACKAGEINFO);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMCDPACKAGEGET, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMCDPACKAGEGET);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MjlmGuildDonateList, GAME_SERVER_MSG_ID.ID.PACKET_XC_MjlmGuildDonateList);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MjlmGuildLaunchCollection, GAME_SERVER_MSG_ID.ID.PACKET_XC_MjlmGuildLaunchCollection);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MjlmGuildDonatedGoods, GAME_SERVER_MSG_ID.ID.PACKET_XC_MjlmGuildDonatedGoods);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_GUILD_BASE_INFO, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_GUILD_BASE_INFO);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMPOWERCHARTS, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMPOWERCHARTS);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MjlmTalentAttrLevelUp, GAME_SERVER_MSG_ID.ID.PACKET_XC_MjlmTalentAttrLevelUp);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_GET_ORDER_ID, GAME_SERVER_MSG_ID.ID.PACKET_XC_GET_ORDER_ID);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_EQUIP_ENCHANT, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_EQUIP_ENCHANT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_ALL_EQUIP_ENCHANT, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLM_ALL_EQUIP_ENCHANT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMGETEXPEDITION, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMGETEXPEDITION);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMEXPEDITIONBUFF, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMEXPEDITIONBUFF);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMEXPEDITIONSTART, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMEXPEDITIONSTART);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMEXPEDITIONEND, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMEXPEDITIONEND);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMEXPEDITOPENBOX, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMEXPEDITOPENBOX);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMGETSERVERBOSSDATA, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMGETSERVERBOSSDATA);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMBUYSERVERBOSS, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMBUYSERVERBOSS);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMSTARTSERVERBOSS, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMSTARTSERVERBOSS);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMENDSERVERBOSS, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMENDSERVERBOSS);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMOPENACTIVITY, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMOPENACTIVITY);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMOPENHEROBOX, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMOPENHEROBOX);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMITEMDECOMPOSE, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMITEMDECOMPOSE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMROLEDECOMPOSE, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMROLEDECOMPOSE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MjlmTrialAutoResult, GAME_SERVER_MSG_ID.ID.PACKET_XC_MjlmTrialAutoResult);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMGETALLCHARTS, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMGETALLCHARTS);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMWEBINTERACTION, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMWEBINTERACTION);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMWEBINTERACTIONREWARD, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMWEBINTERACTIONREWARD);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMCHATTOPLAYER, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMCHATTOPLAYER);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMADDADDRESSBOOK, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMADDADDRESSBOOK);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMREMOVEADDRESSBOOK, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMREMOVEADDRESSBOOK);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMFINDCHATPLAYER, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMFINDCHATPLAYER);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMPRIVATECHATRECORD, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMPRIVATECHATRECORD);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMGETADDRESSBOOK, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMGETADDRESSBOOK);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMGUILDCOMPETDATA, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMGUILDCOMPETDATA);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMGUILDCOMPETENROL, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMGUILDCOMPETENROL);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMGUILDCOMPETINSPIRE, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMGUILDCOMPETINSPIRE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMCOMPETCHANGEOPPO, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMCOMPETCHANGEOPPO);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMCOMPETFIGHTSTART, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMCOMPETFIGHTSTART);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMCOMPETFIGHTEND, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMCOMPETFIGHTEND);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMCOMPETGUILDRANKING, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMCOMPETGUILDRANKING);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMCOMPETPLAYERRANKING, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMCOMPETPLAYERRANKING);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMGUILDSCORERANKING, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMGUILDSCORERANKING);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMCOMPETFIGHTLOG, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMCOMPETFIGHTLOG);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMUSEITEMCHOOSE, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMUSEITEMCHOOSE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMARTIFACTCASTING, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMARTIFACTCASTING);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTURNTABLE, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTURNTABLE);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTURNTABLERECORD, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTURNTABLERECORD);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTURNTABLELUCK, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTURNTABLELUCK);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTOPCOMPETDATA, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTOPCOMPETDATA);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTOPCOMPETMATCH, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTOPCOMPETMATCH);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTOPCOMPETBUYFIGHT, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTOPCOMPETBUYFIGHT);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTOPCOMPETFIGHTSTART, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTOPCOMPETFIGHTSTART);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTOPCOMPETFIGHTEND, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTOPCOMPETFIGHTEND);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTOPCOMPETSHOPDATA, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTOPCOMPETSHOPDATA);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTOPCOMPETSHOPBUY, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTOPCOMPETSHOPBUY);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTOPCOMPETFIGHTLOG, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTOPCOMPETFIGHTLOG);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMTOPCOMPETRANKING, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMTOPCOMPETRANKING);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMREDPACKET, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMREDPACKET);
        RegisterMessage(GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLMREDPACKETRECEIVE, GAME_SERVER_MSG_ID.ID.PACKET_XC_MJLMREDPACKETRECEICE);        
    }

    // network connect
    public void ConnectLogin(string host, int port)
    {
        // Any existing login client is dropped first, so only one is ever live. Callbacks are
        // attached before the connect coroutine starts.
        DisconnectLogin();

        m_login = new NetLoginTCPClient();
        m_login.connectEvent += new NetTCPClient.connectDelegate(connectLoginDelegate);
        m_login.disconnectEvent += new NetTCPClient.disconnectDelegate(disconnectLoginDelegate);
        m_login.msgEvent += new NetTCPClient.msgDelegate(msgLoginDelegate);
        m_login.init(host, port);
        m_login.RegisterLoginMsg();

        // The checker must exist before the coroutine runs _connectLogin, which calls send(0) on
        // it.
        RegisterAllLoginMessageNeedWait();

        // The connect happens later in a coroutine on ClientDataManager's instance, not inside
        // this call.
        ClientDataManager.s_Instance.StartCoroutine(delay_connectLogin(0));
    }

    /// <summary>
    /// Closes the link but keeps the client and checker, unlike DisconnectLogin.
    /// </summary>
    public void ResetLogin()
    {
        if (m_login != null)
        {
            m_login.disconnect();
            m_loginChecker.reset();
        }
    }

    void DisconnectLogin()
    {
        if (m_login != null)
        {
            m_login.disconnect();
            m_login = null;
            m_loginChecker = null;
        }
    }

    // login server tell us need login with account now.
    public void LoginSuccess()
    {
        // From here disconnectLoginDelegate stops retrying and connectLoginDelegate no longer
        // sends the JSON login.
        m_currState = State.Login;
    }

    /// <summary>
    /// Closes the login link as well, so moving to the game server ends the login session. Setup
    /// follows the same order as ConnectLogin.
    /// </summary>
    public void ConnectGame(string host, int port)
    {
        DisconnectLogin();
        DisconnectGame();

        m_game = new NetGameTCPClient();
        m_game.connectEvent += new NetTCPClient.connectDelegate(connectGameDelegate);
        m_game.disconnectEvent += new NetTCPClient.disconnectDelegate(disconnectGameDelegate);
        m_game.msgEvent += new NetTCPClient.msgDelegate(msgGameDelegate);
        m_game.init(host, port);
        m_game.RegisterMsg();

        RegisterAllGameMessageNeedWait();

        ClientDataManager.s_Instance.StartCoroutine(delay_connectGame(0));
    }

    void DisconnectGame()
    {
        if (m_game != null)
        {
            m_game.disconnect();
            m_game = null;
            m_gameChecker = null;
        }
    }

	/// <summary>
	/// On a reconnect, msgid and msgindex are matched against the stored request and m_needindex.
	/// That decides between resending it and calling DoReconnected.
	/// </summary>
	public void enterGameSuccess(int msgid, int msgindex)
	{
		switch (m_currState)
		{
		case State.Login:
			{
				// First entry into the game; later game disconnects go to GameWait instead of
				// failing.
				m_currState = State.Game;

                CXMjlmRedPacket sendAccount = new CXMjlmRedPacket();
                sendAccount.SetHeaderData();
                ClientDataManager.SendGamePacket(sendAccount);

                PlayerPrefs.SetFloat("IsShowNotice", 1);

                if (UILogin.Active)
                {
                    UILogin.Active.EnterGame();
                }
			}
			break;
		case State.GameWait:
			{
				// The state goes back to Game before any replay, so a resent packet takes
				// SendGamePacket's normal path instead of being queued again.
				m_currState = State.Game;
				
				m_inreconnecting = false;
				WaitNetWork.HideNetworkWait();

                if (BattleScene.Active != null)
                {                    
                    if (BattleScene.Active.SetWinAndLost() && (TutorialManager.currentStep >= TutorialStep.DungeonTutorial))
                    {
                        UIFightResult.Active.directChange = true;
                        UIMountain.Active.UIRootMountain.SetActive(false);
                        UIMountain.Active.UIRootResult.SetActive(true);
                        UIFightResult.Active.WinUI(0);
                    }
                }
                else if (MainCityScene.Active != null)
                {
                    // Turns off the menu blur on the main camera, if both exist, before refreshing
                    // the main actor's weapon.
                    if (Camera.main != null)
                    {
                        PP_MenuOpenBlur menuBlur = Camera.main.GetComponent<PP_MenuOpenBlur>();
                        if (menuBlur != null)
                        {
                            menuBlur._enabled = false;
                        }
                    }
                    MainCityScene.Active.RefreshMainActorWeapon();
                }
                // The stored request is taken out before it is sent, so a resend can be stored
                // again cleanly.
                if (m_waitmsg != null)
				{
					Debug.Log("reconnect ok..");
					MessageStruct outmsg = m_waitmsg;
					m_waitmsg = null;
					
					// Only a request that was already sent can have been processed. Example: a
					// request goes out with index 7 and the link drops; the server then reports
					// index 7 and the same id, so the request counts as done and is not resent.
					if (m_needcheckid)
					{
                        if (msgindex == m_needindex && outmsg.m_Msgid == msgid)
						{
							Debug.Log("msg "+msgid + " is process by server already.");
                            TutorialManager.tryFinishCurrentStep();
							DoReconnected(outmsg);
                            if (TextLabel.Active)
                            {
                                TextLabel.Active.getTextLabel("RequestIsOk");
                            }
						}
						else
						{
							// A stored CXChangeInstanceData gets its role object IDs refilled
							// through FillRoleObjID before it is sent again.
							if (outmsg is CXChangeInstanceData)
							{
								CXChangeInstanceData outmsgchangeinstance = outmsg as CXChangeInstanceData;
								outmsgchangeinstance.FillRoleObjID();
							}
							ClientDataManager.SendGamePacket(outmsg);
						}
					}
					else
					{
						if (outmsg is CXChangeInstanceData)
						{
							CXChangeInstanceData outmsgchangeinstance = outmsg as CXChangeInstanceData;
							outmsgchangeinstance.FillRoleObjID();
						}
						ClientDataManager.SendGamePacket(outmsg);
					}
				}
			}
			break;
		default:
			break;
		}
	}

    /// <summary>
    /// Requires m_game to be set. needLogin true ends the session: in Game or GameWait a Disconnect
    /// message box is shown when available, otherwise BackLogin runs; in earlier states a text is
    /// shown and BackLogin runs. needLogin false treats the failure as a dropped link, so in
    /// GameWait it retries after m_delay_connect.
    /// </summary>
    public void enterGameFailed(string err, bool needLogin = false)
    {
        if (needLogin == true)
        {
            m_game.disconnect();
            m_gameChecker.reset();
            if (m_currState == State.Game || m_currState == State.GameWait)
            {
                if (MsgBox.Active != null)
                {
                    MsgBox.Active.getMsgBox("ConnectionFailed", MsgBox.MsgBoxType.Disconnect);
                }
                else
                {
                    BackLogin();
                }
            }
            else
            {
                if (TextLabel.Active)
                {
                    TextLabel.Active.getTextLabel("ConnectionLost");
                }
                BackLogin();
            }
        }
        else
        {
            Debug.Log("enterGameResult : " + err);
            m_game.disconnect();
            disconnectGameDelegate(m_game, "enterGame failed.");
        }
    }

    // Back to Login State or Restart Game
    public void BackLogin()
    {
        // Clears replay state first. Before the game session (Disconnected or Login) it only
        // restarts the login UI. Once Game or GameWait was reached, it reloads through DelayBack.
        Debug.Log("back login");
        m_waitmsg = null;
        m_inreconnecting = false;

        if (m_currState == State.Disconnected)
        {
            m_currState = State.Disconnected;
            if (UILogin.Active)
            {
                UILogin.Active.Start();
            }
        }
        else if (m_currState == State.Login)
        {
            m_currState = State.Disconnected;
			if (UILogin.Active)
			{
				UILogin.Active.Start();
			}
        }
        else
        {
            ClientDataManager.s_Instance.StartCoroutine(DelayBack());
        }
    }

    /// <summary>
    /// Waits until no LoadScene instance remains, then closes the game link, resets the static menu
    /// flags and loads the "update" scene with needInit set. m_game must still be non-null when the
    /// loop ends.
    /// </summary>
    IEnumerator DelayBack()
    {
        while (LoadScene.InstancesList.Count > 0)
        {
            yield return null;
        }
        m_game.disconnect();
        m_gameChecker.reset();
        m_currState = State.Disconnected;
        BookMenu.GetInBattle = false;
        BookMenu.GetInMine = false;
        BookMenu.GetInDiscovery = false;
        BookMenu.GetInArena = false;
        BookMenu.initialState = BookMenu.BookMenuState.None;
        Book_Dungeon.BoxInstanceID = 0;
        ClientDataManager.s_Instance.needInit = true;
        DownloadManager.resetKeepBundle();
        Application.LoadLevel("update");
    }

    public void SendGamePacket(MessageStruct msg)
    {
        // An m_Msgid of 0 means the header has not been filled yet. With no game client the packet
        // is dropped without notice.
        if (msg.m_Msgid == 0)
        {
            msg.SetHeaderData();
        }

        if (m_game != null)
        {
            Debug.Log(DateTime.Now + " SendGamePacket : " + Enum.GetName(typeof(GAME_SERVER_MSG_ID.ID), msg.m_Msgid));

            // Find returns the matching value, or the default 0 when nothing matches. So index is
            // 0 whenever the id is not one of the packets in m_loginIDList.
            int index = m_loginIDList.Find((int value)=> {
                return value == msg.m_Msgid;
            });

            // In GameWait, ordinary packets are not sent. Only the first is kept for replay and
            // triggers a reconnect; later ones are dropped.
            if (m_currState == State.GameWait && index == 0)
            {
                // send in reconnect time.....
                if (m_waitmsg == null)
                {
                    m_waitmsg = msg;
                    m_needcheckid = false;
                    if (!m_inreconnecting)
                    {
                        Debug.Log("GamePacket trigger reconnect");
                        ReconnectGame();
                    }
                    else
                    {
                        Debug.Log("Reconnecting, store packet.");
                    }
                }
                else
                {
                    // only save first one... 
                    Debug.Log("GamePacket in GameWait");
                }
            }
            else
            {
                // One awaited request at a time: while a reply is pending, every packet,
                // registered or not, is dropped.
                if (m_gameChecker.isWaiting())
                {
                    Debug.Log("GamePacket is waiting...");
                    return;
                }

                // Only registered requests start a wait. m_needindex is read before sendmsg, so it
                // holds the client's index at the moment just before this packet goes out.
                if (m_gameChecker.send(msg.m_Msgid))
                {
                    // wait for answer... save msg..
                    if (m_currState != State.GameWait)
                    {
                        m_waitmsg = msg;
                        m_needcheckid = true;
                        m_needindex = m_game.getMsgindex();
                    }
                }
                m_game.sendmsg(msg);
            }
        }
    }

    /// <summary>
    /// Writes the id into the JSON before sending. Unlike the game path, the checker is told after
    /// sendmsg, and every login packet is dropped while a wait is pending.
    /// </summary>
    public void SendLoginPacket(ushort msgid, JsonData msg)
    {
        msg[NetJsonHandler.msgid_key] = (int)msgid;

        if (m_login != null)
        {
            if (m_loginChecker.isWaiting())
            {
                Debug.Log("LoginPacket is waiting...");
                return;
            }
            m_login.sendmsg(msg);
            m_loginChecker.send(msgid);
        }
    }

    IEnumerator delay_connectLogin(int msecs = 0)
    {
        // msecs is in milliseconds: 1000 gives WaitForSeconds(1.0f), and 0 resumes on a later
        // frame.
        yield return new WaitForSeconds(msecs / 1000.0f);
        _connectLogin();
    }

    IEnumerator delay_connectGame(int msecs = 0)
    {
        yield return new WaitForSeconds(msecs / 1000.0f);
        _connectGame();
    }

    /// <summary>
    /// Runs from a coroutine, so the client may have been removed in the meantime; nothing happens
    /// then. With no network the connect counts as failed, which in Disconnected schedules another
    /// try after m_delay_connect.
    /// </summary>
    void _connectLogin()
    {
        if (m_login != null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                m_login.disconnect();
                disconnectLoginDelegate(m_login, "Network NotReachable");
            }
            else
            {
                // send(0) starts the connect wait and timeout; connectLoginDelegate ends it with
                // recv(0).
                m_loginChecker.send(0);
                m_login.connect();
            }
        }
    }

    void _connectGame()
    {
        if (m_game != null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // With a message box available, the automatic retry loop stops and the player gets
                // a reconnect prompt. Without one, it falls back to disconnectGameDelegate, which
                // in GameWait retries after m_delay_connect.
                if (MsgBox.Active != null)
                {
                    m_game.disconnect();
                    WaitNetWork.HideNetworkWait();
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("LoginFail");
                    }
                    MsgBox.Active.getMsgBox("ClientNetworkIsDisconnect", MsgBox.MsgBoxType.Reconnect);
                }
                else
                {
                    m_game.disconnect();
                    disconnectGameDelegate(m_game, "Network NotReachable");
                }
            }
            else
            {
                if (m_inreconnecting == true)
                {
                    // Example: ReconnectGame runs at t=0 and failed attempts retry every 1 s. The
                    // first attempt that starts after t=12000 ms stops with the reconnect prompt.
                    // If MsgBox.Active is null, attempts continue.
                    if ((DateTime.Now - m_reconnect_starttime).TotalMilliseconds > m_reconnect_timeout)
                    {
                        if (MsgBox.Active != null)
                        {
                            m_game.disconnect();
                            WaitNetWork.HideNetworkWait();
                            if (TextLabel.Active)
                            {
                                TextLabel.Active.getTextLabel("LoginFail");
                            }
                            MsgBox.Active.getMsgBox("ClientNetworkIsDisconnect", MsgBox.MsgBoxType.Reconnect);
                            return;
                        }
                    }
                }
                // As on the login side, send(0) starts the connect wait and connectGameDelegate
                // ends it with recv(0).
                m_gameChecker.send(0);
                m_game.connect();
            }
        }
    }

    /// <summary>
    /// Every call resets m_reconnect_starttime, so each call restarts the m_reconnect_timeout
    /// window. The connect itself runs on a later coroutine step.
    /// </summary>
    public void ReconnectGame()
    {
        m_inreconnecting = true;
        m_reconnect_starttime = System.DateTime.Now;
        ClientDataManager.s_Instance.StartCoroutine(delay_connectGame(0));
    }

    /// <summary>
    /// Tells the UI that issued the request that the server already handled it, for shop info,
    /// instance clean and team-name change. Other ids only log.
    /// </summary>
    void DoReconnected(MessageStruct msg)
    {
        if (msg.m_Msgid == (int)GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_SHOP_INFO)
        {
            if (ShopPanel.instance != null)
                ShopPanel.instance.doReconnect();
        }
        else if (msg.m_Msgid == (int)GAME_SERVER_MSG_ID.ID.PACKET_CX_CLEAN_INSTANCE)
        {
            if (Sweep.Active != null)
                Sweep.Active.doReconnect();
        }
        else if (msg.m_Msgid == (int)GAME_SERVER_MSG_ID.ID.PACKET_CX_MJLM_CHANGE_TEAM_NAME)
        {
            // Only applies in the tutorial battle scene, and only when the stored message really
            // is a CXMjlmChangeTeamName.
            if (BattleScene.Active != null && (BattleScene.Active is BattleSceneTutorial) && (msg is CXMjlmChangeTeamName))
            {
                CXMjlmChangeTeamName request_msg = msg as CXMjlmChangeTeamName;
                string newTeamName = string.Empty;
                uint readOffset = 0;
                // Reads the requested name from the message's own TeamName bytes, with length
                // m_ChangeTeamNameSize - 1. The name is then compared with the character name now
                // held in PlayerInfo.
                request_msg.ReadString(request_msg.TeamName, 0, ref newTeamName, out readOffset, request_msg.m_ChangeTeamNameSize - 1);
                if (newTeamName == ClientDataManager.CurrNewPlayerData.PlayerInfo.m_charName)
                {
                    Debug.Log("set name success");
                    (BattleScene.Active as BattleSceneTutorial).nameSetSuccess();
                }
                else
                {
                    if (TextLabel.Active)
                    {
                        TextLabel.Active.getTextLabel("27242");  //failed , error data
                    }
                }
            }
        }

        Debug.Log("DoReconnected..");
    }
}
