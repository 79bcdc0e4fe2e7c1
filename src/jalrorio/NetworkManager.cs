/*
 * Sends byte payloads as HTTP POST requests and buffers the replies as Message objects for the
 * game loop to poll. Init must run first: it creates the buffer and the thread list and installs a
 * process-wide TLS certificate check. In SendMessage, the request starts on a thread-pool thread.
 * Its response is handed to the Unity main thread and decoded into the buffer with the same type
 * tag, where HasBufferedMessage and GetBufferedMessage read it. Each request carries a device
 * identifier that is created once and kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Threading;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace jalrorio
{
    public class NetworkManager : Manager<NetworkManager>
    {
        public static string CommonUtils_UDID = "__CommonUtils_UDID___";

        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0);

        /// <summary>
        /// Shared by all static members and null until Init runs, so sending or polling before Init
        /// throws.
        /// </summary>
        private static MessageBuffer messsageBuffer;
        public static Action errorHandlerAction;

        /// <summary>
        /// 持有启动的线程
        /// </summary>
        private static List<Thread> haveOpenThread;

        public static void Init()
        {
            haveOpenThread = new List<Thread>();
            messsageBuffer = new MessageBuffer();

            // This callback applies to every ServicePointManager-based HTTPS connection in the
            // process, not only this manager's requests.
            ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
        }

        public static bool RemoteCertificateValidationCallback(
              object sender,
              X509Certificate certificate,
              X509Chain chain,
              SslPolicyErrors sslPolicyErrors)
        {
            bool result = true;
            // A missing certificate or a host-name mismatch is rejected at once, without looking
            // at the chain.
            if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != SslPolicyErrors.None)
            {
                return false;
            }
            if (sslPolicyErrors != SslPolicyErrors.None)
            {
                // Any other chain error causes a rebuild with online revocation checking for each
                // status entry that is not RevocationStatusUnknown. The trust check passes only if
                // every rebuild succeeds. If every entry is RevocationStatusUnknown, or the chain
                // has no entries, the result stays true.
                for (int i = 0; i < chain.ChainStatus.Length; i++)
                {
                    if (chain.ChainStatus[i].Status == X509ChainStatusFlags.RevocationStatusUnknown)
                    {
                        continue;
                    }
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                    // Each rebuild may wait up to one minute for revocation data, which blocks the
                    // thread doing the handshake.
                    chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreEndRevocationUnknown
                        | X509VerificationFlags.IgnoreCertificateAuthorityRevocationUnknown
                        | X509VerificationFlags.IgnoreRootRevocationUnknown;
                    bool chainIsValid = chain.Build((X509Certificate2)certificate);
                    if (!chainIsValid)
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }



        public static void SendMessage(string serverURL, string type, byte[] payload, int timeout = 5000)
        {
            // A null payload throws here. The ByteBuffer steps below copy the payload into a fresh
            // array of the same length, so the caller's array is not what gets posted.
            int sendBufLen = payload.Length;

            ByteBuffer buf = null;
            buf = new ByteBuffer(sendBufLen);
            buf.Put(payload);
            buf.SetPosition(0);
            byte[] bufBytes = new byte[sendBufLen];
            buf.Get(bufBytes);

            HTTPRequest client = new HTTPRequest(serverURL, "POST", timeout, (response) =>
            {
                // The HTTP callback runs off the main thread, so decoding is moved to the Unity
                // main thread; messages therefore appear in the buffer only after the dispatcher
                // runs its queue.
                SingletonMonoBehaviour<UnityMainThreadDispatcher>.Instance.Enqueue(delegate
                {
                    byte[] receiveBytes = response.GetResponseBytes();
                    // The request's type argument is captured here and becomes the Message type,
                    // letting pollers tell replies apart.
                    messsageBuffer.DecodeMsg(receiveBytes, type);
                });
            });
            client.AddHeader("gamePackage", RedPacketManager.Instance.GetFakerPackName());
            client.AddHeader("deviceudid", GetUDID());
            
            
            
            
            
            client.SetPostBytes(bufBytes);
            // Start runs on a thread-pool thread, so SendMessage returns before any network I/O
            // happens.
            ThreadPool.QueueUserWorkItem(delegate
            {
                client.Start();
            });
            

        }

        public static bool HasBufferedMessage()
        {
            return messsageBuffer.HasBufferedMessage();
        }

        public static Message GetBufferedMessage()
        {
            return messsageBuffer.GetBufferedMessage();
        }

        public static string GetUDID()
        {
            // The first call writes the identifier to PlayerPrefs, and later calls return the same
            // value until the key is deleted.
            if (PlayerPrefs.HasKey(CommonUtils_UDID))
            {
                return PlayerPrefs.GetString(CommonUtils_UDID);
            }
            else
            {
                // The identifier has the form "<guid>-<milliseconds>", for example
                // "<guid>-1234567890123".
                String UDID_str = Guid.NewGuid().ToString() + "-" + CurrentTimeMillis().ToString();
                PlayerPrefs.SetString(CommonUtils_UDID, UDID_str);
                return UDID_str;
            }
        }


        public static long CurrentTimeMillis()
        {
            // DateTime subtraction ignores Kind, so this gives the milliseconds elapsed since the
            // Unix epoch in UTC; the cast truncates any fractional part.
            TimeSpan ts = DateTime.UtcNow - Jan1st1970;
            return (long)(ts).TotalMilliseconds;
        }

        public void ErrorCallBack()
        {
            // The null check makes this a no-op when no handler is registered.
            if (errorHandlerAction != null)
            {
                errorHandlerAction();
            }
        }

        public void StopCurThread()
        {
            if (haveOpenThread == null)
            {
                return;
            }

            // Threads that have already ended are skipped; each live one is logged with its
            // managed id and then aborted.
            foreach (Thread item in haveOpenThread)
            {
                if (item.IsAlive)
                {
                    Debug.Log("关闭一个线程" + item.ManagedThreadId);
                    item.Abort();
                }

            }
        }
    }
}
