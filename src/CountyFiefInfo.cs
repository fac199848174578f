/*
 * Protobuf record of a fief holder and its state, with tags 1 to 6 in declaration order.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class CountyFiefInfo
{
    [ProtoMember(1)]
    public string Name;

    [ProtoMember(2)]
    public int Level;

    [ProtoMember(3)]
    public string PlayerId;

    [ProtoMember(4)]
    public Role role;

    [ProtoMember(5)]
    public FiefWaveConfig DefaultZhen;

    [ProtoMember(6)]
    public DateTime HarvestTime;
}
