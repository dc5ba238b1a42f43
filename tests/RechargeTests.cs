// R3, R5: recharge and the first-charge gift, each run from the main city as a player runs it (tests/data/<job>.script
// and .commands), checked by what the client sent and what the screen shows. Nothing is paid: the channel's store
// stand-in takes no payment, the game server sends no charge result and the launch server acknowledges no receipt.
using Xunit;

namespace Tests
{
    public class RechargeTests
    {
        [Fact]
        public void R3_RechargeStaysUnpaid()
        {
            // (A receipt kept from an earlier session and sent again at the start is S11's, tests/SessionTests.cs.)
            string output = HostRun.Job("R3");
            // The goods list of the recharge window.
            Assert.Contains("game <- 1625 b8 22", output);
            Assert.Contains("NameLabel [UILabel \"60 Diamonds\"]", output);
            Assert.Contains("NameLabel [UILabel \"300 Diamonds\"]", output);
            Assert.Contains("BonusDiamondLabel [UILabel \"First top-up: diamonds x2\"]", output);
            Assert.Contains("PriceLabel [UILabel \"4.99\"]", output);
            // Buying the first pack asks for an order id (product, channel 8888, name, pay type), which goes to the
            // channel's store; no charge result comes and the diamonds stay as they were.
            Assert.Contains("game <- 1626 09 64 69 61 6d 6f 6e 64 36 30 b8 22 00 00 0b 36 30 20 44 69 61 6d 6f 6e 64 73 00", output);
            Assert.Contains("AndroidJava com.mysdk.pay(diamond60, order-0001)", output);
            Assert.DoesNotContain("game -> 2743", output);
            Assert.Contains("m_DiamondNum [UILabel \"100\"]", output.Substring(output.LastIndexOf("> dump")));
        }

        [Fact]
        public void R5_FirstChargeGiftRefusedUnpaid()
        {
            string output = HostRun.Job("R5");
            Assert.Contains("PromotionFirstLineLabel [UILabel \"Top up once to get these rewards\"]", output);
            Assert.Contains("icon [UITexture Icon_6000001]", output);
            Assert.Contains("icon [UITexture Icon_6000003]", output);
            Assert.Contains("ClaimButtonTitle [UILabel \"Recharge\"]", output);
            // Nothing is paid, so the claim sends no request and opens the goods instead (asked for a second time).
            Assert.DoesNotContain("game <- 1627", output);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, "game <- 1625 ").Count);
            Assert.Contains("no active object UI Root Charge(2D)(Clone)/FirstChargePanel", output);
            Assert.Contains("MerchandisePanel\n  MerchandiseCellsGrid [UIGrid]", output.Replace("\r\n", "\n"));
        }
    }
}
