/*
 * Pools instances of one prefab, taken either from an asset loaded by resource path or from a
 * template GameObject that is already in memory. Each constructor stores its roots and options,
 * and the path constructor starts the load at once. SpawnAsync waits until IsCompleted, then
 * reuses the oldest queued instance or builds a new one through AsyncCreate. Despawn parks an
 * instance under the despawn root, inactive, in the shared queue, or destroys it when the pool is
 * set to destroy or is full. Clear destroys everything queued and drops the loader and the
 * template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class PrefabPool
    {
        private GameObject _baseInstance;
        private RAssetFileLoader<GameObject> _assetFileLoader;
        /// <summary>
        /// Used as the parent by SpawnAsync when the caller passes a null parent.
        /// </summary>
        private readonly Transform _spawnRootTransformTransform;
        /// <summary>
        /// Despawn does nothing at all while this is null, so the instance is neither queued nor
        /// destroyed.
        /// </summary>
        private readonly Transform _despawnRootTransform;
        private readonly PrefabLightmapData _lightmapData;

        /// <summary>
        /// Inactive instances waiting for reuse, handed out oldest first.
        /// </summary>
        private readonly Queue<GameObject> _prefabs = new Queue<GameObject>();
        /// <summary>
        /// UI prefabs get no lightmap data, and !_isUIPrefab is passed as the second argument of
        /// each reparenting call.
        /// </summary>
        private readonly bool _isUIPrefab;

        private readonly bool _isNeedDestroyWhenDespawn;
        /// <summary>
        /// Cap on queued instances; -1 means no cap.
        /// </summary>
        private readonly int _maxSize;

        public PrefabPool(string resourcePath, Transform spawnRootTransform, Transform despawnRootTransform, bool isUIPrefab, PrefabLightmapData prefabLightmapData, bool isNeedDestroyWhenDespawn, int maxSize, PrefabPoolManager.PrefabPriority priority)
        {
            // On an empty path both the loader and the template stay null, so IsCompleted reports
            // true and IsSuccess reports false.
            if (string.IsNullOrEmpty(resourcePath))
            {
                LogManager.LogError("Invalid resource path");
                return;
            }
            _spawnRootTransformTransform = spawnRootTransform;
            _despawnRootTransform = despawnRootTransform;

            Name = resourcePath;
            // Loading begins here, not on first spawn; SpawnAsync polls IsCompleted until it
            // finishes.
            _assetFileLoader = RInstancePrefabLoader.Preload(resourcePath, null);
            _isUIPrefab = isUIPrefab;
            _lightmapData = prefabLightmapData;
            _isNeedDestroyWhenDespawn = isNeedDestroyWhenDespawn;
            _maxSize = maxSize;
            Priority = priority;
        }

        public PrefabPool(GameObject baseInstance, Transform spawnRootTransform, Transform despawnRootTransform, bool isUIPrefab, PrefabLightmapData prefabLightmapData, bool isNeedDestroyWhenDespawn, int maxSize, PrefabPoolManager.PrefabPriority priority)
        {
            if (null == baseInstance)
            {
                LogManager.LogError("Invalid baseInstance");
                return;
            }
            _spawnRootTransformTransform = spawnRootTransform;
            _despawnRootTransform = despawnRootTransform;

            // This string also serves as the manager's dictionary key for template-backed pools,
            // so DeletePrefabPool can find the pool by Name.
            Name = GameObjectHelper.ToString(baseInstance);
            _baseInstance = baseInstance;
            _isUIPrefab = isUIPrefab;
            _lightmapData = prefabLightmapData;
            _isNeedDestroyWhenDespawn = isNeedDestroyWhenDespawn;
            _maxSize = maxSize;
            Priority = priority;
        }

        public string Name { get; private set; }

        public PrefabPoolManager.PrefabPriority Priority { get; private set; }

        public bool IsCompleted
        {
            get
            {
                // Template-backed pools have no loader and count as complete at once.
                // Loader-backed pools count once the load has finished, whether or not it succeeded.
                return null == _assetFileLoader || _assetFileLoader.IsCompleted;
            }
        }

        public bool IsSuccess
        {
            get
            {
                // A finished load that failed gives false here even though IsCompleted is true; a
                // template pool succeeds when its template is non-null.
                return (null != _assetFileLoader && _assetFileLoader.IsSuccess) || (null == _assetFileLoader && null != _baseInstance);
            }
        }

        public GameObject BaseInstance
        {
            get
            {
                // For loader-backed pools this is the loaded asset cast to GameObject, which is
                // null until the load yields one.
                return (null == _assetFileLoader ? _baseInstance : _assetFileLoader.Asset as GameObject);
            }
        }

        public void Clear()
        {
            while (_prefabs.Count > 0)
            {
                // DestroyImmediate removes queued instances in this call rather than at the end of
                // the frame.
                GameObjectHelper.DestroyImmediate(_prefabs.Dequeue());
            }
            _prefabs.Clear();
            
            AbstractResourceLoader.Release(ref _assetFileLoader);
            
            _baseInstance = null;
        }

        private IEnumerator AsyncCreate(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, Action<GameObject> endAction)
        {
            // With neither a loader nor a template, the prefab is loaded again by Name before
            // instantiating.
            if (null == _assetFileLoader && null == _baseInstance)
            {
                Clear();
                _assetFileLoader = RInstancePrefabLoader.Preload(Name, null);
                // 加载预设串池就行
                while (null != _assetFileLoader && _assetFileLoader.Asset == null && !_assetFileLoader.IsCompleted)
                {
                    yield return null;
                }

                // On this failure endAction is never called, so the callback passed to SpawnAsync
                // does not run either.
                if (null == _assetFileLoader || null == _assetFileLoader.Asset)
                {
                    LogManager.LogError("预设池加载的预设为null");
                    yield break;
                }
            }

            // Position and rotation are applied during instantiation under the parent; scale can
            // only be set afterwards.
            var instance = GameObjectHelper.Instantiate(BaseInstance, parent, position, rotation, null);
            if (null == instance)
            {
                LogManager.LogError("不能实例化预设", BaseInstance);
                yield break;
            }
            instance.transform.localScale = scale;

            // Lightmap data is applied only to non-UI instances and only when the pool was given
            // some.
            if (!_isUIPrefab && null != _lightmapData)
            {
                _lightmapData.SetLightmapData(instance);
            }

            if (null != endAction)
                endAction(instance);
            yield return null;
        }

        /// <summary>
        /// Same flow as the overload above, except the new instance keeps the transform values it
        /// gets from instantiation and no extra frame is yielded after the callback.
        /// </summary>
        private IEnumerator AsyncCreate(Transform parent, Action<GameObject> endAction)
        {
            if (null == _assetFileLoader && null == _baseInstance)
            {
                Clear();
                _assetFileLoader = RInstancePrefabLoader.Preload(Name, null);
                // 加载预设串池就行
                while (null != _assetFileLoader && _assetFileLoader.Asset == null && !_assetFileLoader.IsCompleted)
                {
                    yield return null;
                }

                if (null == _assetFileLoader || null == _assetFileLoader.Asset)
                {
                    LogManager.LogError("预设池加载的预设为null");
                    yield break;
                }
            }

            var instance = GameObjectHelper.Instantiate(BaseInstance, parent, null);
            if (null == instance)
            {
                LogManager.LogError("不能实例化预设", BaseInstance);
                yield break;
            }

            if (!_isUIPrefab && null != _lightmapData)
            {
                _lightmapData.SetLightmapData(instance);
            }

            if (null != endAction)
                endAction(instance);
        }

     
        /// <summary>
        /// Yields until the pool's load is complete, then either reuses a queued instance or
        /// creates one; in both cases the instance is activated or hidden according to isShow
        /// before action is called.
        /// </summary>
        public IEnumerator SpawnAsync(bool isShow, Transform parent, Vector3 position, Quaternion rotation, Vector3 scale, Action<GameObject> action)
        {
            while (!IsCompleted)
            {
                yield return null;
            }

            // A null parent falls back to the spawn root, which the manager defaults to the
            // despawn root.
            var realParent = parent ?? _spawnRootTransformTransform;
            GameObject instance = null;
            // Only the head of the queue is tried; if that instance has been destroyed it is
            // dropped and a new one is created instead.
            if (_prefabs.Count > 0)
            {
                instance = _prefabs.Dequeue();
                if (null != instance)
                {
                    TransformHelper.SetParentSilent(instance.transform, realParent, !_isUIPrefab);
                    // UI instances are placed by anchored position, and all others by local
                    // position.
                    var rectTransform = instance.GetComponent<RectTransform>();
                    if (null != rectTransform)
                    {
                        rectTransform.anchoredPosition3D = position;
                    }
                    else
                    {
                        instance.transform.localPosition = position;
                    }
                    instance.transform.localRotation = rotation;
                    instance.transform.localScale = scale;
                    GameObjectHelper.SetActiveSilent(instance, isShow);
                    if (null != action)
                        action(instance);
                    // A reused instance skips lightmap setup, because that was already applied
                    // when it was first created.
                    yield break;
                }
            }

            // Waits for AsyncCreate to finish. If creation fails, the lambda is not called.
            yield return AsyncCreate(realParent, position, rotation, scale, instanceGo =>
            {
                instance = instanceGo;

                if (null == instance)
                {
                    LogManager.LogError("无法从预设池中获得预设 ", _prefabs.Count);
                    return;
                }

                GameObjectHelper.SetActiveSilent(instance, isShow);
                if (null != action)
                    action(instance);
            });
        }

        /// <summary>
        /// Reused instances are reset to position zero, Global.s_BornRotation and unit scale, so
        /// they match a fresh spawn at the parent's origin.
        /// </summary>
        public IEnumerator SpawnAsync(bool isShow, Transform parent, Action<GameObject> action)
        {
            while (!IsCompleted)
            {
                yield return null;
            }

            var realParent = parent ?? _spawnRootTransformTransform;
            GameObject instance = null;
            if (_prefabs.Count > 0)
            {
                instance = _prefabs.Dequeue();
                if (null != instance)
                {
                    TransformHelper.SetParentSilent(instance.transform, realParent, !_isUIPrefab);
                    var rectTransform = instance.GetComponent<RectTransform>();
                    if (null != rectTransform)
                    {
                        rectTransform.anchoredPosition3D = Vector3.zero;
                    }
                    else
                    {
                        instance.transform.localPosition = Vector3.zero;
                    }
                    instance.transform.localRotation = Global.s_BornRotation;
                    instance.transform.localScale = Vector3.one;
                    GameObjectHelper.SetActiveSilent(instance, isShow);
                    if (null != action)
                        action(instance);
                    yield break;
                }

            }
            yield return AsyncCreate(realParent, instanceGo =>
            {
                instance = instanceGo;
              
                if (null == instance)
                {
                    LogManager.LogError("无法从预设池中获得预设 ", _prefabs.Count);
                    return;
                }

                GameObjectHelper.SetActiveSilent(instance, isShow);
                if (null != action)
                    action(instance);
            });
        }

        /// <summary>
        /// Returns an instance to the pool; nothing is queued after the application has quit or
        /// when the despawn root is missing.
        /// </summary>
        public void Despawn(GameObject instance)
        {
            try
            {
                if (null == instance || null == instance.transform || null == _despawnRootTransform ||
                    ContextEntranceUtils.IsApplicationQuited)
                {
                    return;
                }

                // With _maxSize 2 and two instances already queued, a third despawned instance is
                // destroyed instead of queued.
                if (_isNeedDestroyWhenDespawn || (-1 != _maxSize && _prefabs.Count >= _maxSize))
                {
                    GameObjectHelper.Destroy(instance);
                    return;
                }

                // Reparenting and deactivation happen before enqueueing, so every queued instance
                // sits inactive under the despawn root.
                instance.transform.SetParent(_despawnRootTransform, !_isUIPrefab);
                GameObjectHelper.SetActiveSilent(instance, false);
                _prefabs.Enqueue(instance);
            }
            catch (Exception exception)
            {
                // Failures are logged and not rethrown, so callers never see an exception from
                // Despawn.
                LogManager.LogException(exception);
            }
        }
    }
}
