/*
 * Converts a camera's world positions to screen positions and screen positions to GUI positions,
 * going through viewport space and scaling by the screen size.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public static class PositionHelper
    {
        public static bool WorldToScreenPoint(this Camera camera, Vector3 worldPosition, out Vector2 screenPosition)
        {
            screenPosition = Vector2.zero;

            Vector3 viewportPoint = camera.WorldToViewportPoint(worldPosition);
            // A negative viewport z means the point is behind the camera; false is returned and
            // screenPosition is left at zero.
            if (viewportPoint.z < 0f)
            {
                return false;
            }
            LogManager.LogWarning(new object[]
            {
                "viewportPoint",
                viewportPoint
            });
            // Scales by Screen.width and Screen.height, not by the monitor resolution, which can
            // differ in windowed mode.
            screenPosition.x = Screen.width * viewportPoint.x;
            screenPosition.y = Screen.height * viewportPoint.y;
            LogManager.LogWarning(new object[]
            {
                "screenPosition",
                screenPosition
            });

            return true;
        }

        public static Vector2 ScreenToGUIPosition(Vector2 screenPosition)
        {
            // GUI space has its origin at the top left, so y is flipped: at a height of 1080,
            // screen y 100 becomes 980.
            return new Vector2(screenPosition.x, Screen.height - screenPosition.y);
        }
    }
}
