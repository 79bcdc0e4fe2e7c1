/*
 * Bullet-flight camera state whose OnEnter only keeps the incoming event cast to
 * BulletFlyStateEvent, which is null for other event types. Its Tick leaves the camera untouched.
 */
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class BulletFlyStateEvent : ICameraMotionStateEvent
    {
        public Transform BulletTransform;
        public Vector3 HitPoint;
        public float FlyDistance;
    }

    /// <summary>
    /// 子弹飞行视角
    /// </summary>
    public class BulletFlyState : AbsCameraMotionState
    {
        private BulletFlyStateEvent ChangeEvent;

        public BulletFlyState(CameraMonoBehaviourHelper context) : base(context)
        {
        }

        protected override void OnEnter()
        {
            ChangeEvent = StateChangeEvent as BulletFlyStateEvent;
        }

        public override void Tick(float deltaTime)
        {
        }
    }
}
