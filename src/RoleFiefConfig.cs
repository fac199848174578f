/*
 * Protobuf contract for a role's fiefs: the per-plot state, the DefaultZhen wave setup, Num, a
 * protect flag and the time of the last plunder.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class RoleFiefConfig
{
    /// <summary>
    /// Plot number (1 to 6) to its state.
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<int, RoleFiefInfo> RoleFiefInfoDic;

    [ProtoMember(2)]
    public FiefWaveConfig DefaultZhen;

    [ProtoMember(3)]
    public int Num;

    [ProtoMember(4)]
    public bool IsProtect;

    [ProtoMember(5)]
    public DateTime LastPlunder;
}
