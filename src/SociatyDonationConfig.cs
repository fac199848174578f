/*
 * Protobuf config row for one donation Type, with UseCount, GetContributionExp and GetSociatyExp.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SociatyDonationConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public SociatyDonationType Type;
    [ProtoMember(3)]
    public int UseCount;
    [ProtoMember(4)]
    public int GetContributionExp;
    [ProtoMember(5)]
    public int GetSociatyExp;
}
