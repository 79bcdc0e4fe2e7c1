// Part of the stand-in servers: reads what a request carries — query fields, url-encoded form fields and
// multipart/form-data parts (text fields and files) — and the servers' settings file (servers.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

namespace Stubs.Servers
{
    internal sealed class FormPart
    {
        public string Name;
        public string FileName;
        public string ContentType;
        public byte[] Data;
    }

    internal static class HttpBodies
    {
        public static Dictionary<string, string> Fields(string query, string contentType, byte[] body)
        {
            var fields = new Dictionary<string, string>(StringComparer.Ordinal);
            AddUrlEncoded(fields, query);
            var type = contentType ?? "";
            if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                AddUrlEncoded(fields, Encoding.UTF8.GetString(body));
            }
            else if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                foreach (var part in Multipart(contentType, body))
                {
                    if (part.FileName == null)
                    {
                        fields[part.Name] = Encoding.UTF8.GetString(part.Data);
                    }
                }
            }
            return fields;
        }

        private static void AddUrlEncoded(Dictionary<string, string> fields, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            foreach (var pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                var eq = pair.IndexOf('=');
                var key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                var value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                fields[key] = value;
            }
        }

        public static List<FormPart> Multipart(string contentType, byte[] body)
        {
            var parts = new List<FormPart>();
            var boundary = Parameter(contentType, "boundary");
            if (string.IsNullOrEmpty(boundary))
            {
                return parts;
            }
            var delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            var pos = IndexOf(body, delimiter, 0);
            while (pos >= 0)
            {
                var start = pos + delimiter.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
                {
                    break;
                }
                start += 2;
                var next = IndexOf(body, delimiter, start);
                if (next < 0)
                {
                    break;
                }
                var headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                if (headerEnd < 0 || headerEnd > next)
                {
                    break;
                }
                var part = new FormPart();
                foreach (var line in Encoding.UTF8.GetString(body, start, headerEnd - start).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var colon = line.IndexOf(':');
                    if (colon < 0)
                    {
                        continue;
                    }
                    var name = line.Substring(0, colon).Trim();
                    var value = line.Substring(colon + 1).Trim();
                    if (name.Equals("Content-Disposition", StringComparison.OrdinalIgnoreCase))
                    {
                        part.Name = Parameter(value, "name");
                        part.FileName = Parameter(value, "filename");
                    }
                    else if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        part.ContentType = value;
                    }
                }
                var dataStart = headerEnd + 4;
                var dataEnd = next - 2;
                part.Data = new byte[Math.Max(0, dataEnd - dataStart)];
                Array.Copy(body, dataStart, part.Data, 0, part.Data.Length);
                if (part.Name != null)
                {
                    parts.Add(part);
                }
                pos = next;
            }
            return parts;
        }

        private static string Parameter(string header, string name)
        {
            if (header == null)
            {
                return null;
            }
            foreach (var item in header.Split(';'))
            {
                var eq = item.IndexOf('=');
                if (eq < 0 || !item.Substring(0, eq).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                return item.Substring(eq + 1).Trim().Trim('"');
            }
            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        public static JsonElement Settings(string server)
        {
            var file = Path.Combine(StandInServer.StubsFolder, "Servers", "servers.json");
            using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                return doc.RootElement.GetProperty(server).Clone();
            }
        }
    }
}
