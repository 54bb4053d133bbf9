// Stand-in for the Unity engine: UnityEngine.SystemLanguage, the device language Application.systemLanguage gives.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese,
        English,
        French,
        Japanese,
        Korean,
        Unknown
    }
}
