/*
 * Runs the host's text commands against the live scenes. Run splits a line into words, drops
 * blanks and # comments, and makes sure a frame has run before Execute dispatches on the first
 * word. Input commands find an object by name or path and either deliver pointer events to the
 * nearest ancestor that handles them or change key and axis state; most then advance a frame.
 * screen prints the active hierarchy with component values, and names that are not built in fall
 * through to the extra table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The typed commands of the host, one a line (see the README).</summary>
    public class Commands
    {
        /// <summary>Commands that other parts of the host add (the battle's stick).</summary>
        public static readonly Dictionary<string, Func<string[], string>> extra = new Dictionary<string, Func<string[], string>>();

        /// <summary>
        /// Returns null for a blank line, a comment or a command that succeeds quietly; otherwise
        /// it returns text to show.
        /// </summary>
        public string Run(string line)
        {
            // Runs of spaces count as one separator, so "click  Canvas/Back" has two words, and a
            // path cannot contain a space.
            string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) return null;
            // The scene's Start runs before the first thing a player does.
            if (Time.frameCount == 0) Engine.RunFrames(1);
            string output = Execute(a);
            return output;
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same under every locale; a malformed number
        /// throws FormatException.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        string Execute(string[] a)
        {
            // Each case reads its arguments by position, so a command must supply all of them.
            switch (a[0])
            {
                case "wait": Engine.RunSeconds(F(a[1])); return null;
                case "frames": Engine.RunFrames(int.Parse(a[1])); return null;
                // click sends down, up and click in that order, while down and up send one event
                // each, so "down", "wait", "up" holds the pointer across the wait.
                case "click": return Pointer(a[1], true, true, true);
                case "down": return Pointer(a[1], true, false, false);
                case "up": return Pointer(a[1], false, true, false);
                case "drag": return Drag(a[1], F(a[2]), F(a[3]));
                // The text is every word after the path rejoined with single spaces, so "type Name
                // a  b" sets "a b".
                case "type": return Type(a[1], string.Join(" ", a.Skip(2)));
                // A key press lasts one frame: press, run a frame, release, run a frame.
                case "key": Input.PressKey(Key(a[1])); Engine.RunFrames(1); Input.ReleaseKey(Key(a[1])); Engine.RunFrames(1); return null;
                case "hold": Input.PressKey(Key(a[1])); Engine.RunFrames(1); return null;
                case "release": Input.ReleaseKey(Key(a[1])); Engine.RunFrames(1); return null;
                // axis only sets the value; no frame runs until a later command runs one.
                case "axis": Input.SetAxis(a[1], F(a[2])); return null;
                case "screen": return Screen(a.Length > 1 ? a[1] : null);
                case "scene": return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            }
            // Built-in names are matched first, so an extra entry with the same name is never
            // reached; the handler receives the whole word array, command name included.
            if (extra.TryGetValue(a[0], out var command)) return command(a);
            return "unknown command: " + a[0];
        }

        /// <summary>
        /// The match is case-insensitive, so "space" and "Space" both give KeyCode.Space; an
        /// unknown name throws ArgumentException.
        /// </summary>
        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

        /// <summary>An object by "/"-separated path from a root, or the first active object of that name.</summary>
        public static GameObject Find(string path)
        {
            // A bare name goes to GameObject.Find, which sees only active objects; a path is
            // resolved from a named root instead.
            GameObject go = path.Contains("/") ? FindPath(path) : GameObject.Find(path);
            return go;
        }
        static GameObject FindPath(string path)
        {
            // For "Canvas/Heroes/0", an active root named Canvas is found and Transform.Find
            // resolves "Heroes/0" below it; several roots with that name are tried in turn.
            string first = path.Split('/')[0];
            foreach (GameObject root in Engine.Roots)
            {
                if (root.name != first || !root.activeSelf) continue;
                Transform t = root.transform.Find(path.Substring(first.Length + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        static GameObject Target<T>(GameObject go) where T : IEventSystemHandler
        {
            // Walks up from the object through its parents and returns the first one carrying a
            // component that implements T, so clicking a button's label reaches the Button above
            // it.
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<Component>().Any(c => c is T)) return t.gameObject;
            return null;
        }

        static string Pointer(string path, bool down, bool up, bool click)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy) return "no active object " + path;
            var data = new PointerEventData(EventSystem.current) { position = Center(go) };
            if (down) Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            if (up) Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
            if (click) Send<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick(d));
            // One frame runs after delivery, as with the other input commands.
            Engine.RunFrames(1);
            return null;
        }

        static void Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            GameObject target = Target<T>(go);
            if (target != null) ExecuteEvents.Execute(target, data, call);
        }

        static Vector2 Center(GameObject go)
        {
            Camera cam = Camera.main;
            // UI objects use their world position directly as the screen point; other objects are
            // projected through Camera.main, and without a main camera their raw position is used.
            return go.transform is RectTransform || cam == null ? (Vector2)go.transform.position : (Vector2)cam.WorldToScreenPoint(go.transform.position);
        }

        static string Drag(string path, float dx, float dy)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy) return "no active object " + path;
            // The whole drag is one step: begin, drag and end all receive the same data, placed at
            // the centre plus the offset, with that offset as the delta.
            var data = new PointerEventData(EventSystem.current) { position = Center(go) + new Vector2(dx, dy), delta = new Vector2(dx, dy), dragging = true };
            Send<IBeginDragHandler>(go, data, (h, d) => h.OnBeginDrag(d));
            Send<IDragHandler>(go, data, (h, d) => h.OnDrag(d));
            Send<IEndDragHandler>(go, data, (h, d) => h.OnEndDrag(d));
            Engine.RunFrames(1);
            return null;
        }

        static string Type(string path, string text)
        {
            GameObject go = Find(path);
            // Only an InputField on the object itself counts, not one on a parent or child.
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null) return "no input field " + path;
            field.text = text;
            field.EndEdit();
            Engine.RunFrames(1);
            return null;
        }

        /// <summary>The active objects under path (all roots by default): name, components, texts, values.</summary>
        public static string Screen(string path)
        {
            var sb = new StringBuilder();
            // With no path, every root is printed, and Print skips the inactive ones.
            if (path == null) foreach (GameObject root in Engine.Roots) Print(root, 0, sb);
            else
            {
                GameObject go = Find(path);
                if (go == null) return "no object " + path;
                Print(go, 0, sb);
            }
            return sb.ToString().TrimEnd();
        }

        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            // An inactive object is left out together with its whole subtree, even children that
            // are active themselves.
            if (!go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            var parts = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Transform _: continue;
                    case Text t: parts.Add("Text \"" + t.text + "\""); break;
                    case InputField f: parts.Add("InputField \"" + f.text + "\""); break;
                    case Slider s: parts.Add("Slider " + s.value.ToString(CultureInfo.InvariantCulture)); break;
                    // The sprite name appears only when one is set and the fill only below 1, so a
                    // full Image with no sprite prints just "Image".
                    case Image i: parts.Add("Image" + (i.sprite != null ? " " + i.sprite.name : "") + (i.fillAmount < 1f ? " fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "")); break;
                    case CanvasGroup g: parts.Add("CanvasGroup alpha " + g.alpha.ToString(CultureInfo.InvariantCulture)); break;
                    case Toggle tg: parts.Add("Toggle " + (tg.isOn ? "on" : "off")); break;
                    default: parts.Add(c.GetType().Name); break;
                }
            }
            // Positions appear only for non-UI objects away from the origin, with at most two
            // decimals: the red spawn prints "PlayerSpawnPointRed [at (-3, 0, 0)]".
            if (!(go.transform is RectTransform))
            {
                Vector3 p = go.transform.position;
                if (p != Vector3.zero) parts.Add(string.Format(CultureInfo.InvariantCulture, "at ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
            }
            if (parts.Count > 0) sb.Append(" [").Append(string.Join(", ", parts)).Append(']');
            sb.AppendLine();
            // Each level of children is indented two more spaces.
            foreach (Transform child in go.transform) Print(child.gameObject, depth + 1, sb);
        }
    }
}
