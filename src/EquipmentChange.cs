/*
 * Protobuf message holding an equipment id and a hero id.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class EquipmentChange
{
    [ProtoMember(1)]
    public string EquipmentId;
    [ProtoMember(2)]
    public string HeroId;
}
