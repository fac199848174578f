// 碎片排序方式
public enum DebrisCardSortType
{
    Count,
    Country,
    /// <summary>
    /// No sort case reads Quality; it falls through to the quality tie-break.
    /// </summary>
    Quality,
    Career,
    Fight,
}
