/*
 * Holds device-wide settings as public fields on a JsonData subclass: last account, recently used
 * servers, audio, quality, identity fields and online-time counters. SetServerIds keeps ServerIds
 * as a most-recent-first list of at most twelve ids. LastServerId checks that list against the
 * server config to choose a server, and falls back to the config's first server.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public class SystemSetting : JsonData
    {
        public bool EnteredGame;

        public string LastAccount = string.Empty;
        /// <summary>
        /// This field is private but marked for Unity serialization, and LastServerId overwrites it
        /// with each id it picks.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _lastServerId;

        public int PreLastServerId = -1;
        public const int MaxServerCount = 12;
        public List<int> ServerIds;

        public int LastServerId
        {
            get
            {
                // The first id still present in ServerListConfig wins. With ServerIds [7, 3] and
                // only 3 configured, the result is 3. If no listed id is present, the stored value
                // is kept, and only a zero value falls back to the config's first server, or to -1
                // when the config has none.
                if (ServerIds != null)
                {
                    foreach (var serverId in ServerIds)
                    {
                        if (ManagerMediator.ConfigManager.ServerListConfig.ExistId(serverId))
                        {
                            _lastServerId = serverId;
                            break;
                        }
                    }
                }

                if (_lastServerId == 0)
                {
                    _lastServerId = GetDefaultServerID();
                }
                return _lastServerId;
            }
        }

        public QualityLevel QualityLevel;

        public bool IsMusicOn;

        public AccountServerDataSerializableDictionary AccountServerInfoList =
            new AccountServerDataSerializableDictionary();

        [Serializable]
        public class AccountServerData
        {
            public string RoleName;

            public string RoleLevel;

            public AccountServerData(string roleName, string value)
            {
                RoleName = roleName;
                RoleLevel = value;
            }
        }

        public void SetServerIds(int id)
        {
            if (ServerIds == null)
            {
                ServerIds = new List<int>();
            }

            // An existing id is moved to the front instead of being added twice. A new id on a
            // full list of twelve first drops the entry that ContainerUtils.Last returns, so a
            // full list stays at twelve.
            if (ServerIds.Contains(id))
            {
                ServerIds.Remove(id);
            }
            else if (ServerIds.Count >= MaxServerCount)
            {
                var old = ContainerUtils.Last(ServerIds);
                ServerIds.Remove(old);
            }

            ServerIds.Insert(0, id);
            Singleton<Context.UI.UIRedPointManager>.Instance.Clear();
        }

        public int GetDefaultServerID()
        {
            var server = ManagerMediator.ConfigManager.ServerListConfig.GetFirstServer();
            return server != null ? server.Id : -1;
        }

        public string Name;

        public string IdCard;


        public bool IsUploadLogFiles = true;


        public int TodayOnlineTime;

        public long StopTime;

        public long EndTime;

        public bool IsSoundEffectOn = true;
    }
}
