// The start (no Unity counterpart): the PvP area's part of the missing scene and prefab files (Scenes.cs): the arena
// panel's buttons, the cross-server tournament's windows and the guild war's windows, as the code expects them.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void ShapePvpPrefabs()
        {
            // The arena panel's buttons, bound in the editor to the methods no code calls: the "+" beside the fights
            // left buys more, each lineup switch previews its lineup and the apply button makes the previewed one the
            // defence; each milestone's claim button (shown once it is reached) takes its reward.
            GameObject arena = Resources.Load<GameObject>("UI/Panel/Arena");
            GameObject opponents = Path(arena, "opponentsList", false);
            Make(opponents, "addButton: UIButton");
            Click(Path(opponents, "addButton", false), opponents.GetComponent("ArenaOpponents"), "addButtonClicked");
            GameObject formation = Path(arena, "formationControl", false);
            MonoBehaviour formationControl = (MonoBehaviour)formation.GetComponent("ArenaFormation");
            for (int i = 0; i < 4; i++)
            {
                GameObject button = Path(formation, "formationSwitches" + i, false);
                button.GetComponent<UIButton>().onClick.Add(new EventDelegate(formationControl, "formationButtonClicked", button));
            }
            Make(formation, "applyButton: UIButton");
            Click(Path(formation, "applyButton", false), formationControl, "applyButtonClicked");
            GameObject progress = Path(arena, "progressControl", false);
            Click(Path(progress, "victory", false), progress.GetComponent("ArenaProgress"), "victoryButtonClicked");
            Click(Path(progress, "rank", false), progress.GetComponent("ArenaProgress"), "rankButtonClicked");
            Click(Path(progress, "def", false), progress.GetComponent("ArenaProgress"), "defButtonClicked");
            ShapeCrossPrefabs();
            ShapeGuildWarPrefabs();
        }

        // A recycling grid of one row a line inside its vertical scroll view (a window of the given size), both under go.
        static void PvpList(GameObject go, string scroll, string grid, float width, float height)
        {
            Make(go, scroll + ": TGScrollView, UIPanel");
            GameObject view = Path(go, scroll, false);
            view.GetComponent<UIPanel>().SetRect(0, 0, width, height);
            view.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            Path(go, grid, false).transform.SetParent(view.transform, false);
            view.transform.Find(grid).GetComponent<UIGrid>().maxPerLine = 1;
        }

        // The guild war: the guild menu's entry (the SocialContest place of its panel list) opens the guild war's panel,
        // whose path no code names (guessed); over it the base info, sign-up, inspire and combat windows. The panel's
        // ranking window has two pages, the guild ranking's and one for the other lists, each a list (600x1200); the
        // combat window lists this round's opponents; the rows of each list.
        static void ShapeGuildWarPrefabs()
        {
            GameObject menu = Path(Resources.Load<GameObject>("UI/Panel/Social"), "m_HasSocialObj", false);
            List<GameObject> panels = (List<GameObject>)Field(menu, "m_SocialPanel").GetValue(Owner(menu, "m_SocialPanel"));
            while (panels.Count < 8)
            {
                panels.Add(null);
            }
            GameObject war = Prefab("UI/GuildPVPUI/GuildPVPRank", ": GuildPVPRank")[0];
            panels[6] = war;
            Prefab("UI/Social/MainSocialCell", ": MainSocialCell");
            GameObject ranks = Path(war, "m_Ranks", false);
            List(ranks, "m_Objs", "GuildPage", "ListPage");
            Make(ranks, "GuildPage/m_Grid: TGGrid", "ListPage/m_Grid: TGGrid");
            PvpList(Path(ranks, "GuildPage", false), "m_ScrollView", "m_Grid", 600, 1200);
            PvpList(Path(ranks, "ListPage", false), "m_ScrollView", "m_Grid", 600, 1200);
            Parts(ranks, "m_GridArr", "GuildPage/m_ScrollView/m_Grid", "ListPage/m_ScrollView/m_Grid");
            ranks.SetActive(false);
            Prefab("UI/GuildPVPUI/BaseInfos", ": GuildWin_BaseInfo");
            Prefab("UI/GuildPVPUI/EnterWin", ": GuildWin_UploadYourName");
            Prefab("UI/GuildPVPUI/InspireWin", ": GuildWin_Inspire");
            foreach (GameObject prefab in Prefab("UI/GuildPVPUI/ContestWin", ": GuildWin_Competition"))
            {
                PvpList(prefab, "m_ScrollView", "m_grid", 600, 1200);
            }
            // An opponent's row is its own background sprite, lit while the opponent is still to be fought.
            Prefab("UI/GuildPVPUI/Rank_Competition", ": GuildRank_GuildCompetition, UISprite");
            Prefab("UI/GuildPVPUI/Rank_Guild", ": GuildRank_GUILD");
            Prefab("UI/GuildPVPUI/Rank_Point", ": GuildRank_POINT");
            Prefab("UI/GuildPVPUI/Rank_Person", ": GuildRank_PERSONAL");
            Prefab("UI/GuildPVPUI/Rank_Combat", ": GuildRank_COMBAT");
        }

        static void ShapeCrossPrefabs()
        {
            // A card of the tournament's matching lines, tapped on its own click box to fight its opponent.
            foreach (GameObject prefab in Prefab("UI/CrossCompetition/CrossMatchEnemy", ": CrossMatchItem, BoxCollider"))
            {
                Refer(prefab, "m_MatchTrigger", prefab);
            }
            GameObject alone = Path(Resources.Load<GameObject>("UI/Panel/CrossCompetitionPanel"), "m_MatchAloneInfo", false);
            Refer(alone, "m_MatchTrigger", alone);
            ShapeCrossLineups();
            // The leaderboard and the battle records: each a window whose list (a recycling grid of one row a line) sits in
            // its vertical scroll view (a window of 600x1200); the leaderboard's rows show five portraits, each an object
            // holding its head icon, and its league headers; a battle record's row; the rules window.
            foreach (string window in new string[] { "UI/CrossCompetition/CrossLeaderboard: CrossLeaderboard",
                "UI/CrossCompetition/CrossBattleRecrodWin: CrossBattelReword" })
            {
                string[] parts = window.Split(": ");
                foreach (GameObject prefab in Prefab(parts[0], ": " + parts[1]))
                {
                    PvpList(prefab, "m_ScrollView", "m_Grid", 600, 1200);
                }
            }
            foreach (GameObject prefab in Prefab("UI/CrossCompetition/CrossLeaderItem", ": CrossLeaderItemSetInfo"))
            {
                for (int i = 0; i < 5; i++)
                {
                    Make(prefab, "Role" + i + "/Head: UITexture");
                }
                Slots(prefab, "m_Objs", "Role{0}", 5);
                Slots(prefab, "m_HeadTexs", "Role{0}/Head", 5);
            }
            Prefab("UI/CrossCompetition/CrossMedal", ": CrossLeaderMedalSetInfo");
            Prefab("UI/CrossCompetition/CrossBattleRecordItem", ": CrossBattleItem");
            Prefab("UI/CrossCompetition/CrossRuleWin", ": CrossRule");
            // The medal shop: three tabs (tag buttons named by their index, each its own button) over three pages, each
            // page holding its tier's goods; a good's card.
            foreach (GameObject prefab in Prefab("UI/CrossCompetition/CrossShopWin", ": CrossShop"))
            {
                List(prefab, "m_BtnArray", "0", "1", "2");
                List(prefab, "m_ObjArray", "SimplePage", "NormalPage", "AdvancedPage");
                string[] grids = { "m_GridSimple", "m_GridNormal", "m_GridAdvanced" };
                for (int i = 0; i < 3; i++)
                {
                    Make(prefab, i + ": CrossShopTagBtn, UIButton");
                    Refer(Path(prefab, i.ToString(), false), "m_Btn", Path(prefab, i.ToString(), false));
                    prefab.transform.Find(grids[i]).SetParent(prefab.transform.Find(grids[i].Replace("m_Grid", "") + "Page"), false);
                }
            }
            Prefab("UI/CrossCompetition/CrossShopItem", ": CrossShopItem");
        }

        // The tournament's lineup window: the attack and the defence lineup, each with its four lineup switches and its
        // five portraits (a portrait's object holding its head icon).
        static void ShapeCrossLineups()
        {
            foreach (GameObject prefab in Prefab("UI/CrossCompetition/CrossFormationAdjust", ": CrossAdjustFormation"))
            {
                foreach (string side in new string[] { "m_AttCF", "m_DefCF" })
                {
                    GameObject lineup = Path(prefab, side, false);
                    List(lineup, "formationSwitches", "formationSwitches0", "formationSwitches1", "formationSwitches2", "formationSwitches3");
                    FormationItem[] portraits = new FormationItem[5];
                    for (int i = 0; i < portraits.Length; i++)
                    {
                        portraits[i] = new FormationItem();
                        portraits[i].m_ItemObj = Path(lineup, "Portrait" + i, true);
                        portraits[i].m_HeadIcon = Path(lineup, "Portrait" + i + "/m_HeadIcon", true).AddComponent<UITexture>();
                    }
                    lineup.GetComponent<CrossFormation>().currentFormationPortraits = portraits;
                }
            }
        }
    }
}
