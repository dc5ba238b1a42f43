// S5, S9: the login screen's notice and copyright, and a session the server drops, each run as a player runs it
// (tests/data/<job>.script and .commands), checked by what the client sent and what the screen shows.
using System.IO;
using Xunit;

namespace Tests
{
    public class LoginJobTests
    {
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
    }
}
