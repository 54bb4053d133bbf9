// Stand-in for the Unity engine: UnityEngine.Social, the active game-service platform (a service plug-in may set it).
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}
