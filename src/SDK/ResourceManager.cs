/*
 * A singleton that decides whether resources come from asset bundles, prepares the bundle
 * environment and resolves resource file locations. InitAsync runs in a fixed order: it reads the
 * config, then loads the manifest, the shaders and the materials, and finally starts loader
 * garbage collection. Each preload step does nothing unless the game is playing with bundles
 * enabled, and each runs only once unless forced. Path lookup checks the download folder first
 * when that priority is set, then the Bundles folder under StreamingAssets, using a native check
 * on the Android player. The class also provides raw byte reading, request and timing logs gated
 * by LogLevel, and collection of unused loaders.
 */
using System.IO;
using com.bribevex.Common;
using com.bribevex.nativecode;
using UnityEngine;
using System;
using System.Collections;

namespace com.bribevex.SDK
{
    public class ResourceManager : com.bribevex.Common.Singleton<ResourceManager>
    {
        /// <summary>
        /// 默认的资源同步异步加载模式。
        /// 默认是同步加载模式。
        /// </summary>
        public const LoaderMode DefaultLoaderMode = LoaderMode.Sync;

        public const string BundlesDirName = "Bundles";
        public const string ABManifestFileName = "clientabmanifest";    // 当前版本的AssetBundleManifest文件名
        public const string ShaderVariantFileName = "clientshadervariant";    // 当前版本的ShaderVariantCollection文件名
        public const string ShadersFileName = "clientshader";    // 当前版本的Shader AssetBundle文件名
        public const string MaterialsFileName = "clientmaterials"; // 当前版本的Materials AssetBundle 文件名

        /// <summary>
        /// Invalid is returned when the file is found in neither location.
        /// </summary>
        public enum ResourceFullPathType
        {
            Invalid,
            //资源存在于StreamingAssets的Bundles文件夹
            InApp,
            //资源存在于Document的Download文件夹
            InDocument,
        }

        public enum LoadingLogLevel
        {
            //不输出任何日志
            None = 0,
            //输出加载时间信息
            ShowTime = 1,
            //输出加载请求和加载时间详细信息
            ShowDetail = 2
        }

        /// <summary>
        /// TextureScale divides 1 by the integer value of this quality.
        /// </summary>
        public static ResourceQuality Quality = ResourceQuality.Sd;

        /// <summary>
        /// ShowDetail (2) enables both request and timing logs, and ShowTime (1) enables timing
        /// logs only; both also require ClientResourceConfig.IsShowLog.
        /// </summary>
        public static int LogLevel = (int)LoadingLogLevel.ShowDetail;

        /// <summary>
        /// With PersistentDataPathPriority, downloaded files take precedence over in-app ones; with
        /// any other value, GetResourceFullPathType never checks the download folder.
        /// </summary>
        public static ResourcePathPriorityType ResourcePathPriorityType = ResourcePathPriorityType.PersistentDataPathPriority;

        /// <summary>
        /// Base folder for downloaded bundles, searched by TryGetDocumentResourceUrl.
        /// </summary>
        public readonly string BundleDocumentPath;
        /// <summary>
        /// The file-system form of StreamingAssets/Bundles, always used for the File.Exists checks.
        /// </summary>
        public readonly string InAppPath;
        /// <summary>
        /// The WWW form of the same folder, returned only when the caller asks for a WWW path.
        /// </summary>
        public readonly string InAppWWWPath;

        /// <summary>
        /// Each flag is set before its step loads anything, so a failed step is not retried unless
        /// isForce is passed.
        /// </summary>
        private bool _hasPreloadAssetBundleManifest;
        private bool _hasPreloadShader;
        private bool _hasPreloadMaterials;

        //是否加载AB资源,加载过程中决定后不可更改
        public bool IsLoadAssetBundle { get; private set; }

        public ResourceManager()
        {
            BundleDocumentPath = PathUtils.DownloadArchivePath;
            InAppPath = PathUtils.CombinePath(PathUtils.StreamingAssetsPath, BundlesDirName);
            InAppWWWPath = PathUtils.CombinePath(PathUtils.StreamingAssetsWWWPath, BundlesDirName);
            // Stays false until InitAsync reads the config, so any load before then goes through
            // Resources.
            IsLoadAssetBundle = false;
            // A default config is created here, so the null check in LoadClientResourceConfig only
            // triggers if outside code sets the property to null.
            ClientResourceConfig = new ClientResourceConfig();
        }

