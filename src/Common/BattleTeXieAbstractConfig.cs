/*
 * Abstract base holding the fire, time-scale and go-down/go-up camera timings shared by the
 * NonSPG, RocketGun and SPG configs. Subclasses add only their own camera switch and follow
 * values.
 */
namespace com.bribevex.Common
{
    public abstract class BattleTeXieAbstractConfig : JsonData
    {
        public float EndTimeAfterFire;
        public float TimeScale;
        public float TimeScaleAppearTimeAfterFire;
        public float TimeScaleDurationTime;
        public float BulletAppearTimeAfterFire;
        public float BulletFlyDurationTime;
        public string CameraAnimationOnHitPrefabResourcePath;
        public float CameraAnimationOnHitTime;
        public float GoDownCameraPositionYTime;
        public float GoDownCameraEulerAngleYTime;
        public float GoDownCameraRadiusTime;
        public float GoDownCameraRotationTime;
        public float GoUpCameraPositionYTime;
        public float GoUpCameraEulerAngleYTime;
        public float GoUpCameraRadiusTime;
        public float GoUpCameraRotationTime;
        public float CameraFieldOfViewChangeTime;
        public float FireWaitTime;
        public float LastShotEffectTimeAfterSwitch;  
    }
}
