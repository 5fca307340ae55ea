/*
 * Plays the first-run guide from the play button, through the finger demo and the first level's
 * hold-and-release demo, to the player's own press. Along the way it checks the tip texts, a drawn
 * point and the level picture. It then checks that the guide instance and the need-guide flag are
 * gone, that the demo stops growing, and that no guide canvas appears after a restart.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests : GameTest
{
    [Fact]
    public void FingerDemoAndFirstPressEndsGuideForGood()
    {
        Host.Boot(false);
        Do("tap @BtnPlay");
        Assert.NotNull(Find("@GuideFinger"));
        Do("tap @GuideLvTouch");
        Assert.Equal("Level 1", Get<Text>("@LevelTitle").text);
        Assert.Equal("Hold!", Get<Text>("@Step1_Tips").text);
        Do("wait 5");
        Assert.Equal("Release!", Get<Text>("@Step1_Tips").text);
        Assert.Equal(new Vector3(-150, 1050, 0), Get<CUIDrawLine>("@DrawLine").drawnPoints[1]);
        Do("wait 2");
        Assert.Null(Find("@Step1"));
        Assert.Equal("level_01_1", Get<Image>("@_MainTex").sprite.name);
        Do("wait 1");
        Text tips = Get<Text>("@Step1_Tips");
        Assert.Equal("Hold!", tips.text);
        LineRenderer line = Get<PolygonLine>("Canvas_Play/@LineRoot/@DrawLine").lineRenderer;
        // The player's own press ends the guide, and a second later the line has grown above zero.
        Do("wait 1", "press @DrawLineTouchBoard", "wait 1");
        Assert.Null(UIGuide.Instance);
        Assert.True(line.GetPosition(1).y > 0);
        Assert.False(CPlayerData.Instance.IsNeedGuide());
        // The demo that was growing when the guide ended goes no further.
        Do("wait 5");
        Assert.Equal("Hold!", tips.text);
        Restart();
        Do("tap @BtnPlay");
        Assert.Null(Find("Canvas_Guide"));
    }
}