        //客户端本地资源配置缓存
        public ClientResourceConfig ClientResourceConfig { get; set; }

        //资源初始化加载
        public IEnumerator InitAsync()
        {
            //STEP0:加载本地资源配置(同步)
            LoadClientResourceConfig();
            //STEP1:加载AssetBundleManifest(异步)
            yield return PreloadABManifestAsync();
            //STEP2:预加载所有ShaderVariant和Shader(同步)
            yield return PreloadShadersAsync();
            //STEP3:预加载所有Materials(同步)
            yield return PreloadMaterialsAsync();

            // Loader garbage collection starts only after all the preload steps have finished.
            AbstractResourceLoader.InitGcCollect();
        }


        /// <summary>
        ///     加载本地资源配置
        /// </summary>
        private void LoadClientResourceConfig()
        {
            try
            {
                if (ClientResourceConfig == null)
                {
                    LogManager.LogError("无法解析配置文件ClientResourceConfig");
                    return;
                }

                // Requires play mode and the config flag; in a player build that is enough, while
                // in the editor IsEditorLoadAssetBundle must also be true. For example, editor
                // play with IsLoadAssetBundle true and IsEditorLoadAssetBundle false gives false,
                // so loads use Resources.
                IsLoadAssetBundle = Application.isPlaying && //运行游戏时
                                    ClientResourceConfig.IsLoadAssetBundle &&//发布AssetBundle资源
                                    (!Application.isEditor || //编辑器下强制指定加载AssetBundle(便于调试)
                                    (Application.isEditor && ClientResourceConfig.IsEditorLoadAssetBundle));

            }
            catch (Exception e)
            {
                LogManager.LogError("无法解析配置文件ClientResourceConfig", e);
            }

        }


        //预加载AB环境(ABManifest)
        private IEnumerator PreloadABManifestAsync(bool isForce = false)
        {
            // Recomputes the same condition from the config rather than reading IsLoadAssetBundle.
            if (!Application.isPlaying || !ClientResourceConfig.IsLoadAssetBundle ||
                (Application.isEditor && !ClientResourceConfig.IsEditorLoadAssetBundle))
                yield break;
            if (_hasPreloadAssetBundleManifest && !isForce)
            {
                yield break;
            }
            // Setting the flag before loading means a failed manifest load is not retried on the
            // next call.
            _hasPreloadAssetBundleManifest = true;

            // The manifest bundle's file name and the manifest asset inside it share the name
            // ABManifestFileName.
            var mainAssetBundleLoader = RAssetBundleLoader.Load(ABManifestFileName,loaderMode: LoaderMode.Sync);
            yield return AbstractResourceLoader.WaitForCompleteAsync(mainAssetBundleLoader);
            // On failure ABManifest stays unset, and bundle loads that query it cannot resolve
            // bundle names.
            if (mainAssetBundleLoader == null || null == mainAssetBundleLoader.Bundle)
            {
                LogManager.LogError("PreloadABManifest fail");
                yield break;
            }

            ABManifest = mainAssetBundleLoader.Bundle.LoadAsset<AssetBundleManifest>(ABManifestFileName);
            // Called once here, after the manifest asset is loaded and before the manifest bundle
            // loader is released.
            ABManifest.InitABNameWithResourcePathDictionary();
            // Only the bundle loader is released; the field ABManifest keeps the extracted
            // manifest.
            AbstractResourceLoader.Release(ref mainAssetBundleLoader);

            Debuger.Assert(ABManifest);
        }

        private IEnumerator PreloadShadersAsync(bool isForce = false)
        {
            if (!Application.isPlaying || !ClientResourceConfig.IsLoadAssetBundle ||
                (Application.isEditor && !ClientResourceConfig.IsEditorLoadAssetBundle))
                yield break;
            if (_hasPreloadShader && !isForce)
            {
                yield break;
            }
            _hasPreloadShader = true;

            var shadersLoader = RAssetBundleLoader.Load(ShadersFileName, loaderMode: LoaderMode.Sync);
            if (shadersLoader == null)
            {
                yield break;
            }

            yield return AbstractResourceLoader.WaitForCompleteAsync(shadersLoader);

            // Loads every asset in the shader bundle; on success the loader is never released, so
            // the bundle stays loaded.
            shadersLoader.Bundle.LoadAllAssets();//加载any shader accociate resources
            var shaderVariantCollection = shadersLoader.Bundle.LoadAsset<ShaderVariantCollection>(ShaderVariantFileName);
            if (null == shaderVariantCollection)
            {
                // Without a variant collection there is nothing to warm up, so the shader bundle
                // reference is dropped.
                AbstractResourceLoader.Release(ref shadersLoader);
                yield break;
            }
            // Prewarms the shader variants listed in the collection.
            shaderVariantCollection.WarmUp();
        }

