/*
 * Captures the rendered screen into a new RGB24 texture sized to the current resolution.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class ScreenUtils
    {
        /// <summary>
        /// 按当前分辨率读取屏幕像素生成截图
        /// </summary>
        /// <returns></returns>
        public static Texture2D GetScreenShot()
        {
            Texture2D screenShot = new Texture2D((int)ManagerMediator.ScreenDevice.CurrentResolution.x, (int)ManagerMediator.ScreenDevice.CurrentResolution.y, TextureFormat.RGB24, false);
            // ReadPixels copies from the active render target, so this must run after rendering
            // has finished; Apply then uploads the result.
            screenShot.ReadPixels(new Rect(0f, 0f, screenShot.width, screenShot.height), 0, 0, false);
            screenShot.Apply();
            return screenShot;
        }
    }
}
