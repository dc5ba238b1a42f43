// B10: the exploration board, run as a player runs it (tests/data/B10.script and .commands), checked by what the client
// sent and what the screen shows.
using Xunit;

namespace Tests
{
    public class ExploreTests
    {
        [Fact]
        public void B10_ExplorationBoard()
        {
            string output = HostRun.Job("B10");
            Assert.DoesNotContain("Exception", output);
            string[] dumps = output.Split("> dump ");
            // The shortcut asks for the board and goes to it: zone 1's gold chest, closed.
            Assert.Contains("game <- 1564", output);
            Assert.Matches(@"6000003\s+IconBG \[UISprite ItemBGPurple\]\s+Frame \[UISprite ItemFramePurple\]\s+Icon \[UITexture Icon_6000003\] \[UIEventListener\]\s+OpenBox\n>", dumps[1]);
            // Taps on the tiles: a step to cell 2, a step onto the chest's cell 3, which opens it (CXDiscoveryFight).
            Assert.Contains("game <- 1565 01 00 00 00 02 00", output);
            Assert.Contains("game <- 1565 01 00 00 00 03 00", output);
            Assert.Contains("game <- 1566 01 00 00 00 03 00 00 00", output);
            // What was found shows, and the chest is marked found.
            Assert.Matches(@"0 \[TweenAlpha\] \[UIEventListener\]\s+Icon \[UITexture Icon_6000001\](.*\n)*?\s+Name \[UILabel ""Gold Pouch""\]", dumps[2]);
            Assert.Contains("Name [UILabel \"Diamond Chest\"]", dumps[2]);
            Assert.Contains("Finded", dumps[3]);
            // No stamina for the next step: the purchase is offered; bought (CXMjlmBuy, kind 2), the stamina shows.
            Assert.Contains("label [UILabel \"[312320]Spend 20 diamonds to buy 5 exploration stamina? Bought today: 0/1[-]\"]", dumps[4]);
            Assert.Contains("game <- 1589 02 00 00 00 05 00 00 00", output);
            Assert.Contains("m_Stamina [UILabel \"5\"]", dumps[5]);
            // Refresh, its price asked first: a silver chest now.
            Assert.Contains("Spend 10 diamonds to refresh the board? Refreshed today: 0/2", dumps[6]);
            Assert.Contains("game <- 1572 01 00 00 00", output);
            Assert.Contains("Icon [UITexture Icon_6000001]", dumps[7]);
            // The next zone set as current (CXDiscoverySetCur): its copper chest.
            Assert.Contains("game <- 1567 02 00 00 00", output);
            Assert.Contains("Icon [UITexture Icon_6000002]", dumps[8]);
        }
    }
}