        private IEnumerator PreloadMaterialsAsync(bool isForce = false)
        {
            if (!Application.isPlaying || !ClientResourceConfig.IsLoadAssetBundle ||
                (Application.isEditor && !ClientResourceConfig.IsEditorLoadAssetBundle))
                yield break;

            if (_hasPreloadMaterials && !isForce)
            {
                yield break;
            }
            _hasPreloadMaterials = true;

            var materialsLoader = RAssetBundleLoader.Load(MaterialsFileName, loaderMode: LoaderMode.Sync);
            if (materialsLoader == null)
            {
                yield break;
            }

            yield return AbstractResourceLoader.WaitForCompleteAsync(materialsLoader);
            // The materials loader is never released here, so the bundle and its assets stay
            // loaded.
            materialsLoader.Bundle.LoadAllAssets();//加载any shader accociate resources
        }


        public static float TextureScale
        {
            // For example, a Quality whose integer value is 2 gives a scale of 0.5.
            get { return 1.0f / (int)Quality; }
        }

        public AssetBundleManifest ABManifest;

        public string GetAssetBunlePath(string abName)
        {
            // Changes the extension to "ab", e.g. "ui/main" becomes "ui/main.ab", and returns the
            // resolved file path, or null if the file is not found.
            return GetResourceFullPathType(Path.ChangeExtension(abName, "ab"));
        }

        public bool ContainsResourceUrl(string resourceUrl)
        {
            string newUrl;
            // Only whether the file was found matters; the resolved path is discarded.
            return GetResourceFullPathType(resourceUrl, false, out newUrl) != ResourceFullPathType.Invalid;
        }

        private string GetResourceFullPathType(string url, bool isWWWPath = false)
        {
            string newUrl;
            // Converts the result to a path, or null when the type is Invalid.
            return GetResourceFullPathType(url, isWWWPath, out newUrl) != ResourceFullPathType.Invalid ? newUrl : null;
        }

        public bool IsResourceExist(string url)
        {
            string newUrl;
            // Both locations are checked regardless of ResourcePathPriorityType, and newUrl ends
            // up holding the in-app path.
            bool isDocumentRes = TryGetDocumentResourceUrl(url, out newUrl);
            bool isBuildInRes = TryGetInAppStreamingUrl(url, false, out newUrl);
            return isDocumentRes || isBuildInRes;
        }

        public ResourceFullPathType GetResourceFullPathType(string url, bool isWWWPath, out string fullPath)
        {
            // An empty url is only logged; the lookup still runs.
            if (string.IsNullOrEmpty(url))
            {
                LogManager.LogError("尝试获取一个空的资源路径！");
            }
            //Document路径优先
            string tryPath;
            if (ResourcePathPriorityType == ResourcePathPriorityType.PersistentDataPathPriority)
            {
            	if (TryGetDocumentResourceUrl(url, out tryPath))
            	{
            		if (ClientResourceConfig.IsShowLog)
            			LogManager.LogWarningFormat("[Use PersistentDataPath] {0}", tryPath);
            		fullPath = tryPath;
            		return ResourceFullPathType.InDocument;
            	}
            }
            
            //StreamingAssetsPath路径
            string inAppPath;
            // isWWWPath only changes which base path is returned; the existence check always uses
            // the file-system path.
            if (TryGetInAppStreamingUrl(url, isWWWPath, out inAppPath))
            {
            	fullPath = inAppPath;
            	return ResourceFullPathType.InApp;
            }

            // A miss is logged only when IsShowLog is on.
            if (ClientResourceConfig.IsShowLog)
            {
                LogManager.LogError("[Not Found] StreamingAssetsPath Url Resource: ", url);
            }
            fullPath = null;
            return ResourceFullPathType.Invalid;
        }

        public bool TryGetInAppStreamingUrl(string url, bool isWWWPath, out string newUrl)
        {
            // newUrl is filled in even when the method returns false.
            newUrl = PathUtils.CombinePath(isWWWPath ? InAppWWWPath : InAppPath, url);
            // On the Android player, StreamingAssets files are checked through
            // NativeCodeGlobalInterface with a path relative to StreamingAssets, e.g.
            // "Bundles/ui/main.ab".
            if (!Application.isEditor && Application.platform == RuntimePlatform.Android)
                return IsStreamingAssetsExists(PathUtils.CombinePath(BundlesDirName, url));
            return File.Exists(PathUtils.CombinePath(InAppPath, url));
        }

