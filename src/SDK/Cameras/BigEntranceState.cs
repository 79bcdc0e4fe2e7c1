/*
 * Camera state that returns the camera from its current spot to the scene's default camera pose,
 * orbiting around the attacker on the way. BigEntranceStateEvent supplies the attacker, four
 * channel durations and the look-at point to end on. OnEnter reads the default pose from
 * DynamicSceneManager and sets four CameraMotionController channels (height, yaw, horizontal
 * radius and a 0..1 look-at blend) from the current camera values to the default ones. Tick
 * follows these channels but limits pitch and yaw to the default rotation. On completion it passes
 * the camera transform to the default data's Load before stopping the state.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class BigEntranceStateEvent : ICameraMotionStateEvent
    {
        /// <summary>
        /// Centre of the orbit during the move.
        /// </summary>
        public Transform AttackerTransform;
        /// <summary>
        /// Durations for channels 0 to 3; at least four entries are read.
        /// </summary>
        public float[] MoveTimes;
        /// <summary>
        /// Look-at point reached when the blend reaches 1; it is Vector3.zero unless set.
        /// </summary>
        public Vector3 CameraBornLookAtPoint = Vector3.zero;
    }

    public class BigEntranceState : AbsCameraMotionState
    {
        private BigEntranceStateEvent ChangeEvent;

        /// <summary>
        /// Default pose read on entry. It serves both as the end of the move and as the rotation
        /// limit in Tick.
        /// </summary>
        private TransformHelper.TransformData _cameraDefaultData;
        private readonly CameraMotionController _motionController = new CameraMotionController();

        public BigEntranceState(CameraMonoBehaviourHelper context) : base(context)
        {
        }

        protected override void OnEnter()
        {
            ChangeEvent = StateChangeEvent as BigEntranceStateEvent;
            if (ChangeEvent == null) return;

            _cameraDefaultData = ManagerMediator.DynamicSceneManager.GetCameraDefaultData();
            var defaultCameraPosition = ManagerMediator.DynamicSceneManager.GetCameraDefaultData().Position;
            // The height channel ends at the default camera's world y.
            _motionController.Init(MotionType.UniformRetarded, 0,
                ChangeEvent.CameraTransform.position.y, defaultCameraPosition.y, ChangeEvent.MoveTimes[0]);


            var startAngle = Quaternion.LookRotation(ChangeEvent.CameraTransform.position -
                                                 ChangeEvent.AttackerTransform.position).eulerAngles.y;
            // Only the start yaw is wrapped into -180..180. The end yaw is expressed relative to it,
            // so the orbit follows the shorter arc.
            startAngle = startAngle >= 180 ? startAngle - 360 : startAngle;
            var endAngle = Quaternion.LookRotation(defaultCameraPosition - ChangeEvent.AttackerTransform.position)
                .eulerAngles.y;
            endAngle = startAngle + Mathf.DeltaAngle(startAngle, endAngle);
            _motionController.Init(MotionType.UniformRetarded, 1, startAngle, endAngle, ChangeEvent.MoveTimes[1]);


            // Radii are measured on the horizontal plane only, because height has its own channel.
            var startOffset = ChangeEvent.CameraTransform.position - ChangeEvent.AttackerTransform.position;
            startOffset.y = 0;
            var endOffset = defaultCameraPosition - ChangeEvent.AttackerTransform.position;
            endOffset.y = 0;

            var startDistance = startOffset.magnitude;
            var endDistance = endOffset.magnitude;

            _motionController.Init(MotionType.UniformRetarded, 2, startDistance, endDistance, ChangeEvent.MoveTimes[2]);


            _motionController.Init(MotionType.UniformRetarded, 3, 0, 1, ChangeEvent.MoveTimes[3]);
        }

        public override void Tick(float deltaTime)
        {
            if (_motionController.IsAllMoveEnd)
            {
                // Load receives the camera transform before the state stops, so the final pose
                // comes from the stored default data rather than from the last channel step.
                _cameraDefaultData.Load(ChangeEvent.CameraTransform);
                Context.StopCameraMotionState();
            }
            else
            {
                _motionController.Tick(Time.deltaTime, ChangeEvent.ExcuteCountPerFrame);
                var height = _motionController.GetCurrentValue(0);
                var angle = _motionController.GetCurrentValue(1);
                var distance = _motionController.GetCurrentValue(2);
                var lookAtProgress = _motionController.GetCurrentValue(3);

                var angleEuler = new Vector3(0, angle, 0);
                // The camera is placed at yaw and radius around the attacker on the horizontal
                // plane, with height as an absolute world y.
                var horizontalPosition = ChangeEvent.AttackerTransform.position + Quaternion.Euler(angleEuler) * Vector3.forward * distance;
                ChangeEvent.CameraTransform.position = new Vector3
                {
                    x = horizontalPosition.x,
                    y = height,
                    z = horizontalPosition.z
                };

                // The blend runs opposite to the attacker state: the gaze starts on the attacker
                // and ends on CameraBornLookAtPoint.
                var lookAtPoint = Vector3.Lerp(ChangeEvent.AttackerTransform.position, ChangeEvent.CameraBornLookAtPoint, lookAtProgress);
                // Angles from GetLookAtEuler for the look-at point; they are limited below and
                // then applied as local angles.
                var eulerAngles = TransformHelper.GetLookAtEuler(ChangeEvent.CameraTransform, lookAtPoint);
                // Pitch and yaw are capped at the default pose's values. Angles are compared by
                // their signed difference, so a value that only wraps past 360 is not clamped.
                if (Mathf.DeltaAngle(_cameraDefaultData.Rotation.x, eulerAngles.x) > 0)
                {
                    // For example, with a default pitch of 30 and a computed pitch of 40,
                    // DeltaAngle is 10, so the pitch becomes 30. A computed 20 gives -10 and is
                    // kept.
                    eulerAngles.x = _cameraDefaultData.Rotation.x;
                }

                if (Mathf.DeltaAngle(_cameraDefaultData.Rotation.y, eulerAngles.y) > 0)
                {
                    eulerAngles.y = _cameraDefaultData.Rotation.y;
                }

                ChangeEvent.CameraTransform.localEulerAngles = eulerAngles;
            }
        }
    }
}
