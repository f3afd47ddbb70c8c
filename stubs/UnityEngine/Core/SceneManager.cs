// Stand-in for the Unity engine: SceneManager and Scene. Scenes are not files here: the host registers
// a builder per scene name, and a load runs it at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        public string name { get { return m_Name ?? ""; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            Scene s = new Scene();
            s.m_Name = Scenes.s_Active;
            return s;
        }

        public static void LoadScene(string sceneName) { Scenes.Request(sceneName); }
    }
}

namespace UnityEngine
{
    internal static class Scenes
    {
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        internal static string s_Active = "";
        static string s_Pending;

        internal static void Request(string name)
        {
            if (name == null || !s_Builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            s_Pending = name;
        }

        // End of frame: destroy the old scene (all but DontDestroyOnLoad), then build the new one.
        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            s_Pending = null;
            Action build;
            if (!s_Builders.TryGetValue(name, out build)) return;

            Engine.DestroySceneRoots();
            s_Active = name;
            Time.s_LevelLoadTime = Time.time;
            BuildContext ctx = Engine.Open(false);
            try
            {
                try { build(); }
                catch (Exception e) { Debug.LogException(e); }
                Placeholders.FillBuild(ctx);
            }
            finally { Engine.Close(ctx); }
        }

        internal static void Reset()
        {
            s_Active = "";
            s_Pending = null;
        }
    }
}
