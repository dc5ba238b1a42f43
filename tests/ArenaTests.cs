// P1-P4: the arena, run from the main city as a player runs it (tests/data/<job>.script and .commands); and what
// every fight in an arena scene (P2, P5, P7, P12, G11) shows at its end.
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

        // With no fights left, the "+" offers one for 20 diamonds; OK buys it (1556) and the box offers the next for 40;
        // a challenge of the first opponent (1559, one-based) is answered with its heroes and the arena scene loads.
        // The fight is won and sent (1560: opponent 1, won); Continue leads back to the arena, asked for anew.
        [Fact]
        public void P2_ArenaRankedFight()
        {
            string output = HostRun.Job("P2");
            ArenaFight.Won(output, "Arena");
            Assert.Contains("game <- 1560 01 00 01 00", output);
            Assert.Contains("challengesRemaining [UILabel \"0/5\"]", ArenaFight.Back(output));
            Assert.Contains("label [UILabel \"[312320]Spend 20 diamonds to buy 1 more arena fight? Bought today: 0/5[-]\"]", output);
            Assert.Contains("game <- 1556", output);
            Assert.Contains("challengesRemaining [UILabel \"1/5\"]", output);
            Assert.Contains("label [UILabel \"Arena fight bought.\"]", output);
            Assert.Contains("label [UILabel \"[312320]Spend 40 diamonds to buy 1 more arena fight? Bought today: 1/5[-]\"]", output);
            Assert.Contains("game <- 1559 01 00", output);
            Assert.Contains("> scene\nDynamicArena", output.Replace("\r\n", "\n"));
        }

        // An empty lineup is refused on preview; the second lineup shows its hero in a back place, and apply (1558)
        // makes it the defence lineup.
        [Fact]
        public void P3_ArenaDefenceLineup()
        {
            string output = HostRun.Job("P3");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("label [UILabel \"This lineup has no heroes.\"]", dumps[1]);
            Assert.Contains("formationPositions0 [UILabel \"Back\"]", dumps[2]);
            Assert.Contains("game <- 1558 01 00", output);
            Assert.Contains("formationSwitches1 [UIButton] [Collider] [UISprite icon_formationActive]", dumps[3]);
            Assert.Contains("label [UILabel \"Defence lineup set.\"]", dumps[4]);
        }

        // Five victories reach the first milestone: its claim (1557) brings 20 diamonds, which count up to the new
        // balance, and the milestone moves on to ten victories.
        [Fact]
        public void P4_ArenaMilestones()
        {
            string output = HostRun.Job("P4");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("victoryCount [UILabel \"5/5\"]", dumps[1]);
            Assert.Contains("victory [UIButton]", dumps[1]);
            Assert.Contains("game <- 1557 01 00 00 00", output);
            Assert.Contains("victoryCount [UILabel \"5/10\"]", dumps[2]);
            Assert.Contains("victoryReward [UILabel \"30\"]", dumps[2]);
            Assert.DoesNotContain("victory [UIButton]", dumps[2]);
            Assert.Contains("diamondCount [UILabel \"120\"] [NGUILabelNumSpin]", dumps[3]);
        }
    }

    // A fight in an arena scene, fought to its end by both sides' AI (the opponent's data gives it little health and
    // attack): no exception on the way, the fight's caption, the won result with hits on both sides in its damage
    // chart, and after Continue the city again.
    static class ArenaFight
    {
        public static void Won(string output, string caption)
        {
            Assert.DoesNotContain("Exception", output);
            string end = output.Substring(output.IndexOf("> dump UI Root Mountain (2D)(Clone)/m_FightType"));
            Assert.Contains("m_FightType [UILabel \"" + caption + "\"]", end);
            Assert.Contains("FightResult [UILabel \"Victory\"]", end);
            Assert.Matches(@"allyDmgCell\(Clone\)[^\n]*\n(\s+.*\n)*?\s+DamageLabel \[UILabel ""[1-9]\d*""\]", end);
            Assert.Matches(@"enemyDmgCell\(Clone\)[^\n]*\n(\s+.*\n)*?\s+DamageLabel \[UILabel ""[1-9]\d*""\]", end);
            Assert.Contains("> scene\nMainCity", Back(output));
        }

        // From the return to the city on.
        public static string Back(string output)
        {
            return output.Substring(output.LastIndexOf("> scene")).Replace("\r\n", "\n");
        }
    }
}
