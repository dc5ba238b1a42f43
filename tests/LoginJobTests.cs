// S4, S5, S6, S9, X2: the login screen's forms, notice and copyright, server list, a session the server drops, and the
// language, each run as a player runs it (tests/data/<job>.script and .commands), checked by what the client sent and
// what the screen shows.
using System.IO;
using Xunit;

namespace Tests
{
    public class LoginJobTests
    {
        [Fact]
        public void S4_AccountForms()
        {
            string data = Path.Combine("tests", "data");
            string output = HostRun.Run("S4", File.ReadAllText(Path.Combine(data, "S4.script")), File.ReadAllText(Path.Combine(data, "S4.commands")));
            string[] dumps = output.Split("> dump ");
            // The client's own checks: a 3-character password, an empty mail; nothing goes to the login server.
            Assert.Contains("label [UILabel \"The password must be 6 to 12 characters long.\"]", dumps[1]);
            Assert.Contains("label [UILabel \"Please enter a valid mail address.\"]", dumps[4]);
            // Show password: the field shows the text and the button offers to hide it.
            Assert.Contains("label [UILabel \"abc\"]", dumps[2]);
            Assert.Contains("m_showLabel [UILabel \"Hide\"]", dumps[3]);
            // Forgot password: the mail alone goes; the refusal (223) names where the password went.
            Assert.Contains("login <- 1 {\"account\":\"\",\"token\":\"\",\"other\":\"tester@example.com\"", output);
            Assert.Contains("label [UILabel \"A mail has been sent to  tester@example.com\"]", dumps[5]);
            // Bind: the account, its password and the mail; the login goes through to the server list.
            Assert.Contains("login <- 1 {\"account\":\"tester\",\"token\":\"secret1\",\"other\":\"tester@example.com\"", output);
            Assert.Contains("SelectedServerNameLabel [UILabel \"Server 0\"]", dumps[6]);
            // Quick login goes to the city although the account's tutorial has not started (a plain login plays it).
            Assert.Contains("current step is: 0", output);
            Assert.Contains("> scene\nMainCity", output.Replace("\r", ""));
        }

        [Fact]
        public void S5_AgreementAndNotice()
        {
            // Before the main city: the job's command file is the whole run.
            string output = HostRun.Run("S5", "", File.ReadAllText(Path.Combine("tests", "data", "S5.commands")));
            // The login reply opens the notice; its close button hides it.
            Assert.Contains("login <- 1 {\"account\":\"tester\"", output);
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_TitleLabel [UILabel \"Notice\"]", dumps[1]);
            Assert.Contains("LabelText [UILabel \"[402D16]Welcome. The servers are open.[-]\"]", dumps[1]);
            Assert.Contains("\n    MainObj\n", dumps[1].Replace("\r", ""));
            Assert.DoesNotContain("\n    MainObj\n", dumps[2].Replace("\r", ""));
            // The copyright button shows the copyright box; OK closes it.
            Assert.Contains("label [UILabel \"[312320]All rights reserved. This game is a work of fiction.[-]\"]", dumps[3]);
            Assert.Contains("no active object MsgBox", dumps[4]);
        }

        [Fact]
        public void S9_DisconnectPrompt()
        {
            string output = HostRun.Job("S9");
            // The server drops the session at the profile's request, then every reconnect (CXLoginServer again).
            Assert.Contains("game <- 1620", output);
            Assert.Contains("game: closing the connection (script: close)", output);
            string after = output.Substring(output.IndexOf("game: closing"));
            Assert.Contains("game <- 1906", after);
            // The reconnect box; cancel goes back to the login screen.
            Assert.Contains("label [UILabel \"[312320]The connection to the server was lost. Reconnect?[-]\"]", after);
            Assert.Contains("> scene\nlogin", after.Replace("\r", ""));
        }

        [Fact]
        public void S6_ServerListRemembered()
        {
            string data = Path.Combine("tests", "data");
            string device = Path.Combine(Path.GetTempPath(), "job-S6-" + Path.GetRandomFileName());
            try
            {
                string first = HostRun.Run("S6", "", File.ReadAllText(Path.Combine(data, "S6.commands")), "--run", device);
                string[] dumps = first.Split("> dump ");
                // First start: the recommended server is selected; the recent list is empty; all servers by pages.
                Assert.Contains("\"sid\":-1", first);
                Assert.Contains("SelectedServerNameLabel [UILabel \"Server 0\"]", dumps[1]);
                Assert.Matches("RecentServersGrid \\[UIGrid\\]\\s+m_AllServerLabel", dumps[2]);
                Assert.Matches("AllServersGrid \\[UIGrid\\]\\s+ServerCell\\(Clone\\) \\[ServerCell\\] @\\(0, -0\\)\\s+name \\[UILabel \"Server 0 \\(Good\\)\"\\]", dumps[2]);
                Assert.Contains("name [UILabel \"1-10\"]", dumps[2]);
                Assert.Contains("> scene\nMainCity", first.Replace("\r", ""));

                // The next start: the stored account, the last server sent with the login and listed as recent.
                string next = HostRun.Run("S6", "", File.ReadAllText(Path.Combine(data, "S6.next.commands")), "--run", device);
                Assert.Contains("m_InputAccount [UIInput \"tester\"]", next);
                Assert.Contains("login <- 1 {\"account\":\"tester\",\"token\":\"secret1\",\"other\":\"\",\"server_type\":1,\"cid\":8888,\"sid\":1", next);
                Assert.Matches("RecentServersGrid \\[UIGrid\\]\\s+ServerCell\\(Clone\\) \\[ServerCell\\] @\\(0, -0\\)\\s+name \\[UILabel \"Server 0 \\(Good\\)\"\\]", next);
            }
            finally
            {
                Frames.Delete(device);
            }
        }

        [Fact]
        public void X2_ChooseLanguage()
        {
            string output = HostRun.Run("X2", "", File.ReadAllText(Path.Combine("tests", "data", "X2.commands")));
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_loginLabel [UILabel \"Log In\"]", dumps[1]);
            // Traditional Chinese: kept for the next start, the list shows it, the labels reload in it.
            Assert.Contains("Save CurrLanguage to ChineseTraditional", output);
            Assert.Contains("SelectLabel [UILabel \"繁體中文\"]", dumps[2]);
            Assert.Contains("m_loginLabel [UILabel \"登入\"]", dumps[3]);
            Assert.Contains("m_showLabel [UILabel \"顯示\"]", dumps[3]);
            Assert.Contains("LogoTexture [UITexture Logo_Traditional]", dumps[3]);
            // A table's text (the account check's message) in the new language; the login carries it (1).
            Assert.Contains("label [UILabel \"帳號長度須為3至12個字元。\"]", dumps[4]);
            Assert.Contains("\"lang\":1", output);
            // In Chinese the server list shows the server's own name.
            Assert.Contains("SelectedServerNameLabel [UILabel \"Stand-in\"]", dumps[5]);
            Assert.Contains("m_EnterGame [UILabel \"進入遊戲\"]", dumps[5]);
        }
    }
}
