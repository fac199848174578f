// 任务状态
public enum TaskTypeEnuem
{
    /// <summary>
    /// Members take implicit values 0 to 4 in declaration order, so reordering changes them.
    /// </summary>
    Normal,
    NoFinish,
    NewFinish,
    Finish,
    Rewarded,
}
