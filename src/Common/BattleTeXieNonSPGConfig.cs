/*
 * Adds auto-camera, leftward camera movement and bullet curve values on top of the shared base
 * fields. It is plain data.
 */
namespace com.bribevex.Common
{
    public class BattleTeXieNonSPGConfig : BattleTeXieAbstractConfig
    {
        public string BulletAutoCameraResourcePath;
        public float BulletAutoCameraMoveTime;
        public float BulletAutoCameraFollowTime;
        public float OnHitCameraDistancePercentOnTankForward;
        public float CameraMoveLeftSpeed;
        public float CameraStartLeftMoveDistance;
        public float StartAutoCameraDistancePercent;
        public float BulletFlyCurvyBias;
    }
}
