/*
 * Runs the level select screen: a table view with one cell per level config entry, a total of
 * stars earned, and a button back to the main form. Cells are cloned from a hidden template when
 * needed and filled by UILevelItem. The star total is recomputed whenever the form opens or
 * appears again.
 */
using System;
using System.Linq;
using Framework;
using LorviVo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UILevel : CUIComponent
{
	UIConfigLegacy uiConfig;
	GameObject levelItemPfb;
	CUITableView lvTable;
	[NonSerialized]
	public UILevelItem firstItem;

	/// <summary>
	/// Hides the template so that only its clones show, and hooks the cell callback before OnOpen
	/// sets the item count.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		uiConfig = new UIConfigLegacy(this.transform, null);
		levelItemPfb = uiConfig.Get("LevelPanel/Grid/ItemPfb");
		MathHelper.CustomSetActive(levelItemPfb, false);
		lvTable = uiConfig.Get<CUITableView>("LevelPanel/Grid");
		lvTable.onInitItem += OnInitLevelItem;

		var btnBack = uiConfig.Get<Button>("TopBG/GoHome");
		btnBack.onClick.AddListener(OnGoHomeClick);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		InitLevel();
		CalcStarSum();

		if (CPlayerData.Instance.IsNeedGuide())
		{
			CUIManager.Instance.OpenFormImme(CUIID.Canvas_Guide, false, true, false);
		}
	}

	public override void OnAppear()
	{
		base.OnAppear();

		if( lvTable != null )
		{
			lvTable.UpdateItems();
		}

		CalcStarSum();
	}

	private void InitLevel()
	{
		lvTable = uiConfig.Get<CUITableView>("LevelPanel/Grid");
		lvTable.SetItemCount(GameData.Instance.lvConfgs.Count);
	}

	/// <summary>
	/// The table passes a null cell when it has none to reuse; a clone of the template is then
	/// handed back through the ref parameter. Reused cells are renamed and refilled for the new
	/// index.
	/// </summary>
	private void OnInitLevelItem(ref CTableCell cell, int index, int cellNum)
	{
		if (cell == null)
		{
			GameObject obj = GameObject.Instantiate<GameObject>(levelItemPfb, lvTable.rectTransform);
			MathHelper.CustomSetActive(obj, true);
			cell = new CTableCell(index, obj.GetComponent<RectTransform>());
		}
		RectTransform trans = cell.trans;
		trans.name = "Item_" + index;
		UILevelItem item = trans.GetComponent<UILevelItem>();
		item.SetData(index);

		if (index == 0)
		{
			firstItem = item;
			
			if(CPlayerData.Instance.IsNeedGuide())
			{
				CUIManager.Instance.OpenFormImme(CUIID.Canvas_Guide, false, true, false);
				UIGuide.Instance.TriggerNode1(this, GameData.Instance.lvConfgs[0]);
			}
		}
	}

	/// <summary>
	/// Sums the best star counts of levels 1 through the highest passed level, so two passed levels
	/// with 3 and 2 stars show 5. The same total is posted as a leaderboard score.
	/// </summary>
	void CalcStarSum()
	{
		int nSumStar = 0;
		int maxpassed = CPlayerData.Instance.GetMaxPassLevel();
		for (int i = 1; i <= maxpassed; i++)
        {
			int gradeOrg = CPlayerData.Instance.GetLvMaxStar(i);
			nSumStar += gradeOrg;
		}
		Text starTxt = uiConfig.Get<Text>("TopBG/StarNum");
		starTxt.text = nSumStar.ToString();

        // postScore
        SdkMgr.Instance.PostGooglePlayScore(nSumStar, "YOUR_LEADERBOARD_ID");
    }

    void OnGoHomeClick()
    {
		CUIManager.Instance.OpenFormImme(CUIID.Canvas_Main, true, true, true);
    }
}
