// Stand-in for DOTween's Tween and Tweener (DG.Tweening): the shared state of a tween (delay, loops, ease,
// update type, id, target, callbacks) and its clock: delay, start-up, loop positions, completion and kill.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal Sequence sequenceParent;

        internal float duration;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool complete;
        internal float delayElapsed;
        internal float position;

        internal Tween(Ease defaultEase)
        {
            easeType = defaultEase;
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        public bool IsPlaying()
        {
            return active && playing;
        }

        /// <summary>
        /// Returns nothing in this stub, unlike DOTween's Play, an extension method that returns
        /// the tween so calls can be chained.
        /// </summary>
        public void Play()
        {
            if (active && !complete)
            {
                playing = true;
            }
        }

        /// <summary>
        /// Returns nothing here as well, where DOTween's Pause returns the tween.
        /// </summary>
        public void Pause()
        {
            if (active)
            {
                playing = false;
            }
        }

        /// <summary>
        /// Always clears the elapsed delay too, as DOTween's Rewind does by default; this stub has
        /// no includeDelay argument to keep the delay.
        /// </summary>
        public void Rewind()
        {
            if (!active)
            {
                return;
            }
            playing = false;
            complete = false;
            delayElapsed = 0f;
            if (started)
            {
                float previous = position;
                position = 0f;
                ApplyPosition(previous, 0f);
            }
            position = 0f;
        }

        internal abstract void Startup();

        internal abstract void ApplyPosition(float previous, float current);

        internal void Update(float deltaTime)
        {
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            GotoPosition(position + deltaTime);
        }

        internal void GotoPosition(float target)
        {
            float full = FullDuration;
            bool reachesEnd = target >= full;
            if (reachesEnd)
            {
                target = full;
            }
            if (target < 0f)
            {
                target = 0f;
            }
            float previous = position;
            position = target;
            ApplyPosition(previous, target);
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (!reachesEnd)
            {
                complete = false;
                return;
            }
            if (complete)
            {
                return;
            }
            complete = true;
            if (sequenceParent == null)
            {
                playing = false;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            if (autoKill && sequenceParent == null)
            {
                Kill();
            }
        }

        internal void Complete()
        {
            if (!active || loops < 0)
            {
                return;
            }
            delayElapsed = delay;
            if (!started)
            {
                started = true;
                Startup();
            }
            GotoPosition(FullDuration);
        }

        internal virtual void Kill()
        {
            active = false;
            playing = false;
        }

        internal void LoopAt(float at, out int loop, out float factor)
        {
            if (duration <= 0f)
            {
                loop = loops > 0 ? loops - 1 : 0;
                factor = 1f;
                return;
            }
            loop = (int)Math.Floor(at / duration);
            float time = at - loop * duration;
            if (loops > 0 && loop >= loops)
            {
                loop = loops - 1;
                time = duration;
            }
            factor = Math.Min(Math.Max(time / duration, 0f), 1f);
        }

        internal float EasedFactor(int loop, float factor)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                factor = 1f - factor;
            }
            return EaseCurves.Evaluate(easeType, factor);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() : base(Ease.OutQuad)
        {
        }
    }
}
