/*
 * Describes one turntable entry for protobuf: name, integer chance, description, open and end
 * times stored as text, and integer show and style values.
 */
using ProtoBuf;


[ProtoContract]
public partial class TurntableConfig : ConfigBaseItem
{
   
    [ProtoMember(2)]
    public string Name { get; set; }

    [ProtoMember(3)]
    public int Chance { get; set; }

    [ProtoMember(4)]
    public string ItemDesc { get; set; }

    [ProtoMember(5)]
    public string OpenTime { get; set; }

    [ProtoMember(6)]
    public string EndTime { get; set; }

    [ProtoMember(7)]
    public int IsShow { get; set; }

    [ProtoMember(8)]
    public int style { get; set; }
}
