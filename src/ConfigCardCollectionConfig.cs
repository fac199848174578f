using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 卡牌收集框配置
/// </summary>
[ProtoContract]
public class CardCollectionConfig:ConfigBaseItem
{
    /// <summary>
    /// 卡牌收集列表
    /// </summary>
    [ProtoMember(2)]
    public List<CardItemConfig> Cards;
}


/// <summary>
/// 卡牌收集配置表中的卡片项目
/// </summary>
[ProtoContract]
public class CardItemConfig:ConfigBaseItem
{
    /// <summary>
    /// 如果为空的话显示为黑色
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 星级
    /// </summary>
    [ProtoMember(3)]
    public int Quality;

    /// <summary>
    /// 卡片的状态 (1:已获得 0:非洲得)
    /// </summary>
    [ProtoMember(4)]
    public int CardSeen;

    /// <summary>
    /// 显示顺序
    /// </summary>
    [ProtoMember(5)]
    public int Order;

    /// <summary>
    /// 是否显示
    /// </summary>
    [ProtoMember(6)]
    public int IsShow;
}
