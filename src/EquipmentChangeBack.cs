/*
 * Protobuf reply to an equipment change: a head id, the old and new equipment, and the equipment
 * in use by slot.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class EquipmentChangeBack
{
    [ProtoMember(1)]
    public string HeadId;

    [ProtoMember(2)]
    public EquipmentBag OldEquipment;

    [ProtoMember(3)]
    public EquipmentBag NewEquipment;

    [ProtoMember(4)]
    public Dictionary<EquipmentType, EquipmentUse> UseEquipment;
}
