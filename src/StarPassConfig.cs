/*
 * Chapter star reward rows: a required condition and rewards, each a reward string paired with a
 * VIP level.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class StarPasssConfig:ConfigBaseItem
{
    [ProtoMember(2)]
    public int Chapter;

    [ProtoMember(3)]
    public List<StarRewardWithVip> Rewards;

    [ProtoMember(4)]
    public int Condition;
}

[ProtoContract]
public class StarRewardWithVip
{
    [ProtoMember(2)]
    public string Rewardst;

    [ProtoMember(3)]
    public int VipLevel;
}
