/*
 * Protobuf-serialized notice entry holding the title, content, attachment string, type,
 * exclusivity and level values, read and delete flags, and a roleid list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 公告列表，类型为0会显示在首页垃圾邮件，不为0则依据类型来判断删除,
/// 公告列表应存个list能支持查询，方便处理数字红点
/// </summary>
[ProtoContract]
public class NoticeConfig:ConfigBaseItem
{
    [ProtoMember(2)]
    public String Title { get; set; } //通知标题

    [ProtoMember(3)]
    public String Content { get; set; } //通知内容

    [ProtoMember(4)]
    public String Name { get; set; } //名称

    [ProtoMember(5)]
    public string GitSt { get; set; }//附件

    [ProtoMember(6)]
    public int Type { get; set; }//类型

    [ProtoMember(7)]
    public string ShowDay{ get; set; }//存储日期

    /// <summary>
    /// LastDay has no ProtoMember, so it is not serialized and is not restored when an entry is
    /// deserialized.
    /// </summary>
    public int LastDay { get; set; }//公告剩余天数  每天减一次

    [ProtoMember(8)]
    public bool IsRead { get; set; }//是否读取过

    [ProtoMember(9)]
    public int IsOwnType { get; set; }//专属类型名词：0全行业 大于0为专属

    [ProtoMember(10)]
    public int IsNum { get; set; } //专属玩家等级

    [ProtoMember(11)]
    public List<String> roleid;//标记：次类型系统推送后加入roleid控制

    [ProtoMember(12)]
    public bool IsDel { get; set; }//系统限制删除，不显示，数据保留
}
