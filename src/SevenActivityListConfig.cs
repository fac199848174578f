/*
 * Protobuf config row with Name, Desc, CreateDay and its list of SevenActivity entries, numbered
 * from 2.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SevenActivityListConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public string Desc;
    [ProtoMember(4)]
    public int CreateDay;
    [ProtoMember(5)]
    public List<SevenActivity> ActivityList;
}
