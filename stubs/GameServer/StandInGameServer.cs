// Stand-in for the game server and its patch CDN, on 127.0.0.1 only: PUT /gateway.php (packets
// framed with the game's NetCrypt AES and SHA1 tail), GET /check.php (the connectivity check) and
// GET /cdn/<version>/<file> (with byte ranges). A test can host it in-process.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class StandInGameServer
    {
        HttpListener listener;
        Thread loop;
        PatchCdn cdn;
        string workDir;
        readonly object gatewayLock = new object();

        public int Port { get; private set; }
        public string DataDir { get; private set; }
        public Gateway Gateway { get; private set; }

        /// <summary>The player's record (a test may change it; lock on it while the server runs).</summary>
        public PlayerRecord Record
        {
            get { return Gateway.Record; }
        }

        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port; }
        }

        public string CdnUrl
        {
            get { return BaseUrl + "/cdn"; }
        }

        /// <summary>Log one line per request to standard output.</summary>
        public bool Log = true;

        /// <summary>Starts with the data folder found by FindDataDir.</summary>
        public void Start(int port)
        {
            string data = FindDataDir();
            if (data == null) throw new DirectoryNotFoundException("no data/Script folder above " + AppContext.BaseDirectory);
            Start(port, data);
        }

        /// <summary>Starts listening on 127.0.0.1:port (0 picks a free port) with the data folder given.</summary>
        public void Start(int port, string dataDir)
        {
            if (listener != null) throw new InvalidOperationException("already started");
            DataDir = Path.GetFullPath(dataDir);
            if (!Directory.Exists(Path.Combine(DataDir, "Script")))
                throw new DirectoryNotFoundException("no Script folder in " + DataDir);

            // Same key as the client's: derived from the stand-in device's package signature.
            NetCrypt.MakeKey();

            Gateway = new Gateway(GameTables.Load(DataDir));
            workDir = Path.Combine(Path.GetTempPath(), "standin-gameserver-" + Guid.NewGuid().ToString("N"));
            cdn = new PatchCdn(DataDir, workDir);
            cdn.Refresh();
            Gateway.CdnUrl = () => CdnUrl;
            Gateway.CdnVersion = () =>
            {
                cdn.Refresh();
                return cdn.Version;
            };

            Port = port == 0 ? FreePort() : port;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            loop = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            loop.Start();
        }

        public void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l == null) return;
            try { l.Stop(); l.Close(); } catch (Exception) { }
            if (loop != null && loop != Thread.CurrentThread) loop.Join(2000);
            try { if (workDir != null && Directory.Exists(workDir)) Directory.Delete(workDir, true); } catch (Exception) { }
        }

        /// <summary>Finds the data folder: the first folder up from the executable that has data/Script.</summary>
        public static string FindDataDir()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                DirectoryInfo dir = new DirectoryInfo(start);
                while (dir != null)
                {
                    string candidate = Path.Combine(dir.FullName, "data");
                    if (Directory.Exists(Path.Combine(candidate, "Script"))) return candidate;
                    dir = dir.Parent;
                }
            }
            return null;
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Serve()
        {
            while (true)
            {
                HttpListener l = listener;
                if (l == null) return;
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string path = request.Url.AbsolutePath;
            string line;
            try
            {
                if (path == "/gateway.php")
                    line = GatewayCall(request, response);
                else if (path == "/check.php")
                    line = Send(response, 200, Encoding.UTF8.GetBytes("OK"), request.HttpMethod == "HEAD");
                else if (path.StartsWith("/cdn/", StringComparison.Ordinal))
                    line = CdnCall(request, response, Uri.UnescapeDataString(path.Substring(5)));
                else
                    line = Send(response, 404, Encoding.UTF8.GetBytes("not found"), false);
            }
            catch (Exception e)
            {
                line = "500 " + e.GetType().Name + ": " + e.Message;
                try { Send(response, 500, Encoding.UTF8.GetBytes(e.Message), false); } catch (Exception) { }
            }
            if (Log) Console.WriteLine("GameServer: " + request.HttpMethod + " " + path + " " + line);
        }

        string GatewayCall(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.HttpMethod != "PUT" && request.HttpMethod != "POST")
                return Send(response, 405, Encoding.UTF8.GetBytes("PUT only"), false);
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd().Trim();

            string json;
            try
            {
                json = NetCrypt.DecryptAesWithSha1(body);
            }
            catch (Exception)
            {
                json = string.Empty;
            }
            if (string.IsNullOrEmpty(json)) return Send(response, 400, Encoding.UTF8.GetBytes("bad frame"), false);

            string answer, apiName;
            NetErrorCode code;
            lock (gatewayLock)
            {
                lock (Gateway.Record)
                {
                    try
                    {
                        answer = Gateway.Handle(json, out apiName, out code);
                    }
                    catch (FormatException)
                    {
                        return Send(response, 400, Encoding.UTF8.GetBytes("bad packet"), false);
                    }
                }
            }
            Send(response, 200, NetCrypt.EncryptAesWithSha1(Encoding.UTF8.GetBytes(answer)), false);
            return apiName + " " + (int)code;
        }

        string CdnCall(HttpListenerRequest request, HttpListenerResponse response, string rest)
        {
            bool head = request.HttpMethod == "HEAD";
            if (request.HttpMethod != "GET" && !head) return Send(response, 405, Encoding.UTF8.GetBytes("GET only"), false);
            int slash = rest.IndexOf('/');
            byte[] bytes = slash < 0 ? null : cdn.Get(rest.Substring(0, slash), rest.Substring(slash + 1));
            if (bytes == null) return Send(response, 404, Encoding.UTF8.GetBytes("not found"), head);

            response.Headers["Accept-Ranges"] = "bytes";
            string range = request.Headers["Range"];
            if (string.IsNullOrEmpty(range)) return Send(response, 200, bytes, head);

            long from, to;
            if (!ParseRange(range, bytes.LongLength, out from, out to))
            {
                response.Headers["Content-Range"] = "bytes */" + bytes.LongLength;
                return Send(response, 416, new byte[0], head);
            }
            byte[] part = new byte[to - from + 1];
            Array.Copy(bytes, from, part, 0, part.LongLength);
            response.Headers["Content-Range"] = "bytes " + from + "-" + to + "/" + bytes.LongLength;
            return Send(response, 206, part, head);
        }

        /// <summary>One range of "bytes=a-b", "bytes=a-" or "bytes=-n" within length.</summary>
        static bool ParseRange(string header, long length, out long from, out long to)
        {
            from = to = 0;
            header = header.Trim();
            if (!header.StartsWith("bytes=", StringComparison.OrdinalIgnoreCase)) return false;
            string spec = header.Substring(6).Split(',')[0].Trim();
            int dash = spec.IndexOf('-');
            if (dash < 0) return false;
            string a = spec.Substring(0, dash).Trim(), b = spec.Substring(dash + 1).Trim();
            if (a.Length == 0)
            {
                long suffix;
                if (!long.TryParse(b, out suffix) || suffix <= 0 || length == 0) return false;
                from = Math.Max(0, length - suffix);
                to = length - 1;
                return true;
            }
            if (!long.TryParse(a, out from) || from >= length) return false;
            if (b.Length == 0) to = length - 1;
            else if (!long.TryParse(b, out to) || to < from) return false;
            to = Math.Min(to, length - 1);
            return true;
        }

        static string Send(HttpListenerResponse response, int status, byte[] body, bool headOnly)
        {
            response.StatusCode = status;
            response.ContentType = "application/octet-stream";
            response.ContentLength64 = body.LongLength;
            if (!headOnly) response.OutputStream.Write(body, 0, body.Length);
            response.Close();
            return status.ToString();
        }
    }
}
