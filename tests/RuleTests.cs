/*
 * Checks that UIPlay.GetPoints cuts level 1's outline between two distances. It returns the point
 * at the start distance, the corners in between and the point at the end distance. A range past
 * the outline's end gives nothing.
 */
using System.Linq;
using Xunit;

public class RuleTests : GameTest
{
    /// <summary>
    /// 0 to 450 returns the start, the corner at 300 and the point 150 along the top edge. 450 to
    /// 750 passes the corner at 600. 1300 is past the 1200 outline.
    /// </summary>
    [Theory]
    [InlineData(0, 450, "-150,-150 -150,150 0,150")]
    [InlineData(450, 750, "0,150 150,150 150,0")]
    [InlineData(1300, 1400, "")]
    public void GetPointsCutsTheOutline(float start, float end, string expected)
    {
        CLineData data = CLineData.LoadData("LineData/level_01_1.json");
        Assert.Equal(expected, string.Join(" ", UIPlay.GetPoints(data, start, end).Select(p => p.x + "," + p.y)));
    }
}
