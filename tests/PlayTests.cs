/*
 * Tests for the play screen. Open(item) boots, marks item as the highest passed level so that its
 * list item is open, and taps into it. A press on the touch board grows the line straight up at
 * 340 units/s in 1/30 s frames. On release, the line folds along the level outline and is graded
 * by its length into bands. The tests cover the hint lines, the growth rate, grade bands and their
 * analytics, the saved results, the rewarded hint, settings during play, the last level and the
 * geometry of the fold.
 */
using System.Linq;
using Framework;
using LorviVo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    void Open(int item)
    {
        SkipGuide();
        Host.Boot(false);
        // Since the list opens up to the highest passed + 1, items 0 to item are open.
        CPlayerData.Instance.SetMaxPassLevel(item);
        Do("tap @BtnPlay", $"tap Item_{item}/Unlock/BG");
    }

    [Fact]
    public void LevelOneGrowFoldPerfectResultSaved()
    {
        Open(0);
        Assert.Equal("Level 1", Get<Text>("@LevelTitle").text);
        // Level 1's hint lines end at the band edges along its outline: 600 for basic, 900, 1080
        // and 1200 for 01 to 03, counted from (-150, -150) up, right, down and then left.
        Assert.Equal(new[] { new Vector3(150, 150, 0), new Vector3(150, -150, 0), new Vector3(-30, -150, 0), new Vector3(-150, -150, 0) },
            new[] { "basic", "01", "02", "03" }.Select(n => Get<CUIDrawLine>("@hintLine_" + n).drawnPoints.Last()));
        // The one-star band's mesh: a quad a segment, 10 wide, from (-150, -150) up and then right.
        Assert.Equal(new[] { new Vector3(-145, -150, 0), new Vector3(-155, -150, 0), new Vector3(-155, 150, 0), new Vector3(-145, 150, 0),
            new Vector3(-150, 145, 0), new Vector3(-150, 155, 0), new Vector3(150, 155, 0), new Vector3(150, 145, 0) },
            StandIn.Mesh(Get<CUIDrawLine>("@hintLine_basic")));
        LineRenderer line = Get<PolygonLine>("@DrawLine").lineRenderer;
        Do("press @DrawLineTouchBoard", "wait 1");
        // The press frame and the 30 frames of the wait give 31 steps of 340/30 units, so while
        // held the tip is straight above the start, not yet folded.
        Assert.Equal(-150f, line.GetPosition(1).x);
        Assert.Equal(-150 + 31 * 340 / 30.0, line.GetPosition(1).y, 2);
        // 106 frames: 1201.3 of 1200; the press during the fold is ignored.
        Do("wait 2.5", "release @DrawLineTouchBoard", "press @DrawLineTouchBoard", "wait 5");
        Assert.Equal("Perfect!", Get<Text>("@Words").text);
        Assert.All(new[] { 1, 2, 3 }, k => Assert.NotNull(Find($"@Star{k}/Win/Win")));
        Assert.Contains("GameAnalytics NewProgressionEvent Complete level_1:grade_ePerfect", log);
        CPlayerData data = CPlayerData.Instance;
        // The win is saved as 3 best stars, level 1 passed and the perfect flag set.
        Assert.True(data.GetLvMaxStar(1) == 3 && data.GetMaxPassLevel() == 1 && data.GetLvPrefect(1));
        Do("tap @BtnNextLevel");
        Assert.Equal("Level 2", Get<Text>("@LevelTitle").text);
        // A new start on the same folder lists the saved stars, perfect flag and unlocked level.
        Restart();
        Do("tap @BtnPlay");
        Assert.NotNull(Find("Item_0/Unlock/Star3/Win"));
        Assert.NotNull(Find("Item_0/Unlock/BG/Prefect"));
        Assert.NotNull(Find("Item_1/Unlock"));
    }

    [Fact]
    public void HintVideoNotReadyThenAFullLineForThisLevel()
    {
        Open(0);
        Do("tap @BtnTips");
        // Right after boot the rewarded video isn't ready, so the tap only shows a tip and draws
        // no hint.
        Assert.Equal("Rewarded Video Not Ready", Get<Text>("Tips").text);
        Assert.Null(Find("@hintLine_tips"));
        Restart();
        // After 3 s the video is ready, and the hint button's sprite shows the lit state.
        Do("wait 3", "tap @BtnPlay", "tap Item_0/Unlock/BG");
        Assert.Equal("bg_light_on", Get<Image>("@BtnTips").sprite.name);
        Do("tap @BtnTips");
        Assert.Contains("UPLTV show rewarded video", log);
        // The full hint is the whole 1200-unit target drawn as one straight line up from the
        // start.
        Assert.Equal(new[] { new Vector3(-150, -150, 0), new Vector3(-150, 1050, 0) }, Get<CUIDrawLine>("@hintLine_tips").drawnPoints);
        Do("press @DrawLineTouchBoard", "wait 2", "release @DrawLineTouchBoard", "wait 5", "tap @BtnNextLevel");
        // Moving on to the next level removes this level's hint.
        Assert.Null(Find("@hintLine_tips"));
    }

    [Fact]
    public void SettingsFromPlayOnlyWhileIdle()
    {
        Open(0);
        Do("tap @BtnSetting");
        // While the panel is open, the play screen's own settings button is gone.
        Assert.Null(Find("@BtnSetting"));
        Do("tap @BtnBgm", "tap @BtnSounds", "tap @BtnLeaderboard", "tap @BtnClose");
        // Both audio toggles were flipped off through the play settings panel.
        Assert.False(AudioMgr.Instance.isOnBGM || AudioMgr.Instance.isOnSounds);
        Assert.Contains(log, l => l.StartsWith("PlayGames ShowLeaderboardUI YOUR_LEADERBOARD_ID"));
        Assert.Null(Find("Canvas_Setting"));
        Do("tap @BtnSetting", "tap @BtnNewbie");
        // The newbie button goes to the guide, whose first step asks to hold.
        Assert.Equal("Hold!", Get<Text>("@Step1_Tips").text);
        // A settings tap during a press opens no panel: settings only open while no line is being
        // drawn.
        Do("press @DrawLineTouchBoard", "tap @BtnSetting");
        Assert.Null(Find("Canvas_Setting"));
        // After the result, replay returns to the idle state, and select level leaves play for the
        // list.
        Do("release @DrawLineTouchBoard", "wait 5", "tap @BtnReplay", "tap @BtnSetting", "tap @BtnSelectLevel");
        Assert.Null(Find("Canvas_Play"));
        Assert.NotNull(Find("Item_0"));
    }

    // 340 units/s in 1/30 s frames: each band edge of level 1 (1200; 600, 900, 1080; perfect within 5). A win
    // reports Complete and offers the next level; zero stars report Fail, and a Next Level click does nothing.
    [Theory]
    [InlineData(52, "eFail", 0)]
    [InlineData(53, "eOneStar", 1)]
    [InlineData(79, "eOneStar", 1)]
    [InlineData(80, "eTwoStar", 2)]
    [InlineData(95, "eTwoStar", 2)]
    [InlineData(96, "eThreeStar", 3)]
    [InlineData(105, "eThreeStar", 3)]
    [InlineData(106, "ePerfect", 3)]
    [InlineData(107, "eTooLong", 0)]
    public void GradeBands(int frames, string grade, int stars)
    {
        Open(0);
        Do("press @DrawLineTouchBoard");
        // The press already counts as the first frame, so frames − 1 more steps follow. For
        // example, 80 frames give 906.7 units, a two-star result, and 79 frames give 895.3 units,
        // one star.
        for (int i = 1; i < frames; i++)
            StandIn.Step(Host.Frame);
        Do("release @DrawLineTouchBoard", "wait 5");
        Assert.Contains($"GameAnalytics NewProgressionEvent {(stars > 0 ? "Complete" : "Fail")} level_1:grade_{grade}", log);
        Assert.Equal(stars, CPlayerData.Instance.GetLvMaxStar(1));
        // The effect plays once, on a source of the sounds group.
        AudioSource effect = Find("Soudns").GetComponents<AudioSource>()[0];
        Assert.True(effect.clip.name == (stars > 0 ? "win" : "lost") && !effect.loop);
        Assert.NotNull(Find("@BtnReplay"));
        Assert.Equal(stars > 0, Find("@BtnNextLevel") != null);
        UIPlay play = CUIManager.Instance.GetForm(CUIID.Canvas_Play).GetComponent<UIPlay>();
        // The click is invoked directly, because the button may be hidden. After a loss the level
        // id must stay 1.
        play.uiConfig.Get<Button>("@BtnNextLevel").onClick.Invoke();
        Assert.Equal(stars > 0 ? 2 : 1, play.lvCfg.nID);
    }

    // The last level offers Stage clear; with the SDKs started, the interstitial comes after the fifth finished try.
    [Fact]
    public void LastLevelStageClearAndAnInterstitialAfterTheFifthTry()
    {
        SkipGuide();
        Host.Boot(false);
        CPlayerData.Instance.SetMaxPassLevel(5);
        // The wait lets the ad services finish starting, so the interstitial can be shown.
        Do("wait 3", "tap @BtnPlay", "tap Item_5/Unlock/BG");
        for (int i = 1; i <= 5; i++)
        {
            if (i > 1)
                Do("tap @BtnReplay");
            // Each try holds for about 60 frames, a one-star win, so every try finishes.
            Do("press @DrawLineTouchBoard", "wait 2", "release @DrawLineTouchBoard", "wait 5");
            // Only the fifth finished try logs an interstitial, and none of the first four do.
            Assert.Equal(i == 5, log.Contains("UPLTV show interstitial"));
        }
        Assert.NotNull(Find("@BtnStageClear"));
        // On the last level, stage clear takes the place of next level.
        Assert.Null(Find("@BtnNextLevel"));
    }

    // Folded joints lie on the corners, the tip along the last segment.
    [Theory]
    [InlineData(1)]
    [InlineData(4)]
    public void FoldLandsOnTheOutline(int item)
    {
        Open(item);
        LineRenderer line = Get<PolygonLine>("@DrawLine").lineRenderer;
        Do("press @DrawLineTouchBoard", "wait 2", "release @DrawLineTouchBoard", "wait 3");
        // This is the outline file of the opened level: item 1 reads level_02_1.json.
        CLineData data = CLineData.LoadData($"LineData/level_0{item + 1}_1.json");
        int n = line.positionCount;
        // Every joint but the tip must sit within 0.01 of the matching outline corner.
        for (int i = 0; i < n - 1; i++)
            Assert.True((line.GetPosition(i) - data.points[i]).magnitude < 0.01f, "corner " + i);
        Vector3 tip = line.GetPosition(n - 1) - data.points[n - 2];
        // A 2 s line is shorter than the outline, so the tip stops partway along its segment; only
        // its direction is compared.
        Assert.True((tip.normalized - (data.points[n - 1] - data.points[n - 2]).normalized).magnitude < 0.001f);
    }
}
