/*
 * A ScrollRect that ignores dragging while more than one finger touches the screen, so multi-touch
 * gestures do not scroll it.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class MyScrollRect : ScrollRect
    {
        int touchNum;

        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (Input.touchCount > 1)
            {
                return;
            }
            base.OnBeginDrag(eventData);

        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (Input.touchCount > 1)
            {
                touchNum = Input.touchCount;
                return;
            }
            // Back to one finger after a multi-touch: OnBeginDrag makes the current pointer the
            // new drag start, so the content does not jump by the movement made during the
            // multi-touch.
            if (Input.touchCount == 1 && touchNum > 1)
            {
                touchNum = Input.touchCount;
                base.OnBeginDrag(eventData);
                return;
            }
            base.OnDrag(eventData);
        }
    }
}
