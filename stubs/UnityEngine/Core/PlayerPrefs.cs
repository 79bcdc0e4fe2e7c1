// Stands in for UnityEngine.PlayerPrefs: int/float/string values by key, cached per process and written
// by Save (and on quit) to a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityStandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        /// <summary>
        /// Unity's PlayerPrefs throws when used off the main thread, but this stub guards the
        /// shared cache with this lock, so calls from any thread go through.
        /// </summary>
        static readonly object s_lock = new object();
        static Dictionary<string, object> s_values;

        static string FilePath
        {
            get { return Path.Combine(Engine.Settings.persistentDataPath, FileName); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                    s_values = Load();
                return s_values;
            }
        }

        static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            var path = FilePath;
            if (!File.Exists(path))
                return values;
            using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    var kind = p.Value.GetProperty("type").GetString();
                    var v = p.Value.GetProperty("value");
                    if (kind == "int")
                        values[p.Name] = v.GetInt32();
                    else if (kind == "float")
                        values[p.Name] = v.GetSingle();
                    else
                        values[p.Name] = v.GetString();
                }
            }
            return values;
        }

        public static void SetInt(string key, int value)
        {
            lock (s_lock)
                Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
            }
        }

        public static void SetFloat(string key, float value)
        {
            lock (s_lock)
                Values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            lock (s_lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue;
            }
        }

        public static void SetString(string key, string value)
        {
            lock (s_lock)
                Values[key] = value ?? "";
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (s_lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
            }
        }

        public static bool HasKey(string key)
        {
            lock (s_lock)
                return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_lock)
                Values.Remove(key);
        }

        public static void DeleteAll()
        {
            lock (s_lock)
                Values.Clear();
        }

        public static void Save()
        {
            lock (s_lock)
            {
                if (s_values == null)
                    return;
                var path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var stream = new MemoryStream())
                {
                    using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    {
                        w.WriteStartObject();
                        foreach (var kv in s_values)
                        {
                            w.WriteStartObject(kv.Key);
                            if (kv.Value is int i)
                            {
                                w.WriteString("type", "int");
                                w.WriteNumber("value", i);
                            }
                            else if (kv.Value is float f)
                            {
                                w.WriteString("type", "float");
                                w.WriteNumber("value", f);
                            }
                            else
                            {
                                w.WriteString("type", "string");
                                w.WriteString("value", (string)kv.Value);
                            }
                            w.WriteEndObject();
                        }
                        w.WriteEndObject();
                    }
                    File.WriteAllBytes(path, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Has no counterpart in Unity: it drops the cache, including any values not yet saved, so
        /// the next access reloads the file.
        /// </summary>
        internal static void DropCache()
        {
            lock (s_lock)
                s_values = null;
        }
    }
}
