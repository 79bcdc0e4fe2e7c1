/*
 * Looks up per-package app settings by the running package name, falling back to built-in
 * defaults. Init turns the serialized _appMap list into a dictionary keyed by BundleID. It has to
 * run before any lookup, because ExistBundleID reads that dictionary directly. Each getter asks
 * the native layer for the package name, trims it, fetches the matching row and converts one
 * string field to a string, an int or a bool. On a miss some getters substitute a freshly built
 * default row, while others return an empty string, false, or a version number computed from null.
 */
using System;
using System.Collections.Generic;
using LogUtility;

namespace com.bribevex.Common
{
    [Serializable]
    public class AppInfoConfig : JsonData
    {
        /// <summary>
        /// Every field is a string, including flags and counts. Getters trim flag fields and
        /// compare them to "1" or "0", and pass numeric fields through StringUtils.ToInt.
        /// </summary>
        [Serializable]
        public class AppInfo
        {
            public string BundleID;
            public string FValue;
            public string ForceUpdate;
            public string ID;
            public string Version;
            public string DebugVersion;
            public string NextVersion;
            public string NextVersions;  
            public string DownloadUrl;
            public string DownloadInfo;
            public string IsQuick;
            public string List;
            public string ShowRate;
            public string TiliTime;
            public string RedTime;
            public string RedValue;
            public string RedPackageName;
            public string MaxTiLiCount;
            public string Turn;//是否显示
            public string IOSScore;

            /// <summary>
            /// Fills the fallback row that DefaultApp hands out when the package has no entry.
            /// Fields not assigned here keep their null default.
            /// </summary>
            public void initDefaultData()
            {
                this.BundleID = "cn.word.idiom";
                this.FValue = "1";
                this.ForceUpdate = "0";
                this.ID = "5692";
                this.Version = "1.0.0";
                this.DebugVersion = "1.0.0";
                this.NextVersion = "1.0.1";
                this.DownloadUrl = string.Empty;
                this.DownloadInfo = string.Empty;
                this.IsQuick = "0";
                this.List = string.Empty;
                this.ShowRate = "3";
                this.TiliTime = "120";
                this.RedTime = "60";
            }
        }
        public string CDNServerBaseURL;
        [UnityEngine.SerializeField]
        private List<AppInfo> _appMap;
        /// <summary>
        /// Stays null until Init runs while _appMap is non-null. After that it is the lookup table
        /// for every getter.
        /// </summary>
        private IDictionary<string, AppInfo> _bundleIDInfoDict;
        public string DownloadServerBaseURL;

        /// <summary>
        /// Must be called before any getter. GetAppByBundleID goes straight to the dictionary that
        /// this builds.
        /// </summary>
        public void Init()
        {
            TouchDict();        
        }

        private void TouchDict()
        {
            // Builds at most once. Later calls return here, so rows added to _appMap after the
            // first successful build are never indexed. If _appMap is null the dictionary also
            // stays null.
            if (_bundleIDInfoDict != null || _appMap == null)
            {
                return;
            }

            // Capacity is sized to the row count, which is the most entries the table can end up
            // holding.
            _bundleIDInfoDict = new Dictionary<string, AppInfo>(_appMap.Count);

            foreach(var tempState in _appMap)
            {
                // The first row for a BundleID wins and later duplicates are skipped instead of
                // making Add throw. For example, two rows for the same id with FValue "1" then "2"
                // make lookups see "1".
                if(!ExistBundleID(tempState.BundleID))
                {
                    // Keys are stored as written, while lookups trim the package name. A BundleID
                    // stored with surrounding spaces therefore never matches.
                    _bundleIDInfoDict.Add(tempState.BundleID, tempState);
                }
            }
        }

