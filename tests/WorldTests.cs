// M1, M2, B1: the main city's world, each run from the main city as a player runs it (tests/data/<job>.script and
// .commands): a pinch, taps on the battle gate and a townsman through the city's camera, checked by what the client sent
// and what the screen shows.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class WorldTests
    {
        [Fact]
        public void M1_WalkToTheBattleGate()
        {
            string output = HostRun.Job("M1");
            // The pinch brings the camera as near as it goes: the nearest of its places behind the hero.
            Assert.Contains("Main Camera [Camera] [AudioListener] [PP_MenuOpenBlur] @(0.1, 0.9, 1.5)", output);
            // The tap on the ground walks the hero to where the finger's ray meets it, (2.69, 0, -4.96), within its stop.
            Assert.DoesNotContain("the tap missed", output);
            Assert.Matches(@"Actor103\(Clone\) \[Actor\].* @\(2\.(68|69|7), -?0, -4\.9[4-7]\)", output);
            // The hero stands at the gate's front (its tap point at y 0.5 and z -11), stopped on the road's side within its
            // stop of 0.01 (z -11 to -10.99); the book is open on the world map.
            Assert.Matches(@"Actor103\(Clone\) \[Actor\].* @\(-?0(\.\d+)?, 0\.5, -1(1|0\.99)\)", output);
            Assert.Contains("UI_BookPgeaManager(2D) [BookPageManager]", output);
            Assert.Contains("UI Root MapP(2D)(Clone) [Book_MainMap]", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void M2_TalkToTheMerchantAndOpenHerShop()
        {
            string output = HostRun.Job("M2");
            Assert.Contains("RoleName [UILabel \"Mira the Merchant\"]", output);
            Assert.Contains("TalkText [UILabel \"Goods from every road, at fair prices.\"]", output);
            Assert.Contains("ButtonTexture1 [UISprite BaseShop]", output);
            Assert.Contains("ButtonText1 [UILabel \"Shop\"]", output);
            Assert.Contains("ButtonText3 [UILabel \"Hero Shop\"]", output);
            // Her first button asks for the base shop (type 0) and shows its goods.
            Assert.Contains("game <- 1561 00 00 00 00", output);
            Assert.Contains("GoodsNameLabel [UILabel \"Gold Pouch*5\"]", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void B1_WorldBookChapterStages()
        {
            string output = HostRun.Job("B1");
            Assert.Contains("game -> 2657", output);
            // The map: the normal pages chosen, the elite switch beside them, chapter 1 with its name.
            Assert.Matches(@"NormalButton \[UIEventListener\]\s+NormalCheckSprite", output);
            Assert.Contains("EliteButton [UIEventListener]", output);
            Assert.Contains("Name [UILabel \"The Old Crypt\"]", output);
            // Chapter 1's three stages, each with its stars (3, 2 and none), the last one chosen.
            int elite = output.IndexOf("> tap UI Root Book(2D)(Clone)/EliteButton");
            string list = output.Substring(0, elite);
            list = list.Substring(list.LastIndexOf("> dump"));
            Assert.Matches(@"1001 \[InstanceData\] \[UIToggle False\][^\n]*\n\s+InstanceName \[UILabel ""The Crypt Gate""\]", list);
            Assert.Matches(@"1003 \[InstanceData\] \[UIToggle True\][^\n]*\n\s+InstanceName \[UILabel ""The Bone Throne""\]", list);
            Assert.Equal(new[] { 3, 2, 0 }, new[] { "1001", "1002", "1003" }.Select(id => Stars(list, id)));
            // The elite switch: the map shows chapter 51 as its first chapter, with the elite mark; its stages 6001-6003
            // with their own names and the stars the server gave (3, 1 and none).
            Assert.Matches(@"Chapter0 \[UIButton\][^\n]*\n(\s+.*\n)*?\s+Name \[UILabel ""Elite The Old Crypt""\]", output.Substring(elite));
            list = output.Substring(output.LastIndexOf("> dump"));
            Assert.Matches(@"6001 \[InstanceData\][^\n]*\n\s+InstanceName \[UILabel ""The Restless Gate""\]", list);
            Assert.Matches(@"6003 \[InstanceData\] \[UIToggle True\][^\n]*\n\s+InstanceName \[UILabel ""The King's Wrath""\]", list);
            Assert.Equal(new[] { 3, 1, 0 }, new[] { "6001", "6002", "6003" }.Select(id => Stars(list, id)));
            Assert.DoesNotContain("Exception", output);
        }

        // The bright stars shown in a stage row of the list.
        static int Stars(string list, string stage)
        {
            string row = Regex.Match(list, stage + @" \[InstanceData\].*?(?=\n    \d{4} |\z)", RegexOptions.Singleline).Value;
            return Regex.Matches(row, "StarBright").Count;
        }
    }
}
