using System;
using System.IO;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Loads data packs and hands them to a callback(isOk, data): LoadToBytesAnyPath reads a file at
    /// any path, LoadToMemory reads a TextAsset from Resources through shell.RTextAssetLoader. A
    /// failed load is logged and calls back with (false, null), so a caller waiting on the callback
    /// is always answered.
    /// </summary>
    public static class RTextAssetLoader
    {
        /// <summary>
        /// Calls back before returning.
        /// </summary>
        public static void LoadToBytesAnyPath(string path, Action<bool, byte[]> callback)
        {
            byte[] bytes = null;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                LogManager.LogError("file[", path, "] fail to LoadToBytesAnyPath ", e);
            }
            callback(bytes != null, bytes);
        }

        /// <summary>
        /// Without isAsync the callback runs before returning; with it, once the coroutine load
        /// ends. The loader keeps nothing after calling back, so every load is released when it
        /// completes whatever isReleaseAfterComplete says.
        /// </summary>
        public static void LoadToMemory(string resourcePath, bool isAsync, Action<bool, MemoryStream> callback,
            bool isReleaseAfterComplete = false)
        {
            if (!isAsync)
            {
                MemoryStream stream = shell.RTextAssetLoader.LoadToMemory(resourcePath);
                callback(stream != null, stream);
                return;
            }

            if (null == ContextEntranceUtils.StaticStartCoroutine(
                    shell.RTextAssetLoader.LoadToMemoryAsync(resourcePath, stream => callback(stream != null, stream))))
            {
                callback(false, null);
            }
        }
    }
}
