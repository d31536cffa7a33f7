// The host's UI commands (click, press, release, toggle, slide, type, show, find): the player's finger on the screen.
// Paths are names from a root joined by '/'. Success prints nothing beyond what the game logs;
// a failure prints one line starting with "error:".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class UiCommands
    {
        /// <summary>Runs one typed UI command; false when the verb is not a UI command.</summary>
        public static bool Handle(string verb, string rest, TextWriter output)
        {
            rest = rest == null ? string.Empty : rest.Trim();
            switch (verb)
            {
                case "click":
                case "press":
                case "release": Click(Unquote(rest), verb, output); return true;
                case "toggle": SetToggle(rest, output); return true;
                case "slide": Slide(rest, output); return true;
                case "type": Type(rest, output); return true;
                case "show": Show(output); return true;
                case "find": FindByName(Unquote(rest), output); return true;
                default: return false;
            }
        }

        // --- commands ---

        // `click` presses and releases at once; `press` and `release` do each alone, so that a button can be held over frames.
        private static void Click(string path, string verb, TextWriter output)
        {
            GameObject go = Reach(path, verb, output);
            if (go == null)
                return;
            // As the event system does: the press goes to the nearest object, from the one touched
            // up to the root, that handles pointer events.
            GameObject target = go;
            while (target != null && !HasPointerHandler(target))
                target = target.transform.parent == null ? null : target.transform.parent.gameObject;
            // An object of the game world, under no canvas: a tap on the game view, which EasyTouch reports.
            if (target == null && go.GetComponentInParent<Canvas>() == null)
            {
                HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchUp(null);
                return;
            }
            if (target == null)
            {
                output.WriteLine("error: " + verb + " " + path + ": nothing there takes clicks");
                return;
            }

            PointerEventData data = new PointerEventData(null);
            data.pointerPress = target;
            if (verb != "release")
                foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(target))
                    Run(() => h.OnPointerDown(data));
            if (verb == "press")
                return;
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(target))
                Run(() => h.OnPointerUp(data));
            // A handler above may have switched the object off; then there is no click.
            if (!target.activeInHierarchy)
                return;
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target))
                Run(() => h.OnPointerClick(data));
        }

        private static void SetToggle(string rest, TextWriter output)
        {
            string path, value;
            SplitLast(rest, out path, out value);
            if (value != "on" && value != "off")
            {
                output.WriteLine("error: toggle PATH on|off");
                return;
            }
            Toggle toggle = FindComponent<Toggle>(path, "toggle", output);
            if (toggle != null)
                Run(() => toggle.isOn = value == "on");
        }

        private static void Slide(string rest, TextWriter output)
        {
            string path, value;
            SplitLast(rest, out path, out value);
            float v;
            if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
            {
                output.WriteLine("error: slide PATH VALUE");
                return;
            }
            Slider slider = FindComponent<Slider>(path, "slide", output);
            if (slider != null)
                Run(() => slider.value = v);
        }

        private static void Type(string rest, TextWriter output)
        {
            string path, text;
            SplitFirst(rest, out path, out text);
            if (path.Length == 0)
            {
                output.WriteLine("error: type PATH TEXT");
                return;
            }
            InputField field = FindComponent<InputField>(path, "type", output);
            if (field == null)
                return;
            // Setting the text fires onValueChanged when it changes; leaving the field ends the edit.
            Run(() => field.text = text);
            Run(() => field.onEndEdit.Invoke(field.text));
        }

        private static void Show(TextWriter output)
        {
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Text t in go.GetComponents<Text>())
                {
                    if (t == null || !t.enabled || string.IsNullOrEmpty(t.text))
                        continue;
                    if (!UIObjects.GroupsVisible(go.transform) || !UIObjects.CanvasesShown(go.transform))
                        continue;
                    output.WriteLine(PathOf(go) + ": " + t.text.Replace("\r\n", "\n").Replace("\n", "\\n"));
                }
                // a bar (a tank's health) shows its fill
                foreach (Slider sl in go.GetComponents<Slider>())
                {
                    if (sl == null || !sl.enabled || !UIObjects.GroupsVisible(go.transform) || !UIObjects.CanvasesShown(go.transform))
                        continue;
                    output.WriteLine(PathOf(go) + ": slider " + sl.value.ToString("0.##", CultureInfo.InvariantCulture));
                }
            }
        }

        private static void FindByName(string name, TextWriter output)
        {
            bool any = false;
            foreach (GameObject go in AllObjects())
            {
                if (go.name != name)
                    continue;
                any = true;
                List<string> types = new List<string>();
                foreach (Component c in go.GetComponents<Component>())
                {
                    if (c != null)
                        types.Add(c.GetType().Name);
                }
                Vector3 p = go.transform.position;
                output.WriteLine(PathOf(go) + " " + (go.activeInHierarchy ? "active" : "inactive") + " " + string.Join(" ", types.ToArray())
                    + string.Format(CultureInfo.InvariantCulture, " at {0:0.##},{1:0.##},{2:0.##}", p.x, p.y, p.z));
            }
            if (!any)
                output.WriteLine("error: find " + name + ": no object of that name");
        }

        // --- finding objects ---

        // Every object of the world, each root's tree depth first in sibling order.
        private static List<GameObject> AllObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in Roots())
                AddTree(root.transform, all);
            return all;
        }

        private static void AddTree(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
                AddTree(t.GetChild(i), all);
        }

        private static List<GameObject> Roots()
        {
            return new List<GameObject>(PlayerLoopRunner.GetRootGameObjects());
        }

        private static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            return path;
        }

        // The object at exactly that path (an active one first), else the first active object whose
        // path ends with "/PATH" or whose name is PATH.
        private static GameObject Find(string path, string verb, TextWriter output)
        {
            if (path.Length == 0)
            {
                output.WriteLine("error: " + verb + ": no path given");
                return null;
            }
            List<GameObject> all = AllObjects();
            GameObject exact = null;
            foreach (GameObject go in all)
            {
                if (PathOf(go) != path)
                    continue;
                if (go.activeInHierarchy)
                    return go;
                if (exact == null)
                    exact = go;
            }
            if (exact != null)
                return exact;
            foreach (GameObject go in all)
            {
                if (go.activeInHierarchy && (go.name == path || PathOf(go).EndsWith("/" + path, StringComparison.Ordinal)))
                    return go;
            }
            output.WriteLine("error: " + verb + " " + path + ": no such object");
            return null;
        }

        // The object at PATH if a finger reaches it: active, a raycast target, its canvas shown and no CanvasGroup above blocking it.
        private static GameObject Reach(string path, string verb, TextWriter output)
        {
            GameObject go = Find(path, verb, output);
            if (go == null)
                return null;
            string why = null;
            Graphic graphic = go.GetComponent<Graphic>();
            if (!go.activeInHierarchy)
                why = "object is inactive";
            // As the graphic raycaster does: a graphic that is no raycast target is not hit.
            else if (graphic != null && !graphic.raycastTarget)
                why = "its graphic is no raycast target";
            else if (!UIObjects.ReceivesClicks(go.transform))
                why = "its canvas or a CanvasGroup above it takes no clicks";
            if (why == null)
                return go;
            output.WriteLine("error: " + verb + " " + path + ": " + why);
            return null;
        }

        private static T FindComponent<T>(string path, string verb, TextWriter output) where T : Selectable
        {
            GameObject go = Reach(path, verb, output);
            if (go == null)
                return null;
            T c = go.GetComponent<T>();
            if (c == null)
                output.WriteLine("error: " + verb + " " + path + ": no " + typeof(T).Name + " on it");
            else if (!c.IsInteractable())
                output.WriteLine("error: " + verb + " " + path + ": it is not interactable");
            return c != null && c.IsInteractable() ? c : null;
        }

        private static bool HasPointerHandler(GameObject go)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (IsLiveHandler(c))
                    return true;
            }
            return false;
        }

        private static bool IsLiveHandler(Component c)
        {
            if (!(c is IPointerDownHandler || c is IPointerUpHandler || c is IPointerClickHandler))
                return false;
            Behaviour b = c as Behaviour;
            return b == null || b.enabled;
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in go.GetComponents<Component>())
            {
                T h = c as T;
                if (h != null && c != null && IsLiveHandler(c))
                    list.Add(h);
            }
            return list;
        }

        // As the event system does, an exception in a handler is logged and the others still run.
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                PlayerLoopRunner.Report(e);
            }
        }

        // --- arguments ---

        // "PATH VALUE": the value is the last word.
        private static void SplitLast(string rest, out string path, out string value)
        {
            int i = rest.LastIndexOf(' ');
            if (i < 0)
            {
                path = rest;
                value = string.Empty;
                return;
            }
            path = Unquote(rest.Substring(0, i).Trim());
            value = rest.Substring(i + 1).Trim();
        }

        // "PATH TEXT": the path is the first word, or quoted when it holds spaces.
        private static void SplitFirst(string rest, out string path, out string text)
        {
            if (rest.StartsWith("\"", StringComparison.Ordinal))
            {
                int close = rest.IndexOf('"', 1);
                if (close > 0)
                {
                    path = rest.Substring(1, close - 1);
                    text = rest.Substring(close + 1).TrimStart();
                    return;
                }
            }
            int i = rest.IndexOf(' ');
            if (i < 0)
            {
                path = rest;
                text = string.Empty;
                return;
            }
            path = rest.Substring(0, i);
            text = rest.Substring(i + 1);
        }

        private static string Unquote(string s)
        {
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
                return s.Substring(1, s.Length - 2);
            return s;
        }
    }
}
