/*
 * Protobuf contract holding one list of ShowStr strings.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SociatyShowListConfig
{
    [ProtoMember(1)]
    public List<string> ShowStr;
}
