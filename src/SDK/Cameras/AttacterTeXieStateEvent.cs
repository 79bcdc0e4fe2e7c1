using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    /// <summary>
    /// 攻击单位-特写动作状态
    /// </summary>
    public class AttacterTeXieStateEvent : ICameraMotionStateEvent
    {
        /// <summary>
        /// 镜头出生后起始观察的位置
        /// </summary>
        public Vector3 CameraBornLookAtPoint;

        /// <summary>
        /// 镜头对象的触发者对象
        /// </summary>
        public Transform AttackerTransform;

        /// <summary>
        /// 每个Spline各点的消耗时间，注：数组中最后一段时间无视
        /// </summary>
        public float[] MoveTimes;

        //镜头结束后的LookAt距离
        public float EndLookAtDistance;

        /// <summary>
        /// Nothing is initialized here; callers fill the public fields after construction.
        /// </summary>
        public AttacterTeXieStateEvent()
        {
        }
    }
}
