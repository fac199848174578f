/*
 * Protobuf contract for a neutral fief's Type, Name, Production, ProductionLimit and Num, with
 * fields numbered 1 to 5 on the wire.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class NeutralFiefInfo
{
    [ProtoMember(1)]
    public int Type;
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public int Production;
    [ProtoMember(4)]
    public int ProductionLimit;
    [ProtoMember(5)]
    public int Num;
}
