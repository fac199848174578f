/*
 * Protobuf contract pairing a GuideAction string with its GuideNum string.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SaveGuideNum
{
    [ProtoMember(1)]
    public string GuideAction;
    [ProtoMember(2)]
    public string GuideNum;
}
