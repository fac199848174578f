/*
 * Protobuf contract with no logic: roles keyed by rank, plus the ints OwnLevelRank and
 * OwnFightingRank.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class JjcRoleAndRank
{
    /// <summary>
    /// Rank to role.
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<int, JjcRole> RoleAndRank;

    [ProtoMember(2)]
    public int OwnLevelRank;

    [ProtoMember(3)]
    public int OwnFightingRank;
}
