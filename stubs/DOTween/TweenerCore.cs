// Stand-in for DOTween's TweenerCore<T1,T2,TPlugOptions> (DG.Tweening.Core), its getter/setter delegates and the
// plugin option types the game names: a tween of one value, read from the getter when it starts and written
// through the setter at every step, eased from the start value to the end value.
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal T2 startValue;
        internal T2 endValue;

        private readonly DOGetter<T1> getter;
        private readonly DOSetter<T1> setter;
        private readonly Func<T1, T2> capture;
        private readonly Func<T2, T2, float, T1> interpolate;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2> capture, Func<T2, T2, float, T1> interpolate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.capture = capture;
            this.interpolate = interpolate;
        }

        internal override void Startup()
        {
            startValue = capture(getter());
        }

        internal override void ApplyPosition(float previous, float current)
        {
            int loop;
            float factor;
            LoopAt(current, out loop, out factor);
            float eased = EasedFactor(loop, factor);
            if (loopType == LoopType.Incremental)
            {
                eased += loop;
            }
            setter(interpolate(startValue, endValue, eased));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }
}
