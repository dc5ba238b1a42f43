// H6, H5: upgrading a hero's skills and promoting a hero, each run from the main city as a player runs it
// (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class HeroSkillTests
    {
        // The hero panel's Skills button opens the skill panel: both heroes' portraits, Corvin's main skill Meteor at
        // level 1 and his side skills; Upgrade sends Corvin's Meteor (object 1, group 3001, skill 3001001), and the
        // reply shows it at level 2.
        [Fact]
        public void H6_UpgradeSkill()
        {
            string output = HostRun.Job("H6");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("headIcon [UITexture Head_3000001]", dumps[1]);
            Assert.Contains("headIcon [UITexture Head_1000001]", dumps[1]);
            Assert.Contains("nameAndLevel [UILabel \"Meteor Lv. 1\"]", dumps[1]);
            Assert.Contains("icons1 [UITexture Skill_3001004]", dumps[1]);
            Assert.Contains("game <- 1544 01 00 00 00 b9 0b 00 00 a9 ca 2d 00", output);
            Assert.Contains("nameAndLevel [UILabel \"Meteor Lv. 2\"]", dumps[2]);
            Assert.Contains("levelLabels0 [UILabel \"Lv.2\"]", dumps[2]);
            Assert.Contains("label [UILabel \"Skill upgraded.\"]", dumps[3]);
        }

        // The hero panel's Promote button opens the promotion panel: both heroes, Corvin's next grade (1000 gold, 3 of 2
        // Hero Essence, the skill it unlocks); Aldric's needs 5 Hero Essence, and promoting him (1000001) is refused for
        // want of materials; promoting Corvin (3000001) shows the success pop-up with his new power and skill.
        [Fact]
        public void H5_PromoteHero()
        {
            string output = HostRun.Job("H5");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_HeroIcon [UITexture Head_3000001]", dumps[1]);
            Assert.Contains("m_HeroIcon [UITexture Head_1000001]", dumps[1]);
            Assert.Contains("m_HeroName [UILabel \"Corvin+0\"]", dumps[1]);
            Assert.Contains("m_Gold [UILabel \"1000\"]", dumps[1]);
            Assert.Contains("m_ItemNum [UILabel \"3/2\"]", dumps[1]);
            Assert.Contains("m_HeroName [UILabel \"Aldric+1\"]", dumps[2]);
            Assert.Contains("m_ItemNum [UILabel \"3/5\"]", dumps[2]);
            Assert.Contains("game <- 1623 41 42 0f 00", output);
            Assert.Contains("label [UILabel \"Not enough materials to promote.\"]", dumps[3]);
            Assert.Contains("game <- 1623 c1 c6 2d 00", output);
            Assert.Contains("m_Current [UILabel \"560\"]", dumps[4]);
            Assert.Contains("m_NewSkillName [UILabel \"Flame Wall\"]", dumps[4]);
            Assert.Contains("m_CurrentQuality [UISprite Promote_1]", dumps[4]);
        }
    }
}
