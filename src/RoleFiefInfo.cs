/*
 * Protobuf contract for one plot's Leve and HarvestTime.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class RoleFiefInfo
{
    [ProtoMember(1)]
    public int Leve;

    [ProtoMember(2)]
    public DateTime HarvestTime;
}
