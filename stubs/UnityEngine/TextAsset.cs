// Stand-in for the Unity engine: UnityEngine.TextAsset, the bytes of a data file (text read as UTF-8).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes ?? new byte[0];
        }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

        public override string ToString() { return text; }
    }
}
