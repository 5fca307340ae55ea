/*
 * Tests for the main menu and its settings. The first follows one boot in time: the tip text fades
 * in, the settings panel shows share and rank buttons that reach their services, closing it hides
 * them, an icon ad appears about three seconds in and logs a click, and play swaps the menu canvas
 * for the level list. The theory flips one audio toggle, then checks the saved PlayerPrefs key and
 * the mixer volume of both groups, before and after a Restart.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TipsFadeSettingShareRankIconAdAndPlay()
    {
        Host.Boot(false);
        Do("wait 0.4");
        // 0.4 s after boot the tip is still at most half visible, and by 1.4 s it is at least 0.8
        // opaque.
        Assert.InRange(Get<Text>("@Tips").color.a, 0f, 0.5f);
        Do("wait 1");
        Assert.InRange(Get<Text>("@Tips").color.a, 0.8f, 1f);
        Assert.Null(Find("@BtnShare"));
        Do("tap @BtnSetting", "tap @BtnShare", "tap @BtnRank");
        Assert.Contains("FB ShareLink https://developers.facebook.com/ 快来玩啊 Draw Up! ", log);
        Assert.Contains(log, l => l.StartsWith("PlayGames ShowLeaderboardUI YOUR_LEADERBOARD_ID"));
        Do("tap @BtnSetting");
        Assert.Null(Find("@BtnShare"));
        Assert.Null(Find("@Display"));
        // This brings the total to about 3 s since boot, after the ad slot was still empty at 1.4
        // s.
        Do("wait 1.6");
        Assert.Equal("Icon ad 1", Get<Text>("@VideoTitle").text);
        Assert.Equal("Install", Get<Text>("@VideoName").text);
        Do("tap @Display");
        Assert.Contains("AlgorSdk icon 1 click", log);
        Do("tap @BtnPlay");
        Assert.NotNull(Find("Item_0"));
        Assert.Null(Find("Canvas_Main"));
    }

    // One toggle changes only its own key and mixer group, and a second start keeps it.
    [Theory]
    [InlineData("@BtnBgm", "Game_PlayMusic", "BgmVolume", "Game_PlayAudio", "SoundsVolume")]
    [InlineData("@BtnSounds", "Game_PlayAudio", "SoundsVolume", "Game_PlayMusic", "BgmVolume")]
    public void ToggleKeptAndMutesOnlyItsGroup(string toggle, string key, string group, string otherKey, string otherGroup)
    {
        Host.Boot(false);
        Do("tap @BtnSetting", "tap " + toggle);
        // The second pass runs after Restart, so the key, the muted volume and the unticked toggle
        // must all come from what was saved.
        for (int start = 0; start < 2; start++)
        {
            Assert.Equal(0, PlayerPrefs.GetInt(key));
            Assert.Equal(1, PlayerPrefs.GetInt(otherKey));
            // -80 dB is the floor of a Unity audio mixer, so the group is silent, while the other
            // group stays at 0 dB.
            Assert.Equal(-80f, Volume(group));
            Assert.Equal(0f, Volume(otherGroup));
            Restart();
            Do("tap @BtnSetting");
            Assert.False(Get<Toggle>(toggle).isOn);
        }
    }

    /// <summary>
    /// Reads an exposed mixer parameter by its name; the success flag that GetFloat returns is
    /// ignored.
    /// </summary>
    static float Volume(string group)
    {
        AudioMgr.Instance.audioMixerConfig.mixer.GetFloat(group, out float v);
        return v;
    }
}
