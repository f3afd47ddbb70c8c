// Stand-in for the Unity engine: UnityEngine.Networking (UnityWebRequest, DownloadHandler, UnityWebRequestAsyncOperation).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Requests come only from Get and Put here; the engine can also build them with Post, Delete,
    /// Head and its constructors.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        byte[] m_Body;
        WebTransfer m_Transfer;
        DownloadHandler m_DownloadHandler;

        readonly string m_Url;
        readonly string m_Method;

        UnityWebRequest(string url, string method)
        {
            m_Url = url;
            m_Method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            var request = new UnityWebRequest(uri, "GET");
            request.m_DownloadHandler = new DownloadHandler(request);
            return request;
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            var request = new UnityWebRequest(uri, "PUT");
            request.m_Body = bodyData == null ? new byte[0] : (byte[])bodyData.Clone();
            request.m_DownloadHandler = new DownloadHandler(request);
            return request;
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        }

        // Seconds; 0 waits as long as it takes.
        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get { return m_DownloadHandler; } }

        public void SetRequestHeader(string name, string value)
        {
            if (m_Transfer != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            m_Headers[name] = value;
        }

        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Transfer != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; it cannot be sent again");
            m_Transfer = WebTransfer.Start(m_Method, m_Url, m_Body, m_Headers, timeout);
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone { get { return m_Transfer != null && m_Transfer.isDone; } }

        // Null while running and on success.
        public string error
        {
            get
            {
                if (!isDone || m_Transfer.error == null)
                    return null;
                return m_Transfer.responseCode >= 400 ? "HTTP/1.1 " + m_Transfer.error : m_Transfer.error;
            }
        }

        public bool isNetworkError { get { return isDone && m_Transfer.error != null && m_Transfer.responseCode == 0; } }
        public bool isHttpError { get { return isDone && m_Transfer.responseCode >= 400; } }
        public long responseCode { get { return isDone ? m_Transfer.responseCode : 0; } }

        public float downloadProgress { get { return m_Transfer == null ? 0f : m_Transfer.progress; } }
        public ulong downloadedBytes { get { return m_Transfer == null ? 0UL : (ulong)m_Transfer.received; } }

        internal byte[] downloadedData { get { return isDone ? m_Transfer.data : null; } }

        public void Dispose()
        {
            if (m_Transfer != null && !m_Transfer.isDone)
                m_Transfer.Cancel();
        }
    }

    // What the request downloaded, once it is done.
    public class DownloadHandler
    {
        readonly UnityWebRequest m_Request;

        internal DownloadHandler(UnityWebRequest request) { m_Request = request; }

        public byte[] data { get { return m_Request.downloadedData ?? new byte[0]; } }
        /// <summary>
        /// The text is always decoded as UTF-8; the engine uses the charset named in the response's
        /// Content-Type header when there is one.
        /// </summary>
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest m_Request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { m_Request = request; }

        public override bool isDone { get { return m_Request.isDone; } }
        public override float progress { get { return m_Request.downloadProgress; } }
    }
}
