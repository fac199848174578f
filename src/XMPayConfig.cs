/*
 * Protobuf payment record: role id, integer amount, pay time as text, and a used flag.
 */
using ProtoBuf;

/// <summary>
/// 其他平台支付记录
/// </summary>
[ProtoContract]
public partial class XMPayConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string RoleId;
    [ProtoMember(3)]
    public int Money;
    [ProtoMember(4)]
    public string PayTime;
    [ProtoMember(5)]
    public bool IsUse;
}