        public bool ExistBundleID(string bundleID)
        {
            return _bundleIDInfoDict.ContainsKey(bundleID);
        }
        /// <summary>
        /// Logs and returns null on a miss, leaving each caller to choose its own fallback.
        /// </summary>
        public AppInfo GetAppByBundleID(string bundleID)
        {
            if (!ExistBundleID(bundleID))
            {
                LogUtility.LogManager.LogError("bundleID is not found, ", bundleID);
                return null;
            }
            return _bundleIDInfoDict[bundleID];
        }
        /// <summary>
        /// Builds a new row on every call, so changes made to a returned default do not carry over
        /// to the next call.
        /// </summary>
        private static AppInfo DefaultApp()
        {
            AppInfo app = new AppInfo();
            app.initDefaultData();
            return app;
        }
        public string GetAppFValue()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            // An unknown package gets the default row, so FValue comes back as "1".
            AppInfo app = GetAppByBundleID(packageName.Trim()) ?? DefaultApp();
            return app.FValue.Trim();
        }
        public int GetAppVersion()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim());
            if(app == null)
            {
                // With no row, null is passed to Version.GetVersionNum, and its result for null is
                // what unknown packages report.
                return Version.GetVersionNum(null);
            }
            return Version.GetVersionNum(app.Version);
        }
        public string GetAppDownloadUrl()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim()) ?? DefaultApp();
            return app.DownloadUrl;
        }
        public string GetAppDownloadInfo()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim()) ?? DefaultApp();
            return app.DownloadInfo;
        }
        /// <summary>
        /// Returns a constant and ignores both the package name and the loaded rows.
        /// </summary>
        public string GetAppServerList()
        {
            return "serverlist";
        }
        public int GetAppAdRate()
        {

            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            UnityEngine.Debug.Log("GetAppAdRate:packageName:" + packageName);
            AppInfo app = GetAppByBundleID(packageName.Trim()) ?? DefaultApp();
            UnityEngine.Debug.Log(app);
            UnityEngine.Debug.Log(app.ShowRate);
            // For an unknown package the default ShowRate string "3" is what reaches
            // StringUtils.ToInt.
            return StringUtils.ToInt(app.ShowRate);
        }
        public int GetAppTiliTime()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            UnityEngine.Debug.Log("GetAppAdRate:packageName:" + packageName);
            AppInfo app = GetAppByBundleID(packageName.Trim()) ?? DefaultApp();
            UnityEngine.Debug.Log(app);
            UnityEngine.Debug.Log(app.TiliTime);
            // Falls back to the default TiliTime string "120" when the package has no row.
            return StringUtils.ToInt(app.TiliTime);
        }

        public int GetAppMaxTiliCount()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            UnityEngine.Debug.Log("GetAppAdRate:packageName:" + packageName);
            AppInfo app = GetAppByBundleID(packageName.Trim());
            UnityEngine.Debug.Log(app);
            UnityEngine.Debug.Log(app.MaxTiLiCount);
            return StringUtils.ToInt(app.MaxTiLiCount);
        }
        public int GetAppRedTime()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            UnityEngine.Debug.Log("GetAppAdRate:packageName:" + packageName);
            AppInfo app = GetAppByBundleID(packageName.Trim()) ?? DefaultApp();
            UnityEngine.Debug.Log(app);
            UnityEngine.Debug.Log(app.RedTime);
            // Falls back to the default RedTime string "60" when the package has no row.
            return StringUtils.ToInt(app.RedTime);
        }
        public string GetAppDebugVersion()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            UnityEngine.Debug.Log("GetAppDebugVersion:packageName:"+packageName);
            AppInfo app = GetAppByBundleID(packageName.Trim());
            // A miss gives an empty string, not the default row's "1.0.0".
            return null == app ? string.Empty : app.DebugVersion.Trim();
        }
        public string GetAppNextVersion()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim());
            return null == app ? string.Empty : app.NextVersion.Trim();
        }
        public string GetAppNextVersions()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim());
            return null == app ? string.Empty : app.NextVersions.Trim();
        }
        public bool GetAppIsTurn()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim());
            // The null test comes first, so a missing row short-circuits to false before Turn is
            // read. Any trimmed value other than "1", such as "true", also gives false.
            return null != app && app.Turn.Trim() == "1";
        }
        public bool GetAppIsIOSScore()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim());
            return null != app && app.IOSScore.Trim() == "1";
        }
        public bool GetAppIsQuick()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim()) ?? DefaultApp();
            // Unknown packages use the default IsQuick "0" and so get false.
            return app.IsQuick.Trim() == "1";
        }

        /// <summary>
        /// A missing row returns false: unknown packages are never forced
        /// to update. Any value other than "0", such as "2", forces an update.
        /// </summary>
        public bool IsForceUpdate()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim());
            if (app == null)
            {
                return false;
            }
            // The value is trimmed first, so " 0 " still means no forced update.
            return app.ForceUpdate.Trim() != "0";
        }
        /// <summary>
        /// Goes through ConfigManager.AppInfoConfig rather than this instance. The result is true
        /// when the current version equals NextVersion exactly, or appears anywhere in the
        /// NextVersions string. Contains is a substring test: a current "1.0.2" matches
        /// NextVersions "1.0.1,1.0.2", and "1.0.1" would also match a list holding only "1.0.12".
        /// </summary>
        public bool IsNextVersion()
        {
            string currentVersion = Version.GetAndroidAppVersion();
            string nextVersion = ConfigManager.AppInfoConfig.GetAppNextVersion();
            string nextVersions = ConfigManager.AppInfoConfig.GetAppNextVersions();

            bool f = false;
            if (currentVersion.Equals(nextVersion))
            {
                f = true;
            }
            else if (nextVersions.Contains(currentVersion))
            {
                f = true;
            }

            // Logs the compared values and the outcome as a warning on every call.
            LogManager.LogWarning("next version : " + nextVersion + ", nexts : " + nextVersions + ", f : " + f);
            return f;
        }
        /// <summary>
        /// Static, and compares the raw package name against three fixed names. Unlike the instance
        /// getters it does not trim.
        /// </summary>
        public static bool isLBWan()
        {
            string packageName = nativecode.NativeCodeGlobalInterface.GetPackageName();           
            if ("com.garnerix.youcheng".Equals(packageName) || "com.garnerix.xuanzang".Equals(packageName) || "com.garnerix.lbw".Equals(packageName))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 过包审核
        /// </summary>
        public bool IsUpdateByBrowser()
        {
            // True for the fixed package names whatever the data says. For other packages it
            // depends on the IsQuick flag, which defaults to "0", meaning false, when no row
            // exists.
            return isLBWan() || GetAppIsQuick();             
        }
    }
}
