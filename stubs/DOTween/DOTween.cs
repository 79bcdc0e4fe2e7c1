// Stand-in for DOTween's entry point (DG.Tweening.DOTween): Init with its capacity chain, the To tweens of
// float and vector values, Sequence, and Kill by id or target.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        private sealed class Settings : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                // The two capacities are summed into one pool here, while DOTween keeps separate
                // limits for tweeners and sequences.
                TweenManager.SetCapacity(tweenersCapacity + sequencesCapacity);
                return this;
            }
        }

        /// <summary>
        /// recycleAllByDefault is ignored in this stub, while DOTween uses it as the default
        /// recycling setting for new tweens.
        /// </summary>
        public static IDOTweenInit Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            TweenManager.UseSafeMode = useSafeMode;
            TweenManager.LogBehaviour = logBehaviour;
            return new Settings();
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, v => v, Interpolation.Lerp));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, v => v, Interpolation.Lerp));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, v => v, Interpolation.Lerp));
        }

        public static TweenerCore<Vector4, Vector4, VectorOptions> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Vector4, Vector4, VectorOptions>(getter, setter, endValue, duration, v => v, Interpolation.Lerp));
        }

        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        public static int Kill(object targetOrId, bool complete)
        {
            return TweenManager.Kill(targetOrId, complete);
        }
    }

    internal static class Interpolation
    {
        internal static float Lerp(float from, float to, float factor)
        {
            if (factor == 0f)
            {
                return from;
            }
            if (factor == 1f)
            {
                return to;
            }
            return from + (to - from) * factor;
        }

        internal static Vector2 Lerp(Vector2 from, Vector2 to, float factor)
        {
            return new Vector2(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor));
        }

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float factor)
        {
            return new Vector3(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor), Lerp(from.z, to.z, factor));
        }

        internal static Vector4 Lerp(Vector4 from, Vector4 to, float factor)
        {
            return new Vector4(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor), Lerp(from.z, to.z, factor), Lerp(from.w, to.w, factor));
        }
    }
}
