/*
 * Controls a tank placed in a scene. It keeps the Guids of the bullets it fired, forwards layer
 * changes to them, and each tick picks a stand, walk or death animation from Speed and the dead
 * flag. Bullets add and remove their own Guids in BulletActorController's constructor and Destroy.
 * Tick runs the base tank tick first and then TickAnimation, which only swaps within the stand,
 * move and death families and leaves other playing animations alone.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class SceneTankActorController : TankActorController
    {
        public SceneTankActorController(ulong guid, IActor actor) : base(guid, actor)
        {
            // Filled and emptied by BulletActorController; SetLayer skips any entry whose actor is
            // no longer found.
            BulletActorGuids = new List<ulong>();
        }

        public SceneTankActor SceneTankActor => IActor as SceneTankActor;

        public List<ulong> BulletActorGuids { get; private set; }

        public override void InitModelComponents()
        {
            base.InitModelComponents();
            // Forces this fixed layer on the model after the base setup.
            GameObjectHelper.SetLayer(IActor.Transform.gameObject, 15);
            SetCombatJianZhu();
        }

        /// <summary>
        /// override from IUpdatable
        /// </summary>
        public override void Tick(float deltaTimeInSecond)
        {
            base.Tick(deltaTimeInSecond);
            TickAnimation();
        }

        private void SetCombatJianZhu()
        {
        }

        public override void SetLayer(int layer)
        {
            base.SetLayer(layer);
            // Bullets follow the tank's layer so that both are on the same one.
            foreach (var bulletActorGuid in BulletActorGuids)
            {
                var actorController = ManagerMediator.ActorObjectManager.GetObjectByGUID(bulletActorGuid);
                if (actorController == null)
                {
                    continue;
                }
                actorController.SetLayer(layer);
            }
        }

        public void ResetInMovie()
        {
            // Returns the tank to a hidden, still state with the turret reset, but does not
            // unregister or release it as Destroy does.
            EndMove(true);
            Show(false);
            StopRotate();
            StopPlayAnimation(false);

            RemoveAllEffect(false);
            
            ResetTurret();
        }

        /// <summary>
		/// 播放待机动画
		/// </summary>
		protected void TickAnimation()
        {
            // No animation is chosen for a missing or inactive model, under the editor builder
            // entrance, or when auto play is off.
            if (null == IActor.Transform ||
                !IActor.Transform.gameObject.activeSelf ||
                ContextEntranceUtils.Entrance == Entrance.EditorBuilder ||
                !SceneTankActor.IsAutoPlayAnimation)
            {
                return;
            }

            if (TankActor.IsDead)
            {
                if (!IsPlayDeadAnimation())
                {
                    // Replaces only a move animation, a stand animation or no animation at all, so
                    // any other animation that is playing runs on.
                    if (IsPlayMoveAnimation() || IsPlayStandAnimation() || !IsPlayingAnimation())
                    {
                        PlayAnimation(AnimationId.DeathStand, true);
                    }
                }
                return;
            }

            if (Speed > 0)
            {
                if (!IsPlayMoveAnimation())
                {
                    if (IsPlayStandAnimation() || !IsPlayingAnimation())
                    {
                        PlayAnimation(AnimationId.Walk, true);
                    }
                }
            }
            else
            {
                if (!IsPlayStandAnimation())
                {
                    // Stop counts as a stand animation, so the Stop clip that the Speed setter
                    // plays on halting is not cut off by Stand.
                    if (IsPlayMoveAnimation() || !IsPlayingAnimation())
                    {
                        PlayAnimation(AnimationId.Stand, true, false);
                    }
                }
            }
        }

        public bool IsPlayMoveAnimation()
        {
            // Walk_ZhuiJi also counts as moving.
            return IsPlayingAnimation(AnimationId.Walk) || IsPlayingAnimation(AnimationId.Walk_ZhuiJi);
        }

        public bool IsPlayStandAnimation()
        {
            return IsPlayingAnimation(AnimationId.Stand) || IsPlayingAnimation(AnimationId.Stop) || IsPlayingAnimation(AnimationId.Turn);
        }

        private bool IsPlayDeadAnimation()
        {
            return IsPlayingAnimation(AnimationId.DeathWeak) || IsPlayingAnimation(AnimationId.DeathStrong) || IsPlayingAnimation(AnimationId.DeathStand);
        }
    }
}
