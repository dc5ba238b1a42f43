// B5: a cleared stage swept once and ten times, and its day's tries reset, run as a player runs it
// (tests/data/B5.script and .commands), checked by what the client sent and what the screen shows.
using Xunit;

namespace Tests
{
    public class SweepTests
    {
        [Fact]
        public void B5_SweepAStageAndResetItsTries()
        {
            string output = HostRun.Job("B5");
            Assert.DoesNotContain("Exception", output);
            string[] dumps = output.Split("> dump ");
            // Once, short of a ticket: the diamonds are asked, then stage 2001 is swept once; the run's cell and the bonus.
            Assert.Contains("Not enough sweep tickets. Spend 2 diamonds to sweep 1 times?", dumps[1]);
            Assert.Contains("game <- 1590 d1 07 00 00 01 00 00 00", output);
            Assert.Matches(@"m_FightNum \[UILabel ""Run 1""\]\s+m_ExpNum \[UILabel ""20""\]\s+m_GlodNum \[UILabel ""80""\]", dumps[2]);
            Assert.Contains("Icon [UITexture Icon_5001]", dumps[2]);
            // Ten times: the two tries left are asked for, then swept; the third run's cell follows the first.
            Assert.Contains("Spend 4 diamonds to sweep 2 times?", dumps[3]);
            Assert.Contains("game <- 1590 d1 07 00 00 0a 00 00 00", output);
            Assert.Contains("m_FightNum [UILabel \"Run 3\"]", dumps[4]);
            // No tries left: the server refuses, the reset is offered and bought; the stage's tries start again.
            Assert.Contains("Spend 20 diamonds to reset today's tries? Resets today: 0/2", dumps[5]);
            Assert.Contains("game <- 1589 03 00 00 00 d1 07 00 00", output);
            Assert.Contains("DayLimited [UILabel \"0/5\"]", dumps[6]);
        }
    }
}
