// The start (no Unity counterpart): the explore area's part of the missing scene and prefab files (Scenes.cs says what a
// line means): the exploration board's scene (its camera over the board, the tiles' root, the board's screen) and the
// board's prefabs: a tile with its ground and its click box, the piece, the chests, and the screen's cells.
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        static partial void ShapeExplorePrefabs()
        {
            // A tile: its click box (the board's camera picks it), its ground whose texture the tile sets, the place its
            // item stands on, the ground textures and the items (obstacles) that the DiscoveryAreaData table's TextureID
            // and CellItemID pick (two of each; guessed, the art is missing).
            foreach (GameObject prefab in Prefab("ScenePrefab/Discovery/TBCell", ": TBCell, BoxCollider", "SoilCube: MeshRenderer"))
            {
                // One board cell wide at the tile's scale of 5 (UIDiscovery: cells 1.19 apart).
                prefab.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.02f, 0.2f);
                // Its item and ground are the code's to set.
                Set(prefab, "m_ItemObj", null);
                Set(prefab, "m_groundObj", null);
                TBCell cell = prefab.GetComponent<TBCell>();
                cell.m_TextureList = new List<Texture> { Resources.Load<Texture>("ScenePrefab/Discovery/Soil_1"), Resources.Load<Texture>("ScenePrefab/Discovery/Soil_2") };
                cell.m_ItemPrefabList = new List<GameObject> { Resources.Load<GameObject>("ScenePrefab/Discovery/TB_cell_stone"),
                    Resources.Load<GameObject>("ScenePrefab/Discovery/TB_cell_tree") };
            }
            // The screen's parts: a zone's button on the zone list, a reward slot of the zone's drops, a chest of the chest
            // bar, an item found.
            Prefab("UI/Discovery/Discovery", ": UIButton, UIToggle", "Name: UILabel", "New", "Background: UISprite");
            Prefab("UI/Discovery/RewardItem", "Icon: UITexture", "Frame: UISprite", "IconBG: UISprite", "ItemNum: UISprite",
                "ItemNum/CurrentNum: UILabel", "ItemNum/Need: UILabel");
            foreach (string box in new string[] { "GoldBox", "SilverBox", "CopperBox" })
            {
                Prefab("UI/Discovery/" + box, "IconBG: UISprite", "Frame: UISprite", "Icon: UITexture", "CloseBox", "OpenBox", "Finded");
            }
            Prefab("UI/Discovery/Item", ": TweenAlpha", "Icon: UITexture", "Frame: UISprite", "IconBG: UISprite", "Name: UILabel");
            ShapeWarPanel();
            // The gold run's coins: the coins a goblin drops, which fly to the gold counter of the battle screen.
            foreach (GameObject prefab in Prefab("UI/Trial/ThrowGold", ": ThrowGold"))
            {
                Set(prefab, "GoldPrefab", null);
                Set(prefab, "GoldIcon", null);
            }
            Prefab("UI/Trial/GoldNew", ": Rigidbody");
            Make(Resources.Load<GameObject>("UI/UIRoot/BattleScene/UI Root Mountain (2D)"), "GoblinPointInfo/GoldIcon: GoldTarget");
            foreach (string ai in s_MonsterAIs.Values)
            {
                foreach (GameObject prefab in Prefab("Manager/MonsterAI/" + ai, ": MonsterAIBase", "AI: " + ai))
                {
                    Settle(prefab.transform);
                }
            }
            // The cutscene's skip button, which ends it.
            foreach (GameObject prefab in Prefab("UI/UIRoot/UI Root Animation End", ": UIAnimationEnd", "Skip: UIButton"))
            {
                Click(Path(prefab, "Skip", false), prefab.GetComponent<UIAnimationEnd>(), "AnimationEnd");
            }
        }

        // The models that carry their own battle AI (its prefab, Manager/MonsterAI/AI_<monster>): the gold goblin
        // (8000007), which drops its gold when it falls; the bone dragon (5000003), which lays its eggs when wounded;
        // its egg (7000004), which hatches a whelp when it breaks; the whelp (7000003), which the dragon counts as it
        // falls.
        static readonly Dictionary<string, string> s_MonsterAIs = new Dictionary<string, string>
        {
            { "ActorPrefab/NPC/Goblin01/", "AI_8000007" },
            { "ActorPrefab/Actor/Boss_5000003/", "AI_5000003" },
            { "ActorPrefab/NPC/DragonEgg01/", "AI_7900003" },
            { "ActorPrefab/NPC/DragonBaby01/", "AI_7000003" },
        };

        static partial void ShapeExploreModel(string path, GameObject prefab)
        {
            foreach (KeyValuePair<string, string> model in s_MonsterAIs)
            {
                if (path.Contains(model.Key))
                {
                    prefab.GetComponent<Actor>().m_battleEventAIPrefab = Resources.Load<GameObject>("Manager/MonsterAI/" + model.Value);
                }
            }
        }

        // The challenge panel (WarPanel): its tiles, the expedition's screen with its rival and blessing pop-ups, the world
        // boss's screen. Each screen stands aside (at y 2200) until the code shows it.
        static void ShapeWarPanel()
        {
            Prefab("UI/Challenge/WarType", "Name: UILabel", "Icon: UITexture", "Level: UILabel");
            GameObject war = Resources.Load<GameObject>("UI/Panel/WarPanel");
            Make(war, "m_WarExpedition: WarExpedition", "m_WowhitPanel: WowHitInfo");
            // The expedition: six rivals (each its portrait, quality frame and beaten mark) and three chests (each its
            // picture and its glow while it can be opened) on the page's background.
            GameObject expedition = Path(war, "m_WarExpedition", false);
            for (int i = 1; i <= 6; i++)
            {
                Make(expedition, "Functional/Content/Bg/Level" + i + ": UIButton", "Functional/Content/Bg/Level" + i + "/Role/Texture: UITexture",
                    "Functional/Content/Bg/Level" + i + "/Role/Background: UISprite", "Functional/Content/Bg/Level" + i + "/Win: UISprite");
            }
            for (int i = 1; i <= 3; i++)
            {
                Make(expedition, "Functional/Content/Bg/Box" + i + ": UIButton", "Functional/Content/Bg/Box" + i + "/Texture: UITexture",
                    "Functional/Content/Bg/Box" + i + "/CanCombine: ParticleSystem");
            }
            // A rival's pop-up: five heroes, each its portrait in its quality frame, its rank and level.
            Make(expedition, "m_FightPanel: WarExpeditionFight");
            GameObject fight = Path(expedition, "m_FightPanel", false);
            for (int i = 1; i <= 5; i++)
            {
                Make(fight, "Frame/BG/Roles/Level" + i + "/Background: UISprite", "Frame/BG/Roles/Level" + i + "/Background/Texture: UITexture",
                    "Frame/BG/Roles/Level" + i + "/Background/Quality: UISprite", "Frame/BG/Roles/Level" + i + "/Label: UILabel");
            }
            // The blessings' pop-up: five blessing buttons, each its rune and the light of the chosen one.
            Make(expedition, "m_BlessPanel: WarExpeditionBless");
            GameObject bless = Path(expedition, "m_BlessPanel", false);
            Parts(bless, "m_BuffButtons", "Buff1", "Buff2", "Buff3", "Buff4", "Buff5");
            for (int i = 1; i <= 5; i++)
            {
                Make(bless, "Buff" + i + ": UIEventListener", "Buff" + i + "/Background: UITexture", "Buff" + i + "/Light: UISprite");
            }
            Path(expedition, "m_Rule", false).SetActive(false);
            foreach (GameObject aside in new GameObject[] { expedition, Path(war, "m_WowhitPanel", false), fight, bless })
            {
                aside.transform.localPosition = new Vector3(0f, 2200f, 0f);
            }
            // The world boss's screen: its rules and its rank rewards open on their buttons; the damage ranking's and
            // the rewards' rows.
            GameObject boss = Path(war, "m_WowhitPanel", false);
            Path(boss, "m_GuizeObj", false).SetActive(false);
            Path(boss, "m_RewardRankObj", false).SetActive(false);
            Prefab("UI/WowhitUICell/WowhitRankCell", ": WowHitRankCell");
            Prefab("UI/WowhitUICell/wowRewardCell", ": WowRewardCell");
        }

        // The battle scenes whose file holds another battle class than the default one (by the Dungeon table's scene
        // names, guessed): the world boss's and the special stages'.
        static readonly Dictionary<string, string> s_BattleClasses = new Dictionary<string, string>
        {
            { "WarComing01", "BattleSceneWarComing" },
            { "BattleProtect01", "BattleSceneProtect" },
            { "BattleDefence01", "BattleSceneDefence" },
            { "BattleAttack01", "BattleSceneAttack" },
            { "Goblin01", "BattleSceneGoblin" },
            { "DragonBoss01", "DargonBossScene_1" },
        };

        // A battle scene of one of those: its BattleScene object holds that class, shaped as the default one (BuildBattle).
        static void BuildBattleClass(string scene)
        {
            string battleClass;
            if (!s_BattleClasses.TryGetValue(scene, out battleClass))
            {
                return;
            }
            // Made anew as the default battle scene is (Scenes.cs), the scene object with this class.
            foreach (string root in new string[] { "BattleScene", "CameraGroup" })
            {
                GameObject old = Path(null, root, false);
                s_Roots.Remove(old);
                Object.DestroyImmediate(old);
            }
            Make(null, "CameraGroup/Main Camera: Camera, Animation #MainCamera", "BattleScene: " + battleClass);
            BuildBattle(scene);
            // A defended stage's base stands behind the team (guessed: 3 behind the line).
            Path(null, "BattleScene/m_Spawner/battleSelfBase", true).transform.localPosition = new Vector3(0f, 0f, -3f);
            if (scene == "Goblin01")
            {
                // The goblins' two lines: each runs from its start across the field, past the team, to its end beyond
                // the field's edge, where a goblin that got away leaves the fight (its trigger's scene is the one above it;
                // places guessed).
                BattleSceneGoblin goblin = Path(null, "BattleScene", false).GetComponent<BattleSceneGoblin>();
                for (int i = 0; i < 2; i++)
                {
                    float x = i == 0 ? -3f : 3f;
                    GameObject start = Path(null, "BattleScene/GoblinStart" + i, true);
                    start.transform.localPosition = new Vector3(x, 0f, 8f);
                    start.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                    Path(null, "BattleScene/GoblinEnd" + i, true).transform.localPosition = new Vector3(x, 0f, -14f);
                    goblin.GoblinStartPosList.Add(start.transform);
                    goblin.GoblinEndPosList.Add(Path(null, "BattleScene/GoblinEnd" + i, false).transform);
                }
                Make(null, "BattleScene/GoblinTrigger: BoxCollider, GoblinTrigger");
                Path(null, "BattleScene/GoblinTrigger", false).GetComponent<BoxCollider>().size = new Vector3(20f, 5f, 20f);
            }
            if (scene == "DragonBoss01")
            {
                // The dragon's nest: the places where its eggs fall (two, beside the team; guessed), its two flight
                // paths, each heard by its listener, and the battle camera's fade to black (off until the brood falls).
                DargonBossScene_1 dragon = Path(null, "BattleScene", false).GetComponent<DargonBossScene_1>();
                for (int i = 0; i < 2; i++)
                {
                    GameObject egg = Path(null, "BattleScene/EggPos" + i, true);
                    egg.transform.localPosition = new Vector3(i == 0 ? -2f : 2f, 0f, 3f);
                    dragon.TransformList.Add(egg.transform);
                }
                foreach (string path in new string[] { "Path1", "Path2" })
                {
                    Make(null, "BattleScene/" + path + ": CameraPathBezierAnimator, PathEventListener_Dragon1");
                    // The listener hears its own path (its private serialized field).
                    GameObject flight = Path(null, "BattleScene/" + path, false);
                    Object.DestroyImmediate(Path(flight, "animator", false));
                    typeof(PathEventListener_Dragon1).GetField("animator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .SetValue(flight.GetComponent<PathEventListener_Dragon1>(), flight.GetComponent<CameraPathBezierAnimator>());
                }
                Make(null, "CameraGroup/Main Camera: PP_Black");
                Path(null, "CameraGroup/Main Camera", false).GetComponent<PP_Black>().enabled = false;
            }
            if (scene == "BattleDefence01")
            {
                // The rampart's intro (guessed: this stage's scene holds one), shown while the stage begins: its
                // cutscene's director, heard through its own listener.
                Make(null, "SceneAnimation: Animation_MD, Animation, AudioListener");
                Set("BattleScene", "SceneAnimation", "SceneAnimation");
                Path(null, "SceneAnimation", false).SetActive(false);
            }
        }

        static partial void BuildExplore(string scene)
        {
            BuildBattleClass(scene);
            if (scene != "DiscoveryScene")
            {
                return;
            }
            // The board's camera looks down on the board (5 x 5 cells about the origin) from above.
            Transform camera = Path(null, "Main Camera", false).transform;
            camera.position = new Vector3(0f, 9f, 0f);
            camera.rotation = Quaternion.Euler(90f, 0f, 0f);
            // The piece's record, which the scene file holds (a serializable field).
            string ui = "UI Root Discovery(Clone)";
            Path(null, ui, false).GetComponent<UIDiscovery>().m_chess = new UIDiscovery.Chess();
            // And the references that the code sets itself.
            foreach (string field in new string[] { "m_CellArrayPos", "m_boxObj", "m_targetCell" })
            {
                Set(ui, field, null);
            }
            Make(null, "TBCellArray:", "MsgBox", "GoRecharge");
            Path(null, "MsgBox/MainObj", false).SetActive(false);
            Icons("GoRecharge/m_FirstRechargeObj", "GoRecharge", "ItemIcons", 5);
            Path(null, "GoRecharge/MainObj", false).SetActive(false);
        }
    }
}
