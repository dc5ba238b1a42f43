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

        // The lineup button opens the attack and defence lineups; the first attack lineup shows its hero and power.
        // At VIP 3 "+" offers one more fight for 50 diamonds and OK buys it (1724, the fights used); a second is
        // refused with the VIP offer. The middle card's opponent is challenged (1725: line 2, player 4002), its heroes
        // come masked, and the tournament's fight scene loads. It is won and sent (1726: line 2, player 4002, won);
        // Continue leads back to the tournament, asked for anew.
        [Fact]
        public void P7_CrossFightLineupAndBuy()
        {
            string output = HostRun.Job("P7");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_Battle [UILabel \"500\"]", dumps[1]);
            Assert.Contains("m_HeadIcon [UITexture Head_3000001]", dumps[1]);
            Assert.Contains("label [UILabel \"[312320]Spend 50 diamonds to buy one more fight? Bought today: 0/1[-]\"]", dumps[2]);
            Assert.Contains("game <- 1724 01 00 00 00", output);
            Assert.Contains("m_AbleCountContent [UILabel \"[69FFFD]5[-]/5\"]", dumps[3]);
            Assert.Contains("label [UILabel \"Fight bought.\"]", dumps[4]);
            Assert.Contains("label [UILabel \"[312320]A higher VIP level can buy more today.[-]\"]", dumps[5]);
            Assert.Contains("game <- 1725 02 00 a2 0f 00 00 00 00 00 00", output);
            Assert.Contains("> scene\nDJC_KF", output.Replace("\r\n", "\n"));
            ArenaFight.Won(output, "Cross-Server Fight");
            Assert.Contains("game <- 1726 02 00 a2 0f 00 00 00 00 00 00 01 00", output);
            Assert.Contains("m_AbleCountContent [UILabel \"[69FFFD]4[-]/5\"]", ArenaFight.Back(output));
        }

        // The rank button asks for the leaderboard (1730): the king's header and row, then the own league's header and
        // places (a robot among them); the record button asks for the battle records (1729), the latest first; the rule
        // button shows the leagues and the rules.
        [Fact]
        public void P8_CrossLeaderboardRecordsAndRules()
        {
            string output = HostRun.Job("P8");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1730", output);
            Assert.Contains("m_MyStage [UILabel \"Tier 3 Gold\"]", dumps[1]);
            Assert.Contains("m_medal2 [UILabel \"King\"]", dumps[1]);
            Assert.Contains("m_RoleName [UILabel \"Aurelia\"]", dumps[1]);
            Assert.Contains("m_VipInfo [UILabel \"VIP5\"]", dumps[1]);
            Assert.Contains("m_RoleName [UILabel \"Cedric\"]", dumps[1]);
            Assert.Contains("game <- 1729", output);
            Assert.Contains("m_upDownVal [UILabel \"[FB4343FF]-2[-]\"]", dumps[2]);
            Assert.Contains("m_enemyName [UILabel \"Isolde\"]", dumps[2]);
            Assert.Contains("m_changeTime [UILabel \"2 hours\"]", dumps[2]);
            Assert.Contains("m_King1 [UILabel \"Tier 1 King\"]", dumps[3]);
        }

        // The shop button asks for the goods (1727): the basic tab lists its two goods with their prices and buys left;
        // a rare good is locked below the king league and a good dearer than the 40 medals held is refused; buying the
        // potions (1728: index 1, item 841, 5) counts down its buys, spends 10 medals and shows what came.
        [Fact]
        public void P9_CrossMedalShop()
        {
            string output = HostRun.Job("P9");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1727", output);
            Assert.Contains("m_allMedal [UILabel \"40\"]", dumps[1]);
            Assert.Contains("m_ItemName [UILabel \"Small Exp Potion*5\"]", dumps[1]);
            Assert.Contains("m_ItemName [UILabel \"Stamina Potion*1\"]", dumps[1]);
            Assert.Contains("m_ButtonLabel [UILabel \"Locked\"]", dumps[2]);
            Assert.Contains("label [UILabel \"Reach [CE9F27]Tier 1 King[-] to buy this.\"]", dumps[3]);
            Assert.Contains("label [UILabel \"Not enough medals.\"]", dumps[4]);
            Assert.Contains("game <- 1728 01 00 00 00 49 03 00 00 05 00 00 00", output);
            Assert.Contains("m_ResidueCount [UILabel \"[6EEA85FF]2/3[-]\"]", dumps[5]);
            Assert.Contains("m_allMedal [UILabel \"30\"]", dumps[6]);
            Assert.Contains("m_CoinNumContent [UILabel \"30\"]", dumps[7]);
            Assert.Contains("nameAndCount [UILabel \"Small Exp Potion x 5\"]", dumps[8]);
        }
    }
}
