// Stands in for the log upload server (route /upload/): a multipart POST to .../log/upload with the text
// fields (platform, version, udid, user) and one file part is stored — fields, file name and bytes kept in
// Uploads (this run) and the file written under the data folder's uploads/ — and answered "OK"; a post
// without a file part is refused with 400.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Stubs.Servers
{
    public sealed class LogUpload
    {
        public IReadOnlyDictionary<string, string> Fields { get; internal set; }
        public string FileName { get; internal set; }
        public byte[] Data { get; internal set; }
        public string StoredPath { get; internal set; }
    }

    public static class LogUploadServer
    {
        private static readonly object s_lock = new object();
        private static readonly List<LogUpload> s_uploads = new List<LogUpload>();

        public static IReadOnlyList<LogUpload> Uploads
        {
            get
            {
                lock (s_lock)
                {
                    return s_uploads.ToArray();
                }
            }
        }

        private static string Folder
        {
            get { return StandInServer.DataFile("uploads"); }
        }

        internal static void Load()
        {
            lock (s_lock)
            {
                s_uploads.Clear();
            }
        }

        internal static void Reset()
        {
            lock (s_lock)
            {
                s_uploads.Clear();
                if (Directory.Exists(Folder))
                {
                    Directory.Delete(Folder, true);
                }
            }
        }

        internal static Reply Handle(ReceivedRequest request, List<string> segments)
        {
            if (request.Method != "POST" || string.Join("/", segments) != "log/upload")
            {
                return Reply.Error(404, "not found");
            }
            string contentType;
            request.Headers.TryGetValue("Content-Type", out contentType);
            var file = HttpBodies.Multipart(contentType, request.Body).FirstOrDefault(p => p.FileName != null);
            if (file == null)
            {
                return Reply.Error(400, "no file");
            }
            lock (s_lock)
            {
                Directory.CreateDirectory(Folder);
                var stored = Path.Combine(Folder, DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "_" + Path.GetFileName(file.FileName));
                File.WriteAllBytes(stored, file.Data);
                s_uploads.Add(new LogUpload
                {
                    Fields = new Dictionary<string, string>(request.Fields.ToDictionary(p => p.Key, p => p.Value)),
                    FileName = file.FileName,
                    Data = file.Data,
                    StoredPath = stored,
                });
            }
            return Reply.Text("OK");
        }
    }
}
