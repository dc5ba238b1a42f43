// M8, M9, M10: quests, achievements and daily tasks, leaderboards, each run from the main city as a player runs it
// (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class QuestTests
    {
        // The quest panel lists the main quest and both side quests; claiming the done one sends its id (930101) and
        // shows its reward; the list keeps the side quest still open. A quest given while the list is empty is listed.
        [Fact]
        public void M8_ClaimQuestReward()
        {
            string output = HostRun.Job("M8");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("Label [UILabel \"The Crypt Gate\"]", dumps[1]);
            Assert.Contains("Label [UILabel \"Potions for the Healer\"]", dumps[1]);
            Assert.Contains("Label [UILabel \"Gold for the Smith\"]", dumps[1]);
            Assert.Contains("m_GetAwardAndGo [UILabel \"Claim Reward\"]", dumps[1]);
            Assert.Contains("game <- 1549 35 31 0e 00", output);
            Assert.DoesNotContain("Potions for the Healer", dumps[2]);
            Assert.Contains("MissionName [UILabel \"Gold for the Smith\"]", dumps[2]);
            Assert.Contains("nameAndCount [UILabel \"Gold Pouch x 2\"]", dumps[3]);

            string given = HostRun.Job("M8.empty");
            Assert.Contains("Label [UILabel \"The Crypt Gate\"]", given.Substring(given.LastIndexOf("> dump ")));
        }

        // The achievement panel lists the login rewards, the daily tasks and the all-time achievements; claiming the
        // finished daily task sends its id (940101), shows its reward and drops its row; "Go" on the unfinished one
        // (GotoUI 1) closes the panel for the hero panel. A tap on a login reward whose state came several times sends
        // one claim (the client drops a second while the first waits, so its log counts the sends).
        [Fact]
        public void M9_ClaimAchievementReward()
        {
            string output = HostRun.Job("M9");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_name [UILabel \"Day 1\"]", dumps[1]);
            Assert.Contains("m_name [UILabel \"Day 2\"]", dumps[1]);
            Assert.Contains("m_Namee [UILabel \"Win 3 Battles\"]", dumps[1]);
            Assert.Contains("m_Namee [UILabel \"Train a Hero\"]", dumps[1]);
            Assert.Contains("m_Namee [UILabel \"Seasoned Team\"]", dumps[1]);
            Assert.Contains("game <- 1541 45 58 0e 00", output);
            Assert.DoesNotContain("Win 3 Battles", dumps[2]);
            Assert.Contains("m_Namee [UILabel \"Train a Hero\"]", dumps[2]);
            Assert.Contains("nameAndCount [UILabel \"Gold Pouch x 2\"]", dumps[3]);
            Assert.Contains("game <- 1541 e1 57 0e 00", dumps[3]);
            Assert.Equal(2, dumps[3].Split("SendGamePacket : PACKET_CX_ACHIEVEMENT_TABEL").Length);
            Assert.Contains("RoleInfo(Clone) [RoleInfo]", dumps[4]);
            Assert.DoesNotContain("Achievement(Clone)", dumps[4]);
        }

        // The main city's rank button asks for the combat power chart (1685) and lists its players strongest first, with
        // the player's own place; the hero tab asks for the hero chart (1684) and lists its heroes.
        [Fact]
        public void M10_Leaderboards()
        {
            string output = HostRun.Job("M10");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1685", output);
            Assert.Matches("Cell_0 \\[PlayerPowerCell\\][^>]*name \\[UILabel \"Morgana\"\\]", dumps[1]);
            Assert.Matches("Cell_1 \\[PlayerPowerCell\\][^>]*name \\[UILabel \"Bertram\"\\]", dumps[1]);
            Assert.Matches("Cell_2 \\[PlayerPowerCell\\][^>]*name \\[UILabel \"Tester\"\\]", dumps[1]);
            // The grid laid the rows out one beside the other.
            Assert.Contains("Cell_0 [PlayerPowerCell] [UIEventListener] @(0, ", dumps[1]);
            Assert.Contains("Cell_1 [PlayerPowerCell] [UIEventListener] @(200, ", dumps[1]);
            Assert.Contains("myPlayerrank [UILabel \"My rank: 3\"]", dumps[1]);
            Assert.Contains("game <- 1684", output);
            Assert.Contains("m_HeroName [UILabel \"Brena+2\"]", dumps[2]);
            Assert.Contains("m_HeroName [UILabel \"Corvin+0\"]", dumps[2]);
            Assert.Contains("m_TitleLabel [UILabel \"Hero Ranking\"]", dumps[3]);
            Assert.Contains("myRolerank [UILabel \"My rank: 2\"]", dumps[4]);
        }
    }
}
