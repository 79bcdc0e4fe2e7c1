using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace jalrorio
{
    /// <summary>
    /// One HTTP request of the red-packet client. Start may be called from any thread: the request is
    /// sent from the main thread with its method, headers, body and timeout (milliseconds), and the
    /// reply is handed to the callback there. A transport error or an error status calls
    /// NetworkManager.Instance.ErrorCallBack instead.
    /// </summary>
    public class HTTPRequest
    {
        private readonly string url;
        private readonly string method;
        private readonly int timeout;
        private readonly Action<HTTPResponse> callback;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private byte[] postBytes;

        public HTTPRequest(string url, string method, int timeout, Action<HTTPResponse> callback)
        {
            this.url = url;
            this.method = method;
            this.timeout = timeout;
            this.callback = callback;
        }

        public void AddHeader(string name, string value)
        {
            headers[name] = value;
        }

        public void SetPostBytes(byte[] bytes)
        {
            postBytes = bytes;
        }

        public void Start()
        {
            SingletonMonoBehaviour<UnityMainThreadDispatcher>.Instance.Enqueue(delegate
            {
                UnityMainThreadDispatcher.Instance.StartCoroutine(Send());
            });
        }

        private IEnumerator Send()
        {
            UploadHandler uploadHandler = postBytes == null ? null : new UploadHandlerRaw(postBytes);
            using (UnityWebRequest request = new UnityWebRequest(url, method, new DownloadHandlerBuffer(), uploadHandler))
            {
                request.timeout = Mathf.CeilToInt(timeout / 1000f);
                foreach (KeyValuePair<string, string> header in headers)
                {
                    request.SetRequestHeader(header.Key, header.Value);
                }
                yield return request.Send();
                if (!string.IsNullOrEmpty(request.error))
                {
                    Debug.Log("HTTPRequest " + url + " : " + request.error);
                    NetworkManager.Instance.ErrorCallBack();
                    yield break;
                }
                HTTPResponse response = new HTTPResponse(request.downloadHandler.data);
                response.StatusCode = (int)request.responseCode;
                callback(response);
            }
        }
    }
}
