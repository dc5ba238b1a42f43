// S1 + S4 + S7 (issue 9): from the start to the main city as a player goes, through the host's player loop and
// commands, against the stand-in servers on loopback with stubs/Server/start.txt: version check, account login,
// enter the selected server, the handshake, MainCity with the account's team on screen.
using System;
using System.IO;
using System.Linq;
using Host;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartToMainCityTests : IDisposable
    {
        string m_run = Path.Combine(Path.GetTempPath(), "tests-start-" + Guid.NewGuid().ToString("N"));
        Player m_player;

        [Fact]
        public void NewAccountReachesMainCity()
        {
            string repo = Player.RepoFolder();
            StandInSettings settings = new StandInSettings();
            settings.LaunchPort = 0;
            settings.LoginPort = 0;
            settings.GamePort = 0;
            settings.GameScript = Path.Combine(repo, "stubs", "Server", "start.txt");
            m_player = Player.Start(settings, m_run, true);
            // The launch address the client reads (Resources/launch_server), pointed at the port the stand-in bound;
            // the login and game addresses reach the client through the servers' replies.
            string assets = Path.Combine(m_run, "Assets");
            Directory.CreateDirectory(Path.Combine(assets, "Resources"));
            foreach (string file in Directory.GetFiles(Path.Combine(repo, "Assets", "Resources")))
            {
                File.Copy(file, Path.Combine(assets, "Resources", Path.GetFileName(file)));
            }
            File.WriteAllText(Path.Combine(assets, "Resources", "launch_server.txt"),
                "{\"launchip\": \"" + settings.LaunchHost + "\", \"launchport\": " + settings.LaunchPort + "}");
            EngineHost.AssetsFolder = assets;

            Wait(() => GameObject.Find("UILogin/m_localObject/m_InputAccount") != null, "the login form");
            Run("type UILogin/m_localObject/m_InputAccount tester");
            Run("type UILogin/m_localObject/m_InputPassword secret1");
            Run("tap UILogin/m_localObject/m_loginButton");
            Wait(() => GameObject.Find("UILogin/LoginPanel/m_EnterGame") != null, "the selected server");
            Run("tap UILogin/LoginPanel/m_EnterGame");
            Wait(() => Application.loadedLevelName == "MainCity" && Label("UIMainCity/m_TeamName") == "Tester", "MainCity");

            Assert.Equal("5", Label("UIMainCity/m_TeamLevel"));
            Assert.Equal("12345", Label("UIMainCity/m_GoldNum"));
            int[] expected = { 1906, 1364, 1365, 1367, 1536, 1734 };
            Assert.Equal(expected, m_player.Servers.Log.Received("game").Select(m => m.Id).Where(expected.Contains));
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
