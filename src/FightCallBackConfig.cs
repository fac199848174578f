/*
 * Protobuf contract with no logic: a drop message string and a RoleInfo.
 */
using ProtoBuf;

[ProtoContract]
public class FightCallBackConfig
{
    [ProtoMember(1)]
    public string DropMessage;

    [ProtoMember(2)]
    public RoleInfo RoleInfo;
}
