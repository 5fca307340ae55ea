/*
 * Settings form: its buttons close it, return to level selection by closing the play form and
 * opening the level form, open the leaderboard, or start the guide with the current play form's
 * level config and line data. Two toggles read and write AudioMgr's music and sound flags.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Utility.Common;

public class UISetting : CUIComponent
{
	protected override void Start()
	{
        base.Start();
        uiConfig.Get<Button>("@BtnClose").onClick.AddListener(OnCloseClick);
        uiConfig.Get<Button>("@BtnNewbie").onClick.AddListener(OnNewBieClick);
        uiConfig.Get<Button>("@BtnLeaderboard").onClick.AddListener(OnLeaderboardClick);
        uiConfig.Get<Button>("@BtnSelectLevel").onClick.AddListener(OnSelectLevelClick);
        Toggle toggle1 = uiConfig.Get<Toggle>("@BtnBgm");
        // Assigning isOn before adding the listener keeps the initial sync from calling
        // OnBgmSwitch.
        toggle1.isOn = AudioMgr.Instance.isOnBGM;
        toggle1.onValueChanged.AddListener(OnBgmSwitch);
        Toggle toggle2 = uiConfig.Get<Toggle>("@BtnSounds");
        toggle2.isOn = AudioMgr.Instance.isOnSounds;
        toggle2.onValueChanged.AddListener(OnSoundsSwitch);
    }

    private void OnSelectLevelClick()
    {
        selfFrame.Close();
        CUIManager.Instance.CloseForm(LorviVo.CUIID.Canvas_Play);
        CUIManager.Instance.OpenFormImme(LorviVo.CUIID.Canvas_Level);
    }

    private void OnLeaderboardClick()
	{
        SdkMgr.Instance.ShowLeaderboard("YOUR_LEADERBOARD_ID");
    }

    private void OnNewBieClick()
	{
        selfFrame.Close();
        CUIManager.Instance.OpenFormImme(LorviVo.CUIID.Canvas_Guide);
        // The play form must be open, since its UIPlay component supplies the level config and
        // line data passed to the guide.
        var play = CUIManager.Instance.GetForm(LorviVo.CUIID.Canvas_Play).GetComponent<UIPlay>();
        UIGuide.Instance.TriggerNode2(play.lvCfg, play.lineData);
    }

    private void OnCloseClick()
    {
        selfFrame.Close();
    }

    private void OnBgmSwitch(bool isOn)
    {
        AudioMgr.Instance.isOnBGM = isOn;
    }

    private void OnSoundsSwitch(bool isOn)
    {
        AudioMgr.Instance.isOnSounds = isOn;
    }
}
