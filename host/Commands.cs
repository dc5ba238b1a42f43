// The start (no Unity counterpart): the console that stands for the device's screen and touch. A command taps an
// object as NGUI's UICamera delivers a touch (or, for a scene object with a collider and no widget, as a finger on the
// screen at the object's point through the camera that shows it), pinches two fingers on the screen, types into a
// UIInput, waits, or prints what the screen holds.
//   tap <object path>            type <object path> <text>      wait <seconds>
//   dump [object path]           scene                          quit
//   key <KeyCode>                a device key pressed and released (the back key is Escape)
//   tap <object path> <x> <y>    a scene object touched at that point of the screen (pixels from the bottom left)
//   type <object path> "<text>"  a text in quotes may hold spaces
// A dump line shows a grid cell's place in its grid, a world object's position in the world (and a camera's part of the
// screen when it draws into a part), an image effect that is on.
// An object path is root/child/child as GameObject.Find takes it, among the active objects. '#' starts a comment line.
//   pinch <factor>               two fingers drawn apart (or together, below 1); a world camera dumps its position too
//   press <object path>, lift    a finger put down on a widget or a scene object and held there (a long press), then
//                                lifted; "press <object path> <x> <y>" on a scene object at that point of the screen
using System;
using System.Globalization;
using System.Reflection;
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
                    return Tap(player, rest);
                case "press":
                    return Press(player, rest);
                case "lift":
                    return Lift(player);
                case "type":
                    return Type(rest);
                case "pinch":
                    return Pinch(player, rest);
                case "wait":
                    player.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    return string.Empty;
                case "dump":
                    return Dump(rest);
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(rest, out key))
                    {
                        return "no key " + rest;
                    }
                    Input.SetKey(key, true);
                    player.Frame();
                    Input.SetKey(key, false);
                    return string.Empty;
                case "scene":
                    return Application.loadedLevelName;
                case "quit":
                    Application.Quit();
                    return string.Empty;
            }
            return "unknown command: " + verb;
        }

        static string Tap(Player player, string rest)
        {
            Vector2? point;
            string path = PathAndPoint(rest, out point);
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                return "no active object " + path;
            }
            Collider collider = WorldCollider(go);
            if (collider != null)
            {
                return TapWorld(player, go, collider, path, false, point);
            }
            if (point != null)
            {
                return "no scene object " + path;
            }
            return UICamera.Tap(go) ? string.Empty : "the tap missed " + path;
        }

        // "<path> <x> <y>": when the last two words are numbers, the path before them and that point of the screen.
        static string PathAndPoint(string rest, out Vector2? point)
        {
            point = null;
            string[] words = rest.Split(' ');
            float x, y;
            if (words.Length >= 3 && float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                point = new Vector2(x, y);
                return string.Join(" ", words, 0, words.Length - 2).TrimEnd();
            }
            return rest;
        }

        // The touch that "press" holds on a widget until "lift" (null when none, or when the finger is on a scene object).
        static UICamera.MouseOrTouch s_Pressed;

        // "press <path>": a finger put down on a scene object (as a tap's) or a widget (as UICamera.Press) and held there
        // until "lift".
        static string Press(Player player, string rest)
        {
            Vector2? point;
            string path = PathAndPoint(rest, out point);
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                return "no active object " + path;
            }
            Collider collider = WorldCollider(go);
            if (collider != null)
            {
                return TapWorld(player, go, collider, path, true, point);
            }
            UICamera.MouseOrTouch touch = point == null ? UICamera.Press(go) : null;
            if (touch == null)
            {
                return "the press missed " + path;
            }
            s_Pressed = touch;
            return string.Empty;
        }

        // "lift": the held finger lifted: off a widget as UICamera.Release, else off the screen.
        static string Lift(Player player)
        {
            if (s_Pressed == null)
            {
                Input.SetTouch(0, false, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                player.Frame();
                return string.Empty;
            }
            UICamera.MouseOrTouch touch = s_Pressed;
            s_Pressed = null;
            UICamera.Release(touch.current, touch);
            return string.Empty;
        }

        // The enabled collider of a scene object that NGUI's touch does not reach: no widget, nothing that hears a press
        // or click.
        static Collider WorldCollider(GameObject go)
        {
            Collider found = null;
            foreach (Component c in go.GetComponents<Component>())
            {
                Type type = c.GetType();
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                if (c is UIWidget || type.GetMethod("OnClick", flags) != null || type.GetMethod("OnPress", flags) != null)
                {
                    return null;
                }
                if (found == null && c is Collider && ((Collider)c).enabled)
                {
                    found = (Collider)c;
                }
            }
            return found;
        }

        // A finger put down on the screen at the object's point (or at the given point of the screen), seen through the
        // camera that shows it (the world's, not NGUI's: the topmost of those whose view holds the point and whose mask
        // its layer, the main camera first among equals; an NGUI camera that also shows a 3D scene only where no world
        // camera shows the object), and lifted the frame after (unless held); the scene's scripts pick it (their rays)
        // as on the device. Misses when no camera shows the object or another collider covers it there.
        static string TapWorld(Player player, GameObject go, Collider collider, string path, bool hold, Vector2? point)
        {
            Vector3 center = collider.bounds.center;
            Camera camera = null;
            bool cameraUi = false;
            foreach (Camera c in Camera.allCameras)
            {
                Vector3 v = c.WorldToViewportPoint(center);
                if (point != null)
                {
                    Rect r = c.pixelRect;
                    v = new Vector3((point.Value.x - r.x) / r.width, (point.Value.y - r.y) / r.height, float.PositiveInfinity);
                }
                bool ui = c.GetComponents<UICamera>().Length != 0;
                bool shows = c.gameObject.activeInHierarchy
                    && (c.cullingMask & (1 << go.layer)) != 0 && v.z > c.nearClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
                if (shows && (camera == null || (cameraUi && !ui) || (cameraUi == ui && (c.depth > camera.depth
                    || (c.depth == camera.depth && c.CompareTag("MainCamera"))))))
                {
                    camera = c;
                    cameraUi = ui;
                }
            }
            if (camera == null)
            {
                return "no camera shows " + path;
            }
            Vector3 screen = point != null ? (Vector3)point.Value : camera.WorldToScreenPoint(center);
            RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(screen), float.PositiveInfinity, camera.cullingMask);
            Input.SetTouch(0, true, new Vector2(screen.x, screen.y));
            player.Frame();
            if (!hold)
            {
                Input.SetTouch(0, false, new Vector2(screen.x, screen.y));
                player.Frame();
            }
            return hits.Length > 0 && hits[0].collider == collider ? string.Empty : "the tap missed " + path;
        }

        // "pinch <factor>": two fingers put down about the screen's middle, a quarter of its height apart, spread to
        // that many times their distance (drawn together below 1) over five frames, then lifted.
        static string Pinch(Player player, string rest)
        {
            float factor = float.Parse(rest, CultureInfo.InvariantCulture);
            Vector2 middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
            float half = Screen.height / 8f;
            for (int i = 0; i <= 5; i++)
            {
                Vector2 apart = new Vector2(half * (1f + (factor - 1f) * i / 5f), 0f);
                Input.SetTouch(0, true, middle - apart);
                Input.SetTouch(1, true, middle + apart);
                player.Frame();
            }
            Input.SetTouch(1, false, middle);
            Input.SetTouch(0, false, middle);
            player.Frame();
            return string.Empty;
        }

        // "type <path> <text>": the text is the last word, the path what comes before it; a text in quotes (from the first
        // ' "' to the closing quote at the end) may hold spaces, and "" types an empty text.
        static string Type(string rest)
        {
            int space = rest.LastIndexOf(' ');
            int quote = rest.IndexOf(" \"");
            bool quoted = rest.EndsWith("\"") && quote >= 0 && quote + 2 < rest.Length;
            if (quoted)
            {
                space = quote;
            }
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
            input.value = quoted ? text.Substring(1, text.Length - 2) : text;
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
            else if (WorldCollider(t.gameObject) != null || (Get<Camera>(t.gameObject) != null && Get<UICamera>(t.gameObject) == null))
            {
                // An object of the world that a tap picks, or a camera that shows the world: where it stands.
                sb.Append(string.Format(CultureInfo.InvariantCulture, " @({0:0.##}, {1:0.##}, {2:0.##})", t.position.x, t.position.y, t.position.z));
                Camera camera = Get<Camera>(t.gameObject);
                if (camera != null && (camera.rect.x != 0f || camera.rect.y != 0f || camera.rect.width != 1f || camera.rect.height != 1f))
                {
                    // A camera that draws into a part of the screen: that part (x, y, width, height; the whole is 0, 0, 1, 1).
                    Rect r = camera.rect;
                    sb.Append(string.Format(CultureInfo.InvariantCulture, " rect({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r.x, r.y, r.width, r.height));
                }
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
            if (c is PostProcessBase)
            {
                // An image effect on a camera: "on" while it works on the camera's picture.
                return ((PostProcessBase)c).enabled ? " on" : string.Empty;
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
