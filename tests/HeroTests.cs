// H1, H4, H7, H8: the hero roster, levelling a hero up with exp potions, talents and the formations, each run from
// the main city as a player runs it (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class HeroTests
    {
        // The hero panel lists both heroes (Corvin from login, Aldric pushed with XCRole on the red-packet request) and
        // shows the first one's stats; tapping Aldric's portrait shows his.
        [Fact]
        public void H1_HeroRoster()
        {
            string output = HostRun.Job("H1");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1734", output);
            Assert.Contains("game -> 2664", output);
            Assert.Contains("HeadIcon 0 [UITexture Head_3000001]", dumps[1]);
            Assert.Contains("HeadIcon 1 [UITexture Head_1000001]", dumps[1]);
            Assert.Contains("m_RoleName [UILabel \"[C850F8]Corvin+0\"]", dumps[1]);
            Assert.Contains("m_FightValue [UILabel \"500\"]", dumps[1]);
            Assert.Contains("Attr [UILabel \"Health Growth\"]", dumps[1]);
            Assert.Contains("m_RoleName [UILabel \"[5994FF]Aldric+1\"]", dumps[2]);
            Assert.Contains("m_RoleLevel [UILabel \"3\"]", dumps[2]);
            Assert.Contains("m_FightValue [UILabel \"320\"]", dumps[2]);
            Assert.Contains("m_growth [UILabel \"2\"]", dumps[2]);
        }

        // The formation panel lists both heroes, Corvin in the first slot; the last hero may not leave the lineup;
        // Aldric put in the second slot is sent (lineup 0: 3000001, 1000001) and stands there, the team's power adds
        // up; Apply sends the lineup index and tells it is in use.
        [Fact]
        public void H8_ChangeFormation()
        {
            string output = HostRun.Job("H8");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("HeadIcon 0 [UITexture Head_3000001]", dumps[1]);
            Assert.Contains("HeadIcon 1 [UITexture Head_1000001]", dumps[1]);
            Assert.Matches("RolePos0\\n *LeaveBtn\\n *Actor103\\(Clone\\)", dumps[1]);
            Assert.Contains("label [UILabel \"The last hero cannot leave the formation.\"]", dumps[2]);
            Assert.Contains("game <- 1542 00 00 c1 c6 2d 00 41 42 0f 00 00 00 00 00", output);
            Assert.Contains("game <- 1543 00 00", output);
            Assert.Contains("label [UILabel \"Lineup 1 is now in use.\"]", dumps[3]);
            Assert.Matches("RolePos1\\n *LeaveBtn\\n *Actor101\\(Clone\\)", dumps[4]);
            Assert.Contains("m_FightValue [UILabel \"820\"]", dumps[5]);
        }

        // The level-up pop-up (RoleInfo's fast level-up) lists both heroes and the two potions the bag holds; with a
        // potion the bag lacks, tapping a hero tells to choose one; a Large Exp Potion (guid 602) on Aldric (object 2)
        // is sent, and the reply shows him at level 5, one potion left.
        [Fact]
        public void H4_LevelUpWithExpItems()
        {
            string output = HostRun.Job("H4");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("nameLabel [UILabel \"Corvin\"]", dumps[1]);
            Assert.Contains("nameLabel [UILabel \"Aldric\"]", dumps[1]);
            Assert.Contains("Num0 [UILabel \"5\"]", dumps[1]);
            Assert.Contains("Num1 [UILabel \"2\"]", dumps[1]);
            Assert.Contains("label [UILabel \"Choose a potion first.\"]", dumps[2]);
            Assert.Contains("game <- 1571 5a 02 00 00 00 00 00 00 01 00 00 00 02 00 00 00", output);
            Assert.Matches("nameLabel \\[UILabel \"Aldric\"\\]\\n *LevelNum \\[UILabel \"5\"\\]", dumps[3]);
            Assert.Contains("Num1 [UILabel \"1\"]", dumps[3]);
            Assert.Contains("label [UILabel \"Item used.\"]", dumps[4]);
        }

        // The hero panel's talent button opens Corvin's talents: both talent rows and his health at level 0, the next
        // level's +50 and the scroll it takes. Raising his attack (attribute 3, hero 3000001) brings it to level 1 (+20)
        // and puts the attack row first; raising his health is refused for want of the right material, and the offer to
        // look for more shows, then closes; asked again, its OK opens the events on the one that gives the scrolls.
        [Fact]
        public void H7_RaiseTalents()
        {
            string output = HostRun.Job("H7");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_TName [UILabel \"Sturdy I\"]", dumps[1]);
            Assert.Contains("m_TName [UILabel \"Arcane I\"]", dumps[1]);
            Assert.Contains("m_CurrentTxt [UILabel \"Health[-]\"]\n  m_CurrentValue [UILabel \"+0\"]\n  m_NextLevel [UILabel \"LV1\"]\n  m_NextTxt [UILabel \"Health[-]\"]\n  m_NextValue [UILabel \"+50\"]", dumps[1]);
            Assert.Contains("m_NeedItemNum [UILabel \"[ECECEC]3[-]/[4DFECE]1\"]", dumps[1]);
            Assert.Contains("game <- 1686 03 00 00 00 c1 c6 2d 00", output);
            Assert.Matches("m_LeftTalentGrid \\[UIGrid\\]\\n *10021 ", dumps[2]);
            Assert.Contains("m_CurrentLevel [UILabel \"LV1\"]\n  m_CurrentTxt [UILabel \"Attack[-]\"]\n  m_CurrentValue [UILabel \"+20\"]", dumps[2]);
            Assert.Contains("Checkmark [UISprite ]\n      Level [UILabel \"Lv1\"]", dumps[2]);
            Assert.Contains("NewLabel [UILabel \"Attack+20\"]", dumps[3]);
            Assert.Contains("game <- 1686 00 00 00 00 c1 c6 2d 00", output);
            Assert.Contains("m_ChangeDes [UILabel \"You need more Talent Scrolls. Look for them in the events?\"]", dumps[4]);
            Assert.Contains("no active object", dumps[5]);
            // Refused again, the offer's OK: the ranks asked for (CXGetAllCharts) and the events open on the materials event.
            Assert.Contains("game <- 1701", output);
            Assert.Matches("NameLabel \\[UILabel \"Scroll Hunt\"\\](\\n.*){3}\\n\\s+Bright", dumps[6]);
            Assert.Contains("m_nTitle [UILabel \"Clear 5 stages(1/5)\"]", dumps[7]);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
