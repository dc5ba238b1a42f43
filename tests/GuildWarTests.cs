// P5, P10-P13: a guild member's challenge and the guild war, run from the main city as a player runs it (tests/data/<job>.script and .commands).
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class GuildWarTests
    {
        // The guild menu's guild-war entry asks for the war's state (1710: from the menu, test type 1); in the sign-up
        // the base info and the sign-up window show the hours, the time left and the guilds enrolled; sign up (1711)
        // enrols the guild, and the state asked again shows one guild more.
        [Fact]
        public void P10_GuildWarSignUp()
        {
            string output = HostRun.Job("P10");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1710 01 00 01 00", output);
            Assert.Contains("m_titleDesc [UILabel \"Guild War\"]", dumps[1]);
            Assert.Contains("m_battle [UILabel \"500\"]", dumps[1]);
            Assert.Contains("m_TimesContent [UILabel \" 20:00 - 22:00\"]", dumps[1]);
            Assert.Contains("m_CurHasPeopleNum [UILabel \"[61F9A1FF]12/[-]30\"]", dumps[1]);
            Assert.Contains("game <- 1711", output);
            Assert.Contains("m_CurHasPeopleNum [UILabel \"[61F9A1FF]13/[-]30\"]", dumps[2]);
        }

        // In the inspire the window shows no bonus yet, the prices and the log; the small inspire's box and OK (1712:
        // small, 20 diamonds) bring 10%, the big one (1712: big, 100) fills both bonuses, and a further inspire is
        // refused.
        [Fact]
        public void P11_GuildWarInspire()
        {
            string output = HostRun.Job("P11");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_AddHpVal [UILabel \"0%\"]", dumps[1]);
            Assert.Contains("m_BInspireDiamond [UILabel \"100\"]", dumps[1]);
            Assert.Contains("Brina　inspired　the　guild.", dumps[1]);
            Assert.Contains("label [UILabel \"[312320]Spend 20 diamonds on a small inspire? You have 100.[-]\"]", dumps[2]);
            Assert.Contains("game <- 1712 02 00 14 00 00 00", output);
            Assert.Contains("m_AddAwardVal [UILabel \"10%\"]", dumps[3]);
            Assert.Contains("Tester　inspired　the　guild.", dumps[3]);
            Assert.Contains("game <- 1712 01 00 64 00 00 00", output);
            Assert.Contains("m_hpSlider [UISlider 1]", dumps[5]);
            Assert.Contains("label [UILabel \"The inspire is at its highest.\"]", dumps[6]);
        }

        // In the fights the combat window lists this round's opponents, the one to fight first and the beaten one with
        // its points; its swap (1713: fight 2, player 6002, 10 diamonds) brings a new opponent; the player ranking
        // (1717) offers a challenge of another player for 30 diamonds, and OK (1714: from the ranking, player 6010)
        // starts the fight in the arena scene. It is won and sent (1715: from the ranking, player 6010, the result 1
        // masked with the client's two-byte key, which its base-info request (1536) ends with before the four- and
        // eight-byte keys); Continue leads back to the guild war's fights.
        [Fact]
        public void P12_GuildWarFightsAndSwap()
        {
            string output = HostRun.Job("P12");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_TodeyTimes [UILabel \"[69FFFD]3[-]/3\"]", dumps[1]);
            Assert.Contains("m_roleName [UILabel \"Hilda\"]", dumps[1]);
            Assert.Contains("m_resDesc [UILabel \"[A5FF44FF]Victory+10[-]\"]", dumps[1]);
            Assert.Contains("game <- 1713 02 00 72 17 00 00 00 00 00 00 00 00 00 00 0a 00 00 00", output);
            Assert.Contains("m_roleName [UILabel \"Ingram\"]", dumps[2]);
            Assert.Contains("m_diamondNum [UILabel \"20\"]", dumps[2]);
            Assert.Contains("game <- 1717", output);
            Assert.Contains("m_roleName [UILabel \"Jorund\"]", dumps[3]);
            Assert.Contains("label [UILabel \"[312320]Spend 30 diamonds to challenge this player? You have 100.[-]\"]", dumps[4]);
            Assert.Contains("game <- 1714 02 00 00 00 7a 17 00 00 00 00 00 00", output);
            Assert.Contains("> scene\nDynamicArena", output.Replace("\r\n", "\n"));
            ArenaFight.Won(output, "Guild War");
            Match key = Regex.Match(output, @"game <- 1536 .* (\w\w) (\w\w)(?: \w\w){12}\r?\n");
            string won = (System.Convert.ToInt32(key.Groups[1].Value, 16) ^ 1).ToString("x2") + " " + key.Groups[2].Value;
            Assert.Contains("game <- 1715 02 00 00 00 7a 17 00 00 00 00 00 00 " + won, output);
            Assert.Contains("m_TodeyTimes [UILabel \"[69FFFD]3[-]/3\"]", ArenaFight.Back(output));
        }

        // The base info shows our guild's place (fourth) and that place's rewards (GvGReward); the guild ranking (1716)
        // lists the guilds with their rewards and ours; our guild's score table (1718: guild 7101) lists its members by
        // points; the fight log (1719) shows the latest fight first.
        [Fact]
        public void P13_GuildWarRankingsAndLog()
        {
            string output = HostRun.Job("P13");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_GuildRank [UILabel \"4\"]", dumps[1]);
            Assert.Contains("m_Award1Num [UILabel \"100\"]", dumps[1]);
            Assert.Contains("game <- 1716", output);
            Assert.Contains("m_MyPoint [UILabel \"320\"]", dumps[2]);
            Assert.Contains("m_guildName [UILabel \"Ravens\"]", dumps[2]);
            Assert.Contains("m_awardNum1 [UILabel \"300\"]", dumps[2]);
            Assert.Contains("game <- 1718 bd 1b 00 00 00 00 00 00", output);
            Assert.Contains("m_roleName [UILabel \"Brina\"]", dumps[3]);
            Assert.Contains("m_personRank [UILabel \"48\"]", dumps[3]);
            Assert.Contains("game <- 1719", output);
            Assert.Contains("m_enemyName [UILabel \"Hilda\"]", dumps[4]);
            Assert.Contains("m_upDownVal [UILabel \"[A5FF44FF]+10[-]\"]", dumps[4]);
        }

        // In the guild hall (as in G3) every member but ourselves has a challenge button; Brina's (1665: player 1002)
        // is answered with her heroes, masked, and the friendly fight's arena scene loads. It is won and sent (1666:
        // player 1002, won); Continue leads back to the guild hall.
        [Fact]
        public void P5_ChallengeGuildMember()
        {
            string output = HostRun.Job("P5");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_SocialName [UILabel \"Brina\"]", dumps[1]);
            Assert.Contains("m_ChallageBtn [UIEventListener]", dumps[1]);
            Assert.Contains("game <- 1665 ea 03 00 00 00 00 00 00", output);
            Assert.Contains("> scene\nDynamicArena", output.Replace("\r\n", "\n"));
            ArenaFight.Won(output, "Guild Duel");
            Assert.Contains("game <- 1666 ea 03 00 00 00 00 00 00 01 00", output);
            Assert.Contains("m_SocialName [UILabel \"Brina\"]", ArenaFight.Back(output));
        }
    }
}
