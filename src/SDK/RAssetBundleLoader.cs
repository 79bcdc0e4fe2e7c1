/*
 * Wraps one asset bundle in the loader lifecycle. AfterInit first starts a loader for each
 * dependency the manifest lists, then reads the bundle file synchronously and finishes with it.
 * Asset loaders obtain the bundle through Load, record what they took with PushLoadedAsset and
 * release the loader when done. DoDispose then unloads the bundle and releases each dependency
 * loader.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Loads one asset bundle file, after the bundles it depends on. Assets taken from the bundle
    /// are recorded with PushLoadedAsset; disposing unloads the bundle and releases its
    /// dependencies.
    /// </summary>
    public class RAssetBundleLoader : AbstractResourceLoader
    {
        private readonly List<RAssetBundleLoader> _dependencyLoaders = new List<RAssetBundleLoader>();

        private readonly List<Object> _loadedAssets = new List<Object>();

        public AssetBundle Bundle
        {
            get { return ResultObject as AssetBundle; }
        }

        public static RAssetBundleLoader Load(string abName, LoaderDelgate callback = null, bool isReleaseAfterComplete = false,
            LoaderMode loaderMode = ResourceManager.DefaultLoaderMode)
        {
            return AutoNew<RAssetBundleLoader>(abName, callback, false, isReleaseAfterComplete, loaderMode);
        }

        protected override void AfterInit(object[] args)
        {
            var manifest = Singleton<ResourceManager>.Instance.ABManifest;
            if (null != manifest)
            {
                // Dependencies are started before the bundle is read, in the default mode, and
                // nothing here waits for them.
                foreach (var dependency in manifest.GetAllDependencies(ResourcePathWithExtension))
                {
                    _dependencyLoaders.Add(Load(dependency));
                }
            }

            string fullPath = Singleton<ResourceManager>.Instance.GetAssetBunlePath(ResourcePathWithExtension);
            // A path the resource manager cannot resolve finishes the loader with a null result
            // instead of trying LoadFromFile.
            if (string.IsNullOrEmpty(fullPath))
            {
                LogManager.LogError("[RAssetBundleLoader] Not found ", ResourcePathWithExtension);
                OnFinish(null);
                return;
            }
            System.DateTime beginTime = System.DateTime.Now;
            var bundle = AssetBundle.LoadFromFile(fullPath);
            Singleton<ResourceManager>.Instance.LogLoadTime("AssetBundle", fullPath, beginTime);
            OnFinish(bundle);
        }

        public void PushLoadedAsset(Object asset)
        {
            if (null != asset)
            {
                _loadedAssets.Add(asset);
            }
        }

        protected override void DoDispose()
        {
            base.DoDispose();
            _loadedAssets.Clear();
            if (null != Bundle)
            {
                // Unload(false) frees the bundle itself but leaves assets already loaded from it
                // in memory for their users.
                Bundle.Unload(false);
            }
            for (int i = 0; i < _dependencyLoaders.Count; i++)
            {
                // Each dependency loader taken in AfterInit is released once, matching the Load
                // that created it; clearing the list afterwards means a second dispose releases
                // nothing.
                _dependencyLoaders[i].Release();
            }
            _dependencyLoaders.Clear();
        }
    }
}
