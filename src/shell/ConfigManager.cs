/*
 * Loads every shell configuration from one packed bytes asset. Each entry is a path plus a JSON
 * string; the path picks a data type, and the JSON is parsed with JsonUtility and stored under
 * that path. ReInit then uses reflection to copy entries into public fields marked with
 * ConfigAttribute. It also passes ClientResourceConfig to ResourceManager. ReInit must run before
 * any GetConfig call, since the getters only read what it stored.
 */
using com.bribevex.Common;

namespace com.bribevex.shell
{
    /// <summary>
    /// Filled by JsonUtility, so field names must match the JSON keys exactly.
    /// </summary>
    [System.Serializable]
    public class ClientConfig : JsonData
    {
        public int ChannelID;
        public bool IsEnableDebug;

        public bool DebugLogInReleaseBuild;

        //  CDN的下载路径
        public string CDNServerBaseURL;

        //  游戏服务器的下载路径
        public string DownloadServerBaseURL;

        //  游戏服务器的上传(md5,版本)路径
        public string UploadServerBaseURL;

        public float MinClickInterval;

        public float ClickSwipeTimeSensitivity;

        public float ClickSwipeDistanceSensitivity;
    }
}

namespace com.bribevex.shell
{
    using System.Collections.Generic;
    using System.Reflection;
    using com.bribevex.Common;
    using com.bribevex.SDK;
    using DataPacker;
    using UnityEngine;

    /// <summary>
    /// 配置管理类
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// 注意：需要遍历ConfigManager类的所有用此特性定义的变量进行正确性检查
        /// </summary>
        [System.AttributeUsage(System.AttributeTargets.Field)]
        private class ConfigAttribute : System.Attribute
        {
            /// <summary>
            /// The path key in the loaded data that the marked field is filled from.
            /// </summary>
            public readonly string Name;

            public ConfigAttribute(string name)
            {
                Name = name;
            }
        }

        /// <summary>
        /// 文件路径 -> (Key,值类型)
        /// </summary>
        public static readonly TwoWayDictionary<string, System.Type> s_ConfigDefines = new TwoWayDictionary<string, System.Type>()
        {
            { "client" ,typeof(ClientConfig)},
            { "client_resource" ,typeof(ClientResourceConfig)},
        };

        /// <summary>
        /// 以Key:filepath,Value:data 的格式保存
        /// </summary>
        private readonly IDictionary<string, IData> _loadedData = new Dictionary<string, IData>();

        /// <summary>
        /// 更新配置数据
        /// </summary>
        public void ReInit()
        {
            // Clearing first means a reload that fails part way leaves earlier data gone rather
            // than stale.
            _loadedData.Clear();
            var stream = RTextAssetLoader.LoadToMemory("Bytes/ShellAllConfigData.bytes");

            if (stream == null)
            {
                LogManager.LogError("读取解压配置文件失败:", "Bytes/ShellAllConfigData.bytes");
                return;
            }

            var unpacker = new ConfigUnPacker(stream);
            unpacker.UnpackHead();
            string str_datapath=null,str_dataJson=null;

            // Each call overwrites both ref strings with the next entry and returns false once the
            // stream is exhausted.
            while (unpacker.UnPackSingleConfig(ref str_datapath, ref str_dataJson))
            {
                System.Type dataType;
                if (!s_ConfigDefines.TryGetValue(str_datapath, out dataType))
                {
                    // Unregistered paths are matched by substring, checked in this order, so a
                    // path containing both folder paths becomes FuBenStageMapToolsData.
                    if (str_datapath.Contains(PathUtils.FuBenConfigsResourcePath))
                    {
                        dataType = typeof(FuBenStageMapToolsData);
                    }
                    else if (str_datapath.Contains(PathUtils.SceneConfigsResourcePath))
                    {
                        dataType = typeof(SceneConfig);
                    }
                    else
                    {
                        LogManager.LogError("没有注册配置文件", str_datapath);
                        continue;
                    }
                }

                IData data;
                try
                {
                    // A parsed object that does not implement IData turns into null through "as"
                    // and is skipped below.
                    data = JsonUtility.FromJson(str_dataJson, dataType) as IData;

                    if (data == null)
                    {
                        LogManager.LogError("无法解析配置文件", str_datapath);
                        continue;
                    }

                }
                catch (System.Exception e)
                {
                    LogManager.LogError("无法解析配置文件", str_datapath, e);
                    // An exception ends ReInit entirely: later entries are not loaded, fields are
                    // not assigned and ResourceManager is not updated.
                    return;
                }
                // Dictionary.Add throws if the packed file holds the same path twice.
                _loadedData.Add(str_datapath, data);

            }

            // Runs once per marked field; when its key was not loaded the field keeps its previous
            // value.
            System.Action<object, FieldInfo, ConfigAttribute> action = (fieldObject, filedInfo, attribute) =>
            {
                try
                {
                    IData data;

                    if (!_loadedData.TryGetValue(attribute.Name, out data) || data == null)
                    {
                        LogManager.LogError("Can't read config ", attribute.Name);
                        return;
                    }

                    filedInfo.SetValue(fieldObject, data);
                }
                catch (System.Exception e)
                {
                    LogManager.LogError(filedInfo.FieldType, " json 文件有错, ", e.ToString());
                }
            };

            ReflectionUtils.ProcessMemberWithCustomAttribute<ConfigAttribute, FieldInfo>(this, action, false);

            //search resource config
            Singleton<ResourceManager>.Instance.ClientResourceConfig = ClientResourceConfig;
        }
        /// <summary>
        /// The cast throws if the entry stored under name is not a T.
        /// </summary>
        public T GetConfig<T>(string name) where T : IData
        {
            IData data;

            if (!_loadedData.TryGetValue(name, out data) || data == null)
            {
                LogManager.LogError("Can't read config ", name);
                return default(T);
            }

            return (T)data;
        }

        public T GetConfig<T>() where T : IData
        {
            return (T)GetConfig(typeof(T));
        }

        /// <summary>
        /// The type is turned back into its key through the reverse side of s_ConfigDefines, e.g.
        /// typeof(ClientConfig) gives "client". Types that were only picked by path substring are
        /// not registered there, so they return null.
        /// </summary>
        public IData GetConfig(System.Type type)
        {
            string name;

            if (!s_ConfigDefines.TryGetKey(type, out name))
                return null;

            IData data;
            if (!_loadedData.TryGetValue(name, out data))
            {
                return null;
            }

            return data;
        }


    #region ShellConfigs
        
        /// <summary>
        /// The attribute name must equal the s_ConfigDefines key so the reflection pass finds the
        /// entry.
        /// </summary>
        [ConfigAttribute("client")]
        public ClientConfig ClientConfig;

        [ConfigAttribute("client_resource")]
        public ClientResourceConfig ClientResourceConfig;

    #endregion
    }
}
