// S10, S11, X4, X6, X7: scene loading, reports to the launch server, log out and the back key, the network wait, the
// GM console, each run as a player runs it (tests/data/<job>.script and .commands), checked by what the client sent
// and what the screen shows.
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class SessionTests
    {
        const string GmConf = "{\"sdk\":{\"fb\":{\"open\":0}},\"gm\":1}";

        [Fact]
        public void S10_LoadingScreen()
        {
            // The loading screen lives a few frames: it is dumped every frame after Enter Game.
            string commands = File.ReadAllText(Path.Combine("tests", "data", "S10.commands"))
                + string.Concat(Enumerable.Repeat("dump UI Root LoadScene (2D)(Clone)\n", 60)) + "scene\n";
            string output = HostRun.Run("S10", "", commands);
            // The Loading table's row for MainCity: picture 2 and one of its tips (30001, 30003, 30005).
            Assert.Matches("m_Tips \\[UILabel \"Tip: (Upgrade your heroes' skills|Equip stronger weapons|Talk to the people)[^\"]*\"\\]", output);
            Assert.Contains("LoadingUITexture [UITexture 2]", output);
            Assert.Contains("LoadProgressLabel [UILabel \"Loading... 100%\"]", output);
            // The current formation's models are preloaded; the screen goes once the city is there.
            Assert.Contains("do preload...", output);
            Assert.Contains("no active object UI Root LoadScene (2D)(Clone)\n> scene\nMainCity", output.Replace("\r", ""));
        }

        [Fact]
        public void S11_ReceiptAndErrorReport()
        {
            // A receipt that an earlier purchase left on the device, never acknowledged.
            string device = Path.Combine(Path.GetTempPath(), "job-S11-" + Path.GetRandomFileName());
            string store = Path.Combine(device, "persistent", "Store.info");
            Directory.CreateDirectory(Path.GetDirectoryName(store));
            File.WriteAllText(store, "[{\"orderid\":\"order-1\",\"receipt\":\"receipt-1\"}]");
            try
            {
                string output = HostRun.Job("S11", "--run", device);
                // Sent again once the version check is answered; the launch server does not acknowledge it, so it stays.
                Assert.Contains("load payinfo count : 1", output);
                Assert.Contains("launch <- 3 {\"ver\":\"1.0.0\",\"cid\":8888,\"pid\":2,\"payid\":\"order-1\",\"receipt\":\"receipt-1\"", output);
                Assert.Contains("order-1", File.ReadAllText(store));
                // The error the client logs on an unknown hero goes to the launch server with the device's facts.
                Assert.Contains("[Error] tester recv null role !!!", output);
                Assert.Matches("launch <- 2 \\{\"ver\":\"1.0.0\",\"cid\":8888,\"pid\":2,\"device\":\"PC\",\"uid\":\"\\w+\",\"name\":\"tester recv null role !!!\"", output);
            }
            finally
            {
                Frames.Delete(device);
            }
        }

        [Fact]
        public void X4_LogOutAndQuit()
        {
            string output = HostRun.Job("X4", "--conf", GmConf).Replace("\r", "");
            // Log out: back through the start to the login form, which holds the stored account; another account logs in.
            Assert.Contains("Start Logout", output);
            Assert.Contains("> scene\nlogin", output);
            Assert.Contains("m_InputAccount [UIInput \"tester\"]", output);
            Assert.Contains("login <- 1 {\"account\":\"second\"", output);
            // The back key: the quit box; OK quits.
            Assert.Contains("label [UILabel \"[312320]Quit the game?[-]\"]", output);
            Assert.Contains("> tap MsgBox/OK\nGame Quit", output);
        }

        [Fact]
        public void X6_NetworkWait()
        {
            string output = HostRun.Job("X6").Replace("\r", "");
            string[] dumps = output.Split("> dump ");
            // Nothing waits: the wait is hidden. The claim (CXMjlmGetQuestAward) waits for its answer: the wait shows.
            Assert.Contains("WaitNetWork [WaitNetWork]\n> tap", dumps[1]);
            Assert.Contains("game <- 1549 35 31 0e 00", output);
            Assert.Contains("WaitNetWork [WaitNetWork]\n  MainObj\n    WriteObj\n    BG\n    QiPao", dumps[2]);
        }

        [Fact]
        public void X7_GmConsole()
        {
            string output = HostRun.Job("X7", "--conf", GmConf);
            string[] dumps = output.Split("> dump ");
            Assert.Contains("EnterGMButton [UIEventListener]", dumps[1]);
            Assert.Contains("GMInput [UIInput \"\"]", dumps[2]);
            // The gold button: CXCommand "additem = 801=9999999"; the new gold shows in ten-thousands.
            Assert.Contains("game <- 1094 15 61 64 64 69 74 65 6d 20 3d 20 38 30 31 3d 39 39 39 39 39 39 39", output);
            Assert.Contains("m_GoldNum [UILabel \"1001W\"]", dumps[3]);
            // The typed command, as typed ("resetday").
            Assert.Contains("game <- 1094 08 72 65 73 65 74 64 61 79", output);
            // One with spaces, typed in quotes ("additem = 802=50").
            Assert.Contains("game <- 1094 10 61 64 64 69 74 65 6d 20 3d 20 38 30 32 3d 35 30", output);
            Assert.Contains("no active object UIMainCity/GMuiRoot", dumps[4]);
        }
    }
}
