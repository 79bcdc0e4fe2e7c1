/*
 * Shares resource loaders per concrete type and path, counts their users and disposes them in
 * batches. AutoNew revives the loader registered for a path or builds a new one, raises RefCount,
 * and runs or queues the callback. A subclass reports its result through OnFinish, which runs the
 * queued callbacks once. Release parks a loader at zero users, and DoGarbageCollect later disposes
 * it and drops its shared entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public delegate void LoaderDelgate(bool isOk, object resultObject);

    public enum LoaderMode
    {
        Sync,
        Async,
    }

    /// <summary>
    /// Base of every resource loader. Loaders of one type are shared by path and counted by
    /// reference; a released loader waits in UnUsesLoaders until a garbage collect disposes it.
    /// </summary>
    public abstract class AbstractResourceLoader
    {
        /// <summary>
        /// Seconds between two collects started by InitGcCollect.
        /// </summary>
        private const float GcIntervalTime = 10.0f;

        /// <summary>
        /// The outer key is the concrete loader type and the inner key the path, so two loader
        /// types can use the same path without sharing a loader.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<string, AbstractResourceLoader>> s_SharedLoaders =
            new Dictionary<Type, Dictionary<string, AbstractResourceLoader>>();

        /// <summary>
        /// Loaders whose reference count fell to 0, with the time they were released.
        /// </summary>
        public static readonly Dictionary<AbstractResourceLoader, float> UnUsesLoaders =
            new Dictionary<AbstractResourceLoader, float>();

        private static bool s_IsGcCollectStarted;

        private readonly List<LoaderDelgate> _afterFinishedCallbacks = new List<LoaderDelgate>();

        private bool _isShared;

        public string ResourcePathWithExtension { get; private set; }

        public object ResultObject { get; private set; }

        public bool IsCompleted { get; private set; }

        public bool IsSuccess
        {
            // A loader released before its load finished reports failure to callbacks even if a
            // result arrived.
            get { return IsCompleted && !IsReadyDisposed && null != ResultObject; }
        }

        public bool IsReadyDisposed { get; private set; }

        public int RefCount { get; private set; }

        public virtual float Progress
        {
            get { return IsCompleted ? 1.0f : 0.0f; }
        }

        public static T AutoNew<T>(string url, LoaderDelgate callback = null, bool forceCreateNew = false,
            bool isReleaseAfterComplete = false, params object[] initArgs) where T : AbstractResourceLoader, new()
        {
            T loader = null;
            Dictionary<string, AbstractResourceLoader> loaders;
            if (!s_SharedLoaders.TryGetValue(typeof(T), out loaders))
            {
                loaders = new Dictionary<string, AbstractResourceLoader>();
                s_SharedLoaders.Add(typeof(T), loaders);
            }

            AbstractResourceLoader sharedLoader;
            // Reuse needs a non-null path and no forceCreateNew; it takes the loader out of
            // UnUsesLoaders and clears IsReadyDisposed, so a pending collect no longer disposes
            // it.
            if (!forceCreateNew && null != url && loaders.TryGetValue(url, out sharedLoader))
            {
                loader = (T)sharedLoader;
                UnUsesLoaders.Remove(loader);
                loader.IsReadyDisposed = false;
            }
            else
            {
                loader = new T();
                // Forced or pathless loaders are never registered, so later calls cannot find them
                // and Dispose leaves the shared map alone for them.
                if (!forceCreateNew && null != url)
                {
                    loader._isShared = true;
                    loaders.Add(url, loader);
                }
                loader.ResourcePathWithExtension = url;
                // AfterInit runs only for new loaders, never on reuse; a null initArgs becomes an
                // empty array.
                loader.AfterInit(initArgs ?? new object[0]);
            }

            // Each AutoNew call needs a matching Release; for example, two calls give RefCount 2,
            // and only the second Release parks the loader.
            loader.RefCount++;
            if (null != callback)
            {
                loader.AddCallback(callback);
            }
            if (isReleaseAfterComplete)
            {
                // Queued after the caller's callback, so that callback sees the result before this
                // Release runs.
                loader.AddCallback((isOk, obj) => loader.Release());
            }
            return loader;
        }

        public static IEnumerator WaitForCompleteAsync(AbstractResourceLoader loader)
        {
            // A null loader ends the wait at once; otherwise the loop checks once per yielded
            // frame.
            while (null != loader && !loader.IsCompleted)
            {
                yield return null;
            }
        }

        public IEnumerator WaitForCompleteAsync()
        {
            return WaitForCompleteAsync(this);
        }

        public static void Release<T>(ref T loader) where T : AbstractResourceLoader
        {
            if (null == loader)
            {
                return;
            }
            loader.Release();
            // Clears the caller's variable so the same reference cannot be released again through
            // it.
            loader = null;
        }

        public void Release()
        {
            // Once a loader is parked, further Release calls are ignored, so the count does not go
            // below zero.
            if (IsReadyDisposed)
            {
                return;
            }
            RefCount--;
            if (RefCount > 0)
            {
                return;
            }
            IsReadyDisposed = true;
            UnUsesLoaders[this] = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Disposes every loader released so far.
        /// </summary>
        public static void DoGarbageCollect()
        {
            // The keys are copied and the set is cleared before disposing, so the loop never walks
            // a collection it changes; a failing Dispose is logged and the rest still run.
            var loaders = new List<AbstractResourceLoader>(UnUsesLoaders.Keys);
            UnUsesLoaders.Clear();
            foreach (var loader in loaders)
            {
                try
                {
                    loader.Dispose();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }
        }

        public static void DoSystemGarbageCollect()
        {
            // Runs the .NET garbage collector and leaves UnUsesLoaders alone.
            GC.Collect();
        }

        /// <summary>
        /// Starts the periodic collect of released loaders; later calls do nothing.
        /// </summary>
        public static void InitGcCollect()
        {
            if (s_IsGcCollectStarted)
            {
                return;
            }
            s_IsGcCollectStarted = true;
            ContextEntranceUtils.StaticStartCoroutine(GcCollectAsync());
        }

        private static IEnumerator GcCollectAsync()
        {
            while (true)
            {
                // WaitForSecondsRealtime keeps the interval in real seconds, unaffected by
                // Time.timeScale.
                yield return new WaitForSecondsRealtime(GcIntervalTime);
                DoGarbageCollect();
            }
        }

        protected virtual void AfterInit(object[] args)
        {
        }

        protected virtual void OnFinish(object resultObj)
        {
            ResultObject = resultObj;
            IsCompleted = true;
            // The callbacks are copied and the list is cleared first; a callback added while they
            // run reaches AddCallback with IsCompleted true and is called at once.
            var callbacks = _afterFinishedCallbacks.ToArray();
            _afterFinishedCallbacks.Clear();
            foreach (var callback in callbacks)
            {
                callback(IsSuccess, ResultObject);
            }
        }

        protected virtual void DoDispose()
        {
        }

        private void AddCallback(LoaderDelgate callback)
        {
            // On a completed loader a late callback runs synchronously, inside this call.
            if (IsCompleted)
            {
                callback(IsSuccess, ResultObject);
                return;
            }
            _afterFinishedCallbacks.Add(callback);
        }

        private void Dispose()
        {
            if (_isShared)
            {
                Dictionary<string, AbstractResourceLoader> loaders;
                // The entry is removed only if it still points to this loader.
                if (s_SharedLoaders.TryGetValue(GetType(), out loaders) && loaders.ContainsKey(ResourcePathWithExtension)
                    && loaders[ResourcePathWithExtension] == this)
                {
                    loaders.Remove(ResourcePathWithExtension);
                }
            }
            // Pending callbacks are dropped without being called, and the subclass frees its data
            // before the result is cleared.
            _afterFinishedCallbacks.Clear();
            DoDispose();
            ResultObject = null;
        }
    }
}
