// H9, H10: opening a hero chest in the temple and decomposing hero cards, each run from the main city as a player
// runs it (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class TempleTests
    {
        // The temple shows its three chests: copper free (4 of 5 free opens left), silver on its timer with a magic key,
        // gold for 280 diamonds; the free copper open is sent (box 1, type 0) and its two hero cards show with their
        // counts; the gold chest, refused by the server, tells there is not enough.
        [Fact]
        public void H9_OpenHeroChest()
        {
            string output = HostRun.Job("H9");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_BoxKind [UILabel \"[18A0FF]Copper Chest[-]\"]", dumps[1]);
            Assert.Contains("m_FreeTip [UILabel \"Free today: 4/5\"]", dumps[1]);
            Assert.Contains("m_NeedItemTex [UISprite MagicCrystalKeyIcon]", dumps[1]);
            Assert.Contains("m_NeedCount [UILabel \"280\"]", dumps[1]);
            Assert.Contains("game <- 1697 01 00 00 00 00 00 00 00", output);
            Assert.Matches("Card0 \\[UITexture Icon_5000003\\]\\n.*\\n *num \\[UILabel \"4\"\\]", dumps[2]);
            Assert.Matches("Card1 \\[UITexture Icon_5000001\\]\\n.*\\n *num \\[UILabel \"2\"\\]", dumps[2]);
            Assert.Contains("game <- 1697 03 00 00 00", output);
            Assert.Contains("label [UILabel \"You do not have enough of the items needed.\"]", dumps[3]);
        }

        // The bag lists both hero cards; Decompose on the Aldric Card (3) opens its pop-up at 1 card for 5 Hero Essence,
        // one more makes 2 for 10; the request sends the cards (type 1, one at a time, guid 801, 2 cards) and the reply
        // leaves 1 in the bag and shows the essence gained.
        [Fact]
        public void H10_DecomposeHeroCards()
        {
            string output = HostRun.Job("H10");
            string[] dumps = output.Split("> dump ");
            Assert.Matches("icon \\[UITexture Icon_9000001\\]\\n *countLabel \\[UILabel \"3\"\\]", dumps[1]);
            Assert.Contains("icon [UITexture Icon_9000002]", dumps[1]);
            Assert.Contains("m_NameLabel [UILabel \"Aldric Card\"]", dumps[2]);
            Assert.Contains("m_AllItemNum [UILabel \"/3\"]", dumps[2]);
            Assert.Contains("m_outputItemNum [UILabel \"5\"]", dumps[2]);
            Assert.Contains("m_DecomposeNum [UILabel \"2\"]", dumps[3]);
            Assert.Contains("m_outputItemNum [UILabel \"10\"]", dumps[3]);
            Assert.Contains("game <- 1698 01 00 00 00 00 00 00 00 01 00 00 00 21 03 00 00 00 00 00 00 02 00 00 00", output);
            Assert.Matches("icon \\[UITexture Icon_9000001\\]\\n *countLabel \\[UILabel \"1\"\\]", dumps[4]);
            Assert.Contains("nameAndCount [UILabel \"Hero Essence x 10\"]", dumps[5]);
        }
    }
}
