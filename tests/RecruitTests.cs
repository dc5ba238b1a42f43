// H2, H3: recruiting and training heroes in the recruit scene, each run from the main city as a player runs it
// (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class RecruitTests
    {
        // The task's "go" loads the recruit scene. Brena needs ten soul stones and the player has three: recruiting her
        // is refused and no stage drops her stones. The warriors' tab lists Aldric (ten stones: recruitable) and Gareth
        // (locked: a stage, not a team level, unlocks him); recruiting Aldric (1000001) brings him, recruited, onto the
        // stand and into the 3D show, where he fights his show enemy and his main skill waits for an enemy near. Back in
        // the city the new-hero prompt leads to the heroes, where Aldric now stands beside Corvin.
        [Fact]
        public void H2_RecruitHero()
        {
            string output = HostRun.Job("H2");
            string[] dumps = output.Split("> dump ");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("> scene\nRecruitScene", output);
            Assert.Contains("m_RoleName [UILabel \"[5994FF]Brena\"]", dumps[2]);
            Assert.Contains("m_NeedPoint [UILabel \"[FF0000]3[-] / 10\"]", dumps[2]);
            Assert.Contains("m_RecruitLabel [UILabel \"Get more\"]", dumps[2]);
            Assert.Contains("game <- 1539 81 84 1e 00", output);
            Assert.Contains("label [UILabel \"No stage drops this yet.\"]", dumps[3]);
            Assert.Contains("HeadIcon [UITexture 1000001]", dumps[4]);
            Assert.Contains("HeadIcon [UITexture 1000002]\n      WeaponIcon [UISprite c4]\n      qualityBox [UISprite QualityBox_Purple]\n      Recruited [UILabel \"Locked\"]", dumps[4]);
            Assert.Contains("game <- 1539 41 42 0f 00", output);
            Assert.Contains("label [UILabel \"Aldric joins your team!\"]", dumps[5]);
            Assert.Contains("qualityBox [UISprite QualityBox_Blue]\n      Recruited [UILabel \"Recruited\"]", dumps[6]);
            Assert.Contains("ActorPos\n      Actor101(Clone)_Show [Actor]", dumps[7]);
            Assert.Contains("EnemyPos0\n      Skeleton01(Clone)_Show [Actor]", dumps[7]);
            Assert.Contains("label [UILabel \"[312320]A new hero has joined your team![-]\"]", dumps[8]);
            Assert.Contains("HeadIcon 1 [UITexture Head_1000001]", dumps[9]);
        }

        // The mages' tab shows Corvin, recruited, with his next training (+30%) and enough soul stones (12 of 10); the
        // preview shows his growth before and after; training him (3000001) shows the result, his stats 30% up, and
        // the next training's need (+60%, 2 of 20 stones).
        [Fact]
        public void H3_TrainHero()
        {
            string output = HostRun.Job("H3");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_RoleName [UILabel \"[C850F8]Corvin\"]", dumps[1]);
            Assert.Contains("m_NeedTeamLevel [UILabel \"+30%\"]", dumps[1]);
            Assert.Contains("m_NeedPoint [UILabel \"[00FF00]12[-] / 10\"]", dumps[1]);
            Assert.Contains("m_RecruitLabel [UILabel \"Train\"]", dumps[1]);
            Assert.Contains("Old0 [UILabel \"[6D3F04]80[-][376F07](+0%)\"]", dumps[2]);
            Assert.Contains("Next0 [UILabel \"[6D3F04]104[-][376F07](+30%)\"]", dumps[2]);
            Assert.Contains("game <- 1588 c1 c6 2d 00", output);
            Assert.Contains("m_TitleName [UILabel \"Training Complete\"]", dumps[3]);
            Assert.Contains("Old0 [UILabel \"[6D3F04]1120[-][376F07](+0%)\"]", dumps[3]);
            Assert.Contains("Now0 [UILabel \"[6D3F04]1456[-][376F07](+30%)\"]", dumps[3]);
            Assert.Contains("m_NeedTeamLevel [UILabel \"+60%\"]", dumps[4]);
            Assert.Contains("m_NeedPoint [UILabel \"[FF0000]2[-] / 20\"]", dumps[5]);
        }
    }
}
