/*
 * Protobuf-serialized link-skill configuration: the card that triggers the skill, the skill name,
 * its effect type, a description and an integer Values list. LianXieSkillItemConfig declares no
 * members.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 联协技能
/// </summary>
[ProtoContract]
public class LianXieSkillConfig:ConfigBaseItem
{
	[ProtoMember(2)]
	public String CardName { get; set; } //发起联协的卡牌名称

	[ProtoMember(3)]
	public String SkillName { get; set; } //联协技能的名称

	[ProtoMember(4)]
    public String TargetHeroNameSt;       //目标英雄名称列表（在本类中没用到该成员）

	[ProtoMember(5)]
	public LianXieEffectType EffectType;//CUpPercent 生命上限提高百分比

	[ProtoMember(6)]
	public String Desc;

    [ProtoMember(7)]
    public List<int> Values { get; set; }
}

/// <summary>
/// 联协技能明细 NOLOG
/// </summary>
[ProtoContract]
public class LianXieSkillItemConfig
{
}
