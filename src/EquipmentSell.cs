/*
 * Protobuf message carrying a single equipment id at field 1.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class EquipmentSell
{
    [ProtoMember(1)]
    public string EquipmentId;
}
