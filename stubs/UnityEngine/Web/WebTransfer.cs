// Stand-in for the Unity engine: the HTTP transfer behind WWW and UnityWebRequest (real HTTP in the background).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // One request run on the thread pool with the shared HttpClient. The frame loop sees it only
    // through its fields, and isDone turns true after every other field is final.
    internal sealed class WebTransfer
    {
        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
        {
            UseProxy = false,
            AllowAutoRedirect = true,
            ConnectTimeout = TimeSpan.FromSeconds(30),
        })
        {
            Timeout = Timeout.InfiniteTimeSpan,
        };

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        Timer m_Timer;
        volatile bool m_Done;
        volatile bool m_TimedOut;
        long m_Received;
        long m_Length = -1;

        // Final once isDone is true.
        public string error;
        public long responseCode;
        public string statusLine;
        public byte[] data;
        public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

        public bool isDone { get { return m_Done; } }
        public long received { get { return Interlocked.Read(ref m_Received); } }

        public float progress
        {
            get
            {
                if (m_Done)
                    return 1f;
                long length = Interlocked.Read(ref m_Length);
                return length > 0 ? Math.Min(1f, (float)received / length) : 0f;
            }
        }

        public static WebTransfer Start(string method, string url, byte[] body, IDictionary<string, string> headers, int timeoutSeconds)
        {
            var transfer = new WebTransfer();
            string target;
            string failure = StandInHosts.Route(url, out target);
            if (failure != null)
            {
                transfer.Finish(failure, 0, null, null);
                return transfer;
            }
            if (timeoutSeconds > 0)
            {
                transfer.m_Timer = new Timer(_ => { transfer.m_TimedOut = true; transfer.Cancel(); }, null, timeoutSeconds * 1000L, Timeout.Infinite);
            }
            var headerCopy = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
            Task.Run(() => transfer.Run(method, target, body, headerCopy));
            return transfer;
        }

        public void Cancel()
        {
            try { m_Cancel.Cancel(); } catch (ObjectDisposedException) { }
        }

        async Task Run(string method, string url, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                using (var request = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (body != null)
                        request.Content = new ByteArrayContent(body);
                    foreach (var header in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        {
                            if (request.Content == null)
                                request.Content = new ByteArrayContent(new byte[0]);
                            request.Content.Headers.Remove(header.Key);
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }

                    using (var response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token).ConfigureAwait(false))
                    {
                        long? length = response.Content.Headers.ContentLength;
                        if (length.HasValue)
                            Interlocked.Exchange(ref m_Length, length.Value);

                        var buffer = new MemoryStream();
                        using (var stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token).ConfigureAwait(false))
                        {
                            var chunk = new byte[81920];
                            int read;
                            while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, m_Cancel.Token).ConfigureAwait(false)) > 0)
                            {
                                buffer.Write(chunk, 0, read);
                                Interlocked.Add(ref m_Received, read);
                            }
                        }

                        var received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (var header in response.Headers)
                            received[header.Key] = string.Join(", ", header.Value);
                        foreach (var header in response.Content.Headers)
                            received[header.Key] = string.Join(", ", header.Value);
                        responseHeaders = received;

                        int code = (int)response.StatusCode;
                        string reason = response.ReasonPhrase ?? "";
                        statusLine = code + " " + reason;
                        Finish(code >= 400 ? statusLine : null, code, buffer.ToArray(), statusLine);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Finish(m_TimedOut ? "Request timeout" : "Request aborted", 0, null, null);
            }
            catch (HttpRequestException e)
            {
                Finish(NetworkError(e), 0, null, null);
            }
            catch (Exception e)
            {
                Finish("Unknown Error: " + e.Message, 0, null, null);
            }
        }

        // The engine's words for the usual network failures.
        static string NetworkError(Exception e)
        {
            for (Exception inner = e; inner != null; inner = inner.InnerException)
            {
                var socket = inner as SocketException;
                if (socket == null)
                    continue;
                switch (socket.SocketErrorCode)
                {
                    case SocketError.HostNotFound:
                    case SocketError.NoData:
                    case SocketError.TryAgain:
                        return "Cannot resolve destination host";
                    case SocketError.TimedOut:
                        return "Request timeout";
                    default:
                        return "Cannot connect to destination host";
                }
            }
            return "Cannot connect to destination host";
        }

        void Finish(string failure, long code, byte[] bytes, string status)
        {
            error = failure;
            responseCode = code;
            data = bytes;
            statusLine = status;
            if (m_Timer != null)
                m_Timer.Dispose();
            m_Done = true;
        }
    }

    // The setting STANDIN_HOSTS ("host=baseURL,host=baseURL") points a host the code names at
    // this machine. It is read at each request. Only addresses on this machine are reached: a
    // request that would leave it fails as an unknown host does.
    internal static class StandInHosts
    {
        public static string Route(string url, out string target)
        {
            target = url;
            Uri uri;
            // Only absolute http and https URLs get past this check; any other URL, such as a
            // file: URL, fails as "Malformed URL", while Unity also reads local files through
            // file: URLs.
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                return "Malformed URL";

            string setting = Environment.GetEnvironmentVariable("STANDIN_HOSTS");
            if (!string.IsNullOrEmpty(setting))
            {
                foreach (string item in setting.Split(','))
                {
                    int equals = item.IndexOf('=');
                    if (equals <= 0)
                        continue;
                    string host = item.Substring(0, equals).Trim();
                    string baseUrl = item.Substring(equals + 1).Trim().TrimEnd('/');
                    if (string.Equals(host, uri.Host, StringComparison.OrdinalIgnoreCase))
                    {
                        target = baseUrl + uri.PathAndQuery;
                        if (!Uri.TryCreate(target, UriKind.Absolute, out uri))
                            return "Malformed URL";
                        break;
                    }
                }
            }

            // A host that is neither localhost nor a loopback address fails here as "Cannot
            // resolve destination host" with no connection attempt, unlike Unity, which sends the
            // request over the network.
            if (!IsThisMachine(uri.Host))
                return "Cannot resolve destination host";
            target = uri.AbsoluteUri;
            return null;
        }

        static bool IsThisMachine(string host)
        {
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase))
                return true;
            IPAddress address;
            return IPAddress.TryParse(host.Trim('[', ']'), out address) && IPAddress.IsLoopback(address);
        }
    }
}
