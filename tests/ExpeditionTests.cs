// B11, B12: the expedition and the world boss, the two tiles of the challenges panel, each run as a player runs it
// (tests/data/<job>.script and .commands), checked by what the client sent and what the screen shows.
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
            Assert.Matches(@"FontMeshObj \[EasyFontTextMesh ""-\d+""\]", dumps[10]);
            Assert.Matches(@"FontMeshObj \[EasyFontTextMesh ""\d+""\]", dumps[11]);
            Assert.Matches(@"game <- 1690 02 00 00 00 d2 07 00 00 00 00 00 00 [0-9a-f]{2} [0-9a-f]{2}\n", output);
        }
    }
}
