// Stand-in for the Unity engine: UnityEngine.AudioSource keeps its clip and play state by the game clock; no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartTime;
        private float m_PausedAt = -1f;

        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        public float volume = 1f;
        public float pitch = 1f;

        public void Play()
        {
            m_Playing = true;
            m_PausedAt = -1f;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_PausedAt = -1f;
        }

        /// <summary>Stops where it is; Play after Pause starts over (as the engine's Play does), UnPause goes on.</summary>
        public void Pause()
        {
            if (!isPlaying) return;
            m_PausedAt = Time.time - m_StartTime;
            m_Playing = false;
        }

        public void UnPause()
        {
            if (m_PausedAt < 0f) return;
            m_StartTime = Time.time - m_PausedAt;
            m_PausedAt = -1f;
            m_Playing = true;
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                if (m_PausedAt >= 0f) return m_PausedAt;
                if (!m_Playing) return 0f;
                float t = (Time.time - m_StartTime) * pitch;
                float len = clip != null ? clip.length : 0f;
                return loop && len > 0f ? t % len : t;
            }
            set
            {
                if (m_PausedAt >= 0f) m_PausedAt = value;
                else m_StartTime = Time.time - (pitch != 0f ? value / pitch : 0f);
            }
        }

        public int timeSamples
        {
            get { return (int)(time * (clip != null ? clip.frequency : 44100)); }
            set { time = value / (float)(clip != null ? clip.frequency : 44100); }
        }

        /// <summary>Playing until the clip's length has passed (always, when looping).</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                if (loop) return true;
                float len = clip != null ? clip.length : 0f;
                if ((Time.time - m_StartTime) * pitch >= len) m_Playing = false;
                return m_Playing;
            }
        }
    }
}
