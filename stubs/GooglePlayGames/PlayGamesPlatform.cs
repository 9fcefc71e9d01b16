// Stand-in for the Google Play Games plug-in's platform: a plain local platform, reached through
// the engine's Social API once activated. No sign-in service is reached; see
// UnityEngine.SocialPlatforms.Local. Not the plug-in's code.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut() => SignOutUser();
    }
}
