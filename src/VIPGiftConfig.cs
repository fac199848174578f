/*
 * Protobuf-net config row for a VIP gift: its name, content text and two prices.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class VIPGiftConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public string Content;
    [ProtoMember(4)]
    public int Prices;
    [ProtoMember(5)]
    public int DiscountPrice;
}
