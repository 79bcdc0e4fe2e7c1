/*
 * Rocket gun bullet timings and flight distances, held as plain fields with no logic.
 * BigEntranceCameraRotationTime here is separate from the field of the same name in
 * BattleEntranceConfig.
 */
namespace com.bribevex.Common
{
    public class BattleRocketGunConfig  : JsonData
    {
        public float BulletAppearTimeAfterFire;
        public float BigEntranceCameraRotationTime;
        public float BulletUpFlyTime;
        public float BulletUpFlyDistance;
        public float BulletDownFlyTime;
        public float BulletDownFlyDistance;
        public float BulletDownFlyAngleCosValue;
        public float BulletKeepTimeAfterHit;
        public float SPGBulletKeepTimeAfterHit;
        public float RocketEndTime;
    }
}
