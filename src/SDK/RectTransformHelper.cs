using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    public static class RectTransformHelper
    {
        public enum HorizontalAnchorType
        {
            Left,
            Center,
            Right,
        }

        public enum VerticalAnchorType
        {
            Top,
            Middle,
            Bottom,
        }

        /// <summary>
        /// Puts both anchors and the pivot on the given point of the parent, keeping the size.
        /// </summary>
        public static void SetAnchor(this RectTransform rectTransform, HorizontalAnchorType horizontalAnchorType, VerticalAnchorType verticalAnchorType)
        {
            var anchor = new Vector2(0.5f * (int)horizontalAnchorType, 1.0f - 0.5f * (int)verticalAnchorType);
            var size = rectTransform.rect.size;
            rectTransform.anchorMin = anchor;
            rectTransform.anchorMax = anchor;
            rectTransform.pivot = anchor;
            rectTransform.sizeDelta = size;
            rectTransform.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// The sorting layer of the nearest canvas on the object or above it; Default when there
        /// is none or its layer has no SortingLayerType.
        /// </summary>
        public static SortingLayerType GetSortingLayerType(this RectTransform rectTransform)
        {
            var canvas = TransformHelper.GetComponentInParent<Canvas>(rectTransform, false);
            return null == canvas ? SortingLayerType.Default : canvas.sortingLayerName.ToEnum(SortingLayerType.Default);
        }

        /// <summary>
        /// The point of the rectangle's plane, in its local space, that covers worldPosition as
        /// worldCamera sees it.
        /// </summary>
        public static Vector2 GetPointInRectangle(this RectTransform rectTransform, Vector3 worldPosition, Camera worldCamera)
        {
            Vector2 screenPoint = worldCamera.WorldToScreenPoint(worldPosition);
            var canvas = rectTransform.GetComponentInParent<Canvas>();
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint,
                null != canvas ? canvas.worldCamera : worldCamera, out localPoint);
            return localPoint;
        }

        /// <summary>
        /// Turns the masks on the element and below it on or off.
        /// </summary>
        public static void SetElementMask(GameObject element, bool isMask)
        {
            foreach (var mask in element.GetComponentsInChildren<Mask>(true))
            {
                mask.enabled = isMask;
            }
        }

        /// <summary>
        /// Stacks the children top to bottom from topSpace, cellSpace apart; with isResize the
        /// height becomes the stack's height plus bottomSpace, and at least minHeight. Inactive
        /// children are skipped when isIgnoreInactive is set.
        /// </summary>
        public static void SortChildrenPositionVertically(this RectTransform rectTransform, bool isResize = true,
            float topSpace = 0, float bottomSpace = 0, float cellSpace = 0, float minHeight = 0, bool isIgnoreInactive = true)
        {
            float height = topSpace;
            bool isFirst = true;
            for (int i = 0; i < rectTransform.childCount; i++)
            {
                var child = rectTransform.GetChild(i) as RectTransform;
                if (null == child || (isIgnoreInactive && !child.gameObject.activeSelf))
                {
                    continue;
                }
                if (!isFirst)
                {
                    height += cellSpace;
                }
                isFirst = false;
                var childHeight = child.rect.height;
                child.anchorMin = new Vector2(child.anchorMin.x, 1.0f);
                child.anchorMax = new Vector2(child.anchorMax.x, 1.0f);
                child.anchoredPosition = new Vector2(child.anchoredPosition.x, -(height + childHeight * (1.0f - child.pivot.y)));
                height += childHeight;
            }
            if (isResize)
            {
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(minHeight, height + bottomSpace));
            }
        }
    }
}
