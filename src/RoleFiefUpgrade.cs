/*
 * Protobuf contract carrying two ints, Which and CoinOrDiamond.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class RoleFiefUpgrade
{
    [ProtoMember(1)]
    public int Which;
    [ProtoMember(2)]
    public int CoinOrDiamond;
}
