// Stands in for UnityEngine.WWWForm (fields url-encoded, or multipart/form-data once binary data is added) and
// UnityEngine.WWW (a GET, or a POST of a form, that a coroutine can wait on; text and error when done).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        private readonly List<Tuple<string, byte[], string, string>> m_Files = new List<Tuple<string, byte[], string, string>>();
        private readonly string m_Boundary = "----StandInFormBoundary" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        internal string ContentType
        {
            get
            {
                return m_Files.Count == 0
                    ? "application/x-www-form-urlencoded"
                    : "multipart/form-data; boundary=\"" + m_Boundary + "\"";
            }
        }

        /// <summary>
        /// Internal in this stub, where Unity's WWWForm.data is a public property; the matching
        /// Content-Type comes from ContentType here rather than from the public headers dictionary
        /// that Unity's WWWForm offers.
        /// </summary>
        internal byte[] data
        {
            get
            {
                if (m_Files.Count == 0)
                {
                    var parts = new List<string>();
                    foreach (var pair in m_Fields)
                    {
                        parts.Add(WebUtility.UrlEncode(pair.Key) + "=" + WebUtility.UrlEncode(pair.Value));
                    }
                    return Encoding.UTF8.GetBytes(string.Join("&", parts));
                }
                using (var stream = new MemoryStream())
                {
                    foreach (var pair in m_Fields)
                    {
                        Write(stream, "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + pair.Key + "\"\r\n\r\n" + pair.Value + "\r\n");
                    }
                    foreach (var file in m_Files)
                    {
                        Write(stream, "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + file.Item1 + "\"; filename=\"" + file.Item3
                            + "\"\r\nContent-Type: " + file.Item4 + "\r\n\r\n");
                        stream.Write(file.Item2, 0, file.Item2.Length);
                        Write(stream, "\r\n");
                    }
                    Write(stream, "--" + m_Boundary + "--\r\n");
                    return stream.ToArray();
                }
            }
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// This stub offers only text, error, isDone and keepWaiting, where Unity's WWW also has
    /// members such as bytes, responseHeaders and progress.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        private readonly DownloadHandler m_Handler = new DownloadHandlerBuffer();
        private readonly WebJob m_Job;

        public WWW(string url)
        {
            m_Job = WebJob.Start("GET", url, null, null, null, 0, m_Handler, new WebOperation());
        }

        public WWW(string url, WWWForm form)
        {
            m_Job = WebJob.Start("POST", url, null, form.data, form.ContentType, 0, m_Handler, new WebOperation());
        }

        public bool isDone
        {
            get
            {
                m_Job.Update();
                return m_Job.Done;
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get { return isDone ? m_Job.NetworkError ?? m_Job.HttpError : null; }
        }

        public string text
        {
            get { return isDone ? m_Handler.text : ""; }
        }
    }
}
