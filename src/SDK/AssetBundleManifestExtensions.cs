using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// A bundle is named after the resource path of its main asset, in lower case with '/'
    /// separators, so the map from resource path to bundle name is built from the manifest's list.
    /// </summary>
    public static class AssetBundleManifestExtensions
    {
        private static readonly Dictionary<string, string> s_ABNameWithResourcePath = new Dictionary<string, string>();

        public static void InitABNameWithResourcePathDictionary(this AssetBundleManifest manifest)
        {
            s_ABNameWithResourcePath.Clear();
            foreach (var abName in manifest.GetAllAssetBundles())
            {
                s_ABNameWithResourcePath[NormalizePath(abName)] = abName;
            }
        }

        public static string GetABNameFromMainAssetResourcePath(this AssetBundleManifest manifest, string resourcePath)
        {
            string abName;
            return string.IsNullOrEmpty(resourcePath) || !s_ABNameWithResourcePath.TryGetValue(NormalizePath(resourcePath), out abName)
                ? null
                : abName;
        }

        private static string NormalizePath(string path)
        {
            return path.Replace('\\', '/').ToLowerInvariant();
        }
    }
}
