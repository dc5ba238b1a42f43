// G3, G4, G5, G6: the guild hall and its management, leaving the guild, the donation altar, each run from the main
// city as a player runs it (tests/data/<job>.script and .commands).
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class GuildHallTests
    {
        // In a guild, the guild button shows the guild menu after the guild's details (7101 asked); the hall shows
        // the guild, its level's progress, its members and log. As president: a new notice is sent and shown; the
        // titles page saved with no titles shows its message and sends nothing; another emblem and frame are saved
        // with the settings (type 3) and shown.
        [Fact]
        public void G3_GuildHallNoticeAndEmblem()
        {
            string output = HostRun.Job("G3");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1651 bd 1b 00 00 00 00 00 00", output);
            Assert.Contains("m_SocialName [UILabel \"Guild Hall\"]", dumps[1]);
            Assert.Contains("m_SocialName [UILabel \"Academy\"]", dumps[1]);
            Assert.Contains("m_SocialName [UILabel \"Owls\"]", dumps[2]);
            Assert.Contains("m_Notice [UILabel \"Hunt at dawn.\"]", dumps[2]);
            Assert.Contains("m_ProgressBar [UIProgressBar 0.25]", dumps[2]);
            Assert.Matches("m_SocialName \\[UILabel \"Brina\"\\]\\s+m_Profession \\[UILabel \"Member\"\\]", dumps[2]);
            Assert.Contains("m_Log [UILabel \"　　　Brina joined the guild.\"]", dumps[2]);
            Assert.Contains("game <- 1652 05 52 61 69 64 00", output);
            Assert.Contains("label [UILabel \"Notice saved.\"]", dumps[3]);
            Assert.Contains("m_Notice [UILabel \"Raid\"]", dumps[4]);
            Assert.Contains("label [UILabel \"Enter all three titles.\"]", dumps[5]);
            Assert.Equal(1, Regex.Matches(output, "game <- 1650").Count);
            Assert.Contains("game <- 1650 03 00 01 00 03 00 01 00 01 00 05 4f 77 6c 73 00", output);
            Assert.Contains("m_SocialIconPic [UITexture guild_emblem_tower]", dumps[6]);
            Assert.Contains("m_SocialIconShade [UITexture guild_frame_shield]", dumps[6]);
        }

        // The management lists the applicants (1659); accepting the first sends its application (9001), Dara joins (3
        // members become 4); refusing the second sends its (9002, type 2) and leaves the count at 4. In the member list
        // Brina (1002) is made an elite; expelling the elite Cato is refused with its message; Dara (1004) is expelled;
        // handing the presidency to Brina makes us a member and hides the management.
        [Fact]
        public void G4_ManageMembers()
        {
            string output = HostRun.Job("G4");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1659", output);
            Assert.Contains("m_PlayerName [UILabel \"Dara\"]", dumps[1]);
            Assert.Contains("m_PlayerName [UILabel \"Eri\"]", dumps[1]);
            Assert.Contains("game <- 1656 01 00 29 23 00 00 00 00 00 00", output);
            Assert.Contains("game <- 1656 02 00 2a 23 00 00 00 00 00 00", output);
            Assert.Contains("m_JoinCurrentNum [UILabel \"4\"]", dumps[2]);
            Assert.Contains("game <- 1661 ea 03 00 00 00 00 00 00 02 00", output);
            Assert.Matches("m_PlayerName \\[UILabel \"Brina\"\\]\\s+m_GuildPosition \\[UILabel \"Elite\"\\]", dumps[3]);
            Assert.Contains("m_PlayerName [UILabel \"Dara\"]", dumps[3]);
            Assert.Contains("game <- 1662 eb 03 00 00 00 00 00 00", output);
            Assert.Contains("label [UILabel \"This member cannot be expelled.\"]", dumps[4]);
            Assert.Contains("game <- 1662 ec 03 00 00 00 00 00 00", output);
            Assert.Contains("game <- 1660 ea 03 00 00 00 00 00 00", output);
            Assert.Matches("m_SocialName \\[UILabel \"Brina\"\\]\\s+m_Profession \\[UILabel \"President\"\\]", dumps[5]);
            Assert.Matches("m_SocialName \\[UILabel \"Tester\"\\]\\s+m_Profession \\[UILabel \"Member\"\\]", dumps[5]);
            Assert.DoesNotContain("\"Dara\"", dumps[5]);
            Assert.DoesNotContain("m_SocialManger", dumps[5]);
        }

        // The president's leave is confirmed and sent (1657); the server refuses it with its message. Dismissing is
        // confirmed and sent (1658): the panel turns to the guilds to join, which it asks for (1654).
        [Fact]
        public void G5_LeaveOrDismissGuild()
        {
            string output = HostRun.Job("G5");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("label [UILabel \"[312320]You lead this guild. Leave it?[-]\"]", dumps[1]);
            Assert.Contains("game <- 1657", output);
            Assert.Contains("label [UILabel \"A president cannot leave the guild. Hand over the presidency or dismiss it.\"]", dumps[2]);
            Assert.Contains("label [UILabel \"[312320]Dismiss the guild? Every member will leave it.[-]\"]", dumps[3]);
            Assert.Contains("game <- 1658", output);
            Assert.Contains("game <- 1654", output.Substring(output.IndexOf("game <- 1658")));
            Assert.Contains("m_NoSocialObj", dumps[4]);
            Assert.DoesNotContain("m_HasSocialObj", dumps[4]);
        }

        // The altar asks for the requests (1680) and lists them (a done one greyed) with the goods to ask for. Donating
        // to Brina's request sends it (301, row 1) and gives medals; Cato's (302) is refused, we hold no gold pouch; a
        // collection of gold pouches (row 2) is confirmed and sent, and our request heads the list.
        [Fact]
        public void G6_DonationAltar()
        {
            string output = HostRun.Job("G6");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1680", output);
            Assert.Matches("m_PlayerName \\[UILabel \"Brina\"\\][^>]*m_IconName \\[UILabel \"Donated:\\[-\\]2/5\"\\]", dumps[1]);
            Assert.Contains("Label [UILabel \"Done\"]", dumps[1]);
            Assert.Contains("m_IconName [UILabel \"Gold Pouch*10\"]", dumps[1]);
            Assert.Contains("m_MuJuanTimeLimit [UILabel \"Requests left today: 1/1\"]", dumps[1]);
            Assert.Contains("game <- 1682 2d 01 00 00 00 00 00 00 01 00 00 00", output);
            Assert.Contains("nameAndCount [UILabel \"Guild Medal x 2\"]", dumps[2]);
            Assert.Contains("game <- 1682 2e 01 00 00 00 00 00 00 02 00 00 00", output);
            Assert.Contains("label [UILabel \"You do not have this item.\"]", dumps[3]);
            Assert.Contains("m_IconName [UILabel \"[DCDCDC]Gold Pouch*10\"]", dumps[4]);
            Assert.Contains("game <- 1681 02 00 00 00", output);
            Assert.Matches("304 \\[JuanZengCell\\] @\\(0, -0\\)\\s+m_PlayerName \\[UILabel \"Tester\"\\]", dumps[5]);
            Assert.Contains("m_DonatedCount [UILabel \"My donations:1\"]", dumps[5]);
        }
    }
}
