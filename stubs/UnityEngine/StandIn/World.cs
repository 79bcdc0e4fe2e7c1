// The engine stand-in's scene: root objects in order, every MonoBehaviour for the player loop, the
// lifecycle messages (Awake once when first active, OnEnable/OnDisable, Start before the first Update,
// OnDestroy), reparenting, deferred and immediate destruction, and the scene-wide lookups.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    /// <summary>
    /// The scene is kept in static lists: root objects, registered behaviours, behaviours queued
    /// for Start, and timed destructions. Awake and OnEnable run as soon as a behaviour is added
    /// to, or activated on, an active non-asset object. Start runs from RunStarts for any behaviour
    /// still active and enabled. Per-frame messages reach only started behaviours, in
    /// DefaultExecutionOrder order and then in registration order. Destruction first flags the
    /// whole tree, then sends OnDisable and OnDestroy, and only then detaches the objects and
    /// cancels their coroutines and invokes.
    /// </summary>
    internal static class World
    {
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
        static bool s_sorted = true;

        internal static void AddRoot(GameObject g)
        {
            if (!g.m_isAsset)
                s_roots.Add(g);
        }

        internal static List<GameObject> Siblings(GameObject g)
        {
            if (g.m_parent != null)
                return g.m_parent.m_children;
            return g.m_isAsset ? new List<GameObject> { g } : s_roots;
        }

        internal static void Attach(GameObject child, GameObject parent)
        {
            Siblings(child).Remove(child);
            child.m_parent = parent;
            parent.m_children.Add(child);
        }

        internal static GameObject CreatePlaceholderChild(GameObject parent, string name)
        {
            var child = new GameObject(name, true, true);
            child.m_placeholder = true;
            Attach(child, parent);
            child.m_isAsset = parent.m_isAsset;
            return child;
        }

        static void Register(MonoBehaviour mb)
        {
            var attr = mb.GetType().GetCustomAttribute<DefaultExecutionOrder>(true);
            mb.m_order = attr == null ? 0 : attr.order;
            s_behaviours.Add(mb);
            if (mb.m_order != 0)
                s_sorted = false;
        }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_gameObject = go;
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                try
                {
                    ctor.Invoke(c, null);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException ?? e;
                }
            }
            else
            {
                c.m_instanceId = new Object().m_instanceId;
            }
            c.m_gameObject = go;
            if (c is MonoBehaviour mb)
                Register(mb);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_destroyed)
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == typeof(Transform))
                return go.transform;
            if (type == typeof(RectTransform))
                return SwapToRect(go);
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), false) && go.GetComponent(type) != null && go.GetComponent(type).GetType() == type)
            {
                Debug.LogError("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && go.GetComponent(r) == null)
                        AddComponent(go, r);
            }
            var c = CreateComponent(type, go);
            go.m_components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && !go.m_isAsset && go.activeInHierarchy)
            {
                Awake(mb);
                if (mb.m_enabled && !mb.m_destroyed && go.activeInHierarchy)
                    Enable(mb);
            }
            return c;
        }

        static Component SwapToRect(GameObject go)
        {
            var old = go.transform;
            var rt = old as RectTransform;
            if (rt != null)
                return rt;
            rt = (RectTransform)CreateComponent(typeof(RectTransform), go);
            rt.CopyFrom(old);
            go.m_components[0] = rt;
            old.m_destroyed = true;
            return rt;
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.m_awoken)
                return;
            mb.m_awoken = true;
            Messages.Call(mb, "Awake");
        }

        static void Enable(MonoBehaviour mb)
        {
            if (mb.m_onEnabled)
                return;
            mb.m_onEnabled = true;
            if (!mb.m_started && !mb.m_startQueued)
            {
                mb.m_startQueued = true;
                s_pendingStart.Add(mb);
            }
            Messages.Call(mb, "OnEnable");
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_onEnabled)
                return;
            mb.m_onEnabled = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            if (go.m_isAsset || go.m_destroyed)
                return;
            foreach (var c in go.m_components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed)
                    continue;
                if (!go.activeInHierarchy)
                    return;
                Awake(mb);
                if (mb.m_enabled && !mb.m_destroyed && go.activeInHierarchy)
                    Enable(mb);
            }
            foreach (var child in go.m_children.ToArray())
                if (child.m_parent == go && child.activeInHierarchy)
                    Activate(child);
        }

        internal static void Deactivate(GameObject go)
        {
            if (go.m_isAsset)
                return;
            foreach (var c in go.m_components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null)
                    continue;
                Disable(mb);
                Coroutines.StopAll(mb);
            }
            foreach (var child in go.m_children.ToArray())
                if (child.m_activeSelf)
                    Deactivate(child);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || mb.m_destroyed || mb.m_gameObject == null || mb.m_gameObject.m_isAsset || !mb.m_gameObject.activeInHierarchy)
                return;
            if (mb.m_enabled)
            {
                Awake(mb);
                Enable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        internal static void SetParent(GameObject go, GameObject parent, bool worldPositionStays)
        {
            if (go.m_parent == parent)
                return;
            for (var p = parent; p != null; p = p.m_parent)
            {
                if (p == go)
                {
                    Debug.LogError("Cannot make a GameObject a child of itself or of its children.");
                    return;
                }
            }
            var t = go.transform;
            var wp = t.position;
            var wr = t.rotation;
            var ws = t.lossyScale;
            bool was = go.activeInHierarchy && !go.m_isAsset;
            Siblings(go).Remove(go);
            go.m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(go);
                if (go.m_isAsset != parent.m_isAsset)
                    SetAsset(go, parent.m_isAsset);
            }
            else if (!go.m_isAsset)
            {
                s_roots.Add(go);
            }
            // The new local scale divides world scale by the parent's lossy scale axis by axis,
            // and keeps the world value on any axis where the parent's scale is zero. This ignores
            // rotation between child and parent, which Unity's matrix-based reparenting takes into
            // account when the parent scale is non-uniform.
            if (worldPositionStays)
            {
                t.position = wp;
                t.rotation = wr;
                var ps = parent == null ? Vector3.one : parent.transform.lossyScale;
                t.localScale = new Vector3(ps.x == 0f ? ws.x : ws.x / ps.x, ps.y == 0f ? ws.y : ws.y / ps.y, ps.z == 0f ? ws.z : ws.z / ps.z);
            }
            bool now = go.activeInHierarchy && !go.m_isAsset;
            if (was != now)
            {
                if (now)
                    Activate(go);
                else
                    Deactivate(go);
            }
            if (now)
                Messages.BroadcastQuiet(go, "OnTransformParentChanged");
        }

        static void SetAsset(GameObject go, bool asset)
        {
            go.m_isAsset = asset;
            foreach (var child in go.m_children)
                SetAsset(child, asset);
        }

        internal static void RunStarts()
        {
            while (s_pendingStart.Count > 0)
            {
                var batch = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (var mb in batch)
                {
                    mb.m_startQueued = false;
                    if (mb.m_destroyed || mb.m_started)
                        continue;
                    if (!mb.isActiveAndEnabled || mb.m_gameObject.m_isAsset)
                        continue;
                    mb.m_started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        static MonoBehaviour[] Snapshot()
        {
            if (!s_sorted)
            {
                var ordered = new List<MonoBehaviour>(s_behaviours);
                int i = 0;
                var index = new Dictionary<MonoBehaviour, int>(ReferenceEqualityComparer.Instance);
                foreach (var mb in ordered)
                    index[mb] = i++;
                ordered.Sort((a, b) => a.m_order != b.m_order ? a.m_order.CompareTo(b.m_order) : index[a].CompareTo(index[b]));
                s_behaviours.Clear();
                s_behaviours.AddRange(ordered);
                s_sorted = true;
            }
            return s_behaviours.ToArray();
        }

        internal static void RunMessage(string name)
        {
            foreach (var mb in Snapshot())
            {
                if (mb.m_destroyed || !mb.m_started || !mb.m_enabled || mb.m_gameObject.m_isAsset || !mb.m_gameObject.activeInHierarchy)
                    continue;
                if (Messages.Has(mb.GetType(), name))
                    Messages.Call(mb, name);
            }
        }

        internal static void SendToAll(string name, object arg, bool hasArg)
        {
            foreach (var mb in Snapshot())
            {
                if (mb.m_destroyed || mb.m_gameObject.m_isAsset || !mb.m_gameObject.activeInHierarchy)
                    continue;
                if (Messages.Has(mb.GetType(), name))
                    Messages.Call(mb, name, arg, hasArg);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.IsAlive(obj))
                return;
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.NegativeInfinity));
        }

        internal static void ProcessDestroys()
        {
            if (s_pendingDestroy.Count == 0)
                return;
            var due = new List<Object>();
            for (int i = 0; i < s_pendingDestroy.Count; i++)
            {
                if (s_pendingDestroy[i].Value <= Time.time)
                {
                    due.Add(s_pendingDestroy[i].Key);
                    s_pendingDestroy.RemoveAt(i--);
                }
            }
            foreach (var o in due)
                DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj) || obj.m_destroying)
                return;
            obj.m_destroying = true;
            var go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                obj.m_destroying = false;
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                if (mb.m_awoken)
                    Messages.Call(mb, "OnDestroy");
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
                s_behaviours.Remove(mb);
            }
            c.m_destroyed = true;
            if (c.m_gameObject != null)
                c.m_gameObject.m_components.Remove(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            MarkDestroying(go);
            if (go.activeInHierarchy && !go.m_isAsset)
                DisableTree(go);
            DestroyMessages(go);
            Siblings(go).Remove(go);
            MarkDestroyed(go);
        }

        static void MarkDestroying(GameObject go)
        {
            go.m_destroying = true;
            foreach (var c in go.m_components)
                c.m_destroying = true;
            foreach (var child in go.m_children)
                MarkDestroying(child);
        }

        static void DisableTree(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb)
                    Disable(mb);
            foreach (var child in go.m_children.ToArray())
                if (child.m_activeSelf)
                    DisableTree(child);
        }

        static void DestroyMessages(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed)
                    Messages.Call(mb, "OnDestroy");
            foreach (var child in go.m_children.ToArray())
                DestroyMessages(child);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (var c in go.m_components)
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                    s_behaviours.Remove(mb);
                }
            }
            foreach (var child in go.m_children)
                MarkDestroyed(child);
        }

        /// <summary>
        /// Unity accepts only root objects here and logs a warning for a child. This stub instead
        /// climbs to the root and flags it, so passing a child or its component marks the whole
        /// hierarchy.
        /// </summary>
        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject;
            if ((object)go == null && target is Component c)
                go = c.m_gameObject;
            if (!Object.IsAlive(go))
                return;
            while (go.m_parent != null)
                go = go.m_parent;
            go.m_dontDestroyOnLoad = true;
        }

        internal static IEnumerable<GameObject> ActiveGameObjects()
        {
            foreach (var root in s_roots.ToArray())
                foreach (var g in Walk(root, false))
                    yield return g;
        }

        static IEnumerable<GameObject> Walk(GameObject g, bool includeInactive)
        {
            if (g.m_destroyed || (!includeInactive && !g.m_activeSelf))
                yield break;
            yield return g;
            foreach (var child in g.m_children.ToArray())
                foreach (var d in Walk(child, includeInactive))
                    yield return d;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var g in ActiveGameObjects())
            {
                if (type.IsInstanceOfType(g))
                    yield return g;
                foreach (var c in g.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                        yield return c;
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            bool absolute = name[0] == '/';
            var parts = name.Trim('/').Split('/');
            foreach (var g in ActiveGameObjects())
            {
                if (g.m_name != parts[parts.Length - 1])
                    continue;
                var p = g;
                int i = parts.Length - 1;
                while (i > 0 && p.m_parent != null && p.m_parent.m_name == parts[i - 1])
                {
                    p = p.m_parent;
                    i--;
                }
                if (i == 0 && (!absolute || p.m_parent == null))
                    return g;
            }
            return null;
        }

        internal static GameObject[] Roots()
        {
            return s_roots.ToArray();
        }

        internal static void Reset()
        {
            foreach (var root in s_roots.ToArray())
                MarkDestroyed(root);
            foreach (var mb in s_behaviours.ToArray())
                mb.m_destroyed = true;
            s_roots.Clear();
            s_behaviours.Clear();
            s_pendingStart.Clear();
            s_pendingDestroy.Clear();
            s_sorted = true;
        }
    }
}
