/*
 * Presents a tank in a UI through the same show and hide signals as the non-tank UI3D controller,
 * after the full tank model setup with gravity and collision turned off. The controller passes
 * itself with each signal, so listeners reach the tank's Transform, camera, render target and UI
 * transform data through IUI3DActorController. HideOnUI here only dispatches the hide signal, and
 * Destroy calls it before the tank teardown.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class UI3DTankActorController : TankActorController, IUI3DActorController
    {
        public UI3DTankActorController(ulong guid, IActor actor) : base(guid, actor)
        {
        }

        public UI3DTankActor UI3DTankActor => IActor as UI3DTankActor;

        public Transform Transform { get { return UI3DTankActor.Transform; } }
        public Camera Camera { get { return UI3DTankActor.Camera; } }
        /// <summary>
        /// Null when the tank has no camera.
        /// </summary>
        public RenderTexture RenderTexture { get { return null != UI3DTankActor.Camera ? UI3DTankActor.Camera.targetTexture : null; } }
        public TransformHelper.TransformData TransformData { get { return UI3DTankActor.UITransformData; } }
        /// <summary>
        /// Not assigned in this class.
        /// </summary>
        public Transform UIFloor { get; set; }

        public override void InitModelComponents()
        {
            base.InitModelComponents();

            EnableGravity(false);
            EnableCollider(false);

            ShowOnUI();
        }

        public override void Destroy()
        {
            HideOnUI();
            base.Destroy();
        }

        private void ShowOnUI()
        {
            Singleton<UISignalManager>.Instance.ShowUI3DActorSignal.Dispatch(this);
            Show(true);
        }

        public void HideOnUI()
        {
            Singleton<UISignalManager>.Instance.HideUI3DActorSignal.Dispatch(this);
        }

        /// <summary>
        /// 允许动画时是否播放音效
        /// </summary>
        protected override bool IsNeedPlayAnimationAudio()
        {
            return false;
        }
    }
}
