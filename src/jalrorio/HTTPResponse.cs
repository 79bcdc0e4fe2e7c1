/*
 * Wraps the raw bytes of an HTTP reply together with a status code and an error text that callers
 * set after construction. The body can be read back as raw bytes or as UTF-8 text, or written to a
 * file under the StreamingAssets folder. Every accessor tolerates a missing body: text reads give
 * null and file saves do nothing.
 */
using UnityEngine;

using System.Net.Security;
using System.IO;
using System.Text;
using System.Net.Sockets;

namespace jalrorio
{
    public class HTTPResponse
    {
        /// <summary>
        /// 请求状态码.
        /// </summary>
        private int statusCode;

        private byte[] responseBytes;

        private string error;

        public HTTPResponse() { }

        public HTTPResponse(byte[] content) {
            responseBytes = content;
        }

        public string GetResponseText()
        {
            // 将字节转换成字符串
            if (responseBytes == null)
            {
                // A response made with the parameterless constructor has no body, so callers get
                // null here rather than an empty string.
                return null;
            }

            // The decoding is fixed to UTF-8 whatever the server declares, so bytes that are not
            // valid UTF-8 come back with replacement characters.
            return System.Text.Encoding.UTF8.GetString(responseBytes);
        }

        public byte[] GetResponseBytes()
        {
            return responseBytes;
        }

        public void SaveResponseToFile(string fileName)
        {
            if (responseBytes == null)
            {
                return;
            }

            // The file lands in "<dataPath>/StreamingAssets/<fileName>", and FileMode.Create below
            // replaces any existing file of that name.
            string path = System.IO.Path.Combine(Application.dataPath + "/StreamingAssets", fileName);
            FileStream fs = new FileStream(path, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(responseBytes);
            bw.Flush();
            bw.Close();
            // Closing the writer before the stream releases the file handle once all bytes are
            // flushed.
            fs.Close();
        }

        public int StatusCode
        {
            set
            {
                statusCode = value;
            }
            get
            {
                return statusCode;
            }
        }

        public string Error
        {
            set
            {
                error = value;
            }
            get
            {
                return error;
            }
        }
    }
}
