// 武将卡排序方式
public enum HeroCardSortType
{
    /// <summary>
    /// CollectTime is 0, the default of an unset HeroCardSortType.
    /// </summary>
    CollectTime,
    Country,
    Quality,
    Career,
    Fight,
    Attack,
    Attack2,
    Hp,
    Level,
    Leader,
    Star,
    Upload,
    镶嵌,
}
