/*
 * Protobuf contract with no logic: a player id, two nicks and their head cards, an insert date and
 * winNum.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class JjcLogConfig
{
    [ProtoMember(1)]
    public string FromPlayerId;

    [ProtoMember(2)]
    public string Nick;

    [ProtoMember(3)]
    public string ToNick;

    [ProtoMember(4)]
    public HeroSimpleConfig HeadCard;

    [ProtoMember(5)]
    public HeroSimpleConfig ToHeadCard;

    [ProtoMember(6)]
    public DateTime InsertDate;

    [ProtoMember(7)]
    public int winNum;
}
