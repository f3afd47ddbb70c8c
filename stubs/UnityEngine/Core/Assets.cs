// Stand-in for the Unity engine: ScriptableObject, TextAsset, Resources (prefab templates and text
// assets registered by the host) and AssetBundle (a plain text list of blank placeholder assets, a
// GameObject with the tag its prefab has; art is not shipped).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];

        public TextAsset() { }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            TextAsset text;
            if (Prefabs.s_Texts.TryGetValue(Prefabs.Key(path), out text))
                return (systemTypeInstance ?? typeof(Object)).IsInstanceOfType(text) ? text : null;
            GameObject template = Prefabs.Get(path);
            if (template == null) return null;
            Type t = systemTypeInstance ?? typeof(Object);
            if (t.IsAssignableFrom(typeof(GameObject))) return template;
            if (typeof(Component).IsAssignableFrom(t)) return template.FindOwn(t);
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // Every registered asset of type T in the folder at path and its subfolders.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Only keys under path plus a slash match, so a path naming one asset, or an empty
            // path, gives an empty array; Unity's LoadAll also loads the asset at a file path, and
            // everything for an empty path.
            string folder = Prefabs.Key(path) + "/";
            List<T> found = new List<T>();
            foreach (string key in Prefabs.Keys())
            {
                T asset = key.StartsWith(folder, StringComparison.Ordinal) ? Load<T>(key) : null;
                if (asset != null) found.Add(asset);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Nothing is unloaded here and the operation comes back already done; Unity frees
        /// unreferenced assets and completes over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_IsDone = true;
            return op;
        }
    }

    // Prefab templates: built once from the host's registration, kept outside the scene.
    internal static class Prefabs
    {
        static readonly Dictionary<string, Action<GameObject>> s_Builders = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Built = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, TextAsset> s_Texts = new Dictionary<string, TextAsset>();

        internal static void RegisterText(string path, byte[] bytes)
        {
            TextAsset asset = new TextAsset();
            string key = Key(path);
            asset.m_Bytes = (byte[])bytes.Clone();
            asset.name = key.Substring(key.LastIndexOf('/') + 1);
            s_Texts[key] = asset;
        }

        internal static string Key(string path)
        {
            if (path == null) return "";
            return path.Replace('\\', '/').Trim().Trim('/');
        }

        internal static List<string> Keys()
        {
            List<string> keys = new List<string>(s_Builders.Keys);
            keys.AddRange(s_Texts.Keys);
            keys.Sort(StringComparer.Ordinal);
            return keys;
        }

        internal static void Register(string path, Action<GameObject> build)
        {
            string key = Key(path);
            s_Builders[key] = build;
            s_Built.Remove(key);
        }

        internal static GameObject Get(string path)
        {
            string key = Key(path);
            GameObject built;
            if (s_Built.TryGetValue(key, out built) && !built.m_Destroyed) return built;
            Action<GameObject> build;
            if (!s_Builders.TryGetValue(key, out build)) return null;
            int slash = key.LastIndexOf('/');
            built = BuildTemplate(slash < 0 ? key : key.Substring(slash + 1), build, false);
            s_Built[key] = built;
            return built;
        }

        // Builds a template object tree: no lifecycle; null serialized fields get placeholders.
        internal static GameObject BuildTemplate(string name, Action<GameObject> build, bool placeholder)
        {
            BuildContext ctx = Engine.Open(true);
            GameObject root;
            try
            {
                root = new GameObject(name);
                root.m_IsPlaceholder = placeholder;
                try { if (build != null) build(root); }
                catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
                Placeholders.FillBuild(ctx);
            }
            finally { Engine.Close(ctx); }
            return root;
        }

        internal static void Reset() { s_Built.Clear(); }
    }

    public class AssetBundle : Object
    {
        static readonly HashSet<string> s_Open = new HashSet<string>(StringComparer.Ordinal);
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        readonly List<KeyValuePair<string, string>> m_Entries = new List<KeyValuePair<string, string>>(); // type name, asset name
        readonly Dictionary<int, string> m_Tags = new Dictionary<int, string>();
        readonly Dictionary<int, Object> m_Made = new Dictionary<int, Object>();

        AssetBundle() { }

        // The stand-in bundle file is plain text, one asset a line: "TypeName AssetName", and for a
        // GameObject with a tag "TypeName AssetName tag=Tag".
        public static AssetBundle LoadFromFile(string path)
        {
            if (path == null || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            string full = Path.GetFullPath(path);
            if (s_Open.Contains(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.name = Path.GetFileName(path);
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                int space = line.IndexOfAny(new[] { ' ', '\t' });
                if (space < 0) continue;
                string asset = line.Substring(space + 1).Trim();
                int tag = asset.IndexOf(" tag=", StringComparison.Ordinal);
                if (tag >= 0)
                {
                    bundle.m_Tags[bundle.m_Entries.Count] = asset.Substring(tag + 5).Trim();
                    asset = asset.Substring(0, tag).Trim();
                }
                bundle.m_Entries.Add(new KeyValuePair<string, string>(line.Substring(0, space), asset));
            }
            s_Open.Add(full);
            return bundle;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        /// <summary>
        /// Internal in this stub, so game code reaches only the untyped overload; Unity's
        /// LoadAsset(string, Type) is public.
        /// </summary>
        internal Object LoadAsset(string name, Type type)
        {
            if (name == null) return null;
            if (type == null) type = typeof(Object);
            for (int i = 0; i < m_Entries.Count; i++)
            {
                if (!string.Equals(m_Entries[i].Value, name, StringComparison.OrdinalIgnoreCase)) continue;
                Object asset = Make(i);
                if (asset == null) continue;
                if (type.IsInstanceOfType(asset)) return asset;
                GameObject go = asset as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(type))
                {
                    Component c = go.FindOwn(type);
                    if (c != null) return c;
                }
            }
            return null;
        }

        public Object[] LoadAllAssets()
        {
            List<Object> all = new List<Object>();
            for (int i = 0; i < m_Entries.Count; i++)
            {
                Object asset = Make(i);
                if (asset != null) all.Add(asset);
            }
            return all.ToArray();
        }

        /// <summary>
        /// The request is done before it is returned, with every asset already made; Unity's
        /// request completes over later frames.
        /// </summary>
        public AssetBundleRequest LoadAllAssetsAsync()
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.m_All = LoadAllAssets();
            request.m_IsDone = true;
            return request;
        }

        // A blank asset of the listed type, made once per entry.
        Object Make(int index)
        {
            Object made;
            if (m_Made.TryGetValue(index, out made)) return made;
            string typeName = m_Entries[index].Key, assetName = m_Entries[index].Value;
            Type t = FindType(typeName);
            try
            {
                if (t == null)
                    Debug.LogWarning("AssetBundle '" + name + "': unknown asset type " + typeName);
                else if (t == typeof(GameObject))
                {
                    string tag;
                    m_Tags.TryGetValue(index, out tag);
                    made = Prefabs.BuildTemplate(assetName, go => { if (tag != null) go.tag = tag; }, true);
                }
                else if (typeof(Component).IsAssignableFrom(t))
                    made = Prefabs.BuildTemplate(assetName, go => go.AddComponent(t), true);
                else if (!t.IsAbstract)
                {
                    made = (Object)Activator.CreateInstance(t, true);
                    made.name = assetName;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                made = null;
            }
            m_Made[index] = made;
            return made;
        }

        static Type FindType(string typeName)
        {
            Type t;
            if (s_Types.TryGetValue(typeName, out t)) return t;
            t = typeof(Object).Assembly.GetType("UnityEngine." + typeName);
            if (t == null || !typeof(Object).IsAssignableFrom(t))
            {
                t = null;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type k in types)
                        if (k != null && k.Name == typeName && typeof(Object).IsAssignableFrom(k)) { t = k; break; }
                    if (t != null) break;
                }
            }
            s_Types[typeName] = t;
            return t;
        }

        internal static void ResetAll() { s_Open.Clear(); }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object[] m_All = new Object[0];
        public Object[] allAssets { get { return m_All; } }
    }
}
