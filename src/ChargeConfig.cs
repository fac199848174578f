/*
 * Protobuf row for one charge offer: name, money and diamond amounts, first-gift flag and gift
 * count, item text and icon, show type and first text.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ChargeConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public int money;
    [ProtoMember(4)]
    public int diamond;
    [ProtoMember(5)]
    public int IsFirstGift;
    [ProtoMember(6)]
    public int GiftCount;
    [ProtoMember(7)]
    public string ItemInfo;
    [ProtoMember(8)]
    public string ItemIco;
    [ProtoMember(9)]
    public int ShowType;
    [ProtoMember(10)]
    public string FirstDes;
}
