// Stands in for the outside servers the game talks to, as one HTTP server on 127.0.0.1 at a free port:
// /cdn/ and /download/ and /guangbo/ serve static files, /redpacket/ the red-packet server, /feidou/ the
// FeiDou report endpoints, /realname/ the real-name check, /upload/ the log upload. Start tells the
// engine stand-in's host map the port ({port}); every request and its answer is recorded for tests.
// What the servers keep (players, accounts, uploads) lives in memory and in a data folder, so a restart
// of the player finds it again; Reset forgets it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using UnityStandIn;

namespace Stubs.Servers
{
    public sealed class ReceivedRequest
    {
        public string Method { get; internal set; }
        public string Path { get; internal set; }
        public string Query { get; internal set; }
        public string RemoteAddress { get; internal set; }
        public IReadOnlyDictionary<string, string> Headers { get; internal set; }
        public byte[] Body { get; internal set; }
        public IReadOnlyDictionary<string, string> Fields { get; internal set; }
        public int Status { get; internal set; }
        public string Answer { get; internal set; }

        public string BodyText
        {
            get { return Body == null ? "" : Encoding.UTF8.GetString(Body); }
        }

        public override string ToString()
        {
            return Method + " " + Path + (string.IsNullOrEmpty(Query) ? "" : "?" + Query) + " -> " + Status + " " + Answer;
        }
    }

    internal sealed class Reply
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];
        public long? TotalLength;
        public long RangeStart;

        public static Reply Text(string text)
        {
            return new Reply { Body = Encoding.UTF8.GetBytes(text) };
        }

        public static Reply Json(object value)
        {
            return new Reply { ContentType = "application/json; charset=utf-8", Body = JsonSerializer.SerializeToUtf8Bytes(value, JsonOptions) };
        }

        public static Reply Error(int status, string text)
        {
            return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(text) };
        }
    }

    public static class StandInServer
    {
        private static readonly object s_lock = new object();
        private static readonly List<ReceivedRequest> s_requests = new List<ReceivedRequest>();
        private static HttpListener s_listener;

        public static int Port { get; private set; }

        public static string DataFolder { get; private set; }

        public static string StubsFolder
        {
            get { return System.IO.Path.GetDirectoryName(Engine.Settings.settingsFile); }
        }

        public static IReadOnlyList<ReceivedRequest> Requests
        {
            get
            {
                lock (s_requests)
                {
                    return s_requests.ToArray();
                }
            }
        }

        public static int Start(string dataFolder = null)
        {
            lock (s_lock)
            {
                if (s_listener != null)
                {
                    return Port;
                }
                DataFolder = System.IO.Path.GetFullPath(dataFolder ?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Engine.Settings.persistentDataPath.TrimEnd('/', '\\')), "servers"));
                Directory.CreateDirectory(DataFolder);
                RedPacketServer.Load();
                FeiDouServer.Load();
                LogUploadServer.Load();
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                s_listener = new HttpListener();
                s_listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                s_listener.Start();
                lock (Engine.Ports)
                {
                    Engine.Ports["port"] = Port;
                }
                var listener = s_listener;
                Task.Run(() => Accept(listener));
                return Port;
            }
        }

        public static void Stop()
        {
            lock (s_lock)
            {
                if (s_listener == null)
                {
                    return;
                }
                s_listener.Close();
                s_listener = null;
            }
        }

        public static void Reset()
        {
            lock (s_requests)
            {
                s_requests.Clear();
            }
            RedPacketServer.Reset();
            FeiDouServer.Reset();
            LogUploadServer.Reset();
        }

        internal static string DataFile(string name)
        {
            return System.IO.Path.Combine(DataFolder, name);
        }

        private static async Task Accept(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var unused = Task.Run(() => Serve(context));
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            var request = new ReceivedRequest
            {
                Method = context.Request.HttpMethod,
                Path = context.Request.Url.AbsolutePath,
                Query = context.Request.Url.Query.TrimStart('?'),
                RemoteAddress = context.Request.RemoteEndPoint.Address.ToString(),
            };
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in context.Request.Headers.AllKeys)
            {
                headers[key] = context.Request.Headers[key];
            }
            request.Headers = headers;
            using (var body = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(body);
                request.Body = body.ToArray();
            }
            request.Fields = HttpBodies.Fields(request.Query, context.Request.ContentType, request.Body);

            Reply reply;
            try
            {
                reply = Route(request);
            }
            catch (Exception e)
            {
                reply = Reply.Error(500, e.Message);
            }
            request.Status = reply.Status;
            request.Answer = reply.ContentType.StartsWith("text/", StringComparison.Ordinal) || reply.ContentType.StartsWith("application/json", StringComparison.Ordinal)
                ? Encoding.UTF8.GetString(reply.Body)
                : reply.Body.Length + " bytes";
            lock (s_requests)
            {
                s_requests.Add(request);
            }

            try
            {
                var response = context.Response;
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                if (reply.TotalLength.HasValue)
                {
                    response.AddHeader("Accept-Ranges", "bytes");
                    if (reply.Status == 206)
                    {
                        response.AddHeader("Content-Range", "bytes " + reply.RangeStart + "-" + (reply.TotalLength.Value - 1) + "/" + reply.TotalLength.Value);
                    }
                }
                if (request.Method == "HEAD")
                {
                    response.ContentLength64 = reply.TotalLength ?? reply.Body.Length;
                }
                else
                {
                    response.ContentLength64 = reply.Body.Length;
                    response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                }
                response.Close();
            }
            catch (Exception)
            {
            }
        }

        private static Reply Route(ReceivedRequest request)
        {
            var segments = new List<string>(request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            for (int i = 0; i < segments.Count; i++)
            {
                segments[i] = Uri.UnescapeDataString(segments[i]);
            }
            if (segments.Count == 0)
            {
                return Reply.Error(404, "not found");
            }
            var route = segments[0];
            segments.RemoveAt(0);
            switch (route)
            {
                case "cdn":
                    return StaticFiles.Serve(request, segments, System.IO.Path.Combine(StubsFolder, "Servers", "cdn"));
                case "download":
                    return StaticFiles.Serve(request, segments, DataFile("download"), System.IO.Path.Combine(StubsFolder, "Servers", "download"));
                case "guangbo":
                    return StaticFiles.Serve(request, segments, System.IO.Path.Combine(StubsFolder, "Servers", "guangbo"));
                case "redpacket":
                    return RedPacketServer.Handle(request, segments);
                case "feidou":
                    return FeiDouServer.Handle(request, segments);
                case "realname":
                    return RealNameServer.Handle(request, segments);
                case "upload":
                    return LogUploadServer.Handle(request, segments);
                default:
                    return Reply.Error(404, "not found");
            }
        }
    }
}
