// E6, E7: wearing and strengthening equipment, each run from the main city as a player runs it
// (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class GearTests
    {
        // Corvin's empty head slot lists both caps in the bag, the better first; wearing the Iron Helm (guid 612, bag
        // position 2, hero 1) puts it in the slot, and the slot then shows it with the Leather Cap left to replace it.
        // A finger held on the cap's row compares it with the worn helm. The cap is refused (level too low); taking the
        // helm off (operation 1, slot 302) empties the slot.
        [Fact]
        public void E6_WearEquipment()
        {
            string output = HostRun.Job("E6");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("Equip0 [UIEventListener] @(0, 0)", dumps[1]);
            Assert.Contains("Name [UILabel \"Iron Helm\"]", dumps[1]);
            Assert.Contains("Name [UILabel \"Leather Cap\"]", dumps[1]);
            Assert.Contains("game <- 1551 00 00 02 00 00 00 01 00 00 00 64 02 00 00 00 00 00 00", output);
            Assert.Contains("level [UILabel \"Lv4\"]\n    equipIcon [UITexture Icon_1200002]", dumps[2]);
            Assert.Contains("Name [UILabel \"Iron Helm\"]\n    Level [UILabel \"4\"]", dumps[3]);
            Assert.Contains("m_XieXiaAndDisCompose [UILabel \"Take Off\"]", dumps[3]);
            Assert.DoesNotContain("Icon_1200002", dumps[3].Split("m_equipInfo")[0]);
            // Held on the Leather Cap: the worn Iron Helm beside it, each attribute's fall; gone once lifted.
            Assert.Contains("m_WearName [UILabel \"Iron Helm\"]", dumps[4]);
            Assert.Contains("m_NoWearName [UILabel \"Leather Cap\"]", dumps[4]);
            Assert.Contains("Value [UILabel \"15\"]\n      Change [UILabel \"10\"]\n        Arrow [UISprite decrease]", dumps[4]);
            Assert.Contains("no active object", dumps[5]);
            Assert.Contains("label [UILabel \"Your level is too low to wear this piece.\"]", dumps[6]);
            Assert.Contains("game <- 1551 01 00 2e 01 00 00 01 00 00 00 64 02 00 00 00 00 00 00", output);
            Assert.DoesNotContain("Icon_1200002", dumps[7]);
            Assert.Contains("ShowAddTween [TweenAlpha]", dumps[7]);
        }

        // Strengthening the Knight Sword (guid 601, bag position 1, no hero) from its pop-up in the bag raises it from
        // level 2 to 3 and its bonuses with it; the Hunting Bow's strengthen is refused for too little gold.
        [Fact]
        public void E7_StrengthenEquipment()
        {
            string output = HostRun.Job("E7");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("Name [UILabel \"Knight Sword (Physical)\"]\n  Level [UILabel \"2\"]", dumps[1]);
            Assert.Contains("game <- 1550 01 00 00 00 59 02 00 00 00 00 00 00 00 00 00 00", output);
            Assert.Contains("Level [UILabel \"3\"]", dumps[2]);
            Assert.Contains("BaseAttrValueExtra [UILabel \"+3\"]", dumps[2]);
            Assert.Contains("game <- 1550 02 00 00 00 5a 02 00 00 00 00 00 00 00 00 00 00", output);
            Assert.Contains("label [UILabel \"Not enough gold to strengthen this piece.\"]", dumps[3]);
        }
    }
}
