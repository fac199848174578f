/*
 * Protobuf contract holding MaxItemRole and the list DrawShowStr.
 */
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 公会抽奖的中奖名单
/// </summary>
[ProtoContract]
public class SociatyDrawShowConfig
{
    [ProtoMember(1)]
    public string MaxItemRole;

    [ProtoMember(2)]
    public List<string> DrawShowStr;
}
