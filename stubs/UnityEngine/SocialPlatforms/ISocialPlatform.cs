// Stand-in for the Unity engine: UnityEngine.SocialPlatforms.ISocialPlatform, a game-service platform Social.Active names.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}
