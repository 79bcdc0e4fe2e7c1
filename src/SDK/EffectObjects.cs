/*
 * Defines the playable effect containers. EffectObjects owns a list of EffectSegment values and
 * forwards Tick, Play, Stop and the preload calls to each segment, skipping Tick, Play and Stop
 * when IsValid is false. NormalEffectObject adds automatic start and a timed loop that replays on
 * its stored parent transform. AnimationEffectObject ties an effect to an animation resource and
 * matches it by that animation's file name. DeepCopy goes through copy constructors that copy the
 * settings and take the segment list from ContainerUtils.DeepCopyList; the components use this to
 * run a second instance while the first is still playing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using System.Collections;

namespace com.bribevex.SDK
{
    /// <summary>
    /// automatically play effect.
    /// </summary>
    [Serializable]
    public class NormalEffectObject : EffectObjects
    {
        [SerializeField]
        bool _isPlayAutomatically;

        [SerializeField]
        bool _isLoop;

        [SerializeField]
        float _loopDelay;

        /// <summary>
        /// Seconds accumulated since the last loop replay; advanced only when looping with a
        /// positive delay.
        /// </summary>
        float _durationTime;

        /// <summary>
        /// Set by SetTransform. The copy constructor does not carry it over, so a DeepCopy has no
        /// parent for automatic or loop replays until SetTransform is called on it.
        /// </summary>
        Transform _parent;

        public NormalEffectObject()
        {
        }

        protected NormalEffectObject(NormalEffectObject old) : base(old)
        {
            _isPlayAutomatically = old._isPlayAutomatically;
            _isLoop = old._isLoop;
            _loopDelay = old._loopDelay;
        }

        #region interface
        public override object ShallowCopy()
        {
            return this.MemberwiseClone();
        }

        public override object DeepCopy()
        {
            return new NormalEffectObject(this);
        }
        #endregion

        public void SetTransform(Transform parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// This class is not a component, so this method is called explicitly, by
        /// NormalEffectComponent.PlayAll. It plays only when automatic playback is on and a parent
        /// has been set, and it restarts the loop timer.
        /// </summary>
        public void OnEnable()
        {
            if (_isPlayAutomatically && _parent != null)
            {
                Play(_parent);
            }
            if (_isLoop)
            {
                _durationTime = 0;
            }
        }

        public override void Tick(float deltaTimeInSecond)
        {
            base.Tick(deltaTimeInSecond);
            // The loop replay works as a timer. With a delay of 2 and ticks of 0.5, the timer
            // reads 0, 0.5, 1.0, 1.5 and 2.0 at the start of successive ticks, so the fifth tick
            // replays and the timer restarts at 0.5. A delay of 0 disables replay.
            if (_isLoop && _loopDelay > 0f)
            {
                if (_durationTime >= _loopDelay)
                {
                    if (null != _parent) { Play(_parent); }
                    _durationTime = 0f;
                }
                _durationTime += deltaTimeInSecond;
            }
        }
    }

    [Serializable]
    public class AnimationEffectObject : EffectObjects
    {
        [SerializeField]
        string _animationResourcePath;
        /// <summary>
        /// Only effects with this flag can be stopped by name through
        /// AnimationEffectComponent.StopEffect.
        /// </summary>
        public bool IsAnimationEndPlayEffect = true;

        public AnimationEffectObject()
        {
        }

        protected AnimationEffectObject(AnimationEffectObject old) : base(old)
        {
            IsAnimationEndPlayEffect = old.IsAnimationEndPlayEffect;
            _animationResourcePath = old._animationResourcePath;
        }

        #region properties
        public string AnimationName
        {
            get { return System.IO.Path.GetFileNameWithoutExtension(this._animationResourcePath); }
        }
        #endregion

        #region ICopyInterface implementation
        public override object ShallowCopy()
        {
            return this.MemberwiseClone();
        }

        public override object DeepCopy()
        {
            return new AnimationEffectObject(this);
        }
        #endregion

        public override bool IsValid()
        {
            // Without an animation path, the base Tick, Play and Stop do nothing and Equals
            // matches no name.
            return !string.IsNullOrEmpty(_animationResourcePath);
        }

        /// <summary>
        /// An overload taking a string, not an override of object.Equals; it compares the name
        /// exactly with the animation file name, case included.
        /// </summary>
        public bool Equals(string name)
        {
            if (!IsValid()) { return false; }
            if (string.IsNullOrEmpty(_animationResourcePath)) { return false; }
            return name.Equals(AnimationName);
        }
    }

    [Serializable]
    public class EffectObjects : com.bribevex.Common.ICopyInterface
    {
        public List<EffectSegment> EffectSegments = new List<EffectSegment>();

        public EffectObjects()
        {
        }

        protected EffectObjects(EffectObjects old)
        {
            EffectSegments = ContainerUtils.DeepCopyList(old.EffectSegments);
        }

        #region interface implementation > IDeepCopy
        public virtual object ShallowCopy()
        {
            return MemberwiseClone();
        }

        public virtual object DeepCopy()
        {
            return new EffectObjects(this);
        }
        #endregion

        public virtual void Tick(float deltaTimeInSecond)
        {
            if (!IsValid()) { return; }
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                EffectSegments[i].Tick(deltaTimeInSecond);
            }
        }

        public virtual void Play(Transform trans)
        {
            if (!IsValid()) { return; }
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                EffectSegments[i].Play(trans);
            }
        }

        public virtual void Stop(bool isFadeOut = true)
        {
            if (!IsValid()) { return; }
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                EffectSegments[i].Stop(isFadeOut);
            }
        }

        public virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// True while any segment is playing; an empty list is never playing. Unlike Tick, Play and
        /// Stop, this does not check IsValid.
        /// </summary>
        public bool IsPlaying()
        {
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                if (EffectSegments[i].IsPlaying)
                {
                    return true;
                }
            } // i
            return false;
        }

        public IEnumerator PreloadAsync()
        {
            // Segments are preloaded one after another in list order, each enumerator yielded in
            // turn.
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                yield return EffectSegments[i].PreloadAsync();
            } // i
        }

        public IEnumerator PreloadShowAsync()
        {
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                yield return EffectSegments[i].PreloadShowAsync();
            } // i
        }

        public void PreloadHide()
        {
            for (int i = 0, sz = EffectSegments.Count; i < sz; i++)
            {
                EffectSegments[i].PreloadHide();
            } // i
        }
    }
}
