// Stand-in for the Unity engine: the host side (the Player and tests) runs frames, registers scenes,
// prefabs and text assets, feeds input and resets the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class StandInHost
    {
        static bool s_QuitRequested;

        // One frame: Time, FixedUpdate, trigger contacts, Start, Update, coroutines, LateUpdate,
        // end-of-frame coroutines, deferred Destroy, then a pending scene load.
        public static void RunFrame(float step) { Engine.RunFrame(step); }

        // For tests: destroys every live object now, drops built prefab templates and asset bundles,
        // pending loads, time, input, contacts and the quit flag; scene and prefab registrations stay.
        public static void Reset()
        {
            Engine.ResetAll();
            Prefabs.Reset();
            AssetBundle.ResetAll();
            Scenes.Reset();
            Time.ResetAll();
            Input.ResetAll();
            Physics2D.Reset();
            s_QuitRequested = false;
        }

        public static void RegisterScene(string name, Action build) { Scenes.s_Builders[name] = build; }

        // A prefab whose root object is named after the last path segment and has these components.
        public static void RegisterPrefab(string path, params Type[] components)
        {
            Type[] types = components ?? new Type[0];
            Prefabs.Register(path, root =>
            {
                foreach (Type t in types) root.AddComponent(t);
            });
        }

        // A prefab whose root object the host fills itself.
        public static void RegisterPrefab(string path, Action<GameObject> build) { Prefabs.Register(path, build); }

        // A text asset (a TextAsset with these bytes) at a Resources path.
        public static void RegisterTextAsset(string path, byte[] bytes) { Prefabs.RegisterText(path, bytes); }

        public static bool QuitRequested { get { return s_QuitRequested; } }

        // Application.Quit: OnApplicationQuit to every running component, once; the host ends its loop.
        public static void RequestQuit()
        {
            if (s_QuitRequested) return;
            s_QuitRequested = true;
            Engine.Broadcast(m => m.OnApplicationQuit, null);
        }

        // The app going to the background (true) or back (false): OnApplicationPause and OnApplicationFocus.
        public static void SetPaused(bool paused)
        {
            Engine.Broadcast(m => m.OnApplicationPause, paused);
            Engine.Broadcast(m => m.OnApplicationFocus, !paused);
        }

        public static void SetMouseButton(int button, bool down) { Input.SetMouse(button, down); }
        public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }

        public static IEnumerable<GameObject> RootObjects { get { return new List<GameObject>(Engine.SceneRoots()); } }
    }
}
