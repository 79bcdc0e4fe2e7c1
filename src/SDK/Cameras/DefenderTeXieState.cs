/*
 * Camera state that orbits the attack target while reading five CameraMotionController channels:
 * height, yaw, horizontal radius, a look-at blend and the scene camera's field of view, numbered 0
 * to 4 in that order. Tick places the camera around AttackTargetTransform from these values and
 * aims it at a blended point. When all channels have finished, it passes the camera transform to
 * the default data's Load and stops the state.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class DefenderTeXieStateEvent : ICameraMotionStateEvent
    {
        public Vector3 CameraBornLookAtPoint;
        public Transform AttackTargetTransform;
        public float[] MoveTimes;
        public float CameraFieldOfViewChangeTime;
    }

    public class DefenderTeXieState : AbsCameraMotionState
    {
        private DefenderTeXieStateEvent ChangeEvent;

        private TransformHelper.TransformData _cameraDefaultData;
        private readonly CameraMotionController _motionController = new CameraMotionController();

        public DefenderTeXieState(CameraMonoBehaviourHelper context) : base(context)
        {
        }

        protected override void OnEnter()
        {
        }

        public override void Tick(float deltaTime)
        {
            if (_motionController.IsAllMoveEnd)
            {
                // Load gets the camera transform before the state stops, as in BigEntranceState.
                _cameraDefaultData.Load(ChangeEvent.CameraTransform);
                Context.StopCameraMotionState();
            }
            else
            {
                _motionController.Tick(deltaTime, ChangeEvent.ExcuteCountPerFrame);
                var height = _motionController.GetCurrentValue(0);
                var angle = _motionController.GetCurrentValue(1);
                var distance = _motionController.GetCurrentValue(2);
                var lookAtProgress = _motionController.GetCurrentValue(3);
                // Channel 4 holds a field of view in degrees, which is written straight onto
                // ManagerMediator.SceneCamera on every tick.
                var fieldOfView = _motionController.GetCurrentValue(4);

                ManagerMediator.SceneCamera.fieldOfView = fieldOfView;

                var angleEuler = new Vector3(0, angle, 0);
                // The camera is placed using yaw and radius around the target on the horizontal
                // plane, with height as an absolute world y.
                var horizontalPosition = ChangeEvent.AttackTargetTransform.position + Quaternion.Euler(angleEuler) * Vector3.forward * distance;
                ChangeEvent.CameraTransform.position = new Vector3
                {
                    x = horizontalPosition.x,
                    y = height,
                    z = horizontalPosition.z
                };


                // The gaze blends from the target at 0 to CameraBornLookAtPoint at 1.
                var lookAtPoint = Vector3.Lerp(ChangeEvent.AttackTargetTransform.position, ChangeEvent.CameraBornLookAtPoint, lookAtProgress);
                ChangeEvent.CameraTransform.LookAt(lookAtPoint);
            }
        }
    }
}
