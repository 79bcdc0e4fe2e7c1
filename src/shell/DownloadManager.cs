using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.shell
{
    /// <summary>
    /// 补丁版本文件：Version为补丁号，Files为补丁文件名（下载到本版本的存档目录）
    /// </summary>
    [Serializable]
    public class PatchVersionConfig : JsonData
    {
        public string AppVersion;
        public int Version;
        public List<string> Files = new List<string>();
    }

    /// <summary>
    /// The shell's update gate: asks the download server of the shell client config for the patch
    /// version of this app version (under the channel's patch address) and downloads a newer patch
    /// into the app version's archive folder, where the table, config and InjectFix loaders look
    /// first. It also fetches the notice file the login screen reads. A failed or missing answer
    /// keeps what is installed and lets the game start.
    /// </summary>
    public class DownloadManager : UnitySingletonPersistent<DownloadManager>
    {
        private static readonly Regex VersionFolderRegex = new Regex(@"^\d+(\.\d+)*$");

        public IEnumerator StartToDownloadAsync()
        {
            var patchUrl = GetDownloadUrl(channel => channel.PatchVersionDownloadURI);
            if (null == patchUrl)
            {
                yield break;
            }

            var appVersion = Common.Version.GetAndroidAppVersion();
            var patchVersionUrl = PathUtils.CombinePath(patchUrl, appVersion, PathUtils.PatchVersionName);
            var www = new WWW(patchVersionUrl);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                LogManager.LogWarning("补丁版本下载失败", patchVersionUrl, www.error);
                yield break;
            }

            var serverPatchVersion = JsonUtility.FromJson<PatchVersionConfig>(www.text);
            if (null == serverPatchVersion)
            {
                LogManager.LogError("补丁版本无法解析", patchVersionUrl);
                yield break;
            }

            var localPatchVersion = JsonUtil.ImportFromJsonFullPath<PatchVersionConfig>(PathUtils.PatchVersionPath);
            if (null != localPatchVersion && localPatchVersion.AppVersion == appVersion && localPatchVersion.Version >= serverPatchVersion.Version)
            {
                LogManager.Log("补丁已是最新", appVersion, localPatchVersion.Version);
                yield break;
            }

            foreach (var file in serverPatchVersion.Files)
            {
                var downloader = RHttpDownloader.Load(PathUtils.CombinePath(patchUrl, appVersion, file), PathUtils.CombinePath(PathUtils.DownloadArchivePath, file), null);
                yield return downloader.WaitForCompleteAsync();
                var isError = downloader.IsError;
                downloader.Dispose();
                if (isError)
                {
                    yield break;
                }
            }

            serverPatchVersion.AppVersion = appVersion;
            FileUtils.WriteAllText(PathUtils.PatchVersionPath, JsonUtility.ToJson(serverPatchVersion));
            LogManager.Log("补丁下载完成", appVersion, serverPatchVersion.Version);
        }

        /// <summary>
        /// Deletes the archive folders of other app versions; the shared files and folders of the
        /// archive stay.
        /// </summary>
        public void DeleteOldResource()
        {
            var appVersion = Common.Version.GetAndroidAppVersion();
            foreach (var directory in PathUtils.GetChildDirectorys(PathUtils.ArchivePath))
            {
                if (directory.Name == appVersion || !VersionFolderRegex.IsMatch(directory.Name))
                {
                    continue;
                }
                PathUtils.DirectoryDelete(directory.FullName);
            }
        }

        public IEnumerator DownloadAffiche()
        {
            var afficheUrl = GetDownloadUrl(channel => channel.AfficheDownloadURI);
            if (null == afficheUrl)
            {
                yield break;
            }

            var downloader = RHttpDownloader.Load(PathUtils.CombinePath(afficheUrl, PathUtils.AfficheFileName), PathUtils.AfficheFilePath, null);
            yield return downloader.WaitForCompleteAsync();
            downloader.Dispose();
        }

        private static string GetDownloadUrl(Func<TableTemplateChannel, string> getUri)
        {
            var clientConfig = Singleton<DataManager>.Instance.ConfigManager.ClientConfig;
            if (null == clientConfig)
            {
                return null;
            }

            TableTemplateChannel channel;
            if (!DataManager.LoadTable<TableTemplateChannel>(PathUtils.PublicTableFileResourcePath, "channel").TryGetValue(clientConfig.ChannelID, out channel))
            {
                LogManager.LogError("找不到渠道", clientConfig.ChannelID);
                return null;
            }

            return PathUtils.CombinePath(clientConfig.DownloadServerBaseURL, getUri(channel));
        }
    }
}
