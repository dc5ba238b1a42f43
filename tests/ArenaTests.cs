// P1: the arena, run from the main city as a player runs it (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class ArenaTests
    {
        // The daily arena task's "Go" asks for the arena (1554, empty body); the arena panel shows the own rank, the
        // lineup's power, the fights left, four opponents and the milestones; refresh asks for new opponents (1555)
        // and the four new ones are put in the cards that slide in.
        [Fact]
        public void P1_ArenaOverview()
        {
            string output = HostRun.Job("P1");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_AwardType [UILabel \"Go\"]", dumps[1]);
            Assert.Contains("game <- 1554", output);
            Assert.Contains("rankingLabel [UILabel \"120\"]", dumps[2]);
            Assert.Contains("challengesRemaining [UILabel \"4/5\"]", dumps[2]);
            Assert.Contains("name [UILabel \"Ysolde\"]", dumps[2]);
            Assert.Contains("name [UILabel \"Odo\"]", dumps[2]);
            Assert.Contains("rank [UILabel \"115\"]", dumps[2]);
            Assert.Contains("victoryCount [UILabel \"2/5\"]", dumps[2]);
            Assert.Contains("rankCount [UILabel \"95/100\"]", dumps[2]);
            Assert.Contains("game <- 1555", output);
            Assert.Contains("name [UILabel \"Brenna\"]", dumps[3]);
            Assert.Contains("name [UILabel \"Tamsin\"]", dumps[3]);
        }
    }
}
