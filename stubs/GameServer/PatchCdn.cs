// Stand-in for the game server's patch CDN: the files of data/ under the names the client saves and
// reads (tables as <table>.bytes and stage maps as <sceneName>.bytes, both framed with NetCrypt's
// RC4 and SHA1 tail as DDResource.LoadTable/LoadStage read them; asset bundles raw as
// android/<bundle>), and the "version" file listing them, written with DLCBuilder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    public class PatchCdn
    {
        class Source
        {
            public string Path;
            public long Length;
            public DateTime Written;
            public byte[] Served;
        }

        readonly string dataDir;
        readonly string workDir;
        readonly object gate = new object();
        Dictionary<string, Source> files = new Dictionary<string, Source>();
        byte[] versionFile = new byte[0];
        string stamp = string.Empty;

        /// <summary>The version folder the files are served under (DLCVersion.dir, e.g. "12_34").</summary>
        public string Version { get; private set; }

        public PatchCdn(string dataDir, string workDir)
        {
            this.dataDir = dataDir;
            this.workDir = workDir;
            Version = "00_00";
        }

        /// <summary>The client's name for each file of data/ it downloads.</summary>
        IEnumerable<KeyValuePair<string, string>> Listing()
        {
            string script = Path.Combine(dataDir, "Script");
            if (Directory.Exists(script))
                foreach (string f in Directory.GetFiles(script, "*.csv").OrderBy(f => f, StringComparer.Ordinal))
                    yield return new KeyValuePair<string, string>(Path.GetFileNameWithoutExtension(f) + ".bytes", f);
            string stages = Path.Combine(dataDir, "Stages");
            if (Directory.Exists(stages))
                foreach (string f in Directory.GetFiles(stages, "*.json").OrderBy(f => f, StringComparer.Ordinal))
                    yield return new KeyValuePair<string, string>(Path.GetFileNameWithoutExtension(f) + ".bytes", f);
            string bundles = Path.Combine(dataDir, "android");
            if (Directory.Exists(bundles))
                foreach (string f in Directory.GetFiles(bundles).OrderBy(f => f, StringComparer.Ordinal))
                    yield return new KeyValuePair<string, string>("android/" + Path.GetFileName(f), f);
        }

        /// <summary>Reads data/ again where it changed and rebuilds the version file.</summary>
        public void Refresh()
        {
            lock (gate)
            {
                Dictionary<string, Source> next = new Dictionary<string, Source>();
                foreach (KeyValuePair<string, string> entry in Listing())
                {
                    FileInfo fi = new FileInfo(entry.Value);
                    Source old;
                    if (files.TryGetValue(entry.Key, out old) && old.Path == fi.FullName && old.Length == fi.Length && old.Written == fi.LastWriteTimeUtc)
                    {
                        next[entry.Key] = old;
                        continue;
                    }
                    byte[] raw = File.ReadAllBytes(fi.FullName);
                    bool framed = !entry.Key.StartsWith("android/", StringComparison.Ordinal);
                    next[entry.Key] = new Source { Path = fi.FullName, Length = fi.Length, Written = fi.LastWriteTimeUtc, Served = framed ? NetCrypt.EncryptRC4WithSha1(raw) : raw };
                }

                List<DLCFile> listed = new List<DLCFile>();
                foreach (KeyValuePair<string, Source> f in next)
                    listed.Add(new DLCFile { name = f.Key, size = f.Value.Served.LongLength, hash = Md5(f.Value.Served) });
                string newStamp = string.Join("\n", listed.Select(f => f.name + " " + f.size + " " + f.hash));

                files = next;
                if (newStamp == stamp && versionFile.Length > 0) return;
                stamp = newStamp;

                // The version number follows the content, so a change of data/ is a new version.
                byte[] digest = SHA1.HashData(Encoding.UTF8.GetBytes(newStamp));
                DLCVersion version = new DLCVersion();
                version.Version = 1 + (int)(BitConverter.ToUInt32(digest, 0) % 9999);
                version.files = listed;
                Directory.CreateDirectory(workDir);
                string path = Path.Combine(workDir, DLCBuilder.fileName);
                DLCBuilder.WriteToJson(path, version);
                versionFile = File.ReadAllBytes(path);
                Version = version.dir;
            }
        }

        /// <summary>Uppercase hex MD5, as DLCBuilder writes hashes.</summary>
        static string Md5(byte[] bytes)
        {
            return Convert.ToHexString(MD5.HashData(bytes));
        }

        /// <summary>The bytes served for a name under the version folder, or null.</summary>
        public byte[] Get(string version, string name)
        {
            lock (gate)
            {
                if (version != Version) return null;
                if (name == DLCBuilder.fileName) return versionFile;
                Source f;
                return files.TryGetValue(name, out f) ? f.Served : null;
            }
        }

        public IEnumerable<string> Names
        {
            get
            {
                lock (gate) return files.Keys.ToList();
            }
        }
    }
}
