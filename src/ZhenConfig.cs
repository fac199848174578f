/*
 * Stage row holding the chapter and stage number, enemy waves, rewards, limits and drop display
 * data. GetListHero turns the last wave's enemies into HeroConfig objects. DropConfig carries a
 * drop text for display.
 */
using UnityEngine;
using ProtoBuf;
using System.Collections.Generic;

[ProtoContract]
public class ZhenConfig : ConfigBaseItem
{
    //章节
    [ProtoMember(2)]
    public int Chapter;

    //第几关
    [ProtoMember(3)]
    public int Stage;

    //每波逻辑
    [ProtoMember(4)]
    public List<HeroWaveConfig> Waves;

 
    /// <summary>
    /// Without ProtoMember, protobuf-net neither writes nor reads this field; the same holds for
    /// MatCardHeardSt and MatCardDrop.
    /// </summary>
    public List<TestHeroWaveConfig> TestWaves;

    //经验
    [ProtoMember(5)]
    public int Exp;

    //金币
    [ProtoMember(6)]
    public int Coin;

    //疲劳值
    [ProtoMember(7)]
    public int Fatigue;

    //得星
    [ProtoMember(8)]
    public int Star;

    //NPC_Id
    [ProtoMember(9)]
    public string NPCid;

    //关卡名
    [ProtoMember(10)]
    public string Name;

    //品质
    [ProtoMember(11)]
    public int QualityIndex;

    //简单描述
    [ProtoMember(12)]
    public string Describest;

    //难度添加说明
    [ProtoMember(13)]
    public string Cyclest;

    //钻石
    [ProtoMember(14)]
    public int Diamond;

    //历练值
    [ProtoMember(15)]
    public int Lilian;

    public string MatCardHeardSt;

    public bool MatCardDrop;

    //通关战斗时间
    [ProtoMember(16)]
    public int LastTime;
    
    //掉落信息（用于客户端生成关卡列表信息使用）
    [ProtoMember(17)]
    public DropConfig Drop;

    //最后一波怪数
    [ProtoMember(18)]
    public int LastNum;

    //所有怪数
    [ProtoMember(19)]
    public int AllNum;

    //等級限制
    [ProtoMember(20)]
    public int LevelLimit;

    //全部掉落(用于展示)
    [ProtoMember(21)]
    public DropConfig AllDropStr;

    //征途类型
    [ProtoMember(22)]
    public ZhenType ZhenType;

    //当前思考时间
    [ProtoMember(23)]
    public int ZhenTimeSpan;

    [ProtoMember(24)]
    public Dictionary<int, string> MoreInfos;

    /// <summary>
    /// Reads only the final wave, so Waves must be non-empty. Each enemy is converted with
    /// EnemyToHero and given the ShowValue of the hero base config with the same name. The order
    /// follows the dictionary's enumeration.
    /// </summary>
    public List<HeroConfig> GetListHero()
    {
        List<HeroConfig> ret = new List<HeroConfig>();

        HeroWaveConfig heroWave = Waves[Waves.Count - 1];

        foreach (EnemyConfig item in heroWave.Heros.Values)
        {
            HeroConfig hc = item.EnemyToHero();
            hc.BaseData.ShowValue = UIDataManager.Instance.GetHeroBaseConfigByName(hc.Name).BaseData.ShowValue;
            ret.Add(hc);
        }
        return ret;
    }
}




[ProtoContract]
public class DropConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string DropStForShow;
}
