using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 公会基础
/// </summary>
[ProtoContract]
public class SociatyConfig : ConfigBaseItem
{
    /// <summary>
    /// 创建者的Id
    /// </summary>
    [ProtoMember(2)]
    public string CreaterId;

    /// <summary>
    /// 公会名称
    /// </summary>
    [ProtoMember(3)]
    public string Name;

    /// <summary>
    /// 口号
    /// </summary>
    [ProtoMember(4)]
    public string Slogan;

    /// <summary>
    /// 最大成员数量
    /// </summary>
    [ProtoMember(5)]
    public int MaxMember;

    /// <summary>
    /// 创建时间
    /// </summary>
    [ProtoMember(6)]
    public long CreateTime;

    /// <summary>
    /// 描述信息
    /// </summary>
    [ProtoMember(7)]
    public string Desc;

    /// <summary>
    /// 公会等级
    /// </summary>
    [ProtoMember(8)]
    public int Level;

    /// <summary>
    /// 图标
    /// </summary>
    [ProtoMember(9)]
    public string IcoInfo;

    /// <summary>
    /// 创建者的昵称
    /// </summary>
    [ProtoMember(10)]
    public string CreaterNick;

    /// <summary>
    /// 四天一次，今天被踢出的会长数量
    /// </summary>
    [ProtoMember(11)]
    public int RemovedMemberCount;

    /// <summary>
    /// 最后一次查询踢出会长成员的数量
    /// </summary>
    [ProtoMember(12)]
    public long LastGetRemoveCount;

    /// <summary>
    /// 当前公会的经验
    /// </summary>
    [ProtoMember(13)]
    public double Exp;

    /// <summary>
    /// 领取工资之后的公会金额
    /// </summary>
    [ProtoMember(14)]
    public double DrawCoin;

    /// <summary>
    /// 公会科技选项
    /// </summary>
    [ProtoMember(15)]
    public Dictionary<string, int> SociatyScience;

    /// <summary>
    /// 排名
    /// </summary>
    [ProtoMember(16)]
    public int Rank;

    /// <summary>
    /// 公会现有人数
    /// </summary>
    [ProtoMember(17)]
    public int CurCount;

    /// <summary>
    /// protobuf-net matches members by number, not name, so new fields need unused numbers above 18
    /// and existing numbers must not change.
    /// </summary>
    [ProtoMember(18)]
    public string RoomId;
}
