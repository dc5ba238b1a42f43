// The start (no Unity counterpart): the session's part of the scenes and prefabs (login forms, language, loading,
// log out and the back key, the GM console, the main city's HUD and announcements), as the missing scene and prefab
// files held them. Helpers and line format: Scenes.cs.
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        static partial void ShapeSessionPrefabs()
        {
            // The team level-up pop-up: it opens by its scale, and the opening's end (flagDidOpen) brings in its figures,
            // the level first, then the stamina; its close button.
            foreach (GameObject prefab in Prefab("UI/Util/UI Root Lvlup", ": TeamLvUp, TweenScale", "CloseBtn: UIButton"))
            {
                TeamLvUp lvUp = prefab.GetComponent<TeamLvUp>();
                TweenScale open = prefab.GetComponent<TweenScale>();
                open.from = Vector3.one * 0.01f;
                open.duration = 0.3f;
                open.onFinished.Add(new EventDelegate(lvUp, "flagDidOpen"));
                Click(Path(prefab, "CloseBtn", false), lvUp, "close");
                lvUp.slowWidgets.AddRange(new UIWidget[] { lvUp.m_TitleLabel, lvUp.newLvl });
                lvUp.fastWidgets.AddRange(new UIWidget[] { lvUp.currentStamina, lvUp.newStamina, lvUp.currentMaxStamina, lvUp.newMaxStamina });
            }
            // Another player's hero panel (OtherRoleInfo): its growth values, each in a row beside its caption "Attr"; its
            // six gear slots (weapon to necklace), each a button named by its index holding the piece's icon, frame,
            // background and level, and its enchant stars (one or three, or two); its skill button and skill panel
            // (NewRoleSkill: seven skill icons with their levels, the heroes' portraits, the skill's info) with a close
            // button; its talent button, the talent panel (OtherTalentPanel) on m_Talent with its close button.
            GameObject other = Resources.Load<GameObject>("UI/Panel/OtherRoleInfo");
            Component otherInfo = other.GetComponent("OtherRoleInfo");
            foreach (string growth in new string[] { "m_hpGrowth", "m_phyAttOrMagGrowth", "m_phyDefGrowth", "m_magDefGrowth", "m_growth" })
            {
                Make(other, growth + "Row/Attr: UILabel");
                other.transform.Find(growth).SetParent(other.transform.Find(growth + "Row"), false);
            }
            List<OtherRoleInfo.EquipIcon> gear = new List<OtherRoleInfo.EquipIcon>();
            for (int i = 0; i < 6; i++)
            {
                string slot = "EquipBG" + i;
                Make(other, slot + "/IconObj/equipFrame: UISprite", slot + "/IconObj/equipBG: UISprite", slot + "/IconObj/level: UILabel",
                    slot + "/IconObj/equipIcon: UITexture");
                OtherRoleInfo.EquipIcon icon = new OtherRoleInfo.EquipIcon();
                icon.equipButton = Path(other, slot, false);
                icon.IconObj = Path(other, slot + "/IconObj", false);
                icon.equipFrame = Path(other, slot + "/IconObj/equipFrame", false).GetComponent<UISprite>();
                icon.equipBG = Path(other, slot + "/IconObj/equipBG", false).GetComponent<UISprite>();
                icon.level = Path(other, slot + "/IconObj/level", false).GetComponent<UILabel>();
                icon.equipIcon = Path(other, slot + "/IconObj/equipIcon", false).GetComponent<UITexture>();
                icon.AllStart = Path(other, slot + "/AllStart", true);
                icon.Start0 = Path(other, slot + "/AllStart/Start0", true);
                icon.Start1 = Path(other, slot + "/AllStart/Start1", true);
                for (int star = 0; star < 3; star++)
                {
                    Make(other, slot + "/AllStart/Start0/Star" + star + ": UISprite");
                    icon.m_StartSprite.Add(Path(other, slot + "/AllStart/Start0/Star" + star, false));
                    icon.m_StartSpriteOneAndThird.Add(icon.m_StartSprite[star].GetComponent<UISprite>());
                }
                for (int star = 0; star < 2; star++)
                {
                    Make(other, slot + "/AllStart/Start1/Star" + star + ": UISprite");
                    icon.m_StartTwo.Add(Path(other, slot + "/AllStart/Start1/Star" + star, false).GetComponent<UISprite>());
                }
                gear.Add(icon);
            }
            Field(other, "m_RoleEquipList").SetValue(otherInfo, gear);
            Make(other, "SkillBtn: UIButton", "m_SkillPanel/NewRoleSkill: NewRoleSkill", "m_SkillPanel/CloseBtn: UIButton", "TalentBtn: UIButton",
                "m_Talent: OtherTalentPanel");
            Click(Path(other, "SkillBtn", false), otherInfo, "showSkillPanel");
            Click(Path(other, "m_SkillPanel/CloseBtn", false), otherInfo, "hideSkillPanel");
            Click(Path(other, "TalentBtn", false), otherInfo, "ShowMyTalentPanel");
            GameObject newSkills = Path(other, "m_SkillPanel/NewRoleSkill", false);
            Settle(newSkills.transform);
            for (int i = 0; i < 7; i++)
            {
                Make(newSkills, "icons" + i + ": UITexture, NewSwitchIcon", "levelLabels" + i + ": UILabel");
            }
            Slots(newSkills, "icons", 7);
            Slots(newSkills, "levelLabels", 7);
            GameObject talents = Path(other, "m_Talent", false);
            Settle(talents.transform);
            Slots(talents, "m_currentLevel", 4);
            Click(Path(talents, "m_CloseBtn", false).AddComponent<UIButton>().gameObject, otherInfo, "HideMyTalent");
            Prefab("UI/Skill/NewcharPortraitButton", ": NewcharPortraitButton");
            // The new activities' list (its rows on a grid in a scroll view, shown with its main object) and a row.
            foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/NewActivity", ": newActivity"))
            {
                prefab.transform.Find("m_Scroll").SetParent(prefab.transform.Find("m_MainObj"), false);
                prefab.transform.Find("m_Grid").SetParent(prefab.transform.Find("m_MainObj/m_Scroll"), false);
                prefab.transform.Find("m_close").SetParent(prefab.transform.Find("m_MainObj"), false);
            }
            Prefab("UI/UIRoot/BagClickProfab/NewActivityCell", ": newActivityCell");
            // The new-hero notice: its recruit button (enabled once it has faded in) goes to the recruit scene; a tap
            // on its mask hides it.
            foreach (GameObject prefab in Prefab("UI/Util/HeroUnlockedPrompt", ": HeroUnlockPrompt, UIPanel",
                "GotoButtonCollider: UIButton", "MaskCollider: UIButton"))
            {
                Component prompt = prefab.GetComponent("HeroUnlockPrompt");
                Click(Path(prefab, "GotoButtonCollider", false), prompt, "GotoRecruitScene");
                Click(Path(prefab, "MaskCollider", false), prompt, "Hide");
            }
        }

        // The network wait's picture, background and bubble are parts of its main object: they show while it shows (the
        // background and bubble once the wait has lasted its time).
        static void WaitParts()
        {
            foreach (string part in new string[] { "WriteObj", "BG", "QiPao" })
            {
                Path(null, "WaitNetWork/" + part, false).transform.SetParent(Path(null, "WaitNetWork/MainObj", false).transform, false);
            }
        }

        static partial void BuildSession(string scene)
        {
            switch (scene)
            {
                case "update":
                    // The device's back key, heard in every scene from the first one on.
                    Make(null, "AndroidKeyReceiver");
                    break;
                case "login":
                    // Quick login beside Enter Game: its button hands itself to UILogin.QuickLogin.
                    GameObject quick = Path(null, "UILogin/LoginPanel/QuickLogin", true);
                    quick.AddComponent<UIButton>();
                    UILogin login = Path(null, "UILogin", false).GetComponent<UILogin>();
                    quick.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => login.QuickLogin(quick)));
                    // The language list: the current language's picture opens and closes it; it slides (its tween's end
                    // lets the next tap through); each entry, with its check sign, chooses its language.
                    Make(null, "LanguageSelect/SelectTexture: UIButton", "LanguageSelect/List: TweenPosition",
                        "LanguageSelect/List/En: UIButton", "LanguageSelect/List/TC: UIButton", "LanguageSelect/List/Thai: UIButton");
                    foreach (string[] entry in new string[][] { new[] { "SCObject", "List" }, new[] { "EnSign", "List/En" },
                        new[] { "TCSign", "List/TC" }, new[] { "ThaiSign", "List/Thai" }, new[] { "SCSign", "List/SCObject" } })
                    {
                        Path(null, "LanguageSelect/" + entry[0], false).transform.SetParent(Path(null, "LanguageSelect/" + entry[1], false).transform, false);
                    }
                    Make(null, "LanguageSelect/List/SCObject: UIButton");
                    TweenPosition slide = Path(null, "LanguageSelect/List", false).GetComponent<TweenPosition>();
                    slide.enabled = false;
                    slide.duration = 0.2f;
                    slide.to = new Vector3(0f, -100f, 0f);
                    slide.onFinished.Add(new EventDelegate(Path(null, "LanguageSelect", false).GetComponent<LanguageSelect>(), "Event_AnimationEnd"));
                    Click("LanguageSelect/SelectTexture", "LanguageSelect", "ClickSelsetedButton");
                    Click("LanguageSelect/List/En", "LanguageSelect", "ChooseEn");
                    Click("LanguageSelect/List/TC", "LanguageSelect", "ChooseTC");
                    Click("LanguageSelect/List/SCObject", "LanguageSelect", "ChooseSC");
                    Click("LanguageSelect/List/Thai", "LanguageSelect", "ChooseThai");
                    WaitParts();
                    break;
                case "MainCity":
                case "DJC_day":
                    // The GM console, hidden until its entry button (shown when the launch conf allows GM) opens it: the
                    // command field whose text is GMLabel, the send and back buttons, and the GM quick buttons, each
                    // named by its GMTYPE number (1 team exp ... 8 runes).
                    Make(null, "UIMainCity/GMuiRoot: GM", "UIMainCity/GMuiRoot/GMInput: UIInput");
                    foreach (string part in new string[] { "GMButton", "GMBack" })
                    {
                        Path(null, "UIMainCity/" + part, false).transform.SetParent(Path(null, "UIMainCity/GMuiRoot", false).transform, false);
                    }
                    UIInput command = Path(null, "UIMainCity/GMuiRoot/GMInput", false).GetComponent<UIInput>();
                    Object.DestroyImmediate(command.label.gameObject);
                    command.label = Path(null, "UIMainCity/GMLabel", false).GetComponent<UILabel>();
                    command.label.transform.SetParent(command.transform, false);
                    List("UIMainCity/GMuiRoot", "m_ButtonList", "1", "2", "3", "4", "5", "6", "7", "8");
                    Path(null, "UIMainCity/GMuiRoot", false).SetActive(false);
                    // The bottom menu's layout (DownMenuItems): its twelve buttons by menu number (6 unused), seven slots in
                    // the row and four in the column (the main layout puts buttons 10 and 11 in the column's third and
                    // fourth). The fold button slides them out and back (m_TweenPos, the first-charge button at 11) while
                    // its arrow turns (m_TweenRot), whose end hides the buttons that slid out.
                    GameObject city = Path(null, "UIMainCity", false);
                    Make(city, ": DownMenuItems");
                    DownMenuItems menu = city.GetComponent<DownMenuItems>();
                    foreach (Transform[] blanks in new Transform[][] { menu.buttons, menu.horizontalButtonPositions, menu.verticalButtonPositions })
                    {
                        foreach (Transform blank in blanks)
                        {
                            Object.DestroyImmediate(blank.gameObject);
                        }
                    }
                    Slots(city, "buttons", "MenuItem {0}", 12);
                    Slots(city, "horizontalButtonPositions", "MenuRow/Slot{0}", 7);
                    Slots(city, "verticalButtonPositions", "MenuColumn/Slot{0}", 4);
                    // Where the slots sit (guessed: a row along the bottom, a column at the right).
                    for (int i = 0; i < 7; i++)
                    {
                        menu.horizontalButtonPositions[i].localPosition = new Vector3(-360f + 120f * i, -300f, 0f);
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        menu.verticalButtonPositions[i].localPosition = new Vector3(560f, -180f + 120f * i, 0f);
                    }
                    Slots(city, "m_TweenPos", "MenuItem {0}", 12);
                    Slots(city, "m_TweenRot", "m_Fold", 1);
                    UIMainCity hud = city.GetComponent<UIMainCity>();
                    foreach (UITweener tween in new List<UITweener>(hud.m_TweenPos) { hud.m_TweenRot[0] })
                    {
                        tween.enabled = false;
                        tween.duration = 0.3f;
                    }
                    hud.m_TweenRot[0].onFinished.Add(new EventDelegate(hud, "MenuItemHideTweenOver"));
                    // The network wait, shown while a request waits for its answer.
                    Make(null, "WaitNetWork");
                    Path(null, "WaitNetWork/MainObj", false).SetActive(false);
                    WaitParts();
                    break;
            }
        }
    }
}
