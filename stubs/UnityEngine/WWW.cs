// Stand-in for the Unity engine: WWW and WWWForm (real HTTP to loopback, file:// reads, on the thread pool).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> kv in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(kv.Key)).Append('=').Append(WebUtility.UrlEncode(kv.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        readonly string m_Url;
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Task.Run(() => Fetch(postData, headers));
        }

        /// <summary>
        /// The version is ignored and nothing is cached here; Unity keeps downloaded bundles in its
        /// cache under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Jumps from 0 to 1 on completion here, unlike Unity, which reports fractional download
        /// progress.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public override bool keepWaiting { get { return !m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done || m_Error != null) return null;
                if (m_Bundle == null) m_Bundle = AssetBundle.FromBytes(m_Url, m_Bytes);
                return m_Bundle;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.name = Path.GetFileNameWithoutExtension(m_Url);
                if (m_Done && m_Error == null) t.LoadImage(m_Bytes);
                return t;
            }
        }

        public void Dispose() { }

        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    // Unity accepts "file:///" + an absolute path, which makes four slashes on Unix.
                    string path = Uri.UnescapeDataString("/" + m_Url.Substring(7).TrimStart('/'));
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                }
                else if (!Uri.TryCreate(m_Url, UriKind.Absolute, out uri))
                {
                    m_Error = "Malformed URL: " + m_Url;
                }
                else if (uri.Scheme != "http" && uri.Scheme != "https")
                {
                    m_Error = "Unsupported protocol " + uri.Scheme;
                }
                else if (!IsLoopback(uri))
                {
                    // Any host that is not loopback fails here without a request, unlike Unity,
                    // which connects to remote hosts.
                    m_Error = "Cannot connect to destination host";
                }
                else
                {
                    HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        string type;
                        if (headers != null && headers.TryGetValue("Content-Type", out type)) req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> h in headers)
                        {
                            if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    using (HttpResponseMessage resp = await s_Http.SendAsync(req).ConfigureAwait(false))
                    {
                        m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                m_Error = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
            }
            finally
            {
                m_Done = true;
            }
        }

        static bool IsLoopback(Uri uri)
        {
            if (uri.IsLoopback) return true;
            IPAddress ip;
            return IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip);
        }
    }
}
