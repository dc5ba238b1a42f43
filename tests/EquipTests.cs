// E5, E8 to E15: where an item drops, enchanting, refining, gems, decomposing, the furnace, artifacts and showing a
// piece in chat, each run from the main city as a player runs it (tests/data/<job>.script and .commands).
using Xunit;

namespace Tests
{
    public class EquipTests
    {
        // Corvin's empty armour slot has no stage that drops its pieces; his empty head slot lists the stage he has
        // cleared (Goblin Camp, its drops) and the next one, locked; Fight asks to enter Goblin Camp (2001) and the
        // stage's load begins.
        [Fact]
        public void E5_ItemDropAndJumpToStage()
        {
            string output = HostRun.Job("E5");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("label [UILabel \"No stage drops this yet.\"]", dumps[1]);
            Assert.Matches("2001 \\[InstanceData\\] \\[UIToggle True\\] \\[UIButton\\].*\\n *InstanceName \\[UILabel \"Goblin Camp\"\\]", dumps[2]);
            Assert.Contains("InstanceName [UILabel \"Goblin Forge\"] [UISprite ]", dumps[2]);
            Assert.Contains("m_SceneExplain [UILabel \"Goblins loot the hill camp.\"]", dumps[2]);
            Assert.Contains("icon [UITexture Icon_5001]", dumps[2]);
            Assert.Contains("game <- 1538 d1 07 00 00 01 00 00 00", output);
            Assert.Contains("> scene\nBattle01", output);
        }

        // The Horned Helm's gem slot: no gem in the bag fits a helm. The Runed Blade's first slot lists both rubies;
        // inlaying the Ruby (slot 1, blade 621, gem 631) puts it in the slot; the slot then offers to take it off
        // beside the Chipped Ruby, and taking it off empties the slot.
        [Fact]
        public void E10_InlayAndRemoveGems()
        {
            string output = HostRun.Job("E10");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("label [UILabel \"You have no gem that fits this piece.\"]", dumps[1]);
            Assert.Contains("m_NameUL [UILabel \"Ruby\"]", dumps[2]);
            Assert.Contains("m_NameUL [UILabel \"Chipped Ruby\"]\n        m_NumDes [UILabel \"Owned:\"]\n        m_Num [UILabel \"3\"]", dumps[2]);
            Assert.Contains("game <- 1633 01 00 00 00 6d 02 00 00 00 00 00 00 00 00 00 00 77 02 00 00 00 00 00 00", output);
            Assert.Contains("BaoshiItem1 [UIEventListener] [Collider]\n    Icon [UITexture Icon_7000002]\n  BaoshiItem2", dumps[3]);
            Assert.Contains("XieXia [BaoShiCell] @(0, 0)", dumps[4]);
            Assert.Contains("m_ClickDes [UILabel \"Take Off\"]", dumps[4]);
            Assert.Contains("game <- 1634 01 00 00 00 6d 02 00 00 00 00 00 00 00 00 00 00", output);
            Assert.DoesNotContain("Icon_7000002", dumps[5]);
        }

        // The Runed Blade's gem list offers the Ruby and three Chipped Rubies; composing all asks first, then sends; the
        // three chipped ones make a Ruby: the list and the bag show two Rubies, the prompt closes.
        [Fact]
        public void E11_ComposeAllGems()
        {
            string output = HostRun.Job("E11");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("icon [UITexture Icon_7000001]\n    countLabel [UILabel \"3\"]", dumps[1]);
            Assert.Contains("label [UILabel \"[312320]Compose every gem you can into a better one?[-]\"]", dumps[2]);
            Assert.Contains("game <- 1635 \n", output);
            Assert.Contains("m_NameUL [UILabel \"Ruby\"]\n        m_NumDes [UILabel \"Owned:\"]\n        m_Num [UILabel \"2\"]", dumps[3]);
            Assert.DoesNotContain("Chipped Ruby", dumps[3]);
            Assert.Contains("icon [UITexture Icon_7000002]\n    countLabel [UILabel \"2\"]", dumps[4]);
            Assert.DoesNotContain("Icon_7000001", dumps[4]);
            Assert.DoesNotContain("MainObj", dumps[5]);
        }

