// Stand-in for Unity's legacy Animation (UnityEngine): plain, clips and states by name; a played state runs for its clip's length.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        internal float startedAt = -1f;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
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
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }

        AnimationState State(string name)
        {
            AnimationState s;
            if (name == null) return null;
            if (!states.TryGetValue(name, out s))
            {
                AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                s = new AnimationState { name = name, clip = c, weight = 1f };
                states[name] = s;
            }
            return s;
        }

        public AnimationState this[string name] { get { return State(name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = State(newName);
            s.clip = clip;
        }

        public void RemoveClip(string clipName) { states.Remove(clipName); }
        public int GetClipCount() { return states.Count; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states.Values) if (s.Playing(wrapMode)) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            return name != null && states.TryGetValue(name, out s) && s.Playing(wrapMode);
        }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = State(animation);
            if (s == null) return false;
            foreach (AnimationState o in states.Values)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.startedAt = -1f; }
            s.enabled = true;
            s.startedAt = Time.time;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        public void Blend(string animation) { Play(animation); }
        public void Blend(string animation, float targetWeight) { Play(animation); }
        public void Blend(string animation, float targetWeight, float fadeLength) { Play(animation); }
        public AnimationState PlayQueued(string animation) { Play(animation); return State(animation); }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return State(animation); }

        public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.startedAt = -1f; } }

        public void Stop(string name)
        {
            AnimationState s;
            if (name != null && states.TryGetValue(name, out s)) { s.enabled = false; s.startedAt = -1f; }
        }

        public void Rewind() { foreach (AnimationState s in states.Values) if (s.startedAt >= 0f) s.startedAt = Time.time; }
        public void Rewind(string name) { AnimationState s; if (name != null && states.TryGetValue(name, out s) && s.startedAt >= 0f) s.startedAt = Time.time; }
        public void Sample() { }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }
    }
}
