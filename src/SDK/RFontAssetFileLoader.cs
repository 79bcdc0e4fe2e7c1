/*
 * Loads a Font, either with Resources.Load or out of an asset bundle, depending on
 * ResourceManager.IsLoadAssetBundle. Load wraps the caller's callback and creates the loader
 * through AutoNew, passing the LoaderMode as the only init argument. AfterInit reads that argument
 * back and starts the _Init coroutine. In the bundle branch, _Init looks up the bundle name in the
 * manifest, waits for an RAssetBundleLoader, extracts the font and logs the extraction time. Every
 * exit path, failed or not, ends with OnFinish, so callers are always notified.
 */
using System;
using System.Collections;
using System.IO;
using com.bribevex.Common;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    public class RFontAssetFileLoader : RAssetFileLoader<Font>
    {
        public static RFontAssetFileLoader Load(string resourcePath, Action<bool, Object> assetFileLoadedCallback = null,
            bool isReleaseAfterComplete = false, LoaderMode loaderMode = LoaderMode.Sync)
        {
            // A null callback gives a null delegate; otherwise the adapter forwards the result
            // cast with as, so a result that is not a UnityEngine.Object reaches the callback as
            // null.
            var loaderDelgate = assetFileLoadedCallback == null ? (LoaderDelgate)null : ((isOk, o) =>
            {
                assetFileLoadedCallback(isOk, o as Object);
            });
            // The object array carries the LoaderMode as element 0, which AfterInit casts back
            // without checking.
            return AbstractResourceLoader.AutoNew<RFontAssetFileLoader>(resourcePath, loaderDelgate,
                false, isReleaseAfterComplete, new object[] { loaderMode });
        }

        protected override void AfterInit(object[] args)
        {
            // The cast of args[0] depends on Load having put a LoaderMode first in the init
            // arguments.
            ContextEntranceUtils.StaticStartCoroutine(
                _Init((LoaderMode)args[0]));
        }

        private IEnumerator _Init(LoaderMode loaderMode, int subAssetIndex = -1)
        {
            Object getAsset = null;
            if (!Singleton<ResourceManager>.Instance.IsLoadAssetBundle)
            {
                // Resources.Load expects a path without its extension, so the extension is
                // stripped before the lookup.
                string path = PathUtils.GetPathWithoutExtension(ResourcePathWithExtension);
                getAsset = Resources.Load<Font>(path);
            }

            else
            {
#region bundle

                // An empty result means no bundle lists this path as its main asset, and the load
                // ends with a null result.
                string abName = Singleton<ResourceManager>.Instance.ABManifest
                    .GetABNameFromMainAssetResourcePath(ResourcePathWithExtension);
                if (string.IsNullOrEmpty(abName))
                {
                    LogManager.LogError("找不到ab文件", ResourcePathWithExtension);
                    OnFinish(null);
                    yield break;
                }

                // The bundle is loaded in the same mode as the font and held in _bundleLoader.
                _bundleLoader = RAssetBundleLoader.Load(abName, null, false, loaderMode);
                while (!_bundleLoader.IsCompleted)
                {
                    // If this loader is disposed while the bundle is still loading, the bundle
                    // reference is released and the load finishes empty instead of continuing.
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
                        ResourcePathWithExtension);
                    AbstractResourceLoader.Release(ref _bundleLoader);
                    OnFinish(null);
                    yield break;
                }
                // The time measured from here covers only extracting the font from the bundle, not
                // loading the bundle itself.
                DateTime beginTime = DateTime.Now;
                // A streamed scene bundle holds no loadable assets, so the result stays null and
                // is logged as a null asset below.
                if (!_bundleLoader.Bundle.isStreamedSceneAssetBundle)
                {
                    if(loaderMode==LoaderMode.Async)
                    {
                        // The asset name is the file name with its extension, e.g.
                        // "Fonts/Title.fontsettings" becomes "Title.fontsettings"; asset then
                        // gives the request's main asset.
                        _assetBundleRequest = _bundleLoader.Bundle.LoadAssetWithSubAssetsAsync<Font>(Path.GetFileName(ResourcePathWithExtension));
                        while (!_assetBundleRequest.isDone)
                        {
                            yield return null;
                        }
                        getAsset = _assetBundleRequest.asset;
                    }
                    else if (loaderMode == LoaderMode.Sync)
                    {

                        // In sync mode, the first Font found under that name is used, and an empty
                        // or null array ends the load immediately.
                        var getAssets= _bundleLoader.Bundle.LoadAssetWithSubAssets<Font>(Path.GetFileName(ResourcePathWithExtension));
                        if (getAssets == null||getAssets.Length<=0)
                        {
                            LogManager.LogErrorFormat("[RAssetFileLoader] LoadAllAssetsAsync Failed(Error) when Finished: {0}", ResourcePathWithExtension);
                            OnFinish(null);
                            yield break;
                        }
                        getAsset=getAssets[0];
                    }
                    // In async mode getAsset can still be null at this point; the null check comes
                    // after the time log.
                    _bundleLoader.PushLoadedAsset(getAsset);
                }
                else
                {
                    getAsset = null;
                }

                Singleton<ResourceManager>.Instance.LogLoadTime("AssetFileBridge",
                    ResourcePathWithExtension, beginTime);

#endregion

                // A null asset is only logged and still passed to OnFinish; subAssetIndex is
                // always -1 here because AfterInit never supplies it.
                if (getAsset==null)
                {
                    LogManager.LogErrorFormat("Asset is NULL: {0} {1}",ResourcePathWithExtension,subAssetIndex);
                }
            }
            // Both the Resources branch and the bundle branch converge here, but only the bundle
            // branch logs a null result.
            DebugAsset(getAsset);
            OnFinish(getAsset);
            yield break;
        }
    }
}
