/*
 * Protobuf row for a hero's kill skill: display text, cooldown, passive flag, release mode, two
 * values, a method coefficient and effect names.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SkillKillConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;

    //品质
    [ProtoMember(3)]
    public int Quality;

    //技能名称
    [ProtoMember(4)]
    public string SkillName;

    //冷却 CD
    [ProtoMember(5)]
    public int SkillCD;

    //技能类型
    [ProtoMember(6)]
    public int IsBeiDongSkill;

    //技能释放模式
    [ProtoMember(7)]
    public int SkillType;

    //目标类型
    [ProtoMember(8)]
    public int SkillTargetType;

    //描述
    [ProtoMember(9)]
    public string Desc;

    [ProtoMember(10)]
    public int Value1;

    [ProtoMember(11)]
    public int Value2;

    /// <summary>
    /// HeroConfig multiplies this by the hero's computed Method and rounds the result to give the
    /// third skill-kill value.
    /// </summary>
    [ProtoMember(12)]
    public double StrongCoefficientMethod;

    [ProtoMember(13)]
    public string LevelDesc;

    [ProtoMember(14)]
    public List<string> SkillEffect;
    
    /// <summary>
    /// Keeps SkillEffect non-null after deserialising a row without effects.
    /// </summary>
    public SkillKillConfig()
    {
        SkillEffect = new List<string>();
    }
}
