// The engine stand-in's Invoke/InvokeRepeating timers: methods called by name (any visibility, no
// arguments) once scaled time reaches them, after Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandIn
{
    /// <summary>
    /// Timers wait in one static list until Process finds their scaled time has been reached. A
    /// repeating entry moves forward by one period per Process call, so after a long frame it fires
    /// once and stays overdue for the next call. Entries whose owner is destroyed are dropped
    /// without being called.
    /// </summary>
    internal static class Invokes
    {
        sealed class Pending
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
            public bool Cancelled;
        }

        static readonly List<Pending> s_pending = new List<Pending>();

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            if (Messages.Find(owner.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_pending.Add(new Pending { Owner = owner, Method = method, Time = UnityEngine.Time.time + Math.Max(0f, delay), Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var p in s_pending)
                if (ReferenceEquals(p.Owner, owner) && (method == null || p.Method == method))
                    p.Cancelled = true;
            s_pending.RemoveAll(p => p.Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (var p in s_pending)
                if (!p.Cancelled && ReferenceEquals(p.Owner, owner) && (method == null || p.Method == method))
                    return true;
            return false;
        }

        internal static void Process()
        {
            float now = UnityEngine.Time.time;
            foreach (var p in s_pending.ToArray())
            {
                if (p.Cancelled || p.Time > now)
                    continue;
                if (p.Owner.m_destroyed)
                {
                    p.Cancelled = true;
                    continue;
                }
                if (p.Repeat > 0f)
                    p.Time += p.Repeat;
                else
                    p.Cancelled = true;
                Messages.Call(p.Owner, p.Method);
            }
            s_pending.RemoveAll(p => p.Cancelled);
        }

        internal static void Reset()
        {
            s_pending.Clear();
        }
    }
}
