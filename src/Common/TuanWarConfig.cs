/*
 * Entrance, movement, bullet flight, death, LianSheng and damage-number timings, plus bullet
 * angles, held as plain public fields.
 */
namespace com.bribevex.Common
{
    public class TuanWarConfig : JsonData
    {
        public float TankEntranceTime;

        public float TankMoveTime;

        /// <summary>
        /// The only field here with an initializer. It holds 1 until something assigns another
        /// value.
        /// </summary>
        public float BulletFlyDurationTime = 1;//战斗的子弹飞行时间
        public float TankStopMoveSmokeDurationTime;
        public float TankDeathDurationTime;

        public float SPGHitDurationTime;
        public float LianShengDurationTime;
        public float LianShengTankDestroyTime;
        public float ShangHaiFuZiDurationTime;
        public float BulletAppearTimeAfterFire;
        public int BulletModelId;
        public float BulletUpFlyTime;//曲线时间
        public float BulletFlySpeed;
        public float AttackerBulletFlyAngle;
        public float DefenderBulletFlyAngle;        
        public float BulletApFlyTime;
        public float ShangHaiFuZiSartShowTime;
    }
}
