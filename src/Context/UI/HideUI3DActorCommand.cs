/*
 * Detaches the injected 3D UI actor from its UI floor. It unparents and resets the actor's
 * transform, destroys the floor object and clears the reference.
 */
using com.bribevex.SDK;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 释放UI3D角色
    /// 在打开某个界面的时候会检测角色模块
    /// 如果角色模块在别的界面，则从图层移除，改变把它指向
    /// </summary>
    public class HideUI3DActorCommand : UIBaseCommand
    {
        public HideUI3DActorCommand()
        {
        }

        [Inject]
        public IUI3DActorController IUI3DActorController { set; get; }

        public override void Execute()
        {
            // With no floor there is nothing to detach, so the command returns.
            if (null == IUI3DActorController.UIFloor) return;

            // Unparented before the floor is destroyed, so the actor is not destroyed along with
            // the floor if it sat under it.
            IUI3DActorController.Transform.parent = null;
            IUI3DActorController.Transform.Reset();

            //destroy UIFloor
            Object.Destroy(IUI3DActorController.UIFloor.gameObject);
            // Unity's Destroy takes effect at frame end, so the reference is cleared now and a
            // repeated call returns early.
            IUI3DActorController.UIFloor = null;
        }
    }
}
