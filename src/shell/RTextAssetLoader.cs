/*
 * Loads text assets from Resources as bytes, as a MemoryStream or as a UTF-8 string, with each
 * form built on the one before it. The synchronous methods return null on a missing asset and log
 * at every layer they pass through, so a missing asset behind LoadToString produces three errors.
 * The async versions are coroutines that nest the same way, wrapping the caller's callback one
 * layer at a time. Without a callback the asset is still loaded, but nothing is delivered.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.shell
{
    public class RTextAssetLoader
    {
        public static byte[] LoadToBytes(string resourcePath)
        {
            // The path loses its extension because Resources paths are given without one.
            TextAsset textAsset = Resources.Load<TextAsset>(resourcePath.GetPathWithoutExtension()) as TextAsset;
            if (null == textAsset)
            {
                LogManager.LogError("file[" + resourcePath + "] fail to LoadToBytes");
                return null;
            }
            return textAsset.bytes;
        }

        public static MemoryStream LoadToMemory(string resourcePath)
        {
            byte[] buffer = LoadToBytes(resourcePath);
            if (null == buffer)
            {
                LogManager.LogError("file[" + resourcePath + "] fail to LoadToMemory");
                return null;
            }

            return new MemoryStream(buffer);
        }

        public static string LoadToString(string resourcePath)
        {
            MemoryStream stream = LoadToMemory(resourcePath);
            if (null == stream)
            {
                LogManager.LogError("file[" + resourcePath + "] fail to LoadToString");
                return null;
            }

            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static IEnumerator LoadToBytesAsync(string resourcePath, Action<byte[]> callback = null)
        {
            var request = Resources.LoadAsync<TextAsset>(resourcePath.GetPathWithoutExtension());
            yield return new WaitUntil(() => request.isDone);
            if (null != callback)
            {
                // A missing asset yields null here, with no log at this layer.
                callback(request.asset != null ? (request.asset as TextAsset).bytes : null);
            }
        }
        public static IEnumerator LoadToMemoryAsync(string resourcePath, Action<MemoryStream> callback = null)
        {
            Action<byte[]> realcallback = null;
            if (null != callback)
            {
                realcallback = obj =>
                {
                    if (null == obj)
                    {
                        LogManager.LogError("file[" + resourcePath + "] fail to LoadToMemory");
                        callback(null);
                        return;
                    }

                    callback(new MemoryStream(obj));
                };
            }

            // Yielding the inner IEnumerator runs it as a nested coroutine, so this method
            // finishes only after the load completes.
            yield return LoadToBytesAsync(resourcePath, realcallback);
            
        }
        public static IEnumerator LoadToStringAsync(string resourcePath, Action<string> callback = null)
        {
            Action<MemoryStream> realcallback = null;
            if (null != callback)
            {
                realcallback = obj =>
                {
                    if (null == obj)
                    {
                        LogManager.LogError("file[" + resourcePath + "] fail to LoadToString");
                        // Unlike LoadToString, a failure reaches the callback as string.Empty and
                        // not as null.
                        callback(string.Empty);
                        return;
                    }

                    callback(Encoding.UTF8.GetString(obj.ToArray()));
                };
            }
            yield return LoadToMemoryAsync(resourcePath, realcallback);
            
        }
    }
}
