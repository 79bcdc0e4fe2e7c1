/*
 * Static camera helpers built on GameObjectHelper. They tag the main camera and strip the UI_Ex
 * layer from its culling mask, or set a single-layer mask. They also switch a highlight component
 * on the scene camera through ManagerMediator, and add or remove a Gaussian blur post effect whose
 * parameters come from the client config.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK.Cameras;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    public static class CameraHelper
    {
        public static void TouchMainCamera()
        {
            // Reuses Camera.main when one exists, otherwise creates a GameObject named Main Camera
            // with a Camera, then formats it so that later Camera.main lookups find it by its
            // MainCamera tag.
            FormatMainCamera(null != Camera.main ? Camera.main : new GameObject("Main Camera").AddComponent<Camera>());
        }

        public static void FormatMainCamera(this Camera camera)
        {
            camera.tag = Tag.MainCamera.ToString();
            // Clears only the UI_Ex bit and leaves every other bit of the existing culling mask as
            // it was.
            camera.cullingMask &= ~GameObjectHelper.CalcCullingMask((int)Layer.UI_Ex);
        }

        public static void SetCullingMask(this Camera camera, int layer)
        {
            // Replaces the whole mask, so the camera then renders only that one layer.
            camera.cullingMask = GameObjectHelper.CalcCullingMask(layer);
        }

        public static void PlayCameraHighlight()
        {
            ManagerMediator.SceneCamera.gameObject
                .TouchComponent<CameraHighlightHelper>().Play(Layer.SceneHighlight, CameraDepth.SceneHighlight, false);
        }

        public static void StopPlayCameraHighlight()
        {
            ManagerMediator.SceneCamera.gameObject
                .TouchComponent<CameraHighlightHelper>().Stop();
        }

        public static void MakeBlur(this Camera camera, bool isBlur)
        {
            if(isBlur)
            {
                // TouchComponent reuses an existing blur component, so calling again with true
                // only refreshes its parameters.
                camera.gameObject.TouchComponent<CameraGaussianBlurPostEffect>()
                    .SetParam(ManagerMediator.ConfigManager.ClientConfig.ScreenBlurDownSampleNum,
                     ManagerMediator.ConfigManager.ClientConfig.ScreenBlurSpreadSize,
                      ManagerMediator.ConfigManager.ClientConfig.ScreenBlurIterations);
            }
            else
            {
                // Turning blur off removes the component at once through DestroyImmediate.
                camera.gameObject.RemoveComponent<CameraGaussianBlurPostEffect>();
            }
        }
    }
}    
