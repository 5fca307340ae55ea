/*
 * Fills one level cell by showing either its locked or its unlocked layer. An unlocked cell lights
 * up to three star marks and a perfect badge from saved progress, and loads an icon matching the
 * stars earned. Clicking an unlocked cell opens the play form for its level, and clicking a locked
 * one shows a tip popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelItem : MonoBehaviour
{
	UIConfigLegacy uiConfig;
	int m_index;
	conf.t_Level m_lvCfg;
	CAsset m_sptAsset;

	void Awake()
	{
		uiConfig = new UIConfigLegacy(this.transform);
        Button btnUnlocked = uiConfig.Get<Button>("Unlock/BG");
        btnUnlocked.onClick.AddListener(OnPlayClick);

        Button btnLocked = uiConfig.Get<Button>("Lock/BG");
        btnLocked.onClick.AddListener(OnLockClick);
	}

	void OnPlayClick()
	{
        SdkMgr.Instance.PostGooglePlayScore(0, "level_" + m_lvCfg.nID);

		Framework.CUIManager.Instance.OpenFormSync(LorviVo.CUIID.Canvas_Play, true, true, (uiForm) => {
			UIPlay scPlay = uiForm.GetComponent<UIPlay>();
			scPlay.SetData(m_lvCfg);
		});
	}

	/// <summary>
	/// A cell is unlocked when its zero-based index is at most the highest passed level. With 3
	/// levels passed, indexes 0 to 3 (levels 1 to 4) are playable and index 4 is locked.
	/// </summary>
	public void SetData(int index)
	{
		m_index = index;
		m_lvCfg = Framework.Singleton<GameData>.Instance.lvConfgs[m_index];
		int maxpassed = CPlayerData.Instance.GetMaxPassLevel();
		int curLevel = m_index + 1;
		if (curLevel-1 <= maxpassed)
		{
			SetUnlockData();
		}
		else
		{	
			SetLockData();
		}
	}

	void SetUnlockData()
	{
		MathHelper.CustomSetActive(uiConfig.Get("Lock"), false);
		MathHelper.CustomSetActive(uiConfig.Get("Unlock"), true);

		int curLevelID = m_index+1;
		int grade = CPlayerData.Instance.GetLvMaxStar(curLevelID);
		SetWinStartByNum(grade);
		MathHelper.CustomSetActive(uiConfig.Get("Unlock/BG/Prefect"), CPlayerData.Instance.GetLvPrefect(m_lvCfg.nID));

		LoadSprite(grade, (spt) => {
			uiConfig.Get<Image>("Unlock/BG/Icon").sprite = spt;
		});
	}

	/// <summary>
	/// When the callback delivers an asset other than the one held, the old asset is released and
	/// the new one stored. The held asset is then retained and its sprite passed to the caller.
	/// </summary>
	void LoadSprite(int nStar, System.Action<Sprite> callback)
	{
		m_sptAsset = CPlayerData.Instance.GetLevelSprite(m_lvCfg, nStar, (_asset) => {
			if (_asset != m_sptAsset)
			{
				if (m_sptAsset != null)
				{
					m_sptAsset.Release(this);
				}
				m_sptAsset = _asset;
			}
			m_sptAsset.Retain(this);
			callback.Invoke(m_sptAsset.resSprite);
		});
	}

	void SetLockData()
	{
		MathHelper.CustomSetActive(uiConfig.Get("Lock"), true);
		MathHelper.CustomSetActive(uiConfig.Get("Unlock"), false);
	}

	void SetWinStartByNum(int num)
	{
		for (int i = 1; i<= 3; i++)
        {
			bool bShow = i <= num;
			MathHelper.CustomSetActive(uiConfig.Get("Unlock/Star"+i+"/Win"), bShow);
        }
	}

	void OnLockClick()
	{
		Framework.MonoSingleton<UIPopupTips>.Instance.PopupTips();
	}
}
