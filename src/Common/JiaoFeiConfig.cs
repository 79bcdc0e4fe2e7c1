/*
 * JiaoFei scene values: timings, tank and boss speeds, auto ZhuiJi requirements, spawn and
 * standing points, and drop animation settings. All are plain public fields with no logic.
 */
using com.bribevex.SDK;
using LogUtility;
namespace com.bribevex.Common
{
    public class JiaoFeiConfig : JsonData
    {
        public float ZhuiJiHengFuTime;
        public float OneKeyJiaoFeiIntervalTime;
        public float QiYuBoxEffectLifeTime;
        public float CameraFieldOfView;
        public float AttackerTankSpeed;
        public float DefenderTankSpeed;
        public float BossSpeed;
        public float AttackerTankEntranceTime;
        public float BossEntranceTime;
        public float TankRefreshDelayTime;
        public float TankFireIntervalTime;
        public float AutoZhuiJiNeedLevel;
        public float AutoZhuiJiNeedVIPLevel;
        public float AutoZhuiJiFireIntervalTime;
        public float BulletFlyDurationTime;
        public float BossAlarmTime;
        public float BackgroundMoveSpeed;
        public int DefaultTankTemplateId;
        /// <summary>
        /// The five PointData fields fix the born, attacker, defender and boss positions in the
        /// same coordinate space.
        /// </summary>
        public PointData AttackerBornPoint;
        public PointData AttackerPoint;
        public PointData DefenderPoint;
        public PointData BossDefenderPoint;
        public PointData BossBornPoint;
        public float DropWuPinUpMoveTime;
        public float DropWuPinLeftMoveSpeed;
        public float DropWuPinLeftMoveEndX;
        /// <summary>
        /// OnceDropCount and TotalDropCount are separate counts, so how many rounds of drops happen
        /// depends on the code that reads both.
        /// </summary>
        public int OnceDropCount;
        public int TotalDropCount;
        /// <summary>
        /// A float array of end positions for dropped items.
        /// </summary>
        public float[] DropEndPositions;
    }
}
