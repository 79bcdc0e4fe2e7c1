/*
 * Applies a configured sorting order to this object and its children one frame after each enable,
 * inheriting the sorting layer of a Canvas found above it. In UI mode the object becomes its own
 * overriding Canvas with a GraphicRaycaster, and the order is set on that Canvas and on particle
 * renderers. Otherwise the order is set on child renderers directly, along with the layer when a
 * parent Canvas exists. AutoSet and SetOrderInLayer can also be called directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    [SerializeField]
    [AddComponentMenu("自定义/层级/设置OrderInLayer", 1)]
    public class SetOrderInLayerComponent : MonoBehaviour
    {
        [SerializeField]
        private int _orderInLayer = 0;

        [SerializeField]
        private bool _isUI = false;

        private void OnEnable()
        {
            // Stopping before starting leaves at most one pending SyncOnEnable. The string form is
            // needed because StopCoroutine by name only finds coroutines that were started by
            // name.
            StopCoroutine("SyncOnEnable");
            StartCoroutine("SyncOnEnable");
        }

        private IEnumerator SyncOnEnable()
        {
            // Waits one frame before applying the order.
            yield return null;
            AutoSet();
        }

        public void AutoSet()
        {
            SetOrderInLayer(_isUI, _orderInLayer);
        }

        private void DisEnable()
        {
            StopCoroutine("SyncOnEnable");
        }

        public void SetOrderInLayer(bool isUI, int orderInLayer)
        {
            // GetComponentInParent checks this object first, so after a UI-mode call has added a
            // Canvas here, that Canvas is found and its own layer is reused.
            Canvas ownerCanvas = GetComponentInParent<Canvas>();

            if (isUI)
            {
                Canvas canvas = gameObject.TouchComponent<Canvas>();
                // A nested Canvas needs its own GraphicRaycaster for UI under it to receive
                // pointer events.
                GraphicRaycaster graphicRaycaster = gameObject.TouchComponent<GraphicRaycaster>();
                // overrideSorting lets this nested Canvas use its own layer and order instead of
                // the parent's.
                canvas.overrideSorting = true;
                if (null != ownerCanvas)
                {
                    canvas.sortingLayerName = ownerCanvas.sortingLayerName;
                }
                canvas.sortingOrder = orderInLayer;

                foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
                {
                    if (null == particle)
                    {
                        continue;
                    }
                    Renderer render = particle.GetComponent<Renderer>();
                    if (null == render)
                    {
                        continue;
                    }
                    render.sortingOrder = orderInLayer;
                }
            }
            else
            {
                // This pass includes inactive skinned renderers, while the general Renderer pass
                // below only covers active children.
                foreach (SkinnedMeshRenderer renderer in GetComponentsInChildren<SkinnedMeshRenderer>(true))
                {
                    if (null != ownerCanvas)
                    {
                        renderer.sortingLayerName = ownerCanvas.sortingLayerName;
                    }
                    renderer.sortingOrder = orderInLayer;
                }

                foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
                {
                    if (null != ownerCanvas)
                    {
                        renderer.sortingLayerName = ownerCanvas.sortingLayerName;
                    }
                    renderer.sortingOrder = orderInLayer;
                }

                foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
                {
                    if (null == particle)
                    {
                        continue;
                    }
                    Renderer render = particle.GetComponent<Renderer>();
                    if (null == render)
                    {
                        continue;
                    }
                    if (null != ownerCanvas)
                    {
                        render.sortingLayerName = ownerCanvas.sortingLayerName;
                    }
                    render.sortingOrder = orderInLayer;
                }
            }
        }
    }
}    