        // Showing the Runed Blade off asks first, then sends it (guid 621, in the bag); the world chat feed carries it,
        // and tapping the row opens the piece: its name, level, stats and the Ruby in it.
        [Fact]
        public void E15_ShowPieceInChat()
        {
            string output = HostRun.Job("E15");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("label [UILabel \"[312320]Show off Runed Blade in the world chat?[-]\"]", dumps[1]);
            Assert.Contains("game <- 1676 6d 02 00 00 00 00 00 00 00 00 00 00", output);
            Assert.Contains("label [UILabel \"Your piece is shown in the world chat.\"]", dumps[2]);
            Assert.Contains("Des [UILabel \"[00FFE4][Tester][-] shows off [C850F8]Runed Blade[-]!\"]", dumps[3]);
            Assert.Contains("m_ItemName [UILabel \"Runed Blade\"]\n  m_Level [UILabel \"3\"]", dumps[4]);
            Assert.Contains("m_attrValue0 [UILabel \"40\"]", dumps[4]);
            Assert.Contains("Gem0 [UIEventListener]\n      Icon [UITexture Icon_7000002]", dumps[4]);
        }

        // The Runed Blade's enchant screen shows its two attributes at level 0 and both materials; the single Enchant
        // Crystal can be chosen once, not twice; enchanting the first attribute with it (blade 621, attribute 1, one
        // material: guid 642 x1) raises it to level 1 (+3) and leaves the Dust alone in the list; enchanting the second
        // all at once asks first, then raises Health to level 1 (+10).
        [Fact]
        public void E8_EnchantEquipment()
        {
            string output = HostRun.Job("E8");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("m_AttrDes [UILabel \"Health\"]\n      m_AttrNum [UILabel \"+0\"]\n      m_Level [UILabel \"0\"]", dumps[2]);
            Assert.Contains("m_Icon [UITexture Icon_8102]", dumps[2]);
            Assert.Contains("m_TotalNum [UILabel \"3\"]", dumps[2]);
            Assert.Contains("label [UILabel \"You do not have enough of the items needed.\"]", dumps[3]);
            Assert.Contains("m_CostGold [UILabel \"100\"]", dumps[4]);
            Assert.Contains("game <- 1592 6d 02 00 00 00 00 00 00 01 00 00 00 00 00 00 00 01 00 00 00 82 02 00 00 00 00 00 00 01 00 00 00", output);
            Assert.Contains("m_AttrNum [UILabel \"+3\"]\n      m_Level [UILabel \"1\"]", dumps[5]);
            Assert.DoesNotContain("Icon_8102", dumps[5]);
            Assert.Contains("label [UILabel \"[312320]Enchant this attribute to its next level for 0 diamonds?[-]\"]", dumps[6]);
            Assert.Contains("game <- 1674 6d 02 00 00 00 00 00 00 02 00 00 00 00 00 00 00", output);
            Assert.Contains("m_AttrDes [UILabel \"Health\"]\n    m_AttrNum [UILabel \"+10\"]\n    m_Level [UILabel \"1\"]", dumps[7]);
        }

