/*
 * Booting with true opens a test panel. Each button in its grid is tapped in grid order and must
 * log a line starting with the matching expected prefix; then Close returns to the main menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TestPanelTests : GameTest
{
    [Fact]
    public void EveryTestPanelButtonReachesItsServiceAndCloseClosesThePanel()
    {
        string[] expected =
        {
            "AlgorSdk ShowInterstitialAD 5 style 0", "AlgorSdk HasPreparedAD 5", "FB Init", "FB LogInWithReadPermissions",
            "FB ShareLink http://www.share-host.example/", "FB ShareLink https://developers.facebook.com/", "FB API POST me/photos",
            "PlayGames Authenticate", "PlayGames ShowLeaderboardUI", "PlayGames ReportScore 100", "UPLTV InitSDK", "UPLTV ShowBanner",
            "UPLTV show interstitial", "UPLTV show rewarded video", "GameAnalytics Initialize", "GameAnalytics NewProgressionEvent Start",
            "Firebase SetAnalyticsCollectionEnabled", "Firebase LogEvent login",
        };
        Host.Boot(true);
        // The wait gives the services time to start before any button is tapped.
        Do("wait 3.5");
        Button[] buttons = Get<Transform>("Canvas_Test/Grid").GetComponentsInChildren<Button>();
        // The counts must match, since buttons and prefixes are paired by position.
        Assert.Equal(expected.Length, buttons.Length);
        for (int i = 0; i < buttons.Length; i++)
        {
            // Only log lines added after this count belong to this tap.
            int seen = log.Count;
            StandIn.Tap(buttons[i].gameObject);
            // One frame is stepped so that the click's work runs before the log is read.
            StandIn.Step(Host.Frame);
            Assert.True(log.Skip(seen).Any(l => l.StartsWith(expected[i])), expected[i]);
        }
        Do("tap Close");
        Assert.Null(Find("Canvas_Test"));
        Assert.NotNull(Find("@BtnPlay"));
    }
}
