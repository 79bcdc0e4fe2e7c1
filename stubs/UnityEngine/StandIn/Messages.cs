// The engine stand-in's message dispatch: methods found by name on the most-derived type and its bases
// (private ones too), called with or without their one argument; IEnumerator results run as coroutines;
// exceptions are logged as Unity logs them. Also SendMessage.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;
using UnityEngine;

namespace UnityStandIn
{
    /// <summary>
    /// Find resolves a name once per type and caches the answer. It walks from the most-derived
    /// class down to just below MonoBehaviour and takes the overload with the fewest parameters in
    /// the first class that declares one. Every message send, broadcast and string-started
    /// coroutine goes through it. A missing argument for a value-type parameter becomes that type's
    /// default, and a mismatched argument is converted with Convert.ChangeType.
    /// </summary>
    internal static class Messages
    {
        static readonly ConcurrentDictionary<(Type, string), MethodInfo> s_methods = new ConcurrentDictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            return s_methods.GetOrAdd((type, name), key =>
            {
                for (var t = key.Item1; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    MethodInfo best = null;
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != key.Item2 || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
                            continue;
                        if (best == null || m.GetParameters().Length < best.GetParameters().Length)
                            best = m;
                    }
                    if (best != null)
                        return best;
                }
                return null;
            });
        }

        internal static bool Has(Type type, string name)
        {
            return Find(type, name) != null;
        }

        internal static bool Call(MonoBehaviour mb, string name)
        {
            return Call(mb, name, null, false);
        }

        internal static bool Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            var m = Find(mb.GetType(), name);
            if (m == null)
                return false;
            object result;
            try
            {
                result = Invoke(mb, m, arg);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return true;
            }
            var routine = result as IEnumerator;
            if (routine != null && mb.m_gameObject.activeInHierarchy)
                Coroutines.Start(mb, routine, null);
            return true;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                if (arg == null && pt.IsValueType)
                    arg = Activator.CreateInstance(pt);
                else if (arg != null && !pt.IsInstanceOfType(arg))
                    arg = Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture);
                args = new[] { arg };
            }
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        internal static IEnumerator InvokeForEnumerator(MonoBehaviour mb, string name, object arg)
        {
            var m = Find(mb.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return Invoke(mb, m, arg) as IEnumerator;
        }

        /// <summary>
        /// Unity's SendMessage takes a SendMessageOptions and stays silent under
        /// DontRequireReceiver, but this one always logs the missing-receiver error. A receiver
        /// that throws still counts as received, because Call returns true after logging the
        /// exception.
        /// </summary>
        internal static void Send(GameObject go, string name, object value, bool hasValue)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (var c in go.m_components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_destroyed && Call(mb, name, value, hasValue))
                        received = true;
            }
            if (!received)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static bool BroadcastTree(GameObject go, string name, object value, bool hasValue)
        {
            if (!go.activeInHierarchy)
                return false;
            bool received = false;
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed && Call(mb, name, value, hasValue))
                    received = true;
            foreach (var child in go.m_children.ToArray())
                if (BroadcastTree(child, name, value, hasValue))
                    received = true;
            return received;
        }

        internal static void BroadcastQuiet(GameObject go, string name)
        {
            BroadcastTree(go, name, null, false);
        }
    }
}
