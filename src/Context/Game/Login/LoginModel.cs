/*
 * Holds login-session state (account, server, SDK, channel, stamp) and answers the
 * server-selection screen's queries. Init starts a coroutine that downloads the broadcast URL and
 * sets IsGuangBoShow from whether the request failed. The server-list queries read groups and
 * servers from ServerListConfig and merge in the player's per-server role record from GameRecord.
 * Servers the config marks as hidden are skipped. GotoLogin opens the main UI and, two seconds
 * later, starts anti-addiction and may prompt a forced app update; the lifecycle hooks other than
 * Init and OnHumanLogin do nothing.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Context.UI;
using static com.bribevex.Common.ConfigManager;
using com.bribevex.Common;
using UnityEngine.Networking;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using SevenZip.Compression.LZMA;
using SevenZip;
using DG.Tweening;


namespace com.bribevex.Context.Game.Login
{
    public class LoginModel : Singleton<LoginModel>, IModelSingleton
    {
        public SDKData SDKData;

        public string AccountId;
        public string Password;
        public int ServerId;
        public int ServerToId;

        public String Channel;
        public String AppId;


        public string Stamp = String.Empty; //登录时要用的stamp值

        #region 登录相关

        public LoginLogic LoginLogicId = LoginLogic.Default;

        public bool IsLoginSDK = false; //是不是通过sdk登录fastpassport（通过fastpassport内存里保存的账号密码登录）

        public bool IsGuangBoShow = false; //是不是显示广播

        public bool IsShowGongGaoAlready = false; //本次登陆运行期间是否显示过公告了


        public string ip;
        /// <summary>
        /// 登陆逻辑
        /// </summary>
        public enum LoginLogic
        {
            YiJie = 27,
            WX = 41,
            QQ = 58,
            Default = 113
        }

        #endregion

        public void Init()
        {
            CheckIsAfficheShow();
        }

        public void Clear()
        {
        }

        public void OnLoadData()
        {
        }

        public void OnHumanLoginBefore()
        {
        }

        public void OnHumanLogin()
        {
            // Reset on each human login, so the announcement may be shown again in the new
            // session.
            this.IsShowGongGaoAlready = false;
        }

        public void OnHumanLoginAfter()
        {
        }

        public void AfterEnterHallScene()
        {
        }

        public void Tick(float deltaTimeInSecond)
        {
        }

        #region 选择服务器界面相关 自定义分组的

        /// <summary>
        /// 获取所有服务器分组信息<分组id,分组内的服务器>
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, List<ServerListConfig.ServerInfo>> GetLoginChooseGroupData()
        {
            // Falls back to AllGroupServerDic only when AllGroupServerInfoDic is null; an empty
            // but non-null first map is still returned as it is.
            return ManagerMediator.ConfigManager.ServerListConfig.AllGroupServerInfoDic ?? ManagerMediator.ConfigManager.ServerListConfig.AllGroupServerDic;
        }

        public ServerListConfig.GroupInfo GetLoginChooseGroupData(int index)
        {
            // An index at or past the group count returns null instead of throwing; with 3 groups,
            // index 3 gives null.
            if (GetLoginChooseGroupData().Count <= index) return null;
            // The index counts positions in the dictionary's key enumeration, not group ids.
            var groupId = GetLoginChooseGroupData().Keys.ToList()[index];
            return ManagerMediator.ConfigManager.ServerListConfig.GetGroupInfoById(groupId);
        }

        /// <summary>
        /// 获取分组内服务器的自定义数据
        /// </summary>
        public List<LoginChooseServerData> GetLoginChooseServerDataList(int groupId)
        {
            var newList = new List<LoginChooseServerData>();
            var groupData = GetLoginChooseGroupData();
            // An unknown group id yields an empty list, never null.
            if (!groupData.ContainsKey(groupId)) return newList;
            var oldList = groupData[groupId];

            // Keeps the config list's order and drops servers that GetLoginChooseServerDataById
            // rejects; for servers 1, 2, 3 with 2 hidden, the result holds 1 and 3.
            foreach (var serverInfo in oldList)
            {
                var newData = GetLoginChooseServerDataById(serverInfo.Id);
                if (newData == null) continue;
                newList.Add(newData);
            }
            return newList;
        }

        /// <summary>
        /// 获取指定服务器的自定义数据(根据serverIds获取也应该有序)
        /// </summary>
        public List<LoginChooseServerData> GetLoginChooseServerDataList(List<int> serverIds)
        {
            var newList = new List<LoginChooseServerData>();
            // A null id list gives an empty list; otherwise the output keeps the input order,
            // minus hidden servers.
            if (serverIds == null) return newList;
            foreach (var serverId in serverIds)
            {
                var newData = GetLoginChooseServerDataById(serverId);
                if (newData == null) continue;
                newList.Add(newData);
            }
            return newList;
        }

        public LoginChooseServerData GetLoginChooseServerDataById(int serverId)
        {
            var serverInfo = ManagerMediator.ConfigManager.ServerListConfig.GetServerById(serverId);
            if (!ManagerMediator.ConfigManager.ServerListConfig.IsShowServerInfo(serverInfo))
                return null; //关服不显示的 不显示他
            // A shown server with no saved role record still gets a row, with IsHaveData false, an
            // empty name and level "0".
            if (!ManagerMediator.GameRecord.System.AccountServerInfoList.ContainsKey(serverId))
                return new LoginChooseServerData() {ServerInfo = serverInfo, IsHaveData = false, PlayerName = string.Empty, PlayerLevel = 0.ToString()};
            var accountInfo = ManagerMediator.GameRecord.System.AccountServerInfoList[serverId];
            return new LoginChooseServerData() {ServerInfo = serverInfo, IsHaveData = true, PlayerName = accountInfo.RoleName, PlayerLevel = accountInfo.RoleLevel};
        }

        /// <summary>
        /// One row of the server-selection list: the config entry plus the player's role on that
        /// server, if one exists.
        /// </summary>
        public class LoginChooseServerData
        {
            public ServerListConfig.ServerInfo ServerInfo;

            //是否有数据
            public bool IsHaveData = false;

            //人物名字
            public string PlayerName;

            //人物等级
            public string PlayerLevel;
        }

        #endregion

        #region 登陆界面相关

        private void CheckIsAfficheShow()
        {
            // Cleared before the request starts, so a true value from an earlier call does not
            // linger while the new download is pending.
            IsGuangBoShow = false;
            ContextEntranceUtils.StaticStartCoroutine(DownloadGuangBo());
        }


        private IEnumerator DownloadGuangBo()
        {
            var www = new UnityEngine.WWW(PathUtils.GuangBoDownloadUrl);
            yield return www;
            // Any download error leaves the flag false; only a finished request with no error sets
            // it true.
            IsGuangBoShow = www.error == null; //有error就是代表没显示 
        }

        #endregion

        #region 帐号安装相关

        /// <summary>
        /// 本地的初始化事件界面消失且登录成功微信已经启动微信登录的情况下选择帐号续安装
        /// </summary>
        public void GotoLogin()
        {
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() {UIName = UIDefine.Name.IdiomMain});

            //延迟一下下弹更新提示
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                AntiAddictionManager.Instance.Init();
                CheckInstall();
            }, 2f);
        }

        private void CheckInstall()
        {
            if (IsRenewInstall())
            {
                // Confirm opens the configured download URL and cancel quits the application, so
                // this prompt offers no way to keep playing.
                Singleton<UISignalManager>.Instance.OpenMessageBoxSignal.Dispatch(new OpenMessageBoxCommand.CommandParam(MessageBoxDictType.MessageBox3, () => { Application.OpenURL(ConfigManager.AppInfoConfig.GetAppDownloadUrl()); }, () => { Application.Quit(); },
                    null, ConfigManager.AppInfoConfig.GetAppDownloadInfo()
                ));
            }
        }
        
        /// <summary>
        /// 是否需要安装热更包
        /// </summary>
        /// <returns></returns>
        private bool IsRenewInstall()
        {
            var curVerion = com.bribevex.Common.Version.GetVersionNum();
            var needVersion = ConfigManager.AppInfoConfig.GetAppVersion();
            var isForceUpdate = ConfigManager.AppInfoConfig.IsForceUpdate();
            LogManager.LogWarning(curVerion + "  " + needVersion + "   " + isForceUpdate);
            // All three must hold: current 3, required 5, forced true in a release build gives
            // true; any debug build gives false.
            return curVerion < needVersion && isForceUpdate && !Debug.isDebugBuild; //是强制行为,且版本较低
        }
        #endregion
    }
}
