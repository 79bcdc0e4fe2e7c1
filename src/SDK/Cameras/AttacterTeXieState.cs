/*
 * Camera state that swings the camera from wherever it is to a spot in front of the attacker while
 * turning its gaze onto the attacker. OnEnter sets up four CameraMotionController channels from
 * the incoming event: world height, yaw around the attacker, horizontal radius and a 0..1 look-at
 * blend, each with its own duration from MoveTimes. Tick advances those channels, rebuilds the
 * camera position around the attacker from them and aims the camera. Once all channels have
 * finished, it stops the state.
 */
using com.bribevex.Common;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class AttacterTeXieState : AbsCameraMotionState
    {
        private AttacterTeXieStateEvent ChangeEvent;
        private readonly CameraMotionController _motionController = new CameraMotionController();

        public AttacterTeXieState(CameraMonoBehaviourHelper context) : base(context)
        {
        }

        protected override void OnEnter()
        {
            // An event of another type leaves ChangeEvent null and skips the channel setup.
            // MoveTimes must hold at least four entries, one per channel.
            ChangeEvent = StateChangeEvent as AttacterTeXieStateEvent;
            if (ChangeEvent == null) return;

           
            // Point EndLookAtDistance along the attacker's facing. Its height becomes the final
            // camera height, and its horizontal distance from the attacker becomes the final
            // radius.
            var endLookAtPoint = ChangeEvent.AttackerTransform.position + ChangeEvent.AttackerTransform.forward * ChangeEvent.EndLookAtDistance;
            _motionController.Init(MotionType.UniformRetarded, 0, ChangeEvent.CameraTransform.position.y,
                endLookAtPoint.y, ChangeEvent.MoveTimes[0]);

           
            // Yaw of the direction from attacker to camera, which is the same convention Tick uses
            // to rebuild the position, so the motion starts at the camera's current spot. The end
            // yaw is the attacker's own, which places the camera in front of it; for example, a
            // start of 350 and an end of 10 become 350 to 370.
            var startAngle = Quaternion.LookRotation(ChangeEvent.CameraTransform.position - ChangeEvent.AttackerTransform.position).eulerAngles.y;
            var endAngle = ChangeEvent.AttackerTransform.eulerAngles.y;
            // Places the end yaw within 180 of the start yaw, so the channel turns the short way
            // instead of sweeping nearly a full circle.
            endAngle = startAngle + Mathf.DeltaAngle(startAngle, endAngle);
            _motionController.Init(MotionType.UniformRetarded, 1, startAngle,
                endAngle, ChangeEvent.MoveTimes[1]);

       
            var startOffset = ChangeEvent.CameraTransform.position - ChangeEvent.AttackerTransform.position;
            startOffset.y = 0;
            var startDistance = startOffset.magnitude;
            var endOffset = endLookAtPoint - ChangeEvent.AttackerTransform.position;
            endOffset.y = 0;
            var endDistance = endOffset.magnitude;
            _motionController.Init(MotionType.UniformRetarded, 2, startDistance, endDistance, ChangeEvent.MoveTimes[2]);

          
            // Blend weight for the look-at point, running from 0 to 1.
            _motionController.Init(MotionType.UniformRetarded, 3, 0, 1, ChangeEvent.MoveTimes[3]);
        }

        public override void Tick(float deltaTime)
        {
            if (_motionController.IsAllMoveEnd)
            {
                Context.StopCameraMotionState();
            }
            else
            {
                // The frame time and ExcuteCountPerFrame are both passed to the controller.
                _motionController.Tick(deltaTime, ChangeEvent.ExcuteCountPerFrame);
                var height = _motionController.GetCurrentValue(0);
                var angle = _motionController.GetCurrentValue(1);
                var distance = _motionController.GetCurrentValue(2);
                var lookAtProgress = _motionController.GetCurrentValue(3);

                var angleEuler = new Vector3(0, angle, 0);
                // Rotating world forward by the yaw and scaling it by the radius gives the
                // horizontal offset from the attacker. Height is written as an absolute world y,
                // not relative to the attacker.
                var horizontalPosition = ChangeEvent.AttackerTransform.position + Quaternion.Euler(angleEuler) * Vector3.forward * distance;
                ChangeEvent.CameraTransform.position = new Vector3
                {
                    x = horizontalPosition.x,
                    y = height,
                    z = horizontalPosition.z
                };

                
                // The gaze slides from the camera's original look-at point onto the attacker's
                // position.
                var lookAtPoint = Vector3.Lerp(ChangeEvent.CameraBornLookAtPoint, ChangeEvent.AttackerTransform.position, lookAtProgress);
                ChangeEvent.CameraTransform.LookAt(lookAtPoint);
            }
        }
    }
}