        // The bag's decompose-all pop-up lists both Leather Caps, the lowest quality held, ticked; with none ticked it
        // tells to choose; with both it shows what they give (two Iron Shards) and sends both (611, 613), and the list
        // empties. The Runed Blade, decomposed from its pop-up, shows its gains, asks first (quality 4), is sent (621)
        // and the bag then holds the shards.
        [Fact]
        public void E12_DecomposeEquipment()
        {
            string output = HostRun.Job("E12");
            string[] dumps = output.Split("> dump ");
            Assert.Matches("ItemNew\\(Clone\\) \\[ItemBagStart\\] @\\(200, -0\\)[^>]*ItemNameLabel \\[UILabel \"Leather Cap\"\\]", dumps[1]);
            Assert.Contains("label [UILabel \"Choose the pieces to decompose first.\"]", dumps[2]);
            Assert.Contains("Icon [UITexture Icon_8201]\n    ColorFrame [UISprite ItemFrameWhite]\n    Num [UILabel \"2\"]", dumps[3]);
            Assert.Contains("game <- 1637 02 00 00 00 63 02 00 00 00 00 00 00 65 02 00 00 00 00 00 00", output);
            Assert.DoesNotContain("ItemNew", dumps[4]);
            Assert.Contains("nameAndCount [UILabel \"Iron Shard x 2\"]", dumps[5]);
            Assert.Contains("NameLabel [UILabel \"Runed Blade\"]\n  MoneyLabel [UILabel \"600\"]", dumps[6]);
            Assert.Contains("Icon [UITexture Icon_8202]\n    ColorFrame [UISprite ItemFrameBlue]\n    Num [UILabel \"2\"]", dumps[6]);
            Assert.Contains("label [UILabel \"[312320]This is a precious piece. Decompose it anyway?[-]\"]", dumps[7]);
            Assert.Contains("game <- 1593 6d 02 00 00 00 00 00 00", output);
            Assert.Contains("icon [UITexture Icon_8201]\n    countLabel [UILabel \"7\"]", dumps[8]);
            Assert.DoesNotContain("Icon_1100004", dumps[8]);
            Assert.Contains("label [UILabel \"Decomposed.\"]", dumps[9]);
        }

        // The daily task's "go" opens the furnace at the quality of the pattern held: the Runed Blade Pattern (one held)
        // beside the Horned Helm one (not held). The blade's pattern shows the blade and its materials, three Iron Shards
        // short: the stove does not forge; buying the missing ones asks first (6 diamonds), sends the pattern (661), and
        // the shards are then enough; the stove then forges (pattern 661, materials 651 and 652) and the pattern is used up.
        [Fact]
        public void E13_ForgeAtFurnace()
        {
            string output = HostRun.Job("E13");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("Name [UILabel \"Runed Blade\"]\n      ItemColor [UISprite ItemBGPurple]\n      ItemFrameColor [UISprite ItemFramePurple]\n      ItemIcon [UITexture Icon_8301]\n      Level [UILabel \"1\"]", dumps[1]);
            Assert.Contains("Name [UILabel \"Horned Helm\"]", dumps[1]);
            Assert.Contains("Name [UILabel \"Runed Blade\"]\n  ItemColor [UISprite ItemBGPurple]\n  ItemFrameColor [UISprite ItemFramePurple]\n  ItemIcon [UITexture Icon_1100004]", dumps[2]);
            Assert.Contains("CurrentNum [UILabel \"2\"]\n      MaxNum [UILabel \"5\"]", dumps[2]);
            Assert.Contains("label [UILabel \"[312320]Buy the missing materials for 6 diamonds?[-]\"]", dumps[3]);
            Assert.True(output.IndexOf("game <- 1675 95 02 00 00 00 00 00 00") < output.IndexOf("game <- 1540 "));
            Assert.Contains("CurrentNum [UILabel \"5\"]\n    MaxNum [UILabel \"5\"]", dumps[4]);
            Assert.Contains("game <- 1540 95 02 00 00 00 00 00 00 8b 02 00 00 00 00 00 00 8c 02 00 00", output);
            Assert.Contains("label [UILabel \"Forged!\"]", dumps[5]);
            Assert.DoesNotContain("Level", dumps[6]);
        }

