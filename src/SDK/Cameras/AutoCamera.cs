/*
 * Moves a camera rig toward a target transform each LateUpdate, with the camera hung under a child
 * named Pivot. When a move time is set, the pose interpolates from a stored start pose by a
 * progress value running from 0 to 1, either uniformly or accelerating then decelerating.
 * Otherwise the rig chases the target each frame at the moveSpeed, turnSpeed and rollSpeed rates.
 * SetTarget records the rig's offset from the target, which StartToBack makes the destination.
 * ReplaceCamera swaps cameras and sets up the move, a look-at target and a follow time limit.
 */
namespace com.bribevex.SDK.Cameras
{
    using UnityEngine;
    using com.bribevex.Common;

    /// @class AutoCamera
    /// @brief 自动摄像机
    public partial class AutoCamera : MonoBehaviour 
    {
        /// @brief 最小追随的时间
        public const float MinFollowTimeInSeconds = 0.01f;
        
        /// @brief 根节点名称 
        private const string PivotName = "Pivot";

        /// @brief 内部维护二层节点
        private Transform _pivot;
        private Camera _camera;

        /// @brief 要追随的父节点
        [SerializeField] private Transform _target;

        /// @brief 逐渐开始镜头移动的移动
        [SerializeField] private float _totalMoveTimeInSeconds;        
        /// @brief 移动速度
        [SerializeField] private float _moveSpeed = 3f;
        /// @brief 转动速度
        [SerializeField] private float _turnSpeed = 1f;
        /// @brief 回正速度
        [SerializeField] private float _rollSpeed = 0.2f;
        /// @brief 是否跟踪斜坡
        [SerializeField] private bool _followTilt = true;
        /// @brief 转动时借鉴汽车方向盘的逻辑
        [SerializeField] private float _spinTurnLimit = 90f;

        /// @brief 看向的物体
        [SerializeField] private Transform _lookAtTarget;
        
        /// @brief 看向总时间
        [SerializeField] private float _totalLookAtTimeInSeconds = 0.5f;        

        /// @brief 正面视角
        private Vector3 _rollUp = Vector3.up;

        /// @brief 距离上个面的转动角度
        private float _lastFlatAngle;
        /// @brief 当前转动角度
        private float _currentTurnAmount;
        /// @brief 记录转动速度
        private float _turnSpeedVelocityChange;

        /// @brief 位置偏差
        private Vector3 _originalPositionOffset;
        /// @brief 转动偏差
        private Vector3 _originalEulerAngleOffset;
        /// @brief 是否准备返回
        private bool _isBackToOriginal;

        /// @brief 缓动加速度
        private float _processAcceleration;
        /// @brief 缓动速度
        private float _currentProcessSpeed;
        /// @brief 当前缓动进度
        private float _process;

        /// @brief 启动缓动时摄像机的位置
        private Vector3 _fromPosition;
        /// @brief 启动缓动时摄像机的旋转
        private Quaternion _fromRotation;

        /// @brief 镜头显示的剩余时间
        private float _followTimeInSeconds = -1f;
        /// @brief 看向剩余时间
        private float _lookAtTimeInSeconds = -1f;

        // -----------------------------------------------------------------------------------------
        private void Awake()
        {
            // Without a child named Pivot, _camera stays null; ReplaceCamera dereferences _pivot,
            // so it needs that child.
            _pivot = transform.Find(PivotName);
            if (null != _pivot)
            {
                _camera = _pivot.GetComponentInChildren<Camera>();
            }
        
            this.SetTarget(_target);

            if (_totalMoveTimeInSeconds > 0)
            {
                _processAcceleration = 0;
                _currentProcessSpeed = 1f / _totalMoveTimeInSeconds;
            }
        }   

