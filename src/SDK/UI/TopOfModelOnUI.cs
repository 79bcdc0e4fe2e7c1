/*
 * On start, gives this UI element its own Canvas at order 2 on its current sorting layer, one
 * order above models set by ModelTopOfUI.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class TopOfModelOnUI : MonoBehaviour
    {
        private void Start()
        {
            gameObject.TouchComponent<SortingLayerComponent>()
                .SetSortingLayer(true, gameObject.GetComponent<RectTransform>().GetSortingLayerType(), 2);
        }
    }
}    
