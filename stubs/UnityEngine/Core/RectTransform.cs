// Stands in for UnityEngine.RectTransform: anchors, pivot, anchoredPosition, sizeDelta, offsets, the rect
// derived from the parent's rect and its world corners, with localPosition kept in step with the anchored
// position.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        Vector2 m_anchoredPosition;
        float m_z;

        internal RectTransform()
        {
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            var r = other as RectTransform;
            if (r != null)
            {
                m_anchorMin = r.m_anchorMin;
                m_anchorMax = r.m_anchorMax;
                m_pivot = r.m_pivot;
                m_sizeDelta = r.m_sizeDelta;
                m_anchoredPosition = r.m_anchoredPosition;
                m_z = r.m_z;
            }
            else
            {
                LocalPosition = other.m_localPosition;
            }
        }

        Rect ParentRect
        {
            get
            {
                var p = parent as RectTransform;
                return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
            }
        }

        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                var a = new Vector2(Mathf.Lerp(m_anchorMin.x, m_anchorMax.x, m_pivot.x), Mathf.Lerp(m_anchorMin.y, m_anchorMax.y, m_pivot.y));
                return new Vector2(pr.xMin + pr.width * a.x, pr.yMin + pr.height * a.y);
            }
        }

        internal override Vector3 LocalPosition
        {
            get
            {
                var r = AnchorReference;
                return new Vector3(r.x + m_anchoredPosition.x, r.y + m_anchoredPosition.y, m_z);
            }
            set
            {
                var r = AnchorReference;
                m_anchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
                m_z = value.z;
            }
        }

        public Rect rect
        {
            get
            {
                var pr = ParentRect;
                float w = m_sizeDelta.x + pr.width * (m_anchorMax.x - m_anchorMin.x);
                float h = m_sizeDelta.y + pr.height * (m_anchorMax.y - m_anchorMin.y);
                return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
            }
        }

        public Vector2 anchorMin
        {
            get { return m_anchorMin; }
            set { m_anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_anchorMax; }
            set { m_anchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return m_pivot; }
            set { m_pivot = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_anchoredPosition; }
            set { m_anchoredPosition = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_anchoredPosition.x, m_anchoredPosition.y, m_z); }
            set
            {
                m_anchoredPosition = new Vector2(value.x, value.y);
                m_z = value.z;
            }
        }

        public Vector2 offsetMin
        {
            get { return m_anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot); }
            set
            {
                var offset = value - offsetMin;
                m_sizeDelta -= offset;
                m_anchoredPosition += Vector2.Scale(offset, Vector2.one - m_pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return m_anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
            set
            {
                var offset = value - offsetMax;
                m_sizeDelta += offset;
                m_anchoredPosition += Vector2.Scale(offset, m_pivot);
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            var min = m_anchorMin;
            var max = m_anchorMax;
            var sd = m_sizeDelta;
            var ap = m_anchoredPosition;
            min[axis] = anchor;
            max[axis] = anchor;
            sd[axis] = size;
            ap[axis] = end ? -inset - size * (1f - m_pivot[axis]) : inset + size * m_pivot[axis];
            m_anchorMin = min;
            m_anchorMax = max;
            m_sizeDelta = sd;
            m_anchoredPosition = ap;
        }

        /// <summary>
        /// Unity logs an error and returns when the array is null or holds fewer than four
        /// elements, whereas this stub throws.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            var pr = ParentRect;
            var sd = m_sizeDelta;
            float parentSize = i == 0 ? pr.width : pr.height;
            sd[i] = size - parentSize * (m_anchorMax[i] - m_anchorMin[i]);
            m_sizeDelta = sd;
        }
    }
}
