// Stand-in for the Unity engine (UnityEngine.dll): WWW, a download: file:// reads the file, http:// makes a plain
// GET (or POST with postData) off the main thread. Not the engine; only what the game's scripts call.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();

        string m_Url;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        volatile bool m_IsDone;
        AssetBundle m_AssetBundle;
        bool m_BundleRead;

        public WWW(string url)
        {
            m_Url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path))
                {
                    m_Bytes = File.ReadAllBytes(path);
                }
                else
                {
                    m_Error = "Couldn't open file " + path;
                }
                m_IsDone = true;
            }
            else
            {
                Task.Run(() => Fetch(url));
            }
        }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await s_Http.GetAsync(url))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        m_Bytes = body;
                    }
                    else
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_IsDone = true;
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            // Progress here is only ever 0 or 1, whereas Unity reports fractional progress while a
            // download runs.
            get { return m_IsDone ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !m_IsDone; }
        }

        public string error
        {
            get { return m_IsDone ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return m_IsDone ? m_Bytes : new byte[0]; }
        }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_BundleRead && m_IsDone && m_Error == null)
                {
                    m_BundleRead = true;
                    m_AssetBundle = AssetBundle.FromBytes(m_Bytes);
                    if (m_AssetBundle != null)
                    {
                        m_AssetBundle.name = Path.GetFileNameWithoutExtension(new Uri(m_Url).AbsolutePath);
                        m_AssetBundle.m_Path = Path.ChangeExtension(new Uri(m_Url).LocalPath, null);
                    }
                }
                return m_AssetBundle;
            }
        }

        public void Dispose()
        {
            // Dispose here only empties the bytes and leaves a pending Fetch running, whereas
            // Unity's Dispose aborts the download.
            m_Bytes = new byte[0];
        }
    }
}
