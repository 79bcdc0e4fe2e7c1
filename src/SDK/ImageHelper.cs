/*
 * Extension methods that restyle a UI Image: a blurred screenshot backdrop, a shared grey material
 * and colour tints. The blur path waits in the task queue until scene preload is done and no
 * loading screen is open, then fills the image from a captured texture. The grey material is
 * loaded once into a static loader that later calls reuse.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    public static class ImageHelper
    {
        private static RMaterialLoader _uiGreyMaterialLoader;

        public static void SetBlurScreenShot(this Image image, RectTransform hiden)
        {
            // Kept transparent until the capture lands so nothing stale shows; with blur turned
            // off in the client config it simply stays invisible.
            image.color = Global.ColorTransparencyWhite;
            if (!ManagerMediator.ConfigManager.ClientConfig.ShowScreenBlur)
            {
                return;
            }
            // Cancels any capture still pending from an earlier call, so only the latest one runs.
            ManagerMediator.TaskQueueManager.StopGroup("SetBlurScreenShot");
            ManagerMediator.TaskQueueManager.DelayAction(delegate
            {
                // Hidden while capturing so it stays out of the screenshot, then restored when the
                // texture arrives.
                hiden.gameObject.SetActiveSilent(false);
                ContextEntranceUtils.EntranceRoot.gameObject.TouchComponent<ScreenMonoBehaviourHelper>().CalcScreenShotWithBlur(delegate (Texture2D texture2D)
                {
                    hiden.gameObject.SetActiveSilent(true);
                    Sprite sprite = texture2D.ToSprite();
                    if (null != sprite)
                    {
                        image.rectTransform.SetAnchor(RectTransformHelper.HorizontalAnchorType.Center, RectTransformHelper.VerticalAnchorType.Middle);
                        image.rectTransform.sizeDelta = (ManagerMediator.ScreenDevice.CurrentResolution * ManagerMediator.ScreenDevice.UIScreenScale);
                        sprite.name = "BlurScreenShot";
                        image.sprite = sprite;
                    }
                    image.color = Color.white;
                });
            }, () => com.bribevex.Common.Singleton<SceneModel>.Instance.IsPreloadComplete && null == com.bribevex.Common.Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.SceneLoading), "SetBlurScreenShot");
        }

        public static void MakeGrey(this Image image, bool isGrey)
        {
            if (null == image)
            {
                return;
            }
            if (!isGrey)
            {
                image.material = null;
                return;
            }
            // Reuses the cached material once it has loaded; otherwise a new load starts and
            // replaces the cached loader.
            if (_uiGreyMaterialLoader != null && _uiGreyMaterialLoader.IsCompleted)
            {
                image.material = _uiGreyMaterialLoader.Asset;
                return;
            }
            Image localImage = image;
            _uiGreyMaterialLoader = RMaterialLoader.Load(PathUtils.UIGreyMaterialResourcePath, delegate (bool isOK, Material material)
            {
                localImage.material = material;
            }, false);
        }

        public static void HalfBlack(this Image image, bool isBlack = true, float power = 0.3f)
        {
            if (null == image)
            {
                return;
            }
            // With the default power 0.3 the tint is (0.7, 0.7, 0.7, 1); passing false resets the
            // colour to white.
            image.color = (isBlack ? new Color(1f - power, 1f - power, 1f - power, 1f) : Color.white);
        }

        public static void MakeAlpha(this Image image, bool isAlpha = true, float alpha = 0.7f)
        {
            if (null == image)
            {
                return;
            }
            // The alpha argument is the amount taken away: the default 0.7 leaves a = 0.3, and
            // false keeps the current colour.
            image.color = (isAlpha ? new Color(image.color.r, image.color.g, image.color.b, 1f - alpha) : image.color);
        }
    }
}
