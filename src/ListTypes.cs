// 排行榜类型
public enum ListTypes
{
    /// <summary>
    /// Level is 0, the default of an unset ListTypes.
    /// </summary>
    Level,
    Fighting,
    jjcRank,
}
