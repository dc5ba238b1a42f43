// G1, G2: browse and apply to guilds, and create one, each run from the main city as a player runs it
// (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class GuildTests
    {
        // The guild button opens the join page, which asks for the guilds (1654) and lists both; applying to the one
        // that asks level 20 shows the level message and sends nothing; applying to the other sends its id (7002) from
        // the list (type 1), shows the notice and turns its button into a cancel.
        [Fact]
        public void G1_BrowseAndApplyToGuild()
        {
            string output = HostRun.Job("G1");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1654", output);
            Assert.Contains("m_GuildName [UILabel \"Iron Wolves\"]", dumps[1]);
            Assert.Contains("m_GuildName [UILabel \"Dawn Riders\"]", dumps[1]);
            Assert.Contains("label [UILabel \"Your team level is too low for this guild.\"]", dumps[2]);
            Assert.Equal(1, output.Split("game <- 1655").Length - 1);
            Assert.Contains("game <- 1655 01 00 5a 1b 00 00 00 00 00 00", output);
            Assert.Contains("m_SendButtonName [UILabel \"Cancel\"]", dumps[3]);
            Assert.Contains("label [UILabel \"Application sent.\"]", dumps[4]);
        }

        // The create page shows a starting emblem (the first emblem and frame); naming the guild "Owls" and creating it
        // sends the emblem (0), the frame (2) and "Owls\0"; the reply shows the notice, the panel turns to the guild
        // hall and asks for the new guild's details (7101).
        [Fact]
        public void G2_CreateGuild()
        {
            string output = HostRun.Job("G2");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_SocialPic [UITexture guild_emblem_lion]", dumps[1]);
            Assert.Contains("m_SocialShade [UITexture guild_frame_round]", dumps[1]);
            Assert.Contains("game <- 1649 00 00 02 00 05 4f 77 6c 73 00", output);
            Assert.Contains("label [UILabel \"Guild created.\"]", dumps[2]);
            Assert.Contains("m_HasSocialObj [HasSocial]", dumps[3]);
            Assert.DoesNotContain("m_NoSocialObj", dumps[3]);
            Assert.Contains("game <- 1651 bd 1b 00 00 00 00 00 00", output);
        }
    }
}
