/*
 * Protobuf result of a cleared stage: chapter, stage, stars, count and a teammate id.
 */
using ProtoBuf;

[ProtoContract]
public class WinInfo
{
    [ProtoMember(1)]
    public int Chapter;
    [ProtoMember(2)]
    public int Stage;
    [ProtoMember(3)]
    public int Star;
    [ProtoMember(4)]
    public int Count;

    [ProtoMember(6)]
    public string TeamerId;
}
