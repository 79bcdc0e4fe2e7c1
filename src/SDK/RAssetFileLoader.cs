/*
 * Resolves one asset of type T in one of two ways: straight from Resources, or by first obtaining
 * the asset bundle that holds it and then loading it by file name from that bundle. Load puts a
 * sub asset index into the loader key after a '#', and AssetResourcePath strips it again so that
 * the file path is used for the actual load. AfterInit finishes at once for synchronous Resources
 * loads and otherwise runs _Init as a coroutine, which calls OnFinish once on each of its exit
 * paths, with the asset or null.
 */
using System;
using System.Collections;
using System.IO;
using com.bribevex.Common;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Loads one asset of type T either from Resources or from its asset bundle, depending on
    /// IsLoadAssetBundle. A sub asset index of 0 or more picks that sub asset of the file.
    /// </summary>
    public class RAssetFileLoader<T> : AbstractResourceLoader where T : Object
    {
        /// <summary>
        /// Held until DoDispose releases it, or released early when the bundle load fails or this
        /// loader is disposed while waiting.
        /// </summary>
        protected RAssetBundleLoader _bundleLoader;

        protected AssetBundleRequest _assetBundleRequest;

        public T Asset
        {
            get { return ResultObject as T; }
        }

        public static RAssetFileLoader<T> Load(string resourcePath, Action<bool, T> assetFileLoadedCallback = null,
            LoaderMode loaderMode = ResourceManager.DefaultLoaderMode, int subAssetIndex = -1)
        {
            // A null callback stays null instead of being wrapped, and the wrapper casts the
            // result with as, so a result that is not a T arrives as null.
            var loaderDelgate = assetFileLoadedCallback == null ? (LoaderDelgate)null : ((isOk, o) =>
            {
                assetFileLoadedCallback(isOk, o as T);
            });
            // Each sub asset gets a key of its own: a path a.png with index 2 is joined with '#'
            // and the index, while a negative index keeps the plain path.
            return AutoNew<RAssetFileLoader<T>>(subAssetIndex < 0 ? resourcePath : StringUtils.LinkText(resourcePath, "#", subAssetIndex),
                loaderDelgate, false, false, loaderMode, subAssetIndex);
        }

        protected override void AfterInit(object[] args)
        {
            // The extra AutoNew arguments arrive in order, the loader mode first and then the sub
            // asset index; a missing one falls back to the default mode or to -1.
            var loaderMode = args.Length > 0 ? (LoaderMode)args[0] : ResourceManager.DefaultLoaderMode;
            var subAssetIndex = args.Length > 1 ? (int)args[1] : -1;
            // Sync loads from Resources finish inside this call, with no coroutine.
            if (loaderMode == LoaderMode.Sync && !Singleton<ResourceManager>.Instance.IsLoadAssetBundle)
            {
                var getAsset = LoadFromResources(PathUtils.GetPathWithoutExtension(AssetResourcePath), subAssetIndex);
                DebugAsset(getAsset);
                OnFinish(getAsset);
                return;
            }
            ContextEntranceUtils.StaticStartCoroutine(_Init(loaderMode, subAssetIndex));
        }

        private static Object LoadFromResources(string path, int subAssetIndex)
        {
            // A negative index loads the main asset. Otherwise every T at the path is loaded and
            // the index picks one: with three sprites, index 3 gives null.
            if (subAssetIndex < 0)
            {
                return Resources.Load<T>(path);
            }
            var subAssets = Resources.LoadAll<T>(path);
            return null != subAssets && subAssetIndex < subAssets.Length ? subAssets[subAssetIndex] : null;
        }

        protected string AssetResourcePath
        {
            get
            {
                // Cuts at the last '#', so a.png#2 gives a.png, and a path without '#' is returned
                // whole.
                var index = ResourcePathWithExtension.LastIndexOf('#');
                return index < 0 ? ResourcePathWithExtension : ResourcePathWithExtension.Substring(0, index);
            }
        }

        private IEnumerator _Init(LoaderMode loaderMode, int subAssetIndex)
        {
            Object getAsset = null;
            string resourcePath = AssetResourcePath;
            if (!Singleton<ResourceManager>.Instance.IsLoadAssetBundle)
            {
                string path = PathUtils.GetPathWithoutExtension(resourcePath);
                // Only a whole-asset async load polls a request; sub asset loads and any other
                // mode load at once inside the coroutine.
                if (loaderMode == LoaderMode.Async && subAssetIndex < 0)
                {
                    var request = Resources.LoadAsync<T>(path);
                    while (!request.isDone)
                    {
                        yield return null;
                    }
                    getAsset = request.asset;
                }
                else
                {
                    getAsset = LoadFromResources(path, subAssetIndex);
                }
            }
            else
            {
                // The manifest maps the main asset path to the bundle that holds it; when no
                // bundle name is found, the load ends with null.
                string abName = Singleton<ResourceManager>.Instance.ABManifest
                    .GetABNameFromMainAssetResourcePath(resourcePath);
                if (string.IsNullOrEmpty(abName))
                {
                    LogManager.LogError("找不到ab文件", resourcePath);
                    OnFinish(null);
                    yield break;
                }

                // The bundle loader runs in the same mode as this loader.
                _bundleLoader = RAssetBundleLoader.Load(abName, null, false, loaderMode);
                while (!_bundleLoader.IsCompleted)
                {
                    // If this loader is disposed while the bundle is still loading, the bundle
                    // loader is released at once and the load ends with null.
                    if (IsReadyDisposed)
                    {
                        AbstractResourceLoader.Release(ref _bundleLoader);
                        OnFinish(null);
                        yield break;
                    }
                    yield return null;
                }

                if (!_bundleLoader.IsSuccess)
                {
                    LogManager.LogErrorFormat("[RAssetFileLoader]Load BundleLoader Failed(Error) when Finished: {0}",
                        resourcePath);
                    AbstractResourceLoader.Release(ref _bundleLoader);
                    OnFinish(null);
                    yield break;
                }
                DateTime beginTime = DateTime.Now;
                // A streamed scene bundle holds scenes rather than loadable assets, so nothing is
                // loaded from it and the result stays null.
                if (!_bundleLoader.Bundle.isStreamedSceneAssetBundle)
                {
                    // Assets in a bundle are looked up by file name alone: the directory is
                    // dropped and the extension kept.
                    string assetName = Path.GetFileName(resourcePath);
                    if (subAssetIndex >= 0)
                    {
                        var subAssets = _bundleLoader.Bundle.LoadAssetWithSubAssets<T>(assetName);
                        getAsset = null != subAssets && subAssetIndex < subAssets.Length ? subAssets[subAssetIndex] : null;
                    }
                    else if (loaderMode == LoaderMode.Async)
                    {
                        _assetBundleRequest = _bundleLoader.Bundle.LoadAssetAsync<T>(assetName);
                        while (!_assetBundleRequest.isDone)
                        {
                            yield return null;
                        }
                        getAsset = _assetBundleRequest.asset;
                    }
                    else
                    {
                        getAsset = _bundleLoader.Bundle.LoadAsset<T>(assetName);
                    }
                    // Records the asset on the bundle loader, which ignores null.
                    _bundleLoader.PushLoadedAsset(getAsset);
                }

                // beginTime is taken after the wait for the bundle, so the logged time covers only
                // loading the asset out of it.
                Singleton<ResourceManager>.Instance.LogLoadTime("AssetFileBridge", resourcePath, beginTime);
            }
            DebugAsset(getAsset);
            OnFinish(getAsset);
        }

        protected void DebugAsset(Object asset)
        {
            // A null asset is only logged here; OnFinish still runs afterwards with the null.
            if (null == asset)
            {
                LogManager.LogErrorFormat("[RAssetFileLoader] Asset is NULL: {0}", ResourcePathWithExtension);
                return;
            }
            Singleton<ResourceManager>.Instance.LogRequest(typeof(T).Name, ResourcePathWithExtension);
        }

        protected override void DoDispose()
        {
            base.DoDispose();
            AbstractResourceLoader.Release(ref _bundleLoader);
        }
    }
}
