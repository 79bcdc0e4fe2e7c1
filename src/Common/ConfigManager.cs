/*
 * Loads the game's configuration set into memory and hands it out by name or by type. ReInit
 * clears a name-to-object cache, unpacks an optional update package and then the packed built-in
 * set into it, and gives each name its type from s_ConfigDefines. It then copies cache entries
 * into the fields tagged with ConfigAttribute and reloads the app info and server list from their
 * own files. LoadAffichey later fetches and reads the notice file for the last-used server, and
 * the GetConfig overloads read the cache that ReInit filled.
 */
using com.bribevex.SDK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 配置管理器
    /// <para>MetaFileName = all_config; 包含所有的配置</para>
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// game_appConfig 配置
        /// </summary>
        [Config("appinfo")]
        public static AppInfoConfig AppInfoConfig;

        /// <summary>
        /// 渠道配置
        /// </summary>
        [Config("channel")]
        public ChannelConfig ChannelConfig;

        /// <summary>
        /// 客户端配置
        /// </summary>
        [Config("client")]
        public ClientConfig ClientConfig;

        /// <summary>
        /// 客户端游戏配置
        /// </summary>
        [Config("client_game")]
        public ClientGameConfig ClientGameConfig;

        /// <summary>
        /// UI配置
        /// </summary>
        [Config("UIConfig")]
        public com.bribevex.Context.UI.UIConfig UIConfig;

        /// <summary>
        /// UI动态效果配置
        /// </summary>
        [Config("UIDynamicEffectConfig")]
        public com.bribevex.SDK.UI.UIDynamicEffectConfig UIDynamicEffectConfig;

        /// <summary>
        /// UI特效配置
        /// </summary>
        [Config("UIEffectConfig")]
        public UIEffectConfig UIEffectConfig;

        /// <summary>
        /// 公告配置
        /// </summary>
        [Config("affiche")]
        public AfficheConfig AfficheConfig;

        /// <summary>
        /// 服务器列表配置。
        /// </summary>
        [Config("serverlist")]
        public ServerListConfig ServerListConfig;

        /// <summary>
        /// 本次游戏需要更新的 公告name
        /// </summary>
        public List<string> DownloadAffiches = new List<string>();

        /// <summary>
        /// Manager模块里所用到的配置
        /// </summary>
        [Config("idiom_constants")]
        public IdiomConstantsConfig IdiomConstantsConfig;



        /// <summary>
        /// 已经加载的配置
        /// </summary>
        private readonly IDictionary<string, IData> _loadedData = new Dictionary<string, IData>();

        /// <summary>
        /// 配置定义（有需要的定义才可以加载到内存中）
        /// <para>解压之后的config要在这里先定义，要不然不会加载</para>
        /// </summary>
        //=====所需要的解压的config 类=====
        public static readonly TwoWayDictionary<string, Type> s_ConfigDefines = new TwoWayDictionary<string, Type>
        {
            //全局配置
            {"game_constants", typeof (GameConstantsConfig)},
            {"idiom_constants", typeof(IdiomConstantsConfig)},
            {"appinfo", typeof (AppInfoConfig)},
            {"affiche", typeof (AfficheConfig) },
            {"affiche_after_login", typeof (AfficheAfterLoginConfig) },
            {"channel", typeof (ChannelConfig) },
            {"client", typeof (ClientConfig) },
            {"client_game", typeof (ClientGameConfig) },
            {"UIConfig", typeof (com.bribevex.Context.UI.UIConfig) },
            {"UIDynamicEffectConfig", typeof (com.bribevex.SDK.UI.UIDynamicEffectConfig) },
            {"UIEffectConfig", typeof (UIEffectConfig) },
			{"serverlist", typeof(ServerListConfig) },
        };

        /// <summary>
        /// ConfigManager 初始化
        /// 
        /// </summary>
        public void ReInit()
        {
            // Clearing the list lets LoadAffichey download each notice again once per ReInit, and
            // clearing the cache makes every run rebuild it from scratch.
            DownloadAffiches.Clear();
            // The ConfigAttribute fields are not reset here, so if a later load fails they keep
            // the objects from the previous run.
            _loadedData.Clear();

            //先检测是否有更新的 数据
            if (File.Exists(PathUtils.UpdateConfigPath))
            {
                // The update file is read first, and the built-in loop below skips names already
                // cached. Update entries therefore win over the built-in copies, but only once
                // this callback has run.
                RTextAssetLoader.LoadToBytesAnyPath(PathUtils.UpdateConfigPath, (isOk, obj) =>
                {
                    // A failed read only logs the error, and the built-in load below still runs
                    // and supplies the configs on its own.
                    if (!isOk || obj == null)
                    {
                        LogManager.LogError(new object[] { "读取解压配置文件失败:", PathUtils.UpdateConfigPath });
                        return;
                    }
                    
                    var unpacker = new DataPacker.ConfigUnPacker(obj);

                    // The header must be unpacked before the loop. Each UnPackSingleConfig call
                    // then fills configName with one entry's name and jsonName with its JSON text,
                    // until the call returns false.
                    unpacker.UnpackHead();
                    string configName = null, jsonName = null;

                    while (unpacker.UnPackSingleConfig(ref configName, ref jsonName))
                    {
                        try
                        {
                            Type type;
                            // Names missing from s_ConfigDefines fall back by prefix. "FuBen_01"
                            // has "FuBen" at index 0 and becomes FuBenStageMapToolsData, while
                            // "Map_FuBen" gives index 4 and becomes SceneConfig.
                            if (!s_ConfigDefines.TryGetValue(configName, out type))
                            {
                                type = configName.IndexOf("FuBen", StringComparison.Ordinal) == 0
                                    ? typeof(FuBenStageMapToolsData)
                                    : typeof(SceneConfig);
                            }

                            var config = UnityEngine.JsonUtility.FromJson(jsonName, type) as IData; //检测，json 是否合法
                            // Null means the deserialised object is not an IData, so the entry is
                            // logged and the loop moves on to the next one.
                            if (config == null)
                            {
                                LogManager.LogError(new object[] { "无法解析配置文件", configName });
                                continue;
                            }
                            // Add throws for a name already cached, so a duplicate inside the same
                            // package lands in the catch below.
                            _loadedData.Add(configName, config);
                        }
                        catch (Exception e)
                        {
                            LogManager.LogError(new object[] { "无法解析配置文件", configName, e });
                            // Any exception ends the whole loop, so entries after a bad or
                            // duplicate one in this package are not loaded.
                            break;
                        }
                    }

                });
            }

           

            //再读取StreamingAsset 里的 初始、原始配置
            RTextAssetLoader.LoadToMemory(PathUtils.AllConfigFileResourcePath, false, (isOk, obj) =>
            {

                // An early return here also skips the field population at the end of this
                // callback.
                if (!isOk || obj == null)
                {
                    LogManager.LogError(new object[] { "读取解压配置文件失败:", PathUtils.AllConfigFileResourcePath });
                    return;
                }

                var unpacker = new DataPacker.ConfigUnPacker(obj);

                unpacker.UnpackHead();
                string configName = null, jsonName = null;

                while (unpacker.UnPackSingleConfig(ref configName, ref jsonName))
                {
                    // Skipping cached names keeps an update-package entry over its built-in copy
                    // and avoids the exception Add would throw.
                    if (_loadedData.ContainsKey(configName))
                    {
                        //已经读取了 的 配置文件，就不覆盖了！
                        continue;
                    }
                    try
                    {
                        Type type;
                        if (!s_ConfigDefines.TryGetValue(configName, out type))
                        {
                            // This is the same fallback as for the update package, so both sources
                            // give a name the same type.
                            type = configName.IndexOf("FuBen", StringComparison.Ordinal) == 0 ? typeof(FuBenStageMapToolsData) : typeof(SceneConfig);
                        }

                        var config = UnityEngine.JsonUtility.FromJson(jsonName, type) as IData; //检测，json 是否合法
                        if (config == null)
                        {
                            LogManager.LogError(new object[] { "无法解析配置文件", configName });
                            continue;
                        }
                        _loadedData.Add(configName, config);
                    }
                    catch (Exception e)
                    {
                        LogManager.LogError(new object[] { "无法解析配置文件", configName, e });
                        // As above, one exception stops reading the rest of the built-in package,
                        // though entries already cached stay.
                        break;
                    }
                    
                }

                // 特殊处理
                Action<object, FieldInfo, ConfigAttribute> populateConfig = (fieldObject, filedInfo, attribute) =>
                {
                    // Runs for each field carrying ConfigAttribute. The attribute's Name must
                    // equal a cache key, and here every attribute uses an s_ConfigDefines key, so
                    // the stored object has the matching type.
                    try
                    {
                        IData parser;
                        // A missing or null entry is logged and the field is left as it was rather
                        // than being set to null.
                        if (!_loadedData.TryGetValue(attribute.Name, out parser) ||
                            parser == null)
                        {
                            LogManager.LogError("Can't read config ", attribute.Name);
                            return;
                        }

                        // SetValue throws when the cached object does not fit the field's type,
                        // for example a name that fell back to SceneConfig. The catch logs it and
                        // the remaining fields are still filled.
                        filedInfo.SetValue(fieldObject, parser);
                    }
                    catch (Exception e)
                    {
                        LogManager.LogError(new object[] { filedInfo.FieldType, " json 文件有错, ", e.ToString() });
                    }
                };
                // Population runs inside this callback, after its loop. The fields therefore see
                // the built-in entries plus whatever the update callback had cached by then.
                ReflectionUtils.ProcessMemberWithCustomAttribute(this, populateConfig, false);
        }, false);


            // These run once the two load calls return, whether or not those callbacks have fired.
            // They overwrite AppInfoConfig and ServerListConfig from standalone files whenever
            // those imports return a value.
            LoadPriority();
            // Called after LoadPriority, so any server list name chosen there through
            // PathUtils.SetServerList is already set when the server list path is read.
            LoadArchiveConfig();
        }

        /// <summary>
        /// 初步加载资源
        /// </summary>
        public static void LoadPriority()
        {
            //加载
            AppInfoConfig = JsonUtil.ImportFromJsonFullPath<AppInfoConfig>(PathUtils.AppInfoFilePath) ?? AppInfoConfig;
            // The ?? keeps the existing static value when the import yields null. If both are
            // null, Init and the server list choice are skipped.
            if (AppInfoConfig == null)
                return;
            AppInfoConfig.Init();
            var fileName = AppInfoConfig.GetAppServerList();
            // With an empty name SetServerList is not called; otherwise the extension is appended,
            // so "list_a" becomes "list_a.json".
            if (!string.IsNullOrEmpty(fileName))
                PathUtils.SetServerList(fileName + ".json");
        }

       
        private void LoadArchiveConfig()
        {
            //加载
            ServerListConfig = JsonUtil.ImportFromJsonFullPath<ServerListConfig>(PathUtils.ServerListFilePath) ?? ServerListConfig;
            // Init is called unconditionally, so either the file import or an earlier "serverlist"
            // cache entry must have produced a ServerListConfig.
            ServerListConfig.Init();
        }

        /// <summary>
        /// 下载公告
        /// </summary>
        public IEnumerator LoadAffichey()
        {
            // Reads the server list through ManagerMediator.ConfigManager rather than this
            // instance and dereferences the result, so the lookup must return an entry for the
            // last server id.
            ServerListConfig.ServerInfo sl = ManagerMediator.ConfigManager.ServerListConfig.GetShowServerInfo(ManagerMediator.GameRecord.System.LastServerId);

            PathUtils.AfficheFileName = sl.AfficheName;
            PathUtils.AfficheFilePath = PathUtils.CombinePath(PathUtils.ArchivePath, PathUtils.AfficheFileName);

            // Each notice name is downloaded at most once between ReInit calls. The name is
            // recorded before the download is awaited, so a repeat call for the same server only
            // re-reads the file.
            if (!DownloadAffiches.Contains(PathUtils.AfficheFileName))
            {
                DownloadAffiches.Add(PathUtils.AfficheFileName);
                yield return UnitySingletonPersistent<com.bribevex.shell.DownloadManager>.Instance.DownloadAffiche();
            }

            // If the import yields null, the previous AfficheConfig is kept.
            AfficheConfig = JsonUtil.ImportFromJsonFullPath<AfficheConfig>(PathUtils.AfficheFilePath) ?? AfficheConfig;

            yield return null;
        }

        /// <summary>
        /// 根据 type 类型捞取指定的Config 文件
        /// </summary>
        public T GetConfig<T>(string name) where T : IData
        {

            IData config;
            // Looks up by config name, such as "client". A missing or null entry is logged and
            // returns default(T), which is null for class types.
            if (!_loadedData.TryGetValue(name, out config) || config == null)
            {
                LogManager.LogError("Can't read config ", name);
                return default(T);
            }

            // The cast throws InvalidCastException when the stored object is not a T, for example
            // a SceneConfig fallback requested as another type.
            return (T)config;
        }

        /// <summary>
        /// 通过被调用的时候泛型指定的类型获取对应的 config 文件
        /// </summary>
        public T GetConfig<T>() where T : IData
        {
            // Resolves the name from T's registered type, so GetConfig<ClientConfig>() reads the
            // "client" entry. Unlike the name overload, this path does not log when nothing is
            // found.
            return (T)GetConfig(typeof(T));
        }

        public IData GetConfig(Type type)
        {
            string name;
            // Only exact types listed in s_ConfigDefines resolve. The fallback types SceneConfig
            // and FuBenStageMapToolsData are not listed, so they must be fetched by name.
            if (s_ConfigDefines.TryGetKey(type, out name) == false)
            {
                return null;
            }

            IData config;
            // A registered type whose entry was never loaded also returns null, so callers of both
            // type-based overloads must handle null.
            if (_loadedData.TryGetValue(name, out config) == false)
            {
                return null;
            }

            return config;
        }

        /// <summary>
        /// Marks a field to be filled from the cache during ReInit; Name is the cache key looked up
        /// there.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        class ConfigAttribute : Attribute
        {
            public readonly string Name;
            public ConfigAttribute(string name)
            {
                Name = name;
            }
        }
    }
}
