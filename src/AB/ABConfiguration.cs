using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace AB
{
    public static class AbUtility
    {
        public static string abWritablePath { get { return Application.dataPath + "/AssetBundles/"; } }
    }

    public static class StringExtension
    {
        /// <summary>
        /// Java's String.hashCode of the lower-cased string (s[0]*31^(n-1) + ... + s[n-1], wrapping).
        /// </summary>
        public static int JavaHashCodeIgnoreCase(this string s)
        {
            int h = 0;
            foreach (char c in s.ToLowerInvariant())
                h = unchecked(31 * h + c);
            return h;
        }
    }

    public class ABConfigItem
    {
        public string bundle;
    }

    /// <summary>
    /// The asset list abconfig.xml: for each asset path the bundle file holding it, keyed by the
    /// path's JavaHashCodeIgnoreCase.
    /// </summary>
    public class ABConfiguration
    {
        public static ABConfiguration Instance { get; private set; }
        Dictionary<int, ABConfigItem> m_items = new Dictionary<int, ABConfigItem>();

        public static void Load()
        {
            Instance = new ABConfiguration();
            foreach (XElement e in XElement.Load(AbUtility.abWritablePath + "abconfig.xml").Elements("item"))
                Instance.m_items[((string)e.Attribute("asset")).JavaHashCodeIgnoreCase()] = new ABConfigItem { bundle = (string)e.Attribute("bundle") };
        }

        public ABConfigItem GetConfigItemByAssetName(int hash)
        {
            return m_items[hash];
        }
    }

    public class CBundle
    {
        // Loaded bundles by file name; ABMgr.FixedUpdate unloads and removes the unused ones.
        internal static Dictionary<string, CBundle> s_bundles = new Dictionary<string, CBundle>();
        public AssetBundle assetbundle;

        public static CBundle Get(ABConfigItem item)
        {
            CBundle b;
            if (!s_bundles.TryGetValue(item.bundle, out b))
            {
                b = new CBundle { assetbundle = AssetBundle.LoadFromFile(AbUtility.abWritablePath + item.bundle) };
                s_bundles[item.bundle] = b;
            }
            return b;
        }
    }

    public class CAtlasMgr : Framework.Singleton<CAtlasMgr>
    {
    }
}
