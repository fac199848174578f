using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 40级完成发现新卡牌终结者配置
/// </summary>
[ProtoContract]
public class GetShaoDanReward1Config {
    /// <summary>
    /// The reward granted. Claim state lives in rewadlist, where 0 means no new card found and 1
    /// means a new card found.
    /// </summary>
    [ProtoMember(2)]
    public RewardConfig Rewards;

    /// <summary>
    /// 此处0 表示 没发现新卡牌，1表示发现新卡牌
    /// </summary>
    [ProtoMember(3)]
    public List<string> rewadlist;//记录领取状态

}
