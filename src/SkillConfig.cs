/*
 * Base protobuf contract for captain and vice skills, with name, quality, target type, description
 * and two values.
 */
using UnityEngine;
using ProtoBuf;

/// <summary>
/// Tags 101 and 105 identify the subtype in serialised data, so renumbering them breaks reading
/// existing data.
/// </summary>
[ProtoContract]
[ProtoInclude(105, typeof(SkillViceConfig))]
[ProtoInclude(101, typeof(SkillCaptainConfig))]
public class SkillConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;

    //品质
    [ProtoMember(3)]
    public int Quality;

    [ProtoMember(4)]
    public int SkillViceId;

    //目标类型
    [ProtoMember(5)]
    public int SkillTargetType;

    //描述
    [ProtoMember(6)]
    public string Desc;

    [ProtoMember(7)]
    public int Value1;

    [ProtoMember(8)]
    public int Value2;
}
