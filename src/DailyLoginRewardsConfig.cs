/*
 * Protobuf config row extending ConfigBaseItem with member tags 2 and 3.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class DailyLoginRewardsConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public int VipLevel;
    [ProtoMember(3)]
    public string RewardSt;
}
