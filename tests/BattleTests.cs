// B2, B3, B4: a story stage fought to its end, its controls and its result, each run as a player runs it
// (tests/data/<job>.script and .commands), checked by what the client sent and what the screen shows.
using System.IO;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        [Fact]
        public void B2_FightAStoryStage()
        {
            string output = HostRun.Job("B2");
            Assert.DoesNotContain("Exception", output);
            // The world book from the battle gate: chapter 1's stage 1001, chosen; its fight button asks to enter it.
            Assert.Contains("m_SceneExplain [UILabel \"Skeletons guard the gate of the old crypt.\"]", output);
            Assert.Contains("game <- 1538 e9 03 00 00", output);
            Assert.Contains("E_CANINSTANCE_RESULT_SUCCESS", output);
            // Speed-up waits for stage 104.
            Assert.Contains("label [UILabel \"Clear stage 104 to speed up battles.\"]", output);
            // Hits land on both sides: the hero's losses over it, the skeletons' losses over them (a plain hit's number or a
            // critical one's, by chance).
            Assert.Matches(@"HPMfysel\w*-\(Clone\) \[TextAnimation\]\s+FontMeshObj \[EasyFontTextMesh ""-\d+""\]", output);
            Assert.Matches(@"HPEnemy\w*-\(Clone\) \[TextAnimation\]\s+FontMeshObj \[EasyFontTextMesh ""\d+""\]", output);
            // The first wave falls, the second comes, and when it falls the stage's result goes to the server.
            Assert.Contains("checkDlg, status: CameraMove nowBattleIndex; 1", output);
            Assert.Contains("HuiHeNumLabel [UILabel \"2/2\"]", output);
            Assert.Contains("checkDlg, status: Result nowBattleIndex; 2", output);
            Assert.Contains("game <- 1537 e9 03 00 00", output);
            // Continue: back in the city the book shows the stage with the stars the server gave (3) and stage 1002 open.
            string book = output.Substring(output.LastIndexOf("> scene"));
            Assert.Contains("MainCity", book);
            Assert.Matches(@"1001 \[InstanceData\][^\n]*\n(\s+.*\n)*?\s+DayLimited \[UILabel ""1/0""\](\s+.*\n)*?\s+StarBright 2", book);
            Assert.Contains("1002 [InstanceData]", book);
        }

        [Fact]
        public void B3_BattleControls()
        {
            string output = HostRun.Job("B3");
            Assert.DoesNotContain("Exception", output);
            // A finger held on a skeleton shows what it is and what it resists; lifted, the panel goes.
            Assert.Matches(@"EnemyDisplay \[BattleEnemyPropertiesDisplay\]\s+ActorName \[UILabel ""Skeleton Warrior""\]\s+Level \[UILabel ""Lv.1""\]"
                + @"\s+DmgType \[UILabel ""Damage type""\]\s+DmgTypeValue \[UILabel ""Physical""\]\s+PhysicalResist \[UILabel ""Physical resist""\]", output);
            // The hero's slot: portrait and main skill (Meteor); once ready, a tap casts it (the button turns).
            Assert.Matches(@"BackHeadIcon \[UITexture Head_3000001\]", output);
            Assert.Contains("SkillIcon [UITexture Skill_3001001]", output);
            int auto = output.IndexOf("> tap UI Root Mountain (2D)(Clone)/m_AutoFight");
            Assert.Matches(@"NewSimpleAttribute0/SkillUse\nSkillUse\n", output.Substring(0, auto));
            // Auto fight on: the button turns back, and turns again when the skill is cast without a tap (in the second
            // wave, once the cooldown the hand's cast began is over; the button shows it for two seconds).
            string after = output.Substring(auto);
            Assert.Contains("m_AutoFight [UIToggle True]", after);
            Assert.Matches(@"no active object [^\n]*NewSimpleAttribute0/SkillUse\n(.*\n)*?> dump [^\n]*NewSimpleAttribute0/SkillUse\nSkillUse\n", after);
            // Speed-up, open after stage 104.
            Assert.Contains("m_Speed [UILabel \"Speed x2\"]", after);
        }

        [Fact]
        public void B4_BattleResult()
        {
            string data = Path.GetFullPath(Path.Combine("tests", "data"));
            string output = HostRun.Run("B4", File.ReadAllText(Path.Combine(data, "B2.script")),
                File.ReadAllText(Path.Combine(data, "login.commands")) + File.ReadAllText(Path.Combine(data, "B4.commands")));
            Assert.DoesNotContain("Exception", output);
            // The Crypt Key's drop source: stage 1001, chosen; its fight button asks to enter it and the stage is won.
            Assert.Matches(@"1001 \[InstanceData\] \[UIToggle True\][^\n]*\n\s+InstanceName \[UILabel ""The Crypt Gate""\]", output);
            Assert.Contains("game -> 2662", output);
            // The won result: the team, the drops, exp, gold and skill points, the hero's exp, retry and continue.
            Assert.Contains("FightResult [UILabel \"Victory\"]", output);
            Assert.Matches(@"Char0 @\(0, -0\)\s+Icon \[UITexture Head_3000001\] \[TweenAlpha\]\s+Lvl \[UILabel ""Lv 5""\]", output);
            Assert.Matches(@"icon \[UITexture Icon_6000001\]\s+countLabel \[UILabel ""2""\]", output);
            Assert.Contains("icon [UITexture Icon_6010001]", output);
            Assert.Contains("exp [UILabel \"10\"]", output);
            Assert.Contains("gold [UILabel \"50\"]", output);
            Assert.Contains("roleExp0 [UILabel \"10\"]", output);
            Assert.Contains("m_RestartGame [UIButton]", output);
            // The damage chart: the hero's damage against the skeletons' (the archer's by its arrows), each with its
            // share of the most.
            Assert.Matches(@"AllyDamageCellGrid \[UIGrid\]\s+allyDmgCell\(Clone\) \[DamageCountCell\][^\n]*\n\s+PortraiTexture \[UITexture Head_3000001\]", output);
            Assert.Matches(@"EnemyDamageCellGrid \[UIGrid\]\s+enemyDmgCell\(Clone\) \[DamageCountCell\]", output);
            Assert.Matches(@"PortraiTexture \[UITexture Head_9000002\](\s+(?!PortraiTexture)[^\n]*\n)*?\s+DamageLabel \[UILabel ""[1-9]\d*""\]", output);
            Assert.Contains("PercentageBar [UIProgressBar 1]", output);
            // Retry asks for the stage again and fights it anew.
            string retry = output.Substring(output.IndexOf("> tap UI Root Result(Clone)/m_RestartGame"));
            Assert.Contains("game <- 1538 e9 03 00 00", retry);
            Assert.Contains("> scene\nBattle01", retry);
        }
    }
}
