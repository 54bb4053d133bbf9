// Stand-in for the store's licence server that the expansion-file downloader asks before a
// download: it always refuses. No key is accepted and nothing passes the check.
namespace StandIns
{
    public static class LicenseServer
    {
        /// <summary>The server's answer for an unlicensed copy.</summary>
        public const int NOT_LICENSED = 0x0231;

        public static int Check(string packageName, int versionCode, string publicKey, byte[] salt)
        {
            return NOT_LICENSED;
        }

        public static bool IsLicensed(int answer)
        {
            return false;
        }
    }
}
