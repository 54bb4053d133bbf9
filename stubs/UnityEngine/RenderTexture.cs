// Stand-in for the Unity engine: UnityEngine.RenderTexture, a render target that keeps its size and state (nothing is drawn into it); a created one counts in the graphics memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> s_Temporary = new List<RenderTexture>();
        private bool m_Created;

        public int depth;
        public RenderTextureFormat format;

        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public bool Create() { if (!m_Created) s_Bytes += Bytes; m_Created = true; return true; }
        public bool IsCreated() { return m_Created; }
        public void Release() { if (m_Created) s_Bytes -= Bytes; m_Created = false; }

        /// <summary>The graphics memory the created render textures hold (colour 4 bytes a pixel, and the depth buffer).</summary>
        internal static long AllocatedBytes { get { return s_Bytes; } }
        private static long s_Bytes;
        private long Bytes { get { return (long)m_Width * m_Height * (4 + depth / 8); } }
        public void DiscardContents() { }

        /// <summary>A pooled render texture of that size: a released one when there is one, else a new one.</summary>
        public static RenderTexture GetTemporary(int width, int height)
        {
            foreach (RenderTexture rt in s_Temporary)
                if (rt.m_Width == width && rt.m_Height == height && !rt.m_InUse) { rt.m_InUse = true; return rt; }
            RenderTexture n = new RenderTexture(width, height, 0);
            n.m_InUse = true;
            n.Create();
            s_Temporary.Add(n);
            return n;
        }

        private bool m_InUse;

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null) temp.m_InUse = false;
        }
    }
}
