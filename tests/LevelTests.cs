/*
 * Tests for the level list, driven through GameTest's Host, Do, Get, Find and the log of service
 * calls. The first test walks the list from the menu: a locked item only shows a tip, an unlocked
 * one opens play, and a one-star finish comes back with the star total, the score report, a new
 * icon and the next item opened. The second writes progress straight into CPlayerData before the
 * list is shown, then checks the unlock rule, best-star rule and star total against what the list
 * builds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void ListLocksOpensPlayAndShowsNewStars()
    {
        // The guide is skipped so that tapping play goes to the list and not into the tutorial.
        SkipGuide();
        Host.Boot(false);
        Do("tap @BtnPlay");
        Assert.Equal(6, Object.FindObjectsOfType<UILevelItem>().Length);
        Do("tap Item_1/Lock/BG");
        Assert.Equal("Level Locked", Get<Text>("Tips").text);
        Do("tap Item_0/Unlock/BG");
        Assert.Equal("Level 1", Get<Text>("@LevelTitle").text);
        // At 340 units/s and 1/30 s frames, a 2 s hold is about 60 frames, or about 680 units,
        // which lands in level 1's one-star band (600 to 900).
        Do("press @DrawLineTouchBoard", "wait 2", "release @DrawLineTouchBoard", "wait 5", "tap @BtnExit");
        Assert.Equal("1", Get<Text>("StarNum").text);
        // The last matching log line is used, because earlier lines may come from other reports.
        Assert.Equal("PlayGames ReportScore 1 YOUR_LEADERBOARD_ID", log.Last(l => l.StartsWith("PlayGames ReportScore")));
        Assert.Equal("level_01_1", Get<Image>("Item_0/Unlock/BG/Icon").sprite.name);
        Assert.NotNull(Find("Item_1/Unlock"));
        Do("tap GoHome");
        Assert.NotNull(Find("@BtnPlay"));
    }

    // Open up to the highest passed + 1; best stars kept; the total sums them up to the highest passed.
    [Fact]
    public void UnlockRuleBestStarsAndStarTotal()
    {
        int passed = 2;
        int[] stars = { 3, 1 };
        SkipGuide();
        Host.Boot(false);
        CPlayerData data = CPlayerData.Instance;
        // The second, lower call must not replace the first: the loop below still expects items 0
        // to 2 open.
        data.SetMaxPassLevel(passed);
        data.SetMaxPassLevel(0);
        for (int i = 0; i < stars.Length; i++)
        {
            data.SetLvMaxStar(i + 1, stars[i]);
            // A zero after a real score leaves the best score in place, so the stars of 3 and 1
            // stay.
            data.SetLvMaxStar(i + 1, 0);
        }
        data.SetLvPrefect(1);
        Do("tap @BtnPlay");
        // The total is 3 + 1 from levels 1 and 2, the passed ones.
        Assert.Equal("4", Get<Text>("StarNum").text);
        Assert.NotNull(Find("Item_0/Unlock/BG/Prefect"));
        Assert.Null(Find("Item_1/Unlock/BG/Prefect"));
        for (int i = 0; i < 6; i++)
        {
            // With passed = 2, items 0, 1 and 2 are open and items 3 to 5 are locked.
            Assert.Equal(i <= passed, Find($"Item_{i}/Unlock") != null);
            Assert.Equal(i > passed, Find($"Item_{i}/Lock") != null);
            for (int k = 1; k <= 3; k++)
                Assert.Equal(i < stars.Length && k <= stars[i], Find($"Item_{i}/Unlock/Star{k}/Win") != null);
        }
    }
}
