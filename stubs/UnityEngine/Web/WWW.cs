// Stand-in for the Unity engine: WWW, a GET request done in the background and waited on in a coroutine.
using System;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebTransfer m_Transfer;
        Texture2D m_Texture;

        public WWW(string url)
        {
            m_Transfer = WebTransfer.Start("GET", url, null, null, 0);
        }

        public bool isDone { get { return m_Transfer.isDone; } }
        public override bool keepWaiting { get { return !m_Transfer.isDone; } }

        // Null or empty on success; the engine's words for a failed request or "404 Not Found"
        // and the like for an HTTP error status.
        public string error { get { return m_Transfer.isDone ? m_Transfer.error : null; } }

        public byte[] bytes
        {
            get { return m_Transfer.isDone && m_Transfer.data != null ? m_Transfer.data : new byte[0]; }
        }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // A texture made from the downloaded image (blank: only its size is read).
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    if (m_Transfer.isDone && m_Transfer.data != null)
                        m_Texture.LoadImage(m_Transfer.data);
                }
                return m_Texture;
            }
        }

        public void Dispose()
        {
            if (!m_Transfer.isDone)
                m_Transfer.Cancel();
        }

        // The engine's escaping: UTF-8, space as '+', reserved and non-printable bytes as %xx.
        public static string EscapeURL(string s)
        {
            if (s == null)
                return null;
            if (s.Length == 0)
                return "";
            const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
            const string hex = "0123456789abcdef";
            var result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == (byte)' ')
                    result.Append('+');
                else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0)
                    result.Append('%').Append(hex[b >> 4]).Append(hex[b & 15]);
                else
                    result.Append((char)b);
            }
            return result.ToString();
        }
    }
}
