/*
 * Protobuf row for one level, with lists of level-up experience, sacrifice experience and level-up
 * cost.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
[ProtoContract]
public class LevelDataConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public int Level;

    [ProtoMember(3)]
    public List<int> LevelUpExp;

    [ProtoMember(4)]
    public List<int> SacrificeExp;

    [ProtoMember(5)]
    public List<int> LevelUpCost;
}
