// Stands in for UnityEngine.Networking: UnityWebRequest (Head, Post with a WWWForm, a GET with a given
// download handler, request headers, timeout, Send, response code and errors), the download handlers (a memory
// buffer (DownloadHandlerBuffer), and DownloadHandlerScript whose overrides get the content length, each chunk and the end) and
// UploadHandler/UploadHandlerRaw.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        public string text
        {
            get { return GetText(); }
        }

        public byte[] data
        {
            get { return GetData(); }
        }

        protected virtual byte[] GetData()
        {
            return null;
        }

        protected virtual string GetText()
        {
            var data = GetData();
            return data == null ? "" : Encoding.UTF8.GetString(data);
        }

        protected virtual bool ReceiveData(byte[] data, int dataLength)
        {
            return true;
        }

        protected virtual void ReceiveContentLength(int contentLength)
        {
        }

        protected virtual void CompleteContent()
        {
        }

        internal virtual bool OnData(byte[] chunk)
        {
            return ReceiveData(chunk, chunk.Length);
        }

        internal void OnContentLength(long contentLength)
        {
            ReceiveContentLength((int)contentLength);
        }

        internal void OnComplete()
        {
            CompleteContent();
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        private readonly MemoryStream m_Stream = new MemoryStream();

        protected override byte[] GetData()
        {
            return m_Stream.ToArray();
        }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            m_Stream.Write(data, 0, dataLength);
            return true;
        }
    }

    public class DownloadHandlerScript : DownloadHandler
    {
        private readonly byte[] m_Buffer;

        public DownloadHandlerScript(byte[] preallocatedBuffer)
        {
            m_Buffer = preallocatedBuffer;
        }

        internal override bool OnData(byte[] chunk)
        {
            if (m_Buffer == null || m_Buffer.Length == 0)
            {
                return ReceiveData(chunk, chunk.Length);
            }
            for (int offset = 0; offset < chunk.Length; offset += m_Buffer.Length)
            {
                var count = Math.Min(m_Buffer.Length, chunk.Length - offset);
                Buffer.BlockCopy(chunk, offset, m_Buffer, 0, count);
                if (!ReceiveData(m_Buffer, count))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public abstract class UploadHandler : IDisposable
    {
        internal abstract byte[] Data { get; }
        internal abstract string ContentType { get; }

        public virtual void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        private readonly byte[] m_Data;

        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data;
        }

        public string contentType { get; set; }

        internal override byte[] Data
        {
            get { return m_Data; }
        }

        internal override string ContentType
        {
            get { return contentType ?? "application/octet-stream"; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        private const string kHttpVerbHEAD = "HEAD";
        private const string kHttpVerbPOST = "POST";

        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly string m_Url;
        private readonly string m_Method;
        private readonly UploadHandler m_UploadHandler;
        private WebJob m_Job;
        private bool m_Disposed;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            m_Url = url;
            m_Method = method;
            this.downloadHandler = downloadHandler;
            m_UploadHandler = uploadHandler;
            disposeDownloadHandlerOnDispose = true;
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD, null, null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data) { contentType = formData.ContentType });
            return request;
        }

        public DownloadHandler downloadHandler { get; set; }

        public bool disposeDownloadHandlerOnDispose { get; set; }

        /// <summary>
        /// This is only stored: Send passes nothing of it on, so the upload goes the same way
        /// whatever it holds. In Unity it selects chunked transfer encoding.
        /// </summary>
        public bool chunkedTransfer { get; set; }

        public int timeout { get; set; }

        public void SetRequestHeader(string name, string value)
        {
            // Unity rejects a null or empty name with an ArgumentException. Here an empty name is
            // stored, and a null name makes the dictionary throw ArgumentNullException.
            m_Headers[name] = value;
        }

        public AsyncOperation Send()
        {
            if (m_Job != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed");
            }
            var operation = new WebOperation();
            m_Job = WebJob.Start(m_Method, m_Url, m_Headers,
                m_UploadHandler == null ? null : m_UploadHandler.Data,
                m_UploadHandler == null ? null : m_UploadHandler.ContentType,
                timeout, downloadHandler, operation);
            operation.Job = m_Job;
            return operation;
        }

        public bool isDone
        {
            get
            {
                if (m_Job == null)
                {
                    return false;
                }
                m_Job.Update();
                return m_Job.Done;
            }
        }

        public long responseCode
        {
            get { return m_Job != null && m_Job.Done ? m_Job.ResponseCode : -1; }
        }

        public bool isNetworkError
        {
            get { return m_Job != null && m_Job.Done && m_Job.NetworkError != null; }
        }

        public string error
        {
            get
            {
                if (m_Job == null || !m_Job.Done)
                {
                    return null;
                }
                return m_Job.NetworkError ?? (m_Job.HttpError == null ? null : "HTTP/1.1 " + m_Job.HttpError);
            }
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            if (m_Job != null)
            {
                m_Job.Abort();
            }
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
            if (m_UploadHandler != null)
            {
                m_UploadHandler.Dispose();
            }
        }
    }
}
