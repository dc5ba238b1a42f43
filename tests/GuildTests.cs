// G1, G2, G15, G16: browse and apply to guilds, create one, likes and sharing, red packets, each run from the main city
// as a player runs it (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class GuildTests
    {
        // The guild button opens the join page, which asks for the guilds (1654) and lists them; applying to the one
        // that asks level 20 shows the level message and sends nothing; applying to the one asking level 3 sends its
        // id (7002) from the list (type 1), shows the notice and turns its button into a cancel. A guild that needs
        // approval (join type 3) is applied to alike, from the list (7003, type 1) and when found by its name (7004,
        // type 2 from the search), each button turning into a cancel.
        [Fact]
        public void G1_BrowseAndApplyToGuild()
        {
            string output = HostRun.Job("G1");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1654", output);
            Assert.Contains("m_GuildName [UILabel \"Iron Wolves\"]", dumps[1]);
            Assert.Contains("m_GuildName [UILabel \"Dawn Riders\"]", dumps[1]);
            Assert.Contains("m_GuildName [UILabel \"Night Owls\"]", dumps[1]);
            Assert.Contains("label [UILabel \"Your team level is too low for this guild.\"]", dumps[2]);
            Assert.Equal(3, output.Split("game <- 1655").Length - 1);
            Assert.Contains("game <- 1655 01 00 5a 1b 00 00 00 00 00 00", output);
            Assert.Contains("m_SendButtonName [UILabel \"Cancel\"]", dumps[3]);
            Assert.Contains("label [UILabel \"Application sent.\"]", dumps[4]);
            Assert.Contains("game <- 1655 01 00 5b 1b 00 00 00 00 00 00", output);
            Assert.Contains("m_SendButtonName [UILabel \"Cancel\"]", dumps[5]);
            Assert.Contains("game <- 1655 02 00 5c 1b 00 00 00 00 00 00", output);
            Assert.Contains("m_SendBtnName [UILabel \"Cancel\"]", dumps[6]);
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

        // With the launch conf opening sharing (its pages for the like and the share), the main city's button asks for
        // the state (type 0) and lists the two like rewards. A like opens the page and is sent (type 1, one like): the
        // first reward can be claimed, is claimed (type 1, row 1) and shows claimed; the second is refused, too few
        // likes. On the share tab a share goes to the device's SDK, whose answer (shared) is reported (type 2, once); the
        // reply turns the button to the claim, the reward is claimed (type 2, row 1) and its items pop up.
        [Fact]
        public void G15_LikeAndShareRewards()
        {
            string output = HostRun.Job("G15", "--conf", "{\"sdk\":{\"fb\":{\"open\":1,\"2\":{\"like\":\"https://like.invalid/\","
                + "\"share\":\"https://share.invalid/\",\"title\":\"Play with me\",\"content\":\"A new guild awaits.\"}}},\"gm\":0}");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("game <- 1702 00 00 00 00 00 00 00 00", output);
            Assert.Contains("m_NeedPraiseNum [UILabel \"Needs 10 likes\"]", dumps[1]);
            Assert.Contains("OpenURL https://like.invalid/", output);
            Assert.Contains("game <- 1702 01 00 00 00 01 00 00 00", output);
            Assert.Contains("game <- 1703 01 00 00 00 01 00 00 00", output);
            Assert.Contains("m_ReceiveBtnLabel [UILabel \"Claimed\"]", dumps[2]);
            Assert.Contains("game <- 1703 01 00 00 00 02 00 00 00", output);
            Assert.Contains("label [UILabel \"Not enough likes yet.\"]", dumps[3]);
            Assert.Contains("m_ShareButtonLabel [UILabel \"Share\"]", dumps[4]);
            Assert.Equal(1, output.Split("game <- 1702 02 00 00 00 01 00 00 00").Length - 1);
            Assert.Contains("m_ShareButtonLabel [UILabel \"Claim\"]", dumps[5]);
            Assert.Contains("game <- 1703 02 00 00 00 01 00 00 00", output);
            Assert.Contains("m_ShareButtonLabel [UILabel \"Claimed\"]", dumps[6]);
            Assert.Contains("nameAndCount [UILabel \"Stamina Potion x 1\"]", dumps[7]);
        }

        // The online rewards' button asks for the red packets (1734) and lists them first. Dara's, taken by us, shows who
        // got what; Cato's, all taken, is refused with its message; taking Brina's sends its id (801), and who got what
        // shows with us second.
        [Fact]
        public void G16_RedPackets()
        {
            string output = HostRun.Job("G16");
            string[] dumps = output.Split("> dump ");
            Assert.Matches("801 \\[RedPacketCell\\][^\\n]*\\n\\s+m_RewardsName \\[UILabel \"Diamonds\"\\]", dumps[1]);
            Assert.Contains("m_RedPacketCount [UILabel \"5/[4BF5C9]5\"]", dumps[1]);
            Assert.Contains("m_BtnLabel [UILabel \"View\"]", dumps[1]);
            Assert.Contains("m_RedPacketInfoTitle [UILabel \"Dara's red packet\"]", dumps[2]);
            Assert.Contains("m_DiamondNum [UILabel \"15\"]", dumps[2]);
            Assert.Contains("game <- 1735 22 03 00 00 00 00 00 00", output);
            Assert.Contains("label [UILabel \"This red packet is all taken.\"]", dumps[3]);
            Assert.Contains("game <- 1735 21 03 00 00 00 00 00 00", output);
            Assert.Contains("m_Receive [UILabel \"3/[49F7C8]5\"]", dumps[4]);
            Assert.Matches("m_PlayerName \\[UILabel \"Tester\"\\]\\s+m_No \\[UILabel \"No.2\"\\]", dumps[4]);
            Assert.Contains("m_BtnLabel [UILabel \"View\"]", dumps[5]);
        }
    }
}
