using System.Collections.Generic;
using System.IO;
using UnityEngine;
using FenroLix.Common.Global;
using FenroLix.Common.Singleton;

namespace FenroLix.Resource
{
    /// <summary>
    /// Opens asset bundles by name, from the sandbox hot-patch folder when the bundle is there,
    /// else from StreamingAssets, and keeps them open for later loads.
    /// </summary>
    public class AssetBundleLoader : TSingleton<AssetBundleLoader>
    {
        private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

        private AssetBundleLoader() { }

        public string GetBundlePath(string bundleName)
        {
            string path = Globals.SandboxHotpatch + "/" + bundleName;
            if (File.Exists(path) || Directory.Exists(path))
            {
                return path;
            }
            return Globals.AppStreamingAssets + "/" + bundleName;
        }

        public AssetBundle LoadBundle(string bundleName)
        {
            AssetBundle bundle;
            if (bundles.TryGetValue(bundleName, out bundle) && bundle != null)
            {
                return bundle;
            }
            bundle = AssetBundle.LoadFromFile(GetBundlePath(bundleName));
            if (bundle == null)
            {
                Debug.LogError("can't load asset bundle: " + bundleName);
                return null;
            }
            bundles[bundleName] = bundle;
            return bundle;
        }

        public Object LoadAssetSync(string bundleName, string assetName)
        {
            AssetBundle bundle = LoadBundle(bundleName);
            return bundle != null ? bundle.LoadAsset(assetName) : null;
        }

        /// <summary>
        /// The asset with its sub-assets (the sprites of an atlas); empty when nothing is found.
        /// </summary>
        public Object[] LoadAllAssetSync(string bundleName, string assetName)
        {
            AssetBundle bundle = LoadBundle(bundleName);
            Object[] objs = bundle != null ? bundle.LoadAssetWithSubAssets(assetName) : null;
            return objs ?? new Object[0];
        }

        /// <summary>
        /// Loads a Lua file; with destory the bundle is unloaded afterwards (the text stays).
        /// </summary>
        public TextAsset LoadLuaCodeAssetSync(string bundleName, string assetName, bool destory)
        {
            AssetBundle bundle = LoadBundle(bundleName);
            if (bundle == null)
            {
                return null;
            }
            TextAsset text = bundle.LoadAsset<TextAsset>(assetName);
            if (destory)
            {
                bundle.Unload(false);
                bundles.Remove(bundleName);
            }
            return text;
        }
    }
}
