/*
 * Talent row with its coin and SP cost and a list of stat bonuses, which GetAddEffect turns into
 * an AddEffectConfig.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Reflection;

/// <summary>
/// 天赋配置
/// </summary>
[ProtoContract]
public class TalentConfig:ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public int Coin;

    [ProtoMember(4)]
    public int SP;

    [ProtoMember(5)]
    public List<EffectAdd> EffectAddList;

    public TalentConfig()
    {
        EffectAddList=new List<EffectAdd>();
    }

    /// <summary>
    /// Sets the AddEffectConfig field named by each entry's AddEffect via reflection. A repeated
    /// name overwrites the earlier value, and a name with no public field throws.
    /// </summary>
    public AddEffectConfig GetAddEffect()
    {
        AddEffectConfig ret = new AddEffectConfig();
        Type t = ret.GetType();

        foreach (var item in EffectAddList)
        {
            t.GetField(item.AddEffect.ToString()).SetValue(ret, item.Value);
        }
        return ret;
    }
}
