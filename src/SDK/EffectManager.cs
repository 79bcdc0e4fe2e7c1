/*
 * Keeps the visual effects that are taken from and returned to prefab pools, all under one child
 * transform named EffectRoot. CreateAsync preloads the pool for a resource path, spawns a copy,
 * stops it, tags it with its path and records it in a path-to-objects map; Play then activates it
 * and starts its particles. HideEffect and Clear hand objects to DestroyEffect, which despawns
 * them at once or first lets looping particles run out through FadeOut and a delayed task. The
 * path map and the root are the shared state, and an object hidden here needs a known path so its
 * pool can be found.
 */
#region U3D

using System;
using System.Collections;
using UnityEngine;

#endregion

#region System

using Wintellect.PowerCollections;
using com.bribevex.Common;

#endregion

namespace com.bribevex.SDK
{
    #region CLASS: EffectManager

    /// <summary>
    /// 统一管理特效
    /// </summary>
    public class EffectManager
    {
        #region Variable Prototype

        /// <summary>
        /// Multiplier on the fade-out wait worked out in FadeOut: with a longest particle duration
        /// of 2 s, a value of 1 waits 2 s, 0.5 waits 1 s and 0 skips the wait.
        /// </summary>
        public static float bfb = 1.0f;

        #region Constant Variable

        /// <summary>
        /// 特效的根节点名称
        /// </summary>
        private const string RootName = "EffectRoot";

        #endregion

        #region Private Field

        /// <summary>
        /// 平时界面上的特效，key为特效的路径，value为特效
        /// </summary>
        private readonly MultiDictionary<string, GameObject> _effects = new MultiDictionary<string, GameObject>(true);

        /// <summary>
        /// When false, CreateAsync ends before spawning and never calls its callback.
        /// </summary>
        public bool IsShowEffect = true;

        #endregion

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rootTransform">所有特效的父节点</param>
        public EffectManager(Transform rootTransform)
        {
            // Reuses an existing EffectRoot child if there is one, so building a second manager on
            // the same parent does not make a second root.
            RootTransform = rootTransform.Find(RootName);
            if (null == RootTransform)
            {
                RootTransform = new GameObject(RootName).transform;
                RootTransform.parent = rootTransform;
            }
        }

        #endregion

        #region Property

