// The engine stand-in's settings, read from stubs/settings.json (found by walking up from the program's
// folder): Resources folder, data paths, platform, version, identifier, logging, frame rate and the host
// map of outside URL prefixes. Relative paths resolve against the folder holding the settings file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace UnityStandIn
{
    /// <summary>
    /// Holds values that Unity derives from the player and the build, such as data paths, platform
    /// and version, but here they are read from a JSON file. Absent keys keep the field defaults
    /// (Android, 1.0.0, 60). Absent paths fall back to fixed folders under the parent of the
    /// settings folder.
    /// </summary>
    public sealed class StandInSettings
    {
        public string settingsFile;
        public string resources;
        public string persistentDataPath;
        public string temporaryCachePath;
        public string streamingAssetsPath;
        public string dataPath;
        public RuntimePlatform platform = RuntimePlatform.Android;
        public string version = "1.0.0";
        public string identifier = "";
        public bool logToConsole = true;
        public bool debugBuild;
        public int frameRate = 60;
        public Dictionary<string, string> hostMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public JsonObject raw = new JsonObject();

        internal static string Find()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var f = Path.Combine(dir.FullName, "stubs", "settings.json");
                    if (File.Exists(f))
                        return f;
                }
            }
            return null;
        }

        internal static StandInSettings Load(string path)
        {
            path = path ?? Find();
            if (path == null || !File.Exists(path))
                throw new FileNotFoundException("stubs/settings.json not found above " + AppContext.BaseDirectory, path);
            path = Path.GetFullPath(path);
            var baseDir = Path.GetDirectoryName(path);
            var node = JsonNode.Parse(File.ReadAllText(path), documentOptions: new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }).AsObject();
            var s = new StandInSettings { settingsFile = path, raw = node };
            s.resources = PathOf(node, "resources", baseDir, "../src/Resources");
            s.persistentDataPath = PathOf(node, "persistentDataPath", baseDir, "../.unitydata/persistent");
            s.temporaryCachePath = PathOf(node, "temporaryCachePath", baseDir, "../.unitydata/cache");
            s.streamingAssetsPath = PathOf(node, "streamingAssetsPath", baseDir, "../.unitydata/StreamingAssets");
            s.dataPath = PathOf(node, "dataPath", baseDir, "../.unitydata/Data");
            if (node["platform"] != null)
                s.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), (string)node["platform"], true);
            if (node["version"] != null)
                s.version = (string)node["version"];
            if (node["identifier"] != null)
                s.identifier = (string)node["identifier"];
            if (node["logToConsole"] != null)
                s.logToConsole = (bool)node["logToConsole"];
            if (node["debugBuild"] != null)
                s.debugBuild = (bool)node["debugBuild"];
            if (node["frameRate"] != null)
                s.frameRate = (int)node["frameRate"];
            var map = node["hostMap"] as JsonObject;
            if (map != null)
                foreach (var kv in map)
                    if (!kv.Key.StartsWith("//", StringComparison.Ordinal) && kv.Value != null)
                        s.hostMap[kv.Key] = (string)kv.Value;
            return s;
        }

        static string PathOf(JsonObject node, string key, string baseDir, string fallback)
        {
            var v = node[key] == null ? fallback : (string)node[key];
            return Path.GetFullPath(Path.Combine(baseDir, v)).Replace('\\', '/');
        }

        internal void CreateFolders()
        {
            Directory.CreateDirectory(persistentDataPath);
            Directory.CreateDirectory(temporaryCachePath);
            Directory.CreateDirectory(streamingAssetsPath);
            Directory.CreateDirectory(dataPath);
        }
    }
}
