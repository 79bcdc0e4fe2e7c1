/*
 * Reports app version strings: the native platform version, or a build-package version with a
 * fixed fallback, and turns a dotted version into an integer.
 */
using com.bribevex.SDK;
using System;
using UnityEngine;
using com.bribevex.nativecode;


namespace com.bribevex.Common {
    public static class Version {
        private const int Major = 1;
        private const int Minor = 0;
        private const int Build = 0;

        private const string Suffix = "";

        public static string GetAndroidAppVersion()
        {
            return NativeCodeGlobalInterface.GetVersion().Trim();
        }

        public static string GetAppVersion()
        {
            BuildPackageData buildPackageData = BuildPackageData.GetBuildPackageData();
            // Falls back to Major.Minor.Build, which is "1.0.0", when there is no package data or
            // it has no version.
            return null != buildPackageData && null != buildPackageData.Version ? buildPackageData.Version : Major + "." + Minor + "." + Build + string.Empty;
        }

        public static string GetAppPatchVersion()
        {
            return GetAndroidAppVersion();
        }

        public static int GetVersionNum(string version = null)
        {
            // Dots are removed before conversion, so "1.2.3" becomes "123".
            return StringUtils.ToInt((version ?? GetAndroidAppVersion()).Replace(".", string.Empty).Trim());
        }
    }
}
