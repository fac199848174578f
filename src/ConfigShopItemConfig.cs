using System.Collections.Generic;
using ProtoBuf;


/// <summary>
/// 商店列表配置
/// ShopItemType  -->   ShopItemType-->Shopitem
/// </summary>
[ProtoContract]
public class ShopItemListConfig : ConfigBaseItem
{
    /// <summary>
    /// Items are grouped twice by ShopItemType, first by outer type and then by inner type, before
    /// the item list.
    /// </summary>
    [ProtoMember(2)]
    public Dictionary<ShopItemType, Dictionary<ShopItemType, List<ShopItemConfig>>> ShopItemList;

    //商品item 最后刷新时间
    [ProtoMember(3)]
    public Dictionary<ShopItemType, long> LastGetNewItemTime;

    //商店刷新物品的奖励信息
    [ProtoMember(4)]
    public RewardConfig Reward;
}

/// <summary>
/// 商店物品的配置
/// </summary>
[ProtoContract]
public class ShopItemConfig : ConfigBaseItem
{
    /// <summary>
    /// 物品名称
    /// </summary>
    [ProtoMember(2)]
    public string ItemName;

    /// <summary>
    /// 至少上何等级
    /// </summary>
    [ProtoMember(3)]
    public int MinLevel;

    /// <summary>
    /// 商店的 类型大类
    /// </summary>
    [ProtoMember(4)]
    public ShopItemType ShopType;

    /// <summary>
    /// 商店的位置
    /// </summary>
    [ProtoMember(5)]
    public int Position;

    /// <summary>
    /// 物品的描述
    /// </summary>
    [ProtoMember(6)]
    public string ItemDesc;

    /// <summary>
    /// 物品的价格
    /// </summary>
    [ProtoMember(7)]
    public int Price;

    /// <summary>
    /// 商品的提示
    /// </summary>
    [ProtoMember(8)]
    public string ShowTips;

    /// <summary>
    /// 是否购买
    /// </summary>
    [ProtoMember(9)]
    public bool IsBuy;

    /// <summary>
    /// 物品品质
    /// </summary>
    [ProtoMember(10)]
    public int Quality;

    /// <summary>
    /// 类型数值
    /// </summary>
    [ProtoMember(11)]
    public int TNumber;
}
