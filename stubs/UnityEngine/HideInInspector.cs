// Stand-in for the Unity engine: UnityEngine.HideInInspector, an editor hint (the game also puts it on properties).
using System;

namespace UnityEngine
{
    public sealed class HideInInspector : Attribute
    {
    }
}
