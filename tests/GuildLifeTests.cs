// G7, G8, G9, G10, G11: the guild shop and its donation list, the academy, the bounty tasks and the training challenge,
// each run from the main city as a player runs it (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class GuildLifeTests
    {
        // The shop's donation tab asks for the list (1640): two donations, what we hold of each. Donating the potions
        // sends row 21 and gives the medal; the gold pouch, which we lack, shows its message and sends nothing.
        [Fact]
        public void G7_OldDonationList()
        {
            string output = HostRun.Job("G7");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1640", output);
            Assert.Contains("m_ItemName [UILabel \"Stamina Potion*2\"]", dumps[1]);
            Assert.Contains("m_HaveNum [UILabel \"Owned: 3/2\"]", dumps[1]);
            Assert.Contains("m_ItemName [UILabel \"Gold Pouch*1\"]", dumps[1]);
            Assert.Contains("game <- 1641 15 00 00 00", output);
            Assert.Contains("nameAndCount [UILabel \"Guild Medal x 1\"]", dumps[2]);
            Assert.Equal(1, output.Split("game <- 1641").Length - 1);
            Assert.Contains("label [UILabel \"Thank you for your donation.\"]", dumps[3]);
            Assert.Contains("label [UILabel \"You do not have enough to donate.\"]", dumps[3]);
        }

        // The shop asks for its goods (1638) and shows them by tier with our medals. Buying the potions sends good 11
        // and counts the buy; the chest (too few medals) and the ruby (guild level 3) show their messages, unsent.
        [Fact]
        public void G8_GuildShop()
        {
            string output = HostRun.Job("G8");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1638", output);
            Assert.Matches("EarlyTargetObj \\[UIGrid\\]\\s+11 \\[GuildStoreCell\\][^\\n]*\\n\\s+m_ItemName \\[UILabel \"Stamina Potion\\*2\"\\]", dumps[1]);
            Assert.Contains("m_ResidueCount [UILabel \"4/5\"]", dumps[1]);
            Assert.Contains("m_ItemName [UILabel \"Diamond Chest*1\"]", dumps[1]);
            Assert.Contains("m_allMedal [UILabel \"5\"]", dumps[1]);
            Assert.Contains("game <- 1639 0b 00 00 00", output);
            Assert.Equal(1, output.Split("game <- 1639").Length - 1);
            Assert.Contains("label [UILabel \"Bought.\"]", dumps[2]);
            Assert.Contains("label [UILabel \"You do not have enough guild medals.\"]", dumps[2]);
            Assert.Contains("label [UILabel \"Needs guild level 3.\"]", dumps[2]);
            Assert.Contains("m_ResidueCount [UILabel \"3/5\"]", dumps[3]);
        }

        // The academy asks for the guild skills (1642), lists the warriors' and shows the first with its cost; learning
        // it sends the profession and skill (1, 101) and shows level 1 with the next cost.
        [Fact]
        public void G9_GuildAcademy()
        {
            string output = HostRun.Job("G9");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1642", output);
            Assert.Contains("Label [UILabel \"Warrior\"]", dumps[1]);
            Assert.Matches("Label2 \\[UILabel \"Lv0\"\\]\\s+name \\[UILabel \"Iron Will\"\\]", dumps[1]);
            Assert.Matches("Label2 \\[UILabel \"Lv3\"\\]\\s+name \\[UILabel \"Keen Edge\"\\]", dumps[1]);
            Assert.Contains("m_rightContent [UILabel \"Raises the health of every hero by 100.\"]", dumps[1]);
            Assert.Contains("m_Need [UILabel \"[40a830]8[-]/5\"]", dumps[1]);
            Assert.Contains("game <- 1643 01 00 00 00 65 00 00 00", output);
            Assert.Matches("Label2 \\[UILabel \"Lv1\"\\]\\s+name \\[UILabel \"Iron Will\"\\]", dumps[2]);
            Assert.Contains("m_rightDownLv [UILabel \"Lv1\"]", dumps[3]);
            Assert.Contains("m_Need [UILabel \"[40a830]8[-]/7\"]", dumps[3]);
        }

        // The bounty tasks ask for today's task (1663) and show it. Starting it (task 1) starts its hour's countdown;
        // finishing early asks the price (1679), confirmed it is sent with diamonds. The next task, started (2) and
        // done in its second, is finished without; with none left today, starting shows its message.
        [Fact]
        public void G10_BountyTasks()
        {
            string output = HostRun.Job("G10");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1663", output);
            Assert.Contains("m_TaskName [UILabel \"Clear the Old Mill\"]", dumps[1]);
            Assert.Contains("m_remainCount [UILabel \"2/2\"]", dumps[1]);
            Assert.Contains("game <- 1672 01 00 00 00", output);
            Assert.Contains("m_CountDownTime [UILabel \"00:59:", dumps[2]);
            Assert.Contains("game <- 1679 01 00 00 00", output);
            Assert.Contains("label [UILabel \"[312320]Finish now for 20 diamonds?[-]\"]", dumps[3]);
            Assert.Contains("game <- 1664 01 00 01 00 00 00", output);
            Assert.Contains("m_TaskName [UILabel \"Escort the Caravan\"]", dumps[4]);
            Assert.Contains("m_remainCount [UILabel \"1/2\"]", dumps[4]);
            Assert.Contains("game <- 1672 02 00 00 00", output);
            Assert.Contains("game <- 1664 00 00 02 00 00 00", output);
            Assert.Contains("label [UILabel \"No bounty tasks left today.\"]", dumps[5]);
            Assert.Contains("m_remainCount [UILabel \"0/2\"]", dumps[6]);
        }

        // The training shows today's three challenges (their buffs and stars), the challenges left and the refresh's
        // price. Refreshing asks for new ones (1647); the star leaderboard (1648) lists the three players, us second.
        // Taking on the second, challenge 1 (whose dungeon held two enemy groups and threw), sends its place (2) and the
        // reply loads the fight's scene; the fight is won and sent (1646: place 2, won), and Continue leads back to the
        // training.
        [Fact]
        public void G11_TrainingChallenge()
        {
            string output = HostRun.Job("G11");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_CurrentChallageNum [UILabel \"2\"]", dumps[1]);
            Assert.Contains("m_Cost [UILabel \"20\"]", dumps[1]);
            Assert.Matches("Challage0 \\[UIEventListener\\]\\s+Icon [^\\n]*\\n\\s+m_Des \\[UILabel \"Health\"\\]\\s+m_Num \\[UILabel \"\\+5%\"\\]", dumps[1]);
            Assert.Contains("game <- 1647", output);
            Assert.Contains("m_Des [UILabel \"Power\"]", dumps[2]);
            Assert.Contains("Star2", dumps[2]);
            Assert.Contains("game <- 1648", output);
            Assert.Matches("m_RankNum \\[UILabel \"2\"\\]\\s+m_PlayerName \\[UILabel \"Tester\"\\]", dumps[3]);
            Assert.Contains("m_PlayerName [UILabel \"Cato\"]", dumps[3]);
            Assert.Contains("game <- 1645 02 00 00 00", output);
            Assert.Contains("> scene\nDynamicArena", output.Replace("\r\n", "\n"));
            ArenaFight.Won(output, "Guild Training");
            Assert.Contains("game <- 1646 02 00 00 00 01 00 00 00", output);
            Assert.Contains("m_CurrentChallageNum [UILabel \"2\"]", ArenaFight.Back(output));
        }
    }
}
