// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";

        // One stored value: its kind ("int", "float" or "string") and its text.
        sealed class Entry
        {
            public string Kind { get; set; }
            public string Value { get; set; }
        }

        static readonly object s_Lock = new object();
        static Dictionary<string, Entry> s_Entries;
        static string s_LoadedFrom;

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string text = Get(key, "int");
            int value;
            return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string text = Get(key, "float");
            float value;
            return text != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string text = Get(key, "string");
            return text ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return key != null && Entries().ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (key != null && Entries().Remove(key))
                    Write();
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Entries().Clear();
                Write();
            }
        }

        /// <summary>
        /// Every change is already on disk, so Save only loads the table if needed and writes the
        /// same contents again.
        /// </summary>
        public static void Save()
        {
            lock (s_Lock)
            {
                Entries();
                Write();
            }
        }

        /// <summary>
        /// Each Set writes the whole table to disk at once, through a .tmp file that then replaces
        /// the old file in one move; the engine keeps changes in memory until Save or the app
        /// quits.
        /// </summary>
        static void Set(string key, string kind, string value)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            lock (s_Lock)
            {
                Entries()[key] = new Entry { Kind = kind, Value = value };
                Write();
            }
        }

        // A value stored as another kind reads as missing, as in the engine.
        static string Get(string key, string kind)
        {
            if (key == null)
                return null;
            lock (s_Lock)
            {
                Entry entry;
                return Entries().TryGetValue(key, out entry) && entry.Kind == kind ? entry.Value : null;
            }
        }

        // Loads the file lazily, and again whenever the data folder has changed since.
        static Dictionary<string, Entry> Entries()
        {
            string folder = Application.persistentDataPath;
            if (s_Entries != null && s_LoadedFrom == folder)
                return s_Entries;

            var entries = new Dictionary<string, Entry>();
            string path = Path.Combine(folder, FileName);
            if (File.Exists(path))
            {
                try
                {
                    var read = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path));
                    if (read != null)
                    {
                        foreach (var pair in read)
                        {
                            if (pair.Value != null && pair.Value.Kind != null && pair.Value.Value != null)
                                entries[pair.Key] = pair.Value;
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
                }
            }
            s_Entries = entries;
            s_LoadedFrom = folder;
            return entries;
        }

        static void Write()
        {
            string path = Path.Combine(s_LoadedFrom, FileName);
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(s_Entries, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, path, true);
        }
    }
}