        // -----------------------------------------------------------------------------------------
        // 替换摄像机
        // newCamera -- 新摄像机
        // target -- 目标节点
        // isFollowTargetImmediately - 立即对齐Target
        // moveTimeInSeconds -- 移动到下个位置的时间，参数为0时则直接更换
        // isMoveUniform -- 是否是匀速执行
        // followTimeInSeconds -- 跟随多久时间，而摄像机挂点依旧继续存在
        public void ReplaceCamera(Camera newCamera, Transform target = null, Transform lookAtTarget = null,
                                  bool isFollowTargetImmediately = false, float moveTimeInSeconds = 0.0f,
                                  bool isMoveUniform = false, float followTimeInSeconds = -1f)
        {
            if (_camera == newCamera)
            {
                return;
            }

            // 如果摄像机存在，那么销毁
            if (null != _camera)
            {
                // A MotionBlurEffects on the old camera is copied onto the new one before the old
                // camera's object is destroyed. With a null newCamera the old camera is only
                // destroyed, leaving the rig without a camera.
                var motionBlurEffects = _camera.GetComponent<MotionBlurEffects>();
                if (null != motionBlurEffects && null != newCamera)
                {
                    newCamera.gameObject.AddComponent<MotionBlurEffects>().Copy(motionBlurEffects);
                }
                
                DestroyImmediate(_camera.gameObject);
                _camera = null;
            }
            
            // 如果没有新摄像机，直接退出
            if (null == newCamera)
            {
                return;
            }

            // 计算摄像机挂点世界坐标矩阵
            TransformHelper.AlignChildByMoveParent(_pivot.transform, newCamera.transform);
            
            // 镜头精确对齐
            GameObjectHelper.SetActiveSilent(newCamera.gameObject, true);
            // The camera becomes the pivot's child with zero local position and rotation, so it
            // takes the pivot's pose exactly.
            newCamera.transform.parent = _pivot;
            newCamera.transform.localPosition = Vector3.zero;
            newCamera.transform.localEulerAngles = Vector3.zero;
            _camera = newCamera;

            // 配置镜头移动方式
            _totalMoveTimeInSeconds = moveTimeInSeconds;
            if (_totalMoveTimeInSeconds > 0)
            {
                if (!isMoveUniform)
                {
                    // For ease-in-out, speed grows during the first half and shrinks during the
                    // second, each half covering 0.5 of the progress, so acceleration = 2 * 0.5 /
                    // half². For example, 2 seconds gives half 1 and acceleration 1, and progress
                    // reaches 0.5 at speed 1 after 1 second and 1 at speed 0 after 2.
                    var half = _totalMoveTimeInSeconds * 0.5f;
                    var distance = 0.5f; // 0.75f-0.25f;
                    _processAcceleration = 2f * distance / (half * half);
                    _currentProcessSpeed = 0;
                }
                else
                {
                    _processAcceleration = 0;
                    _currentProcessSpeed = 1f / _totalMoveTimeInSeconds;
                }
            }
            
            // 设置目标
            if (null != target)
            {
                // _process and the start pose are reset only by SetTarget. Without a new target,
                // the easing carries on from its current progress and start pose.
                SetTarget(target);
            }

            // 设置看向的目标
            _lookAtTarget = lookAtTarget;
            _lookAtTimeInSeconds = _totalLookAtTimeInSeconds;
            if (isFollowTargetImmediately)
            {
                // Snapping needs a target, given here or earlier. Because the rig now matches the
                // target, the recorded offsets become zero, so a later return lands on the target
                // itself.
                transform.position = _target.position;
                transform.rotation = _target.rotation;
                
                _originalPositionOffset = transform.position - _target.position;
                _originalEulerAngleOffset = transform.rotation.eulerAngles - _target.rotation.eulerAngles;
                _fromPosition = transform.position;
                _fromRotation = transform.rotation;
            }

            // -1 means no time limit. Any other value counts down in UpdatePositionAndRotation.
            _followTimeInSeconds = followTimeInSeconds;
        }
        
        // -----------------------------------------------------------------------------------------
        // 设置追随目标
        public void SetTarget(Transform target)
        {
            _target = target;

            if (null == _target)
            {
                _originalPositionOffset = Vector3.zero;
                _originalEulerAngleOffset = Vector3.zero;

                return;
            }
            
            // The offsets are the rig's pose relative to the target, which StartToBack later
            // returns to. Rotation offsets are plain componentwise Euler differences.
            _originalPositionOffset = transform.position - _target.position;
            _originalEulerAngleOffset = transform.rotation.eulerAngles - _target.rotation.eulerAngles;

            _process = 0;
            _fromPosition = transform.position;
            _fromRotation = transform.rotation;
        }

