/*
 * Drives the ad demo scene in one test through taps, waits and sent messages. After each group it
 * checks the ad readiness, the logged SDK calls, the icon ad's video and texts, and the label that
 * the pause event sets. Interstitials are shown in both styles, the icon ad is shown, clicked and
 * hidden, and at the end the stopped video leads to a fresh icon ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class AdDemoTests : GameTest
{
    [Fact]
    public void AdDemoButtonsPrepareAndShowAdsPlayTheIconAndReportClicks()
    {
        Host.StartAdDemo();
        Do("tap InitAdsBtn");
        Assert.True(AlgorAdsMain.instance.HasReadyAlgor("5"));
        Do("tap ShowNormalAdsBtn", "tap InitAdsBtn", "tap ShowStyleAdsBtn");
        Assert.Contains("AlgorSdk ShowInterstitialAD 5 style 0", log);
        Assert.Contains("AlgorSdk ShowInterstitialAD 5 style 1", log);
        // No ad for "5" is ready after the styled show, even though InitAdsBtn was tapped between
        // the two shows.
        Assert.False(AlgorAdsMain.instance.HasReadyAlgor("5"));
        Do("tap InitIconBtn", "tap ShowIconBtn", "wait 0.1", "tap img", "tap title2");
        VideoPlayer vp = Get<VideoPlayer>("IconAd/vp");
        Assert.True(vp.isPlaying);
        Assert.EndsWith("icon_2.mp4", vp.url);
        Assert.Equal("Icon ad 2", Get<Text>("title").text);
        Assert.Equal("Install", Get<Text>("title2").text);
        Assert.Contains("AlgorSdk icon 2 click", log);
        Assert.Contains("AlgorSdk icon 2 install", log);
        Do("tap HideIconBtn");
        Assert.False(vp.gameObject.activeSelf);
        Do("tap HideIconBtn", "send AlgorPauseEvent BtnEvent 1");
        Assert.True(vp.gameObject.activeSelf);
        Assert.Equal("点击菜单", Get<Text>("testTxt").text);
        Do("send AlgorPauseEvent BtnEvent 2", "send AlgorPauseEvent BtnEvent 3");
        Assert.Equal("点击返回", Get<Text>("testTxt").text);
        // the auto-show check fetches a new icon ad once the video has stopped
        vp.Stop();
        Do("wait 5.2");
        Assert.Equal("Icon ad 3", Get<Text>("title").text);
    }
}
