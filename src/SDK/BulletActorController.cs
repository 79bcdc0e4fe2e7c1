/*
 * Moves a bullet actor along a quadratic Bezier curve over a fixed time, or along a straight
 * tween, and ties the bullet's life to the scene tank that fired it. BulletActorController
 * registers its Guid in that tank's BulletActorGuids when it is built and removes it in Destroy,
 * so the tank can pass layer changes to its live bullets. BethelMove only arms SPGBulletFlyInfo.
 * Each frame Tick calls OnSpgBulletFly, which hands the current transform and delta to
 * SPGBulletFlyInfo.Tick until the end point is reached and the callback runs once.
 */
using com.bribevex.Common;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class SPGBulletFlyInfo
    {
        /// <summary>
        /// True from Play until arrival or Reset; Tick does nothing while it is false, so the
        /// callback fires at most once per Play.
        /// </summary>
        private bool _isNeedInvoke;
        private float _totalTimeInSeconds;
        private float _processedTimeInSeconds;
        private Vector3 _p0;
        private Vector3 _p1;
        private Vector3 _p2;
        /// <summary>
        /// Cached 1/time so Tick can turn elapsed seconds into t with one multiply; it is not used
        /// for a zero or negative time, because Tick then jumps straight to t = 1.
        /// </summary>
        private float _totalTimeInSecondsRatio;
        private System.Action _callBack;

        public void Play(Vector3 p0, Vector3 p1, Vector3 p2, float time, System.Action call = null)
        {
            _p0 = p0;
            _p1 = p1;
            _p2 = p2;
            _callBack = call;
            _totalTimeInSeconds = time;
            _processedTimeInSeconds = 0;
            _isNeedInvoke = true;
            _totalTimeInSecondsRatio = MathUtils.SafeDivideFloat(1, _totalTimeInSeconds);
        }

        public void Tick(Transform transform, float deltaTimeInSecond)
        {
            if(transform == null || !_isNeedInvoke)
            {
                return;
            }
            _processedTimeInSeconds += deltaTimeInSecond;
            // Normalised progress, clamped to 1. Example: a time of 2 s gives a ratio of 0.5, so
            // after 0.5 s of ticks t = 0.25.
            float t = _totalTimeInSeconds <= 0 ? 1 : System.Math.Min(_processedTimeInSeconds * _totalTimeInSecondsRatio, 1);

            if (t >= 1.0f)
            {
                transform.position = _p2;
                // Cleared before the callback, so a callback that calls Play again starts a fresh
                // flight that stays armed.
                _isNeedInvoke = false;
                if (_callBack != null)
                {
                    _callBack();
                }
            }
            else
            {
                // Quadratic Bezier from p0 to p2, pulled toward control point p1. At t = 0.5 the
                // point is 0.25·p0 + 0.5·p1 + 0.25·p2.
                Vector3 pos = (1 - t) * (1 - t) * _p0 + 2 * t * (1 - t) * _p1 + t * t * _p2;

                // Turning before moving makes the bullet face from its previous position toward
                // the new point, so it points along its direction of travel on the curve.
                transform.LookAt(pos);
                transform.position = pos;
                // Ends the flight early if the point lands exactly on p2 before t reaches 1;
                // otherwise the t >= 1 branch ends it.
                if (transform.position.Equals(_p2))
                {
                    _isNeedInvoke = false;
                    
                    if (_callBack != null)
                    {
                        _callBack();
                    }
                }
            }
        }

        /// <summary>
        /// Disarms the flight and zeroes the points; the callback stays stored until the next Play
        /// replaces it.
        /// </summary>
        public void Reset()
        {
            _isNeedInvoke = false;
            _totalTimeInSeconds = 0;
            _processedTimeInSeconds = 0;

            _p0 = Vector3.zero;
            _p1 = Vector3.zero;
            _p2 = Vector3.zero;
        }
    }

    public class BulletActorController : ActorController
    {
        public readonly SPGBulletFlyInfo BulletFlyInfo;

        /// <summary>
        /// Registers this bullet with the owning scene tank when the actor manager finds that tank;
        /// if it is not found, the bullet is not tracked.
        /// </summary>
        public BulletActorController(ulong guid, IActor actor, ulong sceneTankActorGuid) : base(guid, actor)
        {
            SceneTankActorGuid = sceneTankActorGuid;
            var tankActorController = ManagerMediator.ActorObjectManager.GetObjectByGUID(SceneTankActorGuid) as SceneTankActorController;
            if (tankActorController != null)
            {
                tankActorController.BulletActorGuids.Add(Guid);
            }
            BulletFlyInfo = new SPGBulletFlyInfo();
        }

        public BulletActor BulletActor => IActor as BulletActor;

        public ulong SceneTankActorGuid { get; set; }

        public override void InitModelComponents()
        {
            base.InitModelComponents();
            var sceneTankActorController = ManagerMediator.ActorObjectManager.GetObjectByGUID(SceneTankActorGuid) as SceneTankActorController;
            if (sceneTankActorController != null)
            {
                // Copies the tank's current layer so the bullet starts on it; later layer changes
                // arrive through SceneTankActorController.SetLayer.
                SetLayer(sceneTankActorController.IActor.Transform.gameObject.layer);
            }
        }

        public override void Destroy()
        {
            // Unregisters first, so a layer change on the tank no longer reaches this bullet while
            // it is being torn down.
            var tankActorController = ManagerMediator.ActorObjectManager.GetObjectByGUID(SceneTankActorGuid) as SceneTankActorController;
            if (tankActorController != null)
            {
                tankActorController.BulletActorGuids.Remove(Guid);
            }
            EndMove(true);
            Show(false);
            StopRotate();

            BulletFlyInfo.Reset();


            StopPlayAnimation(false);
            RemoveAllEffect(false);
            // Stops the queued tasks that are grouped under this controller's ToString() name.
            ManagerMediator.TaskQueueManager.StopGroup(ToString());

            // Returns the GameObject to its pool, then clears both references, so later Ticks pass
            // a null Transform and skip the flight.
            if (IActor.PrefabPool != null && null != IActor.Transform)
            {
                IActor.PrefabPool.Despawn(IActor.Transform.gameObject);
            }
            IActor.PrefabPool = null;
            IActor.Transform = null;
        }

        /// <summary>
        /// 点到点的移动
        /// </summary>
        /// <param name="from">起点</param>
        /// <param name="to">目标点</param>
        /// <param name="time">移动时间</param>
        /// <param name="ease">余波效果</param>
        /// <param name="delayTime">移动前etime时间</param>
        /// <param name="endAction">End()时回调</param>
        public void Move(Vector3 from, Vector3 to, float time, Ease ease = Ease.Linear, float delayTime = 0f, System.Action endAction = null)
        {
            // Turns toward the destination from the transform's current position before the tween
            // starts.
            IActor.Transform.LookAt(to);
            TweenBase.DoPositionActing(IActor.Transform.gameObject, from, to, time, ease, delayTime, endAction);
        }

        public void BethelMove(Vector3 p0, Vector3 p1, Vector3 p2, float time, System.Action call = null)
        {
            if(BulletFlyInfo == null)
            {
                return;
            }
            // Only arms the flight; nothing moves until the next Tick.
            BulletFlyInfo.Play(p0, p1, p2, time, call);
        }

        public override void Tick(float deltaTimeInSecond)
        {
            base.Tick(deltaTimeInSecond);
            OnSpgBulletFly(deltaTimeInSecond);
        }

        private void OnSpgBulletFly(float deltaTimeInSecond)
        {
            if(BulletFlyInfo == null)
            {
                return;
            }
            BulletFlyInfo.Tick(IActor.Transform, deltaTimeInSecond);
        }
    }
}
