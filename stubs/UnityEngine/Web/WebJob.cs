// Stands in for the transport under UnityEngine.WWW and UnityEngine.Networking.UnityWebRequest: real HTTP with
// System.Net.Http on a background task (the URL first mapped through the settings' host map; an outside host
// left unmapped is refused), the body handed to the download handler and the request completed on the main
// thread, once per frame or when isDone is read.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityStandIn;

namespace UnityEngine.Networking
{
    internal sealed class WebJob
    {
        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };
        private static readonly List<WebJob> s_Running = new List<WebJob>();

        private readonly ConcurrentQueue<byte[]> m_Chunks = new ConcurrentQueue<byte[]>();
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private readonly DownloadHandler m_Handler;
        private readonly AsyncOperation m_Operation;
        private volatile bool m_HeadersArrived;
        private volatile bool m_Finished;
        private long m_ContentLength = -1;
        private long m_Status;
        private string m_Reason;
        private string m_NetworkError;
        private bool m_LengthDelivered;

        public bool Done { get; private set; }
        public long ResponseCode { get; private set; }
        public string HttpError { get; private set; }
        public string NetworkError { get; private set; }

        private WebJob(DownloadHandler handler, AsyncOperation operation)
        {
            m_Handler = handler;
            m_Operation = operation;
        }

        public static WebJob Start(string method, string url, IDictionary<string, string> headers, byte[] body, string contentType,
            int timeoutSeconds, DownloadHandler handler, AsyncOperation operation)
        {
            var job = new WebJob(handler, operation);
            s_Running.Add(job);
            var target = Engine.MapUrl(url);
            Task.Run(() => job.Run(method, target, headers, body, contentType, timeoutSeconds));
            return job;
        }

        private async Task Run(string method, string url, IDictionary<string, string> headers, byte[] body, string contentType, int timeoutSeconds)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    m_NetworkError = "Malformed URL";
                    return;
                }
                // Any URL that is neither a file nor loopback fails here with no lookup or
                // connection attempt. This differs from UnityWebRequest, which resolves and
                // connects to outside hosts.
                if (!uri.IsFile && !uri.IsLoopback)
                {
                    m_NetworkError = "Cannot resolve destination host";
                    return;
                }
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath))
                    {
                        m_NetworkError = "Cannot connect to destination host";
                        return;
                    }
                    m_Chunks.Enqueue(File.ReadAllBytes(uri.LocalPath));
                    m_HeadersArrived = true;
                    return;
                }
                if (timeoutSeconds > 0)
                {
                    m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                }
                using (var request = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        if (contentType != null)
                        {
                            request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                        }
                    }
                    if (headers != null)
                    {
                        foreach (var header in headers)
                        {
                            if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                            {
                                request.Content.Headers.Remove(header.Key);
                                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            }
                        }
                    }
                    using (var response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
                    {
                        m_Status = (long)response.StatusCode;
                        m_Reason = response.ReasonPhrase;
                        m_ContentLength = response.Content.Headers.ContentLength ?? -1;
                        m_HeadersArrived = true;
                        using (var stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
                        {
                            var buffer = new byte[64 * 1024];
                            int read;
                            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token)) > 0)
                            {
                                var chunk = new byte[read];
                                Buffer.BlockCopy(buffer, 0, chunk, 0, read);
                                m_Chunks.Enqueue(chunk);
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                if (m_NetworkError == null)
                {
                    m_NetworkError = "Request timeout";
                }
            }
            catch (Exception)
            {
                m_NetworkError = "Cannot connect to destination host";
            }
            finally
            {
                m_Finished = true;
            }
        }

        public void Abort()
        {
            if (Done)
            {
                return;
            }
            m_NetworkError = "Request aborted";
            m_Cancel.Cancel();
        }

        public void Update()
        {
            if (Done)
            {
                return;
            }
            if (m_HeadersArrived && !m_LengthDelivered)
            {
                m_LengthDelivered = true;
                if (m_Handler != null && m_ContentLength >= 0)
                {
                    m_Handler.OnContentLength(m_ContentLength);
                }
            }
            byte[] chunk;
            while (m_NetworkError == null && m_Chunks.TryDequeue(out chunk))
            {
                if (m_Handler != null && !m_Handler.OnData(chunk))
                {
                    Abort();
                }
            }
            if (!m_Finished || (m_NetworkError == null && !m_Chunks.IsEmpty))
            {
                return;
            }
            Done = true;
            s_Running.Remove(this);
            NetworkError = m_NetworkError;
            if (NetworkError == null)
            {
                ResponseCode = m_Status;
                if (m_Status >= 400)
                {
                    HttpError = m_Status + " " + m_Reason;
                }
                if (m_Handler != null)
                {
                    m_Handler.OnComplete();
                }
            }
            m_Operation.Complete();
        }

        internal static void UpdateAll()
        {
            foreach (var job in s_Running.ToArray())
            {
                job.Update();
            }
        }

        internal static void AbortAll()
        {
            foreach (var job in s_Running.ToArray())
            {
                job.Abort();
            }
            s_Running.Clear();
        }
    }

    internal sealed class WebOperation : AsyncOperation
    {
        internal WebJob Job;

        public override bool isDone
        {
            get
            {
                if (Job != null)
                {
                    Job.Update();
                }
                return base.isDone;
            }
        }
    }
}
