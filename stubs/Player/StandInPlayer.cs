// Stand-in for the engine's player for this game: registers the scenes and prefabs with the engine
// stand-in, runs frames, and turns typed commands into the taps and keys the touch screen would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public class StandInPlayer
    {
        public const string FirstScene = "TitleScene";
        public const float Step = 1f / 30f;

        static bool s_Registered;

        // Scene builders and the prefab list, once per process.
        public static void Register()
        {
            if (s_Registered) return;
            s_Registered = true;
            Scenes.Register();
            PrefabList.Register();
        }

        // A fresh start in this process (tests): the engine's objects go, and so do the caches the
        // game keeps in statics across scenes, which a new run of the app would not have: the
        // resource caches, the data managers (made anew on first use), the stage's singletons and
        // the login the packets carry.
        public static void Reset()
        {
            StandInHost.Reset();
            RequestPacket.staticUserUid = 0L;
            RequestPacket.staticSessionKey = string.Empty;
            foreach (FieldInfo f in typeof(DDResource).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                System.Collections.IDictionary dictionary = f.GetValue(null) as System.Collections.IDictionary;
                if (dictionary != null) dictionary.Clear();
                System.Collections.IList list = f.GetValue(null) as System.Collections.IList;
                if (list != null) list.Clear();
            }
            // The stage's singletons, which keep the prefabs they loaded.
            foreach (Type singleton in new[] { typeof(StageManager), typeof(HeroObjectManager) })
                foreach (FieldInfo f in singleton.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                    if (f.FieldType == singleton) f.SetValue(null, null);
            foreach (Type t in typeof(DDResource).Assembly.GetTypes())
            {
                Type manager = t.BaseType;
                if (manager != null && manager.IsGenericType && manager.GetGenericTypeDefinition() == typeof(DataManager<>))
                    manager.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
        }

        public string SceneName { get { return SceneManager.GetActiveScene().name; } }

        // Loads a scene: it is built at the end of the next frame.
        public void Open(string scene)
        {
            Register();
            SceneManager.LoadScene(scene);
            StandInHost.RunFrame(0f);
        }

        // One frame of the given length.
        public void Frame(float step)
        {
            StandInHost.RunFrame(step);
        }

        // Fixed frames for about this much game time (the tests' clock; one frame a step even while
        // time stands still for a packet).
        public void RunFor(float seconds)
        {
            for (float t = 0f; t < seconds && !StandInHost.QuitRequested; t += Step) FixedFrame();
        }

        // Fixed frames until the condition holds; false when the game time (or as much real time,
        // a minute at least) runs out first.
        public bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            DateTime wallLimit = DateTime.UtcNow.AddSeconds(Math.Max(60f, maxSeconds));
            float t = 0f;
            while (!condition())
            {
                if (t >= maxSeconds || StandInHost.QuitRequested || DateTime.UtcNow > wallLimit) return false;
                t += FixedFrame();
            }
            return true;
        }

        // One fixed step, or none while a game packet is on its way: its timeout counts game time
        // and the server answers in real time. Each frame also lets a millisecond pass, so that
        // game time runs at most some thirty times faster than the web transfers it waits for.
        float FixedFrame()
        {
            Thread.Sleep(1);
            float step = UnityEngine.Object.FindObjectOfType<HttpController>() != null ? 0f : Step;
            StandInHost.RunFrame(step);
            return step;
        }

        // ---- what the screen shows ----

        // Active labels (with text), buttons and inputs, each with its path from its root object.
        public List<string> Show()
        {
            List<string> lines = new List<string>();
            foreach (GameObject go in ActiveObjects())
            {
                string path = PathOf(go);
                UIInput input = Own<UIInput>(go);
                if (input != null) lines.Add(path + " [input] \"" + input.value + "\"");
                UIButton button = Own<UIButton>(go);
                if (button != null) lines.Add(path + (button.isEnabled ? " [button]" : " [button, disabled]"));
                UILabel label = Own<UILabel>(go);
                if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
                    lines.Add(path + ": " + label.text.Replace("\r", "").Replace("\n", "\\n"));
            }
            return lines;
        }

        // Every label text on screen, for tests.
        public string ScreenText()
        {
            StringBuilder text = new StringBuilder();
            foreach (string line in Show()) text.AppendLine(line);
            return text.ToString();
        }

        // ---- input ----

        // Clicks the first active button whose name or path ends with name; the answer says what was
        // clicked, or that nothing matched.
        public string Click(string name)
        {
            List<GameObject> found = Matching<UIButton>(name);
            if (found.Count == 0) return "no active button " + name;
            GameObject target = found[0];
            UIButton button = Own<UIButton>(target);
            StringBuilder answer = new StringBuilder("clicked " + PathOf(target));
            if (!button.isEnabled) answer.Append(" (disabled)");
            if (found.Count > 1)
            {
                answer.Append("; also matching:");
                for (int i = 1; i < found.Count; i++) answer.Append(' ').Append(PathOf(found[i]));
            }
            UICamera.Click(target);
            return answer.ToString();
        }

        // Sets the value of the first active input whose name or path ends with name.
        public string Type(string name, string text)
        {
            List<GameObject> found = Matching<UIInput>(name);
            if (found.Count == 0) return "no active input " + name;
            Own<UIInput>(found[0]).value = text ?? "";
            return "typed into " + PathOf(found[0]);
        }

        // Holds or releases the screen: the mouse button, and a press on the dungeon's press area.
        public string Touch(bool down)
        {
            StandInHost.SetMouseButton(0, down);
            DungeonKeyListener area = UnityEngine.Object.FindObjectOfType<DungeonKeyListener>();
            UICamera.Press(area != null ? area.gameObject : null, down);
            return (down ? "touch down" : "touch up") + (area != null ? " on " + PathOf(area.gameObject) : "");
        }

        // The back key: down for one frame, up the next.
        public string Back()
        {
            StandInHost.SetKey(KeyCode.Escape, true);
            StandInHost.RunFrame(Step);
            StandInHost.SetKey(KeyCode.Escape, false);
            StandInHost.RunFrame(Step);
            return "back";
        }

        // ---- helpers ----

        List<GameObject> Matching<T>(string name) where T : Component
        {
            List<GameObject> found = new List<GameObject>();
            if (string.IsNullOrEmpty(name)) return found;
            foreach (GameObject go in ActiveObjects())
            {
                if (Own<T>(go) == null) continue;
                string path = PathOf(go);
                if (path == name || path.EndsWith("/" + name, StringComparison.Ordinal)) found.Add(go);
            }
            return found;
        }

        // The object's own component, if it has one (GetComponent would make one on a placeholder).
        static T Own<T>(GameObject go) where T : Component
        {
            T[] all = go.GetComponents<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Active scene objects, depth first in hierarchy order.
        static IEnumerable<GameObject> ActiveObjects()
        {
            Stack<Transform> stack = new Stack<Transform>();
            List<GameObject> roots = new List<GameObject>(StandInHost.RootObjects);
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t == null || !t.gameObject.activeSelf) continue;
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
            }
        }

        // Object names joined from the root; a pooled popup is named after its prefab path, of which
        // the last part is kept.
        public static string PathOf(GameObject go)
        {
            List<string> parts = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                string n = t.gameObject.name;
                int slash = n.LastIndexOf('/');
                string part = slash >= 0 ? n.Substring(slash + 1) : n;
                // Later active siblings of the same name (list items) are told apart as name#2, ...
                int same = 0;
                for (int i = 0; t.parent != null && i < t.GetSiblingIndex(); i++)
                    if (t.parent.GetChild(i).gameObject.name == n && t.parent.GetChild(i).gameObject.activeSelf) same++;
                parts.Insert(0, same > 0 ? part + "#" + (same + 1) : part);
            }
            return string.Join("/", parts);
        }

        // ---- typed commands ----

        // Runs one command line; the answer is the text to print (may be empty). wait runs real
        // frames through the given runner (the console's clock, or fixed steps in tests).
        public string Execute(string line, Action<float> wait)
        {
            string text = (line ?? "").Trim();
            if (text.Length == 0) return "";
            int space = text.IndexOf(' ');
            string command = space < 0 ? text : text.Substring(0, space);
            string rest = space < 0 ? "" : text.Substring(space + 1).Trim();
            switch (command)
            {
                case "show":
                    List<string> lines = Show();
                    lines.Insert(0, "scene " + SceneName);
                    return string.Join(Environment.NewLine, lines);
                case "click":
                    return Click(rest);
                case "type":
                    {
                        int gap = rest.IndexOf(' ');
                        if (gap < 0) return Type(rest, "");
                        return Type(rest.Substring(0, gap), rest.Substring(gap + 1));
                    }
                case "touch":
                    if (rest == "down") return Touch(true);
                    if (rest == "up") return Touch(false);
                    return "touch down | touch up";
                case "back":
                    return Back();
                case "wait":
                    {
                        float seconds;
                        if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
                            return "wait SECONDS";
                        wait(seconds);
                        return "";
                    }
                case "quit":
                    StandInHost.RequestQuit();
                    return "";
                default:
                    return "commands: show, click NAME, type NAME TEXT, touch down|up, back, wait SECONDS, quit";
            }
        }
    }
}
