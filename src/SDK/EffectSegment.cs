/*
 * Plays one configured effect, described by an EffectDatabase, on an actor or a transform, with a
 * delay and a limited lifetime. Play resets the timers and resolves the parent and owning actor;
 * either Play itself or Tick, once the delay has run out, starts the Emit coroutine. Emit waits
 * for EffectManager to spawn the object, placing one copy on each gas-vent point or a single copy
 * according to the effect type. Tick counts down the delay, then the duration, then calls Stop
 * with fading, and keeps follow-type effects on their body points. Stop and Emit share the
 * _isNeedDestroy flag, so a Stop that arrives while a spawn is still loading is carried out once
 * loading completes.
 */
#region U3D

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.UI;

#endregion

namespace com.bribevex.SDK
{
    /// <summary>
    ///     特效数据结构
    /// </summary>
    [System.Serializable]
    public sealed class EffectSegment : ICopyInterface
    {
        #region Variable Prototype

        #region Private Field

        /// <summary>
        /// 特效的游戏对象
        /// </summary>
        private GameObject _effectGameObject;

        /// <summary>
        /// 延迟时间，单位：秒
        /// </summary>
        private float _delayTimeInSeconds;

        /// <summary>
        /// 持续时间，单位：秒
        /// </summary>
        private float _durationTimeInSeconds;

        /// <summary>
        /// 所属身体点位的Transform
        /// </summary>
        private Transform _bodyPointTransform;

