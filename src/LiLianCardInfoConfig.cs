/*
 * Protobuf contract of table fields with no logic: a card id, HP, CD, a position and a skill flag.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class LiLianCardInfoConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Card_Id;
    [ProtoMember(3)]
    public int HP;
    [ProtoMember(4)]
    public float CD;
    [ProtoMember(5)]
    public int Position;
    [ProtoMember(6)]
    public bool UseSKill;
}
