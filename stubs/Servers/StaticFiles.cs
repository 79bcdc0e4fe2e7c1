// Part of the stand-in servers: the static file hosts (CDN, download server, broadcast flag). GET answers a
// file under the route's folders (the first folder that has it; names matched ignoring case when no exact
// match), HEAD its length, and a Range request ("bytes=N-") the rest of the file from N with 206; no file, 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Stubs.Servers
{
    internal static class StaticFiles
    {
        private static readonly Regex RangeRegex = new Regex(@"bytes\s*=\s*(\d+)\s*-", RegexOptions.IgnoreCase);

        public static Reply Serve(ReceivedRequest request, List<string> segments, params string[] roots)
        {
            if (request.Method != "GET" && request.Method != "HEAD")
            {
                return Reply.Error(405, "method not allowed");
            }
            if (segments.Count == 0 || segments.Exists(s => s == ".." || s == "." || s.Contains("\\")))
            {
                return Reply.Error(404, "not found");
            }
            string file = null;
            foreach (var root in roots)
            {
                file = Find(root, segments);
                if (file != null)
                {
                    break;
                }
            }
            if (file == null)
            {
                return Reply.Error(404, "not found");
            }
            var data = File.ReadAllBytes(file);
            var reply = new Reply
            {
                ContentType = file.EndsWith(".json", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)
                    ? "application/json; charset=utf-8"
                    : "application/octet-stream",
                TotalLength = data.Length,
                Body = request.Method == "HEAD" ? new byte[0] : data,
            };
            string range;
            if (request.Method == "GET" && request.Headers.TryGetValue("Range", out range))
            {
                // Only the start of the range is read. "bytes=100-199" still gives everything from
                // byte 100 to the end with 206, while a server following the HTTP range rules
                // sends only bytes 100 to 199. A suffix range such as "bytes=-500" does not match
                // here, so the whole file comes back with 200.
                var match = RangeRegex.Match(range);
                if (match.Success)
                {
                    var start = long.Parse(match.Groups[1].Value);
                    if (start >= data.Length)
                    {
                        return Reply.Error(416, "range not satisfiable");
                    }
                    reply.Status = 206;
                    reply.RangeStart = start;
                    reply.Body = new byte[data.Length - start];
                    Array.Copy(data, start, reply.Body, 0, reply.Body.Length);
                }
            }
            return reply;
        }

        private static string Find(string root, List<string> segments)
        {
            var path = root;
            for (int i = 0; i < segments.Count; i++)
            {
                var exact = Path.Combine(path, segments[i]);
                var last = i == segments.Count - 1;
                if (last ? File.Exists(exact) : Directory.Exists(exact))
                {
                    path = exact;
                    continue;
                }
                if (!Directory.Exists(path))
                {
                    return null;
                }
                string match = null;
                foreach (var entry in last ? Directory.GetFiles(path) : Directory.GetDirectories(path))
                {
                    if (string.Equals(Path.GetFileName(entry), segments[i], StringComparison.OrdinalIgnoreCase))
                    {
                        match = entry;
                        break;
                    }
                }
                if (match == null)
                {
                    return null;
                }
                path = match;
            }
            return path;
        }
    }
}
