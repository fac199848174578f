/*
 * Holds protobuf-serialized equipment definitions and turns each one's effect list into an
 * AddEffectConfig by reflection. EquipmentConfig.GetAddEffect walks EffectAddList and sets the
 * AddEffectConfig field whose name matches each entry's AddEffect text to that entry's Value.
 * EquipmentUse stores only an id and a Name, and reaches the full definition by looking the Name
 * up in DataReader.equipmentNameDic. The count, fragment and bagList fields carry no ProtoMember
 * tag.
 */
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using System;


[ProtoContract]
public partial class EquipmentConfig : ConfigBaseItem
{
       [ProtoMember(2)]
        public string Name;
    

       [ProtoMember(3)]
        public int EquipmentQuality;

       [ProtoMember(4)]
        public EquipmentType EquipmentType;

       [ProtoMember(5)]
        public List<SyntheticMaterial> SyntheticMaterialList;

       [ProtoMember(6)]
        public List<EffectAdd> EffectAddList;

       [ProtoMember(7)]
       public string Desc;//描述

       [ProtoMember(8)]
       public int Coin;

       [ProtoMember(9)]
       public int Character;//装备特性，0为普通，1为自身生命换装备伤害

       [ProtoMember(10)]
       public string Order;


       [ProtoMember(11)]
       public List<string> DropFromList = new List<string>();

       [ProtoMember(12)]
       public IsFragment IsFragment;

       [ProtoMember(13)]
       public int CombineCount;

       [ProtoMember(14)]
       public List<string> FragmentDropFromList = new List<string>();

       public int count = 0;
       public EquipmentFragment fragment;

       public List<EquipmentBag> bagList;

    /// <summary>
    /// Creating both lists here lets GetAddEffect loop over EffectAddList even when no entries were
    /// ever set.
    /// </summary>
    public EquipmentConfig()
    {
        SyntheticMaterialList = new List<SyntheticMaterial>();
        EffectAddList = new List<EffectAdd>();
    }

    public AddEffectConfig GetAddEffect()
    {
        AddEffectConfig cfg = new AddEffectConfig();
        Type type = cfg.GetType();
        foreach (EffectAdd s in EffectAddList)
        {
            // GetField returns null when no public field matches the name, and SetValue then
            // throws. Value must also fit the field's type. If an effect appears twice, the later
            // entry overwrites the earlier one.
            type.GetField(s.AddEffect.ToString()).SetValue(cfg, s.Value);
        }
        return cfg;
    }
}
[ProtoContract]
public partial class SyntheticMaterial
{
    [ProtoMember(1)]
    public string Material;

    [ProtoMember(2)]
    public int Count;
}
//装备使用对象
[ProtoContract]
public partial class EquipmentUse
{
    [ProtoMember(1)]
    public string id;//装备实力id
    [ProtoMember(2)]
    public string Name;//装备名字
    /// <summary>
    /// 空构造函数
    /// </summary>
    public EquipmentUse()
    {
    }

    public AddEffectConfig GetAddEffect()
    {
        AddEffectConfig cfg = new AddEffectConfig();
        Type type = cfg.GetType();
        // The dictionary indexer throws KeyNotFoundException when Name has no entry.
        EquipmentConfig eqpCfg = DataReader.equipmentNameDic[Name];
        return eqpCfg.GetAddEffect();
    }
    public EquipmentConfig GetEquipmentConfig()
    {
        EquipmentConfig eqpCfg = DataReader.equipmentNameDic[Name];
        return eqpCfg;
    }
}
