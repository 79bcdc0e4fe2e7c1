/*
 * Keeps one PrefabPool per key (a resource path or a template's string form) and a list of keys
 * for each PrefabPriority in the order they were added. Both NewPrefabPool overloads reuse an
 * existing pool for a known key, or else build a pool, register it under its priority, and call
 * DeleteOverflowPrefab. When MaxSize is exceeded, that method evicts the oldest pool of the lowest
 * priority that has one, through DeletePrefabPool. Despawn roots are children named after the key,
 * placed under a PrefabPoolRoot object or the UI prefab root.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class PrefabPoolManager
    {
        /// <summary>
        /// The order of the values is the eviction order: Low pools are evicted first, High pools
        /// last.
        /// </summary>
        public enum PrefabPriority
        {
            High,
            Medium,
            Low,
        }

        private const string RootName = "PrefabPoolRoot";
        private readonly Transform _rootTransform;
        public readonly Dictionary<string, PrefabPool> Prefabs = new Dictionary<string, PrefabPool>();
        /// <summary>
        /// Indexed by (int)PrefabPriority. Each list holds keys oldest first, and its head is the
        /// eviction candidate for that priority.
        /// </summary>
        private readonly List<string>[] _priorities;

        /// <summary>
        /// Cap on the number of pools; a negative value disables eviction.
        /// </summary>
        public int MaxSize = -1;

        public PrefabPoolManager(Transform rootTransform)
        {
            // Reuses an existing PrefabPoolRoot child of rootTransform, or else creates one under
            // it.
            _rootTransform = rootTransform.Find(RootName);
            if (null == _rootTransform)
            {
                _rootTransform = new GameObject(RootName).transform;
                _rootTransform.parent = rootTransform;
            }

            _priorities = new List<string>[TypeUtils.GetEnumCount<PrefabPriority>()];
            TypeUtils.ForeachEnum<PrefabPriority>(priority =>
            {
                _priorities[(int) priority] = new List<string>();
            });
        }

        private Transform UIRootTransform
        {
            get { return Singleton<UIModel>.Instance.UIPrefabRoot; }
        }

        public PrefabPool NewPrefabPool(string resourcePath, Transform prefabPoolSpawnRoot = null, Transform prefabPoolDespawnRoot = null, PrefabLightmapData prefabLightmapData = null, bool isNeedDestroyWhenDespawn = false, int maxSize = -1, PrefabPriority priority = PrefabPriority.Medium, System.Action<PrefabPool> endAction = null)
        {
            if (string.IsNullOrEmpty(resourcePath))
            {
                LogManager.LogError("预设池路径错误");
                return null;
            }

            // An existing pool is returned as is, and the roots, cap and priority passed in this
            // call are ignored.
            if (Prefabs.ContainsKey(resourcePath))
            {
                return Prefabs[resourcePath];
            }

            var isUIPrefab = PathUtils.IsUIPrefabPath(resourcePath);

            prefabPoolDespawnRoot = prefabPoolDespawnRoot ?? GetPrefabPoolDespawnRoot(resourcePath, isUIPrefab);

            // Without an explicit spawn root, instances spawn under the same transform they are
            // parked in.
            var pool = new PrefabPool(resourcePath, prefabPoolSpawnRoot ?? prefabPoolDespawnRoot, prefabPoolDespawnRoot, isUIPrefab, prefabLightmapData, isNeedDestroyWhenDespawn, maxSize, priority);

            
            Prefabs.Add(resourcePath, pool);

            // Keys with an undefined priority are still pooled but are never candidates for
            // eviction.
            if (TypeUtils.IsEnumDefined(priority))
            {
                _priorities[(int)priority].Add(resourcePath);
            }

            // The pool just added is never the one evicted.
            DeleteOverflowPrefab(resourcePath);

            return pool;
        }

        /// <summary>
        /// Calls endAction once loading has finished, even if it failed, so the callback should
        /// check IsSuccess.
        /// </summary>
        public IEnumerator PreloadAsync(string resourcePath, Transform prefabPoolSpawnRoot = null, Transform prefabPoolDespawnRoot = null, PrefabLightmapData prefabLightmapData = null, bool isNeedDestroyWhenDespawn = false, int maxSize = -1, PrefabPriority priority = PrefabPriority.Medium, System.Action<PrefabPool> endAction = null)
        {
            var pool = NewPrefabPool(resourcePath, prefabPoolSpawnRoot, prefabPoolDespawnRoot, prefabLightmapData, isNeedDestroyWhenDespawn, maxSize, priority);
            if (null == pool)
                yield break;
            while (!pool.IsCompleted)
            {
                yield return null;
            }
            if (null != endAction)
                endAction(pool);
        }

        public PrefabPool NewPrefabPool(GameObject baseInstance, Transform prefabPoolSpawnRoot = null, Transform prefabPoolDespawnRoot = null, PrefabLightmapData prefabLightmapData = null, bool isNeedDestroyWhenDespawn = false, int maxSize = -1, PrefabPriority priority = PrefabPriority.Medium)
        {
            if (null == baseInstance)
            {
                LogManager.LogError("预设池预设错误");
                return null;
            }

            // Templates are keyed by their string form, so two templates with the same string
            // share one pool.
            var resourcePath = GameObjectHelper.ToString(baseInstance);

            if (Prefabs.ContainsKey(resourcePath))
            {
                return Prefabs[resourcePath];
            }

            // A RectTransform on the template marks the pool as a UI pool, which changes its
            // despawn parent.
            var rectTransform = baseInstance.GetComponent<RectTransform>();
            prefabPoolDespawnRoot = prefabPoolDespawnRoot ?? GetPrefabPoolDespawnRoot(resourcePath, null != rectTransform);
            var pool = new PrefabPool(baseInstance, prefabPoolSpawnRoot ?? prefabPoolDespawnRoot, prefabPoolDespawnRoot, null != rectTransform, prefabLightmapData, isNeedDestroyWhenDespawn, maxSize, priority);
            Prefabs.Add(resourcePath, pool);

            if (TypeUtils.IsEnumDefined(priority))
            {
                _priorities[(int)priority].Add(resourcePath);
            }

            DeleteOverflowPrefab(resourcePath);

            return pool;
        }

        public void DeletePrefabPool(string resourcePath)
        {
            if (string.IsNullOrEmpty(resourcePath))
            {
                return;
            }

            PrefabPool pool;
            // A pool is removed from its priority list by Name, which equals the key for pools
            // created by this manager.
            if (!Prefabs.TryGetValue(resourcePath, out pool) || null == pool)
            {
                return;
            }
            if (TypeUtils.IsEnumDefined(pool.Priority))
            {
                _priorities[(int)pool.Priority].Remove(pool.Name);
            }
            pool.Clear();
            Prefabs.Remove(resourcePath);
        }

        /// <summary>
        /// Removal here is by the pool's Name rather than a caller-supplied key.
        /// </summary>
        public void DeletePrefabPool(PrefabPool prefabPool)
        {
            if (null == prefabPool)
            {
                return;
            }
            Prefabs.Remove(prefabPool.Name);
            if (TypeUtils.IsEnumDefined(prefabPool.Priority))
            {
                _priorities[(int)prefabPool.Priority].Remove(prefabPool.Name);
            }
            prefabPool.Clear();
        }

        public void DeleteAllPrefabPools()
        {
            // Each pool is cleared before the dictionary is emptied, so queued instances and
            // loaders are released too.
            foreach (var pair in Prefabs)
            {
                pair.Value.Clear();
            }
            Prefabs.Clear();

            foreach (var priority in _priorities)
            {
                priority.Clear();
            }
        }

        public PrefabPool GetPrefabPool(string resourcePath)
        {
            // Returns null for unknown keys instead of throwing.
            return Prefabs.ContainsKey(resourcePath) ? Prefabs[resourcePath] : null;
        }

        public PrefabPool GetPrefabPool(GameObject prefab)
        {
            var resourcePath = GameObjectHelper.ToString(prefab);
            return Prefabs.ContainsKey(resourcePath) ? Prefabs[resourcePath] : null;
        }

        private Transform GetPrefabPoolDespawnRoot(string prefabString, bool isUIPrefab)
        {
            var prefabPoolDespawnParent = isUIPrefab ? UIRootTransform : _rootTransform;
            // An existing child with this name is reused as the despawn root, so pools recreated
            // under the same key park instances in the same place.
            var prefabPoolDespawnRoot = prefabPoolDespawnParent.Find(prefabString) ?? new GameObject(prefabString).transform;
            TransformHelper.SetParentSilent(prefabPoolDespawnRoot, prefabPoolDespawnParent);

            return prefabPoolDespawnRoot;
        }

        private void DeleteOverflowPrefab(string newName)
        {
            // No eviction while MaxSize is negative or the pool count is below it.
            if (MaxSize < 0 || Prefabs.Count < MaxSize)
            {
                return;
            }

            // The number of evictions is fixed at the start; with MaxSize 3 and 4 pools, one pool
            // is evicted, and at exactly 3 pools the loop does not run.
            for(int i = Prefabs.Count - MaxSize; i > 0; --i)
            {
                var delName = string.Empty;
                // find item to be deleted
                for (int j = _priorities.Length - 1; j >= 0; --j)
                {
                    // A list whose head is the new key is skipped entirely, even if older entries
                    // of that priority follow it.
                    if (_priorities[j].Count <= 0 || _priorities[j][0] == newName)
                        continue;

                    delName = _priorities[j][0];
                    break;
                }

                // When no candidate was found, delName stays empty and DeletePrefabPool returns
                // without deleting anything.
                DeletePrefabPool(delName);
            }
        }
    }
}
