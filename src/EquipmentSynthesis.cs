/*
 * Protobuf message pairing a name with a list of equipment ids.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class EquipmentSynthesis
{
    [ProtoMember(1)]
    public string Name;
    [ProtoMember(2)]
    public List<string> EquipmentId;
}
