// Stands in for Unity's animation types, keeping time and state and moving nothing: AnimationClip (a blank
// clip lasts one second), Animation with its AnimationStates (time advancing with the player loop by wrap
// mode), Animator (current state, parameters, recording and playback times), RuntimeAnimatorController,
// and AnimationCurve/Keyframe (Hermite evaluation, clamped or looped outside the keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Animation and Animator add themselves to a static list on their first Play, and only
    /// AdvanceAll moves their times on, dropping destroyed entries; ResetAll empties the lists.
    /// WrapMode here has only Default, Once and Loop, unlike Unity's, which also offers PingPong
    /// and ClampForever.
    /// </summary>
    public enum WrapMode
    {
        Default,
        Once,
        Loop,
    }

    public sealed class AnimationClip : Object
    {
        [SerializeField] private float m_Length = 1f;
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;

        public float length
        {
            get { return m_Length; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }
    }

    public sealed class AnimationState
    {
        internal AnimationClip Clip;
        internal bool Playing;

        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return Clip == null ? 0f : Clip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal void Advance(float deltaTime, WrapMode fallback)
        {
            if (!enabled)
            {
                return;
            }
            time += deltaTime * speed;
            var mode = wrapMode == WrapMode.Default ? fallback : wrapMode;
            if (length <= 0f || time < length)
            {
                return;
            }
            switch (mode)
            {
                case WrapMode.Loop:
                    time %= length;
                    break;
                default:
                    time = 0f;
                    enabled = false;
                    Playing = false;
                    break;
            }
        }
    }

    public sealed class Animation : Behaviour
    {
        private static readonly List<Animation> s_Animations = new List<Animation>();

        [SerializeField] private AnimationClip m_Clip;
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (name != null && m_States.TryGetValue(name, out state))
                {
                    return state;
                }
                if (m_Clip != null && name == m_Clip.name)
                {
                    AddClip(m_Clip, name);
                    return m_States[name];
                }
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (var state in m_States.Values)
                {
                    if (state.Playing)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            var state = name == null ? null : this[name];
            return state != null && state.Playing;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States[newName] = new AnimationState { Clip = clip, wrapMode = clip == null ? WrapMode.Default : clip.wrapMode };
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state;
            return name != null && m_States.TryGetValue(name, out state) ? state.Clip : null;
        }

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (var other in m_States.Values)
            {
                if (other != state)
                {
                    other.Playing = false;
                    other.enabled = false;
                }
            }
            if (!state.Playing)
            {
                state.time = 0f;
            }
            state.enabled = true;
            state.Playing = true;
            if (!s_Animations.Contains(this))
            {
                s_Animations.Add(this);
            }
            return true;
        }

        public void Stop()
        {
            foreach (var state in m_States.Values)
            {
                StopState(state);
            }
        }

        public void Stop(string name)
        {
            var state = this[name];
            if (state != null)
            {
                StopState(state);
            }
        }

        private static void StopState(AnimationState state)
        {
            state.Playing = false;
            state.enabled = false;
            state.time = 0f;
        }

        /// <summary>
        /// Empty in this stub, so nothing is ever posed; Unity's Sample applies the current
        /// animation states to the animated objects.
        /// </summary>
        public void Sample()
        {
        }

        private void Advance(float deltaTime)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            foreach (var state in m_States.Values)
            {
                if (state.Playing)
                {
                    state.Advance(deltaTime, m_WrapMode);
                }
            }
        }

        internal static void AdvanceAll(float deltaTime)
        {
            foreach (var animation in s_Animations.ToArray())
            {
                if (animation == null)
                {
                    s_Animations.Remove(animation);
                    continue;
                }
                animation.Advance(deltaTime);
            }
        }

        internal static void ResetAll()
        {
            s_Animations.Clear();
        }
    }

    public class RuntimeAnimatorController : Object
    {
        [SerializeField] private AnimationClip[] m_Clips = new AnimationClip[0];

        public AnimationClip[] animationClips
        {
            get { return m_Clips; }
        }
    }

    public class Animator : Behaviour
    {
        private static readonly List<Animator> s_Animators = new List<Animator>();

        [SerializeField] private RuntimeAnimatorController m_Controller;
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        [NonSerialized] private string m_State = "";
        [NonSerialized] private float m_StateTime;
        [NonSerialized] private bool m_Recording;
        [NonSerialized] private bool m_Playback;
        [NonSerialized] private float m_PlaybackTime;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public float recorderStartTime { get; set; }

        public float recorderStopTime { get; private set; }

        public float playbackTime
        {
            get { return m_PlaybackTime; }
            set { m_PlaybackTime = Mathf.Clamp(value, recorderStartTime, recorderStopTime); }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName ?? "";
            m_StateTime = normalizedTime * StateLength();
            if (!s_Animators.Contains(this))
            {
                s_Animators.Add(this);
            }
        }

        private float StateLength()
        {
            if (m_Controller != null)
            {
                foreach (var clip in m_Controller.animationClips)
                {
                    if (clip != null && clip.name == m_State)
                    {
                        return clip.length;
                    }
                }
            }
            return 1f;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public void Rebind()
        {
            m_State = "";
            m_StateTime = 0f;
            m_Bools.Clear();
        }

        public void Update(float deltaTime)
        {
            if (m_Playback)
            {
                return;
            }
            m_StateTime += deltaTime;
            if (m_Recording)
            {
                recorderStopTime += deltaTime;
            }
        }

        /// <summary>
        /// frameCount is ignored here, and recording runs until StopRecording, whereas Unity
        /// records at most that many updates unless the count is zero.
        /// </summary>
        public void StartRecording(int frameCount)
        {
            m_Recording = true;
            m_Playback = false;
            recorderStopTime = recorderStartTime;
        }

        public void StopRecording()
        {
            m_Recording = false;
        }

        public void StartPlayback()
        {
            m_Playback = true;
            m_PlaybackTime = recorderStartTime;
        }

        public void StopPlayback()
        {
            m_Playback = false;
        }

        internal static void AdvanceAll(float deltaTime)
        {
            foreach (var animator in s_Animators.ToArray())
            {
                if (animator == null)
                {
                    s_Animators.Remove(animator);
                    continue;
                }
                if (animator.isActiveAndEnabled)
                {
                    animator.Update(deltaTime);
                }
            }
        }

        internal static void ResetAll()
        {
            s_Animators.Clear();
        }
    }

    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_InTangent;
        [SerializeField] private float m_OutTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public float inTangent
        {
            get { return m_InTangent; }
            set { m_InTangent = value; }
        }

        public float outTangent
        {
            get { return m_OutTangent; }
            set { m_OutTangent = value; }
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;
        [SerializeField] private WrapMode m_PreWrapMode = WrapMode.Once;
        [SerializeField] private WrapMode m_PostWrapMode = WrapMode.Once;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return m_Keys == null ? new Keyframe[0] : (Keyframe[])m_Keys.Clone(); }
            set
            {
                m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public WrapMode preWrapMode
        {
            get { return m_PreWrapMode; }
            set { m_PreWrapMode = value; }
        }

        public WrapMode postWrapMode
        {
            get { return m_PostWrapMode; }
            set { m_PostWrapMode = value; }
        }

        private static float Repeat(float t, float length)
        {
            return t - (float)Math.Floor(t / length) * length;
        }

        private static float Wrap(float time, float start, float end, WrapMode mode)
        {
            var span = end - start;
            if (span <= 0f)
            {
                return start;
            }
            switch (mode)
            {
                case WrapMode.Loop:
                    return start + Repeat(time - start, span);
                default:
                    return Mathf.Clamp(time, start, end);
            }
        }

        /// <summary>
        /// Infinite tangents go straight into the Hermite terms here, giving infinity or NaN,
        /// whereas Unity treats an infinite tangent as a step that holds the key's value.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_Keys == null || m_Keys.Length == 0)
            {
                return 0f;
            }
            var first = m_Keys[0];
            var last = m_Keys[m_Keys.Length - 1];
            if (time < first.time)
            {
                time = Wrap(time, first.time, last.time, m_PreWrapMode);
            }
            else if (time > last.time)
            {
                time = Wrap(time, first.time, last.time, m_PostWrapMode);
            }
            for (int i = 0; i < m_Keys.Length - 1; ++i)
            {
                var a = m_Keys[i];
                var b = m_Keys[i + 1];
                if (time > b.time)
                {
                    continue;
                }
                var dt = b.time - a.time;
                if (dt <= 0f)
                {
                    return b.value;
                }
                var t = (time - a.time) / dt;
                var t2 = t * t;
                var t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value
                    + (t3 - 2f * t2 + t) * dt * a.outTangent
                    + (-2f * t3 + 3f * t2) * b.value
                    + (t3 - t2) * dt * b.inTangent;
            }
            return last.value;
        }
    }
}
