/*
 * Protobuf contract of a fragment's table fields. count and sortType have no ProtoMember, so they
 * are never serialized; count is set by FragmentSimpleConfig.SimpleToTotailFragment.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class FragmentConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public string CardsName;
    [ProtoMember(4)]
    public int CombineCount;
    [ProtoMember(5)]
    public int Quality;
    [ProtoMember(6)]
    public string ShowTips;
    [ProtoMember(7)]
    public List<string> DropFromList;

    public int count;
    public DebrisCardSortType sortType;
}
