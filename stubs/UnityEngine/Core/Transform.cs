// Stands in for UnityEngine.Transform: the hierarchy (parent, SetParent, children in sibling order,
// Find("a/b"), enumeration), local and world position/rotation/scale and the point/direction transforms.
// Children of a blank placeholder (missing art) are created blank when Find looks them up.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        internal virtual Vector3 LocalPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        internal virtual void CopyFrom(Transform other)
        {
            m_localPosition = other.m_localPosition;
            m_localRotation = other.m_localRotation;
            m_localScale = other.m_localScale;
        }

        public Transform parent
        {
            get { return m_gameObject.m_parent == null ? null : m_gameObject.m_parent.transform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return m_gameObject.m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            var children = m_gameObject.m_children;
            if (index < 0 || index >= children.Count)
                throw new UnityException("Transform child out of bounds");
            return children[index].transform;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            World.SetParent(m_gameObject, p == null ? null : p.m_gameObject, worldPositionStays);
        }

        public Transform Find(string n)
        {
            var g = m_gameObject;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                GameObject found = null;
                foreach (var child in g.m_children)
                {
                    if (child.m_name == part)
                    {
                        found = child;
                        break;
                    }
                }
                if (found == null && g.m_placeholder)
                    found = World.CreatePlaceholderChild(g, part);
                if (found == null)
                    return null;
                g = found;
            }
            return g.transform;
        }

        public int GetSiblingIndex()
        {
            return World.Siblings(m_gameObject).IndexOf(m_gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            var list = World.Siblings(m_gameObject);
            list.Remove(m_gameObject);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), m_gameObject);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            var list = World.Siblings(m_gameObject);
            list.Remove(m_gameObject);
            list.Add(m_gameObject);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (var child in m_gameObject.m_children.ToArray())
                yield return child.transform;
        }

        public Vector3 localPosition
        {
            get { return LocalPosition; }
            set { LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get
            {
                var p = parent;
                return p == null ? LocalPosition : p.TransformPoint(LocalPosition);
            }
            set
            {
                var p = parent;
                LocalPosition = p == null ? value : p.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                var p = parent;
                return p == null ? m_localRotation : p.rotation * m_localRotation;
            }
            set
            {
                var p = parent;
                m_localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Multiplies scales axis by axis up the parent chain and ignores every rotation, whereas
        /// Unity derives lossyScale from the full world matrix, so the two give different results
        /// under a rotated parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                var p = parent;
                return p == null ? m_localScale : Vector3.Scale(p.lossyScale, m_localScale);
            }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = LocalPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            var par = parent;
            return par == null ? local : par.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var par = parent;
            var inParent = par == null ? p : par.InverseTransformPoint(p);
            var v = Quaternion.Inverse(m_localRotation) * (inParent - LocalPosition);
            return Vector3.Scale(v, Inverse(m_localScale));
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        static Vector3 Inverse(Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
        }

        public void Rotate(Vector3 eulers)
        {
            m_localRotation = m_localRotation * Quaternion.Euler(eulers);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
