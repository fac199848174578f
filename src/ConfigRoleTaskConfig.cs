using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 玩家任务列表数据
/// </summary>
[ProtoContract]
public class RoleTaskConfig
{
    /// <summary>
    /// 任务id和任务列表item的对应关系表
    /// </summary>
    [ProtoMember(3)]
    public Dictionary<int, List<TaskSimpleConfig>> CurrTaskList;
}

/// <summary>
/// Progress entry for one task: CurrentCount accumulates toward the goal, and IsFinish holds its
/// completion state.
/// </summary>
[ProtoContract]
public class TaskSimpleConfig:ConfigBaseItem
{
    /// <summary>
    /// 当前正在累积的进度
    /// </summary>
    [ProtoMember(2)]
    public int CurrentCount;

    /// <summary>
    /// 当前任务的完成情况
    /// </summary>
    [ProtoMember(3)]
    public TaskTypeEnuem IsFinish;
}
