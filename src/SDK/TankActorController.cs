/*
 * Adds tank behaviour on top of the base actor controller: a turret that rotates separately, base
 * textures that switch between alive, skin and death paths, turret shadow alignment, and a track
 * animation tied to speed. Turret turns go through TankActor.TurretRotateInfo. Each rotate call
 * with isTurret resets it and sets one mode, and Tick then advances it on TurretTransform before
 * aligning the turret shadow. Calls with isTurret false go to the base class. SetQuataTia keeps
 * _baseTexturePath and _aliveTexturePath in step with TankActor.IsDead, so PlayDying and
 * StopPlayDying set the flag before calling it.
 */
using System;
using com.bribevex.Common;
using com.bribevex.Context.Game.Scene;
using com.bribevex.SDK.Cameras;
using UnityEngine;

namespace com.bribevex.SDK
{
    public abstract class TankActorController : ActorController
    {
        /// <summary>
        /// The path last handed to ChangeQuataTia; it equals the death texture path while the tank
        /// is dead.
        /// </summary>
        private string _baseTexturePath;
        /// <summary>
        /// The path saved on dying, so that a skinned tank can get it back on revival.
        /// </summary>
        private string _aliveTexturePath;

        protected TankActorController(ulong guid, IActor actor) : base(guid, actor)
        {
        }

        public TankActor TankActor => IActor as TankActor;

        public override void Tick(float deltaTimeInSecond)
        {
            base.Tick(deltaTimeInSecond);
            // The turret is rotated before the shadow update so the shadow reads this frame's
            // turret yaw.
            TickTurnRotation(deltaTimeInSecond);
            TickShadow();
        }

        public override void Destroy()
        {
            // Goes through the Speed setter, so a moving tank plays Stop and the track shader
            // speed drops to zero before teardown.
            Speed = 0;
            DestroyShadow();
            ResetTurret();

            base.Destroy();
        }

        #region Model Base
        public override void InitModelComponents()
        {
            base.InitModelComponents();
            // The turret and base parts are optional; on a model without them TurretTransform or
            // BaseGameobj stays unset, and the turret and shadow methods return early.
            if(IActor.ModelHelper.ModelPointDict.ContainsKey(BodyPoint.Part_Turret.ToString()))
                TankActor.TurretTransform = GetModelPointTransform(BodyPoint.Part_Turret);
            if(IActor.ModelHelper.ModelPointDict.ContainsKey(BodyPoint.Part_Base.ToString()))
                TankActor.BaseGameobj = GetModelPointTransform(BodyPoint.Part_Base).gameObject;
            // Applies the base texture once the model's renderers are known.
            SetQuataTia();
        }

        public override void Show(bool isShow)
        {
            base.Show(isShow);

            if (TankActor.BaseGameobj != null)
            {
                TankActor.BaseGameobj.SetActiveSilent(isShow);
            }
        }

        public void SetTankActivite(bool flag)
        {
            if (TankActor.BaseGameobj != null)
            {
                TankActor.BaseGameobj.SetActiveSilent(flag);
            }  else
            {
                    LogManager.LogWarning("BaseGameobj == null");
            }

            // Effects follow the same flag whether or not the base part exists.
            SetAllEffectActive(flag);
        }

        public bool GetTankActiviteState()
        {
            // Requires BaseGameobj to be set.
            return  TankActor.BaseGameobj.activeInHierarchy;
        }

        public void SetMainTexture(string texturePath)
        {
            if (TankActor == null ||
                null == TankActor.Transform)
            {
                return;
            }
            if (string.IsNullOrEmpty(texturePath))
            {
                LogManager.LogError("坦克主贴图路径无效");
                return;
            }

            // 默认材质
            if (TankActor.IsDead)
            {
                // A dead tank always gets the death texture, whatever path was passed in.
                texturePath = PathUtils.TankDeathTextureResourcePath;
            }

            // Loads asynchronously. The callback checks the actor again because it may have been
            // destroyed or lost its Transform while loading.
            RSimpleResourceLoader<RTextureLoader,Texture>.Load(texturePath, (isOK,texture)=>
            {
                if (!isOK || null == texture)
                {
                    LogManager.LogError("坦克主贴图加载失败",texturePath);
                    return;
                }

                if (TankActor == null ||
                    null == TankActor.Transform)
                {
                    return;
                }

                TankTextureHelper tankTextureHelper = TankActor.Transform.gameObject.TouchComponent<TankTextureHelper>();
                // Applies the same loaded texture to every base renderer.
                foreach (SkinnedMeshRenderer baseRenderer in IActor.ModelHelper.BaseRenderers)
                {
                    tankTextureHelper.ChangeMainTexture(baseRenderer,texture);
                }
            },false);
        }

