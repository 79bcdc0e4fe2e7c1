/*
 * Adds a typed result to a forwarded asset file load. AfterInit builds the path, applying
 * Extension when a subclass sets one, starts an RAssetFileLoader for it and finishes with whatever
 * that loader returns. Progress reports the inner loader's progress once it exists. Disposal
 * releases the inner loader.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Loads one asset of type TAsset through a shared RAssetFileLoader; subclasses only name the
    /// loader type and, where needed, the file extension.
    /// </summary>
    public abstract class RSimpleResourceLoader<TLoader, TAsset> : AbstractResourceLoader
        where TLoader : RSimpleResourceLoader<TLoader, TAsset>, new()
        where TAsset : UnityEngine.Object
    {
        private RAssetFileLoader<TAsset> _assetFileLoader;

        /// <summary>
        /// Null keeps the extension the caller gave.
        /// </summary>
        protected virtual string Extension
        {
            get { return null; }
        }

        public TAsset Asset
        {
            get { return ResultObject as TAsset; }
        }

        public override float Progress
        {
            get { return null != _assetFileLoader ? _assetFileLoader.Progress : base.Progress; }
        }

        public static TLoader Load(string resourcePath, Action<bool, TAsset> callback, bool isReleaseAfterComplete = false)
        {
            var loaderDelgate = callback == null ? (LoaderDelgate)null : ((isOk, o) =>
            {
                callback(isOk, o as TAsset);
            });
            return AutoNew<TLoader>(resourcePath, loaderDelgate, false, isReleaseAfterComplete);
        }

        protected override void AfterInit(object[] args)
        {
            // With Extension ".mat", the path a/b.prefab becomes a/b.mat; a null or empty
            // Extension keeps the path as given.
            string path = string.IsNullOrEmpty(Extension)
                ? ResourcePathWithExtension
                : Path.ChangeExtension(ResourcePathWithExtension, Extension);
            // The inner callback ignores isOk and finishes with the asset itself, so a failed load
            // arrives as null.
            _assetFileLoader = RAssetFileLoader<TAsset>.Load(path, (isOk, asset) =>
            {
                OnFinish(asset);
            });
        }

        protected override void DoDispose()
        {
            base.DoDispose();
            AbstractResourceLoader.Release(ref _assetFileLoader);
        }
    }
}
