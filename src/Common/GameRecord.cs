/*
 * Keeps local player settings in three layers and stores each one as a JSON string through
 * PlayerPrefsSystem: system settings under a fixed key, account settings under the last account
 * name, and role settings under the role id. The constructor loads only the system layer. Account
 * and Role load on first read, and Account depends on the system's LastAccount for its key.
 * Changing RoleId or the logged-in account reloads the dependent layer from storage, and Save
 * writes every layer whose key is known.
 */
using com.bribevex.Context.UI;

namespace com.bribevex.Common
{
    public class GameRecord
    {
        /// <summary>
        /// Fixed storage key for the system layer; account names and role ids are used as keys in
        /// the same store.
        /// </summary>
        private const string _systemSettingKey = "SystemSetting";

        // 可缓存的数据
        private SystemSetting _system;
        private AccountSetting _account;
        private RoleSetting _role;

        // 不可缓存的数据
        private long _roleId = -1;

        /// <summary>
        /// Only the system layer is read here; the account layer needs the system's LastAccount and
        /// is read later, on first use.
        /// </summary>
        public GameRecord()
        {
            Load();
        }


        #region 可缓存的数据
        /// <summary>
        /// 系统信息
        /// </summary>
        public SystemSetting System
        {
            get
            {
                if (_system == null)
                {
                    LoadSystem();
                }
                return _system;
            }
        }

        /// <summary>
        /// 账户信息
        /// </summary>
        public AccountSetting Account
        {
            get
            {
                // Stays null while _system is null. LoadSystem always leaves _system set, so after
                // construction this loads the account stored under LastAccount.
                if (_account == null && _system != null)
                {
                    LoadAccount(this.System.LastAccount);
                }
                return _account;
            }
        }

        /// <summary>
        /// 角色信息
        /// </summary>
        public RoleSetting Role
        {
            get
            {
                // With no role id set, LoadRole logs an error and leaves an empty RoleSetting.
                if (_role == null)
                {
                    LoadRole();
                }
                return _role;
            }
        }
        #endregion

        #region 不可缓存的数据

        /// <summary>
        /// 角色Id
        /// 注意：游戏退出重登录再进行号角色的时候，直接切换roleId会导致游戏一直在加载状态
        /// 所以：在合适的时机更改该变量
        /// 此处有牵涉到指引的情况
        /// </summary>
        public long RoleId
        {
            get
            {
                return _roleId;
            }
            // Any assignment reloads _role from storage, even for the same id, so unsaved role
            // changes are dropped unless SaveRole runs first. Assigning -1 logs an error and keeps
            // the current _role.
            set
            {
                _roleId = value;
                //当改变角色时，重新加载角色信息
                LoadRole();
            }
        }
        #endregion

        #region 加载与保存数据

        /// <summary>
        /// 加载所有数据
        /// 因为账户数据需要依赖SystemSetting，但如果自动加载则会缓存住数据
        /// </summary>
        [IFix.Core.IDTag(1)]
        void Load()
        {
            LoadSystem();
        }

