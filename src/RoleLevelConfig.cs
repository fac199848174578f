/*
 * Protobuf row for one role Level with Exp, InPosition and EveryDayExp, numbered from 2.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class RoleLevelConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public int Level;
    [ProtoMember(3)]
    public int Exp;
    [ProtoMember(4)]
    public int InPosition;
    [ProtoMember(5)]
    public int EveryDayExp;
}
