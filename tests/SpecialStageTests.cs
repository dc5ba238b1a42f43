// B13: the special stages, each a separate short run from the main city as a player runs it (tests/data/B13.script
// and B13.<stage>.commands, run side by side), checked by what the client sent and what the screen shows.
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    public class SpecialStageTests
    {
        [Fact]
        public void B13_SpecialStages()
        {
            string data = Path.GetFullPath(Path.Combine("tests", "data"));
            string[] stages = { "protect", "defence", "goblin", "attack", "dragon" };
            string[] outputs = stages.Select(stage => Task.Run(() => HostRun.Run("B13-" + stage, File.ReadAllText(Path.Combine(data, "B13.script")),
                File.ReadAllText(Path.Combine(data, "login.commands")) + File.ReadAllText(Path.Combine(data, "B13." + stage + ".commands")))))
                .ToArray().Select(run => run.Result).ToArray();
            foreach (string output in outputs)
            {
                Assert.DoesNotContain("Exception", output);
            }

            // The escort (stage 3001, a protect stage in its own scene): as the fight begins its driver speaks (the battle
            // waits); a tap goes on with the driver to protect beside the team; the skeletons fall and the stage's
            // result goes to the server.
            string protect = outputs[0];
            Assert.Contains("game <- 1538 b9 0b 00 00", protect);
            Assert.Contains("> scene\nBattleProtect01", protect);
            Assert.Matches(@"RoleName \[UILabel ""Caravan Driver""\]\s+TalkText \[UILabel ""Bones on the road! Keep them off me and my cart!""\]", protect);
            Assert.Contains("checkDlg, status: Pause nowBattleIndex; 1", protect);
            Assert.Contains("NameLabel [UILabel \"Brena\"]", protect);
            Assert.Contains("LevelLabel [UILabel \"3\"]", protect);
            Assert.Contains("ProtectIcon [UITexture Head_2000001]", protect);
            Assert.Matches(@"FontMeshObj \[EasyFontTextMesh ""\d+""\]", protect);
            Assert.Contains("checkDlg, status: Result nowBattleIndex; 1", protect);
            Assert.Contains("game <- 1537 b9 0b 00 00", protect);

            // The rampart (stage 3002, a defended stage in its own scene): its intro plays first, the battle's camera and
            // screen hidden, with a skip button that ends it; then its keeper stands at the base behind the team; the
            // skeletons take hits and fall; the result goes to the server.
            string defence = outputs[1];
            Assert.Contains("game <- 1538 ba 0b 00 00", defence);
            Assert.Contains("> scene\nBattleDefence01", defence);
            Assert.Contains("> dump SceneAnimation\nSceneAnimation [Animation_MD]", defence);
            Assert.Contains("> dump CameraGroup\nno active object CameraGroup", defence);
            Assert.Contains("UI Root Animation End(Clone) [UIAnimationEnd]\n  Skip [UIButton]", defence);
            Assert.Contains("> dump CameraGroup\nCameraGroup\n  Main Camera [Camera]", defence);
            Assert.Contains("NameLabel [UILabel \"Gareth\"]", defence);
            Assert.Matches(@"FontMeshObj \[EasyFontTextMesh ""\d+""\]", defence);
            Assert.Contains("game <- 1537 ba 0b 00 00", defence);

            // The gold run (stage 3003, in its own scene): of the two goblins that run past, the one caught drops its
            // gold, whose coins (ThrowGold) fly to the counter, which lights the first star; the other gets away; the
            // gold decides the result.
            string goblin = outputs[2];
            Assert.Contains("game <- 1538 bb 0b 00 00", goblin);
            Assert.Contains("> scene\nGoblin01", goblin);
            Assert.Matches(@"GoblinGoldPoint \[UILabel ""(5|10)/10""\]", goblin);
            Assert.Contains("StarIcon1 [UISprite star_gold]", goblin);
            Assert.Contains("game <- 1537 bb 0b 00 00", goblin);

            // The storming (stage 3004, an attack on a boss in its own scene): with today's tries used up, the server's
            // refusal offers the reset; declined, the next try enters: the fort's king's health on the screen; he falls,
            // the result goes to the server and the battle is won.
            string attack = outputs[3];
            Assert.Equal(2, attack.Split("game <- 1538 bc 0b 00 00").Length - 1);
            Assert.Contains("label [UILabel \"[312320]Spend 20 diamonds to reset today's tries? Resets today: 0/0[-]\"]", attack);
            Assert.Contains("> scene\nBattleAttack01", attack);
            Assert.Contains("BossName [UILabel \"Skeleton King\"]", attack);
            Assert.Contains("game <- 1537 bc 0b 00 00", attack);
            Assert.Contains("FightResult [UILabel \"Victory\"]", attack);

            // The dragon's nest (stage 3005, the dragon boss's own scene): wounded, the dragon lays an egg on each of the
            // nest's two places; each egg hatches a whelp; when the whelps have fallen the screen goes dark and the dragon
            // is set back down at its place from above (the nest's camera box put away); it falls, and the battle is won.
            string dragon = outputs[4];
            Assert.Contains("game <- 1538 bd 0b 00 00", dragon);
            Assert.Contains("> scene\nDragonBoss01", dragon);
            Assert.Contains("BossName [UILabel \"Bone Dragon\"]", dragon);
            Assert.Contains("ActorBorn name=DragonEgg01(Clone) pos[ -2,0,3 ]", dragon);
            Assert.Contains("ActorBorn name=DragonEgg01(Clone) pos[ 2,0,3 ]", dragon);
            Assert.Equal(2, dragon.Split("ActorBorn name=DragonBaby01(Clone)").Length - 1);
            Assert.Contains("> dump BattleScene/CameraBox1\nCameraBox1", dragon);
            Assert.Contains("> dump BattleScene/CameraBox1\nno active object BattleScene/CameraBox1", dragon);
            Assert.Contains("game <- 1537 bd 0b 00 00", dragon);
            Assert.Contains("FightResult [UILabel \"Victory\"]", dragon);
        }
    }
}
