using System.Collections.Generic;
using UnityEngine;
using com.game.module.test;

namespace com.game.manager
{
    /// <summary>
    /// Loads assets by url from their asset bundles and keeps each one loaded once.
    /// </summary>
    public class AssetManager : Singleton<AssetManager>
    {
        private readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>
        /// Hands the asset at url to callback, loading it on first use. isUI (a UI asset) and keep
        /// (keep it loaded) are the callers' hints; every asset is kept here, so they change nothing.
        /// </summary>
        public void LoadAsset<T>(string url, LoadAssetFinish<T> callback, object param = null, bool isUI = false, bool keep = true) where T : Object
        {
            Object asset;
            if (!cache.TryGetValue(url, out asset))
            {
                AssetBundle bundle = AssetBundle.LoadFromFile(url);
                asset = bundle.mainAsset;
                cache[url] = asset;
            }
            if (callback != null)
            {
                callback(asset as T);
            }
        }

        /// <summary>The asset already loaded for url, or null.</summary>
        public GameObject TryGetCache(string url)
        {
            Object asset;
            cache.TryGetValue(url, out asset);
            return asset as GameObject;
        }
    }
}
