// 任务类型
public enum TaskType
{
    /// <summary>
    /// Values are set explicitly, so reordering members keeps their numbers.
    /// </summary>
    Main = 0,
    Everyday = 1,
    Achieve = 2,
    Activity = 3,
}
