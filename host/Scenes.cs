// The start (no Unity counterpart): what the missing scene and prefab files held. For each scene, its root objects
// and their components, as the code expects to find them (a line is "path: Component, Component #tag"; a bare
// name holds the component of that name, a bare path nothing), and the few editor settings the code relies on and never
// sets itself: where an object sits, a button's click bound to its method, a reference to a scene object or a prefab,
// a list's length, the panel list of UIPanelManager, the parts a prefab must hold. The engine fills the rest of a scene
// object's serialized references with blank children named after the field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        static readonly Type s_Actor = Type.GetType("Actor, Game");

        static bool s_PrefabsShaped;

        // The roots made by the scene being built.
        static List<GameObject> s_Roots = new List<GameObject>();

        public static void Build(string scene)
        {
            s_Roots.Clear();
            if (!s_PrefabsShaped)
            {
                // Made while a scene is built, so that the prefabs' parts are scene objects too.
                s_PrefabsShaped = true;
                ShapePrefabs();
            }
            switch (scene)
            {
                case "update":
                    Make(null, "UpdateGameResources", "MsgBox", "LoadTextureSwitch");
                    break;
                case "login":
                    // The first text label (TextLabel.Active, which later scenes test) sits under the kept text camera.
                    Make(null, "ClientDataManager", "UILogin", "WaitNetWork", "TextLabelCamera/TextLabel: TextLabel", "TextLabelCamera", "MsgBox",
                        "LanguageSelect", "PlayBGMLogin", "LoadSceceProgress", "HideISBN");
                    Move("UILogin/m_localObject", "m_InputAccount", "m_InputPassword", "m_accountLabel", "m_passwordLabel",
                        "m_loginButton", "m_passwordButton", "m_bindButton", "m_forgotButton", "m_loginLabel",
                        "m_showLabel", "m_bindLabel", "m_forgotLabel");
                    Move("UILogin/LoginPanel", "SelectedServerNameLabel", "m_ChangeServer", "m_EnterGame");
                    Move("UILogin/ServerListPanel", "m_RecentServerLabel", "RecentServersGrid", "m_AllServerLabel",
                        "AllServersGrid", "SelectServerGrid");
                    Click("UILogin/LoginPanel/m_EnterGame", "UILogin", "LoginWithSelectedServer");
                    Click("UILogin/LoginPanel/m_ChangeServer", "UILogin", "showAllGameServers");
                    Click("UILogin/m_Copyright", "UILogin", "CopyrightBtn");
                    Make(null, "LoadSceceProgress/person/Warrior_1000002: Animation");
                    Path(null, "UILogin/m_localObject/m_InputPassword", false).GetComponent<UIInput>().inputType = UIInput.InputType.Password;
                    break;
                case "MainCity":
                case "DJC_day":
                    Make(null, "Main Camera: Camera, AudioListener #MainCamera", "MaincityElements/UI Root Shop (3D)",
                        "MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D): BookPageManager", "MaincityElements/NPC",
                        "MaincityElements/MainCity", "Persistent/LoadFinishCamera: Camera", "UI Root Bag Function Click(Clone): UIBagFuntionClick",
                        "MainCityScene", "UIMainCity");
                    Set("MainCityScene", "MainCamera", "Main Camera");
                    string book = "MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)";
                    Set(book, "BookScript", "MainCityScene/BookScript");
                    Set("MainCityScene/BookScript", "BookManager", book);
                    Set(book, "FixTextureMaterial", "asset: Materials/FixTexture");
                    Make(null, "MainCityScene/BookScript/PaperMap: SkinnedMeshRenderer", "UIMainCity/m_Countdown/Label: UILabel");
                    // The turning pages show only while a page turns.
                    Path(null, "MainCityScene/BookScript/m_NextPage", false).SetActive(false);
                    Path(null, "MainCityScene/BookScript/m_PrePage", false).SetActive(false);
                    Set(book, "m_MainMapPrefab", "prefab: Book_MainMap");
                    Set(book, "m_DungeonsPrefab", "prefab: Book_Dungeon");
                    Set(book, "m_ArenaPrefab", "prefab: Book_ArenaP");
                    Set(book, "m_MinePrefab", "prefab: Book_Mine");
                    Set(book, "m_ExplorePrefab", "prefab: Book_Discovery");
                    Set(book, "m_BookMenuPrefab", "prefab: BookMenu");
                    Set(book, "m_TrialMinePrefab", "prefab: Book_TrialMine");
                    Grow("UIMainCity", "m_NPCTalk", 1);
                    // The chat feed's rows are laid out by its table.
                    Set("UIMainCity", "m_ChatWordContainer", "UIMainCity/WordTable");
                    // The team profile's root, under which its pop-ups (ChangeName, ChangeCap, ...) are put.
                    Make(null, "UIMainCity/TeamInfoAndSystem: TeamInfoAndSystem");
                    // The city's own message box (MsgBox.Active passes to it once the login scene's is gone) and the
                    // recharge prompt that a purchase short of diamonds opens.
                    Make(null, "MsgBox", "GoRecharge");
                    Icons("GoRecharge/m_FirstRechargeObj", "GoRecharge", "ItemIcons", 5);
                    // Both show only when the code shows them.
                    Path(null, "MsgBox/MainObj", false).SetActive(false);
                    Path(null, "GoRecharge/MainObj", false).SetActive(false);
                    // The scrolling banner of the server's notices, its text on the banner; shown while a notice plays.
                    Make(null, "Notice: Notice", "Notice/MainObj/NoticeLabel: UILabel");
                    Set("Notice", "NoticeLabel", "Notice/MainObj/NoticeLabel");
                    Path(null, "Notice/MainObj", false).SetActive(false);
                    // The tip an item shows while pressed, shown only when the code shows it.
                    Make(null, "ItemToolTips");
                    Path(null, "ItemToolTips/MainScale", false).SetActive(false);
                    // A building whose icon pulses while trials are left (TopIconScaleNew keeps the city's list of them).
                    Make(null, "MaincityElements/MainCity/Trial: TopIconScaleNew", "MaincityElements/MainCity/Trial/Model: MeshCollider");
                    Set("MaincityElements/MainCity/Trial", "TopObj", "MaincityElements/MainCity/Trial");
                    Path(null, "MaincityElements/MainCity/Trial", false).GetComponent<TopIconScaleNew>().m_FuntionType = TopIconScaleNew.ActorFuntion.Trial;
                    List("UIMainCity", "m_BottomBtnList", "MenuItem 0", "MenuItem 1", "MenuItem 2", "MenuItem 3",
                        "MenuItem 4", "MenuItem 5", "MenuItem 7", "MenuItem 8", "MenuItem 9", "MenuItem 10", "MenuItem 11",
                        "MenuItem 17");
                    break;
                case "RecruitScene":
                    // The recruit screen, the stand of the hero shown, and the bag pop-ups' root (for where an item drops).
                    Make(null, "Main Camera: Camera #MainCamera", "UI Root Recruit(Clone): UIRecruit",
                        "UI Root Recruit(Clone)/Camera/Video/Frame", "UI Root Recruit(Clone)/Camera/Info/Frame", "ShowScene_ActorPos:",
                        "UI Root Bag Function Click(Clone): UIBagFuntionClick");
                    break;
                case "DiscoveryScene":
                    Make(null, "Main Camera: Camera #MainCamera", "UI Root Discovery(Clone): UIDiscovery",
                        "UI Root Discovery(Clone)/Camera/StaminaInfo", "UI Root Discovery(Clone)/Camera/BoxInfo",
                        "UI Root Discovery(Clone)/Camera/SelectDiscovery");
                    break;
                case "FirstBattle":
                    Make(null, "CameraGroup/Main Camera: Camera, Animation #MainCamera", "BattleScene: BattleSceneTutorial");
                    break;
                case "DynamicArena":
                    Make(null, "CameraGroup/Main Camera: Camera, Animation #MainCamera", "BattleScene: BattleSceneArena");
                    break;
                case "DJC_KF":
                    // The cross-server arena: the arena's scene class in its later form, which nothing else names.
                    Make(null, "CameraGroup/Main Camera: Camera, Animation #MainCamera", "BattleScene: BattleSceneArenaNew");
                    break;
                case "DynamicMine":
                    Make(null, "CameraGroup/Main Camera: Camera, Animation #MainCamera", "BattleScene: BattleSceneMine");
                    break;
                default:
                    // SkillTest and the dungeon scenes that the Dungeon table names.
                    Make(null, "CameraGroup/Main Camera: Camera, Animation #MainCamera", "BattleScene");
                    break;
            }
            // Each area's additions to the scenes, in its own file (Scenes.<Area>.cs).
            BuildWorld(scene);
            BuildBattle(scene);
            BuildGear(scene);
            BuildGuild(scene);
            BuildSession(scene);
            BuildPvp(scene);
            BuildShop(scene);
            BuildModes(scene);
            BuildExplore(scene);
            BuildFights(scene);
            BuildSystems(scene);
            foreach (GameObject root in s_Roots)
            {
                Settle(root.transform);
            }
        }

        // A scene file holds every serialized list and array of its scripts, empty when nothing is in it; and no actor:
        // actors are made by code from their prefabs, so a blank one the engine made for a field goes.
        static void Settle(Transform t)
        {
            foreach (Component c in t.GetComponents<Component>())
            {
                for (Type type = c.GetType(); type.Assembly != typeof(Component).Assembly; type = type.BaseType)
                {
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool serialized = !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
                        bool list = f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>));
                        Component blank = f.GetValue(c) as Component;
                        if (serialized && list && f.GetValue(c) == null)
                        {
                            f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
                        }
                        else if (serialized && s_Actor != null && s_Actor.IsAssignableFrom(f.FieldType) && blank != null
                            && blank.name == f.Name && blank.transform.parent == c.transform)
                        {
                            f.SetValue(c, null);
                            Object.DestroyImmediate(blank.gameObject);
                        }
                    }
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Settle(t.GetChild(i));
            }
        }

        /// <summary>
        /// The placeholder prefabs that the code expects to hold a component or a child.
        /// </summary>
        static void ShapePrefabs()
        {
            Prefab("UI/GongGao/GongGao", ": GongGao");
            Prefab("UI/Login/AccMail", ": AccMail");
            Prefab("UI/Login/SelectServerCell", ": SelectServerCell", "Button: UIToggle");
            Prefab("UI/SystemFuntion/TextLabel", ": TextLabel");
            // The settings pop-up's four switches (music, effects, system, notices): each a slider with its caption and
            // the button that flips it; a slider's change refreshes its switch (SystemSet.RefreshSlider0 to 3).
            foreach (GameObject prefab in Prefab("UI/UIRoot/TeamInfoAndSystem/SystemSet", ": SystemSet"))
            {
                Make(prefab, "MainObj/Switch0: UISlider", "MainObj/Switch1: UISlider", "MainObj/Switch2: UISlider", "MainObj/Switch3: UISlider");
                Make(prefab, "MainObj/Switch0/Label: UILabel", "MainObj/Switch1/Label: UILabel", "MainObj/Switch2/Label: UILabel",
                    "MainObj/Switch3/Label: UILabel");
                Parts(prefab, "m_SliderList", "MainObj/Switch0", "MainObj/Switch1", "MainObj/Switch2", "MainObj/Switch3");
                Parts(prefab, "m_LabelList", "MainObj/Switch0/Label", "MainObj/Switch1/Label", "MainObj/Switch2/Label", "MainObj/Switch3/Label");
                Parts(prefab, "m_SliderBtn", "MainObj/Switch0/Button", "MainObj/Switch1/Button", "MainObj/Switch2/Button", "MainObj/Switch3/Button");
                Grow(prefab, "m_StateList", 4);
                for (int i = 0; i < 4; i++)
                {
                    Path(prefab, "MainObj/Switch" + i, false).GetComponent<UISlider>().onChange.Add(
                        new EventDelegate((MonoBehaviour)prefab.GetComponent("SystemSet"), "RefreshSlider" + i));
                }
            }
            Prefab("UI/UIRoot/UI Root LoadScene (2D)", ": LoadScene", "Camera: AudioListener");
            Prefab("UI/UIRoot/BattleScene/UI Root Mountain Tutorial(2D)", ": UIMountain", "Camera/NamePanel", "m_AutoFight/Label: UILabel");
            Prefab("UI/UIRoot/BattleScene/UI Root Mountain (2D)", ": UIMountain", "m_AutoFight/Label: UILabel");
            Prefab("UI/UIRoot/UI Root Result", ": UIFightResult");
            Prefab("UI/UIRoot/OnlinerewardsItem", ": OnlinerewardsCell", "m_Button/Background: UISprite");
            Prefab("UI/UIControl/HeadIcon", "Hongdian: UISprite", "Background: UISprite", "LeftQuality: UISprite");
            Prefab("UI/UIControl/AttrValue", "Attr: UILabel", "Value: UILabel");
            // A book page's manager is set by the code that makes the page.
            foreach (string page in new string[] { "Book_MainMap", "Book_Dungeon", "Book_ArenaP", "Book_Mine", "Book_Discovery", "Book_TrialMine" })
            {
                foreach (GameObject prefab in Prefab("Prefabs/" + page, ": " + page))
                {
                    Set(prefab, "PageManager", null);
                }
            }
            foreach (string manager in new string[] { "UI/UIRoot/UI Root PanelManager (3D)", "UI/UIRoot/UI Root Arena PanelManager (3D)" })
            {
                foreach (GameObject prefab in Prefab(manager, ": UIPanelManager"))
                {
                    // The panel list: at each index a prefab holding the panel class that UIPanelType first names there.
                    List<GameObject> panels = new List<GameObject>();
                    foreach (FieldInfo name in Type.GetType("UIPanelType, Game").GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (Convert.ToInt32(name.GetValue(null)) == panels.Count)
                        {
                            GameObject panel = Resources.Load<GameObject>("UI/Panel/" + name.Name);
                            Make(panel, ": " + name.Name);
                            Settle(panel.transform);
                            panels.Add(panel);
                        }
                    }
                    Field(prefab, "m_PanelPrefabList").SetValue(Owner(prefab, "m_PanelPrefabList"), panels);
                }
            }
            // The hero panel's growth values, each in a row beside its caption "Attr".
            GameObject role = Resources.Load<GameObject>("UI/Panel/RoleInfo");
            foreach (string growth in new string[] { "m_hpGrowth", "m_phyAttOrMagGrowth", "m_phyDefGrowth", "m_magDefGrowth", "m_growth" })
            {
                Make(role, growth + "Row/Attr: UILabel");
                role.transform.Find(growth).SetParent(role.transform.Find(growth + "Row"), false);
            }
            // The hero panel's skill button and its skill panel: seven skill icons with their levels and hints, six side
            // skills' availability frames, the info display's upgrade button, and the hero portraits.
            Make(role, "SkillBtn: UIButton", "m_SkillPanel/RoleSkills: RoleSkills");
            Click(Path(role, "SkillBtn", false), role.GetComponent("RoleInfo"), "showSkillPanel");
            GameObject skills = Path(role, "m_SkillPanel/RoleSkills", false);
            Settle(skills.transform);
            for (int i = 0; i < 7; i++)
            {
                Make(skills, "icons" + i + ": UITexture, SwitchIcon", "levelLabels" + i + ": UILabel", "RedHint" + i + ": UISprite",
                    "skillAvailabilityTexes" + i + ": UISprite");
            }
            Slots(skills, "icons", 7);
            Slots(skills, "levelLabels", 7);
            Slots(skills, "RedHint", 7);
            Slots(skills, "skillAvailabilityTexes", 6);
            GameObject display = Path(skills, "skillDisplay", false);
            Click(Path(display, "upgradeButton", false), display.GetComponent("SkillInfoDisplay"), "upgradeSkill");
            Prefab("UI/Skill/charPortraitButton", ": SkillCharPortrait");
            // The hero panel's Promote button and its promotion panel: six material slots (the item with its count, or an
            // empty frame, and an effect), the current stats and their gains, the hero icons, and the success pop-up's
            // stats before and after (hidden until a promotion).
            Make(role, "PromoteBtn: UIButton", "m_Promote: Promote");
            Click(Path(role, "PromoteBtn", false), role.GetComponent("RoleInfo"), "ShowTalentPanel");
            GameObject promote = Path(role, "m_Promote", false);
            Settle(promote.transform);
            Type rune = Type.GetType("Promote+NeedRune, Game");
            IList runes = (IList)Field(promote, "m_PromoteNeedRuneItem").GetValue(Owner(promote, "m_PromoteNeedRuneItem"));
            for (int i = 0; i < 6; i++)
            {
                Make(promote, "Rune" + i + "/HasItem/m_ItemIcon: UITexture", "Rune" + i + "/HasItem/m_ItemNum: UILabel",
                    "Rune" + i + "/HasNotItem", "Rune" + i + "/m_effect");
                object slot = Activator.CreateInstance(rune);
                rune.GetField("m_RuneObj").SetValue(slot, Path(promote, "Rune" + i, false));
                rune.GetField("HasItem").SetValue(slot, Path(promote, "Rune" + i + "/HasItem", false));
                rune.GetField("HasNotItem").SetValue(slot, Path(promote, "Rune" + i + "/HasNotItem", false));
                rune.GetField("m_effect").SetValue(slot, Path(promote, "Rune" + i + "/m_effect", false));
                rune.GetField("m_ItemIcon").SetValue(slot, Path(promote, "Rune" + i + "/HasItem/m_ItemIcon", false).GetComponent<UITexture>());
                rune.GetField("m_ItemNum").SetValue(slot, Path(promote, "Rune" + i + "/HasItem/m_ItemNum", false).GetComponent<UILabel>());
                runes.Add(slot);
            }
            Make(promote, "CurrentNum0: UILabel", "CurrentNum1: UILabel", "CurrentNum2: UILabel", "CurrentNum3: UILabel",
                "AddNum0: UILabel", "AddNum1: UILabel", "AddNum2: UILabel", "AddNum3: UILabel");
            Parts(promote, "m_CurrentNum", "CurrentNum0", "CurrentNum1", "CurrentNum2", "CurrentNum3");
            Parts(promote, "m_AddNum", "AddNum0", "AddNum1", "AddNum2", "AddNum3");
            Prefab("UI/Promote/PromoteRoleIcon", ": PromoteRoleInfo");
            GameObject success = Path(promote, "m_PromoteSuccess", false);
            Make(success, ": PromoteSucces");
            Settle(success.transform);
            Make(success, "OldValue0: UILabel", "OldValue1: UILabel", "OldValue2: UILabel", "CurrentValue0: UILabel",
                "CurrentValue1: UILabel", "CurrentValue2: UILabel");
            Parts(success, "m_OldValue", "OldValue0", "OldValue1", "OldValue2");
            Parts(success, "m_CurrentValue", "CurrentValue0", "CurrentValue1", "CurrentValue2");
            success.SetActive(false);
            // The formation panel's six hero slots, each a tap area and a stand "RolePos" with the index, which holds
            // the slot's leave-button place; its four lineup buttons, "Formation" with the index, each marking the active one.
            GameObject formation = Resources.Load<GameObject>("UI/Panel/Formation");
            Type unit = Type.GetType("Formation+Unit, Game");
            IList units = (IList)Field(formation, "m_unitList").GetValue(Owner(formation, "m_unitList"));
            for (int i = 0; i < 6; i++)
            {
                object slot = Activator.CreateInstance(unit);
                unit.GetField("btn").SetValue(slot, Path(formation, "RoleBtn" + i, true));
                unit.GetField("pos").SetValue(slot, Path(formation, "RolePos" + i, true));
                units.Add(slot);
            }
            Slots(formation, "m_LeaveBtns", "RolePos{0}/LeaveBtn", 6);
            List(formation, "m_FormationBtnList", "Formation0", "Formation1", "Formation2", "Formation3");
            Make(formation, "Formation0/Background/Selected", "Formation1/Background/Selected", "Formation2/Background/Selected",
                "Formation3/Background/Selected");
            Prefab("UI/SystemFuntion/LeaveFormationBtn", ": LeaveFormationBtn");
            // The temple's five reward cards (one a chest drop), each a tap area, a stand for a new hero's model and an
            // icon "Card" with the index, which holds its background, count and frame.
            GameObject temple = Resources.Load<GameObject>("UI/Panel/TempleManager");
            for (int i = 0; i < 5; i++)
            {
                Make(temple, "Card" + i + ": UITexture", "Card" + i + "/background: UISprite", "Card" + i + "/num: UILabel",
                    "Card" + i + "/frameColor: UISprite");
                TempleManager.CardUnit card = new TempleManager.CardUnit();
                card.btn = Path(temple, "CardBtn" + i, true);
                card.pos = Path(temple, "CardPos" + i, true);
                card.tex = Path(temple, "Card" + i, true).GetComponent<UITexture>();
                temple.GetComponent<TempleManager>().m_unitList.Add(card);
            }
            // The quest panel's tabs and award slots, found by their names ("Missionbutton" and "Award" with the index),
            // and its list rows.
            GameObject mission = Resources.Load<GameObject>("UI/Panel/Mission");
            Items(mission, "m_MissionBtn", "Missionbutton0", "Missionbutton1");
            Items(mission, "m_Awards", "Award0", "Award1");
            foreach (GameObject prefab in Prefab("UI/UIRoot/Mission/MissionClass", "Label: UILabel", "RedPoint"))
            {
                // A row's red dot shows only while its reward waits.
                Path(prefab, "RedPoint", false).SetActive(false);
            }
            // The achievement panel's daily-task and all-time lists, and their rows: three reward slots each, a slot holding
            // its frame, background, icon and count (hiding it hides the slot).
            Make(Resources.Load<GameObject>("UI/Panel/Achievement"), "Everyday: Everyday", "Accumulative: Accumulative");
            foreach (GameObject prefab in Prefab("UI/Achiev/Baseboard", ": AchievementCellLong"))
            {
                Slots(prefab, "smallIcons", 3);
                Slots(prefab, "smallIconFrames", "smallIcons{0}/Frame", 3);
                Slots(prefab, "smallIconBGs", "smallIcons{0}/BG", 3);
                Slots(prefab, "rewardTextures", "smallIcons{0}/Icon", 3);
                Slots(prefab, "rewardNums", "smallIcons{0}/Num", 3);
            }
            Prefab("UI/Achiev/DailyData", ": DailyData");
            // The shop's eight goods places: a card hangs under its top place, which moves down to its middle place and
            // leaves to its bottom, left or right place; the goods card's parts.
            GameObject shop = Resources.Load<GameObject>("UI/Panel/SecretShop");
            foreach (string field in new string[] { "m_Toptransform", "m_MiddleTransform", "m_BottomTransform", "m_RightTransform", "m_LeftTransform" })
            {
                string[] places = new string[8];
                for (int i = 0; i < places.Length; i++)
                {
                    places[i] = field.Substring(2) + i;
                }
                List(shop, field, places);
            }
            Field(shop, "m_MoveItem").SetValue(Owner(shop, "m_MoveItem"),
                ((List<GameObject>)Field(shop, "m_Toptransform").GetValue(Owner(shop, "m_Toptransform"))).ConvertAll(top => top.AddComponent<TweenPosition>()));
            Grow(shop, "m_Position", 8);
            // The soul shop's shard count, whose icon "Sprite" the code scales, its label beside the icon (the code hides
            // the count for the other shops).
            Make(shop, "m_SoulShardObj/Sprite");
            Nest(shop, "m_SoulShardObj", "m_SoulShardnum");
            Prefab("UI/UIRoot/SecretShop/SecretShopItem", ": UIButton", "Item/BackColor: UISprite", "Item/Texture: UITexture",
                "Item/FrameColor: UISprite", "Item/ItemNum: UISprite", "Item/ItemNum/CurrentNum: UILabel", "Item/ItemNum/Need: UILabel",
                "GoodsNameLabel: UILabel", "Num: UILabel", "zhejiao", "ZheKouLabel: UILabel", "Coin: UISprite", "MengBan: UISprite",
                "BuyLabel: UILabel");
            // The VIP window's buttons: the switch between the goods and the VIP page, the VIP levels back and forth, the
            // level's reward claim (its caption on a child "Label").
            foreach (GameObject prefab in Prefab("UI/UIRoot/UI Root Charge(2D)", ": VIPPanel", "ClaimRewardButton/Label: UILabel"))
            {
                Component vip = prefab.GetComponent("VIPPanel");
                Click(Path(prefab, "ShowVIPButton", false), vip, "SwitchPanels");
                Click(Path(prefab, "ShowMerchandiseButton", false), vip, "SwitchPanels");
                Click(Path(prefab, "NextLevelButton", false), vip, "NextVipLevelInfo");
                Click(Path(prefab, "PrevLevelButton", false), vip, "PrevVipLevelInfo");
                Click(Path(prefab, "ClaimRewardButton", false), vip, "claimVipReward");
            }
            // The wheel's prize slots (the code's arrays hold 12), each slot's parts on its own object.
            GameObject turn = Resources.Load<GameObject>("UI/Panel/Turn");
            Slots(turn, "m_ItemObj", "Item{0}", 12);
            Slots(turn, "m_BackColor", "Item{0}/BackColor", 12);
            Slots(turn, "m_Icon", "Item{0}/Icon", 12);
            Slots(turn, "m_ColorFrame", "Item{0}/ColorFrame", 12);
            Slots(turn, "m_Num", "Item{0}/Num", 12);
            // A power-list row's five hero slots, each a portrait whose parts the row fills, shows and hides.
            foreach (GameObject prefab in Prefab("Scene/Rank/PlayerRankingCell", ": PlayerPowerCell", "Role0: SkillCharPortrait",
                "Role1: SkillCharPortrait", "Role2: SkillCharPortrait", "Role3: SkillCharPortrait", "Role4: SkillCharPortrait"))
            {
                Slots(prefab, "portraits", "Role{0}/headIcon", 5);
                Slots(prefab, "m_RoleQuality", "Role{0}/m_RoleQuality", 5);
                Slots(prefab, "m_RoleLeftQuality", "Role{0}/m_RoleLeftQuality", 5);
            }
            // The bag's filter buttons (every item, then item types 1 to 5), its item cell and the choice pop-up's cell.
            GameObject bag = Resources.Load<GameObject>("UI/Panel/Bag");
            List(bag, "m_FilterBtnList", "Filter0", "Filter1", "Filter2", "Filter3", "Filter4", "Filter5");
            Prefab("UI/UIRoot/Bag/ItemCell", ": ItemIcon", "Select");
            Prefab("UI/UIRoot/BagClickProfab/UseItemSelect", ": UseItemSelectCell", "bg: UISprite");
            Set(bag, "m_ItemCellPrefab", "asset: UI/UIRoot/Bag/ItemCell");
            // The mail panel's tag buttons and list rows, whose panel the code sets, each row tapped to read it and showing
            // four attachment slots; the detail view in the panel, with its four slots and its claim button, shown while a
            // mail is read.
            foreach (GameObject prefab in Prefab("UI/Mail/mailTagButton", ": MailTagButton"))
            {
                Set(prefab, "mp", null);
            }
            foreach (GameObject prefab in Prefab("UI/Mail/mailListCell", ": MailCell, UIButton"))
            {
                Set(prefab, "mp", null);
                MailSlots(prefab);
                Click(prefab, prefab.GetComponent("MailCell"), "onRelease");
            }
            GameObject mailPanel = Resources.Load<GameObject>("UI/Panel/MailPanel");
            GameObject detail = Path(mailPanel, "md", false);
            MailSlots(detail);
            Click(Path(detail, "getAttachmentButton", false), detail.GetComponent("MailDetail"), "getAttachments");
            detail.SetActive(false);
            // The chat window, its rows (sender, text, day and time) and the rows of the main city's chat feed.
            foreach (GameObject prefab in Prefab("UI/UIRoot/chat/ChatMenu", ": ChatMsg"))
            {
                Refer(prefab, "m_ChatWordContainer", Path(prefab, "WordGrid", false));
                Refer(prefab, "m_ChatGuildContainer", Path(prefab, "GuildGrid", false));
            }
            Prefab("UI/UIRoot/chat/ChatMessage", ": ChatMessageCell", "Name: UILabel", "ChatDes: UILabel", "Day: UILabel", "Time: UILabel");
            Prefab("UI/UIRoot/chat/ChatRecord", "Des: UILabel", "Type: UILabel");
            // The friends panel's search part, its list's grid (one friend a row) inside the list's vertical scroll view (a
            // 400x600 window), and a row of the list with its remove button and its new-message dot (shown when one comes).
            GameObject friends = Resources.Load<GameObject>("UI/Panel/AddressBookPanel");
            Make(friends, "SearchFriend: SearchFriend", "m_scrollView: UIPanel");
            friends.transform.Find("m_AddressBookGrid").SetParent(friends.transform.Find("m_scrollView"), false);
            friends.transform.Find("m_scrollView").GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            friends.transform.Find("m_scrollView").GetComponent<UIPanel>().SetRect(0, 0, 400, 600);
            friends.transform.Find("m_scrollView/m_AddressBookGrid").GetComponent<UIGrid>().maxPerLine = 1;
            foreach (GameObject prefab in Prefab("UI/UIRoot/AddressBook/AddressBookItem", ": AddressBookCell", "Close"))
            {
                Path(prefab, "m_RedPoint", false).SetActive(false);
            }
            // The chat's table holds its lines; a private chat line, the player's or the friend's: its text is the label
            // "ChatDes", whose bubble "chatbg" the code sizes around it.
            Refer(friends, "m_ChatContainer", Path(friends, "ChatTable", false));
            foreach (string line in new string[] { "PlayerChatRecord", "FriendsChatRecord" })
            {
                foreach (GameObject prefab in Prefab("UI/UIRoot/AddressBook/" + line, ": AddressBookChatCell", "ChatDes: UILabel",
                    "ChatDes/chatbg: UISprite"))
                {
                    Refer(prefab, "m_Des", Path(prefab, "ChatDes", false));
                }
            }
            // The guild panel without a guild: its join, create and search pages, the join page's grid (one guild a row)
            // inside the list's vertical scroll view (a 600x600 window), and a guild row with its apply button.
            GameObject social = Resources.Load<GameObject>("UI/Panel/Social");
            Make(social, "m_ScrollView: UIPanel", "m_CreateSocialObj: CreateSocial", "m_SearchSocialObj: SearchSocial", "m_HasSocialObj: HasSocial");
            foreach (string page in new string[] { "m_JoinSocialObj", "m_CreateSocialObj", "m_SearchSocialObj" })
            {
                social.transform.Find(page).SetParent(social.transform.Find("m_NoSocialObj"), false);
            }
            social.transform.Find("m_ScrollView").SetParent(social.transform.Find("m_NoSocialObj/m_JoinSocialObj"), false);
            social.transform.Find("m_Grid").SetParent(social.transform.Find("m_NoSocialObj/m_JoinSocialObj/m_ScrollView"), false);
            social.transform.Find("m_NoSocialObj/m_JoinSocialObj/m_ScrollView").GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            social.transform.Find("m_NoSocialObj/m_JoinSocialObj/m_ScrollView").GetComponent<UIPanel>().SetRect(0, 0, 600, 600);
            social.transform.Find("m_NoSocialObj/m_JoinSocialObj/m_ScrollView/m_Grid").GetComponent<UIGrid>().maxPerLine = 1;
            Prefab("UI/Social/JoinSocialCell", ": JoinSocialCell");
            // The bag pop-ups, each shown and hidden through the scale tween on its own root.
            foreach (string popup in new string[] { "Tips", "UseItem", "UseItemChoose", "RoleLevelUp", "RoleAtlasDecompose" })
            {
                foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/" + popup, ": " + popup + ", TweenScale"))
                {
                    Object.DestroyImmediate(((Component)Field(prefab, "MainScale").GetValue(Owner(prefab, "MainScale"))).gameObject);
                    Field(prefab, "MainScale").SetValue(Owner(prefab, "MainScale"), prefab.GetComponent<TweenScale>());
                }
            }
            // The hero level-up pop-up's exp potions (items 841 to 844), each a button and an icon named after the item,
            // a count and a highlight; its row for a hero.
            foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/RoleLevelUp"))
            {
                Parts(prefab, "m_Button", "Buttons/841", "Buttons/842", "Buttons/843", "Buttons/844");
                Parts(prefab, "m_ItemIcon", "Icons/841", "Icons/842", "Icons/843", "Icons/844");
                Parts(prefab, "m_ItemNum", "Nums/Num0", "Nums/Num1", "Nums/Num2", "Nums/Num3");
                Parts(prefab, "m_Light", "Lights/Light0", "Lights/Light1", "Lights/Light2", "Lights/Light3");
            }
            Prefab("UI/UIRoot/BagClickProfab/RoleExpTem", ": RoleExp");
            // The arena panel: its four lineup switches and five front/back captions; four opponent cards in view and four
            // waiting to slide in, each with its challenge button; the refresh button, which asks for new opponents.
            GameObject arena = Resources.Load<GameObject>("UI/Panel/Arena");
            GameObject arenaFormation = Path(arena, "formationControl", false);
            Parts(arenaFormation, "formationSwitches", "formationSwitches0", "formationSwitches1", "formationSwitches2", "formationSwitches3");
            Parts(arenaFormation, "formationPositions", "formationPositions0", "formationPositions1", "formationPositions2",
                "formationPositions3", "formationPositions4");
            GameObject opponents = Path(arena, "opponentsList", false);
            foreach (string cells in new string[] { "enemyCellsCurrent", "enemyCellsReserve" })
            {
                string[] names = new string[4];
                for (int i = 0; i < 4; i++)
                {
                    names[i] = cells + i;
                    Make(opponents, names[i] + ": ArenaEnemyCell", names[i] + "/challengeButton: UIButton");
                }
                Parts(opponents, cells, names);
            }
            Click(Path(opponents, "refreshButton", false), opponents.GetComponent("ArenaOpponents"), "swapButtonClicked");
            // The equipment pop-up, shown and hidden through the scale tween on its root; each side panel slides on its
            // first child; the three suit-bonus rows, the three and the two enchant stars, the five gem slots ("BaoshiItem"
            // with the index that the code reads back) and the five spirit-star slots.
            foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/EquipMenu", ": EquipP, TweenScale",
                "leftPanel/Slide: TweenPosition", "rightPanel/Slide: TweenPosition"))
            {
                Object.DestroyImmediate(((Component)Field(prefab, "MainScale").GetValue(Owner(prefab, "MainScale"))).gameObject);
                Field(prefab, "MainScale").SetValue(Owner(prefab, "MainScale"), prefab.GetComponent<TweenScale>());
                Items(prefab, "m_Attr", "Attr0", "Attr1", "Attr2");
                // The piece's details (a serializable part of the pop-up): each of its objects a child of "m_equipInfo".
                object info = Activator.CreateInstance(Field(prefab, "m_equipInfo").FieldType);
                foreach (FieldInfo r in info.GetType().GetFields())
                {
                    if (r.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(r.FieldType))
                    {
                        GameObject child = Path(prefab, "m_equipInfo/" + r.Name, true);
                        r.SetValue(info, r.FieldType == typeof(GameObject) ? child : (object)child.GetComponent(r.FieldType));
                    }
                }
                Field(prefab, "m_equipInfo").SetValue(Owner(prefab, "m_equipInfo"), info);
                Parts(prefab, "m_StartSprite", "Start0/Star0", "Start0/Star1", "Start0/Star2");
                Parts(prefab, "m_StartTwoSprite", "Start1/Star0", "Start1/Star1");
                Parts(prefab, "m_BaoShiItemObj", "Gems/BaoshiItem0", "Gems/BaoshiItem1", "Gems/BaoshiItem2", "Gems/BaoshiItem3", "Gems/BaoshiItem4");
                Parts(prefab, "m_LingXingObj", "Spirits/Spirit0", "Spirits/Spirit1", "Spirits/Spirit2", "Spirits/Spirit3", "Spirits/Spirit4");
                Parts(prefab, "m_BaoShiIcon", "Gems/BaoshiItem0/Icon", "Gems/BaoshiItem1/Icon", "Gems/BaoshiItem2/Icon", "Gems/BaoshiItem3/Icon", "Gems/BaoshiItem4/Icon");
                Parts(prefab, "m_BaoShiAdd", "Gems/BaoshiItem0/Add", "Gems/BaoshiItem1/Add", "Gems/BaoshiItem2/Add", "Gems/BaoshiItem3/Add", "Gems/BaoshiItem4/Add");
                Parts(prefab, "m_RedPoint", "Gems/BaoshiItem0/RedPoint", "Gems/BaoshiItem1/RedPoint", "Gems/BaoshiItem2/RedPoint", "Gems/BaoshiItem3/RedPoint", "Gems/BaoshiItem4/RedPoint");
                // The replacement list: a grid of one row a line inside its vertical scroll view (a 400x600 window).
                ScrollList(prefab, "m_ScrollView", "m_Grid", 400, 1);
            }
            // A row of the replacement list: the piece's icon, frame, name, level, power and enchant stars, and its wear button.
            Prefab("UI/Equip/Intensify", "Button/Label: UILabel", "Label/LV: UILabel", "Label/FightValue: UILabel", "Label/Name: UILabel",
                "Label/LvNum: UILabel", "Label/FightValueNum: UILabel", "Background/Icon: UITexture", "Background/border: UISprite",
                "Background/IconBG: UISprite", "Background/Star2/Sprite0: UISprite", "Background/Star2/Sprite1: UISprite",
                "Background/Star13/Sprite0: UISprite", "Background/Star13/Sprite1: UISprite", "Background/Star13/Sprite2: UISprite");
            // The hero panel's six equipment slots (weapon to necklace), each a button named by its index, holding the worn
            // piece's icon, frame and level (shown while a piece is worn), its enchant stars and its "add" hint.
            GameObject hero = Resources.Load<GameObject>("UI/Panel/RoleInfo");
            FieldInfo slots = Field(hero, "m_RoleEquipList");
            IList slotList = (IList)Activator.CreateInstance(slots.FieldType);
            for (int i = 0; i < 6; i++)
            {
                GameObject slot = Path(hero, "EquipBG" + i, true);
                object icon = Activator.CreateInstance(slots.FieldType.GetGenericArguments()[0]);
                foreach (FieldInfo r in icon.GetType().GetFields())
                {
                    if (r.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(r.FieldType))
                    {
                        string at = r.FieldType == typeof(GameObject) || r.Name == "ShowAddTween" ? r.Name : "IconObj/" + r.Name;
                        GameObject child = r.Name == "equipButton" ? slot : Path(slot, at, true);
                        r.SetValue(icon, r.FieldType == typeof(GameObject) ? child : (object)child.GetComponent(r.FieldType));
                    }
                }
                slotList.Add(icon);
            }
            slots.SetValue(Owner(hero, "m_RoleEquipList"), slotList);
            // Each area's prefabs, in its own file (Scenes.<Area>.cs).
            ShapeWorldPrefabs();
            ShapeBattlePrefabs();
            ShapeGearPrefabs();
            ShapeGuildPrefabs();
            ShapeSessionPrefabs();
            ShapePvpPrefabs();
            ShapeShopPrefabs();
            ShapeModesPrefabs();
            ShapeExplorePrefabs();
            ShapeFightsPrefabs();
            ShapeSystemsPrefabs();
        }

        static partial void BuildWorld(string scene);
        static partial void BuildBattle(string scene);
        static partial void BuildGear(string scene);
        static partial void BuildGuild(string scene);
        static partial void BuildSession(string scene);
        static partial void BuildPvp(string scene);
        static partial void BuildShop(string scene);
        static partial void BuildModes(string scene);
        static partial void BuildExplore(string scene);
        static partial void BuildFights(string scene);
        static partial void BuildSystems(string scene);
        static partial void ShapeWorldPrefabs();
        static partial void ShapeBattlePrefabs();
        static partial void ShapeGearPrefabs();
        static partial void ShapeGuildPrefabs();
        static partial void ShapeSessionPrefabs();
        static partial void ShapePvpPrefabs();
        static partial void ShapeShopPrefabs();
        static partial void ShapeModesPrefabs();
        static partial void ShapeExplorePrefabs();
        static partial void ShapeFightsPrefabs();
        static partial void ShapeSystemsPrefabs();
        static partial void ShapeSystemsModel(string path, GameObject prefab);
        static partial void ShapeExploreModel(string path, GameObject prefab);

        // Each line: "path: Component, Component #tag"; a bare name holds the component of that name, a bare path nothing.
        // Objects along the path are found or made (under root, or as roots of the scene when root is null).
        static void Make(GameObject root, params string[] lines)
        {
            foreach (string line in lines)
            {
                string spec = line;
                string tag = null;
                int hash = spec.IndexOf('#');
                if (hash >= 0)
                {
                    tag = spec.Substring(hash + 1).Trim();
                    spec = spec.Substring(0, hash);
                }
                int colon = spec.IndexOf(':');
                string path = (colon < 0 ? spec : spec.Substring(0, colon)).Trim();
                string components = colon >= 0 ? spec.Substring(colon + 1) : path.Contains("/") ? string.Empty : path;
                GameObject go = Path(root, path, true);
                if (tag != null)
                {
                    go.tag = tag;
                }
                foreach (string name in components.Split(','))
                {
                    Type type = ComponentType(name.Trim());
                    if (type != null && !Array.Exists(go.GetComponents<Component>(), c => type.IsInstanceOfType(c)))
                    {
                        go.AddComponent(type);
                    }
                }
            }
        }

        // The object at root/path (the root itself for an empty path); missing ones made when asked.
        static GameObject Path(GameObject root, string path, bool make)
        {
            Transform t = root == null ? null : root.transform;
            foreach (string part in path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Transform next = t == null ? RootNamed(part) : t.Find(part);
                if (next == null)
                {
                    if (!make)
                    {
                        return null;
                    }
                    GameObject go = new GameObject(part);
                    if (t == null)
                    {
                        s_Roots.Add(go);
                    }
                    else
                    {
                        go.transform.SetParent(t, false);
                    }
                    next = go.transform;
                }
                t = next;
            }
            return t == null ? null : t.gameObject;
        }

        static Transform RootNamed(string name)
        {
            GameObject go = s_Roots.Find(r => r.name == name);
            return go == null ? null : go.transform;
        }

        // The game's component classes by name (NGUI's stand-ins among them), else the engine's.
        static Type ComponentType(string name)
        {
            if (name.Length == 0)
            {
                return null;
            }
            Type type = Type.GetType(name + ", Game") ?? typeof(Component).Assembly.GetType("UnityEngine." + name);
            if (type == null)
            {
                Debug.LogWarning("host: no component class " + name);
            }
            return type;
        }

        // Moves the named siblings of the object at path under it.
        static void Move(string path, params string[] siblings)
        {
            GameObject parent = Path(null, path, false);
            foreach (string name in siblings)
            {
                Transform child = parent.transform.parent.Find(name);
                child.SetParent(parent.transform, false);
            }
        }

        // A button on the object at path whose click calls the method of the component on the target root.
        static void Click(string path, string target, string method)
        {
            GameObject go = Path(null, path, false);
            MonoBehaviour owner = (MonoBehaviour)Path(null, target, false).GetComponent(target);
            go.GetComponent<UIButton>().onClick.Add(new EventDelegate(owner, method));
        }

        static void Click(GameObject go, Component owner, string method)
        {
            go.GetComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)owner, method));
        }

        // A reference field of a prefab's part set to another object of the prefab (or its component of the field's type).
        static void Refer(GameObject go, string field, GameObject target)
        {
            Set(go, field, null);
            FieldInfo f = Field(go, field);
            f.SetValue(Owner(go, field), f.FieldType == typeof(GameObject) ? (object)target : target.GetComponent(f.FieldType));
        }

        // Four attachment slots, each a frame holding its background, icon and count (hiding the frame hides the slot).
        static void MailSlots(GameObject go)
        {
            Slots(go, "attachmentFrames", 4);
            foreach (string slots in new string[] { "attachmentBGs", "attachmentIcons", "attachmentCounts" })
            {
                Slots(go, slots, 4);
                for (int i = 0; i < 4; i++)
                {
                    Path(go, slots + i, false).transform.SetParent(go.transform.Find("attachmentFrames" + i), false);
                }
            }
        }

        // A reference field set, in place of the blank child the engine made for it, to the object at the value's path
        // (or its component of the field's type), to a prefab holding the component that "prefab: Component" names,
        // to the engine's blank asset of the field's type that "asset: path" names, or to nothing (null).
        static void Set(string path, string field, string value)
        {
            Set(Path(null, path, false), field, value);
        }

        static void Set(GameObject go, string field, string value)
        {
            FieldInfo f = Field(go, field);
            Component owner = Owner(go, field);
            Object blank = f.GetValue(owner) as Object;
            object target = null;
            if (value != null && value.StartsWith("prefab:"))
            {
                string component = value.Substring("prefab:".Length).Trim();
                target = Prefab("Prefabs/" + component, ": " + component)[0];
            }
            else if (value != null && value.StartsWith("asset:"))
            {
                target = Resources.Load(value.Substring("asset:".Length).Trim(), f.FieldType);
            }
            else if (value != null)
            {
                target = Path(null, value, false);
            }
            if (target is GameObject && f.FieldType != typeof(GameObject))
            {
                target = ((GameObject)target).GetComponent(f.FieldType);
            }
            f.SetValue(owner, target);
            if (blank != null)
            {
                Object.DestroyImmediate(blank is Component ? ((Component)blank).gameObject : blank);
            }
        }

        // An array field of a component type holding that many new children of the object at path, each carrying it.
        static void Icons(string path, string owner, string field, int length)
        {
            GameObject go = Path(null, owner, false);
            FieldInfo f = Field(go, field);
            Array items = Array.CreateInstance(f.FieldType.GetElementType(), length);
            for (int i = 0; i < length; i++)
            {
                GameObject child = Path(null, path + "/" + f.FieldType.GetElementType().Name + i, true);
                items.SetValue(child.AddComponent(f.FieldType.GetElementType()), i);
            }
            f.SetValue(Owner(go, field), items);
        }

        // A list or array field given the length that the code indexes, with blank items.
        static void Grow(string path, string field, int length)
        {
            Grow(Path(null, path, false), field, length);
        }

        static void Grow(GameObject go, string field, int length)
        {
            FieldInfo f = Field(go, field);
            Type item = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
            IList list = f.FieldType.IsArray ? Array.CreateInstance(item, length) : (IList)Activator.CreateInstance(f.FieldType);
            for (int i = 0; i < length; i++)
            {
                object value = Activator.CreateInstance(item);
                if (f.FieldType.IsArray)
                {
                    list[i] = value;
                }
                else
                {
                    list.Add(value);
                }
            }
            f.SetValue(Owner(go, field), list);
        }

        // A List<GameObject> field holding new children of the object at path, with the given names.
        static void List(string path, string field, params string[] names)
        {
            List(Path(null, path, false), field, names);
        }

        static void List(GameObject go, string field, params string[] names)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (string name in names)
            {
                GameObject child = new GameObject(name);
                child.transform.SetParent(go.transform, false);
                list.Add(child);
            }
            Field(go, field).SetValue(Owner(go, field), list);
        }

        // An array field given the length that the code indexes: blank children named after the field and the index,
        // holding the element's component.
        static void Slots(GameObject go, string field, int length)
        {
            Slots(go, field, field + "{0}", length);
        }

        // The same, with the objects at the path (the index put in for {0}, made when missing).
        static void Slots(GameObject go, string field, string path, int length)
        {
            FieldInfo f = Field(go, field);
            Array array = Array.CreateInstance(f.FieldType.GetElementType(), length);
            for (int i = 0; i < length; i++)
            {
                GameObject child = Path(go, string.Format(path, i), true);
                array.SetValue(f.FieldType.GetElementType() == typeof(GameObject) ? child : (object)child.GetComponent(f.FieldType.GetElementType()), i);
            }
            f.SetValue(Owner(go, field), array);
        }

        // A list field of the code's serializable items, one for each name: an item's GameObject fields hold the child
        // of that name, its component fields that component on a child of it named after the field.
        static void Items(GameObject go, string field, params string[] names)
        {
            FieldInfo f = Field(go, field);
            IList list = (IList)Activator.CreateInstance(f.FieldType);
            foreach (string name in names)
            {
                GameObject child = Path(go, name, true);
                object item = Activator.CreateInstance(f.FieldType.GetGenericArguments()[0]);
                foreach (FieldInfo r in item.GetType().GetFields())
                {
                    if (r.FieldType == typeof(GameObject))
                    {
                        r.SetValue(item, child);
                    }
                    else if (typeof(Component).IsAssignableFrom(r.FieldType))
                    {
                        r.SetValue(item, Path(child, r.Name, true).GetComponent(r.FieldType));
                    }
                }
                list.Add(item);
            }
            f.SetValue(Owner(go, field), list);
        }

        // A list field holding the objects at the paths under go (made when missing), or their component of the list's kind.
        static void Parts(GameObject go, string field, params string[] paths)
        {
            FieldInfo f = Field(go, field);
            Type item = f.FieldType.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(f.FieldType);
            foreach (string path in paths)
            {
                GameObject child = Path(go, path, true);
                list.Add(item == typeof(GameObject) ? child : (object)child.GetComponent(item));
            }
            f.SetValue(Owner(go, field), list);
        }

        // Both placeholders the engine gives for a prefab path (loaded as GameObject or untyped), shaped by the lines.
        static GameObject[] Prefab(string path, params string[] lines)
        {
            GameObject[] prefabs = { Resources.Load<GameObject>(path), Resources.Load(path) as GameObject };
            foreach (GameObject prefab in prefabs)
            {
                Make(prefab, lines);
                Settle(prefab.transform);
            }
            return prefabs;
        }

        /// <summary>
        /// A placeholder prefab, shaped as the engine makes it (its PrefabShaper): a hero or monster model, whose name
        /// HeroBaseAttribute's Prefab column gives (a bundle, the model named after it, or a Resources path), and the
        /// models' action list.
        /// </summary>
        public static void ShapePrefab(string path, GameObject prefab)
        {
            if (path == "Manager/ActionManager")
            {
                // Each action the code plays on a model (Global's, MovementManager's, Actor's, HurtManager's and NpcNormal's
                // names), in its plainest form: one clip of the action's name at speed 1.
                ActionManager actions = prefab.AddComponent<ActionManager>();
                List<string> names = new List<string> { "run", "dead", "stun", "Hurt", "idle_2" };
                // And each skill action (the SkillAction table's names).
                names.AddRange(SkillActionNames());
                foreach (FieldInfo f in typeof(Global).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (f.Name.StartsWith("Action") && f.FieldType == typeof(string))
                    {
                        names.Add((string)f.GetValue(null));
                    }
                }
                foreach (string name in names)
                {
                    ActionData action = new ActionData();
                    action.Name = name;
                    action.animationSequence.Add(name);
                    action.animationSequenceSpeed.Add(1f);
                    actions.ActionList.Add(action);
                }
            }
            else if (IsActorModel(path))
            {
                // The model's actor on its click box and navigation agent, the shadow that the code finds by name, the
                // action list (a prefab of its own); the battle AI is the code's default one.
                Make(prefab, ": Actor, BoxCollider, NavMeshAgent", "shadow: MeshRenderer");
                Refer(prefab, "m_shadow", Path(prefab, "shadow", false));
                Set(prefab, "m_actionManagerPrefab", "asset: Manager/ActionManager");
                Set(prefab, "m_battleEventAIPrefab", null);
                // Or the model's own (Scenes.Explore.cs).
                ShapeExploreModel(path, prefab);
                ShapeSkillClips(prefab);
                // The weapon its art holds (Scenes.Systems.cs).
                ShapeSystemsModel(path, prefab);
                Settle(prefab.transform);
                // A battle model's code asks it for components it may not carry (a Bullet on a skill's sender).
                EngineHost.Complete(prefab, true);
            }
            else
            {
                ShapeTownsman(path, prefab);
                ShapeSystemsModel(path, prefab);
            }
        }

        static List<string> s_ActorModels;

        static bool IsActorModel(string path)
        {
            if (s_ActorModels == null)
            {
                s_ActorModels = new List<string>();
                string table = System.IO.Path.Combine(EngineHost.AssetsFolder, "Bundles", "Tables", "HeroBaseAttribute.txt");
                string[] rows = System.IO.File.ReadAllText(table, System.Text.Encoding.Unicode).Split("\r\n");
                // Rows from the fourth line, the last line ended by its CRLF.
                for (int i = 3; i < rows.Length - 1; i++)
                {
                    s_ActorModels.Add(rows[i].Split('\t')[2]);
                }
            }
            // A bundle's model asked by its name, or by ABLoader's default name "loadouter" (Preloader's battle models).
            return s_ActorModels.Exists(model => path == model || path.EndsWith("/" + model + "/" + model.Substring(model.LastIndexOf('/') + 1))
                || path.EndsWith("/" + model + "/loadouter"));
        }

        static Component Owner(GameObject go, string field)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c.GetType().GetField(field) != null)
                {
                    return c;
                }
            }
            throw new MissingFieldException(go.name, field);
        }

        static FieldInfo Field(GameObject go, string field)
        {
            return Owner(go, field).GetType().GetField(field);
        }
    }
}
