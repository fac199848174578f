/*
 * Links a role name to a turntable name for protobuf.
 */
using ProtoBuf;


[ProtoContract]
public partial class TurntableUserConfig : ConfigBaseItem
{
   
    [ProtoMember(2)]
    public string RoleName { get; set; }

    [ProtoMember(3)]
    public string TurntableName { get; set; }
}
