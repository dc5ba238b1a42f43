// Settings & misc jobs (notes/jobs.md §9, X1, X5), each run as a player runs it: HostRun.Job with the job's
// game-server script and taps (tests/data/[job.script, [job.commands).
using Xunit;

namespace Tests
{
    public class MiscTests
    {
        [Fact]
        public void X1_SoundSettings()
        {
            string output = HostRun.Job("X1").Replace("\r\n", "\n");
            string[] dumps = output.Split("> dump ");
            // The city's music plays; music and effects off: the music stops and both switches show it.
            Assert.Contains("[AudioSource MJLM_MainCity_1]", dumps[1]);
            // On first open, each switch shows its state through its slider's change (the system switch off on a new device).
            Assert.Contains("Switch0 [UISlider 1]\n      Label [UILabel \"On\"]", dumps[2]);
            Assert.Contains("Switch2 [UISlider 0]\n      Label [UILabel \"Off\"]", dumps[2]);
            Assert.Contains("Switch3 [UISlider 1]\n      Label [UILabel \"On\"]", dumps[2]);
            Assert.Contains("m_Label0 [UILabel \"Music\"]", dumps[3]);
            Assert.Contains("Switch0 [UISlider 0]\n      Label [UILabel \"Off\"]", dumps[3]);
            Assert.Contains("Switch1 [UISlider 0]\n      Label [UILabel \"Off\"]", dumps[3]);
            Assert.DoesNotContain("MJLM_MainCity_1", dumps[4]);
            // Closed, and opened again from what was saved; music on again: it plays.
            Assert.Contains("no active object", dumps[5]);
            Assert.Contains("Switch0 [UISlider 0]", dumps[6]);
            Assert.Contains("Switch0 [UISlider 1]\n      Label [UILabel \"On\"]", dumps[7]);
            Assert.Contains("Switch1 [UISlider 0]\n      Label [UILabel \"Off\"]", dumps[7]);
            Assert.Contains("[AudioSource MJLM_MainCity_1]", dumps[8]);
        }

        [Fact]
        public void X5_ServerNotice()
        {
            string output = HostRun.Job("X5").Replace("\r\n", "\n");
            string[] dumps = output.Split("> dump ");
            // The server's announcement answers the profile's stamina timer request and scrolls on the banner.
            Assert.Contains("game <- 1620 01 00 00 00", output);
            Assert.Contains("MainObj\n    NoticeLabel [UILabel \"The server restarts at midnight.\"]", dumps[1]);
            // The second plays after it; its item is not in the Item table, so its placeholder stays and the text is kept.
            Assert.Contains("MainObj\n    NoticeLabel [UILabel \"A hero found [itemid0] in the ruins.\"]", dumps[2]);
            // Once they have passed, the banner hides; with notices switched off, the next ones are not shown.
            Assert.DoesNotContain("\n  MainObj", dumps[3]);
            Assert.Contains("Switch3 [UISlider 0]\n  Label [UILabel \"Off\"]", dumps[4]);
            Assert.Equal(4, output.Split("game -> 2728").Length - 1);
            Assert.DoesNotContain("\n  MainObj", dumps[5]);
        }
    }
}
