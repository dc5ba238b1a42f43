// B6, B7: the trial and the challenge (on the trial's protocol), each run from the adventurer in the main city as a
// player runs it (tests/data/<job>.script and .commands), checked by what the client sent and what the screen shows.
using Xunit;

namespace Tests
{
    public class TrialTests
    {
        [Fact]
        public void B6_TrialAutoClearResetAndFight()
        {
            string output = HostRun.Job("B6");
            Assert.DoesNotContain("Exception", output);
            string[] dumps = output.Split("> dump ");
            // The trial type's card and its difficulties: I with three stars, II with one, III locked below level 20.
            Assert.Matches(@"TrialType0 \[UIEventListener\][^\n]*\n\s+Icon \[UITexture Trial_1\]\s+NameBg\s+Label \[UILabel ""Trial of Bones""\]\s+TimeBg\s+TimeValueLabel \[UILabel ""0/3""\]", dumps[1]);
            Assert.Matches(@"0 \[UIToggle False\][^\n]*\n(\s+.*\n)*?\s+Name \[UILabel ""Trial of BonesⅠ""\]\s+Star\s+StarBright 0 \[UITexture\]\s+StarDark0 \[UITexture\]\s+StarBright 1", dumps[2]);
            Assert.Matches(@"1 \[UIToggle True\][^\n]*\n(\s+.*\n)*?\s+Name \[UILabel ""Trial of BonesⅡ""\]\s+Star\s+StarBright 0 \[UITexture\]\s+StarDark0 \[UITexture\]\s+StarDark1", dumps[2]);
            Assert.Contains("LockTips [UILabel \"20+ needed.\"]", dumps[2]);
            // Auto-clear: refused below three stars; on difficulty I it is sent, its drops pop up and a try is used.
            Assert.Contains("label [UILabel \"Clear this difficulty with three stars to auto-clear it.\"]", dumps[3]);
            Assert.Contains("game <- 1700 01 00 00 00 65 00 00 00 03 00 00 00 01 00 00 00", output);
            Assert.Contains("nameAndCount [UILabel \"Gold Pouch x 3\"]", dumps[4]);
            Assert.Contains("m_Times [UILabel \"1/3\"]", dumps[5]);
            // The fight with no tries left offers more, which are bought (type 5, the trial type).
            Assert.Contains("game <- 1631 01 00 00 00 65 00 00 00 01 00 00 00", output);
            Assert.Contains("Spend 30 diamonds to reset today's tries?", dumps[6]);
            Assert.Contains("game <- 1589 05 00 00 00 01 00 00 00", output);
            Assert.Contains("label [UILabel \"Tries bought.\"]", dumps[7]);
            // The fight is won, its result sent and shown; back in the city, the trial is open again.
            Assert.Contains("game <- 1632 ", output);
            Assert.Contains("FightResult [UILabel \"Victory\"]", dumps[8]);
            Assert.Contains("icon [UITexture Icon_6000001]", dumps[9]);
            Assert.Contains("> scene\nMainCity", output);
            Assert.Contains("m_Title [UILabel \"Trial of Bones\"]", dumps[10]);
        }

        [Fact]
        public void B7_ChallengeFight()
        {
            string output = HostRun.Job("B7");
            Assert.DoesNotContain("Exception", output);
            string[] dumps = output.Split("> dump ");
            // The open challenge and the locked one with its opening level.
            Assert.Contains("Name [UILabel \"Pandora's Vault\"]", dumps[1]);
            Assert.Matches(@"Name \[UILabel ""Pandora's Depths""\]\s+openlvl \[UILabel ""Opens at team level 30""\]", dumps[1]);
            // Its difficulties: I (two stars) chosen, II locked, whose fight is refused.
            Assert.Matches(@"0 \[UIToggle True\][^\n]*\n(\s+.*\n)*?\s+Name \[UILabel ""Pandora's VaultⅠ""\]", dumps[2]);
            Assert.Contains("LockTips [UILabel \"30+ needed.\"]", dumps[2]);
            Assert.Contains("label [UILabel \"30+ needed.\"]", dumps[3]);
            // Difficulty I fought (type 10001, challenge 201), won, its result sent and shown; back to the challenges.
            Assert.Contains("game <- 1631 11 27 00 00 c9 00 00 00 01 00 00 00", output);
            Assert.Contains("game <- 1632 ", output);
            Assert.Contains("FightResult [UILabel \"Victory\"]", dumps[4]);
            Assert.Contains("icon [UITexture Icon_6000002]", dumps[5]);
            Assert.Contains("m_Title [UILabel \"Pandora's Vault\"]", dumps[6]);
        }
    }
}
