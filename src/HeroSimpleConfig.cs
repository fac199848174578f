/*
 * Wire form of an owned hero. Table data is reached by Name through
 * DataReader.heroBaseConfigNameDic. GetHeroConfigFromSimple expands the hero into a full
 * HeroConfig, and GetHeroAllAddEffect sums the effects of its equipment.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class HeroSimpleConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name { get; set; }

    [ProtoMember(3)]
    public int Level { get; set; }

    [ProtoMember(4)]
    public double Exp { get; set; }

    [ProtoMember(5)]
    public int SkillKillLevel { get; set; }

    [ProtoMember(6)]
    public bool Locked { get; set; }

    [ProtoMember(7)]
    public int Type { get; set; }

    [ProtoMember(8)]
    public int ZhuLingLevel { get; set; }

    [ProtoMember(9)]
    public int Quality { get; set; }

    [ProtoMember(10)]
    public Dictionary<EquipmentType, EquipmentUse> UseEquipment { get; set; }

    public CardsConfig GetCards()
    {
        // Name is the key into the base card table.
        return DataReader.heroBaseConfigNameDic[Name];
    }

    public CardsQualityDataConfig GetCardsQualityData(CardsConfig cards)
    {
        return cards.GetLvDataByQuality(Quality);
    }

    /// <summary>
    /// refreshAtt marks the player's own hero (its talent level is the role's); otherwise
    /// onZhen is the owner's talent level.
    /// </summary>
    public HeroConfig GetHeroConfigFromSimple(bool refreshAtt = true, int onZhen = 0)
    {
        HeroConfig hero = new HeroConfig();
        hero.Level = Level;
        hero.SkillKillLevel = SkillKillLevel;
        // Only Level and SkillKillLevel are copied here; ReFreshHeroConfig receives this whole
        // object together with the two flags.
        hero.ReFreshHeroConfig(this, refreshAtt, onZhen);
        return hero;
    }

    public AddEffectConfig GetHeroAllAddEffect()
    {
        AddEffectConfig ret = new AddEffectConfig();
        if (UseEquipment != null)
        {
            foreach (EquipmentUse use in UseEquipment.Values)
            {
                // Empty slots, nameless items and names missing from equipmentNameDic add nothing.
                // For example, two slots where one has an unknown name give only the other item's
                // effect, and no equipment at all gives a fresh AddEffectConfig.
                if (use != null && !string.IsNullOrEmpty(use.Name) && DataReader.equipmentNameDic.ContainsKey(use.Name))
                {
                    ret = ret + use.GetAddEffect();
                }
            }
        }
        return ret;
    }
}
