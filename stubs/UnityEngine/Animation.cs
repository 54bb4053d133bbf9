// Stand-in for the Unity engine: UnityEngine.Animation, plays named clips by the game clock (state only; nothing moves).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public AnimationCullingType cullingType;
        public Bounds localBounds;

        public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

        internal override void CopyEngineState(Component src)
        {
            base.CopyEngineState(src);
            foreach (AnimationState st in ((Animation)src).m_States)
                m_States.Add(new AnimationState { clip = st.clip, name = st.name, wrapMode = st.wrapMode, speed = st.speed, m_Owner = this });
        }

        public int GetClipCount() { return m_States.Count; }

        public AnimationClip GetClip(string name) { return this[name]?.clip; }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState { clip = clip, name = newName, m_Owner = this });
            if (this.clip == null) this.clip = clip;
        }

        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States) if (s.IsRunning()) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.IsRunning();
        }

        /// <summary>Plays the default clip.</summary>
        public bool Play()
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        /// <summary>Starts the named clip from its beginning; false when there is no such clip.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            // Every other state stops whatever the mode says; Unity stops only the same layer
            // under StopSameLayer, and all of them only under StopAll.
            foreach (AnimationState other in m_States) other.m_Playing = false;
            s.m_Playing = true;
            s.m_StartTime = Time.time;
            s.weight = 1f;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }

        /// <summary>
        /// The fade length is ignored and the clip starts at once; Unity fades it in over
        /// fadeLength while the others fade out.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        /// <summary>Plays the named clip beside the others.</summary>
        public void Blend(string animation)
        {
            AnimationState s = this[animation];
            if (s == null || s.m_Playing) return;
            s.m_Playing = true;
            s.m_StartTime = Time.time;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States) s.m_Playing = false;
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) s.m_Playing = false;
        }

        public void Rewind()
        {
            foreach (AnimationState s in m_States) s.m_StartTime = Time.time;
        }

        /// <summary>
        /// Does nothing in this stub; Unity applies the current animation state to the object.
        /// </summary>
        public void Sample() { }

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
    }
}
