using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 各种奖励的存储
/// </summary>
[ProtoContract]
public class RewardConfig
{
    /// <summary>
    /// 服务器给的时间如果达不到合规要求，会把此时间强制刷回来
    /// </summary>
    [ProtoMember(16)]
    public DateTime Time { get; set; }
    /// <summary>
    /// 角色偏向的配置信息
    /// </summary>
    [ProtoMember(2)]
    public RoleInfo roleInfo;

    /// <summary>
    /// 卡牌奖励
    /// </summary>
    [ProtoMember(3)]
    public List<HeroSimpleConfig> RewardCards;

    /// <summary>
    /// 碎片奖励
    /// </summary>
    [ProtoMember(4)]
    public List<FragmentSimpleConfig> RewardFragments;

    /// <summary>
    /// 当前的任务队列
    /// </summary>
    [ProtoMember(5)]
    public RoleTaskConfig CurrTasks;

    /// <summary>
    /// 地图奖励选择的表示
    /// </summary>
    [ProtoMember(6)]
    public string Message;

    /// <summary>
    /// 功能奖励
    /// </summary>
    [ProtoMember(7)]
    public Dictionary<LimitIdEum, int> LimitDic;

    /// <summary>
    /// 六等注灵石奖励
    /// </summary>
    [ProtoMember(10)]
    public List<ZhuLingStoneConfig> ZhuLingStoneList;

    /// <summary>
    /// 获得注灵石之后的
    /// </summary>
    [ProtoMember(11)]
    public List<ZhuLingStoneConfig> ZhuLingStoneListAfter;

    /// <summary>
    /// 公告5星雇佣的名字
    /// </summary>
    [ProtoMember(12)]
    public string Win5Str;

    /// <summary>
    /// 七日任务
    /// </summary>
    [ProtoMember(13)]
    public RoleSevenTask SevenTask;

    /// <summary>
    /// 装备列表
    /// </summary>
    [ProtoMember(14)]
    public List<EquipmentBag> EquipmentBagList;

    /// <summary>
    /// 装备碎片列表
    /// </summary>
    [ProtoMember(15)]
    public List<EquipmentFragment> EquipmentFragmentList;
}
