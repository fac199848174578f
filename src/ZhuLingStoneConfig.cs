/*
 * A protobuf-net config item that carries a name, a count and tip text as fields 2 to 4.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ZhuLingStoneConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public int Count;
    [ProtoMember(4)]
    public string ShowTips;
}
