// The engine stand-in's coroutine scheduler: a coroutine runs at once up to its first yield, then resumes
// in the player loop: yield null (next frame, after Update), WaitForSeconds (scaled time), WaitForFixedUpdate,
// WaitForEndOfFrame, a Coroutine (when it ends), an AsyncOperation (when done), nested IEnumerators and
// CustomYieldInstructions (run in place). Coroutines end with their MonoBehaviour or its GameObject's deactivation.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandIn
{
    internal static class Coroutines
    {
        enum Wait
        {
            None,
            NextFrame,
            Seconds,
            Fixed,
            EndOfFrame,
            Routine,
            Async
        }

        sealed class Running
        {
            public Coroutine Handle;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public Wait Wait;
            public float Until;
            public object WaitOn;
            public long Tick;
            public int Frame;
            public bool Stopped;
        }

        static readonly List<Running> s_running = new List<Running>();
        static long s_tick;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Running { Handle = new Coroutine(owner, routine, methodName) };
            r.Stack.Push(routine);
            s_running.Add(r);
            Advance(r);
            return r.Handle;
        }

        static void Advance(Running r)
        {
            r.Wait = Wait.None;
            r.WaitOn = null;
            while (!r.Stopped)
            {
                if (r.Stack.Count == 0)
                {
                    Finish(r);
                    return;
                }
                var top = r.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(r);
                    return;
                }
                if (r.Stopped)
                    return;
                if (!moved)
                {
                    r.Stack.Pop();
                    continue;
                }
                var y = top.Current;
                r.Tick = s_tick;
                r.Frame = Time.frameCount;
                if (y == null)
                {
                    r.Wait = Wait.NextFrame;
                    return;
                }
                if (y is WaitForSeconds ws)
                {
                    r.Wait = Wait.Seconds;
                    r.Until = Time.time + ws.m_Seconds;
                    return;
                }
                if (y is WaitForFixedUpdate)
                {
                    r.Wait = Wait.Fixed;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    r.Wait = Wait.EndOfFrame;
                    return;
                }
                if (y is Coroutine c)
                {
                    if (c.m_done)
                        continue;
                    r.Wait = Wait.Routine;
                    r.WaitOn = c;
                    return;
                }
                if (y is AsyncOperation op)
                {
                    if (op.isDone)
                    {
                        r.Wait = Wait.NextFrame;
                        return;
                    }
                    r.Wait = Wait.Async;
                    r.WaitOn = op;
                    return;
                }
                if (y is IEnumerator nested)
                {
                    r.Stack.Push(nested);
                    continue;
                }
                r.Wait = Wait.NextFrame;
                return;
            }
        }

        static void Finish(Running r)
        {
            r.Stopped = true;
            r.Handle.m_done = true;
            s_running.Remove(r);
        }

        static bool Ready(Running r, Wait phase)
        {
            if (r.Stopped || r.Tick >= s_tick)
                return false;
            switch (r.Wait)
            {
                case Wait.NextFrame:
                    return phase == Wait.NextFrame && r.Frame < Time.frameCount;
                case Wait.Seconds:
                    return phase == Wait.NextFrame && r.Frame < Time.frameCount && Time.time >= r.Until;
                case Wait.Fixed:
                    return phase == Wait.Fixed;
                case Wait.EndOfFrame:
                    return phase == Wait.EndOfFrame;
                case Wait.Routine:
                    return phase == Wait.NextFrame && ((Coroutine)r.WaitOn).m_done;
                case Wait.Async:
                    return phase == Wait.NextFrame && ((AsyncOperation)r.WaitOn).isDone;
            }
            return false;
        }

        static void Resume(Wait phase)
        {
            s_tick++;
            foreach (var r in s_running.ToArray())
            {
                if (!Ready(r, phase))
                    continue;
                var owner = r.Handle.m_owner;
                if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
                {
                    Finish(r);
                    continue;
                }
                Advance(r);
            }
        }

        internal static void ResumeFrame()
        {
            Resume(Wait.NextFrame);
        }

        internal static void ResumeFixed()
        {
            Resume(Wait.Fixed);
        }

        internal static void ResumeEndOfFrame()
        {
            Resume(Wait.EndOfFrame);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var r in s_running.ToArray())
                if (r.Handle.m_owner == owner && ReferenceEquals(r.Handle.m_routine, routine))
                    Finish(r);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            foreach (var r in s_running.ToArray())
                if (ReferenceEquals(r.Handle, routine) && r.Handle.m_owner == owner)
                    Finish(r);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var r in s_running.ToArray())
                if (r.Handle.m_owner == owner && r.Handle.m_methodName == methodName)
                    Finish(r);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var r in s_running.ToArray())
                if (ReferenceEquals(r.Handle.m_owner, owner))
                    Finish(r);
        }

        internal static void Reset()
        {
            foreach (var r in s_running.ToArray())
                Finish(r);
            s_running.Clear();
        }
    }
}
