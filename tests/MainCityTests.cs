// M3, M11, M12, M13: the main city's bar and menu, another player's heroes, the level-up and new-hero notices, the
// quick-go shortcuts, each run from the main city as a player runs it (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class MainCityTests
    {
        [Fact]
        public void M3_CityBar()
        {
            string output = HostRun.Job("M3");
            string[] dumps = output.Split("> dump ");
            // XCMoney's balances: gold past 999999 in ten-thousands (1234567 -> 123W), diamonds, stamina of the max.
            Assert.Contains("m_GoldNum [UILabel \"123W\"]", dumps[1]);
            Assert.Contains("m_DiamondNum [UILabel \"2500\"]", dumps[2]);
            Assert.Contains("m_StaminaNum [UILabel \"75\"]", dumps[3]);
            Assert.Contains("m_MaxTiliLabel [UILabel \"70\"]", dumps[4]);
            Assert.Contains("m_FightValue [UILabel \"500\"]", dumps[5]);
            // XCMJLMREDPOINTHINT's cross-server hint lights its dot.
            Assert.Contains("m_CrossRedPoint", dumps[6]);
            Assert.DoesNotContain("no active object", dumps[6]);
            // Fold: the menu slides out and hides; again: it comes back, all but the unused slot 6.
            Assert.Contains("no active object UIMainCity/MenuItem 0", dumps[7]);
            Assert.Contains("MenuItem 0 [TweenPosition]", dumps[8]);
            Assert.Contains("no active object UIMainCity/MenuItem 6", dumps[9]);
            Assert.Contains("MenuItem 11 [TweenPosition]", dumps[10]);
        }

        [Fact]
        public void M12_LevelUpAndNewHero()
        {
            string output = HostRun.Job("M12");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1549 35 31 0e 00", output);
            // Level 5 to 9: the new level, stamina 60 -> 78, max stamina 70 -> 78 (TeamLevel table).
            Assert.Contains("newLvl [UILabel \"[b]Lv.9[/b]\"]", dumps[1]);
            Assert.Contains("m_TitleLabel [UILabel \"Team Level Up!\"]", dumps[1]);
            Assert.Matches("currentStamina \\[UILabel \"60\"\\]\\s+newStamina \\[UILabel \"78\"\\]\\s+currentMaxStamina \\[UILabel \"70\"\\]\\s+newMaxStamina \\[UILabel \"78\"\\]", dumps[1]);
            // Level 9 unlocks Corvin (Hero table): the notice with his portrait, class and power.
            Assert.Contains("portrait [UITexture Head_3000001]", dumps[2]);
            Assert.Contains("heroName [UILabel \"Corvin\"]", dumps[2]);
            Assert.Contains("heroClass [UILabel \"Class:Mage\"]", dumps[2]);
            Assert.Matches("power \\[UILabel \"Power:\\d+\"\\]", dumps[2]);
            Assert.Contains("m_TitleLabel [UILabel \"New hero unlocked!\"]", dumps[2]);
            Assert.Contains("no active object UI Root Lvlup(Clone)", dumps[3]);
            Assert.Contains("no active object HeroUnlockedPrompt(Clone)", dumps[4]);
        }
    }
}
