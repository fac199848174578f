/*
 * Protobuf contract with no logic: a player id, a name, a talent level, three robbed amounts, a
 * FiefWaveConfig line-up and a HeroSimpleConfig list.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class FiefLogConfig
{
    [ProtoMember(1)]
    public string FromPlayerId;

    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public int TalentLevel;

    [ProtoMember(4)]
    public int RobbedCoin;

    [ProtoMember(5)]
    public int RobbedDiamond;

    [ProtoMember(6)]
    public int RobbedAnimal;

    [ProtoMember(7)]
    public FiefWaveConfig DefaultZhen;

    [ProtoMember(8)]
    public List<HeroSimpleConfig> Bag;
}