        private void SetQuataTia()
        {
            // A missing QuataTia record maps to ulong.MaxValue, so both 0 and MaxValue below mean
            // no skin.
            ulong tempId = (ulong) (TankActor.QuataTiaData == null ? ulong.MaxValue : TankActor.QuataTiaData.QuataTiaId);
            QuataTiaHelper quataTiaHelper = TankActor.Transform.gameObject.TouchComponent<QuataTiaHelper>();
            TableTemplateModel tank = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(TankActor.ModelId);
            // When a skin is set and the tank is alive, the path stored before death is reapplied.
            if (TankActor.IsDead)
            {
                // Example: an alive tank is on path A; PlayDying stores A here and switches to the
                // death path. A second dying call sees the death path and keeps A stored.
                if (_baseTexturePath != PathUtils.TankDeathTextureResourcePath)
                    _aliveTexturePath = _baseTexturePath;
                _baseTexturePath = PathUtils.TankDeathTextureResourcePath;
            } else if (tempId <= 0 || tempId == ulong.MaxValue)
            {
                // With no skin the default base texture from the tank's table row is used, whether
                // or not the tank is returning from death.
                _baseTexturePath = PathUtils.CombinePath("Models/Roles/Tanks/Textures/Base",tank.BaseTexturePath);
            }
            else if (_baseTexturePath == PathUtils.TankDeathTextureResourcePath)
            {
                // Falls back to the default base texture when no alive path was saved. A skinned
                // tank that is neither dead nor coming back from death keeps its current path.
                _baseTexturePath = _aliveTexturePath ?? PathUtils.CombinePath("Models/Roles/Tanks/Textures/Base",tank.BaseTexturePath);
            }

            // Hands the path, not a loaded texture, to the helper for every base renderer.
            foreach (SkinnedMeshRenderer baseRenderer in IActor.ModelHelper.BaseRenderers)
            {
                quataTiaHelper.ChangeQuataTia(baseRenderer,_baseTexturePath);
            }
        }
        #endregion

        #region Shadow
        public void InitShadow()
        {
            Transform shadowPointTransform = GetModelPointTransform(BodyPoint.Shadow_Base);
            DayType d = Singleton<SceneModel>.Instance.Template != null ? Singleton<SceneModel>.Instance.Template.DayType : DayType.Noon;
        }

        public void DestroyShadow()
        {
            // Each loader is released before the references to it and to its renderer are dropped.
            if (null != TankActor.BaseShadowLoader)
            {
                TankActor.BaseShadowLoader.Release();
            }
            TankActor.BaseShadowLoader = null;
            TankActor.BaseShadowRenderer = null;

            if (null != TankActor.TurretShadowLoader)
            {
                TankActor.TurretShadowLoader.Release();
            }
            TankActor.TurretShadowLoader = null;
            TankActor.TurretShadowRenderer = null;
        }
        #endregion

        #region Touch
        protected void ResetTurret()
        {
            if (null == TankActor.TurretTransform)
            {
                return;
            }

            // Puts the turret back at the tank's default local angles.
            TankActor.TurretTransform.localEulerAngles = com.bribevex.SDK.TankActor.DefaultTurretLocalEulerAngle;
        }

