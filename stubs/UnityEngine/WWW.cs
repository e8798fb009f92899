// Stand-in for Unity's WWW and WWWForm: real HTTP (System.Net.Http) and file:// reads in the background; a coroutine can yield the WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Only AddField with a string exists here; Unity's WWWForm also has AddField with an int,
    /// AddBinaryData and headers, and its data turns multipart once binary data is added.
    /// </summary>
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        /// <summary>
        /// The fields URL-encoded (name=value&amp;...).
        /// </summary>
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    /// <summary>
    /// No public isDone, progress, texture, responseHeaders or Dispose here, though Unity's WWW has
    /// them all; a caller can only wait by yielding this or by reading a result, which blocks until
    /// the request ends.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly Task m_Task;
        volatile bool m_IsDone;
        string m_Error;
        byte[] m_Bytes = new byte[0];

        /// <summary>
        /// GET (or a file:// read).
        /// </summary>
        public WWW(string url)
        {
            m_Task = Task.Run(() => Fetch(url, null));
        }

        /// <summary>
        /// POST of the form's fields (form-urlencoded).
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            byte[] postData = form.data;
            m_Task = Task.Run(() => Fetch(url, postData));
        }

        async Task Fetch(string url, byte[] postData)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    m_Error = "Malformed URL: " + url;
                }
                else if (uri.IsFile)
                {
                    string path = uri.LocalPath;
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                }
                else if (uri.Scheme == "http" || uri.Scheme == "https")
                {
                    HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else
                {
                    m_Error = "Unsupported protocol: " + uri.Scheme;
                }
            }
            catch (Exception e)
            {
                m_Error = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
            finally
            {
                m_IsDone = true;
            }
        }

        public override bool keepWaiting
        {
            get { return !m_IsDone; }
        }

        // The results wait for the request if it is still running.
        void Wait()
        {
            if (!m_IsDone) m_Task.Wait();
        }

        /// <summary>
        /// Null on success; else the reason (e.g. "404 Not Found", a network error).
        /// </summary>
        public string error
        {
            get
            {
                Wait();
                return m_Error;
            }
        }

        public byte[] bytes
        {
            get
            {
                Wait();
                return m_Bytes;
            }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>
        /// Always null: no asset bundles are made here.
        /// </summary>
        public AssetBundle assetBundle
        {
            get { return null; }
        }

        /// <summary>
        /// URL-encodes the text as UTF-8 (spaces as +).
        /// </summary>
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(((int)b).ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
