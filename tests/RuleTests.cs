using System.Linq;
using Framework;
using LorviVo;
using UnityEngine.UI;
using Xunit;

public class RuleTests : GameTest
{
    [Theory]
    [InlineData(0, 450, "-150,-150 -150,150 0,150")]
    [InlineData(450, 750, "0,150 150,150 150,0")]
    [InlineData(1300, 1400, "")]
    public void GetPointsCutsTheOutline(float start, float end, string expected)
    {
        CLineData data = CLineData.LoadData("LineData/level_01_1.json");
        Assert.Equal(expected, string.Join(" ", UIPlay.GetPoints(data, start, end).Select(p => p.x + "," + p.y)));
    }

    [Fact]
    public void FormsHideAppearCloseUnderGuideOnTop()
    {
        SkipGuide();
        Host.Boot(false);
        CUIManager ui = CUIManager.Instance;
        CUIFrame main = ui.GetForm(CUIID.Canvas_Main), level = ui.OpenFormImme(CUIID.Canvas_Level);
        CUIFrame guide = ui.OpenFormImme(CUIID.Canvas_Guide), setting = ui.OpenFormImme(CUIID.Canvas_Setting, true);
        Assert.True(main.IsHided() && level.IsHided() && !level.gameObject.activeSelf);
        Assert.True(!guide.IsHided() && guide.GetSortingOrder() > setting.GetSortingOrder());
        CPlayerData.Instance.SetMaxPassLevel(1);
        CPlayerData.Instance.SetLvMaxStar(1, 2);
        setting.Close();
        Assert.True(level.gameObject.activeSelf && main.gameObject.activeSelf);
        Assert.Equal("2", Get<Text>("StarNum").text);
        ui.OpenFormImme(CUIID.Canvas_Play, false, true, true);
        Assert.True(main.IsClosed() && level.IsClosed() && guide.IsClosed());
    }
}
