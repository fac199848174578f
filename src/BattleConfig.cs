/*
 * Protobuf serializes the seat and both hero ids; the HeroConfig fields are not serialized.
 */
using ProtoBuf;

[ProtoContract]
public class BattleConfig
{
    [ProtoMember(1)]
    public int seat;

    [ProtoMember(2)]
    public string heroID;

    [ProtoMember(3)]
    public string subHeroID;

    public HeroConfig hero;

    public HeroConfig subHero;
}
