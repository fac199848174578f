/*
 * Protobuf row pricing one way of getting a new card: a price and its unit, a hero name and the
 * acquisition type.
 */
using ProtoBuf;

[ProtoContract]
public class GetNewCardPriceConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public int Price;

    [ProtoMember(4)]
    public UnitType Unit;

    [ProtoMember(5)]
    public string HeroName;

    [ProtoMember(6)]
    public GetNewCardType NewCardType;
}
