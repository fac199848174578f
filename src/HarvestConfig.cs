/*
 * Protobuf contract with no logic: three harvest amounts plus the current RoleFiefInfo and
 * CountyFiefInfo.
 */
using ProtoBuf;

[ProtoContract]
public class HarvestConfig
{
    [ProtoMember(1)]
    public int HarvestCoin;

    [ProtoMember(2)]
    public int HarvestDiamond;

    [ProtoMember(3)]
    public int HarvestAnimal;

    [ProtoMember(4)]
    public RoleFiefInfo CurRoleFiefInfo;

    [ProtoMember(5)]
    public CountyFiefInfo CurCountyFiefInfo;
}
