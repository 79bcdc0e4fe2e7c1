// Host API of the engine stand-in (not Unity's): a one-finger tap on a given object. The touch begins in the
// next frame and ends in the one after, at the object's point on the screen, and the pointer events of both
// frames go to that object (down/up/click to its handlers, as Unity's input module would for a tap on it).
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandIn
{
    public static class Pointer
    {
        public static void Click(GameObject target)
        {
            InputFeed.Click(target, ScreenPointOf(target));
        }

        public static Vector2 ScreenPointOf(GameObject target)
        {
            var rt = target.transform as RectTransform;
            if (rt != null)
            {
                Canvas.FitAll();
                return RectTransformUtility.WorldToScreenPoint(EventDelivery.EventCamera(target), rt.TransformPoint(rt.rect.center));
            }
            var camera = Camera.main;
            return camera != null ? (Vector2)camera.WorldToScreenPoint(target.transform.position) : (Vector2)target.transform.position;
        }
    }
}
