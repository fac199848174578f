/*
 * Protobuf-net config row holding a VIP level's values. Each field's wire number is fixed by its
 * ProtoMember tag, not by its position in the class.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class VIPConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public int TotalVIPExp;
    [ProtoMember(3)]
    public int AddVipExp;
    [ProtoMember(4)]
    public string VipDesc;
    [ProtoMember(5)]
    public int InproveMaxFatigue;
    [ProtoMember(6)]
    public int AddLeadership;
    [ProtoMember(7)]
    public int MaxFriends;
}
