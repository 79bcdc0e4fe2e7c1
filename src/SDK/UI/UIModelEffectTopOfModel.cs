/*
 * On start, applies order 2 on this object's UI sorting layer to its renderers in model mode,
 * leaving position z unchanged.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class UIModelEffectTopOfModel : MonoBehaviour
    {
        private void Start()
        {
            gameObject.TouchComponent<SortingLayerComponent>()
                .SetSortingLayer(false, gameObject.GetComponent<RectTransform>().GetSortingLayerType(), 
                2, 0, true);
        }
    }
}
