// R1, R2, R4, R7, R8, R9: shops, the chest shop, VIP, online rewards, the lucky wheel and gift codes, each run from the
// main city as a player runs it (tests/data/<job>.script and .commands), checked by what the client sent and what the screen shows.
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        [Fact]
        public void R1_BuyInShop()
        {
            string output = HostRun.Job("R1");
            // The shop achievement's "go" button opens the base shop (type 0) with its eight goods.
            Assert.Contains("game <- 1561 00 00 00 00", output);
            Assert.Contains("GoodsNameLabel [UILabel \"Aldric Soul Stone*3\"]", output);
            Assert.Contains("GoodsNameLabel [UILabel \"Hunting Bow*1\"]", output);
            Assert.Contains("m_NeedOneItemNum [UILabel \"1000\"]", output);
            // The first goods bought (slot 0, goods 101): the item comes, the gold goes down, the goods show as sold.
            Assert.Contains("game <- 1563 00 00 00 00 65 00 00 00 00 00 00 00", output);
            Assert.Contains("nameAndCount [UILabel \"Gold Pouch x 5\"]", output);
            string[] dumps = output.Split("> dump ");
            Assert.Contains("JinBiLabel [UILabel \"11345\"]", dumps[5]);
            Assert.Matches("GoodsNameLabel \\[UILabel \"Gold Pouch\\*5\"\\]\\s+Num \\[UILabel \"1000\"\\]\\s+Coin \\[UISprite gold\\]\\s+MengBan", dumps[5]);
            // The previous arrow: the soul shop (type 4), its goods priced in soul stones, the player's count of them beside
            // their icon.
            Assert.Contains("game <- 1561 04 00 00 00", output);
            Assert.Contains("TitleLabel [UILabel \"Soul Shop\"]", dumps[6]);
            Assert.Matches("m_SoulShardObj\\s+Sprite\\s+m_SoulShardnum \\[UILabel \"0\"\\]", dumps[6]);
            Assert.Matches("GoodsNameLabel \\[UILabel \"Gareth Soul Stone\\*20\"\\]\\s+Num \\[UILabel \"600\"\\]\\s+Coin \\[UISprite SoulStone\\]", dumps[6]);

            // Goods dearer than the player's gold: the server refuses, the client says why.
            string poor = HostRun.Job("R1_NoGold");
            Assert.Contains("game <- 1563 00 00 00 00 6c 00 00 00 07 00 00 00", poor);
            Assert.Contains("label [UILabel \"Not enough gold.\"]", poor);
        }

        [Fact]
        public void R2_ChestShop()
        {
            string output = HostRun.Job("R2");
            string[] dumps = output.Split("> dump ");
            // Behind the shop's door, the four chests and their prices.
            Assert.Contains("Price [UILabel \"1000\"]\n    m_ButtonNames1 [UILabel \"Wooden\"]", Lf(dumps[1]));
            Assert.Contains("Price [UILabel \"1200\"]\n    m_ButtonNames4 [UILabel \"Gold\"]", Lf(dumps[1]));
            // The wooden chest chosen: its info, and its box on the base.
            Assert.Contains("name [UILabel \"Wooden Chest\"]", dumps[2]);
            Assert.Contains("cost [UILabel \"1000\"]", dumps[2]);
            Assert.Contains("Box0(Clone) [ShopBox]", dumps[3]);
            // Its contents, best first, the first one's details; then another one's.
            Assert.Matches("2 \\[BoxPreviewItem\\][^\\n]*\\n\\s+Name \\[UILabel \"Stamina Potion\"\\]", dumps[4]);
            Assert.Contains("Name [UILabel \"Gold Pouch\"]", dumps[4]);
            Assert.Contains("m_DesLabel [UILabel \"Restores 60 stamina.\"]", dumps[4]);
            Assert.Contains("m_itemName [UILabel \"Large Exp Potion\"]", dumps[5]);
            // The box tapped: the chest is bought, its card shows the item and count; a tap puts the cards away.
            Assert.Contains("game <- 1552 00 00", output);
            Assert.Contains("name [UILabel \"Stamina Potion\"]\n    itemCount [UILabel \"3\"]", Lf(dumps[6]));
            Assert.DoesNotContain("ShopResultCell", dumps[7]);
            // The next box with too little gold: the server refuses, the client says why; closed, the city shows the gold left.
            Assert.Contains("label [UILabel \"Not enough gold or diamonds for this chest.\"]", dumps[8]);
            Assert.Contains("m_GoldNum [UILabel \"11345\"]", dumps[9]);
        }

        [Fact]
        public void R4_VipLevelsAndRewards()
        {
            string output = HostRun.Job("R4");
            Assert.Contains("game <- 1625", output);
            Assert.Contains("CurrentLeveLabel [UILabel \"VIP0\"]", output);
            Assert.Contains("VIPLabel [UILabel \"Top up 60 diamonds in total to reach VIP1\"]", output);
            // The next level's privileges and rewards; the account is VIP 0, so its claim button takes no tap.
            string after = output.Substring(output.LastIndexOf("> dump"));
            Assert.Contains("RewardLevelLabel [UILabel \"VIP2 rewards\"]", after);
            Assert.Contains("PrivilegeLabel(Clone) [UILabel \"2. Refresh the shop up to 5 times a day.\"]", after);
            Assert.Contains("countLabel [UILabel \"3\"]", after);
            Assert.Contains("the tap missed UI Root Charge(2D)(Clone)/ClaimRewardButton", after);
            Assert.DoesNotContain("game <- 1624", output);
        }

        [Fact]
        public void R7_ClaimOnlineReward()
        {
            string output = HostRun.Job("R7");
            Assert.Contains("game <- 1678", output);
            Assert.Contains("m_RewardsName [UILabel \"Gold Pouch*2\"]", output);
            Assert.Contains("m_RewardsName [UILabel \"Diamond Chest*1\"]", output);
            Assert.Contains("nameAndCount [UILabel \"Gold Pouch x 2\"]", output);
            // After the claim the list starts at the next package, counting down.
            string after = output.Substring(output.LastIndexOf("> dump"));
            Assert.DoesNotContain("Gold Pouch*2", after);
            Assert.Contains("m_Time [UILabel \"00:04:5", after);
        }

        [Fact]
        public void R8_SpinLuckyWheel()
        {
            string output = HostRun.Job("R8");
            Assert.Contains("game <- 1731", output);
            Assert.Contains("game <- 1733", output);
            Assert.Contains("Icon [UITexture Icon_5000002]", output);
            Assert.Contains("m_FreeLabel [UILabel \"Free\"]", output);
            // The prize won, and the recent winners that the spin asked for.
            string after = output.Substring(output.LastIndexOf("> dump"));
            Assert.Contains("m_GetItemName [UILabel \"Diamond Chest\"]", after);
            Assert.Contains("[66F5FF]Alice[-] won [DCDCDC]Gold Pouch[-]*100", after);
        }

        [Fact]
        public void R9_RedeemGiftCode()
        {
            string output = HostRun.Job("R9");
            Assert.Contains("m_DuiHuanLabel [UILabel \"Redeem Code\"]", output);
            // An empty field is refused on the screen before anything is sent; a code goes to the server, which takes none.
            Assert.Contains("label [UILabel \"Please enter a code first.\"]", output);
            Assert.Contains("game <- 1599 09 47 49 46 54 32 30 32 36 00", output);
            string after = output.Substring(output.LastIndexOf("> dump"));
            Assert.Contains("label [UILabel \"That code is not valid.\"]", after);
        }

        static string Lf(string text)
        {
            return text.Replace("\r\n", "\n");
        }
    }
}