        // -----------------------------------------------------------------------------------------
        // 开始返回
        public void StartToBack()
        {
            _isBackToOriginal = true;

            _process = 0;
            // The easing restarts from the current pose, at rest unless the move is uniform.
            _currentProcessSpeed = (_processAcceleration > 0 || _totalMoveTimeInSeconds <= 0) ? 0 : 1f / _totalMoveTimeInSeconds;
            _fromPosition = transform.position;
            _fromRotation = transform.rotation;
        }
        
        // -----------------------------------------------------------------------------------------
        // 返回到原始视角
        public void ResetCameraToOriginal()
        {
            transform.position = _originalPositionOffset + _target.position;
            transform.rotation = Quaternion.Euler(_originalEulerAngleOffset + _target.rotation.eulerAngles);
        }
        
        // -----------------------------------------------------------------------------------------
        // 马上与目标对齐
        public void FollowTargetImmediately()
        {
            if (null == _target)
            {
                return;
            }
            
            transform.position = _target.position;
            transform.rotation = _target.rotation;
        }

        // -----------------------------------------------------------------------------------------
        private void LateUpdate()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            var deltaTime = Time.deltaTime;
            
            UpdatePositionAndRotation();
            
            if (null != _lookAtTarget && null != _camera)
            {
                // While look-at time remains, the camera turns deltaTime / remaining of the way;
                // with 0.5 s left and a 0.1 s frame it covers 20%. Once the time is used up, or if
                // it was still -1 from before any ReplaceCamera call, the camera looks straight at
                // the target.
                _lookAtTimeInSeconds -= deltaTime;
                if (_lookAtTimeInSeconds <= 0)
                {
                    _camera.transform.LookAt(_lookAtTarget);
                }
                else
                {
                    var tempTargetRotation = Quaternion.LookRotation(_lookAtTarget.position - _camera.transform.position);
                    _camera.transform.rotation = Quaternion.Slerp(_camera.transform.rotation, tempTargetRotation, MathUtils.SafeDivideFloat(deltaTime, _lookAtTimeInSeconds));
                }
            }
        }

