using ProtoBuf;

/// <summary>
/// 与hero死亡等 有耦合关系
/// 卡片进化所消耗的配置
/// </summary>
[ProtoContract]
public class EvolveCardCostConfig : ConfigBaseItem {
    /// <summary>
    /// Coin cost of one card evolution.
    /// </summary>
    [ProtoMember(2)]
    public int Coin;

}
