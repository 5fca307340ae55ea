/*
 * A plain boot loads the bundle configuration, warms exactly the two custom shaders, starts the
 * menu music and ends on the main menu with its play button.
 */
using System.Linq;
using AB;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootLoadsBundlesWarmsShadersPlaysBgmAndOpensTheMainMenu()
    {
        Host.Boot(false);
        Assert.NotNull(ABConfiguration.Instance);
        Assert.Equal(new[] { "Custom/DottedLine", "Custom/UIDrawLine" }, ABMgr.Instance.shaders.Keys.OrderBy(k => k));
        // The music source is picked by the offset of MainBGM from MainMenu among the BGM object's
        // sources.
        AudioSource bgm = Find("BGM").GetComponents<AudioSource>()[ActorAudioType.MainBGM - ActorAudioType.MainMenu];
        Assert.True(bgm.isPlaying && bgm.clip.name == "bgm");
        Assert.NotNull(Find("@BtnPlay"));
    }
}
