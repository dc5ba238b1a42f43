// B8, B9: the tower and the mine, each run from the world book's arena page as a player runs it
// (tests/data/<job>.script and .commands), checked by what the client sent and what the screen shows.
using Xunit;

namespace Tests
{
    public class TowerTests
    {
        [Fact]
        public void B8_ClimbTheTower()
        {
            string output = HostRun.Job("B8");
            Assert.DoesNotContain("Exception", output);
            string[] dumps = output.Split("> dump ");
            // The arena page's entries; the tower at floor 3: its rewards, the floor's enemy, the challenges left and the
            // recovery timer asked for (type 3).
            Assert.Contains("m_ButtonEnterLabel [UILabel \"Enter\"]", dumps[1]);
            Assert.Contains("game <- 1620 03 00 00 00", output);
            Assert.Contains("m_nFloorNum [UILabel \"Floor 3\"]", dumps[2]);
            Assert.Contains("m_GoldIncomeLabel [UILabel \"300\"]", dumps[2]);
            Assert.Contains("m_CosStrength [UILabel \"Stamina: 6\"]", dumps[2]);
            Assert.Matches(@"10 \[MineRewardsCell\][^\n]*\n\s+icon \[UITexture Icon_6000003\](.*\n)*?\s+iconName \[UILabel ""Diamond Chest x 1""\]", dumps[2]);
            Assert.Matches(@"9000004 @[^\n]*\n\s+Head \[UITexture Head_9000001\](.*\n)*?\s+Level \[UILabel ""3""\]", dumps[2]);
            Assert.Contains("m_ChallengeCount [UILabel \"Challenges: 2/5\"]", dumps[2]);
            Assert.Matches(@"m_refreshTZTimeLabel \[UILabel ""\(2\d:\d\d to the next\)""\]", dumps[2]);
            // The cleared floor swept (a won result marked as a sweep), the tower moves on to floor 4.
            Assert.Matches(@"game <- 1669( [0-9a-f]{2}){52} 01 00\n", output);
            Assert.Contains("m_nFloorNum [UILabel \"Floor 4\"]", dumps[3]);
            // Floor 4 fought in the mine (the team rides the lift down first), won and its result sent and shown.
            Assert.Contains("game <- 1668 04 00 a1 0f 00 00", output);
            Assert.Contains("play enter scene animation", output);
            Assert.Matches(@"game <- 1669( [0-9a-f]{2}){52} 00 00\n", output);
            Assert.Contains("FightResult [UILabel \"Victory\"]", dumps[4]);
            // Back at the tower (floor 5), whose challenge the server refuses for want of stamina.
            Assert.Contains("> scene\nMainCity", output);
            Assert.Contains("m_nFloorNum [UILabel \"Floor 5\"]", dumps[5]);
            Assert.Contains("game <- 1668 05 00 a1 0f 00 00", output);
            Assert.Contains("label [UILabel \"Not enough stamina.\"]", dumps[6]);
        }

        // The mine's regions (pushed at login) gate its entry: with every region finished, the entry waits for the
        // refresh and the book stays on the arena page. (The book's mine page is the tower's, B8: the regions' own page,
        // Book_Mine, is not built by the book.)
        [Fact]
        public void B9_MineWaitsForItsRefresh()
        {
            string output = HostRun.Job("B9");
            Assert.DoesNotContain("Exception", output);
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game -> 2732", output);
            Assert.Contains("label [UILabel \"The mine is cleared. Come back after its refresh.\"]", dumps[1]);
            Assert.Contains("UI Root ArenaP(2D)(Clone) [Book_ArenaP]", dumps[2]);
            Assert.DoesNotContain("Book_TrialMine", dumps[2]);
        }
    }
}
