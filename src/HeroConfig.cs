/*
 * Runtime hero state built from a HeroSimpleConfig snapshot. ReFreshHeroConfig looks up the card,
 * quality and per-level standard rows, rebuilds equipment from the role's inventory, and computes
 * CardsBattle from base rows plus talent, hero and ZhuLing bonuses. HeroToSimlep writes the
 * current state back into one cached snapshot, so the parameterless refresh recomputes from the
 * hero's own fields. The fight rating and skill value lists read LvData and CardsBattle, so they
 * need a refresh first. Although the class is marked ProtoContract, no member carries ProtoMember.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using ProtoBuf;

[ProtoContract]
public class HeroConfig
{
    public string _id { get; set; }

    public string CardId { get; set; }

    public int Level { get; set; }  //等级
    public double Exp { get; set; }  //经验

    public int SkillKillLevel { get; set; }  //技能杀等级
    public bool Locked;  //格子是否被锁住

    public int MaxQuality;
    public int MinQuality;

    public int Type { get; set; }  //Type
    public int ZhuLingLevel { get; set; }  //驻灵等级

    /// <summary>
    /// Equipped items by slot; UpdateEquipment replaces the whole contents.
    /// </summary>
    public Dictionary<EquipmentType, EquipmentBag> UseEquipment;

    public string tips = string.Empty;

    /// <summary>
    /// Cached snapshot reused by every HeroToSimlep call.
    /// </summary>
    private HeroSimpleConfig Simlep;

    public int Mode = 1;//是否 开启了  巨作之灵

    //英雄基本数据
    public CardsBaseDataConfig BaseData { get; set; }

    public CardsQualityDataConfig LvData { get; set; }

    public CardsBattleConfig CardsBattle { get; set; }

    /// <summary>
    /// Shallow copy: the clone shares UseEquipment, BaseData, LvData, CardsBattle and the cached
    /// snapshot with this hero.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }

    /// <summary>
    /// Clears the slots, then for each entry finds the role's equipment with a matching Id and
    /// stamps it with this hero's _id. Entries without a match are dropped, and if param or the
    /// role's equipment list is missing the slots stay empty.
    /// </summary>
    public void UpdateEquipment(Dictionary<EquipmentType, EquipmentUse> param)
    {
        if (UseEquipment == null)
            UseEquipment = new Dictionary<EquipmentType, EquipmentBag>();
        UseEquipment.Clear();

        if (param != null && UIDataManager.Instance != null && UIDataManager.Instance.role != null && UIDataManager.Instance.role.AllEquipment != null)
        {
            foreach (KeyValuePair<EquipmentType, EquipmentUse> keyPair in param)
            {
                var item = UIDataManager.Instance.role.AllEquipment.FirstOrDefault(o => o.Id == keyPair.Value.id);
                if (item != null)
                {
                    item.UserID = _id;
                    UseEquipment.Add(keyPair.Key, item);
                }
            }
        }
    }

    /// <summary>
    /// Reverse of UpdateEquipment: produces one EquipmentUse with id and name per non-null slot.
    /// Expects UseEquipment to have been set.
    /// </summary>
    public Dictionary<EquipmentType, EquipmentUse> GetEquipmentUse()
    {
        var ret = new Dictionary<EquipmentType, EquipmentUse>();
        foreach (KeyValuePair<EquipmentType, EquipmentBag> keyPair in UseEquipment)
        {
            var eqb = keyPair.Value;
            if (eqb != null)
            {
                ret.Add(keyPair.Key, new EquipmentUse() {
                    id = eqb.Id,
                    Name = eqb.Name
                });
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the same cached object on each call, overwritten in place, so a caller keeping an
    /// earlier result sees the new values. Needs BaseData and LvData.
    /// </summary>
    public HeroSimpleConfig HeroToSimlep()
    {
        if (Simlep == null)
            Simlep = new HeroSimpleConfig();

        Simlep._id = _id;
        Simlep.Name = Name;
        Simlep.Level = Level;
        Simlep.Exp = Exp;
        Simlep.SkillKillLevel = SkillKillLevel;
        Simlep.Locked = Locked;
        Simlep.Type = Type;
        Simlep.ZhuLingLevel = ZhuLingLevel;
        Simlep.Quality = LvData.Quality;
        Simlep.UseEquipment = GetEquipmentUse();
        return Simlep;
    }

    /// <summary>
    /// Recomputes from the hero's current fields, for example after Level has changed.
    /// </summary>
    public void ReFreshHeroConfig(bool isMine = true, int TatentsLevel = 0)
    {
        ReFreshHeroConfig(HeroToSimlep(), isMine, TatentsLevel);
    }

    /// <summary>
    /// The level lookups below use item's Level and SkillKillLevel, so a refresh whose item
    /// carries new levels reads the matching standard rows.
    /// </summary>
    public void ReFreshHeroConfig(HeroSimpleConfig item, bool isMine, int TatentsLevel = 0)
    {
        var cardsConfig = item.GetCards();
        var cardsQualityLvConfig = item.GetCardsQualityData(cardsConfig);
        if (cardsQualityLvConfig == null)
        {
            // A missing quality row is only logged; the refresh continues.
            Debug.LogError(Name + string.Empty + item.Quality);
        }

        // Throws KeyNotFoundException if there is no standard row for the item's Level; the
        // skill-kill row is looked up at SkillKillLevel + 1.
        CardsAbuteValueConfig standard = DataReader.CardsAbuteValueConfigDic[item.Level.ToString()];
        CardsAbuteValueConfig standardSkillKill = DataReader.CardsAbuteValueConfigDic[(item.SkillKillLevel + 1).ToString()];

        // Fields are copied before UpdateEquipment and GetHeroZhuLingAddEffect run, because those
        // read _id, ZhuLingLevel and BaseData.
        LvData = cardsQualityLvConfig;
        BaseData = cardsConfig.BaseData;
        _id = item._id;
        CardId = cardsConfig._id;
        Level = item.Level;
        Exp = item.Exp;
        // Quality bounds taken across all quality rows of the card.
        MaxQuality = cardsConfig.LvData.Max(o => o.Quality);
        MinQuality = cardsConfig.LvData.Min(o => o.Quality);
        SkillKillLevel = item.SkillKillLevel;
        Locked = item.Locked;  //格子是否被锁住
        Type = item.Type;  //Type
        ZhuLingLevel = item.ZhuLingLevel;

        //装备状态
        UpdateEquipment(item.UseEquipment);

        CardsBattle = new CardsBattleConfig();

        // For the player's own heroes, the passed talent level is replaced by the role's.
        if (isMine)
        {
            TatentsLevel = UIDataManager.Instance.role.RoleInfo.TalentLevel;
        }
        //天赋加成
        AddEffectConfig talentsAddData = UIDataManager.Instance.GetTalentsAllAddEffect(TatentsLevel);
        //英雄本身加成,包括结缘、武器、盔甲、饰品
        AddEffectConfig heroAddData = item.GetHeroAllAddEffect();
        //驻灵加成
        AddEffectConfig zhulingAddData = GetHeroZhuLingAddEffect();

        // The three bonus sets are merged with AddEffectConfig's + operator.
        AddEffectConfig addEffectConfig = talentsAddData + heroAddData + zhulingAddData;
        //英雄属性
        CardsBattle.Attack = (cardsQualityLvConfig.AttackInit * standard.StandardAttack + addEffectConfig.AddAttack) * ((100d + addEffectConfig.AddAttackPpercentage + cardsQualityLvConfig.AttackAdd) / 100d);
        CardsBattle.AttackTime = cardsQualityLvConfig.AttackTime;
        // Method adds a skill-kill term taken from the standard row at SkillKillLevel + 1.
        CardsBattle.Method = (cardsQualityLvConfig.MethodInit * standard.StandardMethod + cardsQualityLvConfig.SkillMethodInit * standardSkillKill.StandardSkillMethod + addEffectConfig.AddMethod) * ((100d + addEffectConfig.AddMethodPpercentage + cardsQualityLvConfig.MethodAdd) / 100d);
        CardsBattle.Life = (cardsQualityLvConfig.LifeInit * standard.StandardLife + addEffectConfig.AddLife) * ((100d + addEffectConfig.AddLifePpercentage + cardsQualityLvConfig.LifeAdd) / 100d);
        CardsBattle.Defense = (cardsQualityLvConfig.DefenseInit * standard.StandardDefense + addEffectConfig.AddDefense) * ((100d + addEffectConfig.AddDefensePpercentage + cardsQualityLvConfig.DefenseAdd) / 100d);
        // From here on, the percent factor has no quality-row term.
        CardsBattle.SunderArmor = (cardsQualityLvConfig.SunderArmorInit * standard.StandardSunderArmor + addEffectConfig.AddSunderArmor) * ((100d + addEffectConfig.AddSunderArmorPpercentage) / 100d);
        CardsBattle.Crit = (cardsQualityLvConfig.CritInit * standard.StandardCrit + addEffectConfig.AddCrit) * ((100d + addEffectConfig.AddCritPpercentagePpercentage) / 100d);
        CardsBattle.Antiknock = (cardsQualityLvConfig.AntiknockInit * standard.StandardAntiknock + addEffectConfig.AddAntiknock) * ((100d + addEffectConfig.AddAntiknockPpercentage) / 100d);
        CardsBattle.Hit = (cardsQualityLvConfig.HitInit * standard.StandardHit + addEffectConfig.AddHit) * ((100d + addEffectConfig.AddHitPpercentage) / 100d);
        CardsBattle.Dodge = (cardsQualityLvConfig.DodgeInit * standard.StandardDodge + addEffectConfig.AddDodge) * ((100d + addEffectConfig.AddDodgePpercentage) / 100d);
        // Absorption takes only the flat bonus, while the percentage also adds the quality row's
        // value.
        CardsBattle.Absorption = addEffectConfig.AddAbsorption;
        CardsBattle.PercentageAbsorption = addEffectConfig.AddAbsorptionPpercentage + cardsQualityLvConfig.PercentageAbsorption;
        CardsBattle.CritHit = cardsQualityLvConfig.CritHit;
        CardsBattle.CritRateCorrection = cardsQualityLvConfig.CritRateCorrection;
        CardsBattle.DodgeRateCorrection = cardsQualityLvConfig.DodgeRateCorrection;
        CardsBattle.AvoidInjuryRateCorrection = cardsQualityLvConfig.AvoidInjuryRateCorrection;
        CardsBattle.RecoveryPpercentage = addEffectConfig.AddRecoveryPpercentage + cardsQualityLvConfig.RecoveryPpercentage;
    }

    /// <summary>
    /// Level 0 returns a default AddEffectConfig. Otherwise it takes the entries for the hero's
    /// Character from that level's upgrade config and sets the field named by each AddEffect via
    /// reflection. A repeated name overwrites the earlier value, and a name with no matching public
    /// field throws.
    /// </summary>
    public AddEffectConfig GetHeroZhuLingAddEffect()
    {
        var ret = new AddEffectConfig();
        Type t = ret.GetType();

        if (ZhuLingLevel == 0)
        {
            return ret;
        }

        var config = UIDataManager.Instance.GetZhuLingUpgradeConfig(ZhuLingLevel);
        var effectAdds = config.EffectAddDic[BaseData.Character];
        foreach (var item in effectAdds)
        {
            t.GetField(item.AddEffect.ToString()).SetValue(ret, item.Value);
        }
        return ret;
    }

    public string Name { get { return BaseData.Name; } }

    public int Country { get { return BaseData.Country; } set { BaseData.Country = value; } }

    public int Character { get { return BaseData.Character; } }

    //根据战斗属性计算武力
    public int GetAtkData()
    {
        // Truncates toward zero.
        return (int)CardsBattle.Attack;
    }

    //根据战斗属性计算Hp
    public double GetHpData()
    {
        // Truncated to an integer, then returned as a double; 287.9 gives 287.
        return (int)CardsBattle.Life;
    }

    //根据战斗属性计算战力
    public double HeroFightNum()
    {
        // Returns 1 until a refresh has built CardsBattle.
        if (CardsBattle == null)
            return 1;

        // Offence term: attack plus sunder armour, scaled by base AttackInit and the crit
        // expectation, plus Method scaled by MethodInit.
        var armor = (CardsBattle.Attack + CardsBattle.SunderArmor) * BaseData.AttackInit * (1 + CardsBattle.CritRateCorrection / 100.00 * (CardsBattle.CritHit - 1)) + CardsBattle.Method * BaseData.MethodInit;
        // Defence term: life, ten times absorption and scaled defence, divided by the unavoided
        // shares of injury and dodge.
        var shield = (CardsBattle.Life + CardsBattle.Absorption * 10 + CardsBattle.Defense * BaseData.DefenseInit) / (1 - CardsBattle.AvoidInjuryRateCorrection / 100.00) / (1 - CardsBattle.DodgeRateCorrection / 100.00);
        // Log2 of the four rating stats over 50: a sum of 200 gives 2, a sum of 50 gives 0, and
        // below 50 the result is negative.
        var value = Mathf.Log((float)(CardsBattle.Dodge + CardsBattle.Crit + CardsBattle.Hit + CardsBattle.Antiknock) / 50.00f, 2);
        // For example, a value of 2 and armor × shield of 100000 give 2 × 100 = 200.
        return (int)(value * Mathf.Pow((float)(armor * shield), 0.4f));
    }

    /// <summary>
    /// When both values are zero it returns a three-zero placeholder. Otherwise it returns one
    /// entry per non-negative value, so Value1 5 and Value2 -1 give {5}. Expects SkillCaptain to be
    /// set.
    /// </summary>
    public List<int> GetSkillCaptionData()
    {
        if (LvData.SkillCaptain.Value1 == 0 && LvData.SkillCaptain.Value2 == 0)
        {
            return new List<int> { 0, 0, 0 };
        }
        List<int> ret = new List<int>();
        if (LvData.SkillCaptain.Value1 >= 0)
            ret.Add(LvData.SkillCaptain.Value1);
        if (LvData.SkillCaptain.Value2 >= 0)
            ret.Add(LvData.SkillCaptain.Value2);

        return ret;
    }

    public int GetLeadership()
    {
        return LvData.Leadership;
    }

    /// <summary>
    /// Same as GetSkillKillData: the two values plus StrongCoefficientMethod × Method rounded, so
    /// 1.5 × 287.5 = 431.25 gives 431. A missing kill skill gives three zeros.
    /// </summary>
    public List<int> GetEnemySkillKillData()
    {
        if (LvData.SkillKill == null)
        {
            return new List<int> { 0, 0, 0 };
        }
        List<int> ret = new List<int>() { LvData.SkillKill.Value1, LvData.SkillKill.Value2, Mathf.RoundToInt((float)LvData.SkillKill.StrongCoefficientMethod * (float)CardsBattle.Method) };
        return ret;
    }

    public List<int> GetSkillKillData()
    {
        if (LvData.SkillKill == null)
        {
            return new List<int> { 0, 0, 0 };
        }
        List<int> ret = new List<int>() { LvData.SkillKill.Value1, LvData.SkillKill.Value2, Mathf.RoundToInt((float)LvData.SkillKill.StrongCoefficientMethod * (float)CardsBattle.Method) };
        return ret;
    }

    /// <summary>
    /// Like GetSkillCaptionData, except that a missing vice skill also gives the placeholder.
    /// </summary>
    public List<int> GetSkillViceData()
    {
        if (LvData.SkillVice == null || (LvData.SkillVice.Value1 == 0 && LvData.SkillVice.Value2 == 0))
        {
            return new List<int> { 0, 0, 0 };
        }
        List<int> ret = new List<int>();
        if (LvData.SkillVice.Value1 >= 0)
            ret.Add(LvData.SkillVice.Value1);
        if (LvData.SkillVice.Value2 >= 0)
            ret.Add(LvData.SkillVice.Value2);
        return ret;
    }

    /// <summary>
    /// UI state; a refresh neither reads nor sets these fields.
    /// </summary>
    public bool isUsed;
    public bool isSelected = false;
    public int defaultTextType = 0;
    public HeroCardSortType sortType = HeroCardSortType.Star;
    public int Uploaded = 0;
    public int OnZhen = 0;

    /// <summary>
    /// Base experience of the quality row plus the sacrifice experience for this level and quality.
    /// </summary>
    public int GetMaterialCardScar()
    {
        int quality = LvData.Quality;
        int m_CardSold = LvData.BaseExp + UIDataManager.Instance.GetSacrificeExp(Level, quality);
        return m_CardSold;
    }
}
