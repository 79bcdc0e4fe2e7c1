// Stands in for UnityEngine.EventSystems.UIBehaviour and EventSystem (current, RaycastAll over the enabled
// graphic raycasters, front-most first).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var hit in UI.GraphicRaycaster.RaycastAll(eventData.position))
            {
                // Only the hit object is filled in; Unity's results also carry the raycaster
                // module, distance and depth.
                raycastResults.Add(new RaycastResult { gameObject = hit.gameObject });
            }
        }

        internal static void ResetAll()
        {
            s_EventSystems.Clear();
        }
    }
}
