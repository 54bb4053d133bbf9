// Stand-in for the Unity engine: UnityEngine.MaterialPropertyBlock, per-renderer property values over its materials.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public void AddColor(string name, Color value) { m_Props[name] = value; }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void AddFloat(string name, float value) { m_Props[name] = value; }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void AddVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }

        public Color GetColor(string name) { return m_Props.TryGetValue(name, out object v) && v is Color c ? c : new Color(0f, 0f, 0f, 0f); }
        public float GetFloat(string name) { return m_Props.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public Vector4 GetVector(string name) { return m_Props.TryGetValue(name, out object v) && v is Vector4 f ? f : Vector4.zero; }

        public bool isEmpty { get { return m_Props.Count == 0; } }

        public void Clear() { m_Props.Clear(); }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            foreach (var p in other.m_Props) m_Props[p.Key] = p.Value;
        }
    }
}
