/*
 * Downloads one URL to a file through a persistent GameObject that runs the transfer as a
 * coroutine. A HEAD request goes first and stops the run on an error or on a status other than 200
 * or 206. The body is then streamed into a ".download" temp file beside the target, optionally
 * resuming from that file's length with an HTTP Range header. The temp file is moved onto the
 * final path only when the response status fits how the download began. Callers poll IsFinished or
 * yield WaitForCompleteAsync and then check IsError; destroying the object early counts as a
 * failure.
 */
using com.bribevex.Common;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace com.bribevex.shell
{
    public class RHttpDownloader : MonoBehaviour, IDisposable
    {
        private string _saveFullPath;
        public string SaveFullPath { get { return _saveFullPath; } }
        public string Url { get; private set; }


        private string _tempDownloadPath;
        private bool _useContinue;
        private MemoryDownloadHandler _downloadHandler;
        private UnityWebRequest _uwr;
        private int _timeOut;

        private bool _finishedFlag = false;
        private bool ErrorFlag = false;
        /// <summary>
        /// Either flag ends the wait, so IsFinished alone does not mean the file arrived; IsError
        /// tells the outcome.
        /// </summary>
        public bool IsFinished { get { return ErrorFlag || _finishedFlag; } }
        public bool IsError { get { return ErrorFlag; } }

        public float Progress { get; private set; }

        private Action<long, long> _receiveDataAction;
        //tiny中TotalSize没有使用
        public int TotalSize = int.MaxValue;

        private RHttpDownloader() { }

        /// <summary>
        /// Polls once per frame until the download ends, then logs the URL if it failed.
        /// </summary>
        public IEnumerator WaitForCompleteAsync()
        {
            while (!IsFinished)
            {
                yield return null;
            }
            if (IsError)
            {
                LogManager.LogError("Load fail : ", Url);
            }
        }

        public static RHttpDownloader Load(string url, string saveFullPath, System.Action<long, long> receiveDataAction, bool useContinue = false, int timeout = 5/*seconds*/)
        {
            RHttpDownloader downloader = new GameObject("HttpDownloader+" + url).AddComponent<RHttpDownloader>();
            downloader.Init(url, saveFullPath, receiveDataAction, useContinue, timeout);
            // Keeps the transfer alive across scene loads until Dispose destroys the object.
            DontDestroyOnLoad(downloader.gameObject);

            return downloader;
        }


        /// <summary>
        /// Writes each received chunk straight into the given stream and reports progress as
        /// (content length, bytes so far) after every write.
        /// </summary>
        public class MemoryDownloadHandler : DownloadHandlerScript
        {
            long ContentLength = 0;
            long DownloadedLength = 0;
            private readonly System.IO.Stream _stream;
            private readonly System.Action<long/*ContentLength*/, long/*DownloadedLength*/> _receiveDataAction;

            /// <summary>
            /// The 204800-byte buffer is preallocated and reused for every chunk, so
            /// receivedData.Length is the buffer size and only the first dataLength bytes are
            /// valid.
            /// </summary>
            public MemoryDownloadHandler(System.IO.Stream stream, System.Action<long, long> receiveDataAction) : base(new byte[1024 * 200])
            {
                this._stream = stream;
                this._receiveDataAction = receiveDataAction;
            }

            protected override bool ReceiveData(byte[] receivedData, int dataLength)
            {
                if (null == this._stream)
                {
                    LogManager.LogError("LoggingDownloadHandler :: ReceiveData - stream is null");
                    // Returning false from ReceiveData makes Unity abort the request.
                    return false;
                }

                if (receivedData.Length < 1)
                {
                    LogManager.LogError("LoggingDownloadHandler :: ReceiveData - received a null/empty buffer");
                    return false;
                }

                _stream.Write(receivedData, 0, dataLength);

                // Counts only this request's bytes, so on a resumed download it excludes the bytes
                // already in the temp file; the Content-Length of a ranged response is likewise
                // only the remaining size.
                DownloadedLength += dataLength;

                if (_receiveDataAction != null)
                {
                    _receiveDataAction(ContentLength, DownloadedLength);
                }

                return true;
            }

            protected override void CompleteContent() { }

            protected override void ReceiveContentLength(int contentLength)
            {
                this.ContentLength = contentLength;
            }
        }

        private void Init(string url, string saveFullPath, Action<long, long> receiveDataAction, bool useContinue, int timeout = 10/*seconds*/)
        {
            Url = url.ToLower();
            _saveFullPath = saveFullPath;
            // For example, a target of data/pack.zip uses data/pack.download as its temp file.
            _tempDownloadPath = System.IO.Path.ChangeExtension(_saveFullPath, ".download");
            _useContinue = useContinue;
            _timeOut = timeout;
            _receiveDataAction = receiveDataAction;

            StartCoroutine(StartDownloadWebRequest(Url));
        }

        private IEnumerator StartDownloadWebRequest(string url)
        {
            PathUtils.DirectoryCreate(Path.GetDirectoryName(_saveFullPath), true);
            yield return ResumeDownload(url);
            // Runs after ResumeDownload returns, on success and on failure alike.
            OnFinish();
        }

        private IEnumerator ResumeDownload(string url)
        {
            FileStream downloadFileStream;
            long startPos;

            //区分是续传还是开始新的下载
            if (_useContinue && File.Exists(_tempDownloadPath))
            {
                downloadFileStream = File.OpenWrite(_tempDownloadPath);
                startPos = downloadFileStream.Length;
                // OpenWrite opens at position 0, so seeking forward by the file's length moves the
                // write position to the end and new bytes are appended.
                downloadFileStream.Seek(startPos, SeekOrigin.Current);
                LogManager.Log("Resume.... from {0}", startPos);
            }
            else
            {
                FileUtils.FileDelete(_tempDownloadPath);
                downloadFileStream = new FileStream(_tempDownloadPath, FileMode.CreateNew);
                startPos = 0;
            }

            // The using statement captures and disposes the HEAD request created here; assigning
            // the GET to _uwr later does not change which object it disposes.
            using (_uwr = UnityWebRequest.Head(url))
            {
                _uwr.timeout = _timeOut;
                yield return _uwr.Send();

                //检查请求结果，取Document内容大小
                if (!string.IsNullOrEmpty(_uwr.error) || (_uwr.responseCode != 200 && _uwr.responseCode != 206))
                {
                    LogManager.LogErrorFormat("下载{0}失败, code:{1}, error:{2}", url, _uwr.responseCode, _uwr.error);
                    ErrorFlag = true;
                    downloadFileStream.Close();
                    downloadFileStream.Dispose();
                    yield break;
                }

                LogManager.LogFormat("开始下载{0}, 存放目录{1}", url, _saveFullPath);
                _downloadHandler = new MemoryDownloadHandler(downloadFileStream, _receiveDataAction);
                _uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET, _downloadHandler, null)
                {
                    chunkedTransfer = true,
                    disposeDownloadHandlerOnDispose = true
                };

                // For a resume, requests bytes from startPos onward; for example, a 4096-byte
                // partial file sends "bytes=4096-".
                if (startPos > 0)
                {
                    //设置下载的开始位置.
                    _uwr.SetRequestHeader("Range", StringUtils.LinkText("bytes=", startPos, "-"));
                }

                //开始下载
                yield return _uwr.Send();
                downloadFileStream.Close();
                downloadFileStream.Dispose();
            }

            // This reads the status of the GET after the using block has disposed it. 206 counts as
            // success, and 200 only when the download started from the beginning.
            if (string.IsNullOrEmpty(_uwr.error) && (_uwr.responseCode == 206 || (_uwr.responseCode == 200 && startPos == 0)))
            {
                FileUtils.FileMove(_tempDownloadPath, _saveFullPath);
            }
            else
            {
                // A 200 reply to a Range request carries the whole resource, which has just been
                // appended after the partial bytes, so the temp file is discarded and the next
                // attempt starts from byte 0.
                if (_uwr.responseCode == 200 && startPos > 0)
                {
                    FileUtils.FileDelete(_tempDownloadPath);
                }
                LogManager.LogErrorFormat("下载{0}失败, code:{1}, error:{2}", url, _uwr.responseCode, _uwr.error);
                ErrorFlag = true;
            }
        }

        private void OnFinish()
        {
            _finishedFlag = true;
        }

        /// <summary>
        /// If the object is destroyed before the coroutine finished, it is marked finished and
        /// failed so that anyone waiting on IsFinished stops.
        /// </summary>
        private void OnDestroy()
        {
            if (_finishedFlag)
            {
                return;
            }

            _finishedFlag = true;
            ErrorFlag = true;
            LogManager.LogFormat("[HttpDownloader]Not finish but destroy: {0}", Url);
        }

        public void Dispose()
        {
            Destroy(gameObject);
        }
    }
}
