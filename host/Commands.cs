// The start (no Unity counterpart): the console that stands for the device's screen and touch. A command taps an
// object as NGUI's UICamera delivers a touch, types into a UIInput, waits, or prints what the screen holds.
//   tap <object path>            type <object path> <text>      wait <seconds>
//   dump [object path]           scene                          quit
// An object path is root/child/child as GameObject.Find takes it, among the active objects. '#' starts a comment line.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Commands
    {
        /// <summary>
        /// Runs one command line and returns what it prints (empty for none).
        /// </summary>
        public static string Execute(Player player, string line)
        {
            line = line.Trim();
            if (line.StartsWith("#"))
            {
                return string.Empty;
            }
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "":
                    return string.Empty;
                case "tap":
                    return Tap(rest);
                case "type":
                    return Type(rest);
                case "wait":
                    player.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    return string.Empty;
                case "dump":
                    return Dump(rest);
                case "scene":
                    return Application.loadedLevelName;
                case "quit":
                    Application.Quit();
                    return string.Empty;
            }
            return "unknown command: " + verb;
        }

        static string Tap(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                return "no active object " + path;
            }
            return UICamera.Tap(go) ? string.Empty : "the tap missed " + path;
        }

        // "type <path> <text>": the text is the last word, the path what comes before it; "" types an empty text.
        static string Type(string rest)
        {
            int space = rest.LastIndexOf(' ');
            if (space < 0)
            {
                return "type <object path> <text>";
            }
            string path = rest.Substring(0, space);
            GameObject go = GameObject.Find(path);
            UIInput input = go == null ? null : Get<UIInput>(go);
            if (input == null)
            {
                return "no active input " + path;
            }
            string text = rest.Substring(space + 1);
            input.value = text == "\"\"" ? string.Empty : text;
            return string.Empty;
        }

        static string Dump(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path.Length > 0)
            {
                GameObject go = GameObject.Find(path);
                if (go == null)
                {
                    return "no active object " + path;
                }
                Dump(go.transform, 0, sb);
            }
            else
            {
                foreach (GameObject root in EngineHost.Roots())
                {
                    if (root.activeInHierarchy)
                    {
                        Dump(root.transform, 0, sb);
                    }
                }
            }
            return sb.ToString().TrimEnd();
        }

        // One line an active object: its name, its components and what they show, then its active children.
        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                if (c is Transform)
                {
                    continue;
                }
                sb.Append(" [").Append(c.GetType().Name).Append(Shows(c)).Append(']');
            }
            if (t.parent != null && (Get<UIGrid>(t.parent.gameObject) != null || Get<UITable>(t.parent.gameObject) != null))
            {
                // A cell of a grid or table: where the layout put it.
                sb.Append(string.Format(CultureInfo.InvariantCulture, " @({0}, {1})", t.localPosition.x, t.localPosition.y));
            }
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    Dump(child, depth + 1, sb);
                }
            }
        }

        static string Shows(Component c)
        {
            if (c is UILabel)
            {
                return " \"" + ((UILabel)c).text + "\"";
            }
            if (c is UISprite)
            {
                return " " + ((UISprite)c).spriteName;
            }
            if (c is UITexture)
            {
                Texture tex = ((UITexture)c).mainTexture;
                return tex == null ? string.Empty : " " + tex.name;
            }
            if (c is UIInput)
            {
                return " \"" + ((UIInput)c).value + "\"";
            }
            if (c is UIToggle)
            {
                return " " + ((UIToggle)c).value;
            }
            if (c is UIProgressBar)
            {
                return " " + ((UIProgressBar)c).value.ToString(CultureInfo.InvariantCulture);
            }
            if (c is UIPopupList)
            {
                return " \"" + ((UIPopupList)c).value + "\"";
            }
            if (c is EasyFontTextMesh)
            {
                return " \"" + ((EasyFontTextMesh)c).Text + "\"";
            }
            if (c is AudioSource)
            {
                AudioSource source = (AudioSource)c;
                return source.isPlaying ? " " + source.clip.name : string.Empty;
            }
            return string.Empty;
        }

        // The component when the object has it (GetComponent would add it to a scene object).
        static T Get<T>(GameObject go) where T : Component
        {
            T[] found = go.GetComponents<T>();
            return found.Length > 0 ? found[0] : null;
        }
    }
}
