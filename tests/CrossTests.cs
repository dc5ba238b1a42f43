// P6-P9: the cross-server tournament, run from the main city as a player runs it (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class CrossTests
    {
        // The main city's cross-server button asks for the tournament (1722); its window shows the league, the place,
        // the fights left, today's rewards and the three matched opponents in the middle of the three lines; match
        // (1723) rolls the lines to the three new ones, and matching again during the cooldown is refused.
        [Fact]
        public void P6_CrossTournamentAndMatching()
        {
            string output = HostRun.Job("P6");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1722", output);
            Assert.Contains("m_GroupContent [UILabel \"Gold League\"]", dumps[1]);
            Assert.Contains("m_MyRankContent [UILabel \"No. 12\"]", dumps[1]);
            Assert.Contains("m_AbleCountContent [UILabel \"[69FFFD]4[-]/5\"]", dumps[1]);
            Assert.Contains("m_AwardDiamondNumContent [UILabel \"50\"]", dumps[1]);
            Assert.Contains("m_NameContent [UILabel \"Isolde\"]", dumps[1]);
            Assert.Contains("m_NameContent [UILabel \"Thora\"]", dumps[1]);
            Assert.Contains("game <- 1723", output);
            Assert.Contains("m_NameContent [UILabel \"Rowena\"]", dumps[2]);
            Assert.Contains("m_NameContent [UILabel \"Wulfric\"]", dumps[2]);
            Assert.Contains("label [UILabel \"Wait for the cooldown before matching again.\"]", dumps[3]);
        }
    }
}
