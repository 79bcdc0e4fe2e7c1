/*
 * Presents an actor in a UI through signals instead of reparenting. ShowOnUI dispatches
 * ShowUI3DActorSignal with this controller, and Destroy dispatches HideUI3DActorSignal before the
 * base teardown. Listeners reach the model through the IUI3DActorController members: the actor's
 * Transform, its camera, that camera's target RenderTexture and the UI transform data.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class UI3DActorController : ActorController, IUI3DActorController
	{
		public UI3DActorController(ulong guid, IActor actor) : base(guid, actor)
		{
		}

		public UI3DActor UI3DActor => IActor as UI3DActor;


        public Transform Transform { get { return UI3DActor.Transform; } }
        public Camera Camera { get { return UI3DActor.Camera; } }
        /// <summary>
        /// Null when the actor has no camera.
        /// </summary>
        public RenderTexture RenderTexture { get { return null != UI3DActor.Camera ? UI3DActor.Camera.targetTexture : null; } }
        public TransformHelper.TransformData TransformData { get { return UI3DActor.UITransformData; } }
        /// <summary>
        /// Not assigned in this class.
        /// </summary>
        public Transform UIFloor { get;  set; }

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
            Show(false);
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
