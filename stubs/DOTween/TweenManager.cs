// Stand-in for DOTween's update loop: keeps the running tweens and advances them at the start of every frame of
// the engine stand-in (UnityStandIn.Engine.FrameStarting) by Time.deltaTime, or Time.unscaledDeltaTime for
// tweens set to independent update. Tweens made during a frame first move on the next frame; Engine.Reset
// drops them all.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        internal static bool UseSafeMode = true;
        internal static LogBehaviour LogBehaviour = LogBehaviour.Default;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                UnityStandIn.Engine.FrameStarting += Step;
                UnityStandIn.Engine.Resetting += Clear;
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void SetCapacity(int capacity)
        {
            if (tweens.Capacity < capacity)
            {
                tweens.Capacity = capacity;
            }
        }

        internal static int Kill(object targetOrId, bool complete)
        {
            int count = 0;
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active || tween.sequenceParent != null)
                {
                    continue;
                }
                if (!Matches(tween.id, targetOrId) && !Matches(tween.target, targetOrId))
                {
                    continue;
                }
                if (complete)
                {
                    Guard(tween, tween.Complete);
                }
                tween.Kill();
                count++;
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        private static void Clear()
        {
            foreach (var tween in tweens)
            {
                tween.Kill();
            }
            tweens.Clear();
            UseSafeMode = true;
            LogBehaviour = LogBehaviour.Default;
        }

        private static bool Matches(object value, object targetOrId)
        {
            if (ReferenceEquals(value, targetOrId))
            {
                return true;
            }
            return value != null && !(value is UnityEngine.Object) && value.Equals(targetOrId);
        }

        private static void Step()
        {
            float deltaTime = Time.deltaTime;
            float unscaledDeltaTime = Time.unscaledDeltaTime;
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active || !tween.playing || tween.sequenceParent != null)
                {
                    continue;
                }
                var target = tween.target as UnityEngine.Object;
                if (UseSafeMode && !ReferenceEquals(target, null) && target == null)
                {
                    tween.Kill();
                    continue;
                }
                Guard(tween, () => tween.Update(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime));
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        private static void Guard(Tween tween, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                tween.Kill();
                // With safe mode off, this stub still catches the error, kills the tween and logs
                // it; DOTween applies a tween without safe mode outside any catch, so the error
                // propagates.
                if (!UseSafeMode)
                {
                    Debug.LogError("DOTween: a tween was killed by an error: " + e);
                }
                else if (LogBehaviour != LogBehaviour.ErrorsOnly)
                {
                    Debug.LogWarning("DOTween safe mode: a tween was killed by an error: " + e);
                }
            }
        }
    }
}
