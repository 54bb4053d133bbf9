// Stand-in for the Unity engine: UnityEngine.Caching, the download cache: its room is the free space of the cache folder's drive.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Caching
    {
        public static long maximumAvailableDiskSpace
        {
            get
            {
                try { return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.temporaryCachePath))).AvailableFreeSpace; }
                catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException) { return 0L; }
            }
        }

        /// <summary>Bytes of the files in the cache folder.</summary>
        public static long spaceOccupied
        {
            get
            {
                long total = 0;
                foreach (string f in Directory.GetFiles(Application.temporaryCachePath, "*", SearchOption.AllDirectories))
                    total += new FileInfo(f).Length;
                return total;
            }
        }
    }
}
