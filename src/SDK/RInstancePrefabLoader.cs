/*
 * Two loaders work together for each instance: the outer one, created by Load, carries an
 * InstanceParam and holds an inner Preload loader for the prefab asset. AfterInit tells the two
 * apart by whether its second init argument is an InstanceParam. The outer loader waits for the
 * inner one, directly or in a coroutine, then instantiates the prefab and finishes with the
 * instance or null. Disposing the outer loader destroys its instance and releases the inner
 * loader.
 */
using System;
using System.Collections;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Preload shares the prefab asset by path. Load makes a loader of its own that instantiates
    /// the prefab under the parent once the asset is there; its result and InstanceAsset are the
    /// instance, which is destroyed when the loader is disposed.
    /// </summary>
    public class RInstancePrefabLoader : RAssetFileLoader<GameObject>
    {
        /// <summary>
        /// HasPose selects the explicit Position and Rotation; without it, IsWorldPositionStays
        /// decides how parenting treats the instance.
        /// </summary>
        private class InstanceParam
        {
            public Transform Parent;
            public bool IsWorldPositionStays;
            public bool HasPose;
            public Vector3 Position;
            public Quaternion Rotation;
        }

        private RInstancePrefabLoader _prefabLoader;

        public GameObject InstanceAsset { get; private set; }

        public static RInstancePrefabLoader Preload(string resourcePath, Action<bool, object> callback,
            LoaderMode loaderMode = ResourceManager.DefaultLoaderMode)
        {
            return AutoNew<RInstancePrefabLoader>(resourcePath, ToLoaderDelgate(callback), false, false, loaderMode);
        }

        public static RInstancePrefabLoader Load(string resourcePath, bool isSync, Transform parent,
            Action<bool, object> callback = null, bool isWorldPositionStays = true)
        {
            // The mode comes from isSync, and the InstanceParam follows it as the second extra
            // argument, which AfterInit reads as args[1].
            return AutoNew<RInstancePrefabLoader>(resourcePath, ToLoaderDelgate(callback), true, false,
                isSync ? LoaderMode.Sync : LoaderMode.Async,
                new InstanceParam { Parent = parent, IsWorldPositionStays = isWorldPositionStays });
        }

        public static RInstancePrefabLoader Load(string resourcePath, bool isSync, Transform parent, Vector3 position,
            Quaternion rotation, Action<bool, object> callback = null)
        {
            return AutoNew<RInstancePrefabLoader>(resourcePath, ToLoaderDelgate(callback), true, false,
                isSync ? LoaderMode.Sync : LoaderMode.Async,
                new InstanceParam { Parent = parent, HasPose = true, Position = position, Rotation = rotation });
        }

        private static LoaderDelgate ToLoaderDelgate(Action<bool, object> callback)
        {
            return callback == null ? (LoaderDelgate)null : ((isOk, o) => callback(isOk, o));
        }

        protected override void AfterInit(object[] args)
        {
            // Preload passes only the mode, so args[1] is missing and the base class runs a plain
            // asset load.
            var instanceParam = args.Length > 1 ? args[1] as InstanceParam : null;
            if (null == instanceParam)
            {
                base.AfterInit(args);
                return;
            }

            // The inner loader can already be complete here, for example after a synchronous
            // Resources load, and then the instance is made without a coroutine.
            _prefabLoader = Preload(ResourcePathWithExtension, null, (LoaderMode)args[0]);
            if (_prefabLoader.IsCompleted)
            {
                Instantiate(instanceParam);
                return;
            }
            ContextEntranceUtils.StaticStartCoroutine(InstantiateAsync(instanceParam));
        }

        private IEnumerator InstantiateAsync(InstanceParam instanceParam)
        {
            while (!_prefabLoader.IsCompleted)
            {
                yield return null;
            }
            Instantiate(instanceParam);
        }

        private void Instantiate(InstanceParam instanceParam)
        {
            var prefab = _prefabLoader.Asset;
            // If the prefab is missing or this loader is disposed during the wait, the load ends
            // with null and no instance is made.
            if (null == prefab || IsReadyDisposed)
            {
                OnFinish(null);
                return;
            }
            // With a pose, the helper also gets the prefab's path; without one, Unity's
            // Instantiate applies IsWorldPositionStays.
            InstanceAsset = instanceParam.HasPose
                ? GameObjectHelper.Instantiate(prefab, instanceParam.Parent, instanceParam.Position, instanceParam.Rotation, _prefabLoader.ResourcePathWithExtension)
                : UnityEngine.Object.Instantiate(prefab, instanceParam.Parent, instanceParam.IsWorldPositionStays);
            OnFinish(InstanceAsset);
        }

        protected override void DoDispose()
        {
            base.DoDispose();
            if (null != InstanceAsset)
            {
                // The instance belongs to this loader and is destroyed here; the prefab loader is
                // released afterwards.
                GameObjectHelper.Destroy(InstanceAsset);
                InstanceAsset = null;
            }
            AbstractResourceLoader.Release(ref _prefabLoader);
        }
    }
}
