/// <summary>
/// Grades of a try, in UIPlay.strWords order; from eOneStar up it is a win.
/// </summary>
public enum enGameResultType
{
    eNone,
    eFail,
    eTooLong,
    eOneStar,
    eTwoStar,
    eThreeStar,
    ePerfect,
}
