// Stand-in for the Unity engine: UnityEngine.AnimationState, the play state of one clip in an Animation.
namespace UnityEngine
{
    public class AnimationState
    {
        internal Animation m_Owner;
        internal bool m_Playing;
        internal float m_StartTime;

        /// <summary>True for a state that exists (as the engine's tracked references answer).</summary>
        public static implicit operator bool(AnimationState exists) { return exists != null; }

        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public WrapMode wrapMode;
        public float speed = 1f;
        public float weight;
        public bool enabled { get { return m_Playing; } set { m_Playing = value; } }
        public float length { get { return clip != null ? clip.length : 0f; } }

        /// <summary>Seconds into the clip (game time since it started, times speed).</summary>
        public float time
        {
            get { return m_Playing ? (Time.time - m_StartTime) * speed : 0f; }
            set { m_StartTime = Time.time - (speed != 0f ? value / speed : 0f); }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 1f; }
            set { time = value * length; }
        }

        /// <summary>Whether it still plays: a looping or clamp-forever clip plays on; a once clip ends after its length.</summary>
        internal bool IsRunning()
        {
            if (!m_Playing) return false;
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : m_Owner != null && m_Owner.wrapMode != WrapMode.Default ? m_Owner.wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            if (time >= length) { m_Playing = false; return false; }
            return true;
        }
    }
}