        /// <summary>
        /// 保存数据 尽量每次留下最后账户密码 method:SaveAccoundInfo(account, SaveAccoundInfo, _account.LastChannel, _account.SDKData)
        /// </summary>
        /// <param name="account">账户</param>
        /// <param name="password">密码</param>
        [IFix.Core.IDTag(1)]
        public void SaveAccoundInfo(string account, string password)
        {
            // Keeps the stored channel and SDK data by passing the current account's values back
            // in; reading Account may load the account first.
            SaveAccoundInfo(account, password, Account.LastChannel, Account.SDKData);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="account">账户</param>
        /// <param name="password">密码</param>
        /// <param name="channelID">联运渠道声明channelID</param>
        [IFix.Core.IDTag(0)]
        public void SaveAccoundInfo(string account, string password, string channelID, SDKData sDKData)
        {
            // An empty account name is ignored, since it would become the storage key.
            if (string.IsNullOrEmpty(account))
            {
                return;
            }
            if (_system == null)
            {
                LoadSystem();
            }
            // Switching accounts drops the cached account, reloads role data for the current role
            // id if role data was already loaded, and clears the red point state.
            if (this.System.LastAccount != account)
            {
                this.System.LastAccount = account;
                _account = null;
                if (_role != null)
                {
                    //将角色信息也切换到当前账户下
                    LoadRole();
                }
                //登录另一个账号，主界面按钮（活动红点）需要重新判断
                Singleton<UIRedPointManager>.Instance.Clear();
            }

            // 读入最新的账户
            if (_account == null)
            {
                // Loading before writing keeps the account's other stored fields; only the
                // password, channel and SDK data are replaced before every layer is saved.
                LoadAccount(account);
            }
            _account.LastPassword = password;
            _account.LastChannel = channelID;
            _account.SDKData = sDKData;
            Save();
        }

        /// <summary>
        /// 保存全部数据
        /// </summary>
        [IFix.Core.IDTag(1)]
        public void Save()
        {
            // SaveAccount uses the system's LastAccount as its key, so the system layer's account
            // name decides where the account data is stored.
            SaveSystem();
            SaveAccount();
            SaveRole();
        }

        #endregion

        #region 加载发放数据

        /// <summary>
        /// 加载 网络log日志打印开关 + sdk channel + 区服信息
        /// </summary>
        public void LoadSystem()
        {
            string json = Load(_systemSettingKey);
            // An empty stored string, or an import result that is not a SystemSetting, leaves a
            // new default instead.
            _system = string.IsNullOrEmpty(json) ? null : JsonUtil.ImportFromJsonContent(json, typeof(SystemSetting)) as SystemSetting;
            _system = _system ?? new SystemSetting();
        }

        /// <summary>
        /// 保存 网络log日志打印开关 + sdk channel + 区服信息
        /// </summary>
        public void SaveSystem()
        {
            if (_system == null)
            {
                return;
            }

            Save(_systemSettingKey, JsonUtil.ToJson(_system));
        }

        /// <summary>
        /// 加载 账户密码
        /// </summary>
        /// <param name="account">账户信息，用于key值</param>
        public void LoadAccount(string account)
        {
            // Uses the same fallback as LoadSystem: an account with nothing stored gets a new
            // default AccountSetting.
            string json = Load(account);
            _account = string.IsNullOrEmpty(json) ? null : JsonUtil.ImportFromJsonContent(json, typeof(AccountSetting)) as AccountSetting;
            _account = _account ?? new AccountSetting();
        }

        /// <summary>
        /// 保存 账户密码
        /// </summary>
        public void SaveAccount()
        {
            // Needs a non-empty LastAccount because that name is the storage key.
            if (_account == null || _system == null || string.IsNullOrEmpty(_system.LastAccount))
            {
                return;
            }

            Save(_system.LastAccount, JsonUtil.ToJson(_account));
        }

        /// <summary>
        /// 加载 角色游戏中设置数据
        /// </summary>
        void LoadRole()
        {
            // Gives Role an empty setting to return while no role id is set.
            if (_role == null)
            {
                _role = new RoleSetting();
            }
            if (_roleId == -1)
            {
                LogManager.LogError("LoadRole _roleId is invalid!");
                return;
            }
            string json = Load(_roleId.ToString());
            if (!string.IsNullOrEmpty(json))
            {
                _role = JsonUtil.ImportFromJsonContent(json, typeof(RoleSetting)) as RoleSetting;
            }
            else
            {
                _role = new RoleSetting();
            }
        }

        /// <summary>
        /// 保存角色游戏设置数据
        /// </summary>
        public void SaveRole()
        {
            // Logs at normal level, not as an error, and writes nothing.
            if (_roleId == -1)
            {
                LogManager.Log("SaveRole _roleId is invalid!（可能调用时机太早）");
                return;
            }
            if (_role == null)
            {
                return;
            }
            Save(_roleId.ToString(), JsonUtil.ToJson(_role));
        }

        #endregion

        #region 内部调用

        /// <summary>
        /// 读回原始信息
        /// </summary>
        /// <param name="key">用于加载的 key</param>
        /// <returns></returns>
        [IFix.Core.IDTag(0)]
        string Load(string key)
        {
            // A missing key gives an empty string, which every loader in this class treats as no
            // stored data.
            return Singleton<PlayerPrefsSystem>.Instance.GetString(key, string.Empty);
        }

        /// <summary>
        /// 保存原始的信息
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sValue"></param>
        [IFix.Core.IDTag(0)]
        void Save(string sKey, string sValue)
        {
            // 玩家账户信息必须同步保存
            Singleton<PlayerPrefsSystem>.Instance.SetString(sKey, sValue, true);
        }

        /// <summary>
        /// 设置系统平台数据
        /// </summary>
        /// <param name="lastServerId"></param>
        /// <param name="playerName"></param>
        /// <param name="playerLevel"></param>
        public void SetSystemSettingPlayerInfo( int lastServerId,string playerName = "",string playerLevel = "")
        {
            // Works on ManagerMediator.GameRecord's system settings rather than this instance's
            // fields: it updates the entry for lastServerId or adds a new one, then saves this
            // instance's system layer.
            if (ManagerMediator.GameRecord.System.AccountServerInfoList.ContainsKey(lastServerId))
            {
                ManagerMediator.GameRecord.System.AccountServerInfoList[lastServerId].RoleName = playerName;
                ManagerMediator.GameRecord.System.AccountServerInfoList[lastServerId].RoleLevel = playerLevel;
            }
            else
            {
                ManagerMediator.GameRecord.System.AccountServerInfoList.Add(lastServerId, new SystemSetting.AccountServerData(playerName, playerLevel));
            }
            SaveSystem();
        }
        #endregion
    }
}
