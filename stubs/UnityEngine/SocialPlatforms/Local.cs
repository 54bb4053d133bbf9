// Stand-in for the Unity engine: UnityEngine.SocialPlatforms.Local, the platform when no service is set: no one can sign in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get { return false; } }

        /// <summary>There is no service to sign in to: the answer is always false.</summary>
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
    }
}
