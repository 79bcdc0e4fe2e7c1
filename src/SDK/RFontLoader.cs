/*
 * Binds fonts to UI Text components and keeps one loader per Text in a static dictionary, so that
 * font's reference can be released later. SetFont first releases any earlier font on the Text,
 * then starts a new load and assigns the font once it succeeds. Load picks the file extension and
 * creates the loader through AutoNew. AfterInit hands the real work to an RFontAssetFileLoader and
 * passes its result to OnFinish, and DoDispose releases that inner loader.
 */
using System.IO;
using com.bribevex.Common;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    public class RFontLoader : AbstractResourceLoader
    {
        /// <summary>
        /// Holds at most one loader per Text, because SetFont removes any existing entry before
        /// calling Add, which would otherwise throw on a duplicate key.
        /// </summary>
        private static readonly Dictionary<Text, RFontLoader> _loaded = new Dictionary<Text, RFontLoader>();

        /// <summary>
        /// 资源引用
        /// </summary>
        protected RAssetFileLoader<Font> AssetLoader;

        public Font Font
        {
            get { return ResultObject as Font; }
        }

        /// <summary>
        /// Mirrors the progress of the inner file loader that AfterInit assigns.
        /// </summary>
        public override float Progress { get { return AssetLoader.Progress; } }

        /// <summary>
        /// Fixed at false, so the inner loader never releases after completion, whatever
        /// isReleaseAfterComplete was passed to Load.
        /// </summary>
        protected bool IsReleaseAfterComplete => false;

        /// <summary>
        /// The inner font file is always loaded synchronously.
        /// </summary>
        protected LoaderMode LoaderMode => LoaderMode.Sync;

        public static void SetFont(Text text, string resourcePath, System.Action completeAction = null)
        {
            if (null == text)
            {
                LogManager.LogError("image == null");
                return;
            }

            // Clears the old font and its loader first, so the Add below cannot hit an existing
            // key.
            ReleaseFont(text);
            // The loader is stored even if the load fails; in that case the callback returns
            // silently, leaving the Text with no font and completeAction uncalled.
            _loaded.Add(text, Load(resourcePath, (isOk, obj) =>
                    {
                        if (!isOk || null == obj)
                        {
                            return;
                        }
                        text.font = obj;
                        if (completeAction != null)
                        {
                            completeAction();
                        }
                    }));
        }

        public static void ReleaseAllFonts(Transform transform)
        {
            // Passing true includes inactive children, so hidden Text components are released too.
            foreach (var text in transform.GetComponentsInChildren<Text>(true))
            {
                ReleaseFont(text);
            }
        }

        public static void ReleaseFont(Text text)
        {
            RFontLoader rTextureIconLoader;
            if (!_loaded.TryGetValue(text, out rTextureIconLoader))
            {
                return;
            }
            // The Text loses its font as well as its dictionary entry, before the loader reference
            // is dropped.
            text.font = null;
            rTextureIconLoader.Release();
            _loaded.Remove(text);
        }

        public static RFontLoader Load(string resourcePath, System.Action<bool, Font> callback = null,
            bool isReleaseAfterComplete = false)
        {
            // A path containing "SimH" (case-sensitive) gets "ttf" and any other path gets
            // "fontsettings", e.g. "Fonts/SimHei" becomes "Fonts/SimHei.ttf" and "Fonts/Title"
            // becomes "Fonts/Title.fontsettings".
            resourcePath= Path.ChangeExtension(resourcePath, resourcePath.Contains("SimH")?"ttf" : "fontsettings"); 
            var loaderDelgate = new LoaderDelgate((isOk, o) =>
            {
                // Any result that is not a Font, including null, is reported as callback(false,
                // null), whatever isOk says.
                if (!(o is Font))
                {
                    LogManager.LogError("file[" + resourcePath + "] fail to Load");
                    if (callback != null)
                        callback(false, null);
                    return;
                }
                if (callback != null)
                    callback(isOk, (Font) o);
            });
            return AutoNew<RFontLoader>(resourcePath, loaderDelgate, isReleaseAfterComplete);
        }

        protected override void AfterInit(object[] args)
        {
            // The inner loader receives this loader's path, and its result goes to OnFinish
            // regardless of _isOk, so the Font property exposes whatever object came back.
            AssetLoader = RFontAssetFileLoader.Load(ResourcePathWithExtension,
                (_isOk, _obj) =>
                {
                    OnFinish(_obj);
                }, isReleaseAfterComplete: IsReleaseAfterComplete, loaderMode: LoaderMode);
        }

        protected override void DoDispose()
        {
            // The base dispose runs first, then the reference to the inner font file loader is
            // released.
            base.DoDispose();
            AbstractResourceLoader.Release(ref AssetLoader);
        }
    }
}
