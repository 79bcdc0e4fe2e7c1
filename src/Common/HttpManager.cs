/*
 * Uploads compressed log files and downloads remote text, each as a coroutine started through
 * ContextEntranceUtils. The upload path first waits for LogManager to compress all logs, then
 * posts up to five of the resulting zip files as multipart forms carrying platform, app version,
 * device id and last account, deleting each file only after a successful response. The download
 * path fetches a URL and passes its text to a caller-supplied callback.
 */
using System;
using System.Collections;
using System.IO;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Common
{
    public class HttpManager
    {
        private const int UploadLogMaxNum = 5;

        public void UploadLogFiles()
        {
            ContextEntranceUtils.StaticStartCoroutine(WWWUpload());
        }

        private IEnumerator WWWUpload()
        {
            yield return Singleton<LogManager>.Instance.CompressAllLogFiles();

            var files = Singleton<LogManager>.Instance.GetLogZipFiles();
            if (files == null)
            {
                LogManager.LogError("UploadLogFiles is null");
                yield break;
            }

            var logUploadUrl = PathUtils.LogUploadUrl;
            // Walks backwards from the last array entry and stops after UploadLogMaxNum files;
            // with 8 files it visits indices 7, 6, 5, 4 and 3.
            for (var i = files.Length - 1; i >= 0 && i >= files.Length - UploadLogMaxNum; i--)
            {
                var file = files[i];
                if (file == null)
                {
                    LogManager.LogError("UploadLogFiles is null");
                    continue;
                }

                LogManager.Log("Start to UploadLogFiles ", file, ", size:", file.Length);

                if (!File.Exists(file))
                {
                    LogManager.LogError("Failed to CompressAllLogFiles " + file);
                    continue;
                }

                var fileData = FileUtils.ReadAllBytes(file);

                LogManager.Log(file, ", size is :", fileData.Length);

                var form = new WWWForm();
                form.AddField("platform", UnitySingletonPersistent<PlatformDevice>.Instance.Platform);
                form.AddField("version", Version.GetAndroidAppVersion());
                form.AddField("udid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid);
                form.AddField("user", ManagerMediator.GameRecord.System.LastAccount);
                form.AddBinaryData("file", fileData.ToArray(), Path.GetFileName(file), "lzma");

                var www = new UnityEngine.WWW(logUploadUrl, form);
                // Polls once per frame until the request finishes, so uploads run one after
                // another rather than in parallel.
                while (!www.isDone)
                {
                    yield return null;
                }
                if (www.error != null)
                {
                    LogManager.LogError("Failed to upload file[" + file + "] from [" + logUploadUrl + " because " +
                                        www.error);
                }
                else
                {
                    // Files are kept when the upload fails, so a later call can send them again.
                    if (File.Exists(file))
                        File.Delete(file);
                }
            }
        }

        public void DownloadFile(string remoteConfigUrl, Action<string> action)
        {
            ContextEntranceUtils.StaticStartCoroutine(WWWDownload(remoteConfigUrl, action));
        }

        private IEnumerator WWWDownload(string remoteConfigUrl, Action<string> action)
        {
            var www = new UnityEngine.WWW(remoteConfigUrl);
            yield return www;

            // An empty response body counts as failure too, so the callback never receives an
            // empty string.
            if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
            {
                LogManager.LogError(www.error);
            }
            else
            {
                try
                {
                    // Exceptions thrown by the callback are caught and logged so they do not
                    // escape the coroutine.
                    action?.Invoke(www.text);
                }
                catch (Exception e)
                {
                    LogManager.LogError(e);
                }
            }
        }
    }
}
