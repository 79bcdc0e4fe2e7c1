// Stands in for UnityEngine.AssetBundle: a bundle file that exists opens (no file, no bundle), and its assets
// load as blank placeholders named after the asset (missing art), at once or through an AssetBundleRequest;
// AssetBundleManifest lists no bundles and no dependencies; ShaderVariantCollection warms up at once.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Assets never come from the file: LoadAsset makes a new blank object of the requested type
    /// for any name, where Unity returns null for a name the bundle lacks.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { name = Path.GetFileName(path) };
        }

        public bool isStreamedSceneAssetBundle
        {
            get { return false; }
        }

        private static Object Blank(Type type, string name)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return new GameObject(Path.GetFileNameWithoutExtension(name), true, false);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileNameWithoutExtension(name);
            return asset;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)Blank(typeof(T), name);
        }

        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
        {
            return new[] { LoadAsset<T>(name) };
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            var request = new AssetBundleRequest { m_asset = LoadAsset<T>(name) };
            request.Complete();
            return request;
        }

        public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string name) where T : Object
        {
            return LoadAssetAsync<T>(name);
        }

        public Object[] LoadAllAssets()
        {
            return new Object[0];
        }

        /// <summary>
        /// The argument is ignored; Unity with true also destroys loaded assets.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            DestroyImmediate(this);
        }
    }

    public sealed class AssetBundleRequest : ResourceRequest
    {
    }

    public sealed class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles()
        {
            return new string[0];
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            return new string[0];
        }
    }

    public sealed class ShaderVariantCollection : Object
    {
        public void WarmUp()
        {
        }
    }
}
