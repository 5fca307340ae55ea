using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AB
{
    /// <summary>
    /// Loads assets from bundles (or the editor when bundles are off) and keeps each loaded asset
    /// by path until no owner retains it.
    /// </summary>
    public class ABMgr : MonoBehaviour
    {
        public static ABMgr Instance { get; private set; }
        public bool isUseAssetBundle;
        public Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        Dictionary<string, CAsset> m_assets = new Dictionary<string, CAsset>();

        protected virtual void Awake()
        {
            Instance = this;
        }

        public virtual void Init()
        {
            ABConfiguration.Load();
        }

        public virtual void AddAsyncList(string assetName)
        {
        }

        public virtual void RemoveAsyncList(string assetName)
        {
        }

        public virtual T LoadAssetInEditor<T>(string assetName) where T : class
        {
            return null;
        }

        public virtual void OnLoadConfigComplete()
        {
        }

        public CAsset LoadImme(enResTag tag, enResType type, string path)
        {
            CAsset asset;
            if (!m_assets.TryGetValue(path, out asset))
            {
                asset = new CAsset();
                if (isUseAssetBundle)
                {
                    asset.bundle = CBundle.Get(ABConfiguration.Instance.GetConfigItemByAssetName(path.JavaHashCodeIgnoreCase()));
                    asset.resObject = asset.bundle.assetbundle.LoadAsset(path);
                }
                else
                    asset.resObject = LoadAssetInEditor<Object>(path);
                m_assets[path] = asset;
            }
            return asset;
        }

        // Assets that no owner retains leave the cache; the next LoadImme loads them again.
        protected virtual void Update()
        {
            foreach (var pair in m_assets.Where(p => p.Value.isReleased).ToList())
                m_assets.Remove(pair.Key);
        }

        // Bundles that no cached asset comes from are unloaded; the loaded objects stay usable.
        protected virtual void FixedUpdate()
        {
            foreach (var pair in CBundle.s_bundles.Where(b => !m_assets.Values.Any(a => a.bundle == b.Value)).ToList())
            {
                pair.Value.assetbundle.Unload(false);
                CBundle.s_bundles.Remove(pair.Key);
            }
        }
    }
}