        /// <summary>
        /// 所有特效的父节点
        /// </summary>
        /// <returns></returns>
        public Transform RootTransform
        {
            // Every non-UI effect positioned by EffectSegment is parented here; CreateAsync
            // refuses to spawn while this root is missing or inactive.
            get; private set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 清空所有的特效
        /// </summary>
        public void Clear()
        {
            // The map's values are copied to a list first, because DestroyEffect removes entries
            // from the map while the loop is running.
            Singleton<EffectStats>.Instance.Clear();
            foreach (GameObject effect in ContainerUtils.ToList<GameObject>(_effects.Values, null))
            {
                if (null == effect)
                {
                    continue;
                }
                // Returns each object to its pool at once, with no fade, since the whole set is
                // going away.
                DestroyEffect(effect, false, false);
            }
            // Drops whatever is still left, such as entries whose objects were already destroyed
            // and so were skipped above.
            _effects.Clear();
        }

        public IEnumerator PreloadAsync(string resourcePath)
        {
            // Waits until the pool for the path is ready; CreateAsync calls this first, so calling
            // it ahead of time only moves the loading cost earlier.
            yield return ManagerMediator.PrefabPoolManager.PreloadAsync(resourcePath, null, null, null, false, -1, PrefabPoolManager.PrefabPriority.Medium);
        }

        /// <summary>
        /// 创建效果
        /// </summary>
        /// <param name="resourcePath">特效的资源路径</param>
        /// <param name="action">从池生成后，如果设置了action参数才会调用，参数为从对象池生成出的GameObject</param>
        public IEnumerator CreateAsync(string resourcePath, Action<GameObject> action)
        {
            // Each early exit below ends without calling the callback, so a caller waiting on it
            // gets no signal.
            if (!IsShowEffect)
            {
                yield break;
            }
            if (string.IsNullOrEmpty(resourcePath))
            {
                LogManager.LogError("无效的特效路径");
                yield break;
            }
            if (null == RootTransform || !RootTransform.gameObject.activeSelf)
            {
                yield break;
            }
            yield return PreloadAsync(resourcePath);
            // The pool is looked up by the same path it was preloaded with, and that path is also
            // the key used later in DestroyEffect.
            var prefabPool = ManagerMediator.PrefabPoolManager.GetPrefabPool(resourcePath);
            if (prefabPool == null)
            {
                LogManager.LogError("没有生成过特效池", resourcePath);
                yield break;
            }

            Singleton<EffectStats>.Instance.Stats(resourcePath);
            yield return prefabPool.SpawnAsync(false, null, go =>
            {
                if (null == go)
                {
                    LogManager.LogError("从池中生成特效失败", resourcePath);
                    return;
                }
                // The spawned copy is stopped and hidden first; it only shows once Play is called
                // on it.
                PlayOrStopParticleSystem(go, false);
                _effects.Add(resourcePath, go);
                // Storing the path on the object lets GetEffectResourcePath find it without
                // scanning the map.
                GameObjectHelper.TouchComponent<PrefabHelper>(go).ResourcePath = resourcePath;
                action(go);
            });
        }

        /// <summary>
        /// 启动指定的特效
        /// </summary>
        /// <param name="effect">特效</param>
        public void Play(GameObject effect)
        {
            if (null == effect)
            {
                return;
            }
            // Activates the object, re-enables any LifeTimeHelper and restarts the root particle
            // system.
            PlayOrStopParticleSystem(effect, true);
        }

        /// <summary>
        /// 隐藏特效
        /// </summary>
        /// <param name="effect">特效</param>
        /// <param name="isFadeOut"></param>
        public void HideEffect(GameObject effect, bool isFadeOut)
        {
            // An effect with a LifeTimeHelper never fades, even when a fade is asked for; it goes
            // straight back to its pool.
            if (effect.GetComponent<LifeTimeHelper>())
                isFadeOut = false;
            DestroyEffect(effect, false, isFadeOut);
        }

        public bool IsActive(GameObject effect)
        {
            // A null reference and an inactive object both count as not active.
            return null != effect && effect.activeSelf;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// 销毁特效
        /// </summary>
        /// <param name="effectToDestroy">要销毁的特效</param>
        /// <param name="destroy">如果为true，则销毁，如果为false，则放入池中</param>
        /// <param name="isFadeOut"> </param>
        private void DestroyEffect(GameObject effectToDestroy, bool destroy, bool isFadeOut)
        {
            if (null == effectToDestroy)
            {
                return;
            }

            // The path is needed both to find the map entry and to find the pool the object came
            // from.
            string resourcePath = GetEffectResourcePath(effectToDestroy);

            DestroyEffect(effectToDestroy, resourcePath, destroy, isFadeOut);
        }

        /// <summary>
        /// 销毁特效
        /// </summary>
        /// <param name="effect">要销毁的特效</param>
        /// <param name="resourcePath">特效的路径</param>
        /// <param name="destroy">如果为true，则销毁，如果为false，则放入池中</param>
        /// <param name="isFadeOut"> </param>
        private void DestroyEffect(GameObject effect, string resourcePath, bool destroy, bool isFadeOut)
        {
            if (null == effect)
            {
                return;
            }
            // Cancels any queued tasks grouped under the object's name before it is faded,
            // despawned or destroyed.
            ManagerMediator.TaskQueueManager.StopGroup(effect.name);
            if (isFadeOut)
            {
                // Copies are captured so the callback re-enters this method with the same
                // arguments, but with fading off so the second pass does the real release.
                GameObject tempEffect = effect;
                var tempResourcePath = resourcePath;
                var tempDestroy = destroy;
                FadeOut(effect, () => { DestroyEffect(tempEffect, tempResourcePath, tempDestroy, false); });
            }
            else
            {
                // With destroy false, the object is stopped and deactivated before Despawn so it
                // goes back to the pool silent.
                _effects.Remove(resourcePath, effect);
                if (destroy)
                {
                    GameObjectHelper.Destroy(effect);
                }
                else
                {
                    PlayOrStopParticleSystem(effect, false);
                    var prefabPool = ManagerMediator.PrefabPoolManager.GetPrefabPool(resourcePath);
                    if (prefabPool == null)
                    {
                        LogManager.LogError("没有生成过特效池", resourcePath);
                        return;
                    }
                    prefabPool.Despawn(effect);
                }
            }
        }

        /// <summary>
        /// 淡出效果
        /// </summary>
        private void FadeOut(GameObject effect, Action endAction)
        {
            // An inactive or null effect skips the fade and calls endAction at once.
            if (null == effect || !effect.activeSelf)
            {
                endAction();
                return;
            }
            // Looping is turned off on each particle system so it ends on its own; the wait is the
            // longest main duration found, scaled by bfb.
            var particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
            if (null == particleSystems)
            {
                endAction();
                return;
            }
            float duration = 0F;
            var isLoops = new bool[particleSystems.Length];
            for (int i = 0; i < particleSystems.Length; i++)
            {
                if (null == particleSystems[i])
                {
                    continue;
                }
                var main = particleSystems[i].main;
                isLoops[i] = main.loop;
                main.loop = false;
                // Example: children with durations 1.0 and 2.5 and bfb 1 give a 2.5 s wait before
                // endAction runs.
                duration = Mathf.Max(duration, main.duration);
            }

            duration *= bfb;
            if (duration <= 0F)
            {
                // Loop flags are put back before release, so a pooled object comes out next time
                // with its first settings.
                ResetLoop(particleSystems, isLoops);
                endAction();
                return;
            }

            string groupName = GameObjectHelper.ToString(effect);
            // Stopping the group first cancels an earlier pending fade for the same object, so
            // endAction runs at most once per object from this path.
            ManagerMediator.TaskQueueManager.StopGroup(groupName);
            ManagerMediator.TaskQueueManager.DelayAction(null, () =>
            {
                ResetLoop(particleSystems, isLoops);
                endAction();
            }, duration, groupName);
        }

        /// <summary>
        /// Restores loop flags by index; both arrays come from the same FadeOut call and so have
        /// the same length.
        /// </summary>
        private void ResetLoop(ParticleSystem[] particleSystems, bool[] isLoops)
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                if (null == particleSystems[i])
                {
                    continue;
                }
                var main = particleSystems[i].main;
                main.loop = isLoops[i];
            }
        }

