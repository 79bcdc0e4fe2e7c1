// Stands in for the event delivery of Unity's input module: a pointer press, move and release of one finger
// turned into enter/down/potential-drag, begin-drag/drag, and up/click/drop/end-drag/exit calls on the
// handlers of the target object (the first active and enabled handler up its parents); a handler that throws
// is logged and the delivery goes on. A target whose graphics are all off as raycast targets, or under a
// CanvasGroup that blocks no raycasts, gets nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// No selection is kept here, so select and update-selected handlers get no calls from this
    /// delivery; Unity's input module clears the selection on a press elsewhere and sends
    /// update-selected to the selected object each frame.
    /// </summary>
    internal static class EventDelivery
    {
        private const float DragThreshold = 10f;

        private static readonly Dictionary<int, PointerEventData> s_Pointers = new Dictionary<int, PointerEventData>();

        private static bool Eligible(Component component)
        {
            var behaviour = component as Behaviour;
            if (behaviour != null)
            {
                return behaviour.isActiveAndEnabled;
            }
            return component != null && component.gameObject.activeInHierarchy;
        }

        private static bool Blocked(GameObject target)
        {
            var graphics = target.GetComponentsInChildren<UI.Graphic>(false);
            if (graphics.Length > 0 && Array.TrueForAll(graphics, g => !g.enabled || !g.raycastTarget))
            {
                return true;
            }
            return UI.GraphicRaycaster.BlocksNothing(target.transform);
        }

        internal static bool Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            var handled = false;
            foreach (var component in target.GetComponents<Component>())
            {
                var handler = component as T;
                if (handler != null && Eligible(component))
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    handled = true;
                }
            }
            return handled;
        }

        internal static GameObject GetHandler<T>(GameObject target) where T : class, IEventSystemHandler
        {
            for (var t = target == null ? null : target.transform; t != null; t = t.parent)
            {
                foreach (var component in t.GetComponents<Component>())
                {
                    if (component is T && Eligible(component))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        internal static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            var handlerObject = GetHandler<T>(target);
            Execute(handlerObject, call);
            return handlerObject;
        }

        internal static Camera EventCamera(GameObject target)
        {
            var canvas = target == null ? null : target.GetComponentInParent<Canvas>();
            if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                return null;
            }
            return canvas.worldCamera;
        }

        internal static GameObject RaycastTarget(Vector2 position)
        {
            var hits = UI.GraphicRaycaster.RaycastAll(position);
            return hits.Count > 0 ? hits[0].gameObject : null;
        }

        internal static void Press(int pointerId, Vector2 position, GameObject fixedTarget)
        {
            var target = fixedTarget != null ? fixedTarget : RaycastTarget(position);
            if (target != null && Blocked(target))
            {
                target = null;
            }
            var data = new PointerEventData(EventSystem.current)
            {
                position = position,
                PressPosition = position,
                pressEventCamera = EventCamera(target),
                Entered = target,
            };
            s_Pointers[pointerId] = data;
            if (target == null)
            {
                return;
            }
            for (var t = target.transform; t != null; t = t.parent)
            {
                Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
            }
            data.PointerDrag = GetHandler<IDragHandler>(target);
            Execute<IInitializePotentialDragHandler>(data.PointerDrag, h => h.OnInitializePotentialDrag(data));
            var pressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            data.PointerPress = pressed != null ? pressed : GetHandler<IPointerClickHandler>(target);
        }

        internal static void Move(int pointerId, Vector2 position)
        {
            PointerEventData data;
            if (!s_Pointers.TryGetValue(pointerId, out data))
            {
                return;
            }
            // Enter and exit are not re-sent as the finger crosses other objects; Unity's input
            // module updates the entered objects on each move.
            data.position = position;
            if (data.PointerDrag == null)
            {
                return;
            }
            if (!data.Dragging && (position - data.PressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                Execute<IBeginDragHandler>(data.PointerDrag, h => h.OnBeginDrag(data));
                data.Dragging = true;
                if (data.PointerPress != data.PointerDrag)
                {
                    Execute<IPointerUpHandler>(data.PointerPress, h => h.OnPointerUp(data));
                    data.PointerPress = null;
                }
            }
            if (data.Dragging)
            {
                Execute<IDragHandler>(data.PointerDrag, h => h.OnDrag(data));
            }
        }

        internal static void Release(int pointerId, GameObject fixedTarget)
        {
            PointerEventData data;
            if (!s_Pointers.TryGetValue(pointerId, out data))
            {
                return;
            }
            s_Pointers.Remove(pointerId);
            var current = fixedTarget != null ? fixedTarget : RaycastTarget(data.position);
            if (current != null && Blocked(current))
            {
                current = null;
            }
            Execute<IPointerUpHandler>(data.PointerPress, h => h.OnPointerUp(data));
            if (data.PointerPress != null && data.PointerPress == GetHandler<IPointerClickHandler>(current))
            {
                Execute<IPointerClickHandler>(data.PointerPress, h => h.OnPointerClick(data));
            }
            if (data.Dragging)
            {
                ExecuteHierarchy<IDropHandler>(current, h => h.OnDrop(data));
                Execute<IEndDragHandler>(data.PointerDrag, h => h.OnEndDrag(data));
            }
            for (var t = data.Entered == null ? null : data.Entered.transform; t != null; t = t.parent)
            {
                Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            }
        }


        internal static void ResetAll()
        {
            s_Pointers.Clear();
        }
    }
}
