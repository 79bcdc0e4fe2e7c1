/*
 * Loads a ScriptableObject of type T from a Resources path. It logs and returns null when the path
 * is null, when it contains "Assets" in any letter case, or when loading throws.
 */
using System;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public static class AssetDatabaseUtils
    {
        public static T LoadAsset<T>(string assetFileResourcePath) where T : ScriptableObject
        {
            try
            {
                if (assetFileResourcePath == null)
                {
                    LogManager.LogError("invalid resource name");
                    return null;
                }
                // Resources.Load takes paths relative to a Resources folder, so a project path
                // such as one starting with Assets/ is turned away here.
                if (assetFileResourcePath.IndexOf("Assets", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    LogManager.LogError("invalid resource name ", assetFileResourcePath);
                    return null;
                }
                // A missing asset gives null. An asset of another type makes the cast throw, which
                // the catch logs before returning null.
                T go = (T)Resources.Load(assetFileResourcePath);

                return go;
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex);
            }
            return null;
        }
    }
}
