// S8, N18: a new account's first battle, run as a player runs it (tests/data/S8.script and .commands): its free first
// name and its tutorial steps, checked by what the client sent and what the screen shows. A class of its own, so that
// it runs beside the story stage's tests.
using Xunit;

namespace Tests
{
    public class FirstBattleTests
    {
        [Fact]
        public void S8_FirstBattleAndFreeName()
        {
            string output = HostRun.Job("S8");
            Assert.DoesNotContain("Exception", output);
            // A new account (no tutorial step done) goes to the first battle, whose naming panel offers a random name;
            // the dice gives another.
            Assert.Contains("FirstBattle", output);
            string[] dumps = output.Split("> dump ");
            Assert.Matches(@"NamePanel \[ChangeNameFree\][^>]*m_Title \[UILabel ""Name your team""\]", dumps[1]);
            Assert.Matches(@"nameInput \[UIInput ""[^""]+""\]", dumps[1]);
            Assert.Matches(@"nameInput \[UIInput ""[^""]+""\]", dumps[2]);
            // An empty name is refused; a typed one is sent (name type 1, free) and taken.
            Assert.Contains("label [UILabel \"Please enter a name.\"]", dumps[3]);
            Assert.Contains("game <- 1586 07 41 65 72 77 79 6e 00 01", output);
            // The battle starts; when the first hero's skill is ready the battle stops on tutorial step 0, the skeletons'
            // king already hit (a plain or a critical hit); the skill's tap goes on to step 1, the king as the next
            // spell's target; his tap to step 2; the fifth hero's spell ends the battle's steps.
            Assert.Contains("showstep: 0", dumps[3]);
            Assert.Contains("speakContent [UILabel \"Your hero's skill is ready. Tap it!\"]", dumps[4]);
            Assert.Matches(@"HPEnemy\w*-\(Clone\) \[TextAnimation\]\s+FontMeshObj \[EasyFontTextMesh ""\d+""\]", dumps[5]);
            Assert.Contains("stepComplete: 0\nshowstep: 1", dumps[5]);
            Assert.Contains("speakContent [UILabel \"Tap the Skeleton King to aim the next spell at him.\"]", dumps[6]);
            Assert.Contains("stepComplete: 1\nshowstep: 2", dumps[6]);
            Assert.Contains("speakContent [UILabel \"Now cast the spell!\"]", dumps[7]);
            Assert.Contains("stepComplete: 2\nshowstep: 200", dumps[7]);
            // The king raises a skeleton; the battle is won, which saves tutorial step 200 and goes to the city, under
            // the new name.
            Assert.Contains("ActorBorn name=Skeleton01(Clone)", dumps[7]);
            Assert.Contains("checkDlg, status: Result nowBattleIndex; 1", output);
            Assert.Contains("game <- 1587 c8 00 00 00", output);
            Assert.Contains("m_TeamName [UILabel \"Aerwyn\"]", dumps[dumps.Length - 1]);
        }
    }
}
