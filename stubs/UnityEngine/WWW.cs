// Stand-in for the Unity engine: UnityEngine.WWW reads local files at once ("file://", "jar:file://<app>!/assets/<p>" which is
// streamingAssetsPath/<p>, or a plain path). There is no network here: http(s) addresses fail with an error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The constructor resolves the address with LocalPath and reads the whole file before
    /// returning, so error is already set when the object is handed back. After that, bytes, text
    /// and size only read the held array, and once Dispose drops that array they report empty.
    /// </summary>
    public class WWW : IDisposable
    {
        private byte[] m_Bytes;
        private bool m_Disposed;

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }

        public WWW(string url)
        {
            this.url = url;
            if (url == null) { error = "No URL"; return; }
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                error = "Couldn't resolve host: there is no network in this build";
                return;
            }
            string path = LocalPath(url);
            try
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                error = "Couldn't open file " + path;
            }
        }

        /// <summary>The file a local address names.</summary>
        internal static string LocalPath(string url)
        {
            string path = url;
            if (path.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) path = path.Substring(4);
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = path.Substring(7);
            int bang = path.IndexOf("!/", StringComparison.Ordinal);
            if (bang >= 0)
            {
                string inner = path.Substring(bang + 2);
                if (inner.StartsWith("assets/", StringComparison.Ordinal)) inner = inner.Substring(7);
                path = Path.Combine(Application.streamingAssetsPath, inner);
            }
            return path;
        }

        public byte[] bytes { get { return m_Bytes != null ? (byte[])m_Bytes.Clone() : new byte[0]; } }

        public int size { get { return m_Bytes != null ? m_Bytes.Length : 0; } }

        /// <summary>The bytes as text (UTF-8, or as the byte order mark says).</summary>
        public string text
        {
            get
            {
                if (m_Bytes == null) return "";
                using (StreamReader r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) return r.ReadToEnd();
            }
        }

        public AssetBundle assetBundle { get { return error == null ? new AssetBundle(LocalPath(url)) : null; } }

        public void Dispose()
        {
            m_Disposed = true;
            m_Bytes = null;
        }
    }
}
