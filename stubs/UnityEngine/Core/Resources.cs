// Stands in for UnityEngine.Resources: Load/LoadAsync/LoadAll/UnloadUnusedAssets over the Resources
// folder named in the settings file (see UnityStandIn.Assets for what each asset type becomes).
using System;
using UnityStandIn;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Assets.Load(path, null);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Assets.Load(path, systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Assets.Load(path, typeof(T));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var all = Assets.LoadAll(path, typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
                result[i] = (T)all[i];
            return result;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            // Loads at once, unlike Unity's background load, and only completion waits a frame.
            request.m_asset = Assets.Load(path, type == typeof(Object) ? null : type);
            Engine.NextFrame(request.Complete);
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing, unlike Unity, and the operation just completes next frame.
            var op = new AsyncOperation();
            Engine.NextFrame(op.Complete);
            return op;
        }
    }
}
