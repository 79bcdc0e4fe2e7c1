// Stands in for UnityEngine.AudioClip (a blank clip is one second of silence), AudioSource (clip, volume,
// mute, loop; Play/Pause/UnPause/Stop with a play time that advances with the player loop in unscaled time,
// ending a clip that is not looped) and AudioListener. Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Play on a source that is not active and enabled returns silently here, where Unity also logs
    /// a warning; playing sources sit in a static list that AdvanceAll walks, dropping destroyed
    /// ones, and that ResetAll empties.
    /// </summary>
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
    }

    public sealed class AudioClip : Object
    {
        [SerializeField] private float m_Length = 1f;

        public float length
        {
            get { return m_Length; }
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private static readonly List<AudioSource> s_Playing = new List<AudioSource>();

        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;

        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_Paused;
        [System.NonSerialized] private float m_Time;

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (m_Clip != value)
                {
                    Stop();
                }
                m_Clip = value;
            }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public AudioRolloffMode rolloffMode
        {
            get { return m_RolloffMode; }
            set { m_RolloffMode = value; }
        }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && m_Clip != null; }
        }

        public float time
        {
            get { return m_Time; }
            set { m_Time = m_Clip == null ? 0f : Mathf.Clamp(value, 0f, m_Clip.length); }
        }

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled)
            {
                return;
            }
            m_Time = 0f;
            m_Paused = false;
            m_Playing = true;
            if (!s_Playing.Contains(this))
            {
                s_Playing.Add(this);
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            s_Playing.Remove(this);
        }

        public void Pause()
        {
            if (m_Playing)
            {
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            m_Paused = false;
        }

        private void Advance(float deltaTime)
        {
            if (!isPlaying || !isActiveAndEnabled)
            {
                return;
            }
            m_Time += deltaTime;
            var length = m_Clip.length;
            if (m_Time < length)
            {
                return;
            }
            if (m_Loop && length > 0f)
            {
                m_Time %= length;
            }
            else
            {
                Stop();
            }
        }

        internal static void AdvanceAll(float deltaTime)
        {
            foreach (var source in s_Playing.ToArray())
            {
                if (source == null)
                {
                    s_Playing.Remove(source);
                    continue;
                }
                source.Advance(deltaTime);
            }
        }

        internal static void ResetAll()
        {
            s_Playing.Clear();
        }
    }
}
