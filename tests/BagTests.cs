// E1, E2, E3, E4: the bag, its item pop-up, using and selling items, each run from the main city as a player runs it
// (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class BagTests
    {
        // The items pushed at login (2659) fill the bag; the filter for type 2 keeps the two consumables; tapping one
        // shows its tooltip and marks its cell.
        [Fact]
        public void E1_BrowseBag()
        {
            string output = HostRun.Job("E1");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game -> 2659", output);
            Assert.Contains("icon [UITexture Icon_5000001]", dumps[1]);
            Assert.Contains("icon [UITexture Icon_1100001]", dumps[1]);
            Assert.DoesNotContain("Icon_5000001", dumps[2]);
            Assert.Contains("icon [UITexture Icon_6000001]", dumps[2]);
            Assert.Contains("icon [UITexture Icon_6000002]", dumps[2]);
            Assert.Contains("NameLabel [UILabel \"Stamina Potion\"]", dumps[3]);
            Assert.Contains("DesLabel [UILabel \"Restores 60 stamina.\"]", dumps[3]);
            Assert.Contains("  Select", dumps[4]);
        }

        // Using 2 of 3 Stamina Potions through the quantity dialog sends their guid (502) and count (2); the reply leaves
        // 1 in the bag and says so. A gem of the highest quality is refused before anything is sent.
        [Fact]
        public void E2_UseItem()
        {
            string output = HostRun.Job("E2");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("TitleLabel [UILabel \"Use Item\"]", dumps[1]);
            Assert.Contains("NameLabel [UILabel \"Stamina Potion\"]", dumps[1]);
            Assert.Contains("game <- 1571 f6 01 00 00 00 00 00 00 02 00 00 00", output);
            Assert.Contains("icon [UITexture Icon_6000002]\n    countLabel [UILabel \"1\"]", dumps[2]);
            Assert.Contains("label [UILabel \"Item used.\"]", dumps[3]);
            Assert.Contains("label [UILabel \"Gems of the highest quality cannot be combined.\"]", dumps[5]);
            Assert.Single(output.Split("game <- 1571")[1..]);
        }

        // Opening a Chest of Choice (guid 506) asks for its rewards (is-choose 0) and offers the three the reply names;
        // picking the third sends its index (is-choose 1, 2), and the reply closes the choice, shows the Hunting Bow
        // gained and leaves one chest and the bow in the bag.
        [Fact]
        public void E3_ChooseOneBox()
        {
            string output = HostRun.Job("E3");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1720 fa 01 00 00 00 00 00 00 00 00 00 00 00 00 00 00", output);
            Assert.Contains("m_ItemName [UILabel \"Gold Pouch\"]", dumps[1]);
            Assert.Contains("m_ItemName [UILabel \"Stamina Potion\"]", dumps[1]);
            Assert.Contains("m_ItemName [UILabel \"Hunting Bow\"]\n    m_IconObj [UIEventListener]\n    bg [UISprite Item_bg_checked]", dumps[1]);
            Assert.Contains("game <- 1720 fa 01 00 00 00 00 00 00 01 00 00 00 02 00 00 00", output);
            Assert.Contains("no active object", dumps[2]);
            Assert.Contains("nameAndCount [UILabel \"Hunting Bow x 1\"]", dumps[3]);
            Assert.Contains("icon [UITexture Icon_6000005]\n    countLabel [UILabel \"1\"]", dumps[4]);
            Assert.Contains("icon [UITexture Icon_1100002]", dumps[4]);
        }

        // Selling all 5 Gold Pouches sends their guid (501) and count (5) at the price the dialog shows (250); the reply
        // takes them out of the bag, adds the gold in the main city and says so.
        [Fact]
        public void E4_SellItems()
        {
            string output = HostRun.Job("E4");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("TitleLabel [UILabel \"Sell Item\"]", dumps[1]);
            Assert.Contains("TotalPrice [UILabel \"250\"]", dumps[1]);
            Assert.Contains("game <- 1569 f5 01 00 00 00 00 00 00 05 00 00 00", output);
            Assert.DoesNotContain("Icon_6000001", dumps[2]);
            Assert.Contains("icon [UITexture Icon_6000002]", dumps[2]);
            Assert.Contains("label [UILabel \"Item sold.\"]", dumps[3]);
            Assert.Contains("m_GoldNum [UILabel \"12595\"]", dumps[4]);
        }
    }
}
