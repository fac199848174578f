/*
 * Protobuf row: a guild Level, NeedExp and MaxMermberCount.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SociatyLevelConfig
{
    [ProtoMember(1)]
    public int Level;
    [ProtoMember(2)]
    public double NeedExp;
    [ProtoMember(3)]
    public int MaxMermberCount;
}
