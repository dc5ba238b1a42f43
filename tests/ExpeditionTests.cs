// B11, B12: the expedition and the world boss, the two tiles of the challenges panel, each run as a player runs it
// (tests/data/<job>.script and .commands), checked by what the client sent and what the screen shows.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class ExpeditionTests
    {
        [Fact]
        public void B11_Expedition()
        {
            string output = HostRun.Job("B11");
            Assert.DoesNotContain("Exception", output);
            string[] dumps = output.Split("> dump ");
            // The expedition tile asks for the expedition (CXMjlmGetExpedition): page 1, no attempts left; the first
            // rival beaten, the second to fight, the others not yet; the first chest ready.
            Assert.Contains("game <- 1687", output);
            Assert.Contains("m_Title [UILabel \"The Frozen Pass\"]", dumps[1]);
            Assert.Contains("m_Count [UILabel \"Attempts: 0/3\"]", dumps[2]);
            Assert.Matches(@"Level1 \[UIButton\] \[UIEventListener\]\s+Win \[UISprite \]\s+Level2 \[UIButton\] \[UIEventListener\]\s+Role\s+Texture \[UITexture Head_9000001\]\s+Background \[UISprite frame_green\]", dumps[3]);
            Assert.Contains("Background [UISprite frame_white]", dumps[3]);
            Assert.Matches(@"Box1 \[UIButton\] \[UIEventListener\]\s+Texture \[UITexture Box1-close\]\s+CanCombine", dumps[3]);
            // A closed chest says why; the ready one opens (CXMjlmExpeditOpenBox 1).
            Assert.Contains("label [UILabel \"Beat the rivals before it to open this chest.\"]", dumps[4]);
            Assert.Contains("game <- 1691 01 00 00 00", output);
            Assert.Contains("Texture [UITexture Box1-open]", dumps[5]);
            // The second blessing used in place of none (CXMjlmUseExpeditionBuff).
            Assert.Contains("game <- 1688 00 00 00 00 02 00 00 00", output);
            Assert.Contains("m_BuffName [UILabel \"Blessing of Stone\"]", dumps[6]);
            // The second rival; no attempts left: more are offered, and bought (CXMjlmBuy 12, two).
            Assert.Contains("m_UserName [UILabel \"Vesna\"]", dumps[7]);
            Assert.Contains("label [UILabel \"[312320]Spend 20 diamonds for more expedition attempts? Bought today: 0[-]\"]", dumps[8]);
            Assert.Contains("game <- 1589 0c 00 00 00 02 00 00 00", output);
            Assert.Contains("m_Count [UILabel \"Attempts: 2/5\"]", dumps[9]);
            // The fight (CXMjlmExpeditionStart: blessing 2, rival 2, its guid) in the arena: hits land on both sides,
            // and its end goes to the server (CXMjlmExpeditionEnd: the rival, its guid, the masked result).
            Assert.Contains("game <- 1689 02 00 00 00 02 00 00 00 d2 07 00 00 00 00 00 00", output);
            Assert.Contains("> scene\nDynamicArena", output);
            string fight = string.Concat(dumps.Skip(10));
            Assert.Matches(@"FontMeshObj \[EasyFontTextMesh ""-\d+""\]", fight);
            Assert.Matches(@"FontMeshObj \[EasyFontTextMesh ""\d+""\]", fight);
            Assert.Matches(@"game <- 1690 02 00 00 00 d2 07 00 00 00 00 00 00 [0-9a-f]{2} [0-9a-f]{2}\n", output);
        }

        [Fact]
        public void B12_WorldBoss()
        {
            string output = HostRun.Job("B12");
            Assert.DoesNotContain("Exception", output);
            string[] dumps = output.Split("> dump ");
            // The boss tile asks for the boss (CXMjlmGetServerBoss): the Bone King, the damage ranking, own rank 3 with
            // 1200 damage, the server's 4 kills of the 10 that reward, no tries left.
            Assert.Contains("game <- 1692", output);
            Assert.Contains("m_BossName [UILabel \"The Bone King\"]", dumps[1]);
            Assert.Contains("m_BossTex [UITexture Boss_1]", dumps[2]);
            Assert.Matches(@"Cell_0 \[WowHitRankCell\]\s+m_Rank \[UILabel ""1""\]\s+m_RoleName \[UILabel ""Morwen""\]\s+m_HitValue \[UILabel ""5400""\]", dumps[3]);
            Assert.Contains("m_RoleName [UILabel \"Tester\"]", dumps[3]);
            Assert.Contains("m_MyRank [UILabel \"3\"]", dumps[4]);
            Assert.Contains("m_MyHitValue [UILabel \"1200\"]", dumps[5]);
            Assert.Contains("m_AllHitNum [UILabel \"4[49FFCE]/10[-]\"]", dumps[6]);
            Assert.Contains("m_AvaliableCount [UILabel \"[49FFCE]0[-]\"]", dumps[7]);
            // The rank rewards: first place, places 2-10, from 11 on.
            Assert.Matches(@"Cell_0 \[WowRewardCell\]\s+m_Rank \[UILabel ""1""\]\s+m_ItemNum1 \[UILabel ""1""\]\s+m_ItemNum2 \[UILabel ""5""\]\s+m_Item1 \[UITexture Icon_6000003\]", dumps[8]);
            Assert.Contains("m_Rank [UILabel \"2-10\"]", dumps[8]);
            Assert.Contains("m_Rank [UILabel \"11+\"]", dumps[8]);
            // No tries left: one more is offered (VIP 3 may buy one), bought (CXMjlmBuyServerBoss), one try now.
            Assert.Contains("label [UILabel \"[312320]Spend 30 diamonds to buy one more fight? Bought today: 0/1[-]\"]", dumps[9]);
            Assert.Contains("game <- 1693 00 00 00 00 00 00 00 00", output);
            Assert.Contains("label [UILabel \"Fight bought.\"]", dumps[10]);
            Assert.Contains("m_AvaliableCount [UILabel \"[49FFCE]1[-]\"]", dumps[11]);
            // The fight (CXMjlmStartServerBoss: no blessing, boss 1) in the boss's scene; the king, with 118 of its 218
            // hit points left, takes hits and falls: the end (CXMjlmEndServerBoss) says won, boss 1, and that the
            // king lost all 218 (masked with the keys the client sent in its base-info request).
            Assert.Contains("game <- 1694 00 00 00 00 01 00", output);
            Assert.Contains("> scene\nWarComing01", output);
            Assert.Contains(dumps.Skip(12), d => Regex.IsMatch(d, @"FontMeshObj \[EasyFontTextMesh ""\d+""\]"));
            byte[] keys = Bytes(output, "1536").Skip(Bytes(output, "1536").Length - 15).ToArray();
            byte[] end = Bytes(output, "1695");
            Assert.Equal(1, (end[0] ^ keys[1]) | (end[1] ^ keys[2]) << 8);
            Assert.Equal(new byte[] { 1, 0 }, end.Skip(2).Take(2).ToArray());
            Assert.Equal(218, BitConverter.ToInt32(end.Skip(4).Take(4).Select((b, i) => (byte)(b ^ keys[3 + i])).ToArray(), 0));
        }

        // The body of the first message of that id that the client sent, from the server's log.
        static byte[] Bytes(string output, string id)
        {
            string hex = Regex.Match(output, "game <- " + id + " ([0-9a-f ]+)\n").Groups[1].Value;
            return hex.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(h => Convert.ToByte(h, 16)).ToArray();
        }
    }
}
