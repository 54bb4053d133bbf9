// Stand-in for the cloud sign-in service's platform (the plug-in's PlayGamesPlatform): the player
// signs in as a local player, and the cloud state slots are files in a folder on this machine
// (the setting CLOUD_FOLDER, else "Cloud" in the data folder). Answers come back at once.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using StandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static PlayGamesPlatform sInstance;
        private bool mAuthenticated;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new PlayGamesPlatform();
                }
                return sInstance;
            }
        }

        /// <summary>Makes this platform the one Social answers through.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get { return mAuthenticated; } }

        public void Authenticate(Action<bool> callback)
        {
            mAuthenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }

        public void SignOut()
        {
            mAuthenticated = false;
        }

        private static string SlotPath(int slot)
        {
            string folder = StandInSettings.Get("CLOUD_FOLDER", Path.Combine(Application.dataPath, "Cloud"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "slot" + slot + ".bin");
        }

        /// <summary>Reads the slot; a slot never written, or a player not signed in, loads nothing.</summary>
        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            string path = SlotPath(slot);
            if (!mAuthenticated || !File.Exists(path))
            {
                listener.OnStateLoaded(false, slot, null);
                return;
            }
            listener.OnStateLoaded(true, slot, File.ReadAllBytes(path));
        }

        /// <summary>Writes the slot at once; this machine is the only copy, so no conflict arises.</summary>
        public void UpdateStateImmediate(int slot, byte[] data, OnStateLoadedListener listener)
        {
            if (!mAuthenticated)
            {
                listener.OnStateSaved(false, slot);
                return;
            }
            File.WriteAllBytes(SlotPath(slot), data);
            listener.OnStateSaved(true, slot);
        }
    }
}
