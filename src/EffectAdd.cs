/*
 * Protobuf message pairing an effect name with a numeric value.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class EffectAdd
{
    [ProtoMember(1)]
    public string AddEffect;
    [ProtoMember(2)]
    public double Value;
}