        /// <summary>
        /// 单次转向
        /// </summary>
        private void TickTurnRotation(float deltaTimeInSecond)
        {
            // Tanks without rotate info or a turret part skip turret turning.
            if(null == TankActor.TurretRotateInfo || null == TankActor.TurretTransform)
            {
                return;
            }
            TankActor.TurretRotateInfo.TickTurnRotation(TankActor.TurretTransform, deltaTimeInSecond);
        }
        #endregion

        #region override
        public override void StopRotate()
        {
            base.StopRotate();
            if(null == TankActor.TurretRotateInfo || null == TankActor.TurretTransform)
            {
                return;
            }
            // Clears any turret turn, follow or hold that is in progress.
            TankActor.TurretRotateInfo.Reset();
        }

        public override void Rotate(Vector3 rotateEulerAngle, float turningTimeInSeconds = 0f, bool isTurret = false)
        {
            // A zero rotation is ignored for both the turret and the body.
            if (rotateEulerAngle.magnitude.Equals(0.0f))
            {
                return;
            }
            if (!isTurret)
            {
                base.Rotate(rotateEulerAngle,turningTimeInSeconds);
                return;
            }
            if (null == TankActor.TurretRotateInfo || null == TankActor.TurretTransform)
            {
                return;
            }
            // Each turret call clears the previous mode before setting its own, so only one of
            // follow, hold or timed turn is active at a time.
            TankActor.TurretRotateInfo.Reset();
            if (turningTimeInSeconds <= 0)
            {
                // A zero or negative time applies the turn at once and leaves the rotate info
                // idle.
                TankActor.TurretTransform.Rotate(rotateEulerAngle);
            }
            else
            {
                // Time is set before IsNeedRotate; the ratio is computed in the IsNeedRotate
                // setter from the turning time held at that moment.
                TankActor.TurretRotateInfo.TurningTimeInSeconds = turningTimeInSeconds;
                TankActor.TurretRotateInfo.IsNeedRotate = true;
                TankActor.TurretRotateInfo.IsKeepRotation = false;
                TankActor.TurretRotateInfo.FromRotation = TankActor.TurretTransform.rotation;
                // The target is relative to the current angles: a turret at yaw 30 rotated by (0,
                // 90, 0) turns toward yaw 120.
                TankActor.TurretRotateInfo.ToRotation = Quaternion.Euler(TankActor.TurretTransform.eulerAngles + rotateEulerAngle);
            }
        }

        public override void RotateTo(Quaternion toRotation, float turningTimeInSeconds = 0, bool isTurret = false)
        {
            if (!isTurret)
            {
                base.RotateTo(toRotation, turningTimeInSeconds);
                return;
            }
            if (null == TankActor.TurretRotateInfo || null == TankActor.TurretTransform)
            {
                return;
            }
            TankActor.TurretRotateInfo.Reset();

            if (turningTimeInSeconds <= 0)
            {
                TankActor.TurretTransform.rotation = toRotation;
            }
            else
            {
                TankActor.TurretRotateInfo.TurningTimeInSeconds = turningTimeInSeconds;
                TankActor.TurretRotateInfo.IsNeedRotate = true;
                TankActor.TurretRotateInfo.FromRotation = TankActor.TurretTransform.rotation;
                // Unlike Rotate, the target is the given rotation rather than an offset from the
                // current one.
                TankActor.TurretRotateInfo.ToRotation = Quaternion.Euler(TransformHelper.LimitToSmallRotation(TankActor.TurretTransform.eulerAngles, toRotation.eulerAngles));
            }
        }

        /// <summary>
        /// 炮塔看向target
        /// </summary>
        public override void LookAt(Transform aimedTransform, bool isTurret = false)
        {
            if (!isTurret)
            {
                base.LookAt(aimedTransform);
                return;
            }
            if (null == TankActor.TurretRotateInfo || null == TankActor.TurretTransform)
            {
                return;
            }
            TankActor.TurretRotateInfo.Reset();

            // No turning time is set. TickTurnRotation follows the target every frame until the
            // target goes inactive or another call resets the rotate info.
            TankActor.TurretRotateInfo.IsNeedRotate = true;
            TankActor.TurretRotateInfo.TargetTransform = aimedTransform;
            return;
        }

