// Stand-in for the Unity engine: UnityEngine.SerializeField marks a private field the engine saves (Instantiate copies it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
