using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum enResTag
{
    res,
    ui,
    CLIENT,
}

public enum enResType
{
    Library,
    Asset,
    Audio,
    atlas,
    PREFAB,
}

public class CAssetBase
{
    public Object resObject;
    public GameObject resPrefab { get { return resObject as GameObject; } }
}

/// <summary>
/// A loaded asset. ABMgr keeps it cached while at least one owner retains it.
/// </summary>
public class CAsset : CAssetBase
{
    internal AB.CBundle bundle;
    HashSet<object> m_owners = new HashSet<object>();

    public Sprite resSprite { get { return resObject as Sprite; } }
    public AudioClip resAudioClip { get { return resObject as AudioClip; } }
    internal bool isReleased { get { return m_owners.Count == 0; } }

    public T Get<T>() where T : class
    {
        return resObject as T;
    }

    public void Retain(object owner)
    {
        m_owners.Add(owner);
    }

    public void Release(object owner)
    {
        m_owners.Remove(owner);
    }

    // The atlas's sprites are the Sprite assets of its bundle.
    public CAtlasData GetAtlas()
    {
        return new CAtlasData { m_sprites = bundle.assetbundle.LoadAllAssets<Sprite>().ToDictionary(s => s.name) };
    }
}

public class CAtlasData
{
    internal Dictionary<string, Sprite> m_sprites;
    public Sprite this[string name] { get { return m_sprites[name]; } }
}
