/*
 * Protobuf-serialised assist skill row with a name, a description and an integer value list. The
 * constructor creates the list, so it is non-null even when the row carries no values.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class AssistSkillConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public string Desc;

    [ProtoMember(4)]
    public List<int> Values;

    public AssistSkillConfig()
    {
        Values = new List<int>();
    }
}
