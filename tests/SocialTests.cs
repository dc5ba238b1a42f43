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

        // The chat window lists the world feed pushed at login; send with nothing typed sends nothing; a typed line goes
        // out as world chat (size 7, "Hello!\0", type 0), comes back on the feed, and the input is cleared; the main
        // city's feed shows it too. Closed again right after it reopens, the chat window still goes.
        [Fact]
        public void G12_SendWorldChat()
        {
            string output = HostRun.Job("G12");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("ChatDes [UILabel \"Anyone for the crypt?\"]", dumps[1]);
            Assert.Contains("ChatDes [UILabel \"Guild recruiting!\"]", dumps[1]);
            Assert.DoesNotContain("game <- 1497", output.Substring(0, output.IndexOf("> type UIMainCity")));
            Assert.Contains("game <- 1497 07 48 65 6c 6c 6f 21 00 00 00", output);
            Assert.Matches("Name \\[UILabel \"Tester\"\\]\\s+ChatDes \\[UILabel \"Hello!\"\\]", dumps[2]);
            Assert.Contains("InputLabel [UIInput \"\"]", dumps[3]);
            Assert.Contains("Des [UILabel \"[00FFE4][Tester][-] Hello!\"]", dumps[4]);
            Assert.DoesNotContain("ChatMenu(Clone)", dumps[5]);
        }

        // The friends panel lists the one friend the server holds and his chat (the player's line, then his); a line
        // sent to him (his id 2003, size 6, "Deal!\0") comes back below them; searching with no name shows the hint and
        // sends nothing; a name search (type 2, "Mira\0") shows the player found; adding her sends her id (2002), the list
        // then holds both friends, the new one first, and her chat (empty) replaces his.
        [Fact]
        public void G13_SearchAndAddFriend()
        {
            string output = HostRun.Job("G13");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1709", output);
            Assert.Contains("m_HeroName [UILabel \"Bram\"]", dumps[1]);
            Assert.Matches("m_HeroName \\[UILabel \"Tester\"\\][^>]*ChatDes \\[UILabel \"Crypt tonight\\?\"\\][^>]*m_HeroName \\[UILabel \"Bram\"\\][^>]*ChatDes \\[UILabel \"Count me in.\"\\]", dumps[2]);
            Assert.Contains("game <- 1704 d3 07 00 00 00 00 00 00 06 00 44 65 61 6c 21 00", output);
            Assert.Matches("Count me in.\"\\][^>]*m_HeroName \\[UILabel \"Tester\"\\][^>]*ChatDes \\[UILabel \"Deal!\"\\]", dumps[3]);
            Assert.Contains("label [UILabel \"Please enter a name.\"]", dumps[4]);
            Assert.Contains("game <- 1707 02 00 00 00 00 00 00 00 00 00 05 4d 69 72 61 00", output);
            Assert.Equal(1, output.Split("game <- 1707").Length - 1);
            Assert.Contains("m_FriendName [UILabel \"Mira\"]", dumps[5]);
            Assert.Contains("game <- 1705 d2 07 00 00 00 00 00 00", output);
            Assert.Matches("m_HeroName \\[UILabel \"Mira\"\\][^>]*m_HeroName \\[UILabel \"Bram\"\\]", dumps[6]);
            Assert.DoesNotContain("ChatDes", dumps[7]);
        }
    }
}
