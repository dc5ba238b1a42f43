// N1: the game link. The client's NetGameTCPClient, set up as ClientNetworkManager.ConnectGame sets it up
// and ticked as ClientNetworkManager.Update ticks it, against the game stand-in on loopback.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using StandIn;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class NetworkingTests : IDisposable
    {
        StandInSettings m_settings = new StandInSettings();
        ServerLog m_log = new ServerLog();
        GameServer m_server;
        NetGameTCPClient m_client;

        // Connects to a game stand-in that answers from the script; on connect the client sends CXLoginServer as
        // connectGameDelegate builds it.
        void Connect(string script, Action<object> received)
        {
            m_server = new GameServer(m_settings, m_log, GameScript.Parse(script));
            int port = m_server.Start(m_settings.GameHost, 0);
            // The packet key, as the version reply's v5 gives it (version.Execute).
            Launcher.test2 = BitConverter.GetBytes(m_settings.PacketKey);
            m_client = new NetGameTCPClient();
            m_client.connectEvent += client => client.sendmsg(Login());
            m_client.msgEvent += (client, msg) => received(msg);
            m_client.init(m_settings.GameHost, port);
            m_client.RegisterMsg();
            m_client.connect();
        }

        CXLoginServer Login()
        {
            CXLoginServer login = new CXLoginServer();
            login.m_Account = "tester";
            login.m_AccountSize = (byte)login.m_Account.Length;
            login.m_cookie = m_settings.Cookie;
            login.m_cookieSize = (short)login.m_cookie.Length;
            login.m_rand = 7;
            login.PlatformType = 8888;
            login.osType = 2;
            login.version = new short[] { 1, 0, 0, 0 };
            login.SetHeaderData();
            return login;
        }

        bool Tick(Func<bool> done)
        {
            return Frames.Until(() => { m_client.tick(); Thread.Sleep(5); }, done, 10);
        }

        [Fact]
        public void LoginServerRequestGetsTheScriptedReplyDecoded()
        {
            XCLoginServer reply = null;
            Connect("on 1906\nsend 2904 i16 0 str8 \"tester\"\n", msg => reply = msg as XCLoginServer ?? reply);

            Assert.True(Tick(() => reply != null && reply.m_Account != null), "no XCLoginServer decoded");
            Assert.Equal(0, reply.m_Result);
            Assert.Equal("tester", reply.m_Account);
            ReceivedMessage sent = Assert.Single(m_log.Received("game"));
            Assert.Equal(1906, sent.Id);
            Assert.StartsWith("06 74 65 73 74 65 72 0f 00", sent.Text);
        }

        // Past the first frame each side keys a frame by the serial of the one before; a frame of an id the client
        // has no class for is skipped by its length.
        [Fact]
        public void LaterFramesStayInStepAndUnknownIdsAreSkipped()
        {
            List<XCLoginServer> replies = new List<XCLoginServer>();
            Connect("on 1906\nsend 1 u32 5\nsend 2904 i16 0 str8 \"a\"\nsend 2904 i16 0 str8 \"bb\"\n", msg =>
            {
                if (msg is XCLoginServer)
                {
                    replies.Add((XCLoginServer)msg);
                }
            });
            Assert.True(Tick(() => replies.Count == 2), "replies to the first request: " + replies.Count);
            m_client.sendmsg(Login());

            Assert.True(Tick(() => replies.Count == 4), "replies to both requests: " + replies.Count);
            Assert.Equal(new[] { "a", "bb", "a", "bb" }, replies.Select(r => r.m_Account));
            ReceivedMessage[] sent = m_log.Received("game");
            Assert.Equal(new[] { 1906, 1906 }, sent.Select(m => m.Id));
            Assert.Equal(sent[0].Text, sent[1].Text);
        }

        public void Dispose()
        {
            if (m_client != null)
            {
                m_client.disconnect();
            }
            if (m_server != null)
            {
                m_server.Stop();
            }
        }
    }
}
