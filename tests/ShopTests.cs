// R1, R4, R7, R8, R9: shops, VIP, online rewards, the lucky wheel and gift codes, each run from the main city as a
// player runs it (tests/data/<job>.script and .commands), checked by what the client sent and what the screen shows.
using Xunit;

namespace Tests
{
    public class ShopTests
    {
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
    }
}
