// Stands in for UnityEngine.GameObject: components (AddComponent honouring RequireComponent, lookups by
// type, generic and interface, in children and parents), active state with Awake/OnEnable/OnDisable,
// tags, layers, SendMessage/BroadcastMessage and the scene-wide Find/FindWithTag lookups.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal GameObject m_parent;
        internal readonly List<GameObject> m_children = new List<GameObject>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_placeholder;
        internal bool m_dontDestroyOnLoad;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, false)
        {
            foreach (var t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool asset, bool rect)
        {
            m_name = name;
            m_isAsset = asset;
            var t = rect ? new RectTransform() : new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            World.AddRoot(this);
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is kept here; Unity takes only layers 0 to 31 and reports an error for others.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_tag; }
            // Any string is kept and null becomes Untagged; Unity throws for a tag not defined in
            // the project.
            set { m_tag = value ?? "Untagged"; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (var g = this; g != null; g = g.m_parent)
                    if (!g.m_activeSelf)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value)
                return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                if (now)
                    World.Activate(this);
                else
                    World.Deactivate(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public Component AddComponent(Type componentType)
        {
            return World.AddComponent(this, componentType);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)World.AddComponent(this, typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components)
                if (!c.m_destroyed && c is T t)
                    return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            CollectOwn(this, list);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectChildren(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectChildren(this, includeInactive, list, false);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var g = this; g != null; g = g.m_parent)
            {
                if (!g.activeInHierarchy)
                    continue;
                var c = g.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        static void CollectOwn<T>(GameObject g, List<T> list)
        {
            foreach (var c in g.m_components)
                if (!c.m_destroyed && c is T t)
                    list.Add(t);
        }

        static bool CollectChildren<T>(GameObject g, bool includeInactive, List<T> list, bool first)
        {
            if (!includeInactive && !g.activeInHierarchy)
                return false;
            CollectOwn(g, list);
            if (first && list.Count > 0)
                return true;
            foreach (var child in g.m_children.ToArray())
                if (CollectChildren(child, includeInactive, list, first) && first)
                    return true;
            return false;
        }

        public void SendMessage(string methodName)
        {
            Messages.Send(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.Send(this, methodName, value, true);
        }

        public static GameObject Find(string name)
        {
            return World.FindGameObject(name);
        }

        /// <summary>
        /// An undefined tag just finds nothing here; Unity throws a UnityException for it, as it
        /// does in FindGameObjectsWithTag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var g in World.ActiveGameObjects())
                if (g.m_tag == tag)
                    return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var g in World.ActiveGameObjects())
                if (g.m_tag == tag)
                    list.Add(g);
            return list.ToArray();
        }
    }
}
