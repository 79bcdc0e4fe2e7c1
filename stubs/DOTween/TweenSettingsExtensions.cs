// Stand-in for DOTween's chained settings (DG.Tweening.TweenSettingsExtensions): delay, loops, ease, update
// type, id and callbacks of a tween, and the Sequence builders Append, AppendInterval and Join.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.started)
            {
                t.delay = delay > 0f ? delay : 0f;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return t.SetLoops(loops, t == null ? LoopType.Restart : t.loopType);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && !t.started)
            {
                t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
                if (t.sequenceParent != null && t.loops < 0)
                {
                    t.loops = 1;
                }
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
            }
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null && t.active)
            {
                t.id = id;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onUpdate = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active && !s.started)
            {
                s.Insert(s.duration, t);
            }
            return s;
        }

        /// <summary>
        /// Joins at the start of the last inserted tween, skipping any interval appended since;
        /// DOTween's Join uses the last tween, callback or interval added.
        /// </summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null && s.active && !s.started)
            {
                s.Insert(s.LastInsertTime, t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active && !s.started)
            {
                s.AddInterval(interval);
            }
            return s;
        }
    }
}
