/*
 * Drives the scene object behind an IActor: spawning its prefab from a pool, then visibility,
 * layer, physics, model points, animation with linked audio, effects, spline movement and timed
 * rotation. Almost all state lives on the IActor; only the current and pending animation ids are
 * held here. InstantiateAsync must assign the actor's Transform first, because most methods return
 * early while it is null. Tick advances any rotation each frame. Delayed work goes on the
 * TaskQueueManager under group names built from ToString() or from Guid plus an animation id, so
 * StopGroup with the same name cancels it. Destroy unwinds all of this and returns the object to
 * its pool.
 */
namespace com.bribevex.SDK
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using com.bribevex.Common;
    using DG.Tweening;

    /// <summary>
    /// Controller for one actor; Guid comes from GuidObject, which also declares the Tick and
    /// Destroy being overridden here.
    /// </summary>
    public class ActorController : GuidObject, IActorController
    {
        /// <summary>
        /// The actor this controller reads and writes; set once by the constructor and never
        /// replaced.
        /// </summary>
        readonly IActor _this = null;
        /// <summary>
        /// The guid goes to GuidObject and is later used for PrefabHelper tagging, effect ownership
        /// and animation task group names.
        /// </summary>
        public ActorController(ulong guid, IActor actor) : base(guid)
        {
            _this = actor;
        }

        /// <summary>
        /// Exposes the same actor that was passed to the constructor.
        /// </summary>
        public IActor IActor { get { return _this; } }

        /// <summary>
        /// False before the object is spawned and after Destroy clears Transform; otherwise mirrors
        /// activeSelf, so an inactive parent does not make this false.
        /// </summary>
        public bool Active
        {
            get
            {
                return null != this.IActor.Transform && this.IActor.Transform.gameObject.activeSelf;
            }
        }

        /// <summary>
        /// Coroutine: for an actor not yet instantiated it resolves the prefab path and creates a
        /// pool, then spawns under the actor root at the born pose. After the spawn callback it
        /// tags the model, stores the Transform, initialises components and applies visibility.
        /// Each failure logs an error and ends the coroutine without throwing.
        /// </summary>
        public IEnumerator InstantiateAsync(bool isShow, PrefabPoolManager prefabPoolManager, PrefabPoolManager.PrefabPriority priority = PrefabPoolManager.PrefabPriority.Medium)
        {
            if (!this.IActor.IsInstantiated)
            {
                if (prefabPoolManager == null)
                {
                    LogManager.LogError("没有设置预设池管理器");
                    yield break;
                }

                // A ModelId of -1 keeps whatever PrefabResourcePath the actor already had; any
                // other id replaces it with the model table's path.
                if (this.IActor.ModelId != -1)
                {
                    this.IActor.PrefabResourcePath = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(this.IActor.ModelId).ModelResourcePath;
                }

                this.IActor.PrefabPool = prefabPoolManager.NewPrefabPool(this.IActor.PrefabResourcePath,
                                                                            null,
                                                                            null,
                                                                            null,
                                                                            false,
                                                                            -1,
                                                                            priority);
            }

            // Also reached for an already-instantiated actor, so a missing pool there is reported
            // the same way.
            if (this.IActor.PrefabPool == null)
            {
                LogManager.LogError("无法创建预设池");
                yield break;
            }
            // Filled only by the spawn callback; if the callback never runs or passes null, the
            // null check below ends the coroutine.
            UnityEngine.GameObject prefabGameObject = null;
            yield return this.IActor.PrefabPool.SpawnAsync(isShow,
                                                            ManagerMediator.ActorObjectManager.RootTransform,
                                                            this.IActor.BornPosition,
                                                            this.IActor.BornRotation,
                                                            this.IActor.BornScale,
                                                            (go) => { prefabGameObject = go; });
            
            if (null == prefabGameObject)
            {
                LogManager.LogError("Can not instantiate actor with prefab path ", this.IActor.PrefabResourcePath);
                yield break;
            }
            // ModelId is copied onto the helper here because PlayOrStopAnimationAudio later reads
            // the model id from ModelHelper, not from the actor.
            GameObjectHelper.TouchComponent<ModelHelper>(prefabGameObject).ModelId = this.IActor.ModelId;
            // Must be set before InitModelComponents and Show, both of which return early while
            // Transform is null.
            this.IActor.Transform = prefabGameObject.transform;
            
            this.InitModelComponents();
            this.Show(isShow);
            // Checked only after the object exists, since Destroy does nothing while Transform is
            // null; a pending destroy is carried out now that there is something to release.
            if (this.IsNeedDestroy)
            {
                this.Destroy();
                yield break;
            }
        }

        /// <summary>
        /// Only rotation is advanced here; spline walking and speed tweens are driven by their own
        /// components.
        /// </summary>
        public override void Tick(float deltaTimeInSecond)
        {
            this.TickTurnRotation(deltaTimeInSecond);
        }

        /// <summary>
        /// Tear-down order: end movement and destroy its spline, stop rotation, stop animation and
        /// effects without fade, reset animators, cancel queued tasks, then despawn. Any exception
        /// is logged as a warning instead of propagating.
        /// </summary>
        public override void Destroy()
        {
            try
            {
                if (null == this.IActor.Transform)
                {
                    // Destroy on an unspawned or already-destroyed actor is a no-op.
                    return;
                }
                this.EndMove(true, null);
                this.StopRotate();
                this.StopPlayAnimation(false);
                this.RemoveAllEffect(false);
                this.ResetAllAnimations();
                // The group name comes from ToString(), which includes the transform name, so this
                // must run before Transform is cleared or the delayed PlayAnimation tasks would
                // not match.
                ManagerMediator.TaskQueueManager.StopGroup(this.ToString());
                
                if (null != this.IActor.PrefabPool && null != this.IActor.Transform)
                {
                    // The object goes back to its pool rather than being destroyed, so a later
                    // spawn may reuse it.
                    this.IActor.PrefabPool.Despawn(this.IActor.Transform.gameObject);
                }
                // Clearing both makes every Transform-guarded method return early from here on and
                // makes a second Destroy do nothing.
                this.IActor.PrefabPool = null;
                this.IActor.Transform = null;
            }
            catch(Exception exception)
            {
                LogManager.LogWarning("如果看到这句话，就说明有逻辑Actor没释放，不会有bug，但是要通知前端：", exception);
            }
        }

        /// <summary>
        /// Uses SetActiveSilent on the root; ignored until the object is spawned.
        /// </summary>
        public virtual void Show(bool isShow)
        {
            if (null == this.IActor.Transform)
            {
                return;
            }
            this.IActor.Transform.gameObject.SetActiveSilent(isShow);
        }

        /// <summary>
        /// Joins the transform name (null before spawning) with the base text; the result is the
        /// task-queue group key, so it differs before and after instantiation.
        /// </summary>
        public override string ToString()
        {
            return StringUtils.LinkText(null != this.IActor.Transform ? this.IActor.Transform.name : null, base.ToString());
        }

        /// <summary>
        /// Empty hook called from InitModelComponents.
        /// </summary>
        protected void AddAudioTypeSource()
        {
        }

        #region Models

        /// <summary>
        /// Ensures ModelHelper and PrefabHelper exist on the root, keeps the ModelHelper on the
        /// actor and tags the object with this controller's Guid. Does nothing while Transform is
        /// null.
        /// </summary>
        public virtual void InitModelComponents()
        {
            if (null == this.IActor.Transform)
            {
                return;
            }

            this.IActor.ModelHelper = GameObjectHelper.TouchComponent<ModelHelper>(this.IActor.Transform.gameObject);
            GameObjectHelper.TouchComponent<PrefabHelper>(this.IActor.Transform.gameObject).Guid = this.Guid;
            this.AddAudioTypeSource();
        }

        #region Physics
        /// <summary>
        /// Enabling adds or reuses a Rigidbody on the root, turns gravity on and records it in
        /// ModelHelper.Rigidbodys. Disabling does not switch gravity off: it destroys every
        /// recorded Rigidbody immediately and empties the list.
        /// </summary>
        public void EnableGravity(bool enable)
        {            
            if (enable)
            {
                var rigidbody = GameObjectHelper.TouchComponent<UnityEngine.Rigidbody>(this.IActor.Transform.gameObject);
                rigidbody.useGravity = true;
                if (null == this.IActor.ModelHelper.Rigidbodys)
                {
                    this.IActor.ModelHelper.Rigidbodys = new List<UnityEngine.Rigidbody>();
                }
                this.IActor.ModelHelper.Rigidbodys.Add(rigidbody);
            }
            else
            {
                // No list means nothing was ever enabled, so there is nothing to remove.
                if (null == this.IActor.ModelHelper.Rigidbodys)
                {
                    return;
                }
                foreach(var rigidbody in IActor.ModelHelper.Rigidbodys)
                {
                    UnityEngine.Object.DestroyImmediate(rigidbody);
                }
                this.IActor.ModelHelper.Rigidbodys.Clear();
            }
        }

        /// <summary>
        /// Toggles enabled on each collider listed by ModelHelper; does nothing when the helper or
        /// its list is missing.
        /// </summary>
        public void EnableCollider(bool enable)
        {
            if (null == this.IActor.ModelHelper || null == this.IActor.ModelHelper.Colliders)
            {
                return;
            }
            foreach(var collider in this.IActor.ModelHelper.Colliders)
            {
                collider.enabled = enable;
            }
        }

        /// <summary>
        /// Adds or reuses a PhysicsRaycastHitHelper on each listed collider's GameObject and
        /// forwards the flag and optional click callback to it.
        /// </summary>
        public void EnableTrigger(bool enable, Action<PhysicsRaycastHitHelper> clickAction = null)
        {
            if (null == this.IActor.ModelHelper || null == this.IActor.ModelHelper.Colliders)
            {
                return;
            }
            foreach (var collider in this.IActor.ModelHelper.Colliders)
            {
                GameObjectHelper.TouchComponent<PhysicsRaycastHitHelper>(collider.gameObject).EnableTrigger(enable, clickAction);
            }
        }
        #endregion

        #region ModelPoint

        /// <summary>
        /// The key is the argument's ToString(), so an enum value is matched by its member name,
        /// e.g. a member Head looks up "Head". Returns null for an unknown point; logs an error
        /// only when ModelHelper is missing.
        /// </summary>
        public UnityEngine.Transform GetModelPointTransform(object modelPointEnumName)
        {
            if (null == this.IActor.ModelHelper)
            {
                LogManager.LogError("Not instiante yet");
                return null;
            }

            var modelPointName = modelPointEnumName.ToString();
            if (!this.IActor.ModelHelper.ModelPointDict.ContainsKey(modelPointName))
            {
                return null;
            }
            return this.IActor.ModelHelper.ModelPointDict[modelPointName];
        }

        /// <summary>
        /// Yields one frame at a time until Transform is assigned, then calls action only when the
        /// point exists; otherwise action is never called.
        /// </summary>
        public IEnumerator GetModelPointTransformAsync(object modelPointEnumName, Action<UnityEngine.Transform> action)
        {
            while (null == this.IActor.Transform)
            {
                yield return null;
            }
            // Transform can be set while ModelHelper is null, so this guard ends the coroutine
            // without calling action.
            if (null == this.IActor.ModelHelper)    //After the Clear, is null
            {
                yield break;
            }

            string name = modelPointEnumName.ToString();
            if (!this.IActor.ModelHelper.ModelPointDict.ContainsKey(name))
            {
                yield break;
            }
            action(this.IActor.ModelHelper.ModelPointDict[name]);
        }
        #endregion
        #endregion

        #region Layer
        /// <summary>
        /// Applies the layer to the root and to each GameObject in Effects; segments held in
        /// EffectsWithId are not changed here.
        /// </summary>
        public virtual void SetLayer(int layer)
        {
            if (null == this.IActor || null == this.IActor.Transform)
            {
                return;
            }
            GameObjectHelper.SetLayer(this.IActor.Transform.gameObject, layer);

            foreach (var effect in this.IActor.Effects)
            {
                GameObjectHelper.SetLayer(effect, layer);
            }
        }
        #endregion

        #region Animation
        /// <summary>
        /// Delay in seconds before a waiting PlayAnimation starts; a newer request inside this
        /// window cancels the older one, so only the last starts.
        /// </summary>
        const float PlayAnimationMinIntervalInSeconds = 0.02f;
        /// <summary>
        /// Animation currently playing; the enum's invalid value means none.
        /// </summary>
        AnimationId _playingAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();
        /// <summary>
        /// Animation requested but not yet started; the invalid value means no request is pending.
        /// </summary>
        AnimationId _nextPlayAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();

        /// <summary>
        /// Records the request as pending and cancels any delayed start queued under ToString().
        /// Example: PlayAnimation(A) then PlayAnimation(B) within 0.02 s cancels A's delayed start,
        /// and only B plays. With isWaitPlay false the switch happens now.
        /// </summary>
        public virtual void PlayAnimation(AnimationId animationId, bool isPlayEffect = true, bool isWaitPlay = true)
        {
            if (!TypeUtils.IsEnumDefined<AnimationId>(animationId))
            {
                LogManager.LogError("尝试播放一个无效的动作", animationId);
                return;
            }

            if (null == this.IActor.Transform)
            {
                return;
            }

            _nextPlayAnimationId = animationId;
            // Cancels every task in the ToString() group, not only a pending animation start.
            ManagerMediator.TaskQueueManager.StopGroup(ToString());
            if (!isWaitPlay)
            {
                // The id overload stops only when the id matches the playing one and, unlike the
                // parameterless overload, does not check Transform.
                this.StopPlayAnimation(_playingAnimationId);
                this.StartToPlayAnimation(isPlayEffect);
            }
            else
            {
                ManagerMediator.TaskQueueManager.DelayAction(()=>
                {
                    this.StopPlayAnimation(_playingAnimationId);
                    this.StartToPlayAnimation(isPlayEffect);
                }, PlayAnimationMinIntervalInSeconds, ToString());
            }
        }

        /// <summary>
        /// Starts the pending animation: schedules an automatic stop after its length, plays it on
        /// UdfAnimation, starts its audio, then moves the pending id into the playing slot.
        /// </summary>
        private void StartToPlayAnimation(bool isPlayEffect = true)
        {
            if (!TypeUtils.IsEnumDefined<AnimationId>(_nextPlayAnimationId))
            {
                return;
            }
            this.GetAnimationLength(_nextPlayAnimationId, length => 
            {
                // A negative length schedules no automatic stop; GetAnimationLength reports 0 when
                // there is no animator, which queues a stop with no delay.
                if (length < 0)
                {
                    return;
                }
                // The stop action captures this copy so it still names this animation after the
                // pending id is reset below.
                var tempAnimationId = _nextPlayAnimationId;
                // Queued under Guid plus animation id, the same name the stop methods pass to
                // StopGroup, so stopping early cancels this timer.
                ManagerMediator.TaskQueueManager.DelayAction(
                    ()=>
                    {
                        // The id overload ignores the call if a different animation is playing by
                        // then, so an old timer cannot stop a newer animation.
                        StopPlayAnimation(tempAnimationId);
                    }, length, StringUtils.LinkText(Guid, _nextPlayAnimationId));
            });

            // Without UdfAnimation only the audio side and the id bookkeeping run.
            if (null != this.IActor.ModelHelper.UdfAnimation)
            {
                AnimationUtils.PlayAnimation(this.IActor.ModelHelper.UdfAnimation, _nextPlayAnimationId, isPlayEffect);
            }
            this.PlayOrStopAnimationAudio(_nextPlayAnimationId, true );

            _playingAnimationId = _nextPlayAnimationId;
            _nextPlayAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();
        }

        /// <summary>
        /// Stops whatever is playing: cancels its automatic-stop timer, stops the animator, stops
        /// audio when the table allows, and marks nothing as playing. Ignored before spawning or
        /// when nothing plays.
        /// </summary>
        public virtual void StopPlayAnimation(bool isFadeOut = true)
        {
            if (null == this.IActor.Transform)
            {
                return;
            }
            if (!TypeUtils.IsEnumDefined<AnimationId>(_playingAnimationId))
            {
                return;
            }
            ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(Guid, _playingAnimationId));

            if (null != this.IActor.ModelHelper.UdfAnimation)
            {
                AnimationUtils.StopPlayAnimation(this.IActor.ModelHelper.UdfAnimation, _playingAnimationId, isFadeOut);
            }
            this.PlayOrStopAnimationAudio(_playingAnimationId, false);

            this._playingAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();
        }

        /// <summary>
        /// Acts only when animationId is valid and is the one playing; a stale or mismatched id is
        /// ignored.
        /// </summary>
        public virtual void StopPlayAnimation(AnimationId animationId, bool isFadeOut = true)
        {
            if (!TypeUtils.IsEnumDefined<AnimationId>(animationId) || animationId != _playingAnimationId)
            {
                return;
            }
            ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(Guid, animationId));
            if (null != this.IActor.ModelHelper.UdfAnimation)
            {
                AnimationUtils.StopPlayAnimation(this.IActor.ModelHelper.UdfAnimation, animationId, isFadeOut);
            }
            this.PlayOrStopAnimationAudio(animationId, false);
            this._playingAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();
        }

        /// <summary>
        /// True while a request waits for its delayed start or an animation is playing.
        /// </summary>
        public bool IsPlayingAnimation()
        {
            return TypeUtils.IsEnumDefined<AnimationId>(_nextPlayAnimationId) ||
                    TypeUtils.IsEnumDefined<AnimationId>(_playingAnimationId);
        }

        /// <summary>
        /// An invalid id is never reported as playing, even though both fields hold the invalid
        /// value when idle.
        /// </summary>
        public bool IsPlayingAnimation(AnimationId animationId)
        {
            if (!TypeUtils.IsEnumDefined<AnimationId>(animationId))
            {
                return false;
            }
            return animationId == this._nextPlayAnimationId ||
                animationId == this._playingAnimationId;
        }

        /// <summary>
        /// Reports the length through a callback; missing helper, missing animator or an invalid id
        /// report 0 at once, otherwise AnimationUtils supplies it.
        /// </summary>
        public void GetAnimationLength(AnimationId animationId, Action<float> action)
        {
            if (null == this.IActor.ModelHelper || null == this.IActor.ModelHelper.UdfAnimation || !TypeUtils.IsEnumDefined<AnimationId>(animationId))
            {
                action(0);
                return;
            }
            AnimationUtils.GetAnimationLength(this.IActor.ModelHelper.UdfAnimation, animationId, action);
        }

        public void ResetAllAnimations()
        {
            // No animator means there is nothing to reset.
            if (null == this.IActor.ModelHelper.UdfAnimation)
            {
                return;
            }
            this.IActor.ModelHelper.UdfAnimation.ResetAll();
        }

        /// <summary>
        /// 播放或停止动作相关音频,
        /// </summary>
        public void PlayOrStopAnimationAudio(AnimationId animationId, bool isPlay)
        {
            // Each check ends quietly: subclass opt-out, no table row for the id, no valid audio
            // type, model id -1, or no audio mapped for this model and type. The animation id is
            // cast to int as the table key.
            if (!this.IsNeedPlayAnimationAudio())
            {
                return;
            }

            var tableAnimation = ManagerMediator.DataManager.GetTableData<TableTemplateAnimation>((int)animationId);
            if (tableAnimation == null)
            {
                return;
            }

            var audioType = tableAnimation.AudioType;
            if (!TypeUtils.IsEnumDefined(audioType))
            {
                return;
            }
            if (this.IActor.ModelHelper.ModelId == -1)
            {
                return;
            }
            
            var audioId = ModelUtils.GetAudioIdByModelAudioType(this.IActor.ModelHelper.ModelId, audioType);
            if (!TypeUtils.IsEnumDefined<AudioId>(audioId))
            {
                return;
            }

            // Starting always plays; stopping silences the audio only when the table row sets
            // StopPlayWhenAnimationStop.
            if (isPlay)
            {
                ManagerMediator.AudioManager.PlayAudio(audioId);
            }
            else if (tableAnimation.StopPlayWhenAnimationStop)
            {
                ManagerMediator.AudioManager.StopAudio(audioId);
            }
        }

        /// <summary>
        /// Subclasses return false to mute all animation audio.
        /// </summary>
        protected virtual bool IsNeedPlayAnimationAudio()
        {
            return true;
        }
        #endregion

        #region Effect
        /// <summary>
        /// Null and already-listed effects are ignored; added effects take the root's current
        /// layer, so Transform must exist.
        /// </summary>
        public void AddEffect(UnityEngine.GameObject effect)
        {
            if (null == effect || this.IActor.Effects.Contains(effect))
            {
                return;
            }
            this.IActor.Effects.Add(effect);
            GameObjectHelper.SetLayer(effect.gameObject, this.IActor.Transform.gameObject.layer);
        }

        /// <summary>
        /// Adds each id in order through the single-id overload.
        /// </summary>
        public void AddEffect(int[] effectIds)
        {
            for (int i = 0; i < effectIds.Length;++i)
            {
                this.AddEffect(effectIds[i]);
            }
        }

        /// <summary>
        /// Removing an existing segment with the same id first keeps at most one per id, so
        /// replaying an id restarts it.
        /// </summary>
        public void AddEffect(int effectId)
        {
            this.RemoveEffect(effectId, false);
            var effectSegment = ManagerMediator.EffectSegmentManager.PlayEffect((EffectId)effectId, this.IActor.Transform, Guid);
            // A failed play is logged and nothing is recorded for the id.
            if (null == effectSegment)
            {
                LogManager.LogError("Can't play effect ", effectId);
                return;
            }
            this.IActor.EffectsWithId.Add(effectId, effectSegment);
        }

        /// <summary>
        /// IndexOf gives -1 for an unknown effect, which the range check turns into a no-op.
        /// </summary>
        public void RemoveEffect(UnityEngine.GameObject effect, bool isFadeOut = true)
        {
            var index = this.IActor.Effects.IndexOf(effect);
            if (index < 0 || index >= this.IActor.Effects.Count)
            {
                return;
            }
            // Hidden first, then dropped from the list.
            DestroyEffect(this.IActor.Effects[index], isFadeOut);
            this.IActor.Effects.RemoveAt(index);
        }

        /// <summary>
        /// Removes each id through the single-id overload with the same fade flag.
        /// </summary>
        public void RemoveEffect(int[] effectIds, bool isFadeOut = true)
        {
            for (int i = 0; i < effectIds.Length; ++i)
            {
                this.RemoveEffect(effectIds[i], isFadeOut);
            }
        }

        /// <summary>
        /// Unknown ids are ignored; a known segment is stopped and then forgotten.
        /// </summary>
        public void RemoveEffect(int effectId, bool isFadeOut = true)
        {
            if (!this.IActor.EffectsWithId.ContainsKey(effectId))
            {
                return;
            }
            this.IActor.EffectsWithId[effectId].Stop(isFadeOut);
            this.IActor.EffectsWithId.Remove(effectId);
        }

        /// <summary>
        /// Each segment is stopped and cleared, and the map is emptied only after the loop.
        /// </summary>
        public void RemoveAllEffectsWithId(bool isFadeOut = true)
        {
            foreach (var effectId in this.IActor.EffectsWithId.Keys)
            {
                this.IActor.EffectsWithId[effectId].Stop(isFadeOut);
                this.IActor.EffectsWithId[effectId].Clear();
            }
            this.IActor.EffectsWithId.Clear();
        }

        public void RemoveAllEffect(bool isFadeOut = true)
        {            
            // Id-based effects are stopped and dropped from the map through
            // RemoveAllEffectsWithId.
            this.RemoveAllEffectsWithId(isFadeOut);
            // Each GameObject effect is hidden through EffectManager before the list is emptied.
            for (int i = 0, length = this.IActor.Effects.Count; i < length; ++i)
            {
                this.DestroyEffect(this.IActor.Effects[i], isFadeOut);
            }
            this.IActor.Effects.Clear();
        }

        /// <summary>
        /// Skips null entries and effects already in the requested state.
        /// </summary>
        public void SetAllEffectActive(bool flag)
        {
            for (int i = 0, length = this.IActor.Effects.Count; i < length; ++i)
            {
                if (null == this.IActor.Effects[i] || this.IActor.Effects[i].activeSelf == flag)
                {
                    continue;
                }
                this.IActor.Effects[i].SetActiveSilent(flag);
            }
        }

        /// <summary>
        /// Hides through EffectManager instead of destroying; the Effects list is left as it is, so
        /// callers remove the entry themselves.
        /// </summary>
        public void DestroyEffect(UnityEngine.GameObject effect, bool isFadeOut = true)
        {
            if (null == effect || null == effect.transform)
            {
                return;
            }
            ManagerMediator.EffectManager.HideEffect(effect, isFadeOut);
        }
        #endregion

        #region Move
        /// <summary>
        /// Setting a positive speed stores it, finds and caches the root's SplineWalker if none is
        /// cached, and passes the speed on. Zero or a negative value calls EndMove, which sets
        /// Speed to 0 only when it is not already 0, so the recursion stops after one step.
        /// </summary>
        public virtual float Speed
        {
            set
            {
                this.IActor.Speed = value;
                if (this.IActor.Speed > 0)
                {
                    // Before spawning, Transform is null and the cached walker, possibly null,
                    // stays as it was.
                    this.IActor.SplineWalker = this.IActor.SplineWalker ?? (this.IActor.Transform ? this.IActor.Transform.GetComponent<SDK.Curvy.SplineWalker>() : this.IActor.SplineWalker);
                    if (null != this.IActor.SplineWalker)
                    {
                        this.IActor.SplineWalker.Speed = value;
                    }
                }
                else
                {
                    this.EndMove();
                }

            }
            get { return this.IActor.Speed; }
        }

        /// <summary>
        /// 按照基础路径点移动
        /// </summary>
        /// <param name="wayPoints"></param>
        /// <param name="isUniform"></param>
        /// <param name="moveSpeedType"></param>
        /// <param name="moveSpeedParam"></param>
        /// <param name="curvyInterpolation"></param>
        /// <param name="curvyBias"></param>
        /// <param name="isRefreshToAimedTarget"></param>
        /// <param name="aimedTargetPosition"></param>
        /// <param name="aimedTargetTransform"></param>
        /// <param name="offset"></param>
        /// <param name="endAction"></param>
        public void Move(List<UnityEngine.Vector3> wayPoints,
                        bool isUniform,
                        SDK.Curvy.MoveSpeedType moveSpeedType,
                        float moveSpeedParam,
                        SDK.Curvy.CurvyInterpolation curvyInterpolation = Curvy.CurvyInterpolation.TCB,
                        float curvyBias = 0.5f,
                        bool isRefreshToAimedTarget = false,
                        UnityEngine.Vector3 aimedTargetPosition = new UnityEngine.Vector3(),
                        UnityEngine.Transform aimedTargetTransform = null,
                        UnityEngine.Vector3 offset = new UnityEngine.Vector3(),
                        Action endAction = null)
        {
            // Needs at least two points; the spline is placed at the first point and turned to
            // face the last.
            if (null == wayPoints || wayPoints.Count <= 1)
            {
                LogManager.LogError("至少两个点");
                return;
            }

            //Destroy the older spline
            this.EndMove();


            // Stops if no spline could be created.
            var wayCurvySpline = SDK.Curvy.CurvySpline.Create();
            if (null == wayCurvySpline)
            {
                return;
            }
            wayCurvySpline.Clear();
            wayCurvySpline.Bias = curvyBias;
            wayCurvySpline.transform.position = wayPoints[0];
            wayCurvySpline.transform.eulerAngles = UnityEngine.Quaternion.LookRotation(wayPoints[wayPoints.Count - 1] - wayPoints[0]).eulerAngles;

            // Every point is added, the first included, after Clear empties the new spline.
            foreach (var wayPoint in wayPoints)
            {                
                wayCurvySpline.Add(wayPoint);
            }

            // curvyBias is applied above; the spline overload takes no bias.
            Move(wayCurvySpline,
                isUniform,
                moveSpeedType,
                moveSpeedParam,
                curvyInterpolation,
                isRefreshToAimedTarget,
                aimedTargetPosition,
                aimedTargetTransform,
                offset,
                endAction);
        }


        /// <summary>
        /// 按照基础路径点移动
        /// </summary>
        /// <param name="wayCurvySpline"></param>
        /// <param name="isUniform"></param>
        /// <param name="moveSpeedType"></param>
        /// <param name="moveSpeedParam"></param>
        /// <param name="curvyInterpolation"></param>
        /// <param name="isRefreshToAimedTarget"></param>
        /// <param name="aimedTargetPosition"></param>
        /// <param name="aimedTargetTransform"></param>
        /// <param name="offset"></param>
        /// <param name="endAction"></param>
        public void Move(SDK.Curvy.CurvySpline wayCurvySpline,
                        bool isUniform,
                        SDK.Curvy.MoveSpeedType moveSpeedType,
                        float moveSpeedParam,
               SDK.Curvy.CurvyInterpolation curvyInterpolation = Curvy.CurvyInterpolation.TCB,
               bool isRefreshToAimedTarget = false,
               UnityEngine.Vector3 aimedTargetPosition = new UnityEngine.Vector3(),
               UnityEngine.Transform aimedTargetTransform = null,
               UnityEngine.Vector3 offset = new UnityEngine.Vector3(),
               Action endAction = null)
        {
            //Destroy the older spline
            this.EndMove();

            // Parents the spline under the actor root at the actor's local position, sets
            // interpolation, source and destination, optionally bends it toward the target, then
            // hands off to StartMove.
            if (null == wayCurvySpline)
            {
                return;
            }
            wayCurvySpline.transform.parent = ManagerMediator.ActorObjectManager.RootTransform;
            // Reads the actor's Transform without a null check, so the actor must be spawned.
            wayCurvySpline.transform.localPosition = this.IActor.Transform.localPosition;

            //设置Curvy样板
            wayCurvySpline.Interpolation = curvyInterpolation;
            wayCurvySpline.SourcePosition = this.IActor.Transform.localPosition;
            wayCurvySpline.DestPosition = aimedTargetPosition;
            wayCurvySpline.DestTransform = aimedTargetTransform;
            wayCurvySpline.DestOffset = offset;

            if (isRefreshToAimedTarget)
            {
                wayCurvySpline.RefreshToAimedTarget();
            }
            StartMove(wayCurvySpline, isUniform, moveSpeedType, moveSpeedParam, endAction);
        }

        /// <summary>
        /// 开始按动画曲线移动
        /// </summary>
        /// <param name="stand"></param>
        /// <param name="moveSpeed"></param>
        public void Move(UnityEngine.Transform stand, float moveSpeed)
        {
            // Detaches from any previous stand and zeroes the speed first; the actor is then
            // parented to the stand at zero local position and rotation.
            this.EndAnimationMove();
            
            if (null == stand)
            {
                return;
            }
            
            this.IActor.Transform.SetParentSilent(stand);
            this.IActor.Transform.localPosition = UnityEngine.Vector3.zero;
            this.IActor.Transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            // A positive value picks up the root's SplineWalker; zero or less ends any spline
            // move.
            this.Speed = moveSpeed;
        }

        /// <summary>
        /// 停止按动画曲线移动
        /// </summary>
        public void EndAnimationMove()
        {
            // Zeroes the speed, which ends any spline move, then returns the actor under the actor
            // root.
            if (null == this.IActor.Transform)
            {
                return;
            }

            if (!MathUtils.IsEqual(this.Speed, 0))
            {
                this.Speed = 0;
            }
            this.IActor.Transform.SetParentSilent(ManagerMediator.ActorObjectManager.RootTransform, true);
        }        

        /// <summary>
        /// 结束按照轨迹移动
        /// </summary>
        public void EndMove(bool isDestroySpline = true, Action endAction = null)
        {
            // The end callback runs first, but only when the actor is spawned; then speed drops to
            // 0, the walker is disabled and its spline is detached and optionally destroyed.
            if (null == this.IActor.Transform)
            {
                return;
            }

            if (null != endAction)
            {
                endAction();
            }

            if (!MathUtils.IsEqual(this.Speed, 0))
            {
                this.Speed = 0;
            }
            // Caches the root's walker on the actor when none is cached; without a walker there is
            // nothing more to undo.
            var curvySplineWalker = this.IActor.SplineWalker ?? this.IActor.Transform.GetComponent<SDK.Curvy.SplineWalker>();
            this.IActor.SplineWalker = curvySplineWalker;

            if (null == curvySplineWalker)
            {
                return;
            }
            this.IActor.SplineWalker.enabled = false;
            if (null == this.IActor.SplineWalker.Spline)
            {
                return;
            }
            // The spline is detached from its parent before any destroy, so it no longer sits
            // under the actor root.
            this.IActor.SplineWalker.Spline.transform.parent = null;

            if (isDestroySpline)
            {
                GameObjectHelper.Destroy(this.IActor.SplineWalker.Spline.gameObject);
            }
            this.IActor.SplineWalker.Spline = null;            
        }

        /// <summary>
        /// 开始按照轨迹移动
        /// </summary>
        public void StartMove(SDK.Curvy.CurvySpline wayCurvySpline,
                                bool isUniform,
                                SDK.Curvy.MoveSpeedType moveSpeedType,
                                float moveSpeedParam,
                                Action endAction = null)
        {
            // Adds or reuses a SplineWalker on the root and configures it for the spline. The move
            // speed type decides how moveSpeedParam is used: FixedTime sets the walk time, Speed
            // sets the speed, and other types ignore it.
            if (null == wayCurvySpline)
            {
                return;
            }
            this.IActor.SplineWalker = GameObjectHelper.TouchComponent<Curvy.SplineWalker>(this.IActor.Transform.gameObject);
            if (null == this.IActor.SplineWalker)
            {
                return;
            }
            this.IActor.SplineWalker.enabled = true;
            this.IActor.SplineWalker.Spline = wayCurvySpline;
            this.IActor.SplineWalker.MoveUniform = isUniform;

            this.IActor.SplineWalker.MoveSpeedType = moveSpeedType;
            switch (moveSpeedType)
            {
                case Curvy.MoveSpeedType.FixedTime:
                    this.IActor.SplineWalker.WalkTime = moveSpeedParam;
                    break;
                case Curvy.MoveSpeedType.Speed:
                    this.IActor.SplineWalker.Speed = moveSpeedParam;
                    break;
            }

            // On reaching the end the walker calls EndMove, which runs the caller's endAction and
            // then destroys the spline.
            this.IActor.SplineWalker.EndAction = () => 
            {
                this.EndMove(true, endAction);
            };

            this.IActor.SplineWalker.ReCalcSpeed();
            this.IActor.SplineWalker.Reset();
            // Example: FixedTime with 2 makes ReCalcSpeed derive the walker speed, and copying it
            // here keeps IActor.Speed equal to it; a derived speed of 0 would end the move at once
            // through the setter.
            this.Speed = this.IActor.SplineWalker.Speed;
        }
        /// <summary>
        /// 慢慢减速
        /// </summary>
        /// <param name="slowTime"></param>
        public void SlowDownMoveSpeed(float slowTime)
        {
            // Zero or negative time ends movement at once; otherwise DOTween eases the speed from
            // its current value to 0 with InExpo. The final value 0 reaches the setter, which
            // calls EndMove.
            if (slowTime <= 0)
            {
                this.EndMove();
                return;
            }
            DG.Tweening.DOVirtual.Float(this.Speed, 0, slowTime, (speed) => 
            {
                this.Speed = speed;
            }).SetEase(DG.Tweening.Ease.InExpo);
        }
        #endregion

        #region Rotate
        /// <summary>
        /// Rotation is applied by TransformRotateInfo each frame; no rotation info means nothing to
        /// tick.
        /// </summary>
        void TickTurnRotation(float deltaTimeInSecond)
        {
            if (null == this.IActor.TransformRotateInfo)
            {
                return;
            }
            this.IActor.TransformRotateInfo.TickTurnRotation(this.IActor.Transform, deltaTimeInSecond);
        }

        /// <summary>
        /// Resetting the info clears any timed turn, look target or kept rotation.
        /// </summary>
        public virtual void StopRotate()
        {
            if (null == this.IActor.TransformRotateInfo)
            {
                return;
            }
            this.IActor.TransformRotateInfo.Reset();
        }

        /// <summary>
        /// 旋转一定量
        /// </summary>
        /// <param name="rotateEulerAngle"></param>
        /// <param name="turningTimeInSeconds">转动需要的时间</param>
        /// <param name="isTurret"></param>
        public virtual void Rotate(UnityEngine.Vector3 rotateEulerAngle, float turningTimeInSeconds = 0, bool isTurret = false)
        {
            // A zero rotation is ignored; otherwise any running turn is reset. Time 0 or less
            // rotates at once with Transform.Rotate, which works in local space. Example: a
            // current y of 350 plus a y step of 30 gives a target of Euler(y 380), the same as 20.
            if (rotateEulerAngle.magnitude.Equals(0))
            {
                return;
            }
            if (null == this.IActor.Transform)
            {
                return;
            }
            this.IActor.TransformRotateInfo.Reset();
            //Instant
            if (turningTimeInSeconds <= 0)
            {
                this.IActor.Transform.Rotate(rotateEulerAngle);
            }
            else
            {
                this.IActor.TransformRotateInfo.TurningTimeInSeconds = turningTimeInSeconds;
                this.IActor.TransformRotateInfo.IsNeedRotate = true;
                this.IActor.TransformRotateInfo.FromRotation = this.IActor.Transform.rotation;
                this.IActor.TransformRotateInfo.ToRotation = UnityEngine.Quaternion.Euler(this.IActor.Transform.rotation.eulerAngles + rotateEulerAngle);
            }
        }

        /// <summary>
        /// 转动到目标角度
        /// </summary>
        /// <param name="toRotation"></param>
        /// <param name="turningTimeInSeconds">转动需要的时间</param>
        /// <param name="isTurret"></param>
        public virtual void RotateTo(UnityEngine.Quaternion toRotation, float turningTimeInSeconds = 0, bool isTurret = false)
        {
            // Time 0 or less sets the rotation at once; otherwise the turn runs from the current
            // rotation over the given time, with the target angles first passed through
            // LimitToSmallRotation against the current ones.
            if (null == this.IActor.Transform)
            {
                return;
            }
            this.IActor.TransformRotateInfo.Reset();
            //Instant
            if (turningTimeInSeconds <= 0)
            {
                this.IActor.Transform.rotation = toRotation;
            }
            else
            {
                this.IActor.TransformRotateInfo.TurningTimeInSeconds = turningTimeInSeconds;
                this.IActor.TransformRotateInfo.IsNeedRotate = true;
                this.IActor.TransformRotateInfo.FromRotation = this.IActor.Transform.rotation;
                /*!
                 * Limit will get better rotation
                 */
                this.IActor.TransformRotateInfo.ToRotation = UnityEngine.Quaternion.Euler(TransformHelper.LimitToSmallRotation(this.IActor.Transform.eulerAngles, toRotation.eulerAngles)); 
            }
        }

        /// <summary>
        /// 转向目标位置
        /// </summary>
        /// <param name="aimedTransform"></param>
        /// <param name="isTurret"></param>
        public virtual void LookAt(UnityEngine.Transform aimedTransform, bool isTurret = false)
        {
            // Ignored when the target or actor transform is missing; any earlier turn is reset and
            // TransformRotateInfo then follows the target each tick.
            if (null == aimedTransform || null == this.IActor.Transform)
            {
                return;
            }
            this.IActor.TransformRotateInfo.Reset();
            this.IActor.TransformRotateInfo.IsNeedRotate = true;
            this.IActor.TransformRotateInfo.TargetTransform = aimedTransform;
        }

        /// <summary>
        /// 保持朝向
        /// </summary>
        /// <param name="rotation"></param>
        public virtual void KeepRotation(UnityEngine.Quaternion rotation, bool isTurret = false)
        {
            // Any earlier turn is reset, then TransformRotateInfo is told to hold the given
            // rotation on each tick.
            if (null == this.IActor.Transform)
            {
                return;
            }
            this.IActor.TransformRotateInfo.Reset();
            this.IActor.TransformRotateInfo.IsNeedRotate = true;
            this.IActor.TransformRotateInfo.IsKeepRotation = true;
            this.IActor.TransformRotateInfo.TargetRotation = rotation;
        }
        #endregion
    }

}
