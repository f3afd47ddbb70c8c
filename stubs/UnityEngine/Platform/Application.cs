// Stand-in for the Unity engine: Application, answering as an Android player on this machine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // The data folder comes from the setting STANDIN_DATA, read at each use so that tests can
        // point it elsewhere; the folder is created when missing.
        public static string persistentDataPath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("STANDIN_DATA");
                string folder = string.IsNullOrEmpty(setting) ? Path.Combine(Path.GetTempPath(), "standin-data") : setting;
                return MakeFolder(folder);
            }
        }

        // The player's own data folder: a folder inside the data folder.
        public static string dataPath
        {
            get { return MakeFolder(Path.Combine(persistentDataPath, "Data")); }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        // From the setting STANDIN_LANGUAGE, an enum name such as Korean or English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("STANDIN_LANGUAGE");
                SystemLanguage language;
                if (!string.IsNullOrEmpty(setting) && Enum.TryParse(setting.Trim(), true, out language) && Enum.IsDefined(typeof(SystemLanguage), language))
                    return language;
                return SystemLanguage.English;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            StandInHost.RequestQuit();
        }

        // The engine gives paths with forward slashes and no trailing separator.
        static string MakeFolder(string folder)
        {
            string full = Path.GetFullPath(folder);
            Directory.CreateDirectory(full);
            full = full.Replace('\\', '/');
            while (full.Length > 1 && full.EndsWith("/"))
                full = full.Substring(0, full.Length - 1);
            return full;
        }
    }
}
