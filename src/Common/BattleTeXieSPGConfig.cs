/*
 * Adds camera switch timing, a switch point and on-hit distances for the SPG variant. It holds a
 * single DistanceFromBulletFlyHighestPointToMuzzle value, where BattleConfig holds an array.
 */
namespace com.bribevex.Common
{
    public class BattleTeXieSPGConfig : BattleTeXieAbstractConfig
    {
        public float SwitchCameraTimeAfterFire;
        public SDK.PointData CameraSwitchPoint;
        public float CameraMoveTimeAfterSwitch;
        public float CameraMoveDistanceAfterSwitch;
        public float CameraFieldOfViewAfterSwitch;
        public float CameraKeepDurationTimeAfterSwitch;
        public float DistanceFromBulletFlyHighestPointToMuzzle;
        public float OnHitCameraDistanceOnTankForward;
    }
}
