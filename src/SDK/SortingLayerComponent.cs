/*
 * Assigns a sorting layer, named after a SortingLayerType value, and a sorting order to a UI
 * element or a model. By default it also moves the object along negative z by an amount tied to
 * the order. SetSortingLayer stores its arguments in fields and applies them immediately; nothing
 * here reapplies them later. ModelTopOfUI, TopOfModelOnUI and UIModelEffectTopOfModel each
 * configure it once in Start.
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    [SerializeField]
    public class SortingLayerComponent : MonoBehaviour
    {
        private const float UIHeightOfModelTop = 500.0f;
        private const float ModelHeightOfModelTop = 100.0f;
        /// <summary>
        /// An order above this limit is only logged as an error; the value is still applied.
        /// </summary>
        private const int MaxOrderInLayer = 20;

        private SortingLayerType _sortingLayerType;
        private int _orderInLayer;
        private bool _isUI;
        private int _orderInModelDistance;
        private bool _frozenPositionZ;

        public void SetSortingLayer(bool isUI, SortingLayerType sortingLayerType, 
            int orderInLayer = 0, int orderInModelDistance = 0, bool frozenPositionZ = false)
        {
            _isUI = isUI;
            _sortingLayerType = sortingLayerType;
            _orderInLayer = orderInLayer;
            _orderInModelDistance = orderInModelDistance;
            _frozenPositionZ = frozenPositionZ;

            if (_orderInLayer > MaxOrderInLayer)
            {
                LogManager.LogError("Invalid order in layer ", _orderInLayer);
            }

            if (_isUI)
            {
                // UI mode requires a RectTransform; without one it logs and changes nothing.
                RectTransform rectTransform = GetComponent<RectTransform>();
                if (null == rectTransform)
                {
                    LogManager.LogError("This is not a ui");
                    return;
                }

                Canvas canvas = gameObject.TouchComponent<Canvas>();
                GraphicRaycaster graphicRaycaster = gameObject.TouchComponent<GraphicRaycaster>();
                canvas.overrideSorting = true;
                // The enum name is used as the sorting layer name, so each SortingLayerType value
                // must match a layer defined in the project.
                canvas.sortingLayerName = _sortingLayerType.ToString();
                canvas.sortingOrder = _orderInLayer;
                if (!_frozenPositionZ)
                {
                    Vector3 anchoredPosition3D = rectTransform.anchoredPosition3D;
                    // The UI offset is relative and adds up across calls. Each call subtracts
                    // order × 500 from the current z, e.g. order 2 moves z from 0 to -1000, and a
                    // second call moves it to -2000.
                    anchoredPosition3D.z -= _orderInLayer * UIHeightOfModelTop;
                    rectTransform.anchoredPosition3D = anchoredPosition3D;
                }

                // Only active particle systems are updated, because includeInactive is not passed.
                foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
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
                    render.sortingLayerName = _sortingLayerType.ToString();
                    render.sortingOrder = _orderInLayer;
                }
            }
            else
            {
                // Covers active child renderers only.
                Renderer[] childrenRenders = GetComponentsInChildren<Renderer>();
                foreach (Renderer renderer in childrenRenders)
                {
                    renderer.sortingLayerName = _sortingLayerType.ToString();
                    renderer.sortingOrder = _orderInLayer;
                }
                if (!_frozenPositionZ)
                {
                    Vector3 localPosition = transform.localPosition;
                    // Models get an absolute z instead: an orderInModelDistance of 3 sets
                    // localPosition.z to -300 whatever its previous value.
                    localPosition.z = -_orderInModelDistance * ModelHeightOfModelTop;
                    transform.localPosition = localPosition;
                }

                foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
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
                    render.sortingLayerName = _sortingLayerType.ToString();
                    render.sortingOrder = _orderInLayer;
                }
            }
        }
    }
}    
