/*
 * Protobuf contract for a card's fixed base data: name, int codes for country, character, sex and
 * hero type, display text, and starting stats. Each ProtoMember number is the field's tag in
 * encoded data, so it must stay stable.
 */
using ProtoBuf;

[ProtoContract]
public class CardsBaseDataConfig
{
    [ProtoMember(1)]
    public string Name { get; set; }

    [ProtoMember(2)]
    public int Country { get; set; }

    [ProtoMember(3)]
    public int Character { get; set; }

    [ProtoMember(4)]
    public int Sex { get; set; }

    [ProtoMember(5)]
    public int HeroType { get; set; }

    [ProtoMember(6)]
    public int ShowValue { get; set; }

    [ProtoMember(7)]
    public string ShowTips { get; set; }

    [ProtoMember(8)]
    public string HeroQuotations { get; set; }

    [ProtoMember(9)]
    public int ZhuLingShow { get; set; }

    /// <summary>
    /// The three Init stats are doubles, unlike the int fields above.
    /// </summary>
    [ProtoMember(10)]
    public double AttackInit { get; set; }

    [ProtoMember(11)]
    public double DefenseInit { get; set; }

    [ProtoMember(12)]
    public double MethodInit { get; set; }
}