        /// <summary>
        /// 持续性的角度改变
        /// </summary>
        public override void KeepRotation(Quaternion rotation, bool isTurret = false)
        {
            if (!isTurret)
            {
                base.KeepRotation(rotation);
                return;
            }
            if (null == TankActor.TurretRotateInfo || null == TankActor.TurretTransform)
            {
                return;
            }
            TankActor.TurretRotateInfo.Reset();

            TankActor.TurretRotateInfo.IsNeedRotate = true;
            // With no target, each tick snaps the turret to TargetRotation until another call or
            // StopRotate resets it.
            TankActor.TurretRotateInfo.IsKeepRotation = true;
            TankActor.TurretRotateInfo.TargetRotation = rotation;
            return;
        }
        #endregion

        #region 中弹&投降
        public void PlayDying(AnimationId animationId)
        {
            // Marked dead before SetQuataTia so the death texture is chosen.
            TankActor.IsDead = true;
            if (animationId != TypeUtils.GetEnumInvalid<AnimationId>())
            {
                PlayAnimation(animationId,true);
            }
            SetQuataTia();
        }

        public void StopPlayDying()
        {
            // Only a dead tank is revived; otherwise its animations and texture are left as they
            // are.
            if (!TankActor.IsDead)
            {
                return;
            }

            TankActor.IsDead = false;

            ResetAllAnimations();
            // The flag is already cleared here, so SetQuataTia picks the alive or skin path.
            SetQuataTia();
        }

        #endregion

        #region Shadow
        /// <summary>
		/// 根据转台和底盘的转向角度来刷新阴影的角度
		/// </summary>
		private void TickShadow()
        {
            if (null == TankActor.TurretTransform ||
                null == TankActor.BaseShadowLoader ||
                null == TankActor.BaseShadowLoader.InstanceAsset ||
                null == TankActor.TurretShadowLoader ||
                null == TankActor.TurretShadowLoader.InstanceAsset)
            {
                return;
            }

            // The turret shadow keeps its own x and z position, takes its height and its x and z
            // tilt from the base shadow, and takes its yaw from the turret. It therefore lies on
            // the base shadow's plane while turning with the turret.
            Vector3 rotation = TankActor.TurretShadowLoader.InstanceAsset.transform.eulerAngles;
            Vector3 position = TankActor.TurretShadowLoader.InstanceAsset.transform.position;

            position.y = TankActor.BaseShadowLoader.InstanceAsset.transform.position.y;
            rotation.x = TankActor.BaseShadowLoader.InstanceAsset.transform.eulerAngles.x;
            rotation.z = TankActor.BaseShadowLoader.InstanceAsset.transform.eulerAngles.z;

            rotation.y = TankActor.TurretTransform.eulerAngles.y;
            TankActor.TurretShadowLoader.InstanceAsset.transform.position = position;
            TankActor.TurretShadowLoader.InstanceAsset.transform.eulerAngles = rotation;
        }
        #endregion

        /// <summary>
        /// 告诉Actor速度改变了，需要刷新动画
        /// </summary>
        public override float Speed
        {
            get
            {
                return IActor.Speed;
            }
            set
            {
                // Stop plays only on the change from moving to stopped, not when zero is assigned
                // again.
                if (base.Speed > 0.0f && value <= 0.0f)
                {
                    PlayAnimation(AnimationId.Stop, true, true);
                }
                base.Speed = value;
                // Reads the new speed back through the getter and scales it by the config rate.
                // Example: a speed of 5 with a rate of 0.2 passes 1.
                PlayTrackUVAnimation(Speed * ManagerMediator.ConfigManager.ClientGameConfig.TankSpeedShaderValueRate);
            }
        }

        public void PlayTrackUVAnimation(float speed)
        {
            if (null == IActor.ModelHelper
                || null == IActor.ModelHelper.TrackRenderer
                || null == IActor.ModelHelper.TrackRenderer.material
            )
            {
                return;
            }

            // The shader receives the negated value, for example -1 when 1 is passed.
            IActor.ModelHelper.TrackRenderer.material.SetFloat("Speed", -speed);
        }
    }
}
