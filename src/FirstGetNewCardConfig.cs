/*
 * Protobuf contract with no logic: a card id, a hero name, min and max quality ints, and a
 * description.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class FirstGetNewCardConfig
{
    [ProtoMember(1)]
    public string CardId;
    [ProtoMember(2)]
    public string HeroName;
    [ProtoMember(3)]
    public int MinQuality;
    [ProtoMember(4)]
    public int MaxQuality;
    [ProtoMember(5)]
    public string Des;
}
