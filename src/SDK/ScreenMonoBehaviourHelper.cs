/*
 * Captures a blurred screenshot. The public method stores the callback and starts a coroutine that
 * blurs the UI camera, reads the screen, removes the blur and passes the texture to the callback.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using System;
using System.Collections;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class ScreenMonoBehaviourHelper : MonoBehaviour
    {
        private Action<Texture2D> _setTexture2DAction;

        /// <summary>
        /// 模糊UI相机后截屏，截屏结果通过回调返回
        /// </summary>
        /// <param name="setTexture2DAction"></param>
        public void CalcScreenShotWithBlur(Action<Texture2D> setTexture2DAction)
        {
            // One field holds the callback, so a second call made before the first coroutine
            // finishes makes both coroutines deliver to the newer callback.
            _setTexture2DAction = setTexture2DAction;
            StartCoroutine(CalcScreenShotWithBlur());
        }

        private IEnumerator CalcScreenShotWithBlur()
        {
            CameraHelper.MakeBlur(Singleton<UIModel>.Instance.UI2DCamera, true);
            // Waiting for the end of the frame lets the blurred frame finish rendering before it
            // is read back.
            yield return new WaitForEndOfFrame();

            Texture2D screenShot = ScreenUtils.GetScreenShot();
            CameraHelper.MakeBlur(Singleton<UIModel>.Instance.UI2DCamera, false);
            _setTexture2DAction.Invoke(screenShot);
        }
    }
}
