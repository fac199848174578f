/*
 * Protobuf config entry adding a Name at field 2 to ConfigBaseItem.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class EffectConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;
}
