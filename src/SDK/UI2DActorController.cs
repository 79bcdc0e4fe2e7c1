/*
 * Shows an actor as a model parented under a UI stand object. InitModelComponents turns off
 * gravity and collision, copies the stand's layer and then calls ShowOnUI. ShowOnUI reparents the
 * model to the stand at its local origin with unit scale, calls UIUtils.MakeModelTopOfUI and shows
 * the model. Destroy unparents and hides it before the base teardown.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class UI2DActorController : ActorController
    {
        public UI2DActorController(ulong guid, IActor actor) : base(guid, actor)
        {
        }

        public UI2DActor UI2DActor => IActor as UI2DActor;

        public override void InitModelComponents()
        {
            base.InitModelComponents();

            EnableGravity(false);
            EnableCollider(false);
            if (null != UI2DActor.UIStand)
                GameObjectHelper.SetLayer(IActor.Transform.gameObject, UI2DActor.UIStand.gameObject.layer);
            // Needs UIStand to be set; the layer copy before it is skipped when UIStand is missing.
            ShowOnUI(UI2DActor.UIStand);
        }

        public override void Destroy()
        {
            HideOnUI();
            base.Destroy();
        }

        public void ShowOnUI(GameObject uiStand)
        {
            if (null == uiStand)
            {
                LogManager.LogError("invalid ui tank root");
                return;
            }
            // Resets the local pose so the model sits at the stand's origin with the stand's
            // rotation and scale.
            IActor.Transform.parent = uiStand.transform;
            IActor.Transform.localPosition = Vector3.zero;
            IActor.Transform.localEulerAngles = Vector3.zero;
            IActor.Transform.localScale = Vector3.one;

            UIUtils.MakeModelTopOfUI(IActor.Transform);

            Show(true);
        }

        public void HideOnUI()
        {
            IActor.Transform.parent = null;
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
