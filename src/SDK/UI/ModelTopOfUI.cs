/*
 * On start, puts this model on the sorting layer of the UI above it, at order 1 and offset along z
 * by OrderInModelDistance, through SortingLayerComponent.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    [SerializeField]
    public class ModelTopOfUI : MonoBehaviour
    {
        public int OrderInModelDistance = 0;

        private void Start()
        {
            // The search starts at the parent, so the object must have one; a RectTransform on the
            // parent itself is returned.
            RectTransform parentRectTransform = transform.parent.gameObject.GetComponentInParent<RectTransform>();
            if (null == parentRectTransform)
            {
                LogManager.LogError("Parent is not a ui");
                return;
            }

            gameObject.TouchComponent<SortingLayerComponent>()
                .SetSortingLayer(false, parentRectTransform.GetSortingLayerType(), 1, OrderInModelDistance);
        }
    }
}    
