// The start (no Unity counterpart): the gear and hero area's part of the missing scene and prefab files (Scenes.cs
// says what a line means): the item-drop list, enchanting, refining, gems, decomposing, the furnace, artifact
// casting, showing a piece in chat, the recruit scene's panels and the talent panel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        static partial void ShapeGearPrefabs()
        {
            // Where an item drops: the stage list (a grid of one row a line inside its vertical scroll view) and the four
            // drop slots of the chosen stage, each a frame named "SpoilsPropsBorder_" with the index that the code reads
            // back, holding its icon, background and owned/needed counts.
            foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/DropItem", ": UIInstanceItemDrop"))
            {
                IList items = (IList)Field(prefab, "m_ItemList").GetValue(Owner(prefab, "m_ItemList"));
                for (int i = 0; i < 4; i++)
                {
                    string frame = "Drops/SpoilsPropsBorder_" + i;
                    items.Add(Fill(prefab, Type.GetType("UIInstanceItemDrop+UIItem, Game"), name => name == "frame" ? frame
                        : frame + (name == "m_CurrentNum" || name == "m_Need" ? "/m_ItemNum/" : "/") + name));
                }
                ScrollList(prefab, "m_InstanceScrollView", "m_InstanceGrid", 400, 1);
            }
            // A stage row of the drop list and of the dungeon book: a toggle and a button, named by the code after its stage.
            Prefab("UI/UIControl/Book/Instance", ": InstanceData, UIToggle, UIButton");
            // The equipment pop-up's gem list, shown when a gem slot is tapped: a grid of one gem a line inside its
            // vertical scroll view (a 400x600 window); a gem's row with its count caption and its inlay or remove button.
            foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/EquipMenu"))
            {
                GameObject gems = Path(prefab, "m_BaoShiChangePanel", false);
                ScrollList(prefab, "m_BaoShiScrollView", "m_BaoShiGrid", 400, 1);
                Path(prefab, "m_BaoShiScrollView", false).transform.SetParent(gems.transform, false);
                gems.SetActive(false);
            }
            Prefab("UI/BaoShi/BaoShiCell", ": BaoShiCell", "m_NumDes: UILabel", "m_Btn: UIButton");
            // The equipment pop-up's compare pop-up, hidden until a finger is held on a row of the replacement list: the
            // worn piece's side (its labels in it, hidden with it when nothing is worn) and the row's, each with its five
            // attribute rows (name and value); the row's five changes with their rise or fall arrows.
            foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/EquipMenu", "m_CompareEquipObj: CompareEquip"))
            {
                GameObject compare = Path(prefab, "m_CompareEquipObj", false);
                foreach (string label in new[] { "m_WearName", "m_WearFightValue", "WearTzName", "WearTzCurNum", "WearTzTotalNum",
                    "WearXieGang", "m_WearStatus", "m_WearFighting" })
                {
                    Path(compare, label, false).transform.SetParent(Path(compare, "m_Wear", false).transform, false);
                }
                Func<string, string[]> five = path => Enumerable.Range(0, 5).Select(i => string.Format(path, i)).ToArray();
                Parts(compare, "m_WearShuXingName", five("m_Wear/Attr{0}/Name"));
                Parts(compare, "m_WearShuXingValue", five("m_Wear/Attr{0}/Value"));
                Parts(compare, "m_NoWearShuXingName", five("m_NoWear/Attr{0}/Name"));
                Parts(compare, "m_NOWearShuXingValue", five("m_NoWear/Attr{0}/Value"));
                Parts(compare, "m_ChangeValue", five("m_NoWear/Attr{0}/Change"));
                Parts(compare, "m_Increase", five("m_NoWear/Attr{0}/Change/Arrow"));
                compare.SetActive(false);
            }
            // The older enchant pop-up, which the equipment pop-up asks for before opening the enchant screen: hidden.
            foreach (GameObject prefab in Prefab("UI/Enchant/EnChant", ": Enchant"))
            {
                Path(prefab, "MainObj", false).SetActive(false);
            }
            // The enchant screen: its three attribute buttons, "Type" with the index that the code reads back, each with
            // its caption, bonus, level and highlight; the piece's two and three enchant stars; the materials, a grid of
            // one a line inside its vertical scroll view (a 400x600 window); a material's row, its minus button hidden
            // until one is chosen.
            foreach (GameObject prefab in Prefab("UI/UIRoot/UI Root Equip Enchant", ": NewEquipEnchant"))
            {
                IList attrs = (IList)Field(prefab, "m_EnchantAttr").GetValue(Owner(prefab, "m_EnchantAttr"));
                for (int i = 0; i < 3; i++)
                {
                    string type = "Attrs/Type" + i;
                    attrs.Add(Fill(prefab, Type.GetType("NewEquipEnchant+EnchantAttr, Game"), name => name == "m_MainObj" ? type : type + "/" + name));
                }
                Parts(prefab, "m_TwoStar", "m_Star2/Star0", "m_Star2/Star1");
                Parts(prefab, "m_OneAndThree", "m_Star3/Star0", "m_Star3/Star1", "m_Star3/Star2");
                ScrollList(prefab, "m_ScrollView", "m_Grid", 400, 1);
            }
            foreach (GameObject prefab in Prefab("UI/Enchant/NewEnchantCell", ": NewEnchantCell"))
            {
                Path(prefab, "m_Reduce", false).SetActive(false);
            }
            // The decompose pop-up, shown and hidden through the scale tween on its root, with its two material rows.
            foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/EquipDecompose", ": EquipDecompose, TweenScale"))
            {
                Object.DestroyImmediate(((Component)Field(prefab, "MainTween").GetValue(Owner(prefab, "MainTween"))).gameObject);
                Field(prefab, "MainTween").SetValue(Owner(prefab, "MainTween"), prefab.GetComponent<TweenScale>());
                Items(prefab, "m_BagItem", "BagItem0", "BagItem1");
            }
            // The pop-up that decomposes all pieces of a quality: its quality buttons, "Button" with the index that the
            // code reads back; the pieces, a grid of four a line inside its vertical scroll view (an 800x600 window); a
            // piece's cell with its tick and its enchant stars.
            foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/AllEquipDecompose", ": AllEquipDecompose"))
            {
                Make(prefab, "Buttons/Button0: UIButton", "Buttons/Button1: UIButton", "Buttons/Button2: UIButton",
                    "Buttons/Button3: UIButton", "Buttons/Button4: UIButton", "Buttons/Button5: UIButton");
                Parts(prefab, "m_EquipButton", "Buttons/Button0", "Buttons/Button1", "Buttons/Button2", "Buttons/Button3",
                    "Buttons/Button4", "Buttons/Button5");
                ScrollList(prefab, "m_scrollView", "m_Grid", 800, 4);
            }
            foreach (GameObject prefab in Prefab("UI/UIControl/ItemNew", ": ItemBagStart", "Item/Icon: UITexture", "Item/ItemNameLabel: UILabel",
                "Item/IconBG: UISprite", "Item/Frame: UISprite", "Item/Num: UILabel", "Item/DuiGou: UISprite", "Item/UseBtn"))
            {
                Parts(prefab, "m_StartSprite", "Start0/Star0", "Start0/Star1", "Start0/Star2");
                Parts(prefab, "m_StartSprite1", "Start1/Star0", "Start1/Star1");
            }
            // The furnace: eight pattern slots, each a button with its name, colours, icon, count and background; the
            // four quality tabs, "Toggle" with the number that the code reads back (1 for quality 2), each with its red
            // dot; the three material rows, "MaterialRow" with the index, each with its button; the compose button's
            // collider; the buy button on the missing-materials offer; the stove (the furnace's picture, whose material
            // the stove's shader draws; a blank one here) with its press and release bound on its button.
            GameObject combine = Resources.Load<GameObject>("UI/Panel/Combine");
            IList slots = (IList)Field(combine, "m_ItemButton").GetValue(Owner(combine, "m_ItemButton"));
            for (int i = 0; i < 8; i++)
            {
                string item = "Items/Item" + i;
                Make(combine, item + ": UIButton", item + "/Background: UISprite");
                slots.Add(Fill(combine, Type.GetType("Combine+ItemButton, Game"), name => name == "Button" ? item : item + "/" + name));
            }
            Type toggle = Type.GetType("Combine+ToggleObj, Game");
            IList toggles = (IList)Field(combine, "m_QualityClick").GetValue(Owner(combine, "m_QualityClick"));
            for (int i = 1; i <= 4; i++)
            {
                Make(combine, "Tabs/Toggle" + i + ": UIButton", "Tabs/Toggle" + i + "/RedPoint");
                object tab = Activator.CreateInstance(toggle);
                toggle.GetField("m_ToggleObj").SetValue(tab, Path(combine, "Tabs/Toggle" + i, false));
                toggles.Add(tab);
            }
            Parts(combine, "m_RedPoint", "Tabs/Toggle1/RedPoint", "Tabs/Toggle2/RedPoint", "Tabs/Toggle3/RedPoint", "Tabs/Toggle4/RedPoint");
            IList rows = (IList)Field(combine, "m_MaterialView").GetValue(Owner(combine, "m_MaterialView"));
            for (int i = 0; i < 3; i++)
            {
                string material = "Materials/MaterialRow" + i;
                rows.Add(Fill(combine, Type.GetType("Combine+MaterialView, Game"), name => name == "m_Material" ? material : material + "/" + name));
            }
            Make(combine, "Composebutton/Background: BoxCollider", "Exchange/ExchangeButton: UIButton");
            Click(Path(combine, "Exchange/ExchangeButton", false), combine.GetComponent("Combine"), "ExchangeButton");
            GameObject stove = Path(combine, "BackGroundStove", false);
            Make(stove, ": StoveShift");
            Settle(stove.transform);
            stove.GetComponent<UITexture>().material = Resources.Load<Material>("UI/Combine/Stove");
            GameObject stoveButton = ((Component)Field(stove, "stoveButtonCollider").GetValue(stove.GetComponent("StoveShift"))).gameObject;
            UIEventTrigger trigger = stoveButton.AddComponent<UIEventTrigger>();
            trigger.onPress.Add(new EventDelegate((MonoBehaviour)stove.GetComponent("StoveShift"), "onPress"));
            trigger.onRelease.Add(new EventDelegate((MonoBehaviour)stove.GetComponent("StoveShift"), "onRelease"));
            // Artifact casting: the orange pieces, a grid of four a line inside its vertical scroll view (an 800x600
            // window); the three material slots, each an icon on its slot in a grid that closes them up, with its
            // background, frame and count; the two stat rows before and after, each a caption and a value on its row;
            // a piece's cell with its background and its enchant stars.
            GameObject casting = Resources.Load<GameObject>("UI/Panel/Casting");
            ScrollList(casting, "m_ScrollView", "m_Grid", 800, 4);
            Make(casting, "Needs: UIGrid");
            foreach (string field in new string[] { "m_NeedItemIcon", "m_NeedItemBg", "m_NeedItemFram", "m_NeedItemNum" })
            {
                Slots(casting, field, "Needs/Need{0}/" + field, 3);
            }
            foreach (string field in new string[] { "m_BaseAttrName", "m_BaseAttrValue" })
            {
                Slots(casting, field, "m_BaseAttr/Row{0}/" + field, 2);
            }
            foreach (string field in new string[] { "m_NextBaseAttrName", "m_NextBaseAttrValue" })
            {
                Slots(casting, field, "m_BaseAttr/NextRow{0}/" + field, 2);
            }
            foreach (GameObject prefab in Prefab("UI/Enchant/CastingCell", ": CastingCell", "bg: UISprite", "m_Start: ItemBagStart"))
            {
                GameObject stars = Path(prefab, "m_Start", false);
                Parts(stars, "m_StartSprite", "Start0/Star0", "Start0/Star1", "Start0/Star2");
                Parts(stars, "m_StartSprite1", "Start1/Star0", "Start1/Star1");
            }
            // The refine panel: the piece to refine and the two to use up, each a cell whose parts show on its main
            // object; the bag's pieces, a grid of cells (the cell prefab: its tick, mask and enchant stars hidden until shown).
            GameObject refine = Resources.Load<GameObject>("UI/Panel/Refine");
            Make(refine, "Chosen/Cell0: RefineCell", "Chosen/Cell1: RefineCell", "Chosen/Cell2: RefineCell");
            Parts(refine, "m_Cells", "Chosen/Cell0", "Chosen/Cell1", "Chosen/Cell2");
            Set(refine, "m_CellPrefab", "asset: UI/Refine/RefineCell");
            List<GameObject> cells = new List<GameObject>(Prefab("UI/Refine/RefineCell", ": RefineCell"));
            cells.AddRange(((IList<RefineCell>)Field(refine, "m_Cells").GetValue(refine.GetComponent("Refine"))).Select(c => c.gameObject));
            foreach (GameObject cell in cells)
            {
                Settle(cell.transform);
                foreach (string part in new string[] { "m_BackColor", "m_Icon", "m_Frame" })
                {
                    Path(cell, part, false).transform.SetParent(Path(cell, "m_MainObj", false).transform, false);
                }
                foreach (string part in new string[] { "m_DuiGou", "m_Mengban", "m_Start2", "m_Start13" })
                {
                    Path(cell, part, false).SetActive(false);
                }
            }
            // The side menus of the panels the bottom menu opens, each a button "MenuItem" with the panel's index
            // (which panel each shows, by its caption, is this list's guess): Heroes, Bag, Equipment (the refine
            // panel) and Guild on the right, Quests, Mail and Forge (the furnace) on the left.
            foreach (GameObject prefab in Prefab("UI/UIRoot/UI Root PanelManager (3D)"))
            {
                Parts(prefab, "m_RighBtnList", "m_RightMenu/MenuItem 0", "m_RightMenu/MenuItem 1", "m_RightMenu/MenuItem 24",
                    "m_RightMenu/MenuItem 3");
                Parts(prefab, "m_LeftBtnList", "m_LeftMenu/MenuItem 7", "m_LeftMenu/MenuItem 4", "m_LeftMenu/MenuItem 9");
            }
            // A hero of the recruit screen's list: a toggle and a button, its portrait, weapon icon, quality frame, its
            // "recruited" caption and its new mark.
            Prefab("UI/Recruit/RecruitItem", ": UIToggle, UIButton", "HeadIcon: UITexture", "WeaponIcon: UISprite",
                "qualityBox: UISprite", "Recruited: UILabel", "NewContent");
            // The hero panel's talent button and its talent panel (hidden until shown): the four attribute buttons,
            // "Type" with the index that the code reads back, each with its selected, plain and check sprites; their
            // four levels and level-up effects; the three material slots, each an icon on its slot in a grid that closes
            // them up; the talent lists' grids; the offer to get more materials (hidden) and its two buttons. A talent
            // row of either list: its five requirements, each a count on its row beside its icon (hidden until filled).
            GameObject hero = Resources.Load<GameObject>("UI/Panel/RoleInfo");
            Make(hero, "TalentBtn: UIButton", "m_Talent: TalentPanel");
            Click(Path(hero, "TalentBtn", false), hero.GetComponent("RoleInfo"), "ShowMyTalentPanel");
            GameObject talent = Path(hero, "m_Talent", false);
            Settle(talent.transform);
            string[] types = { "Attrs/Type0", "Attrs/Type1", "Attrs/Type2", "Attrs/Type3" };
            foreach (string type in types)
            {
                Make(talent, type + "/Selected: UISprite", type + "/common: UISprite", type + "/Checkmark: UISprite");
            }
            Parts(talent, "m_Attr", types);
            Slots(talent, "m_currentLevel", "Attrs/Type{0}/Level", 4);
            Slots(talent, "m_effectIcon", "Attrs/Type{0}/Effect", 4);
            Make(talent, "Needs: UIGrid", "m_LeftTalentGrid: UIGrid", "m_TalentListGrid: UIGrid");
            foreach (string field in new string[] { "m_NeedItemIcon", "m_NeedItemBg", "m_NeedItemFram", "m_NeedItemNum" })
            {
                Slots(talent, field, "Needs/Need{0}/" + field, 3);
            }
            GameObject offer = Path(talent, "m_ChangeTheMaterialObj", false);
            foreach (string part in new string[] { "m_ChangeDes", "m_ChangeOkBtn", "m_ChangeOkLabel", "m_ChangeCloseBtn", "m_ChangeCloseLabel" })
            {
                Path(talent, part, false).transform.SetParent(offer.transform, false);
            }
            offer.SetActive(false);
            talent.SetActive(false);
            foreach (string cell in new string[] { "UI/Role/LeftTalentCell", "UI/Role/TalentCell" })
            {
                foreach (GameObject prefab in Prefab(cell, ": " + cell.Substring(cell.LastIndexOf('/') + 1)))
                {
                    Slots(prefab, "m_label", "Needs/Need{0}/Count", 5);
                    Slots(prefab, "attrIcon", "Needs/Need{0}/Icon", 5);
                    // A row shows once the code fills it.
                    for (int i = 0; i < 5; i++)
                    {
                        Path(prefab, "Needs/Need" + i, false).SetActive(false);
                    }
                }
            }
        }

        static partial void BuildGear(string scene)
        {
            if (scene == "RecruitScene")
            {
                // The recruit screen's four weapon tabs, "WeaponType" with the type that the code reads back, each with
                // its new mark; the heroes' grid inside its scroll view; the preview button and the growth preview, the
                // training result (shown and hidden through its own scale tween), each with their four stat rows.
                GameObject recruit = Path(null, "UI Root Recruit(Clone)", false);
                string[] tabs = { "WeaponType1", "WeaponType2", "WeaponType3", "WeaponType4" };
                foreach (string tab in tabs)
                {
                    Make(recruit, "Tabs/" + tab + ": TweenScale, UIButton", "Tabs/" + tab + "/NewContent: UISprite");
                }
                Parts(recruit, "m_WeaponTypeList", Array.ConvertAll(tabs, tab => "Tabs/" + tab));
                Path(recruit, "m_RoleGrid", false).transform.SetParent(Path(recruit, "m_ScrollView", false).transform, false);
                Make(recruit, "m_previewBtn: UIButton", "m_PreviewObj: UITrainPreview", "m_TrainSuccess: UITrainSuccess, TweenScale");
                Click(Path(recruit, "m_previewBtn", false), recruit.GetComponent("UIRecruit"), "Preview");
                GameObject preview = Path(recruit, "m_PreviewObj", false);
                Settle(preview.transform);
                Parts(preview, "m_OldValueLabel", "Old0", "Old1", "Old2", "Old3");
                Parts(preview, "m_CurrentLabel", "Next0", "Next1", "Next2", "Next3");
                preview.SetActive(false);
                GameObject trained = Path(recruit, "m_TrainSuccess", false);
                Settle(trained.transform);
                Set(trained, "m_MainTweenScale", "UI Root Recruit(Clone)/m_TrainSuccess");
                Parts(trained, "m_OldValue", "Old0", "Old1", "Old2", "Old3");
                Parts(trained, "m_CurrentLabel", "Now0", "Now1", "Now2", "Now3");
                trained.SetActive(false);
                // The 3D show of the chosen hero: one scene set (the melee one), its hero's stand and three enemy stands.
                Make(null, "ShowScene: ShowScene", "ShowScene/Melee/Info", "ShowScene/Melee/ActorPos");
                ShowScene show = Path(null, "ShowScene", false).GetComponent<ShowScene>();
                ShowScene.SceneInfo set = new ShowScene.SceneInfo();
                set.mode = ShowScene.Mode.Melee;
                set.Info = Path(null, "ShowScene/Melee/Info", false);
                set.ActorPos = Path(null, "ShowScene/Melee/ActorPos", false);
                set.EnemyPosList = new List<GameObject>();
                for (int i = 0; i < 3; i++)
                {
                    set.EnemyPosList.Add(Path(null, "ShowScene/Melee/EnemyPos" + i, true));
                }
                show.m_SceneInfoList.Add(set);
                show.m_currSceneInfo = new ShowScene.SceneInfo();
            }
            if (scene == "MainCity" || scene == "DJC_day")
            {
                // The pop-up of a piece shown in the chat feed (hidden until a row that carries one is tapped): its two
                // and three enchant stars, its five gem slots (each an icon on its slot) and its suit's five pieces.
                Make(null, "UIMainCity/m_ChatEquipMenu: ChatEquipMenu");
                GameObject menu = Path(null, "UIMainCity/m_ChatEquipMenu", false);
                Parts(menu, "m_StarList2", "m_Star2/Star0", "m_Star2/Star1");
                Parts(menu, "m_StarList13", "m_Star13/Star0", "m_Star13/Star1", "m_Star13/Star2");
                Parts(menu, "m_BaoshiList", "Gems/Gem0/Icon", "Gems/Gem1/Icon", "Gems/Gem2/Icon", "Gems/Gem3/Icon", "Gems/Gem4/Icon");
                Parts(menu, "m_SuitSingleName", "Suit/Piece0", "Suit/Piece1", "Suit/Piece2", "Suit/Piece3", "Suit/Piece4");
                menu.SetActive(false);
            }
        }

        // A list inside its vertical scroll view (a window of the width by 600): the grid moved under the view, so many
        // cells a line, each line 100 high.
        static void ScrollList(GameObject go, string scroll, string grid, int width, int perLine)
        {
            GameObject view = Path(go, scroll, false);
            view.AddComponent<UIPanel>().SetRect(0, 0, width, 600);
            view.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            Path(go, grid, false).transform.SetParent(view.transform, false);
            view.transform.Find(grid).GetComponent<UIGrid>().maxPerLine = perLine;
            view.transform.Find(grid).GetComponent<UIGrid>().cellHeight = 100;
        }

        // One of the code's serializable items: each GameObject field the object at the path that the field's name
        // gives, each component field that component on it (objects made when missing).
        static object Fill(GameObject go, Type type, Func<string, string> path)
        {
            object item = Activator.CreateInstance(type);
            foreach (FieldInfo r in type.GetFields())
            {
                if (r.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(r.FieldType))
                {
                    GameObject part = Path(go, path(r.Name), true);
                    r.SetValue(item, r.FieldType == typeof(GameObject) ? part : (object)part.GetComponent(r.FieldType));
                }
            }
            return item;
        }
    }
}
