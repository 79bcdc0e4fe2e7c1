// Stands in for UnityEngine.Video.VideoPlayer and VideoClip: a clip or a URL (a file that must exist) plays
// for the clip's length (a blank clip or a file counts as one second), advancing with the player loop at the
// playback speed; nothing is shown.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip,
        Url,
    }

    public enum VideoAudioOutputMode
    {
        None,
        AudioSource,
    }

    public sealed class VideoClip : Object
    {
        [SerializeField] private double m_Length = 1.0;

        internal double Length
        {
            get { return m_Length; }
        }
    }

    public sealed class VideoPlayer : Behaviour
    {
        private static readonly List<VideoPlayer> s_Playing = new List<VideoPlayer>();

        private readonly Dictionary<ushort, AudioSource> m_AudioSources = new Dictionary<ushort, AudioSource>();
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private double m_Length;

        public VideoSource source { get; set; }
        public VideoClip clip { get; set; }
        public string url { get; set; }
        public RenderTexture targetTexture { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool waitForFirstFrame { get; set; } = true;
        public bool isLooping { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public double time { get; set; }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            m_AudioSources[trackIndex] = source;
        }

        public void Play()
        {
            if (source == VideoSource.Url)
            {
                // Only a path to a file that exists is accepted, and failure is logged at once,
                // whereas Unity's VideoPlayer also plays web URLs.
                if (string.IsNullOrEmpty(url) || !File.Exists(url))
                {
                    Debug.LogError("VideoPlayer cannot play url " + url);
                    return;
                }
                m_Length = 1.0;
            }
            else
            {
                if (clip == null)
                {
                    return;
                }
                m_Length = clip.Length;
            }
            // Play always restarts from time 0 here, while Unity's resumes from the current time
            // after a Pause.
            time = 0.0;
            m_Playing = true;
            if (!s_Playing.Contains(this))
            {
                s_Playing.Add(this);
            }
        }

        public void Stop()
        {
            m_Playing = false;
            time = 0.0;
            s_Playing.Remove(this);
        }

        private void Advance(float deltaTime)
        {
            if (!m_Playing || !isActiveAndEnabled)
            {
                return;
            }
            time += deltaTime * playbackSpeed;
            if (time < m_Length)
            {
                return;
            }
            if (isLooping && m_Length > 0.0)
            {
                time %= m_Length;
            }
            else
            {
                Stop();
            }
        }

        internal static void AdvanceAll(float deltaTime)
        {
            foreach (var player in s_Playing.ToArray())
            {
                if (player == null)
                {
                    s_Playing.Remove(player);
                    continue;
                }
                player.Advance(deltaTime);
            }
        }

        internal static void ResetAll()
        {
            s_Playing.Clear();
        }
    }
}
