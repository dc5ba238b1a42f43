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
        public void M11_OtherPlayersHeroes()
        {
            string output = HostRun.Job("M11");
            string[] dumps = output.Split("> dump ");
            // CXMjlmRankPlayerInfo: Morgana's guid (2001), data held 0, the power chart (2).
            Assert.Contains("game <- 1636 d1 07 00 00 00 00 00 00 00 00 00 00 02", output);
            // Her first hero: name with its grade, level, power, portraits of both, the weapon in slot 0.
            Assert.Contains("m_RoleName [UILabel \"[5994FF]Brena+2\"]", dumps[1]);
            Assert.Contains("m_RoleLevel [UILabel \"20\"]", dumps[1]);
            Assert.Contains("m_FightValue [UILabel \"5200\"]", dumps[1]);
            Assert.Contains("HeadIcon 1 [UITexture Head_1000001] [UIToggle False] [UILabel \"18\"]", dumps[1]);
            Assert.Matches("level \\[UILabel \"Lv10\"\\]\\s+equipIcon \\[UITexture Icon_1100002\\]", dumps[1]);
            // Her second hero's sword, and his skills: the main one at his level, the skill info of its level (2).
            Assert.Matches("level \\[UILabel \"Lv8\"\\]\\s+equipIcon \\[UITexture Icon_1100001\\]", dumps[2]);
            Assert.Contains("icons0 [UITexture Skill_1001001]", dumps[3]);
            Assert.Contains("levelLabels0 [UILabel \"Lv.18\"]", dumps[3]);
            Assert.Contains("levelLabels1 [UILabel \"Lv.1\"]", dumps[3]);
            Assert.Contains("nameAndLevel [UILabel \"Shield Bash Lv. 2\"]", dumps[3]);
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

        [Fact]
        public void M13_QuickGoShortcuts()
        {
            string output = HostRun.Job("M13");
            string[] dumps = output.Split("> dump ");
            // The server's new activities show the button; it lists them, each with its "go" button named by its kind.
            Assert.Contains("m_NewActivity [UIEventListener]", dumps[1]);
            Assert.Matches("NewActivityCell\\(Clone\\) \\[newActivityCell\\] @\\(0, -0\\)\\s+m_Des \\[UILabel \"Set out on an expedition.\"\\]\\s+m_ActivityName \\[UILabel \"Explore\"\\]", dumps[2]);
            Assert.Contains("m_ActivityName [UILabel \"Secret Merchant\"]", dumps[2]);
            Assert.Matches("m_ActivityName \\[UILabel \"Trials\"\\]\\s+(\\S+ \\[\\w+ ?\\]\\s+)*m_Icon \\[UITexture Icon_109\\]\\s+109 \\[UIEventListener\\]", dumps[2]);
            Assert.Contains("no active object", dumps[3]);
            // The secret merchant: the hero walks to her (m_NPCTalk[5]) and her talk opens.
            Assert.Contains("RoleName [UILabel \"Mira the Merchant\"]", dumps[4]);
            // The dungeon: the hero walks to the battle gate and the book opens on the dungeon page, chapter 1's stages.
            Assert.Contains("UI Root InstanceP(2D)(Clone) [Book_Dungeon]", dumps[5]);
            Assert.Matches("1001 \\[InstanceData\\][^\\n]*\\n\\s+InstanceName \\[UILabel \"The Crypt Gate\"\\]", dumps[5]);
            // The sweep: the same gate, the book open again on that page. The trial, with tries today: the trial.
            Assert.Contains("m_ChapterName [UILabel \"Chapter 1  The Old Crypt\"]", dumps[6]);
            Assert.Matches("Label \\[UILabel \"Trial of Bones\"\\]\\s+TimeBg\\s+TimeValueLabel \\[UILabel \"2/3\"\\]", dumps[7]);
            // Explore: the list closes, the discovery's data is asked for (CXGetDiscoveryInfo) and its scene loads.
            Assert.Contains("game <- 1564", output);
            Assert.Contains("no active object", dumps[8]);
            Assert.Matches("> scene\\s+DiscoveryScene", dumps[8]);
            Assert.DoesNotContain("Exception", output.Substring(0, output.IndexOf("game -> 2701")));
        }
    }
}
