/*
 * Serializable settings for one DOTween tween: duration, time rate, delay, easing, looping, and
 * four-component start and end values.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace com.bribevex.SDK
{
    [Serializable]
    public class TweenData
    {
        public bool IsShieldTimeScale;

        /// <summary>
        /// Excluded from serialization, so it is not saved with the other settings.
        /// </summary>
        [NonSerialized]
        public bool IsActing;

        public bool IsActive;

        public float Time;
        public float TimeRate = 1;

        public float DelayTime;
        public bool IsDelayValue;

        public bool IsAutoPlay;

        public bool IsOnce;
        public bool IsLoop;
        public int TweenCount;

        public Ease DoTweenType;
        public LoopType LoopType;

        public Vector4 From;
        public Vector4 To;

        public object ShallowCopy()
        {
            // Every field is a value type, so the clone shares no state with this instance.
            return MemberwiseClone();
        }
    }
}
