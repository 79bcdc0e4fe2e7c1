/*
 * Builds and normalizes the string paths the client uses to reach bundled resources, downloaded
 * patch files and files in Unity's writable storage, and wraps common directory operations. Nearly
 * every path goes through CombinePath, which turns backslashes into forward slashes and joins
 * segments with a single slash, so callers see one separator whatever the platform. Static fields
 * are computed once, the first time the class is touched. The static constructor then creates the
 * archive folder under persistent data and derives the download, patch, notice, server list and
 * idiom paths from it. The read-only properties instead rebuild their string on every access.
 * Conversion helpers translate between full file paths, Assets-relative paths, Resources-relative
 * paths, archive-relative paths and flattened bundle keys. The directory helpers copy, move, list
 * and delete files, and several of them return early, some with a logged error, for paths that are
 * not directories.
 */
namespace com.bribevex.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using UnityEngine;

    /// <summary>
    /// 路径辅助类
    /// </summary>
    public static class PathUtils
    {
        #region 应用系统的持久化数据路径。

        /// <summary>
        /// Read from Unity once, during type initialization, and reused by every persistent-storage
        /// path below. Unity only lets this property be read from the main thread, so the first use
        /// of PathUtils must happen there. Reading one of its constants does not count as a use,
        /// because constants are compiled into callers and do not run the type initializer.
        /// </summary>
        public static readonly string PersistentDataPath = Application.persistentDataPath;

        /// <summary>
        /// Writable scratch folder under persistent data: with persistent data at "/p" the value is
        /// "/p/temp". Only ArchivePath is created by the static constructor, so this folder has to
        /// be created by whatever code writes into it.
        /// </summary>
        public static readonly string TempPath = CombinePath(PersistentDataPath, "temp");

        /// <summary>
        /// GameRecord, like temp and Share, is only a path string joined onto persistent data;
        /// nothing in this class creates the folder.
        /// </summary>
        public static readonly string GameRecordPath = CombinePath(PersistentDataPath, "GameRecord");

        /// <summary>
        /// The Share folder; note that ShareDocumentPath further down writes its image directly
        /// into persistent data, not into this folder.
        /// </summary>
        public static readonly string SharePath = CombinePath(PersistentDataPath, "Share");

        #endregion

        #region Unity应用持久化数据路径。

        /// <summary>
        /// Unity's data folder, which is the project's Assets folder in the editor. It is the root
        /// for GetFullPathFromResourcePath and the base that GetResourcePathFromFullPath and
        /// GetAssetPathFromFullPath strip from full paths, so those conversions give plain relative
        /// results only for files below it.
        /// </summary>
        public static readonly string AssetsPath = Application.dataPath;

        /// <summary>
        /// Folder name used by GetStreamingAssetsBundlePath to rebuild an Assets-relative path of
        /// the form Assets/StreamingAssets/... from a runtime streaming-assets path.
        /// </summary>
        private const string StreamingAssetsName = "StreamingAssets";

        public static readonly string StreamingAssetsPath = Application.dataPath + "!assets";

        /// <summary>
        /// The trailing platform separator makes the StartsWith test in
        /// GetStreamingAssetsBundlePath match only paths inside the streaming-assets folder, and
        /// lets Substring remove the separator along with the prefix. Path.DirectorySeparatorChar
        /// is a backslash on Windows and a forward slash elsewhere, so only paths built with the
        /// same separator match.
        /// </summary>
        public static readonly string StreamingAssetsWWWPath = Application.streamingAssetsPath + Path.DirectorySeparatorChar;

        /// <summary>
        /// Recomputed on every access. When the data path contains "Shell" anywhere
        /// (case-sensitive), two levels are climbed instead of one: "D:/Work/Shell/Game/Assets"
        /// gives "D:/Work/Shell/Game/Assets/../../". The ".." segments stay unresolved in the
        /// string, so compare results only after Path.GetFullPath.
        /// </summary>
        public static string RootPath
        {
            get
            {
                if (AssetsPath.Contains("Shell"))
                    return CombinePath(AssetsPath, "../../");
                else
                    return CombinePath(AssetsPath, "../");
            }
        }
        #endregion

        #region Unity脚本目录定义。
        /// <summary>
        /// Asset等级相关路径
        /// </summary>
        public const string AssetsName = "Assets";

        /// <summary>
        /// Resource相关路径
        /// </summary>
        private const string ResourcesName = "Resources";

        /// <summary>
        /// Assets-relative prefix of the Resources folder, 16 characters long.
        /// GetResourcePathFromAssetPath and GetResourcePathFromAssetPathWithExtension test for it
        /// with StartsWith and cut exactly that many characters; this leaves a leading slash, which
        /// their TrimStart removes. GetAssetPathFromResourcePath adds the prefix back.
        /// </summary>
        public const string ResourcesAssetPath = "Assets/Resources";

        /// <summary>
        /// Unlike the resource folders that follow, this keeps the Assets prefix, so it is an asset
        /// path rather than a Resources-relative one.
        /// </summary>
        public const string ScenesAssetPath = "Assets/Scenes";

        // 资源目录。

        /// <summary>
        /// 字节资源（文件）目录，用于加载字节资源。
        /// </summary>
        public const string BytesResourcePath = @"Bytes";

        /// <summary>
        /// 表格配置资源（文件）目录，用于加载表格配置文件。
        /// </summary>
        public const string ConfigsResourcePath = @"Configs";

        /// <summary>
        /// 音频资源（文件）目录，用于加载音频资源。
        /// </summary>
        public const string AudiosResourcePath = @"Audios";

        /// <summary>
        /// 数据库资源（文件）目录，用于加载数据库文件。
        /// </summary>
        public const string DatabasesResourcePath = @"Databases";

        /// <summary>
        /// 预制资源（文件）目录，用于加载预制资源。
        /// </summary>
        public const string PrefabsResourcePath = @"Prefabs";

        /// <summary>
        /// 光照资源路径。
        /// </summary>
        public const string PrefabsLightsResourcePath = @"Prefabs/Lights";

        /// <summary>
        /// 相机资源路径。
        /// </summary>
        public const string PrefabsCamerasResourcePath = @"Prefabs/Cameras";

        /// <summary>
        /// 特效资源路径。
        /// </summary>
        public const string PrefabsEffectsResourcePath = @"Prefabs/Effects";

        /// <summary>
        /// UI特效资源路径。
        /// </summary>
        public const string PrefabsUIEffectsResourcePath = @"Prefabs/UIEffects";

        /// <summary>
        /// 场景资源路径。
        /// </summary>
        public const string PrefabsScenesResourcePath = @"Prefabs/Scenes";

        /// <summary>
        /// 剿匪场景资源路径。
        /// </summary>
        public const string PrefabsJiaoFeiResourcePath = @"Prefabs/Scenes/JiaoFei";

        /// <summary>
        /// 坦克资源路径。
        /// </summary>
        public const string PrefabsRolesTankResourcePath = @"Prefabs/Roles/Tank";

        /// <summary>
        /// 界面资源（文件）目录，用于加载界面资源。
        /// </summary>
        public const string PrefabsUIsResourcePath = @"Prefabs/UIs";

        /// <summary>
        /// 界面组件资源（文件）目录，用于加载界面组件资源。
        /// </summary>
        public const string PrefabsUIsWidgetsResourcePath = @"Prefabs/UIs/Widgets";

        /// <summary>
        /// 界面精灵图集资源（文件）目录，用于加载界面精灵资源。
        /// </summary>
        public const string UISpritesResourcePath = @"UI/Atlases";

        /// <summary>
        /// 界面皮肤资源（文件）目录，用于加载界面皮肤资源。
        /// </summary>
        public const string UISkinsResourcePath = @"UI/Skins";

        /// <summary>
        /// 界面材质资源（文件）目录，用于加载界面材质资源。
        /// </summary>
        public const string UIMaterialsResourcePath = @"UI/Materials";

        /// <summary>
        /// 界面贴图资源（文件）目录，用于加载界面贴图资源。
        /// </summary>
        public const string UITexturesResourcePath = @"UI/Textures";

        /// <summary>
        /// UI动画路径。
        /// </summary>
        public const string EffectUIAnimationsNonReferencesPath = @"EffectsUI/Animations/NonReferences";

        /// <summary>
        /// 模型资源（文件）目录，用于加载预制资源。
        /// </summary>
        public const string ModelsResourcePath = @"Models";

        /// <summary>
        /// 场景特效资源（文件）目录，用于加载场景特效资源。
        /// </summary>
        public const string EffectsTexturesResourcePath = @"Effects/Textures";

        /// <summary>
        /// UI特效资源（文件）目录，用于加载场景特效资源。
        /// </summary>
        public const string EffectsUIsTexturesResourcePath = @"EffectsUI/Textures";

        //Tank
        public const string TankTextureResourcePath = @"Models/Roles/Tanks/Textures/Base";

        /// <summary>
        /// This and the next two folders sit beside the base tank texture folder above, all sharing
        /// the Resources-relative prefix Models/Roles/Tanks/Textures.
        /// </summary>
        public const string TankLowTextureResourcePath = @"Models/Roles/Tanks/Textures/Base_Low";

        public const string TankBlendTextureResourcePath = @"Models/Roles/Tanks/Textures/Blend";

        /// <summary>
        /// TankDeathTextureResourcePath appends its texture name to this mask folder, giving
        /// Models/Roles/Tanks/Textures/Mask/TankModel_DeathBlend.
        /// </summary>
        public const string TankMaskTextureResourcePath = @"Models/Roles/Tanks/Textures/Mask";

        #region 生产路径相关路径定义。
        /// <summary>
        /// Computed once at type initialization from the Bytes constant: CombinePath("Bytes",
        /// "PublicTableData.bytes") gives "Bytes/PublicTableData.bytes". These table paths are
        /// relative to the Resources root and keep their .bytes extension, unlike most prefab paths
        /// in this class.
        /// </summary>
        public static readonly string PublicTableFileResourcePath = CombinePath(BytesResourcePath, "PublicTableData.bytes");

        public static readonly string ClientTableFileResourcePath = CombinePath(BytesResourcePath, "ClientTableData.bytes");

        public static readonly string LanguageTableFileResourcePath = CombinePath(BytesResourcePath, "LanguageTableData.bytes");

        /// <summary>
        /// AllConfigData shares the Bytes folder with the three table files; the shell variants
        /// further down spell out the same folder literally instead of calling CombinePath.
        /// </summary>
        public static readonly string AllConfigFileResourcePath = CombinePath(BytesResourcePath, "AllConfigData.bytes");
        #endregion
        #endregion

        #region 补丁文件的路径规范定义。

        /// <summary>
        /// Assigned only in the static constructor, as ArchivePath plus appinfo.json. It therefore
        /// sits directly in the archive folder, not in the per-version subfolder.
        /// </summary>
        public static readonly string AppInfoFilePath;

        /// <summary>
        /// Root of everything this client stores for patching: persistent data plus "archive". It
        /// is the only directory the static constructor creates, and every other archive path is
        /// derived from it.
        /// </summary>
        public static readonly string ArchivePath;

        /// <summary>
        /// ArchivePath plus the value returned by Version.GetAndroidAppVersion, which keeps
        /// downloaded files apart per app version. The static constructor names this folder but
        /// does not create it. GetArchivePathFromAssetPath, GetFullPathFromArchivePath and
        /// GetArchivePathFromFullPath all resolve against it.
        /// </summary>
        public static readonly string DownloadArchivePath;

        /// <summary>
        /// File name only; the static constructor joins it to ArchivePath to form AppInfoFilePath.
        /// </summary>
        public const string AppInfoName = "appinfo.json";

        public const string PatchVersionName = "patchversion.json";
        /// <summary>
        /// Not readonly, so other code can point it elsewhere. The static constructor sets it to
        /// ArchivePath plus patchversion.json, outside the versioned subfolder.
        /// </summary>
        public static string PatchVersionPath;

        /// <summary>
        /// A mutable static with an initializer. Field initializers run before the static
        /// constructor body, so AfficheFilePath is built from this value; assigning a new name
        /// later does not change AfficheFilePath.
        /// </summary>
        public static string AfficheFileName = "affiche.json";

        public const string AfficheAfterLoginFileName = "afficheAfterLogin.json";
        /// <summary>
        /// Unlike AfficheAfterLoginFilePath this path is not readonly, but both start as files
        /// directly under ArchivePath, set by the static constructor.
        /// </summary>
        public static string AfficheFilePath;

        public static readonly string AfficheAfterLoginFilePath;

        /// <summary>
        /// Change this name only through SetServerList, which also recomputes ServerListFilePath. A
        /// direct assignment leaves the path pointing at the old file name.
        /// </summary>
        public static string ServerListFileName = "serverlist.json";

        /// <summary>
        /// ArchivePath joined with ServerListFileName: set first by the static constructor and
        /// again on each SetServerList call.
        /// </summary>
        public static string ServerListFilePath;

        public static string UpdateTableDataName = "updatetable.bytes";
        /// <summary>
        /// Set by the static constructor to ArchivePath/&lt;app version&gt;/updatetable.bytes. Like
        /// the config and patch-code files below, it lives inside the versioned folder, so each app
        /// version has its own copy.
        /// </summary>
        public static string UpdateTableDataPath;


        public static string UpdateConfigName = "updateconfig.bytes";
        public static string UpdateConfigPath;

        public static string InjectFixCodeName = "assembly-csharp.patch.bytes";
        /// <summary>
        /// Built the same way as UpdateTableDataPath, with the version passed as its own
        /// CombinePath segment. This gives the same string as joining the name onto
        /// DownloadArchivePath, as long as the version call returns the same value each time.
        /// </summary>
        public static string InjectFixCodePath;

        /// <summary>
        /// Idiom folder names. The static constructor joins each one to ArchivePath, giving
        /// unversioned folders such as ArchivePath/idioms. Reassigning a name after type
        /// initialization does not update the matching folder path.
        /// </summary>
        public static string IdiomFolderName = "idioms";
        public static string IdiomExplainFolderName = "idiomsExplain";
        public static string IdiomDictionariesName = "idiomDictionaries";
        public static string IdiomXiuLianDictionariesName = "xiulian";
        public static string IdiomXiuLianName = "idiomsXiuLian";

        /// <summary>
        /// Filled in by the static constructor; none of these folders is created there.
        /// </summary>
        public static string IdiomFolderPath;
        public static string IdiomExplainFolderPath;
        public static string IdiomDictionariesFolderPath;
        public static string IdiomXiuLianDictionariesFolderPath;
        public static string IdiomXiuLianFolderPath;

        /// <summary>
        /// Download address template with one {0} slot that has to be filled, for example through
        /// string.Format, before it names a real file. Each of the five templates here points at a
        /// different remote folder but has the same single-slot form.
        /// </summary>
        public static string IdiomCDNFilePath = "https://cdn.idiomgame.example/yttx/kxsmallgame/chengyu/idioms/chengyu{0}.json";
        public static string IdiomExplainCDNFilePath = "https://cdn.idiomgame.example/yttx/kxsmallgame/chengyu/idiomsExplain/idiomExplain{0}.json";
        public static string IdiomTiaoZhanCDNFilePath = "https://cdn.idiomgame.example/yttx/kxsmallgame/chengyu/idiomsTiaoZhan/chengyu{0}.json";
        public static string IdiomTiaoZhanExplainCDNFilePath = "https://cdn.idiomgame.example/yttx/kxsmallgame/chengyu/idiomsTiaoZhanExplain/idiomExplain{0}.json";
        public static string IdiomXiuLianCDNFilePath = "https://cdn.idiomgame.example/yttx/kxsmallgame/chengyu/idiomsXiuLian/idiomXiuLian{0}.json";

        #region 壳子相关资源
        /// <summary>
        /// The shell table and config files are written as literal Resources-relative paths in the
        /// Bytes folder. They match what CombinePath(BytesResourcePath, name) would produce.
        /// </summary>
        public const string ShellAllTableFileResourcePath = "Bytes/ShellAllTableData.bytes";
        public const string ShellAllConfigFileResourcePath = "Bytes/ShellAllConfigData.bytes";
        /// <summary>
        /// Keeps its .prefab extension and starts with PrefabsUIsResourcePath, so IsUIPrefabPath
        /// returns true for it.
        /// </summary>
        public const string UICanvasResourcePath = @"Prefabs/UIs/UICanvas.prefab";
        #endregion
        /// <summary>
        /// Runs once, the first time a static field, property or method of PathUtils is used, after
        /// all static field initializers above have run in textual order; reading a const does not
        /// trigger it. ArchivePath must be assigned before everything derived from it, and the
        /// archive folder is created on disk here as a side effect of first use. If that creation
        /// throws, the type initializer fails and every later use of PathUtils throws
        /// TypeInitializationException.
        /// </summary>
        static PathUtils()
        {
            // Must come first: every later assignment in this constructor reads ArchivePath.
            ArchivePath = CombinePath(PersistentDataPath, "archive");
            PatchVersionPath = CombinePath(ArchivePath, PatchVersionName);
            // Creates the archive folder, with any missing parents, before anything is downloaded
            // into it. DirectoryCreate returns at once when the folder already exists.
            DirectoryCreate(ArchivePath, true);
            // The per-version subfolder is only named here; it is not created.
            DownloadArchivePath = CombinePath(ArchivePath, Version.GetAndroidAppVersion());

            AppInfoFilePath = CombinePath(ArchivePath, AppInfoName);

            // Uses the current value of AfficheFileName, which its field initializer has already
            // set.
            AfficheFilePath = CombinePath(ArchivePath, AfficheFileName);
            AfficheAfterLoginFilePath = CombinePath(ArchivePath, AfficheAfterLoginFileName);
            ServerListFilePath = CombinePath(ArchivePath, ServerListFileName);

            // Passing the version as a middle segment gives
            // ArchivePath/<version>/updatetable.bytes, because CombinePath puts exactly one slash
            // after each middle segment.
            UpdateTableDataPath = CombinePath(ArchivePath, Version.GetAndroidAppVersion(), UpdateTableDataName);
            UpdateConfigPath = CombinePath(ArchivePath, Version.GetAndroidAppVersion(), UpdateConfigName);
            InjectFixCodePath = CombinePath(ArchivePath, Version.GetAndroidAppVersion(), InjectFixCodeName);

            // The idiom folders live directly under ArchivePath, so unlike the update files they
            // are not separated by app version.
            IdiomFolderPath = CombinePath(ArchivePath, IdiomFolderName);
            IdiomExplainFolderPath = CombinePath(ArchivePath, IdiomExplainFolderName);
            IdiomDictionariesFolderPath = CombinePath(ArchivePath, IdiomDictionariesName);
            IdiomXiuLianDictionariesFolderPath = CombinePath(ArchivePath, IdiomXiuLianDictionariesName);
            IdiomXiuLianFolderPath = CombinePath(ArchivePath, IdiomXiuLianName);
        }

        /// <summary>
        /// Rebuilt on each access: CombinePath("Configs", "UIs") gives "Configs/UIs". The UI config
        /// file paths below call this property, so each of their reads runs CombinePath twice.
        /// </summary>
        public static string UIConfigsResourcePath
        {
            get { return CombinePath(ConfigsResourcePath, "UIs"); }
        }

        public static string SceneConfigsResourcePath
        {
            get { return CombinePath(ConfigsResourcePath, "Scenes"); }
        }

        /// <summary>
        /// Configs/FuBen; a sibling of the UIs and Scenes config folders, built the same way on
        /// every read.
        /// </summary>
        public static string FuBenConfigsResourcePath
        {
            get { return CombinePath(ConfigsResourcePath, "FuBen"); }
        }

        // 战报文件。

        /// <summary>
        /// 新手1V1战斗战报文件的资源路径。
        /// </summary>
        public static string BeginnerGuideFirstBattleRecordResourcePath
        {
            // Battle record files keep their extension and live in the Bytes folder; this one
            // resolves to Bytes/BeginnerGuideFirstBattleRecord.bytes.
            get { return CombinePath(BytesResourcePath, "BeginnerGuideFirstBattleRecord.bytes"); }
        }

        /// <summary>
        /// 新手1V1战斗战报文件的资源路径。
        /// </summary>
        public static string BeginnerGuideBattleSecondRecordResourcePath
        {
            // Resolves to Bytes/BeginnerGuideSecondBattleRecord.bytes. The word order in the
            // property name differs from the file name's, so search by file name when tracing
            // uses.
            get { return CombinePath(BytesResourcePath, "BeginnerGuideSecondBattleRecord.bytes"); }
        }

        /// <summary>
        /// 怪物攻城战斗战报文件的资源路径。
        /// </summary>
        public static string ZJMonsterBattleRecordResourcePath
        {
            get { return CombinePath(BytesResourcePath, "ZJMonsterBattleRecord.bytes"); }
        }

        /// <summary>
        /// 阵营攻防包含的挖矿战斗战报文件的资源路径。
        /// </summary>
        public static string ZhenYingJunTunBattleRecordResourcePath
        {
            // Same pattern as the other battle records: a fixed file name joined to the Bytes
            // folder each time the property is read.
            get { return CombinePath(BytesResourcePath, "ZhenYingJunTunBattleRecord.bytes"); }
        }

        // 表格配置文件。

        // 界面配置资源目录内文件。

        /// <summary>
        /// 界面配置文件的路径。
        /// </summary>
        public static string UIConfigResourcePath
        {
            // Two CombinePath calls per read: first Configs/UIs, then Configs/UIs/UIConfig.json.
            get { return CombinePath(UIConfigsResourcePath, "UIConfig.json"); }
        }

        /// <summary>
        /// UI特效配置文件的路径。
        /// </summary>
        public static string UIDynamicEffectConfigResourcePath
        {
            // A second argument that itself contains a slash is kept as written, so the result is
            // Configs/UIs/UIEffect/UIDynamicEffectConfig.json; only backslashes inside it would be
            // rewritten.
            get { return CombinePath(UIConfigsResourcePath, "UIEffect/UIDynamicEffectConfig.json"); }
        }

        // 场景配置资源目录内文件。
        /// <summary>
        /// 全局场景文件的路径。
        /// </summary>
        public static string GlobalSceneConfigResourcePath
        {
            // Resolves to Configs/Scenes/GlobalScene.json through SceneConfigsResourcePath.
            get { return CombinePath(SceneConfigsResourcePath, "GlobalScene.json"); }
        }

        /// <summary>
        /// 分享截图的路径。
        /// </summary>
        // 分享相关文件。
        public static string ShareResourcePath
        {
            // Resources-relative bundled image data, Bytes/ShareImage.bytes, as opposed to
            // ShareDocumentPath, which points at a .jpg in writable persistent storage.
            get { return CombinePath(BytesResourcePath, "ShareImage.bytes"); }
        }

        public static string ShareDocumentPath
        {
            // An absolute path directly under PersistentDataPath, not inside the Share folder
            // defined above.
            get { return CombinePath(PersistentDataPath, "ShareImage.jpg"); }
        }

        // 界面相关资源路径。
        /// <summary>
        /// 全屏界面脚本的路径。
        /// </summary>
        public static string FullScreenUIViewResourcePath
        {
            // Widget prefab paths in this group keep their .prefab extension and resolve under
            // Prefabs/UIs/Widgets, for example Prefabs/UIs/Widgets/UIView/FullScreenUIView.prefab.
            // Because they start with PrefabsUIsResourcePath, IsUIPrefabPath reports all of them
            // as UI prefabs.
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "UIView/FullScreenUIView.prefab"); }
        }

        /// <summary>
        /// 弹窗界面脚本的路径。
        /// </summary>
        public static string PopUpUIViewResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "UIView/PopUpUIView.prefab"); }
        }

        /// <summary>
        /// 图文混排组件预设路径。
        /// </summary>
        public static string LinkImageTextResourcePath
        {
            // The BuiltIn widgets share Prefabs/UIs/Widgets/BuiltIn; the Function widgets further
            // down use a sibling Function folder.
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/LinkImageText.prefab"); }
        }

        /// <summary>
        /// bmpFont预设路径。
        /// </summary>
        public static string BmpFontTextResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/BmpFontText.prefab"); }
        }

        /// <summary>
        /// 文字渐变组件。
        /// </summary>
        public static string GradientTextResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/GradientText.prefab"); }
        }

        /// <summary>
        /// ScrollView组件。
        /// </summary>
        public static string ScrollViewResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/ScrollView.prefab"); }
        }

        /// <summary>
        /// SmartScrollView组件。
        /// </summary>
        public static string SmartScrollViewResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/SmartScrollView.prefab"); }
        }

        /// <summary>
        /// MultiSmartScrollView组件。
        /// </summary>
        public static string MultiSmartScrollViewResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/MultiSmartScrollView.prefab"); }
        }

        /// <summary>
        /// 文字滑块组件。
        /// </summary>
        public static string TextSliderResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/TextSlider.prefab"); }
        }

        /// <summary>
        /// UI淡出动画路径
        /// </summary>
        public static string EffectUIAnimationsCombetTextsPath
        {
            // Points at a folder, not a file: EffectsUI/Animations/NonReferences/CombetTexts. It
            // is not under Prefabs, so IsUIPrefabPath returns false for it.
            get { return CombinePath(EffectUIAnimationsNonReferencesPath, "CombetTexts"); }
        }

        public static string EffectUITankChouKaAnimationsResourcePath
        {
            // Animator controller file in the same non-referenced animation folder; the
            // .controller extension is part of the returned string.
            get { return CombinePath(EffectUIAnimationsNonReferencesPath, "UITank_ChouKa_XiYou_Move.controller"); }
        }

        public static string EffectUITankDrawShowAnimationsResourcePath
        {
            get { return CombinePath(EffectUIAnimationsNonReferencesPath, "TankDrawShowUIView_1.controller"); }
        }

        /// <summary>
        /// 双文字滑块组件。
        /// </summary>
        public static string MultiTextSliderResourcePath
        {
            // Back in the BuiltIn widget folder:
            // Prefabs/UIs/Widgets/BuiltIn/MultiTextSlider.prefab, extension included.
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/MultiTextSlider.prefab"); }
        }

        /// <summary>
        /// ToggleGroup组件。
        /// </summary>
        public static string ToggleGroupResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/ToggleGroup.prefab"); }
        }

        /// <summary>
        /// Toggle滚动组件。
        /// </summary>
        public static string ToggleSmartScrollViewResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/ToggleSmartScrollView.prefab"); }
        }

        /// <summary>
        /// UIContent组件。
        /// </summary>
        public static string UIContentResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/UIContent.prefab"); }
        }

        /// <summary>
        /// 数量选择器。
        /// </summary>
        public static string CountSelectorResourcePath
        {
            // The Function widgets use the same Prefabs/UIs/Widgets root as the BuiltIn ones but a
            // Function subfolder, e.g. Prefabs/UIs/Widgets/Function/CountSelector.prefab.
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/CountSelector.prefab"); }
        }

        /// <summary>
        /// 宝箱系统跳转组件。
        /// </summary>
        public static string BoxProgressResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/BoxProgress.prefab"); }
        }

        /// <summary>
        /// 物品图标组件。
        /// </summary>
        public static string MatterIconViewResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/MatterIconView.prefab"); }
        }

        /// <summary>
        /// 叠加图标组件。
        /// </summary>
        public static string MaxOverLapMatterIconViewResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/MaxOverLapMatterIconView.prefab"); }
        }

        /// <summary>
        /// 菜单组件。
        /// </summary>
        public static string MenuResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/Menu.prefab"); }
        }

        /// <summary>
        /// 玩家头像组件。
        /// </summary>
        public static string PlayerHeadResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/PlayerHeadView.prefab"); }
        }

        /// <summary>
        /// 气泡组件。
        /// </summary>
        public static string QiPaoResourcePath
        {
            get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/QiPao.prefab"); }
        }

        /// <summary>
        /// 技能相机驱动蒙版。
        /// </summary>
        public static string CameraMaskResourcePath
        {
            // Built on the camera prefab folder, giving
            // Prefabs/Cameras/Other/CameraMask_Skill.prefab. This is outside Prefabs/UIs, so
            // IsUIPrefabPath is false for it.
            get { return CombinePath(PrefabsCamerasResourcePath, "Other/CameraMask_Skill.prefab"); }
        }

        /// <summary>
        /// UI3D灯光。
        /// </summary>
        public static string UI3DLightResourcePath
        {
            // Prefabs/Lights/UI3DLight, with no extension, in contrast to the camera mask above.
            get { return CombinePath(PrefabsLightsResourcePath, "UI3DLight"); }
        }

        /// <summary>
        /// 界面灰度材质。
        /// </summary>
        public static string UIGreyMaterialResourcePath
        {
            // Material and render-texture paths are joined under UI/Materials or UI/Textures and
            // keep the extension written in their literal: .mat here, .renderTexture in the next
            // two.
            get { return CombinePath(UIMaterialsResourcePath, "UIGrey.mat"); }
        }

        /// <summary>
        /// UI3DActor纹理。
        /// </summary>
        public static string UI3DActorRenderTextureResourcePath
        {
            get { return CombinePath(UITexturesResourcePath, "UI3DActor.renderTexture"); }
        }

        /// <summary>
        /// 如何是UIMovie纹理。
        /// </summary>
        public static string UIMovieRenderTextureResourcePath
        {
            get { return CombinePath(UITexturesResourcePath, "Movie.renderTexture"); }
        }

        /// <summary>
        /// 大厅背景。
        /// </summary>
        public static string HallBackgroundResourcePath
        {
            // Resolves to Prefabs/Scenes/ZhuCheng/HallRender_Back, without an extension.
            get { return CombinePath(PrefabsScenesResourcePath, "ZhuCheng/HallRender_Back"); }
        }

        /// <summary>
        /// 判断是否是UI预设。
        /// </summary>
        public static bool IsUIPrefabPath(string resourcePath)
        {
            // Null or empty input returns false before Contains runs; Contains would throw on
            // null.
            if (string.IsNullOrEmpty(resourcePath)) return false;
            // A case-sensitive substring test anywhere in the path, against two prefixes. Both are
            // needed, because "Prefabs/UIEffects" does not contain "Prefabs/UIs". So
            // "Prefabs/UIs/LoadingView" and "Prefabs/UIEffects/ChouKa/UIFX_JiZhuangXiang" give
            // true, while "Prefabs/Cameras/Other/CameraMask_Skill.prefab" gives false. A path
            // written with backslashes does not match.
            return resourcePath.Contains(PrefabsUIsResourcePath) || resourcePath.Contains(PrefabsUIEffectsResourcePath);
        }

        /// <summary>
        /// 活动登基礼包组元素预设。
        /// </summary>
        public static string ActivityDengJiLiBaoElementViewResourcePath
        {
            // Activity element prefabs: each property joins a fixed subpath onto Prefabs/UIs, e.g.
            // Prefabs/UIs/Activity/ActivityDengJiLiBaoElementView, and leaves the extension off.
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityDengJiLiBaoElementView"); }
        }

        /// <summary>
        /// 活动分享有礼组元素预设。
        /// </summary>
        public static string ActivityFenXiangYouLiElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityFenXiangYouLiElementView"); }
        }

        /// <summary>
        /// 活动单充礼包组元素预设。
        /// </summary>
        public static string ActivityDanChongElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityDanChongElementView"); }
        }

        /// <summary>
        /// 活动每日签到组元素预设
        /// </summary>
        public static string ActivityLoginChongZhiElementViewResourcePath
        {
            // Deeper subfolders are passed inside a single argument, giving
            // Prefabs/UIs/Activity/LoginChongZhi/ActivityLoginChongZhiElementView.
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/LoginChongZhi/ActivityLoginChongZhiElementView"); }
        }

        /// <summary>
        /// 团购团效轮盘预设
        /// </summary>
        public static string ActivityLunPanRankElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/TuanGouTuanXiao/ActivityLunPanRankElementView"); }
        }

        /// <summary>
        /// 团购大佬预设
        /// </summary>
        public static string ActivityTuanGouDaLaoElementViewResourcePath
        {
            get
            {
                // The same single CombinePath call as the one-line getters; the block body does
                // not change the result.
                return CombinePath(PrefabsUIsResourcePath, "Activity/TuanGouTuanXiao/ActivityTuanGouDaLaoElementView");
            }
        }


        /// <summary>
        /// 活动中秋节送福利组元素预设。
        /// </summary>
        public static string ActivityZhongQiuBuyElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityZhongQiuBuyElementView"); }
        }

        /// <summary>
        /// 活动中秋节送福利组元素预设。
        /// </summary>
        public static string ActivityZhongQiuElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityZhongQiuElementView"); }
        }

        /// <summary>
        /// 活动积分兑换组元素预设
        /// </summary>
        public static string ActivityJiFenDuiHuanViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityJiFenDuiHuanElementView"); }
        }

        /// <summary>
        /// 限时特惠。
        /// </summary>
        public static string ActivityXianShiZheKouViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityXianShiZheKouElementView"); }
        }

        /// <summary>
        /// 活动连充好礼元素预设
        /// </summary>
        public static string ActivityLianChongElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityLianChongHaoLiElementView"); }
        }

        /// <summary>
        /// 空袭战任务元素预设
        /// </summary>
        public static string AirdropWarElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "AirdropWar/AirdropWarMissionElementView"); }
        }

        /// <summary>
        /// 空袭战任务元素预设
        /// </summary>
        public static string AirdropWarBoxElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "AirdropWar/AirdropWarBoxMissionElementView"); }
        }


        /// <summary>
        /// 活动星运女神元素预设
        /// </summary>
        public static string XingYuNvShenElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/XingYunNvShenPopItemElementView"); }
        }

        /// <summary>
        /// 活动首充聚宝元素预设
        /// </summary>
        public static string ActivityShouChongElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityShouChongElementView"); }
        }

        /// <summary>
        /// 限时神装排名元素预设。
        /// </summary>
        public static string ActivityShenZhuangRankElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/XianShiShenZhuang/ShenZhuangJiFenRankElementView"); }
        }

        /// <summary>
        /// 限时神装奖励元素预设。
        /// </summary>
        public static string ActivityShenZhuangRankRewardElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "Activity/XianShiShenZhuang/ShenZhuangRankRewardElementView");
            }
        }

        /// <summary>
        /// 积分轮盘奖励预设。
        /// </summary>
        public static string JiFenRewardElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/JiFenRewardElementView"); }
        }

        /// <summary>
        /// 福利房送元素预设。
        /// </summary>
        public static string FuLiFangSongElemenViewResourcePath
        {
            // Ends in .prefab where its neighbours have no extension.
            // GetPrefabPathFromResourcePath and GetResourcePathFromAssetPath strip an extension
            // when present, so the two forms come out alike after those conversions.
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/FuLiFangSongElementView.prefab"); }
        }

        /// <summary>
        /// 超值5折预设。
        /// </summary>
        public static string ActivitySuperFiveGoldElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivitySuperFiveGoldElementView"); }
        }

        /// <summary>
        /// 招募台车预设。
        /// </summary>
        public static string ActivityZhaoMuTankeElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityZhaoMuTankeElementView"); }
        }

        /// <summary>
        /// 全民福利。
        /// </summary>
        public static string ActivityQuanMingFuLiElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/QuanMingFuLiElementView"); }
        }

        /// <summary>
        /// 成长基金预设。
        /// </summary>
        public static string ActivityChengZhangJiJinElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ChengZhangJiJiniElementView"); }
        }

        /// <summary>
        /// 开服竞赛。
        /// </summary>
        public static string ActivityKaiFuJingSaiElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/KaiFuJingSai/ActivityKaiFuJingSaiElementView"); }
        }

        /// <summary>
        /// 开服竞赛-榜单。
        /// </summary>
        public static string ActivityKaiFuJingSaiRankingListElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "Activity/KaiFuJingSai/ActivityKaiFuJingSaiRankingListElementView");
            }
        }

        /// <summary>
        /// 限时兑换。
        /// </summary>
        public static string ActivityXianShiZhuanHuanElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/XianShiZhuanHuanElementView"); }
        }

        public static string VIPTextElementViewResourcePath
        {
            // Uses the Human folder rather than Activity, but is still under Prefabs/UIs.
            get { return CombinePath(PrefabsUIsResourcePath, "Human/VIPTextElementView"); }
        }

        /// <summary>
        /// 每日VIP元素预设。
        /// </summary>
        public static string ActivityVIPFuLiEveryDayElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/VipFuLiEveryDayElementView"); }
        }

        /// <summary>
        /// 每周VIP元素预设。
        /// </summary>
        public static string ActivityVIPFuLiWeeklyElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/VipFuLiWeeklyElementView"); }
        }

        /// <summary>
        /// 签到元素单预设
        /// </summary>
        public static string ActivityQianDaoElementPanelElementViewSingleResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityQianDaoElementPanelElementView");
            }
        }

        /// <summary>
        /// 签到元素二级页面预设
        /// </summary>
        public static string ActivityHaoHuaQianDaoElementPanelElementViewSingleResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityHaoHuaQianDaoElementPanelElementView");
            }
        }

        /// <summary>
        /// 君备竞赛预设单
        /// </summary>
        public static string ActivityJunBeiJingSaiElementViewSingleResourcePath
        {
            // Resolves to Prefabs/UIs/Activity/AtvciityJunBeiJingSaiElementView; the file name is
            // spelled differently from the property, so search by the literal when tracing the
            // prefab.
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/AtvciityJunBeiJingSaiElementView"); }
        }

        /// <summary>
        /// 活动Toggle预设
        /// </summary>
        public static string ActivityToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityToggleElementView"); }
        }

        /// <summary>
        /// 聊天表情Toggle预设
        /// </summary>
        public static string ChatEmojiContentElementViewResourcePath
        {
            // Chat prefabs sit under Prefabs/UIs/Chat; this emoji image path goes one level
            // deeper, into ChatEmoji.
            get { return CombinePath(PrefabsUIsResourcePath, "Chat/ChatEmoji/EmojiImage"); }
        }

        /// <summary>
        /// 聊天内容预设
        /// </summary>
        public static string ChatContentElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Chat/ChatElementView"); }
        }

        /// <summary>
        /// 出战武将技能预设。
        /// </summary>
        public static string ChengYuanSkillIconResourcePath
        {
            // Both ChengYuan paths here end in .prefab, unlike extension-less entries such as
            // CombatSkillLiHuiPath below.
            get { return CombinePath(PrefabsUIsResourcePath, "ChengYuan/ChengYuanSkillIcon.prefab"); }
        }

        /// <summary>
        /// 武将招募背包元素预设
        /// </summary>
        public static string ChengYuanZhaoMuBagViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ChengYuanZhaoMu/ChengYuanInZhaoMuBagElementView.prefab"); }
        }

        /// <summary>
        /// 战斗场技能立绘预设路径
        /// </summary>
        public static string CombatSkillLiHuiPath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Combat/Battle/CombatSkillLiHui"); }
        }

        /// <summary>
        /// 货币条预设。
        /// </summary>
        public static string UICurrencyTiaoViewResourcePath
        {
            // The currency bar and its item element share the CurrencyTiao folder under
            // Prefabs/UIs.
            get { return CombinePath(PrefabsUIsResourcePath, "CurrencyTiao/UICurrencyTiaoElementView"); }
        }

        /// <summary>
        /// 货币条内容预设。
        /// </summary>
        public static string CurrencyItemViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "CurrencyTiao/CurrencyItemElementView"); }
        }

        /// <summary>
        /// 日常任务元素预设。
        /// </summary>
        public static string DailyMissionElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "FuBen/Daily/DailyMisssionElementView"); }
        }

        /// <summary>
        /// 日常关卡元素预设。
        /// </summary>
        public static string QunYingLevelElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "FuBen/Daily/QunYingLevelElementView"); }
        }

        /// <summary>
        /// 日常关卡元素预设。
        /// </summary>
        public static string DailyStageElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "FuBen/Daily/DailyStageElementView"); }
        }

        /// <summary>
        /// 热销抽奖元素宝箱预设。
        /// </summary>
        public static string HotRedDragCardBoxElementViewResourcePath
        {
            // Box element paths from here on are written with .prefab, unlike the Equip, ChengYuan
            // and TeJi property element paths that follow them.
            get { return CombinePath(PrefabsUIsResourcePath, "DrawCard/HotRedDrawCardBoxElementView.prefab"); }
        }

        /// <summary>
        /// 中秋节活动元素宝箱预设。
        /// </summary>
        public static string ZhongQiuBoxElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ZhongQiuBoxElementView.prefab"); }
        }

        /// <summary>
        /// 积分转盘元素宝箱预设。
        /// </summary>
        public static string JiFenZhuanPanBoxElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/JiFenZhuanPanBoxElementView.prefab"); }
        }

        /// <summary>
        /// 装备属性element预设。
        /// </summary>
        public static string EquipCurrentAndPrePropResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Equip/EquipCurrentAndPrePropElementView"); }
        }

        /// <summary>
        /// 武将属性element预设。
        /// </summary>
        public static string ChengYuanCurrentAndPrePropResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ChengYuan/ChengYuanCurrentAndPrePropElementView"); }
        }

        /// <summary>
        /// 特技属性element预设。
        /// </summary>
        public static string TeJiCurrentAndPrePropResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TeJi/TeJiCurrentAndPrePropElementView"); }
        }

        /// <summary>
        /// 装备属性item预设。
        /// </summary>
        public static string EquipCurrentPropResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Equip/EquipCurrentPropElementView"); }
        }

        /// <summary>
        /// 特技属性item预设。
        /// </summary>
        public static string TeJiCurrentPropElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TeJi/TeJiCurrentPropElementView"); }
        }

        /// <summary>
        /// 特技详情预设。
        /// </summary>
        public static string TeJiCurrentDescViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TeJi/TeJiCurrentDescView"); }
        }

        /// <summary>
        /// 副本任务宝箱预设
        /// </summary>
        public static string FuBenMissionBoxElementView
        {
            // FuBen prefabs are grouped into Mission, SaoDang and Stage subfolders; each getter
            // returns Prefabs/UIs/FuBen/<subfolder>/<name>.
            get { return CombinePath(PrefabsUIsResourcePath, "FuBen/Mission/FuBenMissionBoxElementView"); }
        }

        /// <summary>
        /// 副本任务元素预设。
        /// </summary>
        public static string FuBenMissionContentElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "FuBen/Mission/FuBenMissionElementView"); }
        }

        /// <summary>
        /// 副本任务装饰背景元素预设。
        /// </summary>
        public static string FuBenMissionPerBackgroundElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "FuBen/Mission/FuBenMissionPerBackgroundElementView"); }
        }

        /// <summary>
        /// 副本扫荡元素预设。
        /// </summary>
        public static string FuBenSaoDangElementVeiwResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "FuBen/SaoDang/FuBenSaoDangElementVeiw"); }
        }

        /// <summary>
        /// 副本扫荡掉落元素预设
        /// </summary>
        public static string FuBenSaoDangDropElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "FuBen/SaoDang/FuBenSaoDangDropElementView"); }
        }

        /// <summary>
        /// 副本关卡元素预设。
        /// </summary>
        public static string FuBenStageContentElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "FuBen/Stage/FuBenStageElementView"); }
        }

        /// <summary>
        /// 好友元素预设。
        /// </summary>
        public static string FriendElementViewResourcePath
        {
            // The friend element sits in the Chat folder, whereas the HaoYou element a few entries
            // down has its own folder.
            get { return CombinePath(PrefabsUIsResourcePath, "Chat/FriendElementView"); }
        }

        /// <summary>
        /// Loading界面预设。
        /// </summary>
        public static string LoadingViewResourcePath
        {
            // Returns Prefabs/UIs/LoadingView, directly in the UIs folder with no subfolder.
            get { return CombinePath(PrefabsUIsResourcePath, "LoadingView"); }
        }

        public static string HaoYouItemResourcePath
        {
            // The HaoYou, HuiShou and Login element paths each sit one folder below Prefabs/UIs.
            get { return CombinePath(PrefabsUIsResourcePath, "HaoYou/HaoYouElementView"); }
        }

        public static string HuiShouLargeToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "HuiShou/HuiShouLargeToggleElementView"); }
        }

        public static string HumanIconToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Login/HumanIconToggleElementView"); }
        }
        public static string RoleSelectionElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Login/RoleSelectionElementView"); }
        }

        public static string HuSongAcceptInviteElementVeiwResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "HuSong/HuSongAcceptInviteElementVeiw"); }
        }

        /// <summary>
        /// 互送-运输车。
        /// </summary>
        public static string HuSongYunShuCheElementViewResourcePath
        {
            // All HuSong prefabs live in Prefabs/UIs/HuSong, with the element name as the last
            // segment.
            get { return CombinePath(PrefabsUIsResourcePath, "HuSong/YunShuCheElementView"); }
        }

        //运输车选择
        /// <summary>
        /// 互送-Toggle。
        /// </summary>
        public static string HuSongYunShuCheSlectToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "HuSong/HuSongYunShuCheSlectToggleElementView"); }
        }

        /// <summary>
        /// 互送战报。
        /// </summary>
        public static string HuSongWholeServiceBattleReportElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "HuSong/HuSongWholeServiceBattleReportElementView"); }
        }

        public static string HuSongInviteJunTuanMemberElementVeiwResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "HuSong/HuSongInviteJunTuanMemberElementVeiw"); }
        }

        /// <summary>
        /// 阵营层级。
        /// </summary>
        public static string JiaLiNingBattleZhenYingElementViewResourcePath
        {
            // The returned string still contains a {0} slot,
            // Prefabs/UIs/JiaLiNingBattle/ZhenYingElement/ZhenYing{0}, which has to be filled
            // before the path names an actual prefab. CombinePath passes the braces through
            // untouched.
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/ZhenYingElement/ZhenYing{0}"); }
        }

        /// <summary>
        /// 加里宁战场编队。
        /// </summary>
        public static string JiaLiNingBattlegroundBianDuiElementViewResourcePath
        {
            // Battleground element views sit directly in Prefabs/UIs/JiaLiNingBattle, while the
            // tank, helper and report elements below use a New subfolder.
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiaLiNingBattlegroundBianDuiElementView"); }
        }

        /// <summary>
        /// 加里宁战场攻击。
        /// </summary>
        public static string JiaLiNingBattlegroundAttackElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiaLiNingBattlegroundAttackElementView"); }
        }

        /// <summary>
        /// 加里宁战场观看。
        /// </summary>
        public static string JiaLiNingBattlegroundLookElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiaLiNingBattlegroundLookElementView"); }
        }

        /// <summary>
        /// 加里宁战场槽位。
        /// </summary>
        public static string JiaLiNingBattleSlotElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/SlotElementView"); }
        }

        /// <summary>
        /// 加里宁战场坦克。
        /// </summary>
        public static string JiaLiNingBattleTankElementViewResourcePath
        {
            // Resolves to Prefabs/UIs/JiaLiNingBattle/New/TankElementView.
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/New/TankElementView"); }
        }

        /// <summary>
        /// 加里宁战场助手。
        /// </summary>
        public static string JiaLiNingBattleZhuShouElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/New/ZhuShouElementView"); }
        }

        /// <summary>
        /// 加里宁战场战报。
        /// </summary>
        public static string JiaLiNingBattleZhanBaoElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/New/JiaLiNingBattleZhanBaoElementView"); }
        }

        /// <summary>
        /// 加里宁战场编队预设。
        /// </summary>
        public static string JiaLiNingBattleBianDuiElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiaLiNingBattleBianDuiElementView"); }
        }

        /// <summary>
        /// 加里宁战场战报土地预设。
        /// </summary>
        public static string JiLiNingBattlegroundInfoElementViewResourcePath
        {
            // The file name here starts with JiLiNing, not JiaLiNing, although the folder is
            // JiaLiNingBattle; copy the literal exactly when moving the prefab.
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiLiNingBattlegroundInfoElementView"); }
        }

        public static string JiaLiNingBattleBianDuiMainTankElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiaLiNingBattleBianDuiMainTankElementView"); }
        }

        public static string JiaoFeiMissionContentElementViewResourcePath
        {
            // JiaoFei element paths resolve into Prefabs/UIs/JiaoFei; the JiaoFei head element
            // further down lives in Combat/JiaoFei instead.
            get { return CombinePath(PrefabsUIsResourcePath, "JiaoFei/JiaoFeiMissionElementView"); }
        }

        public static string JiaoFeiQiYuContentElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaoFei/JiaoFeiQiYuToggleElementView"); }
        }

        public static string OneKeyJiaoFeiElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaoFei/OneKeyJiaoFeiElementView"); }
        }

        public static string JingJiChangDianFengElementViewResourcePath
        {
            // The JingJiChang elements share Prefabs/UIs/JingJiChang, one CombinePath join per
            // read.
            get { return CombinePath(PrefabsUIsResourcePath, "JingJiChang/JingJiChangDianFengElementView"); }
        }

        public static string JingJiChangAttackAwardGetElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JingJiChang/JingJiChangAttackAwardGetElementView"); }
        }

        public static string JingJiChangBattleReportElementVeiwResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JingJiChang/JingJiChangBattleReportElementVeiw"); }
        }

        public static string JingJiChangPlayerRankElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JingJiChang/JingJiChangPlayerRankElementView"); }
        }

        public static string JunTuanCreateElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/JunTuanCreateElementView"); }
        }

        public static string KeJiPropElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "KeJi/KeJiPropElementView"); }
        }

        public static string MatterBagElementViewResourcePath
        {
            // The bag element sits in the Bag folder, while the other Matter element paths below
            // use Matter or Matter/Toggle.
            get { return CombinePath(PrefabsUIsResourcePath, "Bag/MatterBagElementView"); }
        }

        public static string MatterHuiShouElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterHuiShouElementView"); }
        }

        public static string BuJiZhanElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/BuJiZhanElementView"); }
        }

        public static string MatterEquipChooseElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterEquipChooseElementView"); }
        }

        public static string MatterChengYuanChooseElementViewResourcePath
        {
            // Matter choose and QiangHua elements resolve into Prefabs/UIs/Matter, without
            // extensions.
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterChengYuanChooseElementView"); }
        }

        public static string MatterEquipQiangHuaElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterEquipQiangHuaElementView"); }
        }

        public static string MatterQiangHuaTankResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterQiangHuaTank"); }
        }

        public static string MatterTankPreviewResourcePath
        {
            // Resolves into the DrawCard folder, not Matter:
            // Prefabs/UIs/DrawCard/DrawCardPreviewElementView.
            get { return CombinePath(PrefabsUIsResourcePath, "DrawCard/DrawCardPreviewElementView"); }
        }

        public static string MatterTeJiChooseElementViewResourcePath
        {
            // Resolves into the TeJi folder, not Matter.
            get { return CombinePath(PrefabsUIsResourcePath, "TeJi/MatterTeJiChooseElementView"); }
        }

        public static string MatterMingJiangChooseElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterMingJiangChooseElementView"); }
        }

        public static string MatterLargeToggleElementViewResourcePath
        {
            // The toggle element views share Prefabs/UIs/Matter/Toggle.
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/Toggle/MatterLargeToggleElementView"); }
        }

        public static string MatterHuiShouToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/Toggle/MatterHuiShouToggleElementView"); }
        }

        public static string MatterChengYuanToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/Toggle/MatterChengYuanToggleElementView"); }
        }

        public static string MatterSmallToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/Toggle/MatterSmallToggleElementView"); }
        }

        public static string MatterSmallToggle2ElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/Toggle/MatterSmallToggle2ElementView"); }
        }

        public static string MatterZhiHuanToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/Toggle/MatterZhiHuanToggleElementView"); }
        }

        public static string TankArrayChooseElementViewResourcePath
        {
            // The TankArray element prefabs all resolve under Prefabs/UIs/TankArray.
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankArrayChooseElementView"); }
        }

        public static string TankArrayJiBanElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankArrayJiBanElementView"); }
        }

        public static string TankArrayChengYuanElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankArrayChengYuanElementView"); }
        }

        public static string TankArrayTeJiElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankArrayTeJiElementView"); }
        }

        public static string TankArrayChengyuanSkillElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankArrayChengyuanSkillElementView"); }
        }

        public static string ZhuanJingChooseElementViewResourcePath
        {
            // Lives in the TankArray folder, as does TankZhuanJingKongElementView further down.
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/ZhuanJingChooseElementView"); }
        }

        public static string TankArrayPropExplainElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankArrayPropExplainElementView"); }
        }

        public static string TankJiBanElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankJiBanElementView"); }
        }

        public static string TankArrayTankPropElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankArrayTankPropElementView"); }
        }

        /// <summary>
        /// The 3D floor prefabs for TankArray and DrawCard are still under Prefabs/UIs, so
        /// IsUIPrefabPath counts them as UI prefabs.
        /// </summary>
        public static string TankArrayUI3DActorFloorResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankArrayUI3DActorFloor"); }
        }

        public static string TankQiangHuaElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Tank/TankQiangHuaElementView"); }
        }

        public static string TiaoZhanElementViewResourcePath
        {
            // Resolves to Prefabs/UIs/TiaoZhan/TiaoZhanElementView; the ShiLian prefabs sit one
            // level deeper in the same folder.
            get { return CombinePath(PrefabsUIsResourcePath, "TiaoZhan/TiaoZhanElementView"); }
        }

        public static string LegionWarListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/LegionWarListElementView"); }
        }

        public static string DrawCardUI3DActorFloorResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "DrawCard/DrawCardUI3DActorFloor"); }
        }

        public static string DrawCardHotTankUI3DActorFloorResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "DrawCard/DrawCardHotTankUI3DActorFloor"); }
        }

        public static string JiZhuangXiangResourcePath
        {
            // Built on PrefabsResourcePath rather than PrefabsUIsResourcePath:
            // Prefabs/UIEffects/ChouKa/UIFX_JiZhuangXiang. That string contains
            // PrefabsUIEffectsResourcePath, so IsUIPrefabPath still returns true.
            get { return CombinePath(PrefabsResourcePath, "UIEffects/ChouKa/UIFX_JiZhuangXiang"); }
        }

        public static string GaoJiJiZhuangXiangResourcePath
        {
            get { return CombinePath(PrefabsResourcePath, "UIEffects/ChouKa/UIFX_JiZhuangXiang_GaoJi"); }
        }

        public static string BuJiBoxElementViewResourcePath
        {
            // ShiLian prefabs are under TiaoZhan/ShiLian; the QiYu and GainQiYu entries further
            // down use the same folder.
            get { return CombinePath(PrefabsUIsResourcePath, "TiaoZhan/ShiLian/BuJiBoxElementView"); }
        }

        public static string ShiLianBuJiBoxIconViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TiaoZhan/ShiLian/ShiLianBuJiBoxIconView"); }
        }

        public static string QiangDiLaiXiQiangDiElementViewResourcePath
        {
            // The QiangDiLaiXi ranking and award elements share one folder,
            // Prefabs/UIs/QiangDiLaiXi.
            get { return CombinePath(PrefabsUIsResourcePath, "QiangDiLaiXi/QiangDiLaiXiQiangDiElementView"); }
        }

        public static string QiangDiLaiXiRankingListSingleDamageElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QiangDiLaiXi/QiangDiLaiXiRankingListSingleDamageElementView"); }
        }

        public static string QiangDiLaiXiRankingListTotalDamageElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QiangDiLaiXi/QiangDiLaiXiRankingListTotalDamageElementView"); }
        }

        public static string QiangDiLaiXiRankingListDamageRankElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QiangDiLaiXi/QiangDiLaiXiRankingListDamageRankElementView"); }
        }

        public static string QiangDiLaiXiGainAwardElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QiangDiLaiXi/QiangDiLaiXiGainAwardElementView"); }
        }

        public static string QiangDiLaiXiYiJianJiShaElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QiangDiLaiXi/QiangDiLaiXiYiJianJiShaElementView"); }
        }

        public static string QiangDiLaiXiTotalDamageAwardElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QiangDiLaiXi/QiangDiLaiXiTotalDamageAwardElementView"); }
        }

        public static string QiYuElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TiaoZhan/ShiLian/QiYuBoxElementView"); }
        }

        public static string QuartetForHegemonyHistoryOfGloryRankLegionElementViewResourcePath
        {
            // The QuartetForHegemony element views all share the ElementViews subfolder. The long
            // relative part is a single CombinePath argument, so each getter does one join.
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyHistoryOfGloryRankLegionElementView"); }
        }

        public static string QuartetForHegemonyHistoryOfGloryRankPersonalElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyHistoryOfGloryRankPersonalElementView"); }
        }

        public static string QuartetForHegemonyCountryMilitaryIndustryRankListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyCountryMilitaryIndustryRankListElementView"); }
        }

        public static string QuartetForHegemonyScheduleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyScheduleElementView"); }
        }

        public static string QuartetForHegemonyCombatInstructionlElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyCombatInstructionlElementView"); }
        }

        public static string QuartetForHegemonyScheduleSubElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyScheduleSubElementView"); }
        }

        public static string QuartetForHegemonySettlementElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonySettlementElementView"); }
        }

        public static string QuartetForHegemonyListOfCityElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyListOfCityElementView"); }
        }

        public static string QuartetForHegemonyCityAttributionElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyCityAttributionElementView"); }
        }

        public static string QuartetForHegemonyRewardPreviewElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyRewardPreviewElementView"); }
        }

        public static string QuartetForHegemonyAttackTargetElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyAttackTargetElementView"); }
        }

        public static string QuartetForHegemonyLineResourcePath
        {
            // Resolves to Prefabs/UIs/QuartetForHegemony/ElementViews/QuartetForHegemonyLine, a
            // non-ElementView name in the same folder.
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyLine"); }
        }

        public static string QuartetForHegemonyRankListLegionElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyRankListLegionElementView"); }
        }

        public static string QuartetForHegemonyRankListPersonalElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyRankListPersonalElementView"); }
        }

        public static string QuartetForHegemonyRankListIndexElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuartetForHegemony/ElementViews/QuartetForHegemonyRankListIndexElementView"); }
        }

        public static string RongYaoBeiSaiDuiZhanInfoElementViewResourcePath
        {
            // The RongYaoBeiSai and RongYao element paths all live in the RongYaoSai folder.
            get { return CombinePath(PrefabsUIsResourcePath, "RongYaoSai/RongYaoBeiSaiDuiZhanInfoElementView"); }
        }

        public static string RongYaoBeiSaiJiFenRankingListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RongYaoSai/RongYaoBeiSaiJiFenRankingListElementView"); }
        }

        public static string RongYaoDuiZhanDetailInfoElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RongYaoSai/RongYaoDuiZhanDetailInfoElementView"); }
        }

        public static string RongYaoJoinServerListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RongYaoSai/RongYaoJoinServerListElementView"); }
        }

        public static string RongYaoRankRewardPreViewElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RongYaoSai/RongYaoRankRewardPreViewElementView"); }
        }

        public static string RongYaoKuaFuSaiRankingListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RongYaoSai/RongYaoKuaFuSaiRankingListElementView"); }
        }

        public static string GainQiYuElementViewResourcePath
        {
            // GainQiYuBoxElementView shares TiaoZhan/ShiLian with QiYuBoxElementView above.
            get { return CombinePath(PrefabsUIsResourcePath, "TiaoZhan/ShiLian/GainQiYuBoxElementView"); }
        }

        public static string ShiLianSaoDaongLevelElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TiaoZhan/ShiLian/ShiLianSaoDangLevelElementView"); }
        }

        public static string GetGoldPointElemtViewResourcePath
        {
            // Resolves to GoldPoint/GetGoldPointElemtView; the next entry uses the Human folder.
            get { return CombinePath(PrefabsUIsResourcePath, "GoldPoint/GetGoldPointElemtView"); }
        }

        public static string ChongZhiElemtViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Human/ChongZhiElementView"); }
        }

        public static string TankJiBanElementResourcePath
        {
            // Ends in .prefab, while TankQiangHuaElementView in the same Tank folder does not.
            get { return CombinePath(PrefabsUIsResourcePath, "Tank/TankJiBanElement.prefab"); }
        }

        public static string TuanWarTankElementViewResourcePath
        {
            // The Combat subfolders TuanWar and JiXianTiaoZhan each hold a per-tank element
            // prefab.
            get { return CombinePath(PrefabsUIsResourcePath, "Combat/TuanWar/TuanWarTankElementView"); }
        }

        public static string JiXianTiaoZhanTankElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Combat/JiXianTiaoZhan/JiXianTiaoZhanTankElementView"); }
        }

        public static string TankZhuanJingKongElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "TankArray/TankZhuanJingKongElementView"); }
        }

        public static string MatterPathElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterGainPathElementView"); }
        }

        public static string MatterGainPathPopElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterGainPathPopElementView"); }
        }

        public static string HelpStrongerWillOpenElementViewResourcePath
        {
            // Help/Stronger prefabs: this first one has no extension, and the ones after it keep
            // .prefab.
            get { return CombinePath(PrefabsUIsResourcePath, "Help/Stronger/HelpStrongerWillOpenElementView"); }
        }

        public static string HelpStrongerRecommendSquadsJiBanElementResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Help/Stronger/HelpStrongerRecommendSquadsJiBanElement.prefab"); }
        }

        public static string HelpStrongerSkillTypeElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Help/Stronger/HelpStrongerSkillTypeElementView.prefab"); }
        }

        public static string HelpStrongerTankStatuslementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Help/Stronger/HelpStrongerTankStatusElementView.prefab"); }
        }

        public static string HelpStrongerTypeIntroductionElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Help/Stronger/HelpStrongerTypeIntroductionElementView.prefab"); }
        }

        public static string HelpStrongerWantStrongerIconToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Help/Stronger/HelpStrongerWantStrongerIconToggleElementView.prefab"); }
        }

        public static string HelpStrongerWantStrongerShowPanelPromotelElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Help/Stronger/HelpStrongerWantStrongerShowPanelPromotelElementView.prefab"); }
        }

        public static string TankGaiZaoPropElementResourcePath
        {
            // TankGaiZao/TankGaiZaoPropElement, without an extension.
            get { return CombinePath(PrefabsUIsResourcePath, "TankGaiZao/TankGaiZaoPropElement"); }
        }

        /// <summary>
        /// 加里宁战场单排名预设。
        /// </summary>
        public static string JiaLiNingBattleListInfoElementResourcePath
        {
            // JiaLiNingBattle list and ranking element prefabs sit directly in the JiaLiNingBattle
            // folder.
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiaLiNingBattleListInfoElementView"); }
        }

        /// <summary>
        /// 加里宁战场个人排行预设。
        /// </summary>
        public static string JiaLiNingBattleGeRenPaiHangElementResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiaLiNingBattleGeRenPaiHangElementView"); }
        }

        /// <summary>
        /// 加里宁战场个人排行预设。
        /// </summary>
        public static string JiaLiNingBattleShiLiPaiHangElementResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiaLiNingBattleShiLiPaiHangElementView"); }
        }

        /// <summary>
        /// 加里宁战场个人排行预设。
        /// </summary>
        public static string JiaLiNingBattleJiangLiPaiHangElementResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaLiNingBattle/JiaLiNingBattleJiangLiPaiHangElementView"); }
        }

        /// <summary>
        /// 君团添加预设。
        /// </summary>
        public static string JunTuanAddElementViewResourcePath
        {
            // The JunTuan add, rank and member elements share Prefabs/UIs/JunTuan.
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/JunTuanAddElementView"); }
        }

        /// <summary>
        /// 君团排行预设。
        /// </summary>
        public static string JunTuanRankItemElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/JunTuanRankItemElementView"); }
        }

        /// <summary>
        /// 君团排行奖励预设。
        /// </summary>
        public static string JunTuanRankAwardItemElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/JunTuanRankAwardItemElementView"); }
        }

        /// <summary>
        /// 君团动态。
        /// </summary>
        public static string JunTuanDynamicInfoElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/JunTuanDynamicInfoElementView"); }
        }

        /// <summary>
        /// 君团Toggle。
        /// </summary>
        public static string JunTuanIconToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/JunTuanIconToggleElementView"); }
        }

        /// <summary>
        /// 君团成员列表预设。
        /// </summary>
        public static string JunTuanMemberItemElementViewPath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/JunTuanMemberItemElementView"); }
        }

        /// <summary>
        /// 君团申请列表预设。
        /// </summary>
        public static string JunTuanApplyItemElementViewPath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/JunTuanApplyItemElementView"); }
        }

        /// <summary>
        /// 军团副本任务预设路径
        /// </summary>
        public static string JunTuanFuBenMissionContentElementViewResourcePath
        {
            // JunTuan fuben prefabs live in JunTuan/FuBen, separate from the top-level FuBen
            // folder used earlier.
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/FuBen/JunTuanFuBenMissionElementView"); }
        }

        /// <summary>
        /// 军团副本任务预设路径
        /// </summary>
        public static string JunTuanFuBenResetElementViewViewPath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/FuBen/JunTuanFuBenResetElementView"); }
        }

        /// <summary>
        /// 军团建设预设
        /// </summary>
        public static string QuataTiaContentElementViewResourcePath
        {
            // The QuataTia toggle and type prefabs share Prefabs/UIs/QuataTia.
            get { return CombinePath(PrefabsUIsResourcePath, "QuataTia/QuataTiaToggleElementView"); }
        }

        /// <summary>
        /// 军团建设预设
        /// </summary>
        public static string QuataTiaTypeContentElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuataTia/QuataTiaTypeToggleElementView"); }
        }

        /// <summary>
        /// 兵团图纸一级菜单预设
        /// </summary>
        public static string QuataTiaTypeElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QuataTia/QuataTiaElementView"); }
        }

        /// <summary>
        /// 公告，隐私政策预设。
        /// </summary>
        public static string GameNoticeToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Login/GameNoticeToggleElementView"); }
        }
        /// <summary>
        /// 绝密情报Toggle预设。
        /// </summary>
        public static string ZhanGongToggleElementViewResourcePath
        {
            // The ZhanGong prefabs keep .prefab; the file name in the third one ends in Elemen,
            // matching its property name.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhanGong/ZhanGongToggleElementView.prefab"); }
        }

        /// <summary>
        /// 绝密情报兵团属性预设。
        /// </summary>
        public static string ZhanGongPropDescElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhanGong/ZhanGongPropDescElementView.prefab"); }
        }

        /// <summary>
        /// 绝密情报添加属性预设。
        /// </summary>
        public static string ZhanGongTotalPropElemenResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhanGong/ZhanGongTotalPropElemen.prefab"); }
        }

        /// <summary>
        /// 君团预设。
        /// </summary>
        public static string JunTuanItemElementViewResourcePath
        {
            // Resolves into ZhenYing, not JunTuan:
            // Prefabs/UIs/ZhenYing/JunTuanItemElementView.prefab. The candidate element two
            // entries down uses the same folder.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/JunTuanItemElementView.prefab"); }
        }
        /// <summary>
        /// 君团竞赛预设。
        /// </summary>
        public static string JunTuanJingSaiItemElementViewResourcePath
        {
            // Resolves into JunTuan/JingSai, extension included.
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/JingSai/JunTuanJingSaiElementView.prefab"); }
        }

        /// <summary>
        /// 君团预设。
        /// </summary>
        public static string JunTuanCandidateItemElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/JunTuanCandidateElementView.prefab"); }
        }

        /// <summary>
        /// 世界大地图大元素预设。
        /// </summary>
        public static string WorldMapBigMapElementViewResourcePath
        {
            // Resolves to Prefabs/UIs/ZhenYing/WorldMap/ElementView/MapElementView; the other
            // world map element views below share this folder.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/WorldMap/ElementView/MapElementView"); }
        }

        /// <summary>
        /// 阵营战预设。
        /// </summary>
        public static string ZhenYingWarItemElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/ZhenYingWar/ZhenYingWarBaoMingItemElementView.prefab"); }
        }

        /// <summary>
        /// 军团战场次预设。
        /// </summary>
        public static string JunTuanWarChangCiElementViewResourcePath
        {
            // A four-level relative path passed as one argument:
            // ZhenYing/JunTuanWar/ZhenYingJunTuanInfoView/JunTuanWarChangCiElementView.prefab.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/JunTuanWar/ZhenYingJunTuanInfoView/JunTuanWarChangCiElementView.prefab"); }
        }

        /// <summary>
        /// 阵营战行情预设。
        /// </summary>
        public static string ZhenYingWarXingQingItemElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/ZhenYingWar/ZhenYingWarXingQingItemElementView.prefab"); }
        }

        /// <summary>
        /// 群英争霸列表预设。
        /// </summary>
        public static string QunYingZhengBaLevelItemResourcePath
        {
            // The QunYingZhengBa element prefabs share the QunYingZhengBaElementView subfolder and
            // keep .prefab.
            get { return CombinePath(PrefabsUIsResourcePath, "QunYingZhengBa/QunYingZhengBaElementView/QunYingZhengBaLevelItem.prefab"); }
        }

        public static string QunYingHomeElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QunYingZhengBa/QunYingZhengBaElementView/QunYingHomeElementView.prefab"); }
        }

        public static string QunYingHaoYouElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QunYingZhengBa/QunYingZhengBaElementView/QunYingHaoYouElementView.prefab"); }
        }

        public static string QunYingBeiYaoQingElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "QunYingZhengBa/QunYingZhengBaElementView/QunYingBeiYaoQingElementView.prefab"); }
        }

        /// <summary>
        /// 阵营战玩家列表预设。
        /// </summary>
        public static string ZhenYingWarPlayerElementViewViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/ZhenYingWar/ZhenYingWarPlayerElementView.prefab"); }
        }

        /// <summary>
        /// 阵营战玩家列表预设。
        /// </summary>
        public static string JunTuanWarBaoMingInfoElementViewResourcePath
        {
            // Lives in the same ZhenYingJunTuanInfoView folder as the ChangCi element above.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/JunTuanWar/ZhenYingJunTuanInfoView/JunTuanWarBaoMingInfoElementView.prefab"); }
        }

        /// <summary>
        /// 剿匪头首预设。
        /// </summary>
        public static string JiaoFeiHeadElementResourcePath
        {
            // Combat/JiaoFei holds this prefab, not the JiaoFei folder used by the mission element
            // paths.
            get { return CombinePath(PrefabsUIsResourcePath, "Combat/JiaoFei/JiaoFeiHeadElementView.prefab"); }
        }

        /// <summary>
        /// 奖励中心预设单
        /// </summary>
        public static string RewardCentersElementResourcePath
        {
            // Resolves to Prefabs/UIs/RewardCenters/RewardCentersElementView.prefab.
            get { return CombinePath(PrefabsUIsResourcePath, "RewardCenters/RewardCentersElementView.prefab"); }
        }

        public static string XunZhangJingLianCurrentAndPrePropElementView
        {
            get { return CombinePath(PrefabsUIsResourcePath, "XunZhang/XunZhangJingLianCurrentAndPrePropElementView"); }
        }

        public static string ZhuangJiaMonsterBoxElementViewResourcePath
        {
            // The box elements of ZhuangJiaMonster and BossMaginot sit in their own feature
            // folders.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterBoxElementView"); }
        }

        public static string BossMaginotBoxElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotBoxElementView"); }
        }

        /// <summary>
        /// 找回预设。
        /// </summary>
        public static string ZhaoHuiElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhaoHui/ZhaoHuiElementView"); }
        }
        #region 庄家怪兽预设

        /// <summary>
        /// The ZhuangJiaMonster ranking and red-packet paths in this region and the BossMaginot
        /// ones after it mirror each other name for name, differing only in folder and file prefix.
        /// </summary>
        public static string ZhuangJiaMonsterTotalDamageOrShouQiRankElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterTotalDamageOrShouQiRankElementView");
            }
        }

        public static string ZhuangJiaMonsterOtherPlayerRedPacketElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterOtherPlayerRedPacketElementView");
            }
        }

        public static string ZhuangJiaMonsterSelfRedPacketElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterSelfRedPacketElementView"); }
        }

        public static string ZhuangJiaMonsterCanGainRedPacketElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterCanGainRedPacketElementView");
            }
        }

        public static string ZhuangJiaMonsterRobRedPacketJiLuElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterRobRedPacketJiLuElementView");
            }
        }

        public static string ZhuangJiaMonsterRankingListTotalDamageAwardPreElementViewResourcePath
        {
            get
            {
                // The call is only split across lines; it is the same two-argument join.
                return CombinePath(
                    PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterRankingListTotalDamageAwardPreElementView");
            }
        }

        public static string ZhuangJiaMonsterRankingListSingleDamageAwardPreElementViewResourcePath
        {
            get
            {
                return CombinePath(
                    PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterRankingListSingleDamageAwardPreElementView");
            }
        }

        public static string ZhuangJiaMonsterDamageRankElementViewResourcePath
        {
            // Resolves to Prefabs/UIs/ZhuangJiaMonster/ZhuangJiaMonsterDamageRankElementView.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterDamageRankElementView"); }
        }

        public static string ZhuangJiaMonsterRankingListDamageRankElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "ZhuangJiaMonster/ZhuangJiaMonsterRankingListDamageRankElementView");
            }
        }
        #endregion

        /// <summary>
        /// 名伶预设
        /// </summary>
        public static string BossMaginotTotalDamageOrShouQiRankElementViewResourcePath
        {
            // BossMaginot counterpart of the ZhuangJiaMonster ranking entry, resolving under
            // Prefabs/UIs/BossMaginot.
            get { return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotTotalDamageOrShouQiRankElementView"); }
        }

        public static string BossMaginotOtherPlayerRedPacketElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotOtherPlayerRedPacketElementView"); }
        }

        public static string BossMaginotSelfRedPacketElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotSelfRedPacketElementView"); }
        }

        public static string BossMaginotCanGainRedPacketElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotCanGainRedPacketElementView"); }
        }

        public static string BossMaginotRobRedPacketJiLuElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotRobRedPacketJiLuElementView"); }
        }

        public static string BossMaginotRankingListTotalDamageAwardPreElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotRankingListTotalDamageAwardPreElementView");
            }
        }

        public static string BossMaginotRankingListSingleDamageAwardPreElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotRankingListSingleDamageAwardPreElementView");
            }
        }

        public static string BossMaginotDamageRankElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotDamageRankElementView"); }
        }

        public static string BossMaginotRankingListDamageRankElementViewResourcePath
        {
            // The last BossMaginot path; renaming a prefab in one of the two mirrored folders does
            // not update the other.
            get { return CombinePath(PrefabsUIsResourcePath, "BossMaginot/BossMaginotRankingListDamageRankElementView"); }
        }
        #endregion

        #region 战场追击。

        /// <summary>
        /// 战场追击-背景预设。
        /// </summary>
        public static string ZhuiJiBackgroundUIViewResourcePath
        {
            // The ZhuiJi backgrounds live in the JiaoFei folder; the second variant differs only
            // by the trailing 2 in the file name.
            get { return CombinePath(PrefabsUIsResourcePath, "JiaoFei/ZhuiJiBackgroundUIView"); }
        }

        /// <summary>
        /// 战场追击-背景预设2。
        /// </summary>
        public static string ZhuiJiBackgroundUIViewResource2Path
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JiaoFei/ZhuiJiBackgroundUIView2"); }
        }
        #endregion

        #region 排行榜。
        /// <summary>
        /// 排行榜-试炼单排名预设。
        /// </summary>
        public static string RankingListShiZhanYanXiElementViewSingleResourcePath
        {
            // Ranking list paths follow RankingList/<name>ElementViewSingle, without extensions.
            get { return CombinePath(PrefabsUIsResourcePath, "RankingList/RankingListShiZhanYanXiElementViewSingle"); }
        }

        /// <summary>
        /// 排行榜-玩家等级排名预设。
        /// </summary>
        public static string RankingListLevelElementViewSingleResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RankingList/RankingListLevelElementViewSingle"); }
        }

        /// <summary>
        /// 排行榜-玩家战力排名预设。
        /// </summary>
        public static string RankingListZhanLiElementViewSingleResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RankingList/RankingListZhanLiElementViewSingle"); }
        }

        /// <summary>
        /// 排行榜-竞技场排名预设。
        /// </summary>
        public static string RankingListJingJiChangElementViewSingleResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RankingList/RankingListJingJiChangElementViewSingle"); }
        }

        /// <summary>
        /// 排行榜-副本排名预设。
        /// </summary>
        public static string RankingListFuBenElementViewSingleResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RankingList/RankingListFuBenElementViewSingle"); }
        }

        /// <summary>
        /// 排行榜-君团排名预设。
        /// </summary>
        public static string RankingListJunTuanElementViewSingleResourcePath
        {
            // Resolves to Prefabs/UIs/RankingList/RankingListJunTuanElementViewSingle.
            get { return CombinePath(PrefabsUIsResourcePath, "RankingList/RankingListJunTuanElementViewSingle"); }
        }

        /// <summary>
        /// 排行榜-坦克试练排名预设。
        /// </summary>
        public static string RankingListTankShiLianElementViewSingleResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RankingList/RankingListTankShiLianElementViewSingle"); }
        }
        #endregion

        /// <summary>
        /// 邮件列表预设。
        /// </summary>
        public static string MailMainElementResourcePath
        {
            // Mail/MailMainElementView.prefab, extension included.
            get { return CombinePath(PrefabsUIsResourcePath, "Mail/MailMainElementView.prefab"); }
        }

        /// <summary>
        /// 聊天左右界面复用预设
        /// </summary>
        public static string ChatPrivateElementViewResourcePath
        {
            // The private chat element sits beside the other chat prefabs in Prefabs/UIs/Chat.
            get { return CombinePath(PrefabsUIsResourcePath, "Chat/ChatPrivateElementView"); }
        }

        #region 商城。
        /// <summary>
        /// 商店-详情预设。
        /// </summary>
        public static string ShopDetailsElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Shop/ShopDetailsElementView"); }
        }

        /// <summary>
        /// 军师系统-商城详情预设。
        /// </summary>
        public static string BattleFieldAdviserShopDetailsElementViewResourcePath
        {
            // Resolves into the BattlefieldAdviser folder, not Shop, although it is grouped with
            // the shop paths.
            get { return CombinePath(PrefabsUIsResourcePath, "BattlefieldAdviser/BattlefieldAdviserShopToggleElementView"); }
        }

        /// <summary>
        /// 商店-主界面预设。
        /// </summary>
        public static string ShopMainElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Shop/ShopMainElementView"); }
        }
        #endregion

        #region 士兵试炼
        /// <summary>
        /// 试练场-扫荡界面。
        /// </summary>
        public static string ShiZhanYanXiSaoDangElementVeiwResourcePath
        {
            // ShiZhanYanXi sweep, drop and stage-background prefabs share one folder; this one's
            // file name ends in Veiw.
            get { return CombinePath(PrefabsUIsResourcePath, "ShiZhanYanXi/ShiZhanYanXiSaoDangElementVeiw"); }
        }

        /// <summary>
        /// 试练场-扫荡掉落元素预设
        /// </summary>
        public static string ShiZhanYanXiDropElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ShiZhanYanXi/ShiZhanYanXiDropElementView"); }
        }

        /// <summary>
        /// 试练场-关卡元素预设。
        /// </summary>
        public static string ShiZhanYanXiStageBGResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ShiZhanYanXi/ShiZhanYanXiStageBG"); }
        }

        #endregion

        #region 成就新手任务。

        /// <summary>
        /// 成就-成就元素预设。
        /// </summary>
        public static string RenWuChengJiuChengJiuElementViewSingleResourcePath
        {
            // The RenWuChengJiu element prefabs share one folder.
            get { return CombinePath(PrefabsUIsResourcePath, "RenWuChengJiu/RenWuChengJiuChengJiuElementView"); }
        }

        /// <summary>
        /// 成就-新手任务元素预设。
        /// </summary>
        public static string RenWuChengJiuRenWuElementViewSingleResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "RenWuChengJiu/RenWuChengJiuRenWuElementView"); }
        }
        #endregion

        #region 阵营旷赎

        /// <summary>
        /// 军团增益元素预设。
        /// </summary>
        public static string JunTuanZengYiElementViewResourcePath
        {
            // The Kuang prefabs resolve under Prefabs/UIs/ZhenYing/Kuang.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/Kuang/JunTuanZengYiElementView"); }
        }

        /// <summary>
        /// 矿数元素预设。
        /// </summary>
        public static string KuangShuElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/Kuang/KuangShuElementView"); }
        }

        /// <summary>
        /// 顽匪预设。
        /// </summary>
        public static string EnemyElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/Kuang/EnemyElementView"); }
        }

        /// <summary>
        /// 全服战报预设。
        /// </summary>
        public static string QuanFuZhanBaoElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/Kuang/QuanFuZhanBaoElementView"); }
        }

        /// <summary>
        /// 7日主线任务预设路径
        /// </summary>
        public static string SevenDaysMainTaskElementViewResourcePath
        {
            // The SevenDays task, reward preview and buy elements share Prefabs/UIs/SevenDays.
            get { return CombinePath(PrefabsUIsResourcePath, "SevenDays/SevenDaysMainTaskElementView"); }
        }

        public static string SevenDaysRewardPreviewElementResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "SevenDays/SevenDaysRewardPreviewElementView"); }
        }

        /// <summary>
        /// 7日主线任务预设路径
        /// </summary>
        public static string SevenDaysMainBuyElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "SevenDays/SevenDaysMainBuyElementView"); }
        }

        /// <summary>
        /// 剿匪，阵营旷赎等排行奖励预览
        /// </summary>
        public static string RankRewardPreviewElementViewResourcePath
        {
            // A ranking reward preview shared across features, stored in the Matter folder.
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/RankRewardPreviewElementView"); }
        }

        public static string MatterGainInfoElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterGainInfoElementView"); }
        }

        /// <summary>
        /// 军团成员预设路径。
        /// </summary>
        public static string JunTuanRankChengYuanElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/Rank/JunTuanRankChengYuanElementView"); }
        }

        /// <summary>
        /// 军团全服预设路径。
        /// </summary>
        public static string JunTuanRankQuanFuElementViewResourcePath
        {
            // The JunTuan rank elements share the JunTuan/Rank subfolder.
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/Rank/JunTuanRankQuanFuElementView"); }
        }

        /// <summary>
        /// 军团上海预设路径。
        /// </summary>
        public static string JunTuanRankShangHaiElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/Rank/JunTuanRankShangHaiElementView"); }
        }

        /// <summary>
        /// 军团奖励预设路径。
        /// </summary>
        public static string JunTuanRankJiangLiElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/Rank/JunTuanRankJiangLiElementView"); }
        }

        /// <summary>
        /// 军团补给奖励预设
        /// </summary>
        public static string JunTuanSupplyAwardElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/FuBen/JunTuanSupplyAwardElementView"); }
        }

        /// <summary>
        /// 军团补给奖励预览预设
        /// </summary>
        public static string JunTuanSupplyAwardPreviewElementViewResourcePath
        {
            // The JunTuan supply award prefabs sit in JunTuan/FuBen.
            get { return CombinePath(PrefabsUIsResourcePath, "JunTuan/FuBen/JunTuanSupplyAwardPreviewElementView"); }
        }

        /// <summary>
        /// 获取物品的小预设
        /// </summary>
        public static string MatterGainInfoSmallElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Matter/MatterGainInfoSmallElementView"); }
        }

        /// <summary>
        /// 获取军团建筑基类的预设
        /// </summary>
        public static string WorldMapBuildingElementViewResourcePath
        {
            // Resolves to Prefabs/UIs/ZhenYing/WorldMap/ElementView/WorldMapBuildingElementView.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/WorldMap/ElementView/WorldMapBuildingElementView"); }
        }

        /// <summary>
        /// 巨点的小地图预设
        /// </summary>
        public static string SmallWorldMapElementViewResourcePath
        {
            // Not in the ElementView subfolder: Prefabs/UIs/ZhenYing/WorldMap/SmallWorldMap.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/WorldMap/SmallWorldMap"); }
        }

        /// <summary>
        /// 世界大地图跑马灯的预设
        /// </summary>
        public static string TopNoticeResourcePath
        {
            // Stored with the chat prefabs: Prefabs/UIs/Chat/TopNotice.
            get { return CombinePath(PrefabsUIsResourcePath, "Chat/TopNotice"); }
        }

        public static string LoginChooseServerElementViewResourcePath
        {
            // The login server and toggle element prefabs share Prefabs/UIs/Login.
            get { return CombinePath(PrefabsUIsResourcePath, "Login/LoginChooseServerElementView"); }
        }

        public static string LoginChooseToggleElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Login/LoginChooseToggleElementView"); }
        }

        /// <summary>
        /// 头像页面
        /// </summary>
        public static string HumanChangeTouXiangElementViewResourcePath
        {
            // The avatar and avatar-frame element prefabs share the Human folder.
            get { return CombinePath(PrefabsUIsResourcePath, "Human/HumanChangeTouXiangElementView"); }
        }

        /// <summary>
        /// 头像框页面
        /// </summary>
        public static string HumanChangeTouXiangKuangElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Human/HumanChangeTouXiangKuangElementView"); }
        }

        /// <summary>
        /// 获取军团建筑基类的预设
        /// </summary>
        public static string JuDianListElementViewResourcePath
        {
            // The world map list element views below all share the ElementView folder and differ
            // only in file name.
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/WorldMap/ElementView/JuDianListElementView"); }
        }

        /// <summary>
        /// 获取要塞列表
        /// </summary>
        public static string YaoSaiListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/WorldMap/ElementView/YaoSaiListElementView"); }
        }

        /// <summary>
        /// 获取哨塔列表
        /// </summary>
        public static string YouTianListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/WorldMap/ElementView/YouTianListElementView"); }
        }

        /// <summary>
        /// 获取法令矿列表
        /// </summary>
        public static string ZhanLingKuangListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/WorldMap/ElementView/ZhanLingKuangListElementView"); }
        }

        /// <summary>
        /// 获取军团矿列表
        /// </summary>
        public static string JunTuanKuangListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/WorldMap/ElementView/JunTuanKuangListElementView"); }
        }

        /// <summary>
        /// 获取军团矿列表
        /// </summary>
        public static string LueDuoKuangListElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "ZhenYing/WorldMap/ElementView/LueDuoKuangListElementView"); }
        }
        #endregion

        /// <summary>
        /// 连续充值预设
        /// </summary>
        public static string ActivityLianXuChongZhiElementViewResourcePath
        {
            // The LianXuChongZhi element and reward preview prefabs share Activity/LianXuChongZhi.
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/LianXuChongZhi/ActivityLianXuChongZhiElementView"); }
        }

        /// <summary>
        /// 连续充值奖励预览
        /// </summary>
        public static string ActivityLianXuChongZhiJiangLiYuLanElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "Activity/LianXuChongZhi/ActivityLianXuChongZhiJiangLiYuLanElementView");
            }
        }

        /// <summary>
        /// 运营上任预设
        /// </summary>
        public static string ActivityYunYouShangRenElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityYunYouShangRenElementView"); }
        }

        /// <summary>
        /// 限时折扣预设
        /// </summary>
        public static string ActivityLimitTimeZheKouViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/LimitTimeZheKouElementView"); }
        }

        /// <summary>
        /// 运营上任奖励选择预设
        /// </summary>
        public static string ActivityYunYouShangRenRewardElementViewResourcePath
        {
            // Resolves to Prefabs/UIs/Activity/ActivityYunYouShangRenRewardElementView.
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ActivityYunYouShangRenRewardElementView"); }
        }

        /// <summary>
        /// 返击战任务预设
        /// </summary>
        public static string FanJiZhanMissionElementViewResourcePath
        {
            // Resolves to Prefabs/UIs/FanJiZhan/FanJiZhanMissionElementView.
            get { return CombinePath(PrefabsUIsResourcePath, "FanJiZhan/FanJiZhanMissionElementView"); }
        }

        /// <summary>
        /// 战地指挥预设
        /// </summary>
        public static string ZhanDiRankingElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Activity/ZhanDiRankingElementView"); }
        }

        /// <summary>
        /// 王者征霸奖励预览
        /// </summary>
        public static string WangZheZhengBaAwardPreviewElementViewResourcePath
        {
            // Resolves to Prefabs/UIs/WangZheZhengBa/WangZheZhengBaAwardPreviewElementView.
            get { return CombinePath(PrefabsUIsResourcePath, "WangZheZhengBa/WangZheZhengBaAwardPreviewElementView"); }
        }

        /// <summary>
        /// 成语的预设路径
        /// </summary>
        public static string IdiomWordElementViewResourcePath
        {
            // The idiom prefabs all resolve under Prefabs/UIs/Idiom, some in deeper Role, XianYou
            // or Activity subfolders.
            get { return CombinePath(PrefabsUIsResourcePath, "Idiom/IdiomWordElementView"); }
        }

        /// <summary>
        /// 成语的预设路径
        /// </summary>
        public static string IdiomAnswerElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Idiom/IdiomAnswerElementView"); }
        }

        public static string IdiomElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Idiom/IdiomElementView"); }
        }

        /// <summary>
        /// 成语的预设路径
        /// </summary>
        public static string IdiomRedEnvelopeElementViewResourcePath
        {
            // Idiom/RedEnvelope1; the trailing digit is part of the prefab name.
            get { return CombinePath(PrefabsUIsResourcePath, "Idiom/RedEnvelope1"); }
        }

        /// <summary>
        /// 成语的预设路径
        /// </summary>
        public static string IdiomRoleLevelUpElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Idiom/Role/IdiomRoleLevelUpElementView"); }
        }

        /// <summary>
        /// 成语的预设路径
        /// </summary>
        public static string IdiomXianYouElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Idiom/XianYou/IdiomXianYouElementView"); }
        }

        /// <summary>
        /// 成语的预设路径
        /// </summary>
        public static string IdiomXianYouTuJianElementViewResourcePath
        {
            get { return CombinePath(PrefabsUIsResourcePath, "Idiom/XianYou/IdiomXianYouTuJianElementView"); }
        }

        //成语点谷
        public static string IdiomDianGuElementViewResourcePath
        {
            // Uses the Idiom/Activity subfolder for this element view.
            get { return CombinePath(PrefabsUIsResourcePath, "Idiom/Activity/IdiomDianGuElementView"); }
        }

        /// <summary>
        /// 根据资源系统的资源路径，获取资源文件的全路径。
        /// </summary>
        /// <param name="assetPath">资源路径（包含扩展名）。</param>
        /// <returns>资源文件的全路径。</returns>
        public static string GetFullPathFromAssetPathWithExtension(string assetPath)
        {
            // Two steps. The Assets/Resources prefix is cut with the extension kept, then the rest
            // is joined under AssetsPath/Resources. "Assets/Resources/Prefabs/X.prefab" becomes
            // AssetsPath + "/Resources/Prefabs/X.prefab". An input outside Assets/Resources turns
            // into an empty resource path, so the result is the Resources folder itself.
            return GetFullPathFromResourcePath(GetResourcePathFromAssetPathWithExtension(assetPath));
        }

        /// <summary>
        /// 根据资源系统的资源路径，获取资源文件的全路径。
        /// </summary>
        /// <param name="assetPath">资源路径（没有扩展名）。</param>
        /// <returns>资源文件的全路径。</returns>
        public static string GetFullPathFromAssetPath(string assetPath)
        {
            // Unlike the overload above, this strips the extension first.
            // "Assets/Resources/Configs/UIs/UIConfig.json" becomes "Configs/UIs/UIConfig" and then
            // AssetsPath + "/Resources/Configs/UIs/UIConfig". The full path has no extension, so
            // it does not match the file name on disk.
            return GetFullPathFromResourcePath(GetResourcePathFromAssetPath(assetPath));
        }

        /// <summary>
        /// 根据资源路径，获取资源文件的全路径。
        /// </summary>
        /// <param name="resourcePath">资源路径（没有扩展名）。</param>
        /// <returns>资源文件的全路径。</returns>
        public static string GetFullPathFromResourcePath(string resourcePath)
        {
            // Joins AssetsPath, the literal Resources folder and the relative path. With
            // AssetsPath "/proj/Assets" and "Bytes/AllConfigData.bytes" the result is
            // "/proj/Assets/Resources/Bytes/AllConfigData.bytes". An empty relative path gives the
            // Resources folder with a trailing slash.
            return CombinePath(AssetsPath, ResourcesName, resourcePath);
        }

        /// <summary>
        /// 根据资源的全路径，获取资源路径。
        /// </summary>
        /// <param name="fileFullPath">资源文件全路径（包含扩展名）。</param>
        /// <returns>资源文件的资源路径。</returns>
        public static string GetResourcePathFromFullPath(string fileFullPath)
        {
            // Keeps the extension. A full path inside AssetsPath/Resources yields a plain relative
            // path such as "Bytes/ClientTableData.bytes". MakeRelativePath climbs out with ".."
            // segments for files elsewhere and returns empty for null or empty input.
            return MakeRelativePath(CombinePath(AssetsPath, ResourcesName), fileFullPath);
        }

        /// <summary>
        /// 根据资源的全路径，获取资源的Asse路径（包含扩展名）。
        /// </summary>
        /// <param name="fileFullPath">资源文件全路径（包含扩展名）。</param>
        /// <returns>资源文件的资源Asset路径。</returns>
        public static string GetAssetPathFromFullPath(string fileFullPath)
        {
            // Prefixes Assets to the path relative to AssetsPath:
            // "/proj/Assets/Resources/Prefabs/UIs/A.prefab" becomes
            // "Assets/Resources/Prefabs/UIs/A.prefab".
            return CombinePath(AssetsName, MakeRelativePath(AssetsPath, fileFullPath));
        }

        public static string GetPatchBundleKeyFromAssetPath(string assetPath)
        {
            // Flattens an asset path into one lowercase name. Both separator kinds become
            // underscores and surrounding whitespace is trimmed: "Assets/UI\Main.png" gives
            // "assets_ui_main.png". PathToNameString applies the same transform.
            return assetPath.Replace("/", "_").Replace(@"\", "_").Trim().ToLower();
        }

        public static string GetAssetPathFromPatchBundleKey(string patchBundleKey)
        {
            // Only reverses keys whose original path had no underscores, because every underscore
            // becomes a slash: "assets_ui_main_bg.png" returns "assets/ui/main/bg.png". Case lost
            // in GetPatchBundleKeyFromAssetPath is not restored.
            return patchBundleKey.Replace("_", "/");
        }

        /// <summary>
        /// Maps an asset path into the per-version download folder:
        /// "Assets/StreamingAssets/UI/Main.bundle" becomes DownloadArchivePath +
        /// "/assets/streamingassets/ui/main.bundle".
        /// </summary>
        public static string GetArchivePathFromAssetPath(string assetPath)
        {
            // The asset part is lowercased while the archive prefix keeps its case, so lookups
            // are case-insensitive only if files were also written in lowercase.
            return CombinePath(DownloadArchivePath, assetPath.ToLower());
        }

        /// <summary>
        /// 根据资源系统路径，获取资源路径。
        /// </summary>
        /// <param name="assetPath">资源系统路径（包含扩展名）。</param>
        /// <returns>资源路径（不包含扩展名）。</returns>
        public static string GetResourcePathFromAssetPath(string assetPath)
        {
            // Strips the Assets/Resources prefix and the extension.
            // "Assets/Resources/Prefabs/UIs/A.prefab" becomes "Assets/Resources/Prefabs/UIs/A",
            // then Substring(16) leaves "/Prefabs/UIs/A", and TrimStart gives "Prefabs/UIs/A".
            // Paths outside the prefix give an empty string. StartsWith uses the default
            // culture-sensitive comparison, and null input throws.
            return !assetPath.StartsWith(ResourcesAssetPath)
                       ? string.Empty : Path.ChangeExtension(assetPath, null).Substring(ResourcesAssetPath.Length).TrimStart('/');
        }

        /// <summary>
        /// 根据资源系统路径，获取资源路径。
        /// </summary>
        /// <param name="assetPath">资源系统路径（包含扩展名）。</param>
        /// <returns>资源路径（包含扩展名）。</returns>
        public static string GetResourcePathFromAssetPathWithExtension(string assetPath)
        {
            // The same prefix test, but the extension is kept:
            // "Assets/Resources/Bytes/ClientTableData.bytes" gives "Bytes/ClientTableData.bytes".
            // Anything outside Assets/Resources gives an empty string, and null input throws from
            // the StartsWith call.
            return !assetPath.StartsWith(ResourcesAssetPath) ? string.Empty : assetPath.Substring(ResourcesAssetPath.Length).TrimStart('/');
        }

        /// <summary>
        /// 根据资源路径，获取资源系统路径。
        /// </summary>
        /// <param name="resourcePath">资源路径（不包含扩展名）。</param>
        /// <returns>资源系统路径（不包含扩展名）。</returns>
        public static string GetAssetPathFromResourcePath(string resourcePath)
        {
            // Reverses GetResourcePathFromAssetPath for extension-less paths:
            // "Prefabs/UIs/LoadingView" becomes "Assets/Resources/Prefabs/UIs/LoadingView".
            return CombinePath(ResourcesAssetPath, resourcePath);
        }

        /// <summary>
        /// 根据预设资源系统的资源路径，获取资源路径。
        /// </summary>
        /// <param name="assetPath">预制体资源系统路径（包含扩展名）。</param>
        /// <returns>资源路径（不包含扩展名）。</returns>
        public static string GetPrefabPathFromResourcePath(string assetPath)
        {
            // Despite its parameter name, this expects a Resources-relative path that starts with
            // Prefabs. "Prefabs/UIs/LoadingView.prefab" loses its extension, Substring(7) removes
            // "Prefabs", and the leading slash is trimmed, leaving "UIs/LoadingView". Other inputs
            // give an empty string.
            return !assetPath.StartsWith(PrefabsResourcePath)
                       ? string.Empty : Path.ChangeExtension(assetPath, null).Substring(PrefabsResourcePath.Length).TrimStart('/');
        }

        /// <summary>
        /// 根据资源路径，获取预设资源系统路径。
        /// </summary>
        /// <param name="prefabPath">预制体资源路径（不包含扩展名）。</param>
        /// <returns>资源系统路径（不包含扩展名）。</returns>
        //获取预制体的路径
        public static string GetResourcePathFromPrefabPath(string prefabPath)
        {
            // The reverse direction: "UIs/LoadingView" becomes "Prefabs/UIs/LoadingView".
            // CombinePath drops one leading slash from the argument, so "/UIs/LoadingView" gives
            // the same result.
            return CombinePath(PrefabsResourcePath, prefabPath);
        }

        /// <summary>
        /// 根据资源路径，获取音频资源系统路径。
        /// </summary>
        /// <param name="audioPath">音频资源路径（不包含扩展名）。</param>
        /// <returns>资源系统路径（不包含扩展名）。</returns>
        public static string GetResourcePathFromAudioPath(string audioPath)
        {
            // Prefixes the Audios folder, so "BGM/Main" becomes "Audios/BGM/Main".
            return CombinePath(AudiosResourcePath, audioPath);
        }

        public static string GetStreamingAssetsBundlePath(string filePath)
        {
            // Paths outside the streaming-assets folder are returned unchanged, so any path can be
            // passed in.
            if (!filePath.StartsWith(StreamingAssetsWWWPath))
            {
                return filePath;
            }

            // The part after the streaming-assets prefix is re-rooted as an Assets path. For a
            // file at streaming prefix + "ui/main.bundle" this gives
            // "Assets/StreamingAssets/ui/main.bundle".
            string archivePath = CombinePath(
                AssetsName, StreamingAssetsName, filePath.Substring(StreamingAssetsWWWPath.Length)).TrimStart('/');
            // GetArchivePathFromAssetPath lowercases the asset part of the path, so the downloaded
            // copy must be stored with a lowercase name to be found.
            var streamingAssetsBundlePath = GetArchivePathFromAssetPath(archivePath);
            // Prefers the downloaded copy when it exists on disk. Otherwise it falls back to the
            // original streaming path, so a missing download resolves to the bundled file instead
            // of a path with nothing behind it.
            return File.Exists(streamingAssetsBundlePath) ? streamingAssetsBundlePath : filePath;
        }

        /// <summary>
        /// 根据下载存档资源路径，获取资源文件的全路径。
        /// </summary>
        /// <param name="fileArchivePath">下载存档资源文件路径。</param>
        /// <returns>资源文件的全路径。</returns>
        public static string GetFullPathFromArchivePath(string fileArchivePath)
        {
            // Joins an archive-relative path onto the per-version download folder;
            // GetArchivePathFromFullPath reverses it.
            return CombinePath(DownloadArchivePath, fileArchivePath);
        }

        /// <summary>
        /// 根据资源文件的全路径，获取下载存档资源路径。
        /// </summary>
        /// <param name="fileFullPath">资源文件的全路径。</param>
        /// <returns>下载存档资源文件路径。</returns>
        public static string GetArchivePathFromFullPath(string fileFullPath)
        {
            // Returns empty for paths outside DownloadArchivePath. Otherwise the prefix and the
            // slash after it are stripped, so DownloadArchivePath + "/ui/main.bundle" gives
            // "ui/main.bundle". The prefix test compares raw strings, so the full path needs the
            // same forward slashes that CombinePath gave DownloadArchivePath.
            return !fileFullPath.StartsWith(DownloadArchivePath)
                       ? string.Empty : fileFullPath.Substring(DownloadArchivePath.Length).TrimStart('/');
        }

        public static string GuangBoDownloadUrl
        {
            // A fixed literal address, not built from configuration or CombinePath like
            // LogUploadUrl below.
            get { return "http://192.168.0.165/guangbo.json"; }
        }

        /// <summary>
        /// 日志上报地址。
        /// </summary>
        public static string LogUploadUrl
        {
            get
            {
                // Rebuilt on every read from the current client config. The channel string is
                // converted to the Channel enum, with Channel.Default passed as the fallback
                // argument, and its integer value selects the channel table row. That row's
                // LogUploadURI is then joined to UploadServerBaseURL. CombinePath joins a base
                // ending in a slash and a URI starting with one as "base/uri", not "base//uri",
                // and the "//" after the scheme is kept.
                return CombinePath(
                    ManagerMediator.DataManager.ConfigManager.ClientConfig.UploadServerBaseURL,
                    ManagerMediator.DataManager.GetTableData<TableTemplateChannel>(
                        (int)StringUtils.ToEnum<Channel>(ManagerMediator.DataManager.ConfigManager.ClientConfig.Channel, Channel.Default))
                        .LogUploadURI);
            }
        }

        /// <summary>
        /// 坦克死亡贴图路径。
        /// </summary>
        public static string TankDeathTextureResourcePath
        {
            // The mask folder plus TankModel_DeathBlend, with no extension:
            // Models/Roles/Tanks/Textures/Mask/TankModel_DeathBlend.
            get { return CombinePath(TankMaskTextureResourcePath, "TankModel_DeathBlend"); }
        }

        public static string BuildPackageDataFilePath
        {
            // RootPath already ends in a slash, so this gives RootPath followed by
            // BuildTools/Tools/BuildPackageData.json, still containing RootPath's unresolved ".."
            // segments.
            get { return CombinePath(RootPath, "BuildTools/Tools/BuildPackageData.json"); }
        }

        /// <summary>
        /// 创建目录。
        /// </summary>
        public static void DirectoryCreate(string dirName, bool recursive = true)
        {
            // An existing folder returns before any DirectoryInfo is allocated.
            if (Directory.Exists(dirName))
            {
                return;
            }

            var dirInfo = new DirectoryInfo(dirName);
            DirectoryCreate(dirInfo, recursive);
        }

        /// <summary>
        /// 创建目录。
        /// </summary>
        public static void DirectoryCreate(DirectoryInfo dirInfo, bool recursive = true)
        {
            if (dirInfo.Exists)
            {
                return;
            }

            // Missing ancestors are created first, by recursing on the parent with the default
            // recursive value of true. The recursion stops at the first ancestor that exists or at
            // the root, whose Parent is null.
            if (recursive && dirInfo.Parent != null && !dirInfo.Parent.Exists)
            {
                DirectoryCreate(dirInfo.Parent);
            }

            // DirectoryInfo.Create does nothing if the folder already exists, so creation by
            // another caller in the meantime is harmless.
            dirInfo.Create();
        }

        /// <summary>
        /// 移动目录内容。
        /// </summary>
        /// <param name="sourceDirName">要移动的文件名。可为目录。</param>
        /// <param name="destDirName">目标目录。可为目录名或目标文件(目录+文件名)。</param>
        public static void DirectoryMove(string sourceDirName, string destDirName)
        {
            // A missing source is silently ignored. The copy runs to completion before
            // DirectoryDelete, so an exception thrown while copying leaves the source in place.
            if (!Directory.Exists(sourceDirName))
            {
                return;
            }

            // 先拷贝
            DirectoryCopy(sourceDirName, destDirName);

            // 再删除
            DirectoryDelete(sourceDirName);
        }

        /// <summary>
        /// 复制目录内容。
        /// </summary>
        /// <param name="sourceDirName">要移动的文件名。可为目录。</param>
        /// <param name="destDirName">目标目录。可为目录名或目标文件(目录+文件名)。</param>
        public static void DirectoryCopy(string sourceDirName, string destDirName)
        {
            // A missing source returns without creating the destination.
            if (!Directory.Exists(sourceDirName))
            {
                return;
            }

            if (!Directory.Exists(destDirName))
            {
                // Only the destination root is created here; the subfolders that individual
                // relative file paths need are not created in this method.
                Directory.CreateDirectory(destDirName);
            }

            // Lists every file under the source recursively, so only files are copied; empty
            // subfolders do not appear at the destination.
            var allFiles = GetFilesInDirectory(sourceDirName, "*");
            foreach (var fileName in allFiles)
            {
                // Turns each absolute file path back into a path relative to the source, which is
                // then re-rooted under the destination. With source "/a" and file "/a/x/y.txt",
                // the relative path is "x/y.txt" and the copy goes to destination + "/x/y.txt".
                var relativePath = MakeRelativePath(sourceDirName, fileName);
                var destFilePath = CombinePath(destDirName, relativePath);
                FileUtils.FileCopy(fileName, destFilePath);
            }
        }

        /// <summary>
        /// 删除目录或文件。
        /// </summary>
        /// <param name="dirName">要删除的文件名。可为目录。</param>
        /// <param name="recursive">是否递归删除目录</param>
        public static void DirectoryDelete(string dirName, bool recursive = true)
        {
            if (!Directory.Exists(dirName))
            {
                return;
            }

            // Subfolders are emptied and removed first, because the final Directory.Delete is not
            // recursive and needs the folder to be empty.
            if (recursive)
            {
                // 删除文件及目录
                var dirs = Directory.GetDirectories(dirName);
                foreach (var d in dirs)
                {
                    DirectoryDelete(d, recursive);
                }
            }

            // With recursive false, subfolders stay in place and the Directory.Delete below throws
            // because the folder is not empty.
            var files = Directory.GetFiles(dirName);
            foreach (var f in files)
            {
                // 删除文件
                var attr = File.GetAttributes(f);
                // The XOR clears the ReadOnly bit, which the test above has just confirmed is set.
                // On Windows, File.Delete refuses read-only files.
                if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // 去除文件的只读属性
                    File.SetAttributes(f, attr ^ FileAttributes.ReadOnly);
                }

                File.Delete(f);
            }

            // Reached only after every file, and when recursive every subfolder, has been removed.
            Directory.Delete(dirName);
        }

        /// <summary>
        /// 删除目录内的文件(不影响目录结构)。
        /// </summary>
        /// <param name="dirName">目录。</param>
        public static void DirectoryDeleteOnlyFiles(string dirName, string pattern = "*")
        {
            // A missing folder is silently ignored. Only the top level is touched: matching files
            // are deleted, and subfolders and their contents stay.
            if (!Directory.Exists(dirName))
            {
                return;
            }

            // 删除文件
            var files = Directory.GetFiles(dirName, pattern);
            foreach (var f in files)
            {
                // 删除文件
                var attr = File.GetAttributes(f);
                if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // 去除文件的只读属性
                    File.SetAttributes(f, attr ^ FileAttributes.ReadOnly);
                }

                File.Delete(f);
            }
        }

        /// <summary>
        /// 获取目录下的文件列表信息。
        /// </summary>
        /// <param name="dirName">待遍历的目录。</param>
        /// <param name="pattern">待遍历的文件名模式(如:*.*)。</param>
        /// <param name="recursive">是否递归获取子目录的文件。</param>
        public static List<string> GetFilesInDirectory(string dirName, string pattern = "*", bool recursive = true)
        {
            // Missing paths and plain files are both rejected with a logged error and an empty
            // list rather than null.
            if (!IsDirectory(dirName))
            {
                LogManager.LogError("GetFilesInDirectory path is not directory : ", dirName);
                return new List<string>();
            }

            var dirInfo = new DirectoryInfo(dirName);
            return GetFilesInDirectory(dirInfo, pattern, recursive);
        }

        /// <summary>
        /// 获取多个目录下的文件列表信息。
        /// </summary>
        /// <param name="dirNames">待遍历的目录列表。</param>
        /// <param name="pattern">待遍历的文件名模式(如:*.*)。</param>
        /// <param name="recursive">是否递归获取子目录的文件。</param>
        public static List<string> GetFilesInDirectories(string[] dirNames, string pattern = "*", bool recursive = true)
        {
            // Null or empty input gives an empty list without logging.
            if (dirNames == null || dirNames.Length <= 0)
            {
                return new List<string>();
            }

            var dirInfos = new DirectoryInfo[dirNames.Length];
            for (int i = 0; i < dirNames.Length; i++)
            {
                // Every name is checked before any listing starts, so one bad entry makes the
                // whole call return an empty list.
                if (!IsDirectory(dirNames[i]))
                {
                    LogManager.LogError("GetFilesInDirectory path is not directory : ", dirNames[i]);
                    return new List<string>();
                }

                dirInfos[i] = new DirectoryInfo(dirNames[i]);
            }

            return GetFilesInDirectories(dirInfos, pattern, recursive);
        }

        /// <summary>
        /// 获取目录下的文件列表信息。
        /// </summary>
        /// <param name="directoryInfo">待遍历的目录。</param>
        /// <param name="pattern">待遍历的文件名模式(如:*.*)。</param>
        /// <param name="recursive">是否递归获取子目录的文件。</param>
        public static List<string> GetFilesInDirectory(DirectoryInfo directoryInfo, string pattern, bool recursive = true)
        {
            // Checked again because this overload can also be called directly with a
            // DirectoryInfo.
            if (!IsDirectory(directoryInfo.FullName))
            {
                LogManager.LogError("GetFilesInDirectory path is not directory : ", directoryInfo.FullName);
                return new List<string>();
            }

            var fileNames = new List<string>();

            // 目录为空
            if (!directoryInfo.Exists && pattern.Trim() == string.Empty)
            {
                return fileNames;
            }

            // A failure while listing this folder's files is logged and the walk continues into
            // subfolders. GetDirectories below is outside the try, so its exceptions reach the
            // caller.
            try
            {
                var curFiles = directoryInfo.GetFiles(pattern);
                foreach (var curFile in curFiles)
                {
                    fileNames.Add(curFile.FullName);
                }
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }

            // Results are depth-first: the current folder's files, then each subfolder's complete
            // list in turn. The recursive call relies on the default recursive value of true.
            if (!recursive)
            {
                return fileNames;
            }

            var subDirectories = directoryInfo.GetDirectories();
            foreach (var subDirectory in subDirectories)
            {
                fileNames.AddRange(GetFilesInDirectory(subDirectory, pattern));
            }

            return fileNames;
        }

        /// <summary>
        /// 获取多个目录下的文件列表信息。
        /// </summary>
        /// <param name="directoryInfos">待遍历的目录列表。</param>
        /// <param name="pattern">待遍历的文件名模式(如:*.*)。</param>
        /// <param name="recursive">是否递归获取子目录的文件。</param>
        public static List<string> GetFilesInDirectories(DirectoryInfo[] directoryInfos, string pattern, bool recursive = true)
        {
            var fileNames = new List<string>();
            foreach (var directoryInfo in directoryInfos)
            {
                // Unlike the string[] overload, checking happens during the walk. The first entry
                // that is not a directory stops the loop with a break, and files gathered from
                // earlier entries are still returned.
                if (!IsDirectory(directoryInfo.FullName))
                {
                    LogManager.LogError("GetFilesInDirectory path is not directory : ", directoryInfo.FullName);
                    break;
                }

                // 目录为空
                if (!directoryInfo.Exists && pattern.Trim() == string.Empty)
                {
                    continue;
                }

                try
                {
                    var curFiles = directoryInfo.GetFiles(pattern);
                    foreach (var curFile in curFiles)
                    {
                        fileNames.Add(curFile.FullName);
                    }
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }

                if (!recursive)
                {
                    continue;
                }

                var subDirectories = directoryInfo.GetDirectories();
                // No duplicates are removed, so overlapping inputs, such as a folder and one of
                // its subfolders, list the shared files twice.
                foreach (var subDirectory in subDirectories)
                {
                    fileNames.AddRange(GetFilesInDirectory(subDirectory, pattern));
                }
            }

            return fileNames;
        }

        /// <summary>
        /// 获取目录下的文件列表信息。
        /// </summary>
        /// <param name="dirName">待遍历的目录。</param>
        /// <param name="pattern">待遍历的文件名模式(如:*.*)。</param>
        /// <param name="recursive">是否递归获取子目录的文件。</param>
        public static List<string> GetMultiFilesInDirectory(string dirName, string[] patterns, bool recursive = true)
        {
            // Non-directories are logged and answered with an empty list before any pattern is
            // tried.
            if (!IsDirectory(dirName))
            {
                LogManager.LogError("GetMultiFilesInDirectory path is not directory : ", dirName);
                return new List<string>();
            }

            var dirInfo = new DirectoryInfo(dirName);
            return GetMultiFilesInDirectory(dirInfo, patterns, recursive);
        }

        /// <summary>
        /// 获取目录下的文件列表信息。
        /// </summary>
        /// <param name="directoryInfo">待遍历的目录。</param>
        /// <param name="pattern">待遍历的文件名模式(如:*.*)。</param>
        /// <param name="isRecursion">是否递归获取子目录的文件。</param>
        public static List<string> GetMultiFilesInDirectory(DirectoryInfo directoryInfo, string[] patterns, bool recursive = true)
        {
            if (!IsDirectory(directoryInfo.FullName))
            {
                LogManager.LogError("GetMultiFilesInDirectory path is not directory : ", directoryInfo.FullName);
                return new List<string>();
            }

            var fileNames = new List<string>();
            // Runs one full walk per pattern and concatenates the results, grouped by pattern. A
            // file that matches two patterns, such as a.png under "*.png" and "a.*", is listed
            // twice.
            foreach (var pattern in patterns)
            {
                fileNames.AddRange(GetFilesInDirectory(directoryInfo, pattern, recursive));
            }

            return fileNames;
        }

        /// <summary>
        /// 删除指定文件夹下符合文件名匹配规则的文件。
        /// </summary>
        /// <param name="dirName">目录。</param>
        /// <param name="pattern">待遍历的文件名模式(如:*.*)。</param>
        /// <param name="isRecursion">是否递归获取子目录的文件。</param>
        public static void DeleteFilesInDirectory(string dirName, string pattern, bool recursive = true)
        {
            // A missing path or a plain file is logged, and nothing is deleted.
            if (!IsDirectory(dirName))
            {
                LogManager.LogError("DeleteFilesInDirectory path is not directory : ", dirName);
                return;
            }

            var dirInfo = new DirectoryInfo(dirName);
            DeleteFilesInDirectory(dirInfo, pattern, recursive);
        }

        /// <summary>
        /// 删除指定文件夹下符合文件名匹配规则的文件。
        /// </summary>
        /// <param name="directoryInfo">目录。</param>
        /// <param name="pattern">待遍历的文件名模式(如:*.*)。</param>
        /// <param name="isRecursion">是否递归获取子目录的文件。</param>
        public static void DeleteFilesInDirectory(DirectoryInfo directoryInfo, string pattern, bool isRecursion = true)
        {
            if (!IsDirectory(directoryInfo.FullName))
            {
                LogManager.LogError("DeleteFilesInDirectory path is not directory : ", directoryInfo.FullName);
                return;
            }

            // An empty or whitespace pattern deletes nothing, in this folder or any subfolder,
            // since the recursive call passes the same pattern along.
            if (!directoryInfo.Exists || pattern.Trim() == string.Empty)
            {
                return;
            }

            // 删除文件
            try
            {
                // The first delete that throws, for example on a read-only file, ends deletion in
                // this folder. The exception is logged and subfolders are still processed. Unlike
                // DirectoryDelete, this does not clear read-only attributes.
                var curFiles = directoryInfo.GetFiles(pattern);
                foreach (var curFile in curFiles)
                {
                    curFile.Delete();
                }
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }

            if (!isRecursion)
            {
                return;
            }

            var subDirectorys = directoryInfo.GetDirectories();
            foreach (var subDirectory in subDirectorys)
            {
                // The recursion uses the default isRecursion value of true.
                DeleteFilesInDirectory(subDirectory, pattern);
            }
        }

        /// <summary>
        /// 判断路径是否是目录。
        /// </summary>
        /// <param name="path">路径。</param>
        /// <returns>是否是目录。</returns>
        public static bool IsDirectory(string path)
        {
            // False for paths that do not exist and for files; the attribute read only runs after
            // Directory.Exists has returned true.
            return Directory.Exists(path) && ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory);
        }

        /// <summary>
        /// 检查路径是否为空目录，注意：只有目录才能检查！
        /// </summary>
        /// <param name="path">路径。</param>
        /// <returns>是否是空目录。</returns>
        public static bool IsEmptyDirectory(string path)
        {
            // Anything that is not a directory counts as empty and returns true. Otherwise files
            // in any subfolder count, so a folder holding only empty subfolders is still reported
            // as empty.
            return !IsDirectory(path) || GetFilesInDirectory(path, "*").Count <= 0;
        }

        /// <summary>
        /// 获取相对路径。
        /// </summary>
        /// <param name="fromPath">原路径。</param>
        /// <param name="toPath">目标路径。</param>
        /// <returns>相对路径。</returns>
        public static string MakeRelativePath(string fromPath, string toPath)
        {
            // Null or empty input on either side gives an empty string.
            if (string.IsNullOrEmpty(fromPath) || string.IsNullOrEmpty(toPath))
            {
                return string.Empty;
            }

            // Both ends are reduced to directories. A path that is not an existing directory,
            // including one that does not exist yet, is treated as a file and replaced by its
            // parent folder.
            var fromFullPath = Path.GetFullPath(fromPath);
            if (!IsDirectory(fromFullPath))
            {
                fromFullPath = Path.GetDirectoryName(fromFullPath);
            }

            var toFullPath = Path.GetFullPath(toPath);
            if (!IsDirectory(toFullPath))
            {
                toFullPath = Path.GetDirectoryName(toFullPath);
            }

            // Path.GetDirectoryName returns null for a root such as "C:\", hence this guard.
            if (fromFullPath == null || toFullPath == null)
            {
                return string.Empty;
            }

            string relativePath;
            // Same folder: the answer is just the file name, so going from "/src" to "/src/b.txt"
            // gives "b.txt".
            if (new Uri(fromFullPath) == new Uri(toFullPath))
            {
                relativePath = Path.GetFileName(toPath);
            }
            else
            {
                // Appending "." gives "/src/.", which Uri normalizes to "/src/". The trailing
                // slash makes MakeRelativeUri treat src as a folder; without it, going from "/src"
                // to "/src/a" would give "src/a" instead of "a".
                fromFullPath = CombinePath(fromFullPath, ".");
                var uri1 = new Uri(fromFullPath);
                var uri2 = new Uri(toFullPath);
                var relativeUri = uri1.MakeRelativeUri(uri2);
                // Uri escapes characters such as spaces as %20; UnescapeDataString turns them back
                // into the original names.
                relativePath = Uri.UnescapeDataString(relativeUri.ToString());
                // Switches to the platform separator. On Windows a nested directory result such as
                // "a\b" keeps backslashes, unless a file name is appended below, where CombinePath
                // turns every separator back into "/".
                relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

                if (!IsDirectory(toPath))
                {
                    // Restores the file name dropped earlier: going from "/src" to "/src/a/b.txt"
                    // gives "a" from the URIs and then "a/b.txt".
                    relativePath = CombinePath(relativePath, Path.GetFileName(toPath));
                }
            }

            return relativePath;
        }

        /// <summary>
        /// 资源系统中约定的文件分隔符。
        /// </summary>
        public static string CombinePath(params string[] paths)
        {
            // Zero arguments log an error and return an empty string; a null element, by contrast,
            // throws on Replace.
            if (paths.Length == 0)
            {
                LogManager.LogError("CombinePath paths is empty");
                return string.Empty;
            }

            // The first segment keeps any leading slash, so an absolute path stays absolute. It
            // gets exactly one trailing slash if it lacks one, so CombinePath("Bytes") alone
            // returns "Bytes/".
            var sb = paths[0].Replace(@"\", "/");
            var stringBuilder = new StringBuilder();
            string separator = "/";
            if (!sb.EndsWith(separator))
            {
                sb += separator;
            }

            stringBuilder.Append(sb);
            for (int i = 1; i < paths.Length; i++)
            {
                var str = paths[i].Replace(@"\", "/");
                // Only one leading slash is removed from each later segment: "/UIs" joins as
                // "UIs", while "//UIs" would keep one slash and produce a double slash.
                if (str.StartsWith(@"/"))
                {
                    str = str.Substring(1);
                }

                // Every segment except the last ends in exactly one slash; the last is appended as
                // given, so a trailing slash there survives, as in RootPath. For example ("a\b",
                // "/c/", "d") becomes "a/b/" + "c/" + "d", which is "a/b/c/d". An empty middle
                // segment adds a bare slash, giving a double slash.
                if (i != paths.Length - 1)
                {
                    if (str.EndsWith(@"/"))
                    {
                        str = str.Substring(0, str.Length - 1) + separator;
                    }
                    else
                    {
                        str += separator;
                    }
                }

                stringBuilder.Append(str);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// 获取去除扩展名的路径。
        /// </summary>
        public static string GetPathWithoutExtension(this string path)
        {
            // An extension method, so it is called as path.GetPathWithoutExtension(); null and
            // empty strings come back unchanged.
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            // Cuts at the last dot in the whole string, not only in the file name.
            // "UI/Main.prefab" gives "UI/Main", "UI/Main" is returned unchanged, and ".meta" gives
            // an empty string.
            var dotIndex = path.LastIndexOf('.');
            return dotIndex < 0 || dotIndex >= path.Length ? path : path.Substring(0, dotIndex);
        }

        /// <summary>
        /// 获取不含名称的扩展名。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>扩展名。</returns>
        public static string GetExtensionWithoutPoint(string name)
        {
            // Path.GetExtension yields ".png" for "a.png", which becomes "png". An empty extension
            // comes back empty, and null input comes back as null.
            var str = Path.GetExtension(name);
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            return str[0] == '.' ? str.Substring(1) : str;
        }

        public static string GetExtensionWithPoint(string name)
        {
            // Null or empty names are returned as they are. Otherwise Path.GetExtension already
            // supplies the leading dot, so "a.png" gives ".png" and "a" gives an empty string.
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            var str = Path.GetExtension(name);
            return string.IsNullOrEmpty(str) || str.StartsWith(".") ? str : StringUtils.LinkText(".", str);
        }

        public static string PathToNameString(string pathString)
        {
            // The same flattening as GetPatchBundleKeyFromAssetPath: separators become
            // underscores, then the string is trimmed and lowercased.
            return pathString.Replace("/", "_").Replace(@"\", "_").Trim().ToLower();
        }

        public static void DeleteUnityDirectory(string path)
        {
            // Deletes the folder, then the file beside it named after the folder plus a dot and
            // FileUtils.MetaFileExtension. Pass the path without a trailing separator, or the
            // second name would point inside the deleted folder.
            DirectoryDelete(path);
            FileUtils.FileDelete(path + "." + FileUtils.MetaFileExtension);
        }

        public static DirectoryInfo[] GetChildDirectorys(string path)
        {
            // Immediate children only, with no recursion; DirectoryInfo.GetDirectories throws
            // DirectoryNotFoundException for a missing path.
            DirectoryInfo dir = new DirectoryInfo(path);
            return dir.GetDirectories();
        }

        public static void SetServerList(string serverList)
        {
            // Updates the name and the derived path together so they stay in step; the file goes
            // directly under ArchivePath, not under the per-version folder.
            ServerListFileName = serverList;
            ServerListFilePath = CombinePath(ArchivePath, ServerListFileName);
        }
    }
}
