/*
 * Task row whose string fields are parsed on demand: Premisest into a cached TaskPermitConfig and
 * TypeSt into a TaskType value.
 */
using System;
using ProtoBuf;
using System.Diagnostics;

/// <summary>
/// 任务ConfigID
/// </summary>
[ProtoContract]
public class TaskTableConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name { get; set; }

    [ProtoMember(3)]
    public string Describe { get; set; }

    /// <summary>
    /// eg 600050;600101;2;5-10,
    /// </summary>
    [ProtoMember(4)]
    public string Premisest { get; set; }
    [ProtoMember(5)]
    public string Reward { get; set; }

    [ProtoMember(8)]
    public string TypeSt { get; set; }

    [ProtoMember(10)]
    public string CycleSt;

    [ProtoMember(16)]
    public int RewardIcon;

    #region 解析后，不需要保存的属性
    private TaskPermitConfig taskPermt;
    /// <summary>
    /// Parsed once, on first read. Later changes to Premisest are not picked up, and Clone shares
    /// the parsed object.
    /// </summary>
    public TaskPermitConfig Taskpermit
    {
        get
        {
            if (taskPermt == null)
            {
                taskPermt = new TaskPermitConfig(Premisest);
            }
            return taskPermt;
        }
    }

    /// <summary>
    /// Both the main-line and side-line labels map to TaskType.Main; any other label throws.
    /// </summary>
    public int Type
    {
        get
        {
            switch (TypeSt)
            {
                case "主线任务":
                    return (int)TaskType.Main;
                case "每日任务":
                    return (int)TaskType.Everyday;
                case "成就任务":
                    return (int)TaskType.Achieve;
                case "活动任务":
                    return (int)TaskType.Activity;
                case "支线任务":
                    return (int)TaskType.Main;
                default:
                    throw new Exception("出现未处理的任务类型");
            }
        }
    }

    #endregion

    /// <summary>
    /// Shallow copy.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
