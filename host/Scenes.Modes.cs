// The start (no Unity counterpart): the battle modes' part of the missing scene and prefab files (Scenes.cs says what
// a line means): the sweep window and its result cells; the trial and challenge panels, their type cards and
// difficulty rows; the book's arena page (its arena and mine entries), the tower page and its reward cell; the mine
// battle scene's lifts, cameras and inner fight places. The scroll views' windows are guessed sizes.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        static partial void ShapeModesPrefabs()
        {
            // The sweep window: its root is the object it shows and hides; the result cells in a grid inside the
            // vertical scroll view (a 600x400 window).
            foreach (GameObject prefab in Prefab("UI/Sweep/Sweep", ": Sweep"))
            {
                Refer(prefab, "MainObj", prefab);
                GuildList(prefab, "m_Scrollview", "m_Grid", 600, 400);
            }
            // A run's cell: its exp, gold, skill points and five drops (each its frame, background, icon and count, and the
            // owned/needed count of a shard); the bonus cell's four items, each named "Item" with its index three levels
            // under the cell (the code reads the cell's name from there).
            foreach (GameObject prefab in Prefab("UI/Sweep/SweepCell", ": SweepCell"))
            {
                Items(prefab, "m_FightItem", "Item0", "Item1", "Item2", "Item3", "Item4");
                foreach (SweepCell.FightItem item in prefab.GetComponent<SweepCell>().m_FightItem)
                {
                    item.m_ItemNum = Path(item.ItemObj, "m_ItemNum", true);
                    item.m_CurrentNum.transform.SetParent(item.m_ItemNum.transform, false);
                    item.m_Need.transform.SetParent(item.m_ItemNum.transform, false);
                }
            }
            foreach (GameObject prefab in Prefab("UI/Sweep/SweepEWaiCell", ": SweepEWaiCell"))
            {
                Items(prefab, "m_SweepOverItem", "Items/Grid/Item0", "Items/Grid/Item1", "Items/Grid/Item2", "Items/Grid/Item3");
            }
            ShapeTrialPanel("Trial");
            ShapeTrialPanel("Challenge");
            // A trial type's card: its picture, name, tries today (or when it opens) and three drops; a challenge type's
            // card: its picture, name and opening level, tapped through its box.
            Prefab("UI/Trial/TrialType", "Icon: UITexture", "NameBg/Label: UILabel", "TimeBg/TimeValueLabel: UILabel", "TimeBg/OpenLabel: UILabel",
                "TimeBg/CloseLabel: UILabel", "DropItem/DropItemLabel: UILabel", "DropItem/Item0/Frame: UISprite", "DropItem/Item0/Bg: UISprite",
                "DropItem/Item0/Icon: UITexture", "DropItem/Item1/Frame: UISprite", "DropItem/Item1/Bg: UISprite", "DropItem/Item1/Icon: UITexture",
                "DropItem/Item2/Frame: UISprite", "DropItem/Item2/Bg: UISprite", "DropItem/Item2/Icon: UITexture");
            foreach (GameObject prefab in Prefab("UI/Challenge/ChallengeType", ": BoxCollider", "Icon: UITexture", "Name: UILabel", "openlvl: UILabel"))
            {
                Path(prefab, "openlvl", false).SetActive(false);
            }
            // The book's arena page: its title and text, the arena's entry and the mine's.
            foreach (GameObject prefab in Prefab("UI/UIControl/Book/UI Root ArenaP(2D)", ": Book_ArenaP", "ArenaButton: UIButton", "MineButton: UIButton"))
            {
                Nest(prefab, "ArenaButton", "m_ButtonEnterLabel");
                Click(Path(prefab, "ArenaButton", false), prefab.GetComponent("Book_ArenaP"), "enterArena");
                Click(Path(prefab, "MineButton", false), prefab.GetComponent("Book_ArenaP"), "enterMine");
            }
            // The tower page: the floor, its gold, exp, diamonds and stamina, the rewards of every tenth floor in a grid, the
            // floor's six enemies (each a slot "Enemy" with the index holding its head, background, quality corner and
            // level), the challenges left and their recovery timer, the challenge and sweep buttons with their captions.
            foreach (GameObject prefab in Prefab("UI/UIControl/Book/UI Root TrialMine(2D)", ": Book_TrialMine"))
            {
                for (int i = 0; i < 6; i++)
                {
                    Make(prefab, "enmyHeadGroup/Enemy" + i + "/Head: UITexture", "enmyHeadGroup/Enemy" + i + "/Background: UISprite",
                        "enmyHeadGroup/Enemy" + i + "/LeftQuality: UISprite", "enmyHeadGroup/Enemy" + i + "/Level: UILabel");
                }
                foreach (string field in new string[] { "m_HeadIcon", "m_Background", "m_LeftQuality", "m_Level" })
                {
                    foreach (Component blank in (Array)Field(prefab, field).GetValue(Owner(prefab, field)))
                    {
                        Object.DestroyImmediate(blank.gameObject);
                    }
                }
                Slots(prefab, "m_HeadIcon", "enmyHeadGroup/Enemy{0}/Head", 6);
                Slots(prefab, "m_Background", "enmyHeadGroup/Enemy{0}/Background", 6);
                Slots(prefab, "m_LeftQuality", "enmyHeadGroup/Enemy{0}/LeftQuality", 6);
                Slots(prefab, "m_Level", "enmyHeadGroup/Enemy{0}/Level", 6);
                Nest(prefab, "ChallengeBtn", "m_CombatPKLabel");
                Nest(prefab, "Combat_PK_Sweep", "m_Combat_PK_SweepLabel");
            }
            Prefab("UI/Book/mineRewardsCell", ": MineRewardsCell");
            // A difficulty row (both panels): the skull icons while open, the lock text while locked, its name and stars.
            Prefab("UI/Trial/Trial", ": UIToggle", "Enable/Icon1: UISprite", "Enable/Icon1BG: UISprite", "Enable/Icon2: UISprite",
                "Enable/Icon3: UISprite", "Disable/LockTips: UILabel", "Name: UILabel", "Star");
        }

        // The trial and challenge panels (one layout): the type cards in a horizontal scroll view (a 900x300 window); the
        // type's detail, moved off the screen while closed (where the code's HideTrialDetail puts it), with its title, tries, stamina, the difficulty rows in a
        // vertical scroll view (a 300x400 window), the suggested lineup, the stamina a fight costs, five drops ("Item" with
        // the index, each its frame, background and icon) and the buttons: fight, auto-clear, lineup, close; the trial's
        // shop button.
        static void ShapeTrialPanel(string name)
        {
            GameObject panel = Resources.Load<GameObject>("UI/Panel/" + name);
            Component owner = panel.GetComponent(name);
            Nest(panel, "TypeScrollView", "m_UITypeGrid");
            Path(panel, "TypeScrollView", false).AddComponent<UIPanel>().SetRect(0, 0, 900, 300);
            Path(panel, "TypeScrollView", false).GetComponent<UIScrollView>().movement = UIScrollView.Movement.Horizontal;
            Path(panel, "TypeScrollView/m_UITypeGrid", false).GetComponent<UIGrid>().maxPerLine = 0;
            GameObject detail = Path(panel, "m_TrialDetailPanel", false);
            Nest(panel, "m_TrialDetailPanel", "m_Title", "m_Times", "m_TimesLabel", "m_Tili", "m_TimesBtn", "m_TiliBtn",
                "m_SuggestForamtion", "m_CostTili", "m_DropItemTimesLabel", "m_myScrollBar");
            Nest(panel, "m_TrialDetailPanel/TrialScrollView", "m_UITrialGrid");
            Path(detail, "TrialScrollView", false).AddComponent<UIPanel>().SetRect(0, 0, 300, 400);
            Path(detail, "TrialScrollView", false).GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            Path(detail, "TrialScrollView/m_UITrialGrid", false).GetComponent<UIGrid>().maxPerLine = 1;
            for (int i = 0; i < 5; i++)
            {
                Make(detail, "Functional/DropItem/Item" + i + "/Frame: UISprite", "Functional/DropItem/Item" + i + "/Bg: UISprite",
                    "Functional/DropItem/Item" + i + "/Icon: UITexture");
            }
            string[,] buttons = { { "FightButton", "m_FightLabel", "BeginFight" }, { "FastSweepButton", "m_FastSweepLabel", "FastSweep" },
                { "FormationButton", "m_ChangeFormationLabel", "ChangeFormation" } };
            for (int i = 0; i < buttons.GetLength(0); i++)
            {
                Make(detail, "Functional/" + buttons[i, 0] + ": UIButton");
                Nest(panel, "m_TrialDetailPanel/Functional/" + buttons[i, 0], buttons[i, 1]);
                Click(Path(detail, "Functional/" + buttons[i, 0], false), owner, buttons[i, 2]);
            }
            Make(detail, "CloseButton: UIButton");
            Click(Path(detail, "CloseButton", false), owner, "HideTrialDetail");
            if (name == "Trial")
            {
                Make(panel, "ShopButton: UIButton");
                Nest(panel, "ShopButton", "m_TrialShopLabel");
                Click(Path(panel, "ShopButton", false), owner, "OpenTrialShop");
            }
            detail.transform.localPosition = new Vector3(0f, 2200f, 0f);
        }

        // Where the mine battle's inner fight places stand (the formation's five slots) and how far the outer lift goes
        // down are the code's; the places of the lifts and cameras are guessed, no scene file says.
        static partial void BuildModes(string scene)
        {
            if (scene != "DynamicMine")
            {
                return;
            }
            BattleSceneMine mine = Path(null, "BattleScene", false).GetComponent<BattleSceneMine>();
            // The fight's place (the spawner's start) away from where the models wait before they are placed; there the
            // outer lift, where the team walks in (its trigger, under the scene, counts each hero arriving on it) and goes
            // down; the inner lift, which the wall camera follows down to the fight, below it.
            Vector3 place = new Vector3(0f, 0f, 30f);
            Path(null, "BattleScene/m_Spawner/InitPos0", false).transform.position = place;
            Path(null, "BattleScene/environment/outerLift", false).transform.position = place;
            Make(null, "BattleScene/environment/outerLift/Trigger: BoxCollider, Rigidbody, OuterLiftTrigger");
            GameObject trigger = Path(null, "BattleScene/environment/outerLift/Trigger", false);
            trigger.GetComponent<Rigidbody>().isKinematic = true;
            trigger.GetComponent<BoxCollider>().size = new Vector3(12f, 2f, 3f);
            trigger.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
            Set("BattleScene/environment/outerLift/Trigger", "arenaScript", null);
            Path(null, "BattleScene/environment/lift", false).transform.position = place + new Vector3(0f, -10f, 0f);
            // The cameras: the outer one is the scene's main camera, which takes the inner one's view for the fight; the
            // inner wall camera shows once the team is inside.
            Set("BattleScene", "outer", "CameraGroup/Main Camera");
            Path(null, "BattleScene/innerMain", false).SetActive(false);
            Path(null, "BattleScene/innerWall", false).SetActive(false);
            Path(null, "BattleScene/innerMain", false).transform.position = place + new Vector3(0f, 8f, -10f);
            for (int i = 0; i < mine.innerFightPositions.Length; i++)
            {
                mine.innerFightPositions[i].position = place + Path(null, "BattleScene/m_Spawner/Self" + i, false).transform.localPosition;
            }
        }
    }
}
