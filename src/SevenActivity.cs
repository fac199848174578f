/*
 * Protobuf contract for one entry: its Index, Title and rewardStr.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SevenActivity
{
    [ProtoMember(1)]
    public int Index;
    [ProtoMember(2)]
    public string Title;
    [ProtoMember(3)]
    public string rewardStr;
}
