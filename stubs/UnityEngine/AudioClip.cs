// Stand-in for the Unity engine: UnityEngine.AudioClip, a named sound of some length (no samples are played here).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 2;
        public int samples { get { return (int)(length * frequency); } }
    }
}