        public bool TryGetDocumentResourceUrl(string url, out string newUrl)
        {
            newUrl = PathUtils.CombinePath(BundleDocumentPath, url);
            // newUrl is set even when the file is missing.
            return File.Exists(PathUtils.CombinePath(BundleDocumentPath, url));
        }

        /// <summary>
        /// 根据平台类型获取资源的文件夹.
        /// </summary>
        public string GetBuildPlatformName()
        {
            string newUrl = PlatformDevice.Instance.Platform;
            // Quality Sd adds nothing; any other quality appends its upper-cased name to the
            // platform name through StringUtils.LinkText.
            if (Quality != ResourceQuality.Sd)
                newUrl = StringUtils.LinkText(newUrl, Quality.ToString().ToUpper());

            return newUrl;
        }

        /// <summary>
        /// 判断文件是否存在StreamingAssets
        /// </summary>
        public bool IsStreamingAssetsExists(string path)
        {
            // Android uses the native asset check; every other platform uses File.Exists under
            // Application.streamingAssetsPath.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (NativeCodeGlobalInterface.IsAssetExists(path))
                {
                    return true;
                }
            }
            else
            {
                string fullPath = Path.Combine(Application.streamingAssetsPath, path);
                if (File.Exists(fullPath))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 从StreamingAssets指定目录获取文件
        /// </summary>
        public byte[] LoadSyncFromStreamingAssets(string path)
        {
            // A missing file throws instead of returning null, so callers should check
            // IsStreamingAssetsExists first.
            if (!IsStreamingAssetsExists(path))
            {
                throw new Exception("Not exist StreamingAssets path: " + path);
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                byte[] bytes = NativeCodeGlobalInterface.GetAssetBytes(path);
                return bytes;
            }
            else
            {
                string loadPath = Path.Combine(Application.streamingAssetsPath, path);
                return ReadAllBytes(loadPath);
            }
        }

        public byte[] ReadAllBytes(string resPath)
        {
            byte[] dataBytes;
            // FileShare.ReadWrite lets the file open while other handles are reading or writing
            // it.
            using (FileStream fs = File.Open(resPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // The buffer is sized to the whole file and filled with a single Read call.
                dataBytes = new byte[fs.Length];
                fs.Read(dataBytes, 0, (int)fs.Length);
            }
            return dataBytes;
        }

        public void LogRequest(string resType, string resPath)
        {
            // For example, with LogLevel 1 (ShowTime) request logs are suppressed, while
            // LogLoadTime still logs.
            if (!ClientResourceConfig.IsShowLog || LogLevel < (int)ResourceManager.LoadingLogLevel.ShowDetail)
                return;
            LogManager.LogFormat("[Request] {0}, {1}", resType, resPath);
        }

        public void LogLoadTime(string resType, string resPath, DateTime begin)
        {
            if (!ClientResourceConfig.IsShowLog || LogLevel < (int)ResourceManager.LoadingLogLevel.ShowTime)
                return;
            // The elapsed time is measured from begin to now and printed in seconds.
            LogManager.LogFormat("[Load] {0}, {1}, {2}s", resType, resPath, (DateTime.Now - begin).TotalSeconds);
        }

        /// <summary>
        /// 当前加载的资源加载模式
        /// </summary>
        public static bool LoadByQueue = false;

        /// <summary>
        /// 自定义资料目录
        /// </summary>
        /// <remarks>
        /// 先寻找自定义目录的资料,没有再使用Resources等的默认目录
        /// </remarks>
        public static Func<string, string> CustomGetResourcesPath;

        /// <summary>
        /// 收集资源内存
        /// </summary>
        public void Collect()
        {
            // 清理已经没用的加载器
            while (AbstractResourceLoader.UnUsesLoaders.Count > 0)
            {
                // Keeps collecting until UnUsesLoaders is empty, relying on each DoGarbageCollect
                // call to shrink that collection.
                AbstractResourceLoader.DoGarbageCollect();
            }

            // The system-level collection runs only after the unused loaders have been cleared.
            AbstractResourceLoader.DoSystemGarbageCollect();
        }
    }
}
