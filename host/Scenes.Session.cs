// The start (no Unity counterpart): the session's part of the scenes and prefabs (login forms, language, loading,
// log out and the back key, the GM console, the main city's HUD and announcements), as the missing scene and prefab
// files held them. Helpers and line format: Scenes.cs.
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        static partial void ShapeSessionPrefabs()
        {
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
                    break;
            }
        }
    }
}
