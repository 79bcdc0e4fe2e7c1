/*
 * Places a 3D actor under the controller's camera. It builds a chain of camera, then a floor
 * object named by the controller's Guid, then a Stand object, then the actor. The floor is stored
 * as UIFloor, Stand takes its position from TransformData, and the actor layer is set from the
 * floor last, once the actor is attached.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 显示ui3d角色
    /// </summary>
    public class ShowUI3DActorCommand : UIBaseCommand
    {
        #region inject
        /// <summary>
        /// 接收参数
        /// </summary>
        [Inject]
        public IUI3DActorController IUI3DActorController { get; set; }

        #endregion

        #region exector

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Execute()
        {
            // Without a camera nothing is created, so UIFloor stays unset.
            if (null == IUI3DActorController.Camera)
            {
                LogManager.LogError("没有摄像机");
                return;
            }

            //创建角色ui3d跟随的楼层
            GameObject floor = new GameObject(IUI3DActorController.Guid.ToString());
            floor.transform.parent = IUI3DActorController.Camera.transform;
            floor.transform.Reset();
            IUI3DActorController.UIFloor = floor.transform;

            //根据游戏设计的坐标创建站立对象
            GameObject stand = new GameObject("Stand");
            stand.transform.parent = floor.transform;
            stand.transform.Reset();
            // Stand is reset under the floor first and only then takes its designed placement from
            // TransformData.
            IUI3DActorController.TransformData.Load(stand.transform);

            //设置角色站立对象
            IUI3DActorController.Transform.parent = stand.transform;
            // The actor is reparented and then reset, so its placement comes only from Stand.
            IUI3DActorController.Transform.Reset();

            //设置角色界面渲染层
            floor.SetLayer(GameConstant.ActorLayer, true);
        }
        #endregion
    }
}
