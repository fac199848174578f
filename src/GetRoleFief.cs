/*
 * Protobuf contract with no logic: a Role, a RoleFiefConfig, a HarvestConfig Reward, and the ints
 * Coin and Num.
 */
using ProtoBuf;

[ProtoContract]
public class GetRoleFief
{
    [ProtoMember(1)]
    public Role role;

    [ProtoMember(2)]
    public RoleFiefConfig RoleFief;

    [ProtoMember(3)]
    public HarvestConfig Reward;

    [ProtoMember(4)]
    public int Coin;

    [ProtoMember(5)]
    public int Num;
}
