// 品质
public enum QualityType
{
    /// <summary>
    /// Values are fixed at 4 and 5 rather than counted from 0.
    /// </summary>
    PURPLE = 4,
    ORANGE = 5,
}
