// Stand-in for the Unity engine: UnityEngine.Material, a shader with named colours, numbers, vectors, matrices and textures.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a material's values in dictionaries keyed by property name, with texture offsets and
    /// scales stored apart from the other values. A getter returns a fixed default for a name that
    /// was never set, or that was set with another type. Nothing reaches a shader or the screen.
    /// </summary>
    public class Material : Object
    {
        private Dictionary<string, object> m_Props = new Dictionary<string, object>();
        private Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// <summary>A material of shader source text: the shader is the one its first line names (Shader "name" { ... }).</summary>
        public Material(string contents)
        {
            string shaderName = "";
            int open = contents != null ? contents.IndexOf('"') : -1;
            int close = open >= 0 ? contents.IndexOf('"', open + 1) : -1;
            if (close > open) shaderName = contents.Substring(open + 1, close - open - 1);
            shader = Shader.Find(shaderName);
            name = shaderName;
        }

        /// <summary>A copy of another material, with all its properties.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            m_Props = new Dictionary<string, object>(source.m_Props);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
        }

        internal override void OnCopied()
        {
            m_Props = new Dictionary<string, object>(m_Props);
            m_Offsets = new Dictionary<string, Vector2>(m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(m_Scales);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        /// <summary>Whether the property has been given a value.</summary>
        public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName) || m_Offsets.ContainsKey(propertyName) || m_Scales.ContainsKey(propertyName); }

        private T Get<T>(string name, T fallback) { return m_Props.TryGetValue(name, out object v) && v is T t ? t : fallback; }

        public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, new Color(1f, 1f, 1f, 1f)); }
        public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetInt(string propertyName, int value) { m_Props[propertyName] = (float)value; }
        public void SetVector(string propertyName, Vector4 vector) { m_Props[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
        public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_Props[propertyName] = matrix; }
        public Matrix4x4 GetMatrix(string propertyName) { return Get(propertyName, Matrix4x4.identity); }
        public void SetTexture(string propertyName, Texture texture) { m_Props[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return m_Offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }
        public Vector2 GetTextureScale(string propertyName) { return m_Scales.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.one; }

        /// <summary>
        /// Always 1 in this stub, whereas Unity reports the number of passes in the material's
        /// shader.
        /// </summary>
        public int passCount { get { return 1; } }

        /// <summary>Nothing is drawn: a pass that exists answers true.</summary>
        public bool SetPass(int pass) { return pass >= 0 && pass < passCount; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (var p in mat.m_Props) m_Props[p.Key] = p.Value;
            foreach (var p in mat.m_Offsets) m_Offsets[p.Key] = p.Value;
            foreach (var p in mat.m_Scales) m_Scales[p.Key] = p.Value;
        }
    }
}
