using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.shell
{
    /// <summary>
    /// 补丁版本文件：Version为补丁号，Files为补丁文件（相对存档目录的路径）
    /// </summary>
    [Serializable]
    public class PatchVersionConfig : JsonData
    {
        public string AppVersion;
        public int Version;
        public List<string> Files = new List<string>();
    }

    /// <summary>
    /// The shell's update gate. From the download server of the shell client config it reads the
    /// patch version of this app version (under the channel's patch address) and downloads a newer
    /// patch into the archive folder: the app info, and in the app version's folder the table,
    /// config and InjectFix files, which their loaders read before the packed ones. It then loads
    /// the app info and fetches the server list it names (under the channel's server list address),
    /// and on request the notice file the login screen reads. A failed or missing answer keeps what
    /// is in the archive and lets the game start.
    /// </summary>
    public class DownloadManager : UnitySingletonPersistent<DownloadManager>
    {
        private static readonly Regex VersionFolderRegex = new Regex(@"^\d+(\.\d+)*$");

        public IEnumerator StartToDownloadAsync()
        {
            yield return DownloadPatch();

            Common.ConfigManager.LoadPriority();

            var serverListUrl = GetDownloadUrl(channel => channel.ServerListDownloadURI);
            if (null != serverListUrl)
            {
                yield return Download(PathUtils.CombinePath(serverListUrl, PathUtils.ServerListFileName), PathUtils.ServerListFilePath);
            }
        }

        private IEnumerator DownloadPatch()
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
                LogManager.LogWarning("补丁版本下载失败:", patchVersionUrl, " ", www.error);
                yield break;
            }

            var serverPatchVersion = JsonUtility.FromJson<PatchVersionConfig>(www.text);
            if (null == serverPatchVersion)
            {
                LogManager.LogError("补丁版本无法解析:", patchVersionUrl);
                yield break;
            }

            var localPatchVersion = JsonUtil.ImportFromJsonFullPath<PatchVersionConfig>(PathUtils.PatchVersionPath);
            if (null != localPatchVersion && localPatchVersion.AppVersion == appVersion && localPatchVersion.Version >= serverPatchVersion.Version)
            {
                LogManager.Log("补丁已是最新:", appVersion, "/", localPatchVersion.Version);
                yield break;
            }

            foreach (var file in serverPatchVersion.Files)
            {
                var isOk = false;
                yield return Download(PathUtils.CombinePath(patchUrl, file), PathUtils.CombinePath(PathUtils.ArchivePath, file), ok => isOk = ok);
                if (!isOk)
                {
                    yield break;
                }
            }

            serverPatchVersion.AppVersion = appVersion;
            FileUtils.WriteAllText(PathUtils.PatchVersionPath, JsonUtility.ToJson(serverPatchVersion));
            LogManager.Log("补丁下载完成:", appVersion, "/", serverPatchVersion.Version);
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

            yield return Download(PathUtils.CombinePath(afficheUrl, PathUtils.AfficheFileName), PathUtils.AfficheFilePath);
        }

        private static IEnumerator Download(string url, string saveFullPath, Action<bool> finish = null)
        {
            var downloader = RHttpDownloader.Load(url, saveFullPath, null);
            yield return downloader.WaitForCompleteAsync();
            var isError = downloader.IsError;
            downloader.Dispose();
            if (null != finish)
            {
                finish(!isError);
            }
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
                LogManager.LogError("找不到渠道:", clientConfig.ChannelID);
                return null;
            }

            return PathUtils.CombinePath(clientConfig.DownloadServerBaseURL, getUri(channel));
        }
    }
}
