// The start (no Unity counterpart): the PvP area's part of the missing scene and prefab files (Scenes.cs): the arena
// panel's buttons, the cross-server tournament's windows and the guild war's windows, as the code expects them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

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

        static partial void BuildPvp(string scene)
        {
        }
    }
}
