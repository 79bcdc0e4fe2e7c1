/*
 * Adds the rocket-gun camera switch point, post-switch movement, on-hit camera reset and mesh
 * hide/show delays to the shared base fields.
 */
using com.bribevex.SDK;
namespace com.bribevex.Common
{
    public class BattleTeXieRocketGunConfig : BattleTeXieAbstractConfig
    {
        public float SwitchCameraTimeAfterFire;
        public PointData CameraSwitchPoint;
        public float CameraMoveTimeAfterSwitch;
        public float CameraMoveDistanceAfterSwitch;
        public float CameraFieldOfViewAfterSwitch;
        public float OnHitCameraDistanceOnTankForward;
        public float ResetCameraTimeAfterHit;
        public float CameraKeepDurationTimeAfterOnHit;
        public float MeshDelayHideTime;
        public float MeshDelayShowTime;
    }
}
