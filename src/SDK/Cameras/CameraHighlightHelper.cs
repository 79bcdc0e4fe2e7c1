/*
 * Renders one layer through an extra overlay camera set up alongside the camera this component
 * sits on. Play creates the overlay once, copying projection, clip planes and viewport, then on
 * every call re-syncs field of view and local pose, sets depth and culling mask to the given
 * layer, moves the overlay into that layer and sets the UI mask flag. Stop clears the flag and
 * destroys the overlay's GameObject; OnDestroy runs Stop and then its own teardown.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public partial class CameraHighlightHelper : MonoBehaviour
    {
        private Camera _highlightCamera;

        public void Play(Layer highlightLayer, CameraDepth depth, bool isShowMask)
        {
            var cameraTranform = this.GetComponent<Camera>();
            if (null == cameraTranform)
            {
                com.bribevex.Common.LogManager.LogError("只能添加到Camera上");
                return;
            }
            if (null == _highlightCamera)
            {
                _highlightCamera = new GameObject("CameraHighlight", typeof(Camera)).GetComponent<Camera>();
                _highlightCamera.projectionMatrix = cameraTranform.projectionMatrix;
                _highlightCamera.nearClipPlane = cameraTranform.nearClipPlane;
                _highlightCamera.farClipPlane = cameraTranform.farClipPlane;
                _highlightCamera.rect = cameraTranform.rect;
            }

            _highlightCamera.fieldOfView = cameraTranform.fieldOfView;
            // Local, not world, pose is copied, and the overlay was created with no parent.
            _highlightCamera.transform.localPosition = this.transform.localPosition;
            _highlightCamera.transform.localRotation = this.transform.localRotation;
            // Clearing nothing lets the overlay draw on top of what lower-depth cameras already
            // rendered.
            _highlightCamera.clearFlags = CameraClearFlags.Nothing;
            _highlightCamera.depth = (float)(int)depth;
            CameraHelper.SetCullingMask(_highlightCamera, (int)highlightLayer);
            _highlightCamera.gameObject.SetActive(true);
            Common.Singleton<Context.UI.UIModel>.Instance.IsUIMaskShow = isShowMask;
            GameObjectHelper.SetLayer(_highlightCamera.gameObject, (int)highlightLayer, true);
        }

        public void Stop()
        {
            Common.Singleton<Context.UI.UIModel>.Instance.IsUIMaskShow = false;
            if (null != _highlightCamera)
            {
                GameObjectHelper.Destroy(_highlightCamera.gameObject);
            }
        }

        private void OnDestroy()
        {
            Stop();
            if (null == _highlightCamera || null == _highlightCamera.gameObject)
            {
                return;
            }
            _highlightCamera.transform.parent = null;
            GameObjectHelper.Destroy(_highlightCamera.gameObject);
            _highlightCamera = null;
        }
    }
}
