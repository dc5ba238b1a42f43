// Main city & team jobs (notes/jobs.md §2, M4-M7), each run as a player runs it: HostRun.Job with the job's
// game-server script and taps (tests/data/<job>.script, <job>.commands; M7_NoDiamonds is M7 short of diamonds).
using Xunit;

namespace Tests
{
    public class TeamTests
    {
        [Fact]
        public void M4_TeamProfile()
        {
            string output = HostRun.Job("M4");
            // The profile asks for the stamina refill (1) and daily reset (4) timers.
            Assert.Contains("game <- 1620 01 00 00 00", output);
            Assert.Contains("game <- 1620 04 00 00 00", output);
            Assert.Contains("m_NameLabel [UILabel \"Tester\"]", output);
            Assert.Contains("m_LevelLabel [UILabel \"5\"]", output);
            Assert.Contains("m_ExpLabel [UILabel \"0/2500\"]", output);
            Assert.Contains("m_TiliLabel [UILabel \"60/70\"]", output);
            Assert.Matches("m_refreshTLTimeLabel \\[UILabel \"2:0\\d\"\\]", output);
            Assert.Matches("m_refreshGameTimeLabel \\[UILabel \"01:0[12]:\\d\\d\"\\]", output);
        }

        [Fact]
        public void M5_RenameTeam()
        {
            string output = HostRun.Job("M5");
            // An empty name is refused on the screen before anything is sent.
            Assert.Contains("label [UILabel \"Please enter a name.\"]", output);
            Assert.Single(output.Split('\n'), line => line.StartsWith("game <- 1586"));
            // CXMjlmChangeTeamName: the name's size with its closing zero, the name, the zero, name type 0.
            Assert.Contains("game <- 1586 08 4e 65 77 54 65 61 6d 00 00 00", output);
            Assert.Contains("label [UILabel \"The team has been renamed.\"]", output);
            Assert.Contains("m_NameLabel [UILabel \"NewTeam\"]", output);
            Assert.Contains("m_TeamName [UILabel \"NewTeam\"]", output);
        }

        [Fact]
        public void M6_ChangePortrait()
        {
            string output = HostRun.Job("M6");
            // The pop-up lists the three heroes, the header first and checked.
            Assert.Contains("HeadIcon 0 [UITexture Head_3000001] [UILabel \"5\"] [UIToggle True]", output);
            Assert.Contains("HeadIcon 1 [UITexture Head_1000001] [UILabel \"4\"] [UIToggle False]", output);
            Assert.Contains("HeadIcon 2 [UITexture Head_2000001] [UILabel \"3\"] [UIToggle False]", output);
            // CXMjlmChangeTeamHeader with the object id of the hero picked.
            Assert.Contains("game <- 1585 02 00 00 00", output);
            Assert.Contains("label [UILabel \"The team portrait has been changed.\"]", output);
            Assert.Contains("Icon [UITexture Head_1000001]", output);
            Assert.Contains("m_Headhero [UITexture Head_1000001]", output);
        }

        [Fact]
        public void M7_BuyWithDiamonds()
        {
            string output = HostRun.Job("M7");
            // The box offers 60 stamina for 50 diamonds; OK sends CXMjlmBuy (type 1 = stamina, 60).
            Assert.Contains("label [UILabel \"[312320]Spend 50 diamonds to buy 60 stamina? Bought today: 0/2[-]\"]", output);
            Assert.Contains("game <- 1589 01 00 00 00 3c 00 00 00", output);
            Assert.Contains("label [UILabel \"Stamina bought.\"]", output);
            Assert.Contains("m_DiamondNum [UILabel \"50\"]", output);
            Assert.Contains("m_StaminaNum [UILabel \"120\"]", output);

            // Gold short of diamonds: 1200 gold (1000 + 4 levels x 50) for 150 diamonds; the server refuses and the
            // recharge prompt opens with the first-charge gifts.
            output = HostRun.Job("M7_NoDiamonds");
            Assert.Contains("label [UILabel \"[312320]Spend 150 diamonds to get 1200 gold? Bought today: 0/5[-]\"]", output);
            Assert.Contains("game <- 1589 04 00 00 00 b0 04 00 00", output);
            Assert.Contains("no active object GoRecharge/MainObj", output);
            Assert.Contains("GoRecharge [GoRecharge]\n  MainObj [UIEventListener]", output.Replace("\r\n", "\n"));
            Assert.Contains("icon [UITexture Icon_6000001]", output);
            Assert.Contains("m_CommomLabel [UILabel \"Not enough diamonds. Recharge now?\"]", output);
        }
    }
}
