// S1 + S4 + S7: from the start to the main city as a player goes, through the host's player loop and
// commands, against the stand-in servers on loopback: version check, account login, enter the selected server, the
// handshake, MainCity with the account's team on screen. One start a test process: the game keeps its state in
// statics (SDK.current, the engine's loaded assets), as an app does until it is closed.
using System;
using System.IO;
using System.Linq;
using Host;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class StartToMainCityTests : IDisposable
    {
        string m_run = Path.Combine(Path.GetTempPath(), "tests-start-" + Guid.NewGuid().ToString("N"));
        Player m_player;

        [Fact]
        public void NewAccountReachesMainCity()
        {
            Start();
            // A too short account is refused on the screen, before anything is sent; one the login server refuses
            // (code 2) shows why, and the form comes back.
            Login("ab");
            Shows("The account must be 3 to 12 characters long.");
            Assert.Empty(m_player.Servers.Log.Received("login"));
            Login("locked");
            Shows("Wrong account or password.");
            Wait(() => GameObject.Find("UILogin/m_localObject/m_InputAccount") != null, "the login form again");
            Login("tester");
            Wait(() => GameObject.Find("UILogin/LoginPanel/m_EnterGame") != null, "the selected server");
            Run("tap UILogin/LoginPanel/m_EnterGame");
            Wait(() => Application.loadedLevelName == "MainCity" && Label("UIMainCity/m_TeamName") == "Tester", "MainCity");

            Assert.Equal("5", Label("UIMainCity/m_TeamLevel"));
            Assert.Equal("12345", Label("UIMainCity/m_GoldNum"));
            int[] expected = { 1906, 1364, 1365, 1367, 1536, 1734 };
            Assert.Equal(expected, m_player.Servers.Log.Received("game").Select(m => m.Id).Where(expected.Contains));
        }

        // The host with the stand-in servers on free ports and stubs/Server/start.txt, the client pointed at the launch
        // server through the setting it reads (Resources/launch_server); the login and game addresses reach it in the
        // servers' replies.
        void Start()
        {
            StandInSettings settings = new StandInSettings();
            settings.LaunchPort = 0;
            settings.LoginPort = 0;
            settings.GamePort = 0;
            settings.GameScript = Path.Combine(Player.RepoFolder(), "stubs", "Server", "start.txt");
            settings.Refusals.Add("locked", 2);
            m_player = Player.Start(settings, m_run, true);
            Program.PointClientAtLaunchServer(settings, m_run);
            Wait(() => GameObject.Find("UILogin/m_localObject/m_InputAccount") != null, "the login form");
        }

        void Login(string account)
        {
            Run("type UILogin/m_localObject/m_InputAccount " + account);
            Run("type UILogin/m_localObject/m_InputPassword secret1");
            Run("tap UILogin/m_localObject/m_loginButton");
        }

        void Run(string command)
        {
            Assert.Equal(string.Empty, Commands.Execute(m_player, command));
        }

        void Wait(Func<bool> done, string what)
        {
            Assert.True(Frames.Until(m_player.Frame, done, 60), "no " + what + " in scene " + Application.loadedLevelName
                + "; the servers got: " + string.Join(" | ", m_player.Servers.Log.Received().Select(m => m.Server + " " + m.Id)));
        }

        void Shows(string text)
        {
            Wait(() => Commands.Execute(m_player, "dump").Contains(text), "\"" + text + "\" on the screen");
        }

        static string Label(string path)
        {
            GameObject go = GameObject.Find(path);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }

        public void Dispose()
        {
            if (m_player != null)
            {
                m_player.Stop();
            }
            Frames.ClearEngine();
            Frames.Delete(m_run);
        }
    }
}
