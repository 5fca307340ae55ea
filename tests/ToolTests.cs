/*
 * Tests for tools used by the game. These are the error log file across a restart, game tables
 * read at boot, and the XML reader and generated buff rows on a test table in tests/Data. The rest
 * are the FPS counter and GC profiler, dotted-line scrolling, each way of loading an asset bundle,
 * a polygon line with one point, the status check and the PolygonLine singleton. BuffTable points
 * the folders at the test data before each XML test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames.BasicApi;
using LorviVo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests : GameTest
{
    [Fact]
    public void ErrorsGoToLogTxtAndOneCachedBeforeARestartIsWrittenOnceAfterIt()
    {
        Host.Boot(false);
        string file = Path.Combine(writable, "log.txt");
        Debug.LogError("lost fault");
        // An error logged in the first run isn't in log.txt yet.
        Assert.DoesNotContain("lost fault", File.ReadAllText(file));
        Restart();
        Debug.LogException(new Exception("play fault"));
        Debug.Log("plain line");
        // The short wait lets the new entries reach the file before it is read.
        Do("wait 0.1");
        string text = File.ReadAllText(file);
        // After Restart, the cached error appears exactly once, next to the new exception, while
        // plain Debug.Log lines are left out.
        Assert.Single(Regex.Matches(text, "lost fault"));
        Assert.Contains("play fault", text);
        Assert.DoesNotContain("plain line", text);
    }

    [Fact]
    public void GameDataReadsTheShippedTablesAtBoot()
    {
        Host.Boot(false);
        // The list is zero-based, so index 2 is level 3, with star bands of 60, 80 and 92.
        conf.t_Level level = GameData.Instance.lvConfgs[2];
        Assert.Equal(6, GameData.Instance.lvConfgs.Count);
        Assert.Equal((3, "level_03", 60, 80, 92), (level.nID, level.strLineData, level.nOneStar, level.nTwoStar, level.nThreeStar));
        // Setting 1001's fVal2 of 340 matches the growth speed that the play tests assume.
        Assert.Equal(340f, GameData.Instance.GetSettingByID(1001).fVal2);
    }

    static XmlReadTool BuffTable(string writable)
    {
        // Both folders are changed, so the reader finds t_buff.xml in tests/Data and writes to the
        // test's writable folder.
        StandIn.SetFolders(Path.Combine(Host.FindAssets(), "..", "tests", "Data"), writable);
        object loader = null;
        XmlReadTool.Instance.InitEx("t_buff.xml", ref loader);
        return XmlReadTool.Instance;
    }

    [Theory]
    [InlineData("missing", 5, 5)]
    [InlineData("hits", 5, 5)]
    [InlineData("effect_binding", false, true)]
    public void AttributeReadsConvertOrFallBackToTheDefault(string attr, object def, object expected)
    {
        XmlReadTool tool = BuffTable(writable);
        // The type of the default picks the int or bool overload. The missing attribute and hits
        // both return the default 5, and effect_binding returns true rather than the default
        // false.
        object got = def is bool ? tool.GetAttribute(attr, (bool)def) : tool.GetAttribute(attr, (int)def);
        Assert.Equal(expected, got);
    }

    [Fact]
    public void BuffRowsFillFromTheTableAndANonIntegerIdStopsItsRow()
    {
        XmlReadTool tool = BuffTable(writable);
        // One XBuff is filled for each row index reported by GetCount.
        XBuff[] rows = Enumerable.Range(0, tool.GetCount()).Select(i => { XBuff b = new XBuff(); b.Init(tool, i); return b; }).ToArray();
        Assert.Equal(2, rows.Length);
        XBuff r = rows[0];
        Assert.Equal((7, 12, 2, "0,1", 2.5f, 0, 0), (r.id, r.buff_name_id, r.effect_binding, r.effect_shift, r.buff_time, r.hits, r.remove_skill));
        // Row 1's id "b8" is not an integer, so id and the buff_name_id after it stay 0.
        Assert.Equal(("b8", 0, 0), (rows[1]._id, rows[1].id, rows[1].buff_name_id));
    }

    [Fact]
    public void ReadsWithNoRowOrPastTheRowsGiveEmptyAndKeepTheSelectedRow()
    {
        XmlReadTool tool = BuffTable(writable);
        // No row matches "99", so the value read after it is 0.
        tool.Find("99");
        Assert.Equal(0, tool.GetValue<int>());
        XmlRead read = new XmlRead();
        // Before Init and Load there is no data, so the read gives an empty string.
        Assert.Equal(string.Empty, read.GetMultiPropertyValue("buff_id"));
        read.Init("t_buff.xml");
        Assert.True(read.Load());
        read.Read("root/item");
        Assert.Equal("b8", read.GetMultiPropertyValue("buff_id", 1));
        // Index 2 is past the table's two rows and gives an empty string.
        Assert.Equal(string.Empty, read.GetMultiPropertyValue("buff_id", 2));
        // Row 1 is still selected after the read past the end, so this read returns b8.
        Assert.Equal("b8", read.GetSinglePropertyValue("buff_id"));
    }

    [Fact]
    public void FpsCounterMeasuresFramesPerPeriodAndProfilerGivesMegabytes()
    {
        EFPSCounter fps = EFPSCounter.Create(0.5f);
        // The first 0.01 s step and update come before the counted frames.
        StandIn.Step(0.01f);
        fps.Update();
        for (int i = 0; i < 30; i++)
        {
            StandIn.Step(Host.Frame);
            fps.Update();
        }
        // 30 frames of 1/30 s make one second, which reads as 30 FPS.
        Assert.Equal(30, fps.currentFPS);
        GCProfiler gc = new GCProfiler();
        // Sizes are in megabytes (bytes >> 20). A margin of one is allowed because allocations
        // between the two calls can move the total.
        Assert.InRange(gc.get_used_size(), (GC.GetTotalMemory(false) >> 20) - 1, (GC.GetTotalMemory(false) >> 20) + 1);
        Assert.Equal(GC.GetGCMemoryInfo().HeapSizeBytes >> 20, gc.get_heap_size());
    }

    [Fact]
    public void DottedLinesTakePointsAndScrollTenTimesASecond()
    {
        GameObject go = new GameObject("line");
        LineRenderer lr = go.AddComponent<LineRenderer>();
        CDottedLine line = go.AddComponent<CDottedLine>();
        go.AddComponent<ShaderMove>().VerticalSpeed = 3;
        Image img = new GameObject("ui").AddComponent<Image>();
        CUIDottedLine ui = img.gameObject.AddComponent<CUIDottedLine>();
        line.SetPositions(new Vector3[5]);
        // The second call replaces the five points: the renderer ends with exactly these two.
        line.SetPositions(new[] { Vector3.one, Vector3.up });
        ui.SetUVXSpeed(3);
        Do("wait 1");
        Assert.Equal(new[] { Vector3.one, Vector3.up }, new[] { lr.GetPosition(0), lr.GetPosition(1) });
        Assert.Equal(2, lr.positionCount);
        // ten moves of 0.1 s at speed 3
        Assert.Equal(-3f, lr.material.GetTextureOffset("_MainTex").x, 3);
        Assert.Equal(-3f, img.material.GetTextureOffset("_MainTex").x, 3);
    }

    [Theory]
    [InlineData("LoadFromFile")]
    [InlineData("LoadFromFileAsync")]
    [InlineData("LoadFromMemory")]
    [InlineData("LoadFromMemoryAsync")]
    public void EachLoadWayReadsTheVideoBundleFromTheWritablePath(string way)
    {
        GameObject go = new GameObject("LoadTest");
        go.AddComponent<LoadTest>();
        // SendMessage calls the LoadTest method with this name, and from the default folders it
        // logs no exception.
        go.SendMessage(way);
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
        StandIn.SetFolders(writable, writable);
        go.SendMessage(way);
        // Once both folders are the empty writable one, each way fails, and the exception names
        // the video bundle under writable/AssetBundles.
        Assert.Contains(log, l => l.StartsWith("Exception") && l.Contains(writable + "/AssetBundles/assets.bundle.prefabs.ui.canvas_video.prefab.ab"));
    }

    // A line of one point has nothing to fold: its draw finishes, and the next draw runs.
    [Fact]
    public void PolygonLineOfOnePointFinishesAndTheNextDrawRuns()
    {
        SkipGuide();
        Host.Boot(false);
        GameObject joint = new GameObject("joint");
        joint.AddComponent<JointPoint>();
        PolygonLine line = new GameObject("line").AddComponent<PolygonLine>();
        line.JointPointPrefab = joint;
        line.LineRoot = line.transform;
        // The line is wired by hand: joint prefab, root and renderer, with no scene setup.
        line.lineRenderer = line.gameObject.AddComponent<LineRenderer>();
        int done = 0;
        line.onComplete += () => done++;
        foreach (Vector3[] points in new[] { new[] { Vector3.zero }, new[] { Vector3.zero, new Vector3(100, 0, 0) } })
        {
            line.PointGroup = points;
            line.InitLine();
            line.DoDraw();
            Do("wait 2");
        }
        // Both draws finish: the one-point draw, then the two-point draw, whose end reaches (100,
        // 0, 0).
        Assert.Equal(2, done);
        Assert.True((line.lineRenderer.GetPosition(1) - new Vector3(100, 0, 0)).magnitude < 0.01f);
    }

    [Fact]
    public void OnlyPositiveStatusesSucceedAndPolygonLineIsTheScenesOneElseANewOne()
    {
        // Success counts as success, and a status of 0 does not.
        Assert.Equal(new[] { true, false }, new[] { ResponseStatus.Success, (ResponseStatus)0 }.Select(CommonTypesUtil.StatusIsSuccess));
        PolygonLine scene = new GameObject("line").AddComponent<PolygonLine>();
        Assert.Same(scene, PolygonLine.Instance);
        UnityEngine.Object.Destroy(scene.gameObject);
        // One frame passes so the destroyed object is gone before Instance is asked again.
        StandIn.Step(Host.Frame);
        PolygonLine made = PolygonLine.Instance;
        // With no line in the scene, Instance makes one with this name and returns that same one
        // from then on.
        Assert.Equal("Singleton of PolygonLine", made.name);
        Assert.Same(made, PolygonLine.Instance);
    }
}