        /// <summary>
        /// 播放特效
        /// </summary>
        /// <param name="effect">特效</param>
        /// <param name="isPlay">isPlay为true，则播放特效，否则停止</param>
        private void PlayOrStopParticleSystem(GameObject effect, bool isPlay)
        {
            if (null == effect)
            {
                return;
            }
            var lifeTimeHelper = effect.GetComponent<LifeTimeHelper>();
            if (null != lifeTimeHelper)
            {
                // The helper's end callback is replaced with a no-op and the helper is switched on
                // or off along with the effect.
                lifeTimeHelper.EndAction = () => { };
                lifeTimeHelper.enabled = isPlay;
            }
            // Deactivating on stop is what keeps pooled copies hidden between uses.
            GameObjectHelper.SetActiveSilent(effect, isPlay);

            if (effect.transform.localScale == Vector3.zero)
            {
                // 由于特效是从缓存池里获取的,所以当有设置过特效逻辑缩放为0的时候会导致特效显示消失,这里加个LOG提示
                LogManager.LogError(effect.name, " localScale = ", Vector3.zero);
            }
            // Only a ParticleSystem on the root object is driven here; Unity's Play and Stop
            // include child systems by default.
            var particleSystem = effect.GetComponent<ParticleSystem>();
            
            if (null == particleSystem)
            {
                return;
            }
            if (isPlay)
            {
                particleSystem.Play();
            }
            else
            {
                particleSystem.Stop();
            }
        }

        /// <summary>
        /// 获取特效的资源名
        /// </summary>
        /// <param name="effectToDestroy"></param>
        /// <returns></returns>
        private string GetEffectResourcePath(GameObject effectToDestroy)
        {
            // Looks at the path tag set by CreateAsync first, then scans every map entry, and
            // falls back to an empty path when neither finds the object.
            PrefabHelper prefabHelper = effectToDestroy.GetComponent<PrefabHelper>();
            if (prefabHelper)
            {
                return prefabHelper.ResourcePath;
            }
            foreach (var keyValue in _effects)
            {
                foreach (var gameObject in keyValue.Value)
                {
                    if (gameObject == effectToDestroy)
                    {
                        return keyValue.Key;
                    }
                }
            }
            return string.Empty;
        }
        #endregion
    }

    #endregion
}
