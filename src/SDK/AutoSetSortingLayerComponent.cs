/*
 * Copies the sorting layer of the Canvas that TransformHelper.GetComponentInParent finds above
 * this object onto every Canvas, particle renderer and Renderer beneath it, including inactive
 * ones. This keeps nested UI and effects on their owner's layer. It reruns whenever the object is
 * reparented, and AutoReset can also be called directly.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    [SerializeField]
    [AddComponentMenu("自定义/层级/自动设置SortingLayer")]
    public class AutoSetSortingLayerComponent : MonoBehaviour
    {
        private void OnTransformParentChanged()
        {
            AutoReset();
        }

        public void AutoReset()
        {
            Canvas ownerCanvas = TransformHelper.GetComponentInParent<Canvas>(transform, true);
            // If no Canvas is found above the object, nothing is changed.
            if (null == ownerCanvas)
            {
                return;
            }

            string layerName = ownerCanvas.sortingLayerName;

            foreach (Canvas childCanvas in GetComponentsInChildren<Canvas>(true))
            {
                childCanvas.sortingLayerName = layerName;
            }

            foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (null == particleSystem)
                {
                    continue;
                }

                Renderer renderer = particleSystem.GetComponent<Renderer>();
                if (null == renderer)
                {
                    continue;
                }

                renderer.sortingLayerName = layerName;
            }

            foreach (Renderer childRenderer in GetComponentsInChildren<Renderer>(true))
            {
                childRenderer.sortingLayerName = layerName;
            }
        }
    }
}    
