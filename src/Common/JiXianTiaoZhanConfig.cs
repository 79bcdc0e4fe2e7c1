/*
 * Entrance, bullet, damage-number, HP change and death timings, plus bullet speeds and angles,
 * held as plain public fields with no logic.
 */
namespace com.bribevex.Common
{
    public class JiXianTiaoZhanConfig : JsonData
    {
        public float TankEntranceTime;

        public float TankStopMoveSmokeDurationTime;
        public float BulletAppearTimeAfterFire;
        public float BulletCreateDelayTimeOfSecondHalf;
        public float ShangHaiFuZiDurationTime;
        public float HpChangeDelayTime;
        public float HpChangeTime;

        public float SPGHitDurationTime;
        public float TankDeathDurationTime;
        public float LianShengOrNianYaDurationTime;
        /// <summary>
        /// An id rather than a timing, and it must name an existing bullet model.
        /// </summary>
        public int BulletModelId;
        public float NoSpgBulletFlySpeed;
        public float SpgBulletFlySpeed;
        public float AttackerBulletFlyAngle;
        public float DefenderBulletFlyAngle;
    }
}
