// Stand-in for DOTween's Sequence (DG.Tweening): a tween whose children sit on a timeline (Append, Join,
// AppendInterval). Moving the sequence moves every child it passes, in timeline order going forward and in
// reverse order going back, so children that tween the same value chain from each other's end values.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Child
        {
            internal Tween Tween;
            internal float Start;
            internal float Local = -1f;

            internal float End
            {
                get { return Start + Tween.delay + Tween.FullDuration; }
            }
        }

        private readonly List<Child> children = new List<Child>();
        private float lastInsertTime;

        internal Sequence() : base(Ease.Linear)
        {
        }

        internal void Insert(float atPosition, Tween tween)
        {
            if (tween == null || !tween.active || tween.sequenceParent != null)
            {
                return;
            }
            tween.sequenceParent = this;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            var child = new Child { Tween = tween, Start = atPosition };
            int index = children.Count;
            while (index > 0 && children[index - 1].Start > atPosition)
            {
                index--;
            }
            children.Insert(index, child);
            lastInsertTime = atPosition;
            duration = Math.Max(duration, child.End);
        }

        /// <summary>
        /// Lengthens the sequence but leaves lastInsertTime alone, so a later Join still lines up
        /// with the last inserted tween; in DOTween an appended interval also becomes the point
        /// that Join uses.
        /// </summary>
        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal float LastInsertTime
        {
            get { return lastInsertTime; }
        }

        internal override void Startup()
        {
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (var child in children)
            {
                child.Tween.Kill();
            }
        }

        internal override void ApplyPosition(float previous, float current)
        {
            int loop;
            float factor;
            LoopAt(previous, out loop, out factor);
            float timeline = TimelineAt(loop, factor);
            int targetLoop;
            LoopAt(current, out targetLoop, out factor);
            float targetTimeline = TimelineAt(targetLoop, factor);
            if (current < previous)
            {
                loop = targetLoop;
            }
            while (loop < targetLoop)
            {
                float loopEnd = TimelineAt(loop, 1f);
                MoveChildren(timeline, loopEnd);
                loop++;
                timeline = TimelineAt(loop, 0f);
                MoveChildren(loopEnd, timeline);
            }
            MoveChildren(timeline, targetTimeline);
        }

        private float TimelineAt(int loop, float factor)
        {
            float eased = EasedFactor(loop, factor);
            return Math.Min(Math.Max(eased, 0f), 1f) * duration;
        }

        private void MoveChildren(float from, float to)
        {
            if (to >= from)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    var child = children[i];
                    if (to < child.Start)
                    {
                        continue;
                    }
                    MoveChild(child, Math.Min(to - child.Start, child.End - child.Start));
                }
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    var child = children[i];
                    if (child.Local < 0f)
                    {
                        continue;
                    }
                    MoveChild(child, Math.Min(Math.Max(to - child.Start, 0f), child.End - child.Start));
                }
            }
        }

        private static void MoveChild(Child child, float local)
        {
            if (local == child.Local)
            {
                return;
            }
            child.Local = local;
            var tween = child.Tween;
            float at = local - tween.delay;
            if (!tween.started)
            {
                if (at < 0f)
                {
                    return;
                }
                tween.started = true;
                tween.Startup();
            }
            tween.GotoPosition(Math.Max(at, 0f));
        }
    }
}
