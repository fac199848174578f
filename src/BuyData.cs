/*
 * Request body for a shop purchase: a shop type name plus chapter and stage.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class BuyData
{
    [ProtoMember(1)]
    public string BuyShopItemType;
    [ProtoMember(2)]
    public int chapter;
    [ProtoMember(3)]
    public int stage;
}
