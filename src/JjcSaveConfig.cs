using System;
using ProtoBuf;

/// <summary>
/// 竞技场存储数据
/// </summary>
[ProtoContract]
public class JjcSaveConfig
{
    /// <summary>
    /// One arena record. winNum and jjcScore are per-day totals, so resetting them each day is left
    /// to code that reads BeginTime.
    /// </summary>
    [ProtoMember(1)]
    public string mRoleID;

    [ProtoMember(2)]
    public string thisRoleID;

    /// <summary>
    /// 今天胜场数
    /// </summary>
    [ProtoMember(3)]
    public int winNum;

    /// <summary>
    /// 获胜时
    /// </summary>
    [ProtoMember(4)]
    public int Revenge;

    /// <summary>
    /// 对手昵称
    /// </summary>
    [ProtoMember(5)]
    public string Nick;

    /// <summary>
    /// 时间
    /// </summary>
    [ProtoMember(6)]
    public DateTime BeginTime;


    /// <summary>
    /// 今天获得的分数
    /// </summary>
    [ProtoMember(7)]
    public int jjcScore;
}
