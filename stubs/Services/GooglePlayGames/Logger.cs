// Stand-in for the cloud sign-in service's client library: its debug log, written to the game's
// log (UnityEngine.Debug).
namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static void d(string msg)
        {
            UnityEngine.Debug.Log("[Play Games Plugin] " + msg);
        }
    }
}
