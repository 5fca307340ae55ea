/*
 * Main menu form: Start wires the play, share, leaderboard and settings buttons and the music and
 * sound toggles, loads a 3D effect into the UI and draws a hint line from saved line data. Three
 * seconds later it initialises the SDK. CheckIcon, run then and again on open or appear, fetches
 * one prepared icon ad and prepares its video; OnVideoPrepareCompleted then reveals the video
 * button with the ad's title and call-to-action text, and clicking that button reports an ad
 * click.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Utility.Common;
using System;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Video;
using AB;

public class UIMain : CUIComponent
{
    float m_showIcnAdTimer = 0;
    AndroidJavaObject sdkObj;
    protected override void Awake()
    {
        base.Awake();
    }
	protected override void Start()
	{
        base.Start();
        Button btnPlay = uiConfig.Get<Button>("@BtnPlay");
        btnPlay.onClick.AddListener(this.OnPlayClick);

        Text playText = uiConfig.Get<Text>("@Tips");
        playText.DOFade(0f, 0.75f).SetLoops(-1, LoopType.Yoyo).Play();

        Toggle toggle1 = uiConfig.Get<Toggle>("@BtnBgm");
        // isOn is assigned before the listener is added, so loading the stored setting does not
        // call OnBgmSwitch.
        toggle1.isOn = AudioMgr.Instance.isOnBGM;
        toggle1.onValueChanged.AddListener(OnBgmSwitch);
        Toggle toggle2 = uiConfig.Get<Toggle>("@BtnSounds");
        toggle2.isOn = AudioMgr.Instance.isOnSounds;
        toggle2.onValueChanged.AddListener(OnSoundsSwitch);

        InitContourLine();
        uiConfig.Get<Button>("@BtnShare").onClick.AddListener(OnShareClick);
        uiConfig.Get<Button>("@BtnRank").onClick.AddListener(OnRankClick);
        uiConfig.Get<Button>("@BtnSetting").onClick.AddListener(OnSettingClick);

        GameObject mask = uiConfig.Get("@SettingPanel").gameObject;
        MathHelper.CustomSetActive(mask, false);

        GameObject prefab = ABMgr.Instance.LoadImme(enResTag.CLIENT, enResType.PREFAB, "assets/z_res/ef_Main.prefab").resPrefab;
        Obj3D2UI obj3D2UI = uiConfig.Get<Obj3D2UI>("@Fx");
        obj3D2UI.SetData(prefab, 20f, 200f, new Vector3(0f, 0f, 100f), enUI3DType.CAM);

        Button btnVideo = uiConfig.Get<Button>("@Display");
        btnVideo.onClick.AddListener(OnClickVideo);
        // Stays hidden until an icon ad video has been prepared.
        MathHelper.CustomSetActive(btnVideo.gameObject, false);

        // Runs once after 3000 ms; the icon check comes after SDK initialisation so the ad bridge
        // is ready when it is queried.
        CTimerManager.Instance.AddTimer(3000, 1, (seq) =>
        {
            SdkMgr.Instance.InitSdk();
            CheckIcon();
        });
    }

    public override void OnAppear()
    {
        base.OnAppear();
        CheckIcon();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        CheckIcon();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnClose()
    {
        base.OnClose();

        // Hides the settings panel so the menu starts with it closed the next time it opens.
        GameObject mask = uiConfig.Get("@SettingPanel").gameObject;
        MathHelper.CustomSetActive(mask, false);
    }

    private void InitContourLine()
	{
        var line = uiConfig.Get<CUIDrawLine>("@hintLine_01");
        CLineData lineData = CLineData.LoadData("LineData/bg_mainsence2.json");
        // The final point of the loaded data is dropped, and points are then taken from length 0
        // to the full remaining length, so the hint line spans the whole shortened path.
        lineData.points.RemoveAt(lineData.points.Count - 1);
        float start = 0;
        var total = lineData.GetTotalLength();
        var points = UIPlay.GetPoints(lineData, start, total);
        UIPlay.SetHintLine(line, points);
    }

    private void OnBgmSwitch(bool isOn)
    {
        AudioMgr.Instance.isOnBGM = isOn;
    }

    private void OnSoundsSwitch(bool isOn)
    {
        AudioMgr.Instance.isOnSounds = isOn;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    private void OnPlayClick()
    {
        CUIManager.Instance.OpenFormSync(LorviVo.CUIID.Canvas_Level, false, true);
        selfFrame.Close();
    }
    public override void CustomUpdate()
    {
        // Skips per-frame work while the form is hidden or closed, or has no frame.
        if (selfFrame == null || selfFrame.IsHided() || selfFrame.IsClosed())
            return;
        base.CustomUpdate();
    }

    private void OnSettingClick()
    {
        GameObject mask = uiConfig.Get("@SettingPanel").gameObject;
        //显示隐藏mask
        MathHelper.CustomSetActive(mask, !mask.activeSelf);

        Toggle toggle1 = uiConfig.Get<Toggle>("@BtnBgm");
        // Toggle states are synced with AudioMgr again each time the panel is toggled.
        toggle1.isOn = AudioMgr.Instance.isOnBGM;
        Toggle toggle2 = uiConfig.Get<Toggle>("@BtnSounds");
        toggle2.isOn = AudioMgr.Instance.isOnSounds;
    }

    private void OnRankClick()
    {
        SdkMgr.Instance.ShowLeaderboard("YOUR_LEADERBOARD_ID");
    }

    private void OnShareClick()
    {
        var shareLink = new Uri("https://developers.facebook.com/"); // 游戏分享链接，在 Facebook for Developers 选择的开发者链接
        string quote = "Draw Up!";
        var contentTitle = "快来玩啊";
        SdkMgr.Instance.facebook.ShareLink(shareLink, quote, contentTitle);
    }

    public void CheckIcon()
    {
        // The timer is reset to 0 and then lowered by deltaTime, so it is at most 0 here and the
        // check depends only on sdkObj being null; once an ad object is held, later calls do
        // nothing.
        m_showIcnAdTimer = 0;
        m_showIcnAdTimer -= Time.deltaTime;
        if (sdkObj == null && m_showIcnAdTimer <= 0)
        {
            m_showIcnAdTimer = 5;
            if (SdkMgr.Instance.algor.HasReadyAlgor("6"))
            {
                if (sdkObj == null)
                    sdkObj = SdkMgr.Instance.algor.AlgorGetPreparedIconAD("6");
                if (sdkObj == null) return;
                string path = SdkMgr.Instance.algor.GetIconPath(sdkObj);
                if (!string.IsNullOrEmpty(path))
                {
                    var videoPlayer = uiConfig.Get<VideoPlayer>("@AVProVideo");
                    // Removing before adding keeps exactly one subscription however many times
                    // CheckIcon reaches this point.
                    videoPlayer.prepareCompleted -= OnVideoPrepareCompleted;
                    videoPlayer.prepareCompleted += OnVideoPrepareCompleted;
                    videoPlayer.url = path;
                    videoPlayer.Prepare();
                }
            }
        }
    }

    public void OnVideoPrepareCompleted(VideoPlayer source)
    {
        Button btnVideo = uiConfig.Get<Button>("@Display");
        MathHelper.CustomSetActive(btnVideo.gameObject, true);
        VideoPlayer videoPlayer = uiConfig.Get<VideoPlayer>("@AVProVideo");
        videoPlayer.Play();
        // Title and CTA text come from the same ad object whose video was just prepared.
        var txtTittle = SdkMgr.Instance.algor.GetIconTitle(sdkObj);
        var txtName = SdkMgr.Instance.algor.GetIconCTAText(sdkObj);
        uiConfig.Get<Text>("@VideoTitle").text = txtTittle;
        uiConfig.Get<Text>("@VideoName").text = txtName;
    }

    private void OnClickVideo()
    {
        // Does nothing until CheckIcon has obtained an ad object.
        if (sdkObj == null) return;
        SdkMgr.Instance.algor.CallIconClick(sdkObj);
    }
}
