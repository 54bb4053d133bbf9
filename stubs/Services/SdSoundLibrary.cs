// Stand-in for the native sound library (libsdlib_android) that SdSoundSystem calls: a silent
// library that keeps the banks and sounds the game makes, their volume, pause and start time.
// Nothing is played on this machine; each bank added or removed and each sound started, paused or
// stopped is logged ("SdSound: ..."), with how many banks there are and how many sounds play.
// A bank's data in its plainest form is a text whose first line is its name and, for a sound that
// ends by itself (a jingle), its length in milliseconds ("BG_063 2000"); without one it plays on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace StandIns
{
    public static class SdSoundLibrary
    {
        private class Sound
        {
            public int bankID;
            public float volume = 1f;
            public bool started;
            public bool paused;
            public Stopwatch clock = new Stopwatch();
            public int length;
        }

        private static readonly object gate = new object();
        private static readonly HashSet<int> banks = new HashSet<int>();
        private static readonly Dictionary<int, int> bankLength = new Dictionary<int, int>();
        private static readonly Dictionary<int, Sound> sounds = new Dictionary<int, Sound>();
        private static int lastBankID;
        private static int lastSoundID = -1;
        private static bool initialized;

        /// <summary>The banks registered now.</summary>
        public static int BankCount { get { lock (gate) { return banks.Count; } } }

        /// <summary>The sounds started and not paused or stopped, by bank.</summary>
        public static List<int> PlayingBanks()
        {
            lock (gate)
            {
                List<int> playing = new List<int>();
                foreach (int id in new List<int>(sounds.Keys))
                {
                    Sound s = Find(id);
                    if (s != null && s.started && !s.paused) playing.Add(s.bankID);
                }
                return playing;
            }
        }

        private static void Log(string what)
        {
            UnityEngine.Debug.Log("SdSound: " + what + " (" + BankCount + " banks, " + PlayingBanks().Count + " playing)");
        }

        public static int SdSoundSystem_Initialize(string strConfig)
        {
            lock (gate) { initialized = true; return 0; }
        }

        public static void SdSoundSystem_Terminate()
        {
            lock (gate) { banks.Clear(); sounds.Clear(); initialized = false; }
        }

        public static void SdSoundSystem_StartTimerMSEC(int intervalTimeMSec, int priority) { }

        public static void SdSoundSystem_StartTimerVSYNC(int intervalTimeMSec, int priority) { }

        public static int SdSoundSystem_Suspend()
        {
            lock (gate) { foreach (Sound s in sounds.Values) s.clock.Stop(); return 0; }
        }

        public static int SdSoundSystem_Resume()
        {
            lock (gate) { foreach (Sound s in sounds.Values) if (s.started && !s.paused) s.clock.Start(); return 0; }
        }

        /// <summary>Registers a bank; its id (never 0) or -1 before Initialize or for no data.</summary>
        public static int SdSoundSystem_AddData(IntPtr scdBin)
        {
            lock (gate)
            {
                if (!initialized || scdBin == IntPtr.Zero) return -1;
                banks.Add(++lastBankID);
                bankLength[lastBankID] = HeaderLength(scdBin);
            }
            Log("bank " + lastBankID + " added");
            return lastBankID;
        }

        public static int SdSoundSystem_RemoveData(int bankID)
        {
            lock (gate)
            {
                if (!banks.Remove(bankID)) return -1;
                List<int> gone = new List<int>();
                foreach (KeyValuePair<int, Sound> s in sounds) if (s.Value.bankID == bankID) gone.Add(s.Key);
                foreach (int id in gone) sounds.Remove(id);
            }
            Log("bank " + bankID + " removed");
            return 0;
        }

        /// <summary>A new sound of the bank; its id, or -1 for a bank that is not registered.</summary>
        public static int SdSoundSystem_CreateSound(int bankID, int soundIndex)
        {
            lock (gate)
            {
                if (!banks.Contains(bankID)) return -1;
                sounds[++lastSoundID] = new Sound { bankID = bankID, length = bankLength[bankID] };
                return lastSoundID;
            }
        }

        /// <summary>The length in the bank's first line (its last word, in milliseconds), 0 for none.</summary>
        private static int HeaderLength(IntPtr data)
        {
            StringBuilder line = new StringBuilder();
            for (int i = 0; i < 64; i++)
            {
                byte b = Marshal.ReadByte(data, i);
                if (b == 0 || b == (byte)'\n') break;
                line.Append((char)b);
            }
            string[] words = line.ToString().Trim().Split(' ');
            int length;
            return words.Length > 1 && int.TryParse(words[words.Length - 1], out length) ? length : 0;
        }

        private static Sound Find(int soundID)
        {
            Sound s;
            if (!sounds.TryGetValue(soundID, out s)) return null;
            // A sound with a length ends once it has played that long.
            if (s.length > 0 && s.clock.ElapsedMilliseconds >= s.length)
            {
                sounds.Remove(soundID);
                Log("sound " + soundID + " ends");
                return null;
            }
            return s;
        }

        public static int SdSoundSystem_SoundCtrl_Start(int soundID, int offsetTimeMSec)
        {
            Sound s;
            lock (gate)
            {
                s = Find(soundID);
                if (s == null) return -1;
                if (s.started) return 0;    // already playing: it goes on
                s.started = true;
                s.clock.Restart();
            }
            Log("sound " + soundID + " of bank " + s.bankID + " starts");
            return 0;
        }

        public static int SdSoundSystem_SoundCtrl_StartFadeIn(int soundID, int transTimeMSec, float initVolume, float targetVolume, int offsetTimeMSec)
        {
            lock (gate)
            {
                Sound s = Find(soundID);
                if (s == null) return -1;
                s.volume = targetVolume;
            }
            return SdSoundSystem_SoundCtrl_Start(soundID, offsetTimeMSec);
        }

        public static void SdSoundSystem_SoundCtrl_Stop(int soundID, int transTimeMSec)
        {
            bool stopped;
            lock (gate) { stopped = sounds.Remove(soundID); }
            if (stopped) Log("sound " + soundID + " stops");
        }

        public static void SdSoundSystem_StopAllSounds(int transTimeMSec)
        {
            lock (gate) { sounds.Clear(); }
            Log("all sounds stop");
        }

        public static void SdSoundSystem_SoundCtrl_SetPause(int soundID, int pauseOn, int transTimeMSec)
        {
            lock (gate)
            {
                Sound s = Find(soundID);
                if (s == null) return;
                s.paused = pauseOn != 0;
                if (s.paused) s.clock.Stop(); else if (s.started) s.clock.Start();
            }
            Log("sound " + soundID + (pauseOn != 0 ? " paused" : " resumed"));
        }

        public static void SdSoundSystem_SoundCtrl_SetRandomPitch(int soundID, float higherPitch, float lowerPitch, int transTimeMSec) { }

        public static void SdSoundSystem_SoundCtrl_SetVolume(int soundID, float volume, int transTimeMSec)
        {
            lock (gate) { Sound s = Find(soundID); if (s != null) s.volume = volume; }
        }

        public static float SdSoundSystem_SoundCtrl_GetVolume(int soundID)
        {
            lock (gate) { Sound s = Find(soundID); return s != null ? s.volume : 0f; }
        }

        public static int SdSoundSystem_SoundCtrl_IsExist(int soundID)
        {
            lock (gate) { return Find(soundID) != null ? 1 : 0; }
        }

        public static int SdSoundSystem_SoundCtrl_IsPaused(int soundID)
        {
            lock (gate) { Sound s = Find(soundID); return s != null && s.paused ? 1 : 0; }
        }

        /// <summary>The play time of the sound in milliseconds: the time it has played.</summary>
        public static int SdSoundSystem_SoundCtrl_GetPlayTime(int soundID)
        {
            return SdSoundSystem_SoundCtrl_GetElapsedPlaybackTime(soundID);
        }

        public static int SdSoundSystem_SoundCtrl_GetElapsedPlaybackTime(int soundID)
        {
            lock (gate) { Sound s = Find(soundID); return s != null ? (int)s.clock.ElapsedMilliseconds : 0; }
        }
    }
}
