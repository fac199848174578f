/*
 * Protobuf row giving the coin cost for one skill level.
 */
using ProtoBuf;

/// <summary>
/// 技能等级配置
/// </summary>
[ProtoContract]
public class SkillLevelConfig:ConfigBaseItem
{
    [ProtoMember(2)]
    public int Level;

    [ProtoMember(3)]
    public int Coin;
}
