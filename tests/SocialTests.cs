// G14, G12, G13: mail, world chat and friends, each run from the main city as a player runs it
// (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class SocialTests
    {
        // The mailbox pushed at login lists both mails, newest first; tapping the first opens it and sends its id (501)
        // as read; its claim button sends the id again and pops up the attachment; the list then shows it read, with
        // no attachment, below the unread one.
        [Fact]
        public void G14_ReadMailAndClaim()
        {
            string output = HostRun.Job("G14");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("title [UILabel \"Maintenance gift\"]", dumps[1]);
            Assert.Contains("title [UILabel \"Welcome\"]", dumps[1]);
            Assert.Contains("attachmentCounts0 [UILabel \"5\"]", dumps[1]);
            Assert.Contains("game <- 1547 f5 01 00 00 00 00 00 00", output);
            Assert.Contains("content [UILabel \"[402D16]Thank you for waiting.\"]", dumps[2]);
            Assert.Contains("game <- 1545 f5 01 00 00 00 00 00 00", output);
            Assert.Matches("title \\[UILabel \"Welcome\"\\][^>]*title \\[UILabel \"Maintenance gift\"\\]\\s+sender [^\\n]*\\n[^\\n]*\\n\\s+statusIcon \\[UISprite icon_read\\]", dumps[3]);
            Assert.DoesNotContain("attachmentCounts0", dumps[3]);
            Assert.Contains("nameAndCount [UILabel \"Aldric Soul Stone x 5\"]", dumps[4]);
        }
    }
}
