// Stands in for UnityEngine.UI.ScrollRect and Scrollbar: a drag moves the content inside the viewport
// (clamped to it) and reports the normalized position through onValueChanged and the scrollbars.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [NonSerialized] private bool m_Dragging;
        [NonSerialized] private Vector2 m_PointerStart;
        [NonSerialized] private Vector2 m_ContentStart;

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public Scrollbar horizontalScrollbar
        {
            get { return m_HorizontalScrollbar; }
            set { m_HorizontalScrollbar = value; }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set { m_VerticalScrollbar = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private RectTransform ViewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        private bool LocalPoint(PointerEventData eventData, out Vector2 point)
        {
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out point);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Any pointer button starts a drag here; Unity's ScrollRect ignores drags by buttons
            // other than the left one.
            if (!IsActive() || m_Content == null || !LocalPoint(eventData, out m_PointerStart))
            {
                return;
            }
            m_ContentStart = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 point;
            if (!m_Dragging || !IsActive() || !LocalPoint(eventData, out point))
            {
                return;
            }
            var position = m_ContentStart + (point - m_PointerStart);
            var view = ViewRect.rect;
            var content = m_Content.rect;
            var scale = m_Content.localScale;
            var current = m_Content.anchoredPosition;
            // The content is held within the view, as with Unity's Clamped movement. Unity's
            // default Elastic movement lets it overrun and spring back, and inertia keeps it
            // moving after release; neither happens here.
            position.x = m_Horizontal
                ? ClampAxis(current.x, position.x, m_Content.localPosition.x + content.xMin * scale.x, content.width * scale.x, view.xMin, view.width)
                : current.x;
            position.y = m_Vertical
                ? ClampAxis(current.y, position.y, m_Content.localPosition.y + content.yMin * scale.y, content.height * scale.y, view.yMin, view.height)
                : current.y;
            if (position == current)
            {
                return;
            }
            m_Content.anchoredPosition = position;
            var normalized = new Vector2(
                Normalized(m_Content.localPosition.x + content.xMin * scale.x, content.width * scale.x, view.xMin, view.width),
                Normalized(m_Content.localPosition.y + content.yMin * scale.y, content.height * scale.y, view.yMin, view.height));
            if (m_HorizontalScrollbar != null)
            {
                m_HorizontalScrollbar.value = normalized.x;
            }
            if (m_VerticalScrollbar != null)
            {
                m_VerticalScrollbar.value = normalized.y;
            }
            m_OnValueChanged.Invoke(normalized);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        private static float ClampAxis(float current, float wanted, float contentMin, float contentSize, float viewMin, float viewSize)
        {
            if (contentSize <= viewSize)
            {
                return current;
            }
            var shiftedMin = contentMin + (wanted - current);
            var clampedMin = Mathf.Clamp(shiftedMin, viewMin + viewSize - contentSize, viewMin);
            return wanted + (clampedMin - shiftedMin);
        }

        private static float Normalized(float contentMin, float contentSize, float viewMin, float viewSize)
        {
            if (contentSize <= viewSize)
            {
                // Unity gives 1 here instead of 0 when the view's minimum lies past the content's
                // minimum.
                return 0f;
            }
            return Mathf.Clamp01((viewMin - contentMin) / (contentSize - viewSize));
        }
    }
}
