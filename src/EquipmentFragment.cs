/*
 * Protobuf record pairing an equipment fragment name with a count.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class EquipmentFragment
{
    [ProtoMember(1)]
    public string Name;
    [ProtoMember(2)]
    public int Count;
}
