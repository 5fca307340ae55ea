/*
 * Saves the player's progress in PlayerPrefs: whether the guide is done, the highest level passed,
 * and, for each level, its best star count and an LvPrefect flag. Per-level keys are made by
 * appending the level id. The two record setters write only when the new value beats the saved
 * one, so those records never go down.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs.
/// </summary>
public class CPlayerData : Framework.Singleton<CPlayerData>
{
    public bool IsNeedGuide()
    {
        // A missing key reads as 0, so a fresh install needs the guide until RecordGuide stores 1.
        return PlayerPrefs.GetInt("GuideDone", 0) == 0;
    }

    public void RecordGuide()
    {
        PlayerPrefs.SetInt("GuideDone", 1);
    }

    public int GetMaxPassLevel()
    {
        return PlayerPrefs.GetInt("MaxPassLevel", 0);
    }

    // Keeps the highest level passed.
    public void SetMaxPassLevel(int id)
    {
        // Example: with 3 saved, id 2 leaves 3 in place, while id 5 stores 5.
        if (id > GetMaxPassLevel())
            PlayerPrefs.SetInt("MaxPassLevel", id);
    }

    public int GetLvMaxStar(int id)
    {
        return PlayerPrefs.GetInt("LvMaxStar_" + id, 0);
    }

    // Keeps the best star count.
    public void SetLvMaxStar(int id, int nStar)
    {
        if (nStar > GetLvMaxStar(id))
            PlayerPrefs.SetInt("LvMaxStar_" + id, nStar);
    }

    public bool GetLvPrefect(int id)
    {
        // Only a stored 1 counts. SetLvPrefect writes it, and nothing here clears it again.
        return PlayerPrefs.GetInt("LvPrefect_" + id, 0) == 1;
    }

    public void SetLvPrefect(int id)
    {
        PlayerPrefs.SetInt("LvPrefect_" + id, 1);
    }

    // The level picture: <strLineData>_1.png once won (nStar > 0), else <strLineData>_0.png.
    public CAsset GetLevelSprite(conf.t_Level cfg, int nStar, Action<CAsset> callback = null)
    {
        // LoadImme loads at once, so any callback gets the same asset inside this call, before it
        // is returned.
        CAsset asset = AB.ABMgr.Instance.LoadImme(enResTag.res, enResType.Asset, "assets/bundle/textures/level/" + cfg.strLineData + "_" + (nStar > 0 ? 1 : 0) + ".png");
        if (callback != null)
            callback(asset);
        return asset;
    }
}
