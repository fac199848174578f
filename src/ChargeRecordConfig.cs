/*
 * Protobuf pair of counters: a buy count and a reward count.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ChargeRecordConfig
{
    [ProtoMember(1)]
    public int BuyCounts;
    [ProtoMember(2)]
    public int RewardCounts;
}
