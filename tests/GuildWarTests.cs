// P10-P13: the guild war, run from the main city as a player runs it (tests/data/<job>.script and .commands).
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
    }
}
