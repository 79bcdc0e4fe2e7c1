/*
 * Drives the scene camera's special modes: switching between the single scene camera, a terrain
 * and tank camera pair, and an opening animator camera, plus an auto-camera rig, a prefab-borne
 * camera animation, a spline path walk, a motion state machine and a transform shake. Starting an
 * auto camera, animation, spline move or motion state first calls StopAllCamera, which ends all of
 * those and hides the opening camera, so only one runs at a time; shake has its own stop.
 * Prefab-based modes finish in load callbacks and keep their loaders for release on stop.
 * LateUpdate advances the auto camera's return timer and the current state.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.Curvy;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public partial class CameraMonoBehaviourHelper : MonoBehaviour
    {
        private GameObject TerrainCamera;
        private GameObject TankCamera;
        private Animator KaiChangCamera;
        private AutoCamera _autoCamera;
        private RInstancePrefabLoader _autoCameraLoader;
        /// <summary>
        /// Set once the return countdown has fired, so TickAutoCamera calls StartToBack at most
        /// once per auto camera; NewAutoCamera clears it.
        /// </summary>
        private bool _isStartToBack;
        private bool _isBackToOriginalPosition;
        /// <summary>
        /// Seconds left before the auto camera starts returning; TickAutoCamera counts it down.
        /// </summary>
        private float _backTimeInSeconds;
        private Animator _cameraAnimator;
        /// <summary>
        /// Parent the camera had before PlayCameraAnimator reparented it, restored when the
        /// animation stops or the loaded prefab has no Animator.
        /// </summary>
        private Transform _originalParent;
        private RInstancePrefabLoader _cameraAnimatorLoader;
        private SplineWalker _splineWalker;
        /// <summary>
        /// One reusable state instance per MoveStateType, built in InitCameraMotion.
        /// </summary>
        private Dictionary<MoveStateType, AbsCameraMotionState> _motionStates;
        private AbsCameraMotionState _currentState;
        private TransformShakeHelper _cameraShakeComponent;
        private RInstancePrefabLoader _cameraShakePrefabLoader;
        public Camera SceneCamera { get; private set; }

        /// <summary>
        /// The children Terrain_Camera, Tank_Camera and KaiChang_Camera (the last with an Animator)
        /// must exist; Transform.Find returns null otherwise and the next access throws. Motion
        /// states are built first so they exist before any state change.
        /// </summary>
        private void Awake()
        {
            InitCameraMotion();
            TerrainCamera = transform.Find("Terrain_Camera").gameObject;
            TankCamera = transform.Find("Tank_Camera").gameObject;
            KaiChangCamera = transform.Find("KaiChang_Camera").GetComponent<Animator>();
            SceneCamera = gameObject.GetComponent<Camera>();
            var terrainCamera = TerrainCamera.GetComponent<Camera>();
            var tankCamera = TankCamera.GetComponent<Camera>();
            // Both secondary cameras share the viewport rectangle supplied by the screen device.
            terrainCamera.rect = ManagerMediator.ScreenDevice.CameraRect;
            tankCamera.rect = ManagerMediator.ScreenDevice.CameraRect;

            GameObjectHelper.SetActiveSilent(TerrainCamera, false);
            GameObjectHelper.SetActiveSilent(TankCamera, false);
            CloseKaiChangCamera();
        }

        /// <summary>
        /// Runs after Update so the return timer and the motion state act on positions already set
        /// that frame.
        /// </summary>
        private void LateUpdate()
        {
            TickAutoCamera();
            TickCameraMotionState();
        }

        #region 镜头恢复
        /// <summary>
        /// Ends every exclusive mode; each stop call returns early when its mode is not running, so
        /// this can be called whatever is active.
        /// </summary>
        private void StopAllCamera()
        {
            DeleteAutoCamera();
            StopPlayCameraAnimator();
            CameraEndMove();
            StopCameraMotionState();
            CloseKaiChangCamera();
        }
        #endregion

        /// <summary>
        /// Hands rendering to the opening camera: the scene camera is disabled, both secondary
        /// cameras hidden and this transform reset through TransformHelper.
        /// </summary>
        public void SetKaiChangCamera()
        {
            this.SceneCamera.enabled = false;
            GameObjectHelper.SetActiveSilent(TerrainCamera, false);
            GameObjectHelper.SetActiveSilent(TankCamera, false);
            GameObjectHelper.SetActiveSilent(KaiChangCamera.gameObject, true);
            TransformHelper.Reset(transform);
        }
        public void KaiChangCameraPlay()
        {
            GameObjectHelper.SetActiveSilent(KaiChangCamera.gameObject, true);
            // Enabling the Animator starts the opening clip playing on the now-active object.
            KaiChangCamera.enabled = true;
        }
        public void CloseKaiChangCamera()
        {
            // Nothing to do when already hidden, so repeated calls from StopAllCamera skip the
            // rewind.
            if (!KaiChangCamera.gameObject.activeSelf)
                return;
            // Rewinds to the first frame of camera_kaichang before hiding, so the next time the
            // camera is shown it starts from the opening pose.
            AnimatorUtils.SetAnimationFirstFarme(KaiChangCamera, "camera_kaichang");
            GameObjectHelper.SetActiveSilent(KaiChangCamera.gameObject, false);
        }

        #region 镜头切换
        /// <summary>
        /// Single-camera mode: this object's Camera renders again, ManagerMediator.SceneCamera
        /// becomes the battle canvas's world camera and is unparented so it no longer follows a
        /// rig.
        /// </summary>
        public void SetSingleCamcar()
        {
            this.SceneCamera.enabled = true;
            GameObjectHelper.SetActiveSilent(TerrainCamera, false);
            GameObjectHelper.SetActiveSilent(TankCamera, false);
            Common.Singleton<Context.UI.UIModel>.Instance.BattleCanvas.worldCamera = ManagerMediator.SceneCamera;
            ManagerMediator.SceneCamera.transform.parent = null;
            CloseKaiChangCamera();
        }
        /// <summary>
        /// Split mode: terrain and tank cameras both render while this camera is disabled; the
        /// battle canvas uses the terrain camera for world-space UI.
        /// </summary>
        public void SetDoubleCamcar()
        {
            GameObjectHelper.SetActiveSilent(TerrainCamera, true);
            GameObjectHelper.SetActiveSilent(TankCamera, true);
            transform.GetComponent<Camera>().enabled = false;
            Common.Singleton<Context.UI.UIModel>.Instance.BattleCanvas.worldCamera = TerrainCamera.GetComponent<Camera>();
            CloseKaiChangCamera();
        }

        /// <summary>
        /// Same as SetDoubleCamcar except the tank camera stays hidden.
        /// </summary>
        public void SetSingleTerrainCamera()
        {
            GameObjectHelper.SetActiveSilent(TerrainCamera, true);
            GameObjectHelper.SetActiveSilent(TankCamera, false);
            transform.GetComponent<Camera>().enabled = false;
            Common.Singleton<Context.UI.UIModel>.Instance.BattleCanvas.worldCamera = TerrainCamera.GetComponent<Camera>();
            CloseKaiChangCamera();
        }
        #endregion

        #region 自动镜头
        /// <summary>
        /// Loads an auto-camera rig prefab and hands it a camera to drive. The back flags are
        /// stored before the target check, so a null target leaves them set while returning without
        /// loading. The rig arrives in the load callback, so _autoCamera stays null until then,
        /// which TickAutoCamera and DeleteAutoCamera treat as no rig.
        /// </summary>
        public void NewAutoCamera(string selectedAutoCameraResourcePath, Transform target, Transform lookAtTransform, bool isFollowTargetImmediately, float moveTimeInSeconds = 0, bool isMoveUniform = true, float followTimeInSeconds = -1, bool isBackToOriginalPosition = false, float backTimeInSeconds = 0, bool isCloneCamera = false)
        {
            StopAllCamera();
            _isBackToOriginalPosition = isBackToOriginalPosition;
            _backTimeInSeconds = backTimeInSeconds;
            _isStartToBack = false;
            if (null == target)
            {
                LogManager.LogError("Invalid auto camera target");
                return;
            }

            _autoCameraLoader = RInstancePrefabLoader.Load(selectedAutoCameraResourcePath, true, null, (loadResult, obj) =>
            {
                if (!loadResult || null == obj || !(obj is GameObject))
                {
                    LogManager.LogError("Can't instantiate auto camera ", selectedAutoCameraResourcePath);
                    return;
                }
                _autoCamera = ((GameObject)obj).GetComponentInChildren<AutoCamera>();
                if (null == _autoCamera)
                {
                    // A prefab without an AutoCamera has its loader released at once instead of
                    // being kept.
                    AbstractResourceLoader.Release(ref _autoCameraLoader);
                    LogManager.LogError("Can't get auto camera component from ", selectedAutoCameraResourcePath);
                    return;
                }
                Camera camera;
                // Clone mode: the current SDK scene camera is parked in SceneCameraTemp and
                // hidden, and a full copy of this GameObject, including this component, becomes
                // the SDK scene camera that the rig drives.
                if (isCloneCamera)
                {
                    ManagerMediator.SceneCameraTemp = UnitySDKManager.Instance.SceneCamera;
                    GameObjectHelper.SetActiveSilent(ManagerMediator.SceneCameraTemp.gameObject, false);
                    UnitySDKManager.Instance.SceneCamera = UnityEngine.Object.Instantiate(gameObject).GetComponent<Camera>();
                    camera = UnitySDKManager.Instance.SceneCamera;
                }
                else
                {
                    camera = this.GetComponent<Camera>();
                }

                _autoCamera.ReplaceCamera(camera, target, lookAtTransform, isFollowTargetImmediately, moveTimeInSeconds, isMoveUniform, followTimeInSeconds);
                Animator animator = _autoCamera.GetComponentInChildren<Animator>();
                if (null != animator)
                {
                    // Rebind resets the rig's Animator so its animation starts from its initial
                    // state.
                    animator.Rebind();
                }
            });
        }

        /// <summary>
        /// Removes any MotionBlurEffects at once with DestroyImmediate, such as one copied in by
        /// PlayCameraAnimator, so blur does not outlive the effect. With no rig yet, load pending
        /// or failed, only the loader is released.
        /// </summary>
        public void DeleteAutoCamera()
        {
            var blur = GetComponent<MotionBlurEffects>();
            if (null != blur)
            {
                DestroyImmediate(blur);
            }
            if (null == _autoCamera)
            {
                AbstractResourceLoader.Release(ref _autoCameraLoader);
                return;
            }
            if (_isBackToOriginalPosition)
            {
                // Snaps back only when the caller asked to return to the original position.
                _autoCamera.ResetCameraToOriginal();
            }
            _autoCamera = null;
            // Detaches from whatever parent the camera had so it no longer moves with the rig once
            // the rig's loader is released.
            TransformHelper.SetParentSilent(transform, null);
            AbstractResourceLoader.Release(ref _autoCameraLoader);
        }
        /// <summary>
        /// Entry point for callers holding only a Camera; does nothing when the camera is null or
        /// has no helper.
        /// </summary>
        public static void DeleteAutoCamera(Camera camera)
        {
            if (null == camera)
            {
                return;
            }
            var helper = camera.GetComponent<CameraMonoBehaviourHelper>();
            if (null == helper)
            {
                return;
            }
            helper.DeleteAutoCamera();
        }

        /// <summary>
        /// Counts _backTimeInSeconds down by frame time and calls StartToBack once. Example: a back
        /// time of 1.5 s at 60 fps lets about 90 frames pass before the call; a back time of 0
        /// fires on the first tick after the rig loads.
        /// </summary>
        private void TickAutoCamera()
        {
            if (_isStartToBack || !_isBackToOriginalPosition || null == _autoCamera)
            {
                return;
            }
            _backTimeInSeconds -= Time.deltaTime;
            if (_backTimeInSeconds > 0)
            {
                return;
            }
            _isStartToBack = true;
            if (null != _autoCamera)
            {
                _autoCamera.StartToBack();
            }

        }
        #endregion

        #region Look At
        /// <summary>
        /// CameraLookAt then turns this camera toward lookAtTarget each LateUpdate until
        /// CameraStopLookAt removes that component.
        /// </summary>
        public void CameraStartToLookAt(Transform lookAtTarget)
        {
            GameObjectHelper.TouchComponent<CameraLookAt>(gameObject).SetTarget(lookAtTarget);
        }
        public void CameraStopLookAt()
        {
            GameObjectHelper.RemoveComponent<CameraLookAt>(gameObject);
        }
        #endregion

        #region
        /// <summary>
        /// Plays a camera animation from a prefab spawned at the camera's current pose: this camera
        /// is reparented into the prefab so the prefab's Animator moves it, and
        /// StopPlayCameraAnimator is scheduled after animatorTime seconds.
        /// </summary>
        public void PlayCameraAnimator(string cameraAnimatorResourcePath, float animatorTime)
        {
            StopAllCamera();

            _cameraAnimatorLoader = RInstancePrefabLoader.Load(cameraAnimatorResourcePath, true, null, transform.position, transform.rotation, (loadResult, obj) =>
            {
                if (!loadResult || null == obj || !(obj is GameObject))
                {
                    AbstractResourceLoader.Release(ref _cameraAnimatorLoader);
                    LogManager.LogError("找不到动画", cameraAnimatorResourcePath);
                    return;
                }

                // Saved before reparenting so stop or failure can put the camera back.
                _originalParent = transform.parent;
                var clone = ((GameObject)obj).GetComponentInChildren<Camera>();
                // If the prefab has its own Camera, this camera takes its place under the same
                // parent, copies its motion blur, and that Camera's object is destroyed so only
                // one camera renders.
                if (null != clone)
                {
                    TransformHelper.SetParentSilent(transform, clone.transform.parent);
                    MotionBlurEffects blur = clone.gameObject.GetComponent<MotionBlurEffects>();
                    if (null != blur)
                    {
                        gameObject.AddComponent<MotionBlurEffects>().Copy(blur);
                    }

                    DestroyImmediate(clone.gameObject);
                }
                else
                {
                    TransformHelper.SetParentSilent(transform, ((GameObject)obj).transform);
                }
                _cameraAnimator = ((GameObject)obj).GetComponentInChildren<Animator>();
                // Without an Animator nothing would move the camera, so the parent is restored and
                // the load abandoned.
                if (null == _cameraAnimator)
                {
                    TransformHelper.SetParentSilent(transform, _originalParent);
                    AbstractResourceLoader.Release(ref _cameraAnimatorLoader);
                    LogManager.LogError("Not found Animator");
                    return;
                }
                _cameraAnimator.Rebind();

                // Scheduled by method name; renaming StopPlayCameraAnimator would silently drop
                // the timed end.
                Invoke("StopPlayCameraAnimator", animatorTime);
            });
        }
        /// <summary>
        /// Ends the animation either from the timer or early from StopAllCamera; with no animator
        /// or no loader it only releases whatever loader exists.
        /// </summary>
        private void StopPlayCameraAnimator()
        {
            if (null == _cameraAnimator || _cameraAnimatorLoader == null)
            {
                AbstractResourceLoader.Release(ref _cameraAnimatorLoader);
                return;
            }
            // Needed when stopped early, so the pending timed call does not fire later.
            CancelInvoke("StopPlayCameraAnimator");
            // Evaluates the Animator with zero elapsed time so the camera holds the animation's
            // current pose before it is unparented.
            _cameraAnimator.Update(0);
            TransformHelper.SetParentSilent(transform, _originalParent);
            _cameraAnimatorLoader.Release();
        }
        #endregion

        #region
        /// <summary>
        /// Moves the camera along a spline from its current local position toward a destination
        /// given as a position, a Transform and an offset. StopAllCamera runs before the null
        /// check, so a null spline still stops other modes and then does nothing.
        /// </summary>
        public void CameraMove(CurvySpline wayCurvySpline, bool isUniform, MoveSpeedType moveSpeedType, float moveSpeedParam, CurvyInterpolation curvyInterpolation = CurvyInterpolation.TCB, bool isRefreshToAimedTarget = false, Vector3 aimedTargetPosition = new Vector3(), Transform aimedTargetTransform = null, Vector3 offset = new Vector3(), Action endAction = null)
        {
            StopAllCamera();

            if (null == wayCurvySpline)
            {
                return;
            }

            // The spline is placed under the actor root at the camera's local position and given
            // that position as its source.
            wayCurvySpline.transform.parent = ManagerMediator.ActorObjectManager.RootTransform;
            wayCurvySpline.transform.localPosition = transform.localPosition;
            wayCurvySpline.Interpolation = curvyInterpolation;
            wayCurvySpline.SourcePosition = transform.localPosition;
            wayCurvySpline.DestPosition = aimedTargetPosition;
            wayCurvySpline.DestTransform = aimedTargetTransform;
            wayCurvySpline.DestOffset = offset;
            // Only when asked does the spline reshape itself toward the aimed target.
            if (isRefreshToAimedTarget)
                wayCurvySpline.RefreshToAimedTarget();
            CameraStartMove(wayCurvySpline, isUniform, moveSpeedType, moveSpeedParam, endAction);
        }

        /// <summary>
        /// Stops a spline walk. endAction runs first, even when no walk is active. The spline is
        /// detached from its parent and destroyed unless isDestroySpline is false, in which case it
        /// survives unparented.
        /// </summary>
        public void CameraEndMove(bool isDestroySpline = true, System.Action endAction = null)
        {
            if (null != endAction)
            {
                endAction();
            }
            if (null == _splineWalker)
            {
                // Falls back to a SplineWalker already on this object when the field was cleared.
                _splineWalker = transform.GetComponent<SplineWalker>();
            }
            if (null == _splineWalker)
            {
                return;
            }

            _splineWalker.enabled = false;
            if (null == _splineWalker.Spline)
            {
                return;
            }
            _splineWalker.Spline.transform.parent = null;
            if (isDestroySpline)
            {
                GameObjectHelper.Destroy(_splineWalker.Spline.gameObject);
            }
            _splineWalker.Spline = null;
            _splineWalker = null;
        }
        /// <summary>
        /// Configures the SplineWalker on this object for one run. moveSpeedParam is a walk
        /// duration for FixedTime and a speed for Speed; any other MoveSpeedType leaves both values
        /// as they were.
        /// </summary>
        private void CameraStartMove(CurvySpline wayCurvySpline, bool isUniform, MoveSpeedType moveSpeedType, float moveSpeedParam, System.Action endAction = null)
        {
            if (null == wayCurvySpline)
            {
                return;
            }
            _splineWalker = GameObjectHelper.TouchComponent<SplineWalker>(gameObject);
            if (null == _splineWalker)
            {
                return;
            }

            _splineWalker.enabled = true;
            _splineWalker.SetOrientation = false;
            _splineWalker.Spline = wayCurvySpline;
            _splineWalker.MoveUniform = isUniform;
            _splineWalker.MoveSpeedType = moveSpeedType;
            switch (moveSpeedType)
            {
                case MoveSpeedType.FixedTime:
                    _splineWalker.WalkTime = moveSpeedParam;
                    break;
                case MoveSpeedType.Speed:
                    _splineWalker.Speed = moveSpeedParam;
                    break;
            }
            // When the walk finishes, the spline is destroyed and the caller's endAction runs via
            // CameraEndMove.
            _splineWalker.EndAction = () =>
            {
                CameraEndMove(true, endAction);
            };
            // Speed is recalculated and the walker reset only after spline, mode and parameter are
            // set, so both use the new values.
            _splineWalker.ReCalcSpeed();
            _splineWalker.Reset();
        }

        /// <summary>
        /// None maps to null so that type means no active state; a MoveStateType missing from this
        /// table makes ChangeCameraMotionState throw KeyNotFoundException. Each state gets this
        /// helper as its context.
        /// </summary>
        private void InitCameraMotion()
        {
            _motionStates = new Dictionary<MoveStateType, AbsCameraMotionState>
            {
                {MoveStateType.None,null },
                {MoveStateType.BigEntrance,new BigEntranceState(this)},
                {MoveStateType.Attacter,new AttacterTeXieState(this)},
                {MoveStateType.BulletFly,new BulletFlyState(this)},
                {MoveStateType.Defender,new DefenderTeXieState(this)},
            };
        }

        /// <summary>
        /// 启用镜头动作状态
        /// </summary>
        /// <param name="stateType">动作状态类型</param>
        /// <param name="changeEvent">动作状态外部事件</param>
        public void ChangeCameraMotionState(MoveStateType stateType, ICameraMotionStateEvent changeEvent = null)
        {
            StopAllCamera();

            // After StopAllCamera this is always null, so the old state's OnExit runs once, inside
            // StopCameraMotionState.
            if (_currentState != null)
            {
                _currentState.OnExit();
            }

            // The same instance is reused each time this type is entered.
            _currentState = _motionStates[stateType];

            if (_currentState != null)
            {
                _currentState.Enter(changeEvent);
            }
        }

        /// <summary>
        /// 停止Cameral动作状态
        /// </summary>
        public void StopCameraMotionState()
        {
            // In the base state OnExit fires the event's exit callback, so stopping also notifies
            // whoever started the state.
            if (_currentState != null)
            {
                _currentState.OnExit();
            }

            _currentState = null;
        }

        /// <summary>
        /// 执行Cameral动作状态
        /// </summary>
        private void TickCameraMotionState()
        {
            if(_currentState == null)
            {
                return;
            }
            // The state receives this frame's elapsed seconds.
            _currentState.Tick(Time.deltaTime);
        }
        #endregion

        #region 镜头震动
        /// <summary>
        /// Starts a transform shake for shakeTime seconds. Any running shake is stopped first; a
        /// shakeTime of zero or less leaves it stopped. Shake settings come from a prefab loaded
        /// through a callback, so Start can run before they are applied.
        /// </summary>
        public void PlayCameraShake(string cameraShakeResourcePath, float shakeTime)
        {
            StopPlayCameraShake();
            if (shakeTime <= 0)
            {
                return;
            }

            _cameraShakeComponent = GameObjectHelper.TouchComponent<TransformShakeHelper>(gameObject);
            _cameraShakePrefabLoader = TransformHelper.LoadComponentFromPrefab<TransformShakeHelper>(cameraShakeResourcePath, (shakeComponent) =>
            {
                _cameraShakeComponent.Load(shakeComponent);

            });
            _cameraShakeComponent.Start();

            // Scheduled by method name, like the animator stop.
            this.Invoke("StopPlayCameraShake", shakeTime);
        }
        private void StopPlayCameraShake()
        {
            // With no active shake it returns before removing the component or the prefab
            // instance.
            if (null == _cameraShakeComponent || !_cameraShakeComponent.IsShake)
            {
                return;
            }

            _cameraShakeComponent.Stop();
            GameObjectHelper.RemoveComponent<TransformShakeHelper>(gameObject);
            // Cancels the timer when stopped early by a new PlayCameraShake.
            CancelInvoke("StopPlayCameraShake");
            if (null != _cameraShakePrefabLoader && null != _cameraShakePrefabLoader.InstanceAsset)
            {
                // Destroys the prefab instance that supplied the shake settings.
                GameObjectHelper.Destroy(_cameraShakePrefabLoader.InstanceAsset.gameObject);
            }
        }
        #endregion

        /// <summary>
        /// Keys of _motionStates; each value needs an entry in InitCameraMotion.
        /// </summary>
        public enum MoveStateType
        {
            None = 0,
            Attacter = 1,
            Defender = 2,
            BigEntrance = 3,
            BulletFly = 4,
        }
    }
}
