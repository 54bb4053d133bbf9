// Stand-in for the Unity engine: UnityEngine.WrapMode, what an animation does at its end.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
        Repeat = 2
    }
}
