// R6, R10: the events panel and the item-gained pop-ups and reward animations, each run from the main city as a player
// runs it (tests/data/<job>.script and .commands), checked by what the client sent and what the screen shows.
using Xunit;

namespace Tests
{
    public class EventTests
    {
        [Fact]
        public void R6_EventsAndTaskRewards()
        {
            string output = HostRun.Job("R6");
            // The list: the first event with a finished task waits to be claimed, the second is locked.
            Assert.Contains("NameLabel [UILabel \"Seven Day Gifts\"]\n        ActivityType [UILabel \"Rewards waiting\"]", Lf(output));
            Assert.Contains("NameLabel [UILabel \"Arena Week\"]\n        ActivityType [UILabel \"Locked\"]", Lf(output));
            Assert.Contains("m_nTitle [UILabel \"Log in 1 day(1/1)\"]", output);
            Assert.Contains("m_Totaltime [UILabel \"7 days \"]", output);
            // The locked event's tab shows its task; its unlock wants VIP 1, so nothing is sent.
            Assert.Contains("m_nTitle [UILabel \"Win 5 arena fights(2/5)\"]", output);
            Assert.Contains("label [UILabel \"Needs VIP 1\"]", output);
            Assert.DoesNotContain("game <- 1696", output);
            // It counts 11 tasks, past the client's cap of 10: the ten read show, the tenth last, and nothing throws.
            Assert.Contains("m_nTitle [UILabel \"Arena task 12(2/12)\"]", output);
            Assert.DoesNotContain("Exception", output);
            // The finished task's reward: event 101, task index 0, task 1; the items pop up and the task shows claimed.
            Assert.Contains("game <- 1581 65 00 00 00 00 00 00 00 01 00 00 00 00 00 00 00", output);
            Assert.Contains("nameAndCount [UILabel \"Gold Pouch x 5\"]", output);
            string after = output.Substring(output.LastIndexOf("> dump"));
            Assert.Contains("YinZhangLabel [UILabel \"Claimed\"]\n      m_nTitle [UILabel \"Log in 1 day(1/1)\"]", Lf(after));
        }

        [Fact]
        public void R10_ItemPopUpsOneAfterAnother()
        {
            string output = HostRun.Job("R10");
            Assert.Contains("game <- 1581 65 00 00 00 00 00 00 00 01 00 00 00 00 00 00 00", output);
            // A pop-up a 0.9 s: the first item alone, then the second once the first has risen and gone, then none.
            string[] dumps = output.Split("> dump GetItemContainer(Clone)");
            Assert.Contains("nameAndCount [UILabel \"Gold Pouch x 5\"]", dumps[1]);
            Assert.DoesNotContain("Stamina Potion", dumps[1]);
            Assert.Contains("nameAndCount [UILabel \"Stamina Potion x 2\"]", dumps[2]);
            Assert.DoesNotContain("Gold Pouch", dumps[2]);
            Assert.DoesNotContain("GetItemCell", dumps[3]);
        }

        static string Lf(string text)
        {
            return text.Replace("\r\n", "\n");
        }
    }
}
