// The start (no Unity counterpart): the world area's part of the missing scene and prefab files (Scenes.cs says what a
// line means): the main city's camera, ground, battle gate and townsfolk, each with the collider, tag and layer that a
// tap picks, and the townsfolk's models.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The main city's townsfolk: each spawner's model (a bundle ActorPrefab/NPC/<name>), its entry in UIMainCity's
        // talk list (entry 0 is the battle gate, entry 5 the secret shop's keeper, as the code walks to them) and its
        // talk group. NPC_10001 and NPC_10002 are the two that stroll about (the code leaves them out on weak devices).
        // Names, places and the groups of the strollers, the adventurer and the recruiter are guessed; the other groups
        // are the ones the code names (910001 furnace, 910003/910007 shop, 910004/910005 arena).
        static readonly string[] s_Townsfolk = { "NPC_10001", "NPC_10002", "NPC_10003", "NPC_10004", "NPC_10005", "NPC_10006", "NPC_10007" };
        static readonly int[] s_TownsfolkTalk = { 910008, 910008, 910006, 910001, 910007, 910002, 910004 };
        // Where each stands: a row across the city in front of the hero (the road to the gate kept free), the arena
        // keeper behind it, none hiding another from the city's camera.
        static readonly Vector3[] s_TownsfolkPlace =
        {
            new Vector3(-2.5f, 0f, -5f), new Vector3(2.5f, 0f, -5f), new Vector3(-5f, 0f, -5f), new Vector3(5f, 0f, -5f),
            new Vector3(-7.5f, 0f, -5f), new Vector3(7.5f, 0f, -5f), new Vector3(-6f, 0f, -9f),
        };

        static partial void ShapeWorldPrefabs()
        {
            // A townsman's dialogue: the black bars sliding in at the top and bottom, the talk background sliding in from
            // the speaker's side, the text group (speaker's name and line) fading in beside the portraits, the three
            // function buttons (right, middle, left: each its icon, whose sprite names the function, and its caption)
            // and the camera that draws the portraits. Tween times are guessed.
            foreach (GameObject prefab in Prefab("UI/UIRoot/UI Root QuestAndTalk (3D)", ": QuestAndTalk", "Camera: Camera",
                "BlackTop: TweenPosition", "BlackBottom: TweenPosition", "TalkBackGround: TweenPosition, UISprite",
                "TalkBackGround/TextGroup: TweenAlpha", "LeftHeroPic: TweenAlpha", "RightHeroPic: TweenAlpha",
                "RightButton: UIButton", "MiddleButton: UIButton", "LeftButton: UIButton"))
            {
                GameObject text = Path(prefab, "TalkBackGround/TextGroup", false);
                foreach (string part in new string[] { "RoleName", "TalkText", "TalkTextRight", "TalkTextLeft" })
                {
                    Path(prefab, part, false).transform.SetParent(text.transform.parent, false);
                }
                Path(prefab, "TalkBackGround/RoleName", false).transform.SetParent(text.transform, false);
                Path(prefab, "TalkBackGround/TalkText", false).transform.SetParent(text.transform, false);
                Path(prefab, "RoleTextureLeft", false).transform.SetParent(Path(prefab, "LeftHeroPic", false).transform, false);
                Path(prefab, "RoleTextureRight", false).transform.SetParent(Path(prefab, "RightHeroPic", false).transform, false);
                string[] buttons = { "RightButton", "MiddleButton", "LeftButton" };
                for (int i = 0; i < 3; i++)
                {
                    Path(prefab, "ButtonTexture" + (i + 1), false).transform.SetParent(Path(prefab, buttons[i], false).transform, false);
                    Path(prefab, "ButtonText" + (i + 1), false).transform.SetParent(Path(prefab, buttons[i], false).transform, false);
                }
                Parts(prefab, "m_BtnList", "RightButton", "MiddleButton", "LeftButton", "TalkBackGround");
                Parts(prefab, "m_FunctionButton", buttons);
                Parts(prefab, "m_TweenerList", "BlackTop", "BlackBottom", "TalkBackGround", "TalkBackGround/TextGroup", "LeftHeroPic", "RightHeroPic");
                Items(prefab, "m_VisiableObject", "TalkBackGround/TextGroup/RoleName", "TalkBackGround/TextGroup/TalkText");
                TweenPosition slide = Path(prefab, "TalkBackGround", false).GetComponent<TweenPosition>();
                slide.from = new Vector3(300f, 0f, 0f);
                foreach (UITweener tween in prefab.GetComponentsInChildren<UITweener>(true))
                {
                    tween.duration = 0.2f;
                    tween.enabled = false;
                }
                Path(prefab, "ReceiveAndAwards", false).SetActive(false);
            }
            // The world book's menu: the chapter, arena and explore tabs (each with its check mark and, for arena and
            // explore, its "new" hint), the normal and elite switches with their check marks, the page arrows, back
            // and close. Its city is the one it finds at its start.
            foreach (GameObject prefab in Prefab("UI/UIControl/Book/UI Root Book(2D)", ": BookMenu",
                "ClassButton/CheckSprite: UISprite", "ArenaButton/CheckSprite: UISprite", "ExploreButton/CheckSprite: UISprite",
                "ArenaButton/NewHint", "ExploreButton/NewHint"))
            {
                Set(prefab, "CityScene", null);
                Path(prefab, "NormalCheckSprite", false).transform.SetParent(Path(prefab, "NormalButton", false).transform, false);
                Path(prefab, "EliteCheckSprite", false).transform.SetParent(Path(prefab, "EliteButton", false).transform, false);
                Path(prefab, "ArenaButton/NewHint", false).SetActive(false);
                Path(prefab, "ExploreButton/NewHint", false).SetActive(false);
            }
            // The book's world map: thirty chapter buttons (three map pages of ten), each its star plate (first child),
            // its name and its chest; the three map pages' backgrounds.
            foreach (GameObject prefab in Prefab("UI/UIControl/Book/UI Root MapP(2D)", ": Book_MainMap"))
            {
                string[] chapters = new string[30];
                for (int i = 0; i < chapters.Length; i++)
                {
                    chapters[i] = "Chapter" + i;
                    Make(prefab, chapters[i] + ": UIButton", chapters[i] + "/Stars: UISprite", chapters[i] + "/Name: UILabel",
                        chapters[i] + "/Box: UISprite");
                }
                Parts(prefab, "m_Btns", chapters);
                Slots(prefab, "m_NameLabel", "Chapter{0}/Name", 30);
                Parts(prefab, "m_MapBG", "Map0", "Map1", "Map2");
            }
            Prefab("UI/UIControl/StarBright", ": UITexture");
            Prefab("UI/UIControl/StarDark", ": UITexture");
            // The book's stage page: a chapter's stages in a vertical list, the chosen stage's name, picture, text, four
            // drops (each a frame named by its index, with the item's icon, background and count), rewards and the
            // fight and sweep buttons.
            foreach (GameObject prefab in Prefab("UI/UIControl/Book/UI Root InstanceP(2D)", ": Book_Dungeon"))
            {
                Path(prefab, "m_InstanceGrid", false).transform.SetParent(Path(prefab, "m_InstanceScrollview", false).transform, false);
                Path(prefab, "m_InstanceScrollview", false).GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
                Path(prefab, "m_InstanceScrollview/m_InstanceGrid", false).GetComponent<UIGrid>().maxPerLine = 1;
                Book_Dungeon page = prefab.GetComponent<Book_Dungeon>();
                page.m_ItemList = new List<Book_Dungeon.UIItem>();
                for (int i = 0; i < 4; i++)
                {
                    Make(prefab, "Drops/SpoilsPropsBorder_" + i + ": UISprite", "Drops/SpoilsPropsBorder_" + i + "/icon: UITexture",
                        "Drops/SpoilsPropsBorder_" + i + "/iconBG: UISprite", "Drops/SpoilsPropsBorder_" + i + "/m_ItemNum",
                        "Drops/SpoilsPropsBorder_" + i + "/m_ItemNum/m_CurrNum: UILabel", "Drops/SpoilsPropsBorder_" + i + "/m_ItemNum/m_Need: UILabel");
                    GameObject frame = Path(prefab, "Drops/SpoilsPropsBorder_" + i, false);
                    Book_Dungeon.UIItem item = new Book_Dungeon.UIItem();
                    item.frame = frame.GetComponent<UISprite>();
                    item.icon = Path(frame, "icon", false).GetComponent<UITexture>();
                    item.iconBG = Path(frame, "iconBG", false).GetComponent<UISprite>();
                    item.m_ItemNum = Path(frame, "m_ItemNum", false);
                    item.m_CurrNum = Path(frame, "m_ItemNum/m_CurrNum", false).GetComponent<UILabel>();
                    item.m_Need = Path(frame, "m_ItemNum/m_Need", false).GetComponent<UILabel>();
                    page.m_ItemList.Add(item);
                }
                // The finger that points at the stage to play next, shown when the code shows it.
                Make(prefab, "ClickPrompt: BookInstanceClickPrompt");
            }
            // A stage row of that list: tapped to choose the stage; its name, kind, tries today, stamina and stars.
            Prefab("UI/UIControl/Book/Instance", ": InstanceData, UIToggle, UIButton");
        }

        static partial void BuildWorld(string scene)
        {
            if (scene != "MainCity" && scene != "DJC_day")
            {
                return;
            }
            // The hero starts at the origin; the camera follows from its furthest place behind and above the hero (the
            // code's default offsets), looking down the city towards -z.
            Path(null, "MainCityScene/furthestCamPos", false).transform.position = new Vector3(0.1f, 3.2f, 3.5f);
            Path(null, "MainCityScene/nearestCamPos", false).transform.position = new Vector3(0.1f, 0.9f, 1.5f);
            GameObject camera = Path(null, "Main Camera", false);
            camera.transform.position = new Vector3(0.1f, 3.2f, 3.5f);
            camera.transform.LookAt(new Vector3(0f, 0.4f, 0f));
            // What a tap may pick in the city (tag names guessed): the ground (layer Ground, its top at y = 0, the road
            // ending at the battle gate) and the townsfolk and the battle gate.
            Path(null, "MainCityScene", false).GetComponent<MainCityScene>().clickableTags = new List<string> { "Ground", "NPC" };
            Make(null, "MaincityElements/MainCity/Ground: BoxCollider #Ground");
            GameObject ground = Path(null, "MaincityElements/MainCity/Ground", false);
            ground.layer = Global.LAYER_GROUND;
            ground.GetComponent<BoxCollider>().size = new Vector3(60f, 1f, 42f);
            ground.GetComponent<BoxCollider>().center = new Vector3(0f, -0.5f, 9f);
            GameObject gate = Path(null, "MaincityElements/BatteleEnterPos", false);
            gate.tag = "NPC";
            gate.transform.position = new Vector3(0f, 0f, -12f);
            BoxCollider gateBox = gate.AddComponent<BoxCollider>();
            gateBox.size = new Vector3(2f, 1f, 2f);
            gateBox.center = new Vector3(0f, 0.5f, 0f);
            EngineHost.Complete(ground);
            EngineHost.Complete(gate);
            // The world book's clips (the missing art), each calling the book's script where it ends: made ready it opens
            // and fades its pages in; back from a fight it opens again; closed and turned to another kind of page it
            // makes that page and fades it in. Clip lengths are guessed.
            Animation clips = Path(null, "MainCityScene/BookScript", false).GetComponent<Animation>();
            WorldClip(clips, "Book Ready", 1f, "StopBookFloatAnimation", "StartOpenBookAnimation", "FadeCameraDisable");
            WorldClip(clips, "Book When Come Back", 1f, "OpenBookWhenComeBack");
            WorldClip(clips, "Book Close And Change UI", 1f, "CreateNewPageUI", "FadeCameraDisable");
            // The finger that points at the battle gate, shown when the code shows it.
            Make(null, "UIMainCity/ClickPrompt: UIMainCityClickPrompt");
            // The townsfolk, each loaded by its spawner where it stands.
            Grow("UIMainCity", "m_NPCTalk", s_Townsfolk.Length + 1);
            for (int i = 0; i < s_Townsfolk.Length; i++)
            {
                Make(null, "MaincityElements/NPC/" + s_Townsfolk[i] + ": NPCSpawner");
                GameObject spawner = Path(null, "MaincityElements/NPC/" + s_Townsfolk[i], false);
                spawner.transform.position = s_TownsfolkPlace[i];
                spawner.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                spawner.GetComponent<NPCSpawner>().npcName = s_Townsfolk[i];
                spawner.GetComponent<NPCSpawner>().npcArrayOffset = i + 1;
            }
        }

        // A clip of that length whose events call the methods in turn: the first at its start, the last at its end.
        static void WorldClip(Animation animation, string name, float length, params string[] methods)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.length = length;
            for (int i = 0; i < methods.Length; i++)
            {
                AnimationEvent e = new AnimationEvent();
                e.functionName = methods[i];
                e.time = methods.Length == 1 ? length : length * i / (methods.Length - 1);
                clip.AddEvent(e);
            }
            animation.AddClip(clip, name);
        }

        /// <summary>
        /// A townsman's model (ActorPrefab/NPC/&lt;name&gt;): its talk and manners on its click capsule (tag NPC) and
        /// navigation agent, the shadow and action list it finds; the arena keeper and the shopkeeper with their
        /// talk switches.
        /// </summary>
        static void ShapeTownsman(string path, GameObject prefab)
        {
            int index = System.Array.FindIndex(s_Townsfolk, name => path.Contains("ActorPrefab/NPC/" + name + "/"));
            if (index < 0)
            {
                return;
            }
            Make(prefab, ": NpcNormal, CapsuleCollider, NavMeshAgent #NPC", "shadow: MeshRenderer");
            CapsuleCollider capsule = prefab.GetComponent<CapsuleCollider>();
            capsule.center = new Vector3(0f, 1f, 0f);
            NpcNormal npc = prefab.GetComponent<NpcNormal>();
            npc.m_NormalTalkID = s_TownsfolkTalk[index];
            Refer(prefab, "m_shadow", Path(prefab, "shadow", false));
            Refer(prefab, "m_GameNpcObject", prefab);
            Set(prefab, "m_actionManagerPrefab", "asset: Manager/ActionManager");
            Set(prefab, "m_TopIconPrefab", null);
            Set(prefab, "m_navMeshAgent", null);
            if (s_TownsfolkTalk[index] == 910004)
            {
                Make(prefab, ": NpcTalkArenaText");
            }
            else if (s_TownsfolkTalk[index] == 910007)
            {
                Make(prefab, ": NpcTalkShopText");
            }
            Settle(prefab.transform);
            EngineHost.Complete(prefab);
        }
    }
}
