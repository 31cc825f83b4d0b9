// Stand-in for Unity's legacy Animation (UnityEngine): plain, states by name; a played state runs for its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        internal float startedAt = -1f;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        public float time
        {
            get { return startedAt < 0f ? 0f : (Time.time - startedAt) * speed; }
            set { startedAt = Time.time - (speed != 0f ? value / speed : 0f); }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal bool Playing(WrapMode defaultMode)
        {
            if (!enabled || startedAt < 0f) return false;
            WrapMode m = wrapMode == WrapMode.Default ? defaultMode : wrapMode;
            if (m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever) return true;
            return time < length;
        }

        internal void Halt() { enabled = false; startedAt = -1f; }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        AnimationState State(string name)
        {
            AnimationState s;
            if (name == null) return null;
            if (!states.TryGetValue(name, out s))
            {
                AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                s = new AnimationState { name = name, clip = c };
                states[name] = s;
            }
            return s;
        }

        /// <summary>
        /// Any name gets a state here, created on first use with a blank one-second clip unless it
        /// matches the clip property's name; in Unity an unknown name gives null.
        /// </summary>
        public AnimationState this[string name] { get { return State(name); } }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states.Values) if (s.Playing(wrapMode)) return true;
                return false;
            }
        }


        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            if (s == null) return false;
            foreach (AnimationState o in states.Values) if (o != s) o.Halt();
            s.enabled = true;
            s.startedAt = Time.time;
            return true;
        }

        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        /// <summary>
        /// Both CrossFade forms switch at once here, as Play does, and stop every other state;
        /// Unity blends over the fade length instead.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop() { foreach (AnimationState s in states.Values) s.Halt(); }

        public void Stop(string name)
        {
            AnimationState s;
            if (name != null && states.TryGetValue(name, out s)) s.Halt();
        }
    }
}