        // The bottom menu's artifact panel lists the orange pieces: both Dragon Blades (marked castable) and the Sun
        // Helm. The first blade chosen, the helm cannot be used up with it; the second blade can: the panel shows the
        // Dragonfire Blade to come, the stats before and after and the Rune Shards it takes. Casting sends both blades
        // (671, 672, from the bag) and the list then holds the Dragonfire Blade and the helm.
        [Fact]
        public void E14_CastArtifact()
        {
            string output = HostRun.Job("E14");
            string[] dumps = output.Split("> dump ");
            Assert.Matches("672 \\[CastingCell\\][^>]*m_IconName \\[UILabel \"Dragon Blade\"\\]\\n *m_FightValue \\[UILabel \"Fight value:46\"\\]\\n *m_Selectbg \\[UISprite \\]\\n *m_advanced\\n", dumps[1]);
            Assert.Contains("m_IconName [UILabel \"Sun Helm\"]", dumps[1]);
            Assert.Contains("label [UILabel \"The second piece must be the same as the first.\"]", dumps[2]);
            Assert.Contains("m_EquipName0 [UILabel \"Dragon Blade\"]", dumps[3]);
            Assert.Contains("m_GetEquipName [UILabel \"Dragonfire Blade\"]", dumps[3]);
            Assert.Contains("m_NextBaseAttrName [UILabel \"Physical Attack\"]\n      m_NextBaseAttrValue [UILabel \"+120\"]", dumps[3]);
            Assert.Contains("m_NeedItemNum [UILabel \"[ECECEC]3[-]/[4DFECE]2\"]", dumps[3]);
            Assert.Contains("game <- 1721 9f 02 00 00 00 00 00 00 00 00 00 00 a0 02 00 00 00 00 00 00 00 00 00 00", output);
            Assert.Contains("m_IconName [UILabel \"Dragonfire Blade\"]", dumps[4]);
            Assert.DoesNotContain("672", dumps[4]);
            Assert.Contains("label [UILabel \"The artifact is cast.\"]", dumps[5]);
        }

        // The bag's side menu leads to the refine panel, which lists the bag's pieces. With the Iron Helm to refine and
        // one cap only, refining tells to choose two pieces to use up; with both caps it asks first, then sends the helm
        // and the caps (612; 611, 613, all from the bag); the caps go, the helm stays chosen.
        [Fact]
        public void E9_RefineEquipment()
        {
            string output = HostRun.Job("E9");
            string[] dumps = output.Split("> dump ");
            Assert.Contains("611 [RefineCell] [UIEventListener] @(0, -0)", dumps[1]);
            Assert.Contains("612 [RefineCell] [UIEventListener] @(200, -0)\n      m_MainObj\n        m_BackColor [UISprite ItemBGGreen]\n        m_Icon [UITexture Icon_1200002]", dumps[1]);
            Assert.Contains("613 [RefineCell]", dumps[1]);
            Assert.Contains("label [UILabel \"Choose a piece to refine and two pieces to use up.\"]", dumps[2]);
            Assert.Matches("Cell0 \\[RefineCell\\]\\n *m_MainObj\\n[^\\n]*\\n *m_Icon \\[UITexture Icon_1200002\\][^C]*Cell1 \\[RefineCell\\]\\n *m_MainObj\\n[^\\n]*\\n *m_Icon \\[UITexture Icon_1200001\\][^C]*Cell2 \\[RefineCell\\]\\n *m_MainObj", dumps[3]);
            Assert.Contains("label [UILabel \"[312320]Refine Iron Helm? The two other pieces are used up.[-]\"]", dumps[4]);
            Assert.Contains("game <- 1673 64 02 00 00 00 00 00 00 00 00 00 00 63 02 00 00 00 00 00 00 65 02 00 00 00 00 00 00", output);
            Assert.DoesNotContain("Icon_1200001", dumps[5]);
            Assert.Contains("Cell0 [RefineCell]\n      m_MainObj\n        m_BackColor [UISprite ItemBGGreen]", dumps[5]);
            Assert.Contains("label [UILabel \"Refined!\"]", dumps[6]);
        }
    }
}