        // -----------------------------------------------------------------------------------------
        // 更新位置和旋转
        private void UpdatePositionAndRotation()
        {
        
            if (null == _target || !Application.isPlaying)
            {
                return;
            }

            var deltaTime = Time.deltaTime;

            // When the follow time runs out, the camera is detached to the scene root and the rig
            // is destroyed, so the camera outlives it. _camera must be set at that point.
            if (!MathUtils.IsEqual(_followTimeInSeconds, -1))
            {
                _followTimeInSeconds -= deltaTime;
                if (_followTimeInSeconds <= 0)
                {
                    _camera.transform.parent = null;

                    GameObjectHelper.Destroy(gameObject);
                    return;
                }
            }

            Vector3 fromPosition;
            Vector3 toPosition, toForward, toUp;
            Quaternion fromRotation;
            // In eased mode the position lerps from the start by _process. In chasing mode it
            // lerps from the current position by deltaTime * moveSpeed, so 0.02 s * 3 closes 6% of
            // the gap per frame.
            Calc(out fromPosition,out fromRotation,
                 out toPosition, out toForward, out toUp);

            if (_totalMoveTimeInSeconds > 0)
            {
                // 需要缓动一段时间
                if (_process >= 0 && _process < 1)
                {
                    // Progress speed rises below 0.5 and falls after it, and a speed that would
                    // drop below zero ends the move. Progress then holds at 1, keeping the rig at
                    // the goal until SetTarget or StartToBack resets it.
                    _currentProcessSpeed += _processAcceleration * deltaTime * (_process < 0.5f ? 1 : -1);
                    if (_currentProcessSpeed < 0)
                    {
                        _currentProcessSpeed = 0;
                        _process = 1;
                    }

                    _process += _currentProcessSpeed * deltaTime;
                    if (_process >= 1f)
                    {
                        _process = 1f;
                        _currentProcessSpeed = 0;
                    }
                }
            }
            else
            {
                // 计算增加的左右偏移量
                var flatAngle = Mathf.Atan2(toForward.x, toForward.z) * Mathf.Rad2Deg;
                // flatAngle is the target's yaw in degrees and turnAdjust its change per second.
                // InverseLerp from the limit down to 75% of it gives full turning at slow yaw
                // rates and none at fast ones. With limit 90, rates of 67.5 or less give 1, 90 or
                // more give 0, and 78.75 gives 0.5.
                if (_spinTurnLimit > 0f)
                {
                    var turnAdjust = Mathf.Abs(Mathf.DeltaAngle(_lastFlatAngle, flatAngle)) / deltaTime;
                    var targetTurnAmount = Mathf.InverseLerp(_spinTurnLimit, _spinTurnLimit * 0.75f, turnAdjust);
                    // The turn amount falls quickly (0.1 s) and recovers slowly (1 s), so the rig
                    // holds its heading while the target spins fast.
                    var smoothTime = _currentTurnAmount > targetTurnAmount ? .1f : 1f;

                    if (Application.isPlaying)
                    {
                        _currentTurnAmount = Mathf.SmoothDamp(_currentTurnAmount, targetTurnAmount,
                            ref _turnSpeedVelocityChange, smoothTime);
                    }
                    else
                    {
                        _currentTurnAmount = targetTurnAmount;
                    }
                }
                else
                {
                    _currentTurnAmount = 1;
                }
            
                _lastFlatAngle = flatAngle;
            }

            // 基于目标计算摄像机位置
            transform.position = Vector3.Lerp(fromPosition, toPosition,
                _totalMoveTimeInSeconds > 0
                    ? _process
                    : deltaTime * _moveSpeed);

            // 是否跟踪斜坡
            if (!_followTilt)
            {
                // Without tilt following, the look direction is flattened onto the horizontal
                // plane.
                toForward.y = 0;
                // If the target faces straight up or down, the rig's current forward is used
                // instead. The goal rotation is built with last frame's _rollUp, before _rollUp
                // moves toward the target's up, or resets to world up when rollSpeed is 0 or less.
                if (toForward.sqrMagnitude < float.Epsilon)
                {
                    toForward = transform.forward;
                }
            }

            // 补齐垂直向上的偏差
            var rollRotation = Quaternion.LookRotation(toForward, _rollUp);
        
            // 回正
            _rollUp = (_rollSpeed > 0)
                ? Vector3.Slerp(_rollUp, toUp,
                    _totalMoveTimeInSeconds > 0
                        ? _process
                        : deltaTime * _rollSpeed)
                : Vector3.up;
        
            // 目标旋转
            transform.rotation = Quaternion.Lerp(fromRotation, rollRotation,
                _totalMoveTimeInSeconds > 0
                    ? _process
                    : _currentTurnAmount * deltaTime * _turnSpeed);
        }        

        // -----------------------------------------------------------------------------------------
        // 计算起始位置、目标位置
        private void Calc(out Vector3 fromPosition, out Quaternion fromRotation, out Vector3 toPosition, out Vector3 toForward, out Vector3 toUp)
        {
            fromPosition = Vector3.zero;
            fromRotation =  Global.s_BornRotation;
            toPosition = Vector3.zero;
            toForward = Vector3.zero;
            toUp = Vector3.zero;
            
            if (null == _target)
            {
                return;
            }

            toPosition = _target.position;
            toForward = _target.forward;
            toUp = _target.up;

            fromPosition = transform.position;
            fromRotation = transform.rotation;
                
            // In eased mode the start is the pose stored by SetTarget or StartToBack, so each
            // frame's lerp by _process is measured from that fixed start rather than from the
            // moving current pose.
            if (_totalMoveTimeInSeconds > 0f)
            {
                fromPosition = _fromPosition;
                fromRotation = _fromRotation;
            }      
        
            // 返回到初始状态，需要直接设置最终结果
            if (_isBackToOriginal)
            {
                // The return goal is the target position plus the offset, with the target's
                // orientation plus the Euler offset. For example, target yaw 90 and offset yaw -30
                // give a goal facing yaw 60, and forward and up are rebuilt from that rotation.
                toPosition += _originalPositionOffset;

                var rotation = Quaternion.LookRotation(toForward, toUp).eulerAngles + _originalEulerAngleOffset;

                var calRotation = Quaternion.Euler(rotation);
                toForward = calRotation * Vector3.forward;
                toUp = calRotation * Vector3.up;
            }
        }        
    }
}
