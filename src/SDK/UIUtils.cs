/*
 * Static helpers for UI coordinates and screen size, for sorting a model above its parent UI, and
 * for greying out and disabling clickable UI elements.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    public static class UIUtils
    {
        /// <summary>
        /// Returns Vector2.zero for a null camera; otherwise it keeps the screen x and y and drops
        /// z, the depth.
        /// </summary>
        public static Vector2 WorldToGUIPoint(this Camera   worldCamera, Vector3 worldPosition)
        {
            if (null == worldCamera)
            {
                return Vector2.zero;
            }
            var   v3 = worldCamera.WorldToScreenPoint(worldPosition);
            return (Vector2)v3;
        }

        /// <summary>
        /// Flips y between bottom-left screen space and top-left GUI space: with Screen.height
        /// 1080, y 100 becomes 980.
        /// </summary>
        public static Vector2 ScreenToGUIPoint(Vector2 screenPosition)
        {
            return new Vector2(screenPosition.x, Screen.height - screenPosition.y);
        }

        /// <summary>
        /// Uses the same flip as ScreenToGUIPoint, so each undoes the other.
        /// </summary>
        public static Vector2 GUIToScreenPoint(Vector2 guiPosition)
        {
            return new Vector2(guiPosition.x, Screen.height - guiPosition.y);
        }

        public static Vector2 ScreenResolution
        {
            get { return GetScreenPixelDimensions(); }
        }

        /// <summary>
        /// Reads the pixel size of UIModel's UI2DCamera, which may differ from Screen.width and
        /// height.
        /// </summary>
        private static Vector2 GetScreenPixelDimensions()
        {
            var screen = Vector2.zero;
            screen.x = Singleton<UIModel>.Instance.UI2DCamera.pixelWidth;
            screen.y = Singleton<UIModel>.Instance.UI2DCamera.pixelHeight;
            return screen;
        }

        /// <summary>
        /// 置顶自动层级的UI
        /// </summary>
        /// <param name="uiModel"></param>
        public static void MakeModelTopOfUI(Transform uiModel, int orderInModelDistance = 0)
        {
            if (null == uiModel)
            {
                return;
            }
            // uiModel must have a parent; the search starts on the parent object, whose
            // RectTransform supplies the sorting layer type.
            var parentRectTransform = uiModel.transform.parent.gameObject.GetComponentInParent<RectTransform>();
            if (null == parentRectTransform)
            {
                LogManager.LogError("Parent is not a ui");
                return;
            }
            // The SortingLayerComponent is applied with false, 1 and orderInModelDistance;
            // StopMakeModelTopOfUI removes it again.
            var uiWidget = uiModel.gameObject.TouchComponent<SortingLayerComponent>();
            uiWidget.SetSortingLayer(false, parentRectTransform.GetSortingLayerType(), 1, orderInModelDistance);
        }

        /// <summary>
        /// 取消置顶自动层级的UI
        /// </summary>
        /// <param name="uiModel"></param>
        public static void StopMakeModelTopOfUI(Transform uiModel)
        {
            if (null == uiModel)
            {
                return;
            }
            uiModel.gameObject.RemoveComponent<SortingLayerComponent>();
        }

        /// <summary>
        /// 置灰按钮
        /// </summary>
        /// <param name="eventTriggerListener"></param>
        /// <param name="isEnabled"></param>
        /// <param name="text"></param>
        /// <param name="color"></param>
        public static void SetEventEnabled(this EventTriggerListener eventTriggerListener, bool isEnabled, Text text = null, string color = "#D1D1D1")
        {
            // Greys the listener's Image when disabling and restores it when enabling.
            var floor = eventTriggerListener.GetComponent<Image>();
            if (floor != null)
            {
                floor.MakeGrey(!isEnabled);
            }

            var button = eventTriggerListener.GetComponent<Button>();
            if (button != null)
            {
                button.enabled = isEnabled;
            }

            // Parses the HTML color string, by default #D1D1D1, and applies it to the text only
            // when a Text is given.
            if (text != null)
            {
                Color tmpColor;
                ColorUtility.TryParseHtmlString(color, out tmpColor);
                text.color = tmpColor;
            }
            // The listener component itself is switched on or off as the last step.
            eventTriggerListener.enabled = isEnabled;
        }
    }
}
