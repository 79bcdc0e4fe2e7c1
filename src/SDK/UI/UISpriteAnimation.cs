/*
 * An Image that steps through SpriteFrames on an InvokeRepeating timer, starting at StartIndex. In
 * play mode it restarts on enable and stops on disable. Each tick UpdateFrame shows the current
 * frame and advances; without Loop, the tick after the last frame stops playback and invokes
 * StopEvent. ResetTickTime spreads a total duration evenly over the frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/***
     * 在编辑器模式中需要配置
     * Sprite Frames 帧序列
     */

namespace com.bribevex.SDK.UI
{
    [AddComponentMenu("自定义/UI/序列帧图")]
    public class UISpriteAnimation : Image
    {
        public float FPS = 5f;
        public bool Loop = false;
        public UnityEvent StopEvent = new UnityEvent();
        public List<Sprite> SpriteFrames = new List<Sprite>();
        public int StartIndex = 0;

        private int _currentFrame = 0;
        private float _tickTime = 0.0f;
        private bool _isPlaying = false;

        protected override void Awake()
        {
            base.Awake();
            // Tick interval in seconds, e.g. FPS 5 gives 0.2. FPS is read only here, so later
            // changes take effect only through ResetTickTime.
            _tickTime = 1f / FPS;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!Application.isPlaying)
                return;

            Rewind();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (!Application.isPlaying)
                return;

            CancelInvoke();
            Stop();
        }

        /// <summary>
        /// Pausing leaves the repeating invoke running and UpdateFrame just skips ticks, so Resume
        /// continues from the same frame. After Stop the schedule is cancelled, and Resume alone
        /// restarts nothing.
        /// </summary>
        public void Pause()
        {
            _isPlaying = false;
        }
        public void Resume()
        {
            if (!_isPlaying)
                _isPlaying = true;
        }

        public void Stop()
        {
            _isPlaying = false;
            CancelInvoke();
            StopEvent.Invoke();
            // SetSprite rejects index -1, so the last shown sprite stays visible.
            SetSprite(-1);
        }

        public void Rewind()
        {
            _currentFrame = 0;
            SetSprite(_currentFrame);
            // Play resets the index to StartIndex, so frame 0 shows only until the first tick
            // replaces it.
            Play();
        }

        public void ResetTickTime(float timeInSeconds)
        {
            if (timeInSeconds <= 0 || SpriteFrames.Count <= 0)
                return;

            // E.g. 2 seconds over 10 frames gives 0.2 s per frame; playback then restarts from
            // StartIndex.
            _tickTime = timeInSeconds / SpriteFrames.Count;

            Play();
        }

        void Play()
        {
            if (SpriteFrames == null || SpriteFrames.Count <= 0)
                return;

            _isPlaying = true;
            _currentFrame = StartIndex;

            CancelInvoke();
            // The first tick fires immediately and then every _tickTime seconds. The CancelInvoke
            // above clears any earlier schedule so ticks do not run twice.
            InvokeRepeating("UpdateFrame", 0, _tickTime);
        }

        void PlayReverse()
        {
            if (SpriteFrames == null || SpriteFrames.Count <= 0)
                return;

            _isPlaying = true;
            _currentFrame = SpriteFrames.Count;
            CancelInvoke();
        }

        void UpdateFrame()
        {
            // A paused animation keeps its current frame and waits for Resume.
            if (!_isPlaying)
                return;

            if (SpriteFrames.Count == 0)
            {
                // An empty animation hides its GameObject on the next tick, which also
                // fires OnDisable and Stop.
                gameObject.SetActiveSilent(false);
                return;
            }

            // if reached end of animation
            if ((_currentFrame < 0 || _currentFrame >= SpriteFrames.Count) && !Loop)
            {
                Stop();
                return;
            }

            // With Loop on, the modulo wraps the index: with 4 frames, index 4 becomes 0. The
            // post-increment shows the frame and then advances.
            _currentFrame = _currentFrame % SpriteFrames.Count;
            SetSprite(_currentFrame++);
        }

        void SetSprite(int idx)
        {
            if (idx < 0 || idx >= SpriteFrames.Count || null == SpriteFrames[idx])
                return;

            sprite = SpriteFrames[idx];
        }
    }
}    
