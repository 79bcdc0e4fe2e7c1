/*
 * Timing, speed and camera values for the small and big battle entrance sequences, held as plain
 * public fields with no logic.
 */
namespace com.bribevex.Common
{
    public class BattleEntranceConfig : JsonData
    {
        public float SmallEntranceTankMoveSpeed;
        public float SmallEntranceTankMoveTime;
        public float SmallEntranceTime;
        /// <summary>
        /// Read as an index into the tanks' standing positions, so it must fall within the
        /// formation being shown.
        /// </summary>
        public int BigEntranceMainTankStandIndex;
        public string BigEntranceAutoCameraResourcePath;
        public float BigEntranceTankMoveSpeed;
        public float BigEntranceTankMoveTime;
        public float BigEntranceTime;
        public float CameraMoveTimeAfterTankStop;
        public float TankRotateTimeAfterEntrance;
        public float NonTankRotateTimeAfterEntrance;
        public float BigEntranceCameraDistanceOnMainTankForward;
        public float BigEntranceCameraPositionYTime;
        public float BigEntranceCameraEulerAngleYTime;
        public float BigEntranceCameraRadiusTime;
        public float BigEntranceCameraRotationTime;
    }
}
