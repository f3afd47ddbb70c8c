// Stand-in for the Unity engine: the object registry and lifecycle (Awake, OnEnable, Start, Update, ...,
// OnDisable, OnDestroy), deferred destruction, build contexts for scenes and prefab templates.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Objects made while a scene builder, a prefab builder or Instantiate runs: their components get
    // no messages until the build is done (so Awake sees the placeholders and copied fields).
    internal sealed class BuildContext
    {
        internal bool m_Template;
        internal readonly List<Component> m_Components = new List<Component>();
    }

    internal static class Engine
    {
        static readonly List<Transform> s_Roots = new List<Transform>();          // scene roots in order
        static readonly List<Transform> s_TemplateRoots = new List<Transform>();  // prefab templates and bundle assets
        static readonly List<Component> s_Live = new List<Component>();           // components that got Awake
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<BuildContext> s_Contexts = new List<BuildContext>();

        // ---- registry ----

        internal static void InitGameObject(GameObject go, string name, Transform parent)
        {
            go.m_Name = name ?? "";
            BuildContext ctx = Current;
            if (ctx != null && ctx.m_Template) go.m_IsTemplate = true;
            Transform t = new Transform();
            t.m_GameObject = go;
            go.m_Transform = t;
            go.m_Components.Add(t);
            t.m_Parent = parent;
            Attach(t);
        }

        internal static List<Transform> RootList(GameObject go) { return go.m_IsTemplate ? s_TemplateRoots : s_Roots; }

        internal static void Detach(Transform t)
        {
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else RootList(t.m_GameObject).Remove(t);
        }

        internal static void Attach(Transform t)
        {
            if (t.m_Parent != null) t.m_Parent.m_Children.Add(t);
            else RootList(t.m_GameObject).Add(t);
        }

        internal static IEnumerable<GameObject> SceneRoots()
        {
            foreach (Transform t in s_Roots.ToArray())
                if (!t.m_GameObject.m_Destroyed) yield return t.m_GameObject;
        }

        // Scene objects in hierarchy order; only those active in the hierarchy when activeOnly.
        internal static IEnumerable<GameObject> SceneObjects(bool activeOnly)
        {
            foreach (Transform root in s_Roots.ToArray())
                foreach (GameObject go in Tree(root.m_GameObject, activeOnly))
                    yield return go;
        }

        internal static IEnumerable<GameObject> ActiveSceneObjects() { return SceneObjects(true); }

        // The object and its descendants, depth first; inactive branches left out when activeOnly.
        internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            if (go.m_Destroyed) yield break;
            if (activeOnly && !go.activeInHierarchy) yield break;
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(go.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                GameObject g = t.m_GameObject;
                if (g.m_Destroyed) continue;
                if (activeOnly && !g.m_ActiveSelf) continue;
                yield return g;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        internal static List<GameObject> TreeList(GameObject go) { return new List<GameObject>(Tree(go, false)); }

        internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
        {
            foreach (GameObject g in Tree(go, !includeInactive))
                foreach (Component c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
        }

        internal static IEnumerable<Component> ComponentsInParent(GameObject go, Type type)
        {
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
            {
                GameObject g = t.m_GameObject;
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static T[] Cast<T>(Component[] found)
        {
            T[] result = new T[found.Length];
            for (int i = 0; i < found.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            bool wantObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in SceneObjects(true))
            {
                if (wantObjects) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in SceneObjects(true))
                    if (go.m_Name == name) return go;
                return null;
            }
            bool fromRoot = name[0] == '/';
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in SceneObjects(true))
            {
                if (go.m_Name != first) continue;
                if (fromRoot && go.m_Transform.m_Parent != null) continue;
                Transform found = rest.Length == 0 ? go.m_Transform : go.m_Transform.FindPath(rest);
                if (found != null && found.m_GameObject.activeInHierarchy) return found.m_GameObject;
            }
            return null;
        }

        // ---- build contexts ----

        internal static BuildContext Current { get { return s_Contexts.Count == 0 ? null : s_Contexts[s_Contexts.Count - 1]; } }

        internal static BuildContext Open(bool template)
        {
            BuildContext ctx = new BuildContext();
            ctx.m_Template = template;
            s_Contexts.Add(ctx);
            return ctx;
        }

        // Ends a build: a template stays inert; a scene build nested in another hands its objects on;
        // otherwise every component made in it gets Awake/OnEnable now if its object is active.
        internal static void Close(BuildContext ctx)
        {
            s_Contexts.Remove(ctx);
            BuildContext outer = Current;
            if (!ctx.m_Template && outer != null && !outer.m_Template)
            {
                outer.m_Components.AddRange(ctx.m_Components);
                return;
            }
            foreach (Component c in ctx.m_Components) c.m_Held = false;
            if (ctx.m_Template) return;
            foreach (Component c in ctx.m_Components) Activate(c);
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null) throw new ArgumentNullException("componentType");
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent asking for invalid type '" + type.FullName + "'");
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            if (go.m_Destroyed) return null;
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)a;
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req == null || req.IsAbstract || req.IsInterface || req == type) continue;
                    if (go.FindOwn(req) == null) AddComponent(go, req);
                }
            }
            Component c = Create(type);
            Attach(go, c);
            Activate(c);
            return c;
        }

        internal static Component Create(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            BuildContext ctx = Current;
            if (ctx != null)
            {
                c.m_Held = true;
                ctx.m_Components.Add(c);
            }
        }

        static bool Runs(GameObject go)
        {
            return !ReferenceEquals(go, null) && !go.m_Destroyed && !go.m_IsTemplate && go.activeInHierarchy;
        }

        static bool EnabledFlag(Component c)
        {
            Behaviour b = c as Behaviour;
            return b == null || b.m_Enabled;
        }

        // Awake (once) and OnEnable for a component that is now active and enabled.
        internal static void Activate(Component c)
        {
            if (c.m_Destroyed || c.m_Held || c is Transform) return;
            GameObject go = c.m_GameObject;
            if (!Runs(go)) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                s_Live.Add(c);
                Messages.Call(c, Messages.Of(c).Awake);
                if (c.m_Destroyed || !Runs(go)) return;
            }
            if (EnabledFlag(c) && !c.m_EnabledCalled)
            {
                c.m_EnabledCalled = true;
                Messages.Call(c, Messages.Of(c).OnEnable);
            }
        }

        // OnDisable for a component that was enabled; deactivating the object also stops its coroutines.
        internal static void Disable(Component c, bool stopCoroutines)
        {
            if (c.m_EnabledCalled)
            {
                c.m_EnabledCalled = false;
                Messages.Call(c, Messages.Of(c).OnDisable);
            }
            if (stopCoroutines)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Coroutines.StopAll(mb);
            }
        }

        // The object's activeInHierarchy changed: walk the branch that changed with it.
        internal static void OnActiveChanged(GameObject go, bool nowActive)
        {
            if (go.m_IsTemplate || go.m_Destroyed) return;
            List<GameObject> branch = new List<GameObject>();
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(go.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t != go.m_Transform && !t.m_GameObject.m_ActiveSelf) continue;
                branch.Add(t.m_GameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
            foreach (GameObject g in branch)
            {
                if (g.m_Destroyed) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (g.activeInHierarchy != nowActive) break;
                    if (nowActive) Activate(c);
                    else Disable(c, true);
                }
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            if (IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            float due = delay > 0f ? Time.time + delay : float.NegativeInfinity;
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, due));
        }

        static bool IsAsset(Object obj)
        {
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (c != null) go = c.m_GameObject;
            return go != null && go.m_IsTemplate;
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed || (c.m_GameObject != null && c.m_GameObject.m_Destroying)) return;
            Disable(c, true);
            if (c.m_Awoken && !c.m_Destroyed) Messages.Call(c, Messages.Of(c).OnDestroy);
            c.m_Destroyed = true;
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying || go.m_Destroyed) return;
            List<GameObject> nodes = TreeList(go);
            foreach (GameObject g in nodes) g.m_Destroying = true;
            foreach (GameObject g in nodes)
                foreach (Component c in g.m_Components.ToArray())
                    Disable(c, true);
            foreach (GameObject g in nodes)
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Awoken && !c.m_Destroyed) Messages.Call(c, Messages.Of(c).OnDestroy);
                    c.m_Destroyed = true;
                }
            Detach(go.m_Transform);
            foreach (GameObject g in nodes) g.m_Destroyed = true;
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 16 && s_PendingDestroy.Count > 0; pass++)
            {
                List<Object> due = new List<Object>();
                for (int i = 0; i < s_PendingDestroy.Count; i++)
                {
                    if (s_PendingDestroy[i].Value <= Time.time)
                    {
                        due.Add(s_PendingDestroy[i].Key);
                        s_PendingDestroy.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        // ---- the frame ----

        internal static void RunFrame(float step)
        {
            Time.Advance(step);
            Input.BeginFrame();
            try
            {
                Component[] live = LiveSnapshot();
                // FixedUpdate runs exactly once per frame here, with the frame's own step, unlike
                // Unity, which runs it on a separate fixed timestep zero or more times per frame;
                // since Start runs after this loop, a component started in this frame first gets
                // FixedUpdate in the next one.
                foreach (Component c in live)
                    if (c.m_Started && RunsEnabled(c)) Messages.Call(c, Messages.Of(c).FixedUpdate);
                if (Time.deltaTime > 0f) Physics2D.Step();

                RunStarts();

                live = LiveSnapshot();
                foreach (Component c in live)
                    if (c.m_Started && RunsEnabled(c)) Messages.Call(c, Messages.Of(c).Update);

                Coroutines.Resume(false);

                live = LiveSnapshot();
                foreach (Component c in live)
                    if (c.m_Started && RunsEnabled(c)) Messages.Call(c, Messages.Of(c).LateUpdate);

                Coroutines.Resume(true);
                ProcessDestroys();
                Scenes.LoadPending();
                s_Live.RemoveAll(c => c.m_Destroyed);
            }
            finally { Input.EndFrame(); }
        }

        static Component[] LiveSnapshot() { return s_Live.ToArray(); }

        static bool RunsEnabled(Component c)
        {
            return !c.m_Destroyed && !c.m_Held && EnabledFlag(c) && Runs(c.m_GameObject);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (Component c in LiveSnapshot())
                {
                    if (c.m_Started || !RunsEnabled(c)) continue;
                    if (c is Behaviour && !c.m_EnabledCalled) continue;
                    c.m_Started = true;
                    any = true;
                    object result = Messages.Call(c, Messages.Of(c).Start);
                    System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (routine != null && mb != null && !mb.m_Destroyed) Coroutines.Start(mb, routine, "Start");
                }
                if (!any) break;
            }
        }

        // OnApplicationQuit / OnApplicationPause / OnApplicationFocus to every running component.
        internal static void Broadcast(Func<MessageSet, MethodInfo> pick, object arg)
        {
            foreach (Component c in LiveSnapshot())
            {
                if (c.m_Destroyed || !Runs(c.m_GameObject)) continue;
                MethodInfo m = pick(Messages.Of(c));
                if (m == null) continue;
                Messages.Call(c, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
        }

        // Scene change: every scene root not kept with DontDestroyOnLoad goes.
        internal static void DestroySceneRoots()
        {
            foreach (GameObject go in new List<GameObject>(SceneRoots()))
                if (!go.m_DontDestroyOnLoad) DestroyGameObject(go);
        }

        internal static void ResetAll()
        {
            foreach (GameObject go in new List<GameObject>(SceneRoots())) DestroyGameObject(go);
            // Whatever OnDestroy made meanwhile, and the templates, go without messages.
            List<Transform> rest = new List<Transform>(s_Roots);
            rest.AddRange(s_TemplateRoots);
            foreach (Transform t in rest)
                foreach (GameObject g in TreeList(t.m_GameObject))
                {
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                }
            s_Roots.Clear();
            s_TemplateRoots.Clear();
            s_Live.Clear();
            s_PendingDestroy.Clear();
            s_Contexts.Clear();
            Coroutines.Clear();
        }
    }
}