        /// <summary>
        /// Set by Stop and cleared when Stop actually releases an object; while still true after a
        /// load, Emit knows a Stop came in during the wait and releases the new object.
        /// </summary>
        private bool _isNeedDestroy;
        #endregion

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// 构造函数
        /// </summary>
        public EffectSegment()
        {
            // Also resets the effect data and both lists, which field initializers have already
            // created by the time the constructor body runs.
            Clear();
        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        private EffectSegment(EffectSegment old)
        {
            // Only the effect data is deep-copied; every other field keeps its C# default, since
            // Clear is not run on this path.
            EffectDatabaseValue = old.EffectDatabaseValue.DeepCopy() as EffectDatabase;
        }

        #endregion

        #region Property

        /// <summary>
        /// 是否已经开始了
        /// </summary>
        public bool IsPlaying
        {
            get; set;
        }

        /// <summary>
        ///     特效的层级
        /// </summary>
        public int Layer
        {
            get; set;
        }

        /// <summary>
        /// 特效的层级是否要通过谁指定
        /// </summary>
        public bool IsSetLayerByParent
        {
            get; set;
        }

        /// <summary>
        ///     发射此特效的英雄的GUID，如果为GUID.InValid，则代表是场景中的装饰物
        /// </summary>
        public ulong SourceActorGuid
        {
            // Reset by Clear and Stop to ulong.MaxValue; Play can overwrite it from a PrefabHelper
            // found on the parent.
            get; set;
        }

        /// <summary>
        ///     特效所属控制器控制器
        /// </summary>
        private IActorController SourceActorController
        {
            // Looked up again on each access, so it can turn null between two uses when the actor
            // goes away.
            get
            {
                return ManagerMediator.ActorObjectManager.GetObjectByGUID(SourceActorGuid);
            }
        }

        /// <summary>
        ///     父节点（挂在哪个对象下）
        /// </summary>
        public Transform ParentTransform
        {
            get; set;
        }

        public object ShallowCopy()
        {
            // MemberwiseClone shares the same EffectDatabase and the same two lists with the
            // original, so changes through either copy show in both.
            return MemberwiseClone();
        }

        public object DeepCopy()
        {
            // Unlike ShallowCopy, this gives the copy its own EffectDatabase.
            return new EffectSegment(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     清理
        /// </summary>
        public void Clear()
        {
            _isNeedDestroy = false;
            EffectDatabaseValue.Clear();
            IsPlaying = false;
            Layer = 0;
            IsSetLayerByParent = true;
            SourceActorGuid = ulong.MaxValue;
            _effectGameObject = null;
            _delayTimeInSeconds = 0f;
            _durationTimeInSeconds = 0f;
            ParentTransform = null;
            _bodyPointTransform = null;
            _multipleModelPointGameObjects.Clear();
            _multipleModelPointbodyPointTransforms.Clear();
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="trans">播放特效的父节点，如果没有，可以设置为null</param>
        public void Play(Transform trans)
        {
            // A new Play withdraws any pending Stop, so an object still being loaded is kept.
            _isNeedDestroy = false;
            _delayTimeInSeconds = EffectDatabaseValue.DelayTime;
            _durationTimeInSeconds = EffectDatabaseValue.DurationTime;
            if (IsPlaying)
            {
                // Restarting while already playing adds one frame's delta to the delay: with
                // DelayTime 0 and a delta of 0.016, the delay becomes 0.016, so Emit is not
                // started here and Tick starts it on a later frame.
                _delayTimeInSeconds += Time.deltaTime;
            }
            IsPlaying = true;

            // Play(null) keeps the parent already set, while a non-null argument always replaces
            // it.
            if (ParentTransform == null || trans != null)
            {
                ParentTransform = trans;
            }

            if (ParentTransform != null)
            {
                // A PrefabHelper on the parent supplies the owning actor's guid, overriding
                // whatever guid was set before.
                PrefabHelper helper = ParentTransform.gameObject.GetComponent<PrefabHelper>();
                if (null != helper)
                {
                    SourceActorGuid = helper.Guid;
                }
            }
            if (GUID.IsValid(SourceActorGuid))
            {
                if (ManagerMediator.ActorObjectManager.GetObjectByGUID(SourceActorGuid) is UI3DTankActorController
                    && EffectDatabaseValue.EffectResourcePath.Contains("FX_Buff_Track"))
                {
                    LogManager.LogError("ui effect ", EffectDatabaseValue.EffectResourcePath);
                }
            }

            // With no delay, emitting starts at once; otherwise Tick counts the delay down and
            // starts Emit itself.
            if (_delayTimeInSeconds <= 0F)
            {
                ContextEntranceUtils.StaticStartCoroutine(Emit());
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop(bool isFadeOut)
        {
            _isNeedDestroy = true;
            // Calling Stop twice is harmless: the second call finds nothing playing and no object,
            // and only sets the pending-stop flag.
            if (!IsPlaying && null == _effectGameObject)
            {
                return;
            }
            IsPlaying = false;
            if (null != _effectGameObject)
            {
                if (SourceActorController != null)
                {
                    // The release goes through the actor when there is one, else straight to
                    // EffectManager; a fade happens only when both the caller and the effect data
                    // ask for it.
                    SourceActorController.RemoveEffect(_effectGameObject, (isFadeOut && EffectDatabaseValue.IsFadeOut));
                }
                else
                {
                    ManagerMediator.EffectManager.HideEffect(_effectGameObject, (isFadeOut && EffectDatabaseValue.IsFadeOut));
                }
                // Clearing the flag here marks the stop as done; it stays true only when there was
                // nothing yet to release.
                _isNeedDestroy = false;
                _effectGameObject = null;
            }
            _bodyPointTransform = null;
            if (_multipleModelPointGameObjects != null)
            {
                for (int i = 0; i < _multipleModelPointGameObjects.Count; i++)
                {
                    if (SourceActorController != null)
                    {
                        SourceActorController.RemoveEffect(_multipleModelPointGameObjects[i],
                            (isFadeOut && EffectDatabaseValue.IsFadeOut));
                    }
                    else
                    {
                        ManagerMediator.EffectManager.HideEffect(_multipleModelPointGameObjects[i],
                            (isFadeOut && EffectDatabaseValue.IsFadeOut));
                    }
                }
                _multipleModelPointGameObjects.Clear();
            }
            _multipleModelPointbodyPointTransforms.Clear();
            // Reset last, because SourceActorController is looked up from this guid by every
            // release call above.
            SourceActorGuid = ulong.MaxValue;
        }

        #endregion

        #region Private Methods

        public IEnumerator PreloadAsync()
        {
            yield return ManagerMediator.EffectManager.PreloadAsync(EffectDatabaseValue.EffectResourcePath);
        }

        public IEnumerator PreloadShowAsync()
        {
            // Keeps the spawned object so PreloadHide can give it back to the pool.
            yield return ManagerMediator.EffectManager.CreateAsync(EffectDatabaseValue.EffectResourcePath, go => { _effectGameObject = go; });
        }

        public void PreloadHide()
        {
            if (null == _effectGameObject)
            {
                return;
            }
            // Returns the preloaded copy to its pool at once, with no fade.
            ManagerMediator.EffectManager.HideEffect(_effectGameObject, false);
        }

        /// <summary>
        /// 发射效果
        /// </summary>
        private IEnumerator Emit()
        {
            // An EffectType outside the enum's defined values makes Emit do nothing.
            if (!TypeUtils.IsEnumDefined(EffectDatabaseValue.EffectType))
            {
                yield break;
            }
            if (null != _effectGameObject)
            {
                // Stop releases the old object but also resets the guid and IsPlaying, so both are
                // saved and put back for the new emit.
                ulong sourceActorGuid = SourceActorGuid;
                Stop(false);
                SourceActorGuid = sourceActorGuid;
                IsPlaying = true;
            }
            // Gas-vent effects attached to an actor get one copy on each of the model's gas-vent
            // points; every other case takes the single-object branch below.
            if (EffectDatabaseValue.EffectType != EffectType.BornInWorld && EffectDatabaseValue.EffectType != EffectType.BindToTransform
                && EffectDatabaseValue.BodyPoint == BodyPoint.FX_GasVent && SourceActorController != null
                && SourceActorController.IActor != null && null != SourceActorController.IActor.ModelHelper
                && SourceActorController.IActor.ModelHelper.GasVentModelPoints != null)
            {
                _effectGameObject = null;
                _bodyPointTransform = null;
                _multipleModelPointGameObjects.Clear();
                _multipleModelPointbodyPointTransforms.Clear();
                int gas_vent_count = SourceActorController.IActor.ModelHelper.GasVentModelPoints.Count;
                for (int i = 0; i < gas_vent_count; i++)
                {
                    // The actor is looked up again after each wait, since it can go away while a
                    // copy is loading.
                    if (SourceActorController == null || SourceActorController.IActor == null || 
                        null == SourceActorController.IActor.ModelHelper || SourceActorController.IActor.ModelHelper.GasVentModelPoints == null)
                    {
                        continue;
                    }
                    var tmp_parent_transform = SourceActorController.IActor.ModelHelper.GasVentModelPoints[i];
                    if (null == tmp_parent_transform)
                    {
                        continue;
                    }
                    var isCompleted = false;
                    GameObject tempEffectGameObject = null;
                    ContextEntranceUtils.StaticStartCoroutine(ManagerMediator.EffectManager.CreateAsync(EffectDatabaseValue.EffectResourcePath, go =>
                    {
                        isCompleted = true;
                        tempEffectGameObject = go;
                    }));
                    // Polls once per frame until CreateAsync hands over the spawned object.
                    while (!isCompleted)
                    {
                        yield return null;
                    }
                    if (tempEffectGameObject == null)
                    {
                        continue;
                    }
                    // The segment was stopped or cleared during the load without a pending stop,
                    // so this copy is sent back and no more are made.
                    if (!IsPlaying && !_isNeedDestroy)
                    {
                        ManagerMediator.EffectManager.HideEffect(tempEffectGameObject, false);
                        yield break;
                    }
                    // Kept hidden until the nested Emit has placed it; EffectManager.Play at the
                    // end of that call shows it.
                    GameObjectHelper.SetActiveSilent(tempEffectGameObject, false);
                    Emit(tempEffectGameObject, tmp_parent_transform);
                    if (null == _effectGameObject)
                    {
                        // The first copy becomes the main object and its point the main body
                        // point; later copies go to the two parallel lists, index by index.
                        _effectGameObject = tempEffectGameObject;
                        _bodyPointTransform = tmp_parent_transform;
                        // A Stop that came in during loading releases the first copy here. Clear
                        // then empties the lists, and later loop passes release their copies.
                        if (_isNeedDestroy)
                        {
                            Stop(false);
                            Clear();
                        }
                    }
                    else
                    {
                        _multipleModelPointGameObjects.Add(tempEffectGameObject);
                        _multipleModelPointbodyPointTransforms.Add(tmp_parent_transform);
                    }
                }
            }
            else
            {
                var isCompleted = false;
                ContextEntranceUtils.StaticStartCoroutine(ManagerMediator.EffectManager.CreateAsync(EffectDatabaseValue.EffectResourcePath, go =>
                {
                    isCompleted = true;
                    _effectGameObject = go;
                }));
                while (!isCompleted)
                {
                    yield return null;
                }
                // A Stop during loading gets the new object released here and the segment reset.
                if (_isNeedDestroy)
                {
                    Stop(false);
                    Clear();
                    yield break;
                }
                if (_effectGameObject == null)
                {
                    yield break;
                }
                GameObjectHelper.SetActiveSilent(_effectGameObject, false);
                if (EffectDatabaseValue.EffectType != EffectType.BindToTransform
                    && EffectDatabaseValue.EffectType != EffectType.BornInWorld
                    && TypeUtils.IsEnumDefined(EffectDatabaseValue.BodyPoint))
                {
                    // The body point comes from the actor model when there is an actor, else from
                    // the parent's hierarchy; when neither yields one, the parent itself is used.
                    _bodyPointTransform = SourceActorController != null
                        ? (Transform) SourceActorController.GetModelPointTransform(EffectDatabaseValue.BodyPoint)
                        : (ParentTransform != null ? TransformHelper.GetBodyPointTransform(ParentTransform, EffectDatabaseValue.BodyPoint) : null);
                }
                if (null == _bodyPointTransform)
                {
                    _bodyPointTransform = ParentTransform;
                }

                Emit(_effectGameObject, _bodyPointTransform);
            }
            if (null == _effectGameObject)
            {
                yield break;
            }
            var lifeTimeHelper = _effectGameObject.GetComponent<LifeTimeHelper>();
            if (null == lifeTimeHelper)
            {
                yield break;
            }
            // The lifetime helper caps the duration: a DurationTime of 3 with a lifetime of 2
            // gives 2, and a DurationTime of 0 with a lifetime of 1.5 gives 1.5.
            if (_durationTimeInSeconds <= 0F || lifeTimeHelper.LifeTimeInSeconds < _durationTimeInSeconds)
            {
                _durationTimeInSeconds = lifeTimeHelper.LifeTimeInSeconds;
            }
        }

        private void Emit(GameObject effectGameObject, Transform parentTransform)
        {
            if (null == effectGameObject)
            {
                return;
            }
            if (SourceActorController != null)
            {
                // Registers the object with the owning actor, which Stop later uses to release it
                // through RemoveEffect.
                SourceActorController.AddEffect(effectGameObject);
            }

            int layer;
            if (SourceActorController != null)
            {
                // The layer is taken from the actor's own object, else from the parent, else layer
                // 0.
                layer = SourceActorController.IActor.Transform.gameObject.layer;
            }
            else
            {
                layer = ParentTransform != null ? ParentTransform.gameObject.layer : 0;
            }
            GameObjectHelper.SetLayer(effectGameObject.gameObject, layer);

            switch (EffectDatabaseValue.EffectType)
            {
                case EffectType.BindToBodyPoint:
                    if (null != parentTransform)
                    {
                        // Attached effects become children of the point and take the offset,
                        // rotation and scale in local space.
                        TransformHelper.SetParentSilent(effectGameObject.transform, parentTransform, false);
                        GameObjectHelper.Normalize(effectGameObject);
                        effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;
                        effectGameObject.transform.localEulerAngles = EffectDatabaseValue.RotationEulerAngle;
                    }
                    else
                    {
                        LogManager.LogError("There is no body point[", EffectDatabaseValue.BodyPoint.ToString());
                    }
                    break;
                case EffectType.FollowBodyPoint:
                    // Follow effects sit under the UI canvas or the effect root, not under the
                    // body point; Tick keeps moving them to it.
                    TransformHelper.SetParentSilent(effectGameObject.transform, EffectDatabaseValue.IsUIEffect ? Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform : ManagerMediator.EffectManager.RootTransform, false);
                    GameObjectHelper.Normalize(effectGameObject);
                    if (null != parentTransform)
                    {
                        if (EffectDatabaseValue.IsUIEffect)
                        {
                            // UI effects are first placed at the offset under the point, then
                            // moved under the canvas and given a z of 0.
                            TransformHelper.SetParentSilent(effectGameObject.transform, parentTransform, false);
                            GameObjectHelper.Normalize(effectGameObject);
                            effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;

                            TransformHelper.SetParentSilent(effectGameObject.transform, Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform);
                            effectGameObject.transform.localPosition = new Vector3(effectGameObject.transform.localPosition.x, effectGameObject.transform.localPosition.y, 0);
                        }
                        else
                        {
                            // The point's world position, rotation and scale plus the offsets are
                            // written onto the object under the root; Tick repeats the same writes
                            // for follow effects.
                            effectGameObject.transform.localPosition = parentTransform.position + EffectDatabaseValue.PositionOffset;
                            effectGameObject.transform.eulerAngles = parentTransform.eulerAngles + EffectDatabaseValue.RotationEulerAngle;
                            effectGameObject.transform.localScale = Vector3.Scale(parentTransform.localScale, EffectDatabaseValue.EffectScale);
                        }

                    }
                    else
                    {
                        LogManager.LogError("There is no body point[", EffectDatabaseValue.BodyPoint.ToString());
                    }
                    break;
                case EffectType.BornInBodyPoint:
                    // Placed in the same way as a follow effect, but Tick does not move it
                    // afterwards, so it stays where it spawned.
                    TransformHelper.SetParentSilent(effectGameObject.transform, EffectDatabaseValue.IsUIEffect ? Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform : ManagerMediator.EffectManager.RootTransform, false);
                    GameObjectHelper.Normalize(effectGameObject);
                    if (null != parentTransform)
                    {
                        if (EffectDatabaseValue.IsUIEffect)
                        {
                            TransformHelper.SetParentSilent(effectGameObject.transform, parentTransform, false);
                            GameObjectHelper.Normalize(effectGameObject);
                            effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;

                            TransformHelper.SetParentSilent(effectGameObject.transform, Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform);
                            effectGameObject.transform.localPosition = new Vector3(effectGameObject.transform.localPosition.x, effectGameObject.transform.localPosition.y, 0);
                        }
                        else
                        {
                            effectGameObject.transform.localPosition = parentTransform.position + EffectDatabaseValue.PositionOffset;
                            effectGameObject.transform.eulerAngles = parentTransform.eulerAngles + EffectDatabaseValue.RotationEulerAngle;
                            effectGameObject.transform.localScale = Vector3.Scale(parentTransform.localScale, EffectDatabaseValue.EffectScale);
                        }
                    }
                    else
                    {
                        LogManager.LogError("There is no body point[", EffectDatabaseValue.BodyPoint.ToString());
                    }
                    break;
                case EffectType.BindToTransform:
                    if (null != parentTransform)
                    {
                        // Here scale is set straight from the effect data, not multiplied by the
                        // parent's scale.
                        TransformHelper.SetParentSilent(effectGameObject.transform, parentTransform, false);
                        GameObjectHelper.Normalize(effectGameObject);
                        effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;
                        effectGameObject.transform.localEulerAngles = EffectDatabaseValue.RotationEulerAngle;
                        effectGameObject.transform.localScale = EffectDatabaseValue.EffectScale;
                    }
                    else
                    {
                        LogManager.LogError("There is no parent transform");
                    }
                    break;
                case EffectType.BornInWorld:
                    // World effects ignore the body point and place the object by the data's
                    // offset alone.
                    TransformHelper.SetParentSilent(effectGameObject.transform, EffectDatabaseValue.IsUIEffect ? Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform : ManagerMediator.EffectManager.RootTransform, false);
                    effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;
                    effectGameObject.transform.eulerAngles = EffectDatabaseValue.RotationEulerAngle;
                    effectGameObject.transform.localScale = EffectDatabaseValue.EffectScale;
                    break;
            }

            // 播放摄像机震动
            if (!string.IsNullOrEmpty(EffectDatabaseValue.CameraShakeResourcePath))
            {
                // The camera shake is started on every placement, once per copy when there are
                // several gas-vent copies.
                GameObjectHelper.TouchComponent<SDK.Cameras.CameraMonoBehaviourHelper>(ManagerMediator.SceneCamera.gameObject)
                    .PlayCameraShake(EffectDatabaseValue.CameraShakeResourcePath, EffectDatabaseValue.CameraShakeTime);
            }

            // Activates the object and starts its particles only after placement, so it first
            // appears in its final spot.
            ManagerMediator.EffectManager.Play(effectGameObject);
        }

        /// <summary>
        /// Created by its field initializer before the constructor body calls Clear, which needs it
        /// to exist.
        /// </summary>
        public EffectDatabase EffectDatabaseValue = new EffectDatabase();
        /// <summary>
        /// 特效的游戏对象
        /// </summary>
        private readonly List<GameObject> _multipleModelPointGameObjects = new List<GameObject>();

        /// <summary>
        /// 特效所属身体点位的Transform
        /// </summary>
        private readonly List<Transform> _multipleModelPointbodyPointTransforms = new List<Transform>();    


        /// <summary>
        /// 更新，也就是设置不同阶段的位置
        /// </summary>
        /// <param name="deltaTimeInSecond">两次游戏循环的间隔时间，单位：秒</param>
        public void Tick(float deltaTimeInSecond)
        {
            // A stopped or cleared segment does no counting and no following.
            if (!IsPlaying)
            {
                return;
            }
            if (_delayTimeInSeconds > 0F)
            {
                // Example: a 0.5 s delay with 0.2 s ticks goes 0.3, 0.1, then -0.1, which is
                // clamped to 0 and starts Emit on the third tick.
                _delayTimeInSeconds -= deltaTimeInSecond;
                if (_delayTimeInSeconds <= 0F)
                {
                    _delayTimeInSeconds = 0F;
                    ContextEntranceUtils.StaticStartCoroutine(Emit());
                }
                // The duration does not count down on any tick that is still spending the delay.
                return;
            }
            if (_durationTimeInSeconds > 0F)
            {
                _durationTimeInSeconds -= deltaTimeInSecond;
                if (_durationTimeInSeconds <= 0F)
                {
                    _durationTimeInSeconds = 0F;
                    // When the duration runs out, the effect is stopped with a fade, if the effect
                    // data allows one.
                    Stop(true);
                }
            }
            if (EffectDatabaseValue.EffectType == EffectType.FollowBodyPoint && null != _effectGameObject && null != _bodyPointTransform)
            {
                // Follow effects are moved to their body point on every tick, as Emit first placed
                // them.
                _effectGameObject.transform.localPosition = _bodyPointTransform.position + EffectDatabaseValue.PositionOffset;
                _effectGameObject.transform.eulerAngles = _bodyPointTransform.eulerAngles + EffectDatabaseValue.RotationEulerAngle;
                _effectGameObject.transform.localScale = Vector3.Scale(_bodyPointTransform.transform.localScale, EffectDatabaseValue.EffectScale);
                if (_multipleModelPointGameObjects != null)
                {
                    for (int index = 0; index < _multipleModelPointGameObjects.Count; index++)
                    {
                        // Extra gas-vent copies are moved to the point at the same index in the
                        // parallel list.
                        _multipleModelPointGameObjects[index].transform.localPosition = _multipleModelPointbodyPointTransforms[index].position + EffectDatabaseValue.PositionOffset;
                        _multipleModelPointGameObjects[index].transform.eulerAngles = EffectDatabaseValue.RotationEulerAngle;
                        _multipleModelPointGameObjects[index].transform.localScale = Vector3.Scale(_multipleModelPointbodyPointTransforms[index].localScale, EffectDatabaseValue.EffectScale);
                    }
                }
            }
        }
        #endregion

    }
}
