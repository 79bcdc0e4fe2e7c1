/*
 * Shows a tank model under a UI stand object, with gravity and collision off and animation audio
 * disabled. InitModelComponents runs the full tank setup first. Then, only if a stand is assigned,
 * it copies the stand's layer and parents the model to the stand through ShowOnUI. Before
 * reparenting, ShowOnUI lets the stand's SetOrderInLayerComponent run AutoSet when the stand has
 * one. Destroy calls UIUtils.StopMakeModelTopOfUI while the Transform is still present and then
 * runs the tank teardown.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class UI2DTankActorController : TankActorController
    {
        public UI2DTankActorController(ulong guid, IActor actor) : base(guid, actor)
        {
        }

        public UI2DTankActor UI2DTankActor => IActor as UI2DTankActor;

        public Transform Transform { get { return UI2DTankActor.Transform; } }
        public override void InitModelComponents()
        {
            base.InitModelComponents();

            EnableGravity(false);
            EnableCollider(false);

            // Without a stand the model keeps its layer and parent and is not shown here.
            if (null == UI2DTankActor.UIStand)
            {
                return;
            }
                
            GameObjectHelper.SetLayer(IActor.Transform.gameObject, UI2DTankActor.UIStand.gameObject.layer);
            ShowOnUI(UI2DTankActor.UIStand);
        }

        public override void Destroy()
        {
            // Checked because the Transform may already be missing at teardown.
            if (null != IActor.Transform)
            {
                UIUtils.StopMakeModelTopOfUI(IActor.Transform);
            }
            base.Destroy();
        }

        public void ShowOnUI(GameObject uiStand)
        {
            if (null == uiStand)
            {
                LogManager.LogError("invalid ui tank root");
                return;
            }
            SetOrderInLayerComponent soilc = uiStand.GetComponent<SetOrderInLayerComponent>();
            // A stand without this component is still used; only the AutoSet step is skipped.
            if (null != soilc)
            {
                soilc.AutoSet();
            }

            IActor.Transform.parent = uiStand.transform;
            IActor.Transform.localPosition = Vector3.zero;
            IActor.Transform.localEulerAngles = Vector3.zero;
            IActor.Transform.localScale = Vector3.one;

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
