/*
 * Holds serialized server and group lists and decides which entries are shown, which entries are
 * found by id, and how they are grouped for display. Init must run before GetServerById, ExistId,
 * ExistIndex or GetGroupInfoById, because those read dictionaries that TouchDict builds and that
 * stay null until then. IsShowServerInfo and IsShowGroupInfo share one decision order: the package
 * name first, then the next-version flag, then the debug flag. AllShowInfos and AllGroupServerDic
 * rebuild their results on every get into one reused collection each, so a reference kept from an
 * earlier get changes when the property is read again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.bribevex.nativecode;

namespace com.bribevex.Common
{
    [Serializable]
    public class ServerListConfig : JsonData
    {
        [Serializable]
        public class ServerInfo
        {
            public int Index; //点击区域号
            public string Name; // "1服-初始之战", //清单上的显示名
            public int Id;
            public int ToId; // 被拆分时候的对应Id
            public string IP;
            public int Port; // 14000,
            public int Zone; //1
            public int Weight; //100,   //推荐的值
            /// <summary>
            /// In next-version mode IsShowServerInfo shows only servers whose State equals
            /// NextState, so a value of 2 there means shown.
            /// </summary>
            public int State; //0,     //0 推荐 1 正常 2 维护中
            public int Hot; // 1,  显示热字
            public int IsShow; // 1 显示 0 隐藏
            public string AfficheName; // "共享服号", 
            /// <summary>
            /// Matched against group ids in AllGroupServerDic; a value that no listed group has
            /// still gets its own list there, with a warning logged.
            /// </summary>
            public int Group;
        }

        [Serializable]
        public class GroupInfo
        {
            public int Id;
            public string Name;
        }

        /// <summary>
        /// Mutable statics: NextState and NextGroupIndex select what next-version mode shows,
        /// CsIndex is hidden in normal mode, and TuiJianIndex keys the extra list of servers whose
        /// Hot is 0.
        /// </summary>
        public static int NextState = 2;
        public static int NextGroupIndex = 1001;
        public static int CsIndex = 1000;
        public static int TuiJianIndex = 2001;
        public static int ZuiJinIndex = 2000;
        [SerializeField] private List<ServerInfo> _infos;
        [SerializeField] private List<GroupInfo> _groups;
        /// <summary>
        /// Null until TouchDict fills them; on a duplicate Index or Id only the first server after
        /// sorting is kept.
        /// </summary>
        private IDictionary<int, ServerInfo> _indexInfoDict = null;
        private IDictionary<int, ServerInfo> _idInfoDict = null;
        private Dictionary<int, List<ServerInfo>> _groupServerDic = null;
        private IDictionary<int, GroupInfo> _idGroupDict = null;
        /// <summary>
        /// Reused by AllShowInfos, so every get clears and refills the same list.
        /// </summary>
        private List<ServerInfo> _allShowInfos;

        /// <summary>
        /// Needs _infos to be non-null. Its order follows _infos, which TouchDict sorts by weight.
        /// </summary>
        public List<ServerInfo> AllShowInfos
        {
            get
            {
                if (_allShowInfos != null)
                {
                    _allShowInfos.Clear();
                }
                else
                {
                    _allShowInfos = new List<ServerInfo>();
                }

                foreach (var info in _infos)
                {
                    if (IsShowServerInfo(info))
                    {
                        _allShowInfos.Add(info);
                    }
                }

                return _allShowInfos;
            }
        }

        /// <summary>
        /// Returns false for null. If the package name is "cn.word.idiom", every server is shown.
        /// Otherwise, next-version mode shows only State == NextState, debug mode shows every
        /// server, and any other case shows only IsShow == 1, so IsShow 0 or 2 is hidden.
        /// </summary>
        public bool IsShowServerInfo(ServerInfo serverInfo)
        {
            if (serverInfo == null)
            {
                return false;
            }

            bool isNextVersion = ConfigManager.AppInfoConfig.IsNextVersion();
            bool isShow = false;
            bool isDebug = false;
            isDebug = bribevex.ChannelSDK.AllSDKManager.IsDebug;
            if (!"cn.word.idiom".Equals(NativeCodeGlobalInterface.GetPackageName()))
            {
                if (isNextVersion)
                {
                    isShow = isNextVersion &&
                             serverInfo.State == NextState;
                }
                else if (isDebug)
                {
                    isShow = true;
                }
                else
                {
                    isShow = serverInfo.IsShow == 1;
                }
            }
            else
            {
                isShow = true;
            }

            return isShow;
        }

        /// <summary>
        /// Returns null with a warning both for an unknown id and for a server that
        /// IsShowServerInfo currently hides.
        /// </summary>
        public ServerInfo GetServerById(int id)
        {
            if (!ExistId(id))
            {
                LogManager.LogWarning("GetServerById _idInfoDict  not id , ", id);
                return null;
            }
            return _idInfoDict[id];
        }

        public ServerInfo GetFirstServer()
        {
            var showInfos = AllShowInfos;
            return showInfos != null && showInfos.Count > 0 ? showInfos[0] : null;
        }

        /// <summary>
        /// Falls back to the first visible server, so the result is still null when no server is
        /// visible.
        /// </summary>
        public ServerInfo GetShowServerInfo(int serverId)
        {
            return GetServerById(serverId) ?? GetFirstServer();
        }

        public bool ExistIndex(int index)
        {
            return _indexInfoDict.ContainsKey(index) && IsShowServerInfo(_indexInfoDict[index]);
        }

        public bool ExistId(int id)
        {
            return _idInfoDict.ContainsKey(id) && IsShowServerInfo(_idInfoDict[id]);
        }

        public void Init()
        {
            TouchDict();
        }
        
        /// <summary>
        /// Builds the lookups once: it returns early when they already exist, and when _infos is
        /// null every dictionary stays null.
        /// </summary>
        private void TouchDict()
        { 
            if(_indexInfoDict != null || _infos == null)
            {
                return;
            }
            // Sorts _infos in place, highest Weight first, then by ascending Index: weights 100
            // and 50 put the 100 server first, and equal weights put Index 3 before Index 7.
            _infos.Sort((a, b) =>
            {
                if (a.Weight != b.Weight)
                    return b.Weight.CompareTo(a.Weight);
                return a.Index.CompareTo(b.Index);
            });

            _indexInfoDict = new Dictionary<int, ServerInfo>();
            _idInfoDict = new Dictionary<int, ServerInfo>();
            foreach (var info in _infos)
            {
                // Because sorting runs first, the highest-weight server wins a duplicate Index or
                // Id.
                if (!_indexInfoDict.ContainsKey(info.Index))
                {
                    _indexInfoDict.Add(info.Index, info);
                }

                if (!_idInfoDict.ContainsKey(info.Id))
                {
                    _idInfoDict.Add(info.Id, info);
                }
            }

            // With no _groups, _idGroupDict stays null and GetGroupInfoById cannot be used.
            if (_groups != null)
            {
                _groupServerDic = new Dictionary<int, List<ServerInfo>>();
                _idGroupDict = new Dictionary<int, GroupInfo>();
                foreach (var info in _groups)
                {
                    if (!_groupServerDic.ContainsKey(info.Id))
                    {
                        _groupServerDic.Add(info.Id, new List<ServerInfo>());
                    }

                    if (!_idGroupDict.ContainsKey(info.Id))
                    {
                        _idGroupDict.Add(info.Id, info);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null with a warning when the id is unknown or when IsShowGroupInfo hides it.
        /// </summary>
        public GroupInfo GetGroupInfoById(int id)
        {
            if (!(_idGroupDict.ContainsKey(id) && IsShowGroupInfo(id)))
            {
                LogManager.LogWarning("GetGroupInfoByIndex _idGroupDict  not id , ", id);
                return null;
            }
            return _idGroupDict[id];
        }

        /// <summary>
        /// Public backing store for AllGroupServerDic, cleared and refilled on each get of that
        /// property.
        /// </summary>
        public Dictionary<int, List<ServerInfo>> AllGroupServerInfoDic;

        public Dictionary<int, List<ServerInfo>> AllGroupServerDic
        {
            get
            {
                if (AllGroupServerInfoDic != null)
                {
                    AllGroupServerInfoDic.Clear();
                }
                else
                {
                    AllGroupServerInfoDic = new Dictionary<int, List<ServerInfo>>();
                }

                // Needs _groups to be non-null. The first two groups in _groups always get a list;
                // later ones get a list only if IsShowGroupInfo allows them. Dictionary.Add throws
                // on a repeated group id.
                for (int i = 0; i < _groups.Count; i++)
                {
                    var group = _groups[i];
                    if (i < 2)
                    {
                        AllGroupServerInfoDic.Add(group.Id, new List<ServerInfo>());
                    }
                    else if (IsShowGroupInfo(group.Id))
                    {
                        AllGroupServerInfoDic.Add(group.Id, new List<ServerInfo>());
                    }
                }

                // Each visible server joins its Group list; the list is created if the group was
                // skipped or absent.
                foreach (var info in _infos)
                {
                    if (IsShowServerInfo(info))
                    {
                        if (AllGroupServerInfoDic.ContainsKey(info.Group))
                        {
                            AllGroupServerInfoDic[info.Group].Add(info);
                        }
                        else
                        {
                            LogManager.LogWarning("_allGroupServerDic not have : " + info.Group);
                            AllGroupServerInfoDic.Add(info.Group, new List<ServerInfo>());
                            AllGroupServerInfoDic[info.Group].Add(info);
                        }

                        // A server with Hot 0 is added a second time to the TuiJianIndex list, so
                        // it appears in two lists.
                        if (info.Hot == 0)
                        {
                            if (!AllGroupServerInfoDic.ContainsKey(TuiJianIndex))
                            {
                                AllGroupServerInfoDic.Add(TuiJianIndex, new List<ServerInfo>());
                            }

                            AllGroupServerInfoDic[TuiJianIndex].Add(info);
                        }
                    }
                }

                return AllGroupServerInfoDic;
            }
        }

        /// <summary>
        /// An index of -1 is never shown. The branches mirror IsShowServerInfo: next-version mode
        /// shows only NextGroupIndex (1001), normal mode hides 1001 and CsIndex (1000), and debug
        /// mode or the "cn.word.idiom" package shows all. For example, group 1000 is hidden in
        /// normal mode but shown in debug mode.
        /// </summary>
        public bool IsShowGroupInfo(int index)
        {
            if (index == -1)
            {
                return false;
            }

            bool isNextVersion = ConfigManager.AppInfoConfig.IsNextVersion();
            bool isShow = false;
            bool isDebug = false;
            isDebug = bribevex.ChannelSDK.AllSDKManager.IsDebug;
            if (!"cn.word.idiom".Equals(NativeCodeGlobalInterface.GetPackageName()))
            {
                if (isNextVersion)
                {
                    isShow = isNextVersion &&
                             index == NextGroupIndex;
                }
                else if (isDebug)
                {
                    isShow = true;
                }
                else
                {
                    isShow = index != NextGroupIndex && index != CsIndex;
                }
            }
            else
            {
                isShow = true;
            }

            return isShow;
        }
    }
}
